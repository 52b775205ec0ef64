/*
 * Lists one user's sampling data in a ListView, filtered by a date window and by weekday
 * checkboxes, and keeps the rows in step with the user's data-changed event. SetDataList rebuilds
 * every row from the user through IsDataVisible and SetListItem, while the added, modified and
 * removed handlers patch single rows. The form is its own IComparer: SortDataList installs it as
 * the sorter only for the length of one Sort call, using the sortColumn and sortAscending state
 * that column clicks change. Searches keep findName and findDownDir between calls and scan the
 * rows with wraparound for a substring of the data name; edit, delete, graph and calendar actions
 * work on the single selected row.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower {
    /// <summary>
    /// データ一覧フォーム
    /// </summary>
    public class DataForm : System.Windows.Forms.Form, IUserView, IFindHandler, IComparer {
        /// <summary>
        /// Source of all rows; this form subscribes to its data-changed event in DataForm_Load and
        /// unsubscribes in Dispose.
        /// </summary>
        private User user;					// 表示ユーザ
        /// <summary>
        /// Indexed by (int)DayOfWeek, so 0 is Sunday and 6 is Saturday, matching the chkSun to
        /// chkSat handlers; the constructor sets every entry to true.
        /// </summary>
        private bool[] dayOfWeek = new bool[7];	// 表示対象の曜日
        /// <summary>
        /// Raised with null EventArgs whenever the ListView selection changes.
        /// </summary>
        public event EventHandler ActiveDataChanged;	// アクティブデータ変更通知イベント
        /// <summary>
        /// Inclusive lower bound of the date window; IsDataVisible rejects data dated before it.
        /// </summary>
        private DateTime startDate;			// データリスト開始日
        /// <summary>
        /// Exclusive upper bound: midnight at the start of the day after the last day shown. If the
        /// end picker shows March 5, this is March 6 00:00, so data at March 5 23:59 is still
        /// listed.
        /// </summary>
        private DateTime endDate;			// データリスト終了日

        /// <summary>
        /// Stays null until the find dialog first returns OK; while it is null or empty,
        /// CanFind(true) is false and FindNextData and FindPrevData do nothing.
        /// </summary>
        private string findName;			// 検索する項目名
        private bool findDownDir = true;	// 検索方向
        /// <summary>
        /// Uses the same column numbering as the switch in Compare, where 0 is the date column; it
        /// starts at 0.
        /// </summary>
        private int sortColumn;				// ソートする項目
        /// <summary>
        /// Starts false, so the initial order is by date, descending.
        /// </summary>
        private bool sortAscending;			// ソート順
        private IContainer components;
        private System.Windows.Forms.ListView lvData;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader17;
        private ColumnHeader columnHeader18;
        private ColumnHeader columnHeader19;
        private ColumnHeader columnHeader20;
        private ColumnHeader columnHeader21;
        private ColumnHeader columnHeader3;
        private DateTimePicker dateTimePickerStart;
        private DateTimePicker dateTimePickerEnd;
        private Label label1;
        private Label label2;
        private CheckBox chkSun;
        private CheckBox chkMon;
        private CheckBox chkTue;
        private CheckBox chkWed;
        private CheckBox chkThu;
        private CheckBox chkFri;
        private CheckBox chkSat;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuItemDataInfo;
        private ToolStripMenuItem menuItemDeleteData;
        private ToolStripMenuItem menuItemCalendar;
        private ToolStripSeparator toolStripSeparator1;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="user">表示対象のユーザ</param>
        public DataForm(User user) {
            this.InitializeComponent();

            // With dt set to now plus one day, endDate becomes midnight tomorrow, so today is the
            // last day included, and startDate is 365 days before dt, time of day included.
            DateTime dt = DateTime.Now.AddDays(1);

            this.user = user;
            for (int i=0; i<dayOfWeek.Length; i++) {
                dayOfWeek[i] = true;
            }
            this.endDate = this.TruncateTime(dt);
            this.startDate = dt.Subtract(new TimeSpan(365, 0, 0, 0, 0));
        }

        /// <summary>
        /// ユーザ
        /// </summary>
        public User User {
            get { return this.user; }
        }

        #region -- IFindHandler メンバ --

        /// <summary>
        /// 次/前に検索処理を行うことが出来るか
        /// </summary>
        public bool CanFind(bool next) {
            // Opening the find dialog (next false) is always allowed; next or previous needs a
            // search name from an earlier dialog.
            return (!next || !string.IsNullOrEmpty(this.findName));
        }

        /// <summary>
        /// 検索
        /// </summary>
        public void Find() {
            this.FindData();
        }

        /// <summary>
        /// 次を検索
        /// </summary>
        public void FindNext() {
            this.FindNextData();
        }

        /// <summary>
        /// 前を検索
        /// </summary>
        public void FindPrev() {
            this.FindPrevData();
        }
        #endregion

        #region -- IComparer メンバ --

        /// <summary>
        /// Orders two rows by the SamplingData in their Tags for the current sortColumn. An unknown
        /// column leaves result at 0. The sign is flipped for descending order: with TotalTime 30
        /// and 45 on column 2, the result is -1 when ascending and 1 when descending.
        /// </summary>
        public int Compare(Object x, Object y) {
            ListViewItem lvi1 = x as ListViewItem;
            ListViewItem lvi2 = y as ListViewItem;
            SamplingData d1 = lvi1.Tag as SamplingData;
            SamplingData d2 = lvi2.Tag as SamplingData;
            int result = 0;

            switch(sortColumn) {
            case 0: // Date
                result = DateTime.Compare(d1.Date, d2.Date);
                break;
            case 1: // Name
                // string.Compare with two arguments is culture-sensitive and places a null name
                // before any non-null one.
                result = string.Compare(d1.Name, d2.Name);
                break;
            case 2: // TotalTime
                if (d1.TotalTime < d2.TotalTime) {
                    result = -1;
                } else if (d1.TotalTime > d2.TotalTime) {
                    result = 1;
                }
                break;
            case 3: // TotalDistance
                if (d1.TotalDistance < d2.TotalDistance) {
                    result = -1;
                } else if (d1.TotalDistance > d2.TotalDistance) {
                    result = 1;
                }
                break;
            case 4: // AvgPower
                if (d1.AvgPower < d2.AvgPower) {
                    result = -1;
                } else if (d1.AvgPower > d2.AvgPower) {
                    result = 1;
                }
                break;
            case 5: // KiloJoule
                if (d1.KiloJoule < d2.KiloJoule) {
                    result = -1;
                } else if (d1.KiloJoule > d2.KiloJoule) {
                    result = 1;
                }
                break;
            case 6: // Ftp
                // Ftp is compared by subtraction; the sort uses only the sign of the result.
                result = d1.Ftp - d2.Ftp;
                break;
            case 7: // NP
                if (d1.NormalizedPower < d2.NormalizedPower) {
                    result = -1;
                } else if (d1.NormalizedPower > d2.NormalizedPower) {
                    result = 1;
                }
                break;
            case 8: // IF
                if (d1.IntensityFactor < d2.IntensityFactor) {
                    result = -1;
                } else if (d1.IntensityFactor > d2.IntensityFactor) {
                    result = 1;
                }
                break;
            case 9: // TSS
                if (d1.Tss < d2.Tss) {
                    result = -1;
                } else if (d1.Tss > d2.Tss) {
                    result = 1;
                }
                break;
            case 10: // Weight
                if (d1.Weight < d2.Weight) {
                    result = -1;
                } else if (d1.Weight > d2.Weight) {
                    result = 1;
                }
                break;
            case 11: // Fat
                if (d1.Fat < d2.Fat) {
                    result = -1;
                } else if (d1.Fat > d2.Fat) {
                    result = 1;
                }
                break;
            }
            return this.sortAscending ? result : -result;
        }
        #endregion

        /// <summary>
        /// アクティブデータ
        /// </summary>
        public SamplingData ActiveData {
            get {
                // MultiSelect is false, so this is null only when no row is selected.
                if (this.lvData.SelectedItems.Count != 1) {
                    return null;
                }
                return (SamplingData)this.lvData.SelectedItems[0].Tag;
            }
        }

        private void DataForm_Load(object sender, EventArgs e) {
            this.Text = "データ一覧 - " + this.user.Name;

            // Setting the picker values raises their ValueChanged handlers whenever the value
            // differs, and those handlers re-derive startDate and endDate from the pickers,
            // truncated to midnight, and rebuild the list.
            this.dateTimePickerStart.Value = this.startDate;
            // The picker shows the last day included, one day before the exclusive endDate.
            this.dateTimePickerEnd.Value = this.endDate.AddDays(-1);

            // Changing Checked raises the CheckedChanged handlers, which write the box state back
            // into dayOfWeek and rebuild the list; assigning the value a box already has raises
            // nothing.
            this.chkSun.Checked = this.dayOfWeek[0];
            this.chkMon.Checked = this.dayOfWeek[0];
            this.chkTue.Checked = this.dayOfWeek[0];
            this.chkWed.Checked = this.dayOfWeek[0];
            this.chkThu.Checked = this.dayOfWeek[0];
            this.chkFri.Checked = this.dayOfWeek[0];
            this.chkSat.Checked = this.dayOfWeek[0];

            // This subscription is paired with the removal in Dispose.
            this.user.UserDataChangedEvent += new User.UserDataChangedEventHandler(
                this.user_UserDataChanged);

            // The event handlers above may already have rebuilt the list; this call makes sure it
            // is built once with the final filter state.
            this.SetDataList();
        }

        private void user_UserDataChanged(object sender, UserDataEventArgs args) {
            // Modified takes precedence over added; any event that is neither is treated as a
            // removal.
            if (args.IsModified) {
                this.OnDataModified(args.Data);
            } else if (args.IsAdded) {
                this.OnDataAdded(args.Data);
            } else {
                this.OnDataRemoved(args.Data);
            }
        }

        private void OnDataAdded(SamplingData data) {
            // Data outside the date window or on a hidden weekday gets no row.
            if (!this.IsDataVisible(data)) {
                return;
            }

            // The empty row is filled, then sorted into place. Selecting it raises
            // SelectedIndexChanged and so ActiveDataChanged.
            ListViewItem lsItem = this.lvData.Items.Add("");
            this.SetListItem(lsItem, data);
            // Added rows are always sorted, even in the default sort state that the filter
            // handlers leave unsorted.
            this.SortDataList();
            lsItem.EnsureVisible();
            lsItem.Selected = true;
            lsItem.Focused = true;
        }

        private void OnDataRemoved(SamplingData data) {
            // Rows are matched by reference on Tag; only the first match is removed, and data with
            // no row is ignored.
            for (int i=0; i<this.lvData.Items.Count; i++) {
                if (this.lvData.Items[i].Tag == data) {
                    this.lvData.Items[i].Remove();
                    break;
                }
            }
        }

        private void OnDataModified(SamplingData data) {
            for (int i=0; i<this.lvData.Items.Count; i++) {
                if (this.lvData.Items[i].Tag == data) {
                    // Only the columns whose data the edit dialog can change are rewritten: name
                    // (1), FTP (6), IF (8), TSS (9), weight (10) and fat (11). The sub-item
                    // indices follow SetListItem's order. The row is not re-sorted.
                    this.lvData.Items[i].SubItems[1].Text = data.Name;

                    string s = string.Format("{0}W", data.Ftp);
                    this.lvData.Items[i].SubItems[6].Text = s;

                    s = string.Format("{0:f3}", data.IntensityFactor);
                    this.lvData.Items[i].SubItems[8].Text = s;
                    s = string.Format("{0:f1}", data.Tss);
                    this.lvData.Items[i].SubItems[9].Text = s;

                    // A weight or fat value of zero or less shows as an empty cell, as in
                    // SetListItem.
                    if (data.Weight > 0.0) {
                        s = string.Format("{0:f1}kg", data.Weight);
                    } else {
                        s = "";
                    }
                    this.lvData.Items[i].SubItems[10].Text = s;
                    if (data.Fat > 0.0) {
                        s = string.Format("{0:f1}%", data.Fat);
                    } else {
                        s = "";
                    }
                    this.lvData.Items[i].SubItems[11].Text = s;
                    break;
                }
            }
        }

        private bool IsDataVisible(SamplingData data) {
            // The window is half-open: startDate is included and endDate is not.
            if (data.Date < this.startDate || data.Date >= this.endDate) {
                return false;
            }
            // DayOfWeek numbers Sunday as 0, which matches the layout of dayOfWeek.
            if (this.dayOfWeek[(int)data.Date.DayOfWeek] == false) {
                return false;
            }
            return true;
        }

        private void SetDataList() {
            // Layout is suspended while every row is cleared and re-added.
            this.lvData.SuspendLayout();
            this.lvData.Items.Clear();
            // Rows are added in the user's stored order, and null entries are skipped. Callers
            // sort afterwards when they need to.
            for (int i=0; i<this.user.NumSamplingData; i++) {
                SamplingData data = this.user.GetSamplingData(i);
                if (data != null && this.IsDataVisible(data)) {
                    ListViewItem lsItem = this.lvData.Items.Add("");
                    this.SetListItem(lsItem, data);
                }
            }
            this.lvData.ResumeLayout();
            // Selecting the first row raises ActiveDataChanged; an empty list leaves nothing
            // selected.
            if (this.lvData.Items.Count > 0) {
                this.lvData.Items[0].Selected = true;
            }
        }

        private void SetListItem(ListViewItem lvi, SamplingData data) {
            // Sunday rows get a pink background. Rows are always new here, so the color never
            // needs resetting.
            if (data.Date.DayOfWeek == DayOfWeek.Sunday) {
                lvi.BackColor = Color.FromArgb(255, 208, 208);
            }
            string s;
            // A date in year 1, such as a default DateTime, is shown as a placeholder instead of a
            // real timestamp.
            if (data.Date.Year > 1) {
                s = SamplingData.FormatDateTime(data.Date);
                lvi.Text = s;
            } else {
                s = "----/--/-- (-) --:--:--";
                lvi.Text = s;
            }
            // The order of sub-items sets the column indices used by Compare and OnDataModified: 0
            // date (item text), 1 name, 2 time, 3 distance, 4 average power, 5 kJ, 6 FTP, 7 NP, 8
            // IF, 9 TSS, 10 weight, 11 fat.
            lvi.SubItems.Add(data.Name);
            s = SamplingData.FormatTime(data.TotalTime, true);
            lvi.SubItems.Add(s);
            s = string.Format("{0:f1}km", data.TotalDistance);
            lvi.SubItems.Add(s);
            s = string.Format("{0:f1}W", data.AvgPower);
            lvi.SubItems.Add(s);
            s = string.Format("{0:f1}", data.KiloJoule);
            lvi.SubItems.Add(s);
            s = string.Format("{0}W", data.Ftp);
            lvi.SubItems.Add(s);
            s = string.Format("{0:f1}W", data.NormalizedPower);
            lvi.SubItems.Add(s);
            s = string.Format("{0:f3}", data.IntensityFactor);
            lvi.SubItems.Add(s);
            s = string.Format("{0:f1}", data.Tss);
            lvi.SubItems.Add(s);
            if (data.Weight > 0.0) {
                s = string.Format("{0:f1}kg", data.Weight);
            } else {
                s = "";
            }
            lvi.SubItems.Add(s);
            if (data.Fat > 0.0) {
                s = string.Format("{0:f1}%", data.Fat);
            } else {
                s = "";
            }
            lvi.SubItems.Add(s);
            // The Tag holds the data object itself; Compare, ActiveData, the row lookups and every
            // action rely on it.
            lvi.Tag = data;
        }

        private void lvData_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.ActiveDataChanged != null) {
                this.ActiveDataChanged(this, null);
            }
        }

        private void lvData_DoubleClick(object sender, EventArgs e) {
            if (this.lvData.SelectedItems.Count != 1) {
                return;
            }

            // Assumes this form is an MDI child of MainForm, which opens the graph for the
            // selected data.
            SamplingData data = (SamplingData)this.lvData.SelectedItems[0].Tag;
            ((MainForm)this.MdiParent).ShowGraphForm(this.user, data);
        }

        private void lvData_KeyDown(object sender, KeyEventArgs e) {
            // Keys are handled only while exactly one row is selected.
            if (this.lvData.SelectedItems.Count != 1) {
                return;
            }

            switch (e.KeyCode) {
            case Keys.Delete:
                this.DeleteSelectedData();
                break;
            case Keys.Enter:
                // Enter reuses the double-click path to open the graph.
                this.lvData_DoubleClick(this.lvData, null);
                break;
            case Keys.F2:
                this.EditSelectedData();
                break;
            }
        }

        private void dateTimePickerStart_ValueChanged(object sender, EventArgs e) {
            // The start bound becomes midnight of the chosen day.
            this.startDate = this.TruncateTime(this.dateTimePickerStart.Value);
            this.SetDataList();
            // The rows are left unsorted only in the default state (column 0, descending), where
            // they keep the user's stored order.
            if (this.sortColumn != 0 || this.sortAscending) {
                this.SortDataList();
            }
        }

        private void dateTimePickerEnd_ValueChanged(object sender, EventArgs e) {
            // Adding one day before truncating turns the end date shown into the exclusive bound;
            // for example, March 5 14:00 becomes March 6 00:00.
            this.endDate = this.TruncateTime(this.dateTimePickerEnd.Value.AddDays(1));
            this.SetDataList();
            if (this.sortColumn != 0 || this.sortAscending) {
                this.SortDataList();
            }
        }

        private DateTime TruncateTime(DateTime dt) {
            // Keeps only the year, month and day, giving midnight of the same date.
            return new DateTime(dt.Year, dt.Month, dt.Day);
        }

        /// <summary>
        /// Gives midnight of the following day; for example, March 5 14:00 gives March 6 00:00.
        /// </summary>
        private DateTime NextDay(DateTime dt) {
            return this.TruncateTime(dt.AddDays(1));
        }

        private void chkSun_CheckedChanged(object sender, EventArgs e) {
            // Each weekday box writes its own index (0 is Sunday) and then rebuilds and re-sorts
            // the list, as the date pickers do.
            this.dayOfWeek[0] = this.chkSun.Checked;
            this.SetDataList();
            if (this.sortColumn != 0 || this.sortAscending) {
                this.SortDataList();
            }
        }

        private void chkMon_CheckedChanged(object sender, EventArgs e) {
            this.dayOfWeek[1] = this.chkMon.Checked;
            this.SetDataList();
            if (this.sortColumn != 0 || this.sortAscending) {
                this.SortDataList();
            }
        }

        private void chkTue_CheckedChanged(object sender, EventArgs e) {
            this.dayOfWeek[2] = this.chkTue.Checked;
            this.SetDataList();
            if (this.sortColumn != 0 || this.sortAscending) {
                this.SortDataList();
            }
        }

        private void chkWed_CheckedChanged(object sender, EventArgs e) {
            this.dayOfWeek[3] = this.chkWed.Checked;
            this.SetDataList();
            if (this.sortColumn != 0 || this.sortAscending) {
                this.SortDataList();
            }
        }

        private void chkThu_CheckedChanged(object sender, EventArgs e) {
            this.dayOfWeek[4] = this.chkThu.Checked;
            this.SetDataList();
            if (this.sortColumn != 0 || this.sortAscending) {
                this.SortDataList();
            }
        }

        private void chkFri_CheckedChanged(object sender, EventArgs e) {
            this.dayOfWeek[5] = this.chkFri.Checked;
            this.SetDataList();
            if (this.sortColumn != 0 || this.sortAscending) {
                this.SortDataList();
            }
        }

        private void chkSat_CheckedChanged(object sender, EventArgs e) {
            this.dayOfWeek[6] = this.chkSat.Checked;
            this.SetDataList();
            if (this.sortColumn != 0 || this.sortAscending) {
                this.SortDataList();
            }
        }

        private void lvData_MouseUp(object sender, MouseEventArgs e) {
            // The context menu opens only on a right-button release with exactly one row selected.
            if (e.Button != MouseButtons.Right) {
                return;
            }
            if (this.lvData.SelectedItems.Count != 1) {
                return;
            }
            // e.Location is in ListView client coordinates and is converted to screen coordinates
            // for Show.
            this.contextMenuStrip.Show(this.lvData.PointToScreen(e.Location));
        }

        private void menuItemDataInfo_Click(object sender, EventArgs e) {
            this.EditSelectedData();
        }

        private void menuItemDeleteData_Click(object sender, EventArgs e) {
            this.DeleteSelectedData();
        }

        private void EditSelectedData() {
            if (this.lvData.SelectedItems.Count != 1) {
                return;
            }
            SamplingData data = (SamplingData)this.lvData.SelectedItems[0].Tag;

            // The dialog is filled from the selected data and its values are copied back only on
            // OK.
            DataInfoForm form = new DataInfoForm(this.user, true);
            form.Date = data.Date;
            form.DataName = data.Name;
            form.Ftp = data.Ftp;
            form.Weight = data.Weight;
            form.Fat = data.Fat;
            form.Compress = data.Compress;
            if (form.ShowDialog() == DialogResult.OK) {
                data.Name = form.DataName;
                data.Ftp = form.Ftp;
                data.Weight = form.Weight;
                data.Fat = form.Fat;
                // A compression change goes through SetCompress, under a wait cursor. If it fails,
                // a warning is shown, but the name, FTP, weight and fat values are already stored.
                if (data.Compress != form.Compress) {
                    this.Cursor = Cursors.WaitCursor;
                    bool b = data.SetCompress(form.Compress);
                    this.Cursor = Cursors.Default;

                    if (b == false) {
                        MessageBox.Show("データ圧縮の設定変更に失敗しました", "データ情報",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                // The user raises its data-changed event, which comes back to this form's
                // OnDataModified and refreshes the row.
                this.user.OnDataModified(data);
            }
        }

        private void DeleteSelectedData() {
            if (this.lvData.SelectedItems.Count != 1) {
                return;
            }
            SamplingData data = (SamplingData)this.lvData.SelectedItems[0].Tag;

            string s = SamplingData.FormatDateTime(data.Date);
            // No (Button2) is the default, so pressing Enter does not delete.
            if (MessageBox.Show(s + " " + data.Name + "のデータを削除します。" +
                "よろしいですか？", "データ削除", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                != DialogResult.Yes)
            {
                return;
            }

            // The row is not removed here; the user's removal event reaches OnDataRemoved, which
            // drops it.
            this.user.RemoveData(data);
        }

        private void menuItemCalendar_Click(object sender, EventArgs e) {
            if (this.lvData.SelectedItems.Count != 1) {
                return;
            }
            // The calendar opens on the date of the selected data, through the MainForm MDI
            // parent.
            SamplingData data = (SamplingData)this.lvData.SelectedItems[0].Tag;

            ((MainForm)this.MdiParent).ShowCalendarForm(this.user, data.Date);
        }

        private void FindData() {
            FindDataForm form = new FindDataForm(this.user);
            // The dialog is filled with the last search name and direction.
            form.DataName = this.findName;
            form.DownDir = this.findDownDir;
            if (form.ShowDialog() != DialogResult.OK) {
                return;
            }
            this.findName = form.DataName;
            this.findDownDir = form.DownDir;

            // The name and direction are kept even when a list of one row or none is not searched.
            if (this.lvData.Items.Count <= 1) {
                return;
            }
            if (this.findDownDir) {
                this.FindNextData();
            } else {
                this.FindPrevData();
            }
        }

        private void FindNextData() {
            if (this.lvData.Items.Count <= 1) {
                return;
            }
            if (string.IsNullOrEmpty(this.findName)) {
                return;
            }

            // i is the starting row, and the scan stops when j wraps back around to it. With no
            // selection, i and j are both row 0, so every row is tested once.
            int i, j;
            // With row 3 of 5 selected, rows 4, 0, 1 and 2 are tested and the scan stops when it
            // reaches row 3, so the selected row itself is never reported.
            if (this.lvData.SelectedItems.Count == 1) {
                i = this.lvData.SelectedIndices[0];
                j = i + 1;
                if (j >= this.lvData.Items.Count) {
                    j = 0;
                }
            } else {
                i = 0;
                j = 0;
            }

            for (;;) {
                SamplingData data = (SamplingData)this.lvData.Items[j].Tag;
                // IndexOf with a string argument does a culture-sensitive, case-sensitive
                // substring search.
                if (data.Name.IndexOf(this.findName) >= 0) {
                    // The ListView is focused first so that the new selection shows. Selecting the
                    // row raises ActiveDataChanged.
                    this.lvData.Focus();
                    this.lvData.Items[j].Focused = true;
                    this.lvData.Items[j].Selected = true;
                    this.lvData.Items[j].EnsureVisible();
                    break;
                }
                j++;
                if (j >= this.lvData.Items.Count) {
                    j = 0;
                }
                // Returning to the start row means no row matched.
                if (j == i) {
                    MessageBox.Show("一致するデータが見つかりません", "検索",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                }
            }
        }

        private void FindPrevData() {
            if (this.lvData.Items.Count <= 1) {
                return;
            }
            if (string.IsNullOrEmpty(this.findName)) {
                return;
            }

            int i, j;
            // With row 0 of 5 selected, the scan wraps to row 4 and tests rows 4, 3, 2 and 1.
            if (this.lvData.SelectedItems.Count == 1) {
                i = this.lvData.SelectedIndices[0];
                j = i - 1;
                if (j < 0) {
                    j = this.lvData.Items.Count - 1;
                }
            } else {
                // The mirror of FindNextData: with no selection, the scan starts and ends at the
                // last row.
                i = this.lvData.Items.Count - 1;
                j = i;
            }

            for (;;) {
                SamplingData data = (SamplingData)this.lvData.Items[j].Tag;
                if (data.Name.IndexOf(this.findName) >= 0) {
                    this.lvData.Focus();
                    this.lvData.Items[j].Focused = true;
                    this.lvData.Items[j].Selected = true;
                    this.lvData.Items[j].EnsureVisible();
                    break;
                }
                j--;
                if (j < 0) {
                    j = this.lvData.Items.Count - 1;
                }
                if (j == i) {
                    MessageBox.Show("一致するデータが見つかりません", "検索",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                }
            }
        }
        
        private void lvData_ColumnClick(object sender, ColumnClickEventArgs e) {
            // Clicking the current column flips the direction; clicking another column keeps the
            // current direction.
            if (e.Column == this.sortColumn) {
                this.sortAscending = !this.sortAscending;
            } else {
                this.sortColumn = e.Column;
            }
            this.SortDataList();
        }

        private void SortDataList() {
            // The form acts as the comparer only for this one Sort call. Clearing it afterwards
            // stops the ListView from re-sorting as SetDataList and OnDataAdded add rows.
            this.lvData.ListViewItemSorter = this;
            this.lvData.Sort();
            this.lvData.ListViewItemSorter = null;
        }

        #region コンポーネント デザイナで生成されたコード 

        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                // Removing the handler stops the user's event from calling into a disposed form. A
                // new delegate works for removal because delegates compare equal by target and
                // method.
                this.user.UserDataChangedEvent -= new User.UserDataChangedEventHandler(this.user_UserDataChanged);
            }
            if( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Designer-built layout. The order of the headers in Columns.AddRange sets the column
        /// indices 0 to 11 that Compare and SetListItem use: date, name, time, distance, average
        /// power, kJ, FTP, NP, IF, TSS, weight, fat.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.lvData = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader18 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader19 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader20 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader21 = new System.Windows.Forms.ColumnHeader();
            this.dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerEnd = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.chkSun = new System.Windows.Forms.CheckBox();
            this.chkMon = new System.Windows.Forms.CheckBox();
            this.chkTue = new System.Windows.Forms.CheckBox();
            this.chkWed = new System.Windows.Forms.CheckBox();
            this.chkThu = new System.Windows.Forms.CheckBox();
            this.chkFri = new System.Windows.Forms.CheckBox();
            this.chkSat = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemCalendar = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemDataInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDeleteData = new System.Windows.Forms.ToolStripMenuItem();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvData
            // 
            this.lvData.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left;
            this.lvData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                        this.columnHeader2,
                        this.columnHeader1,
                        this.columnHeader4,
                        this.columnHeader5,
                        this.columnHeader18,
                        this.columnHeader3,
                        this.columnHeader17,
                        this.columnHeader19,
                        this.columnHeader20,
                        this.columnHeader21,
                        this.columnHeader6,
                        this.columnHeader7});
            this.lvData.FullRowSelect = true;
            this.lvData.Location = new System.Drawing.Point(12, 32);
            this.lvData.MultiSelect = false;
            this.lvData.Name = "lvData";
            this.lvData.Size = new System.Drawing.Size(867, 404);
            this.lvData.TabIndex = 0;
            this.lvData.UseCompatibleStateImageBehavior = false;
            this.lvData.View = System.Windows.Forms.View.Details;
            this.lvData.SelectedIndexChanged += new System.EventHandler(this.lvData_SelectedIndexChanged);
            this.lvData.DoubleClick += new System.EventHandler(this.lvData_DoubleClick);
            this.lvData.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvData_MouseUp);
            this.lvData.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvData_ColumnClick);
            this.lvData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvData_KeyDown);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "日時";
            this.columnHeader2.Width = 140;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "データ名";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "総時間";
            this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "総距離";
            this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader18
            // 
            this.columnHeader18.Text = "平均P";
            this.columnHeader18.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader18.Width = 50;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "kJ";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader3.Width = 50;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text = "FTP";
            this.columnHeader17.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader17.Width = 50;
            // 
            // columnHeader19
            // 
            this.columnHeader19.Text = "NP";
            this.columnHeader19.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader19.Width = 50;
            // 
            // columnHeader20
            // 
            this.columnHeader20.Text = "IF";
            this.columnHeader20.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader20.Width = 50;
            // 
            // columnHeader21
            // 
            this.columnHeader21.Text = "TSS";
            this.columnHeader21.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader21.Width = 50;
            // 
            // dateTimePickerStart
            // 
            this.dateTimePickerStart.Location = new System.Drawing.Point(12, 7);
            this.dateTimePickerStart.Name = "dateTimePickerStart";
            this.dateTimePickerStart.Size = new System.Drawing.Size(121, 19);
            this.dateTimePickerStart.TabIndex = 1;
            this.dateTimePickerStart.ValueChanged += new System.EventHandler(this.dateTimePickerStart_ValueChanged);
            // 
            // dateTimePickerEnd
            // 
            this.dateTimePickerEnd.Location = new System.Drawing.Point(168, 7);
            this.dateTimePickerEnd.Name = "dateTimePickerEnd";
            this.dateTimePickerEnd.Size = new System.Drawing.Size(121, 19);
            this.dateTimePickerEnd.TabIndex = 3;
            this.dateTimePickerEnd.ValueChanged += new System.EventHandler(this.dateTimePickerEnd_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(139, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "から";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(295, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "までの";
            // 
            // chkSun
            // 
            this.chkSun.AutoSize = true;
            this.chkSun.Location = new System.Drawing.Point(333, 9);
            this.chkSun.Name = "chkSun";
            this.chkSun.Size = new System.Drawing.Size(36, 16);
            this.chkSun.TabIndex = 5;
            this.chkSun.Text = "日";
            this.chkSun.UseVisualStyleBackColor = true;
            this.chkSun.CheckedChanged += new System.EventHandler(this.chkSun_CheckedChanged);
            // 
            // chkMon
            // 
            this.chkMon.AutoSize = true;
            this.chkMon.Location = new System.Drawing.Point(375, 9);
            this.chkMon.Name = "chkMon";
            this.chkMon.Size = new System.Drawing.Size(36, 16);
            this.chkMon.TabIndex = 6;
            this.chkMon.Text = "月";
            this.chkMon.UseVisualStyleBackColor = true;
            this.chkMon.CheckedChanged += new System.EventHandler(this.chkMon_CheckedChanged);
            // 
            // chkTue
            // 
            this.chkTue.AutoSize = true;
            this.chkTue.Location = new System.Drawing.Point(417, 9);
            this.chkTue.Name = "chkTue";
            this.chkTue.Size = new System.Drawing.Size(36, 16);
            this.chkTue.TabIndex = 7;
            this.chkTue.Text = "火";
            this.chkTue.UseVisualStyleBackColor = true;
            this.chkTue.CheckedChanged += new System.EventHandler(this.chkTue_CheckedChanged);
            // 
            // chkWed
            // 
            this.chkWed.AutoSize = true;
            this.chkWed.Location = new System.Drawing.Point(459, 9);
            this.chkWed.Name = "chkWed";
            this.chkWed.Size = new System.Drawing.Size(36, 16);
            this.chkWed.TabIndex = 8;
            this.chkWed.Text = "水";
            this.chkWed.UseVisualStyleBackColor = true;
            this.chkWed.CheckedChanged += new System.EventHandler(this.chkWed_CheckedChanged);
            // 
            // chkThu
            // 
            this.chkThu.AutoSize = true;
            this.chkThu.Location = new System.Drawing.Point(501, 9);
            this.chkThu.Name = "chkThu";
            this.chkThu.Size = new System.Drawing.Size(36, 16);
            this.chkThu.TabIndex = 9;
            this.chkThu.Text = "木";
            this.chkThu.UseVisualStyleBackColor = true;
            this.chkThu.CheckedChanged += new System.EventHandler(this.chkThu_CheckedChanged);
            // 
            // chkFri
            // 
            this.chkFri.AutoSize = true;
            this.chkFri.Location = new System.Drawing.Point(543, 9);
            this.chkFri.Name = "chkFri";
            this.chkFri.Size = new System.Drawing.Size(36, 16);
            this.chkFri.TabIndex = 10;
            this.chkFri.Text = "金";
            this.chkFri.UseVisualStyleBackColor = true;
            this.chkFri.CheckedChanged += new System.EventHandler(this.chkFri_CheckedChanged);
            // 
            // chkSat
            // 
            this.chkSat.AutoSize = true;
            this.chkSat.Location = new System.Drawing.Point(585, 9);
            this.chkSat.Name = "chkSat";
            this.chkSat.Size = new System.Drawing.Size(131, 16);
            this.chkSat.TabIndex = 11;
            this.chkSat.Text = "土曜日のデータを表示";
            this.chkSat.UseVisualStyleBackColor = true;
            this.chkSat.CheckedChanged += new System.EventHandler(this.chkSat_CheckedChanged);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemCalendar,
            this.toolStripSeparator1,
            this.menuItemDataInfo,
            this.menuItemDeleteData});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(153, 76);
            // 
            // menuItemCalendar
            // 
            this.menuItemCalendar.Name = "menuItemCalendar";
            this.menuItemCalendar.Size = new System.Drawing.Size(152, 22);
            this.menuItemCalendar.Text = "カレンダー";
            this.menuItemCalendar.Click += new System.EventHandler(this.menuItemCalendar_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // menuItemDataInfo
            // 
            this.menuItemDataInfo.Name = "menuItemDataInfo";
            this.menuItemDataInfo.Size = new System.Drawing.Size(152, 22);
            this.menuItemDataInfo.Text = "データ情報変更...";
            this.menuItemDataInfo.Click += new System.EventHandler(this.menuItemDataInfo_Click);
            // 
            // menuItemDeleteData
            // 
            this.menuItemDeleteData.Name = "menuItemDeleteData";
            this.menuItemDeleteData.Size = new System.Drawing.Size(152, 22);
            this.menuItemDeleteData.Text = "データ削除";
            this.menuItemDeleteData.Click += new System.EventHandler(this.menuItemDeleteData_Click);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "体重";
            this.columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader6.Width = 55;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "体脂肪";
            this.columnHeader7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader7.Width = 55;
            // 
            // DataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(891, 448);
            this.Controls.Add(this.chkSat);
            this.Controls.Add(this.chkFri);
            this.Controls.Add(this.chkThu);
            this.Controls.Add(this.chkWed);
            this.Controls.Add(this.chkTue);
            this.Controls.Add(this.chkMon);
            this.Controls.Add(this.chkSun);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dateTimePickerEnd);
            this.Controls.Add(this.dateTimePickerStart);
            this.Controls.Add(this.lvData);
            this.Name = "DataForm";
            this.Text = "データ一覧";
            this.Load += new System.EventHandler(this.DataForm_Load);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
