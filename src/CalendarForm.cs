/*
 * Shows one user's training records and day memos on a month calendar, with a list of the selected
 * day's records above it. The year and month combo boxes, the prev/next buttons and the calendar's
 * own month changes all lead to ChangeCalendarDate, which sets the calendar's month and then has
 * SetCalendarItem fill each shown day from the user. Selecting a day runs SetActiveItemInfo, which
 * rebuilds the list and memo box and raises ActiveDataChanged. Edits, deletions and memo changes
 * are handed to the user object. The form learns of data changes through the user's
 * UserDataChangedEvent, which it subscribes to in Load and drops in Dispose.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MorePower {
	/// <summary>
    /// カレンダーフォームを提供します
	/// </summary>
	public class CalendarForm : System.Windows.Forms.Form, IUserView {
        /// <summary>
        /// アクティブなデータが変更された時
        /// </summary>
        public event EventHandler ActiveDataChanged;

        #region フィールド

        /// <summary>
        /// Set by both constructors and dereferenced in Load, Dispose and most handlers, so it must
        /// not be null.
        /// </summary>
        private User user;
		private System.ComponentModel.IContainer components;

		#endregion

		#region コンストラクタ

		/// <summary>
        /// 新しくインスタンスを初期化します
		/// </summary>
        /// <param name="user">カレンダーデータを表示するユーザー</param>
        public CalendarForm(User user) {
			// Must run before the calendar is touched, because the calendar control is created
			// there. The designer's fixed ActiveDate is then overwritten by today's date.
			InitializeComponent();
			this.user = user;
			// TrimTime is applied so the active date is a whole day and matches the day keys the
			// calendar items use.
			calendar.ActiveDate = Calendar.TrimTime(DateTime.Now);
		}

        /// <summary>
        /// 新しくインスタンスを初期化します
        /// </summary>
        /// <param name="user">カレンダーデータを表示するユーザー</param>
        /// <param name="date">日付</param>
        public CalendarForm(User user, DateTime date) {
            InitializeComponent();
            this.user = user;
            calendar.ActiveDate = Calendar.TrimTime(date);
        }

		#endregion

        #region プロパティ

        /// <summary>
        /// カレンダーデータを表示しているユーザーを取得します
        /// </summary>
        public User User {
            get { return user; }
        }

        /// <summary>
        /// アクティブなデータを取得します
        /// </summary>
        public SamplingData ActiveData {
            // Returns null unless exactly one row is selected. The list has MultiSelect off, so
            // there is either one row or none, and the row's Tag holds the record.
            get {
                if (lvData.SelectedItems.Count != 1) return null;
                return (SamplingData)lvData.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// アクティブな日付を設定します
        /// </summary>
        public DateTime ActiveDate {
            // Write-only; changing the active day is expected to raise the calendar's
            // ActiveItemChangedEvent, which is handled by calendar_ActiveItemChanged.
            set { calendar.ActiveDate = value; }
        }

        #endregion

        #region イベント
		
		private void CalendarForm_Load(object sender, System.EventArgs e) {
			// Appends the user's name to the designer title, giving "カレンダー - name".
			this.Text = this.Text + " - " + user.Name;

			// Fills the year box newest first with ten entries, from the current year down to nine
			// years earlier. Other years can still be typed, because cmbYear is an editable
			// drop-down.
			int year = DateTime.Now.Year;
			while(year > DateTime.Now.Year-10) {
				cmbYear.Items.Add(year.ToString());
				year--;
			}
			cmbYear.Text = calendar.ActiveDate.Year.ToString();
			// Changing the month index raises cmbMonth_SelectedIndexChanged, so the shown month is
			// built here from the combo values. The calendar's own events are hooked only
			// afterwards, so this first build does not loop back through
			// calendar_ActiveYearMonthChanged.
			cmbMonth.SelectedIndex = calendar.ActiveDate.Month-1;
			// Index 0 is Sunday; cmbDow_SelectedIndexChanged casts the index straight to
			// DayOfWeek.
			cmbDow.SelectedIndex = 0;

			calendar.ActiveItemChangedEvent += new EventHandler(calendar_ActiveItemChanged);
			calendar.ActiveYearMonthChangedEvent += new EventHandler(calendar_ActiveYearMonthChanged);

            // The form subscribes to the user's data events here and unsubscribes in Dispose.
            user.UserDataChangedEvent += new User.UserDataChangedEventHandler(user_UserDataChanged);

			// アクティブな項目を初期化
			SetActiveItemInfo();
		}

        /// <summary>
        /// ユーザーのトレーニングデータが変更された時カレンダーを更新をします
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void user_UserDataChanged(object sender, UserDataEventArgs args) {
            // Only modified and added are tested; any other change is handled as a removal.
            if (args.IsModified) {
                OnDataModified(args.Data);
            } else if (args.IsAdded) {
                OnDataAdded(args.Data);
            } else {
                // データが削除された時はカレンダーを更新する
                OnDataRemoved(args.Data);
            }
        }

        /// <summary>
        /// トレーニングデータが追加された時の処理を行います
        /// </summary>
        /// <param name="data">データ</param>
        private void OnDataAdded(SamplingData data) {
            // The record's time of day is dropped so it lands on the calendar item for its day.
            DateTime date = Calendar.TrimTime(data.Date);
            CalendarItem item = calendar.GetItem(date);
            item.AddSamplingData(data);
            calendar.RefreshItem(item);
            // 表示範囲内の日付に追加されたら選択項目を更新する
            if (item.Date >= calendar.FirstDate && item.Date <= calendar.LastDate) {
                SetActiveItemInfo();
            }
        }

        /// <summary>
        /// トレーニングデータが削除された時の処理を行います
        /// </summary>
        /// <param name="data">データ</param>
        private void OnDataRemoved(SamplingData data) {
            DateTime date = Calendar.TrimTime(data.Date);
            CalendarItem item = calendar.GetItem(date);
            item.RemoveSamplingData(data);
            calendar.RefreshItem(item);
            // 表示範囲内の日付から削除されたら選択項目を更新する
            if (item.Date >= calendar.FirstDate && item.Date <= calendar.LastDate) {
                SetActiveItemInfo();
            }
        }

        /// <summary>
        /// 編集されたデータ内容をカレンダーに反映させます
        /// </summary>
        /// <param name="data">データ</param>
        private void OnDataModified(SamplingData data) {
            // No record is added or removed here; redrawing the day picks up changed values such
            // as the name.
            DateTime date = Calendar.TrimTime(data.Date);
            CalendarItem item = calendar.GetItem(date);
            calendar.RefreshItem(item);
            // 表示範囲内の日付が編集されたら選択項目を更新する
            if (item.Date >= calendar.FirstDate && item.Date < calendar.LastDate.AddDays(1)) {
                SetActiveItemInfo();
            }
        }

        /// <summary>
        /// 選択項目の情報を更新します
        /// </summary>
        private void SetActiveItemInfo() {
			// Null when no day is active; the fields below are cleared first so that case leaves a
			// blank panel.
			CalendarItem item = calendar.ActiveItem;

			lblDate.Text = "";	// 日付無し
			txtMemo.Text = "";	// メモなし
			lvData.Items.Clear();

			if (item != null) {
                String str;
				lblDate.Text = String.Format("{0}年{1}月{2}日 ({3})",
					item.Date.Year, item.Date.Month, item.Date.Day, Calendar.DayOfWeekString(item.Date.DayOfWeek));
				if (item.CalendarData != null) {
					txtMemo.Text = item.CalendarData.Memo;
				}
                ListViewItem lvi;

				// Each row's text plus subitems must follow the twelve columns added in
				// InitializeComponent, in order: date, name, time, distance, average power, kJ,
				// FTP, NP, IF, TSS, weight, fat. Adding or moving a value means changing both
				// places.
				for(int i=0; i<item.NumSamplingData; i++) {
                    SamplingData data = item.GetSamplingData(i);
                    lvi = lvData.Items.Add("");
                    // 日時
                    str = SamplingData.FormatDateTime(data.Date);
                    lvi.Text = str;
                    // データ名
                    lvi.SubItems.Add(data.Name);
                    // トレーニング時間
                    str = SamplingData.FormatTime(data.TotalTime, true);
                    lvi.SubItems.Add(str);
                    // 総距離
                    str = String.Format("{0:f1}km", data.TotalDistance);
                    lvi.SubItems.Add(str);
                    // 平均P
                    str = String.Format("{0:f1}W", data.AvgPower);
                    lvi.SubItems.Add(str);
                    // kJ
                    str = String.Format("{0:f1}", data.KiloJoule);
                    lvi.SubItems.Add(str);
                    // FTP
                    str = String.Format("{0}W", data.Ftp);
                    lvi.SubItems.Add(str);
                    // NP
                    str = String.Format("{0:f1}W", data.NormalizedPower);
                    lvi.SubItems.Add(str);
                    // IF
                    str = String.Format("{0:f3}", data.IntensityFactor);
                    lvi.SubItems.Add(str);
                    // TSS
                    str = String.Format("{0:f1}", data.Tss);
                    lvi.SubItems.Add(str);
                    // 体重
                    if (data.Weight > 0) {
                        str = String.Format("{0:f1}kg", data.Weight);
                    } else {
                        str = "";
                    }
                    lvi.SubItems.Add(str);
                    // 体脂肪
                    if (data.Fat > 0) {
                        str = String.Format("{0:f1}%", data.Fat);
                    } else {
                        str = "";
                    }
                    lvi.SubItems.Add(str);
                    // ActiveData, the double-click and the edit and delete actions all read the
                    // record back from this Tag.
                    lvi.Tag = data;
				}
                // A lone record is selected automatically, so ActiveData is set without a click.
                if (lvData.Items.Count == 1) {
                    lvData.Items[0].Selected = true;
                }
			}
            // Raised with null event args on every rebuild, even when the list stays empty.
            if (ActiveDataChanged != null) ActiveDataChanged(this, null);
        }

		private void calendar_ActiveItemChanged(object sender, EventArgs e) {
			SetActiveItemInfo();
		}

		private void calendar_ActiveYearMonthChanged(object sender, EventArgs e) {
			// Syncs the combo boxes when the calendar itself moves to another month, then rebuilds
			// the shown days.
			cmbYear.Text = calendar.YearMonth.Year.ToString();
			cmbMonth.SelectedIndex = calendar.YearMonth.Month-1;
			ChangeCalendarDate();
		}

		private void calendar_DoubleClick(object sender, System.EventArgs e) {
			CalendarItem item = calendar.ActiveItem;
			if (item == null) return;
			// Opens a graph only when the day has exactly one record; with more, the choice is
			// left to the list. MdiParent must be a MainForm, or the cast throws.
			if (item.NumSamplingData == 1 ) {
                // データが1件ならグラフ表示
				MainForm form = (MainForm)this.MdiParent;
				form.ShowGraphForm(user, item.GetSamplingData(0));
			}
		}

		private void cmbYear_SelectedIndexChanged(object sender, System.EventArgs e) {
			ChangeCalendarDate();
		}

		private void cmbMonth_SelectedIndexChanged(object sender, System.EventArgs e) {
			ChangeCalendarDate();
		}

		private void btnPrev_Click(object sender, System.EventArgs e) {
			int year = GetSelectedYear();
			// Day 1 is used so AddMonths never has to clamp; January steps back to December of the
			// year before.
			DateTime date = new DateTime(year, cmbMonth.SelectedIndex+1, 1, 0, 0, 0);
			date = date.AddMonths(-1);
			// The year must be set first, because changing the month index always fires
			// cmbMonth_SelectedIndexChanged, and that reload reads the year text.
			cmbYear.Text = date.Year.ToString();
			cmbMonth.SelectedIndex = date.Month-1;
		}

		private void btnNext_Click(object sender, System.EventArgs e) {
			int year = GetSelectedYear();
			DateTime date = new DateTime(year, cmbMonth.SelectedIndex+1, 1, 0, 0, 0);
			date = date.AddMonths(1);
			cmbYear.Text = date.Year.ToString();
			cmbMonth.SelectedIndex = date.Month-1;
		}

		private void cmbYear_Leave(object sender, System.EventArgs e) {
			int year = GetSelectedYear();
			// Writes the checked year back, so invalid text is replaced by the current year before
			// the calendar is rebuilt.
			cmbYear.Text = year.ToString();
			ChangeCalendarDate();
		}

		private int GetSelectedYear() {
			int year;
			try {
				year = int.Parse(cmbYear.Text);
				// Input that is unparsable, at or below 1900, or at or above 9999 falls back to the
				// current year. This keeps the `new DateTime` in the prev/next handlers, and the
				// calendar's weeks around December, from being handed a bad year.
				if (year <= 1900 || year >= 9999) year = DateTime.Now.Year;
			} catch {
				year = DateTime.Now.Year;
			}
			return year;
		}

		private void ChangeCalendarDate() {
			// Month is 0 when no month is selected (index -1), and the guard below then skips the
			// rebuild.
			int year = int.Parse(cmbYear.Text);
			int month = cmbMonth.SelectedIndex+1;
			if (year <= 0 || month <= 0) return;
			DateTime dt = new DateTime(year, month, 1, 0, 0, 0);
			// The new month's visible range, FirstDate to LastDate, can include trailing and
			// leading days of the next and previous months, and SetCalendarItem fills those as
			// well.
			calendar.YearMonth = dt;
			SetCalendarItem();
			// The year is padded to four digits, so year 5 shows as "0005年3月".
			lblMonth.Text = String.Format("{0:d4}年{1:d}月", year, month);
		}

		private void SetCalendarItem() {
			// カレンダーデータをセットする
			DateTime dt = calendar.FirstDate;
			// Walks every shown day once and attaches any memo data the user has for it.
			while(dt <= calendar.LastDate) {
				CalendarData data = user.GetCalendarData(dt);
				if (data != null) {
					CalendarItem item = calendar.GetItem(dt);
					item.CalendarData = data;
					calendar.RefreshItem(item);
				}
				dt = dt.AddDays(1);
			}
			// サンプリングデータをセットする
			for(int i=0; i<user.NumSamplingData; i++) {
				SamplingData sd = user.GetSamplingData(i);
				dt = Calendar.TrimTime(sd.Date);
				// The break below relies on the user's records being ordered newest first. Records
				// after the range are skipped, and the first record before FirstDate ends the
				// scan.
				if (dt > calendar.LastDate) continue;
				if (sd.Date < calendar.FirstDate) break;
				calendar.GetItem(dt).AddSamplingData(sd);
			}	
		}

		private void lvData_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (ActiveDataChanged != null) ActiveDataChanged(this, null);
		}

		private void cmbDow_SelectedIndexChanged(object sender, System.EventArgs e) {
			// The cast works because the combo items are ordered Sunday to Saturday, like
			// DayOfWeek's values 0 to 6.
			calendar.StartDow = (DayOfWeek)cmbDow.SelectedIndex;
		}

		private void lvData_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// All three keys act on a single selected record only.
			if (lvData.SelectedItems.Count != 1) return;
			switch(e.KeyCode) {
			case Keys.Delete:
				DeleteSelectedData();
				break;
			case Keys.Return:
				// Enter reuses the double-click path, which opens the graph for the selected
				// record.
				lvData_DoubleClick(lvData, null);
				break;
			case Keys.F2:
				EditSelectedData();
				break;
			}
		}

		private void lvData_DoubleClick(object sender, System.EventArgs e) {
			if (lvData.SelectedItems.Count != 1) return;
			SamplingData data = (SamplingData)lvData.SelectedItems[0].Tag;
			MainForm form = (MainForm)this.MdiParent;
			form.ShowGraphForm(user, data);
		}

		private void calendar_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			switch(e.KeyCode) {
			case Keys.Return:
				// Enter on the calendar acts like a double-click on the active day.
				calendar_DoubleClick(calendar, null);
				break;
			}
		}

		private void btnMemoList_Click(object sender, System.EventArgs e) {
			// カレンダーメモ一覧表示
			MemoListForm form = new MemoListForm(user);
			// Moves to the chosen memo's date only when the list dialog returns OK.
			if (form.ShowDialog() != DialogResult.OK) return;
			// 選択したメモの日付にアクティブな日付を変更する
			calendar.ActiveDate = form.SelectedDate;
		}

		private void lblMemoImage_DoubleClick(object sender, System.EventArgs e) {
			ShowMemoForm();
		}

		private void txtMemo_DoubleClick(object sender, System.EventArgs e) {
			ShowMemoForm();
		}

		private void ShowMemoForm() {
			CalendarItem item = calendar.ActiveItem;
			if (item == null) return;
			CalendarData data = item.CalendarData;
			bool newData = false;
			// A day without memo data gets a new CalendarData, which is added to the user only if
			// the dialog returns OK, so cancelling leaves nothing behind.
			if (data == null) {
				data = new CalendarData(item.Date);
				newData = true;
			}
			CalendarDataForm form = new CalendarDataForm(data);
			if (form.ShowDialog() != DialogResult.OK) return;
			// カレンダーデータを更新
			if (newData) {
				// Userに新しいCalendarDataを追加する
				user.AddCalendarData(data);
				item.CalendarData = data;
			}
			// The dialog was given the same data object, so after OK its memo is read back here
			// and the day is redrawn.
			txtMemo.Text = data.Memo;
			calendar.RefreshItem(item);
		}

		private void menuItemMemo_Click(object sender, System.EventArgs e) {
			ShowMemoForm();
		}

		private void calendar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button != MouseButtons.Right) return;
			// Right-clicks on the header are ignored, and no menu opens when no day is active.
			if (calendar.PointInHeader(e.Location)) return;
			if (calendar.ActiveItem == null) return;
			contextMenuStrip.Show(calendar.PointToScreen(e.Location));
		}

		private void lvData_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button != MouseButtons.Right) return;
			if (lvData.SelectedItems.Count != 1) return;
			contextMenuStrip2.Show(lvData.PointToScreen(e.Location));
		}

		private void menuItemDataInfo_Click(object sender, System.EventArgs e) {
			EditSelectedData();
		}

		private void menuItemDeleteData_Click(object sender, System.EventArgs e) {
			DeleteSelectedData();
		}

		private void EditSelectedData() {
			if (lvData.SelectedItems.Count != 1) return;
			SamplingData data = (SamplingData)lvData.SelectedItems[0].Tag;
			// データ情報変更フォーム表示
			DataInfoForm form = new DataInfoForm(user, true);
			// The date is shown in the dialog but never written back; only name, FTP, weight, fat
			// and compression are applied after OK.
			form.Date = data.Date;
			form.DataName = data.Name;
			form.Ftp = data.Ftp;
			form.Weight = data.Weight;
			form.Fat = data.Fat;
			form.Compress = data.Compress;
			if (form.ShowDialog() != DialogResult.OK) return;
			data.Name = form.DataName;
			data.Ftp = form.Ftp;
			data.Weight = form.Weight;
			data.Fat = form.Fat;
			if (data.Compress != form.Compress) {
				// 圧縮設定が変更された時は圧縮設定を切り替える
				Cursor = Cursors.WaitCursor;
				// The wait cursor covers the compression switch. On failure a message is shown,
				// but the other edited fields are kept and the change is still reported.
				bool rc = data.SetCompress(form.Compress);
				Cursor = Cursors.Default;
				if (!rc) MessageBox.Show("データ圧縮の設定変更に失敗しました", "データ情報",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			// データを編集したことをイベントさせる
			user.OnDataModified(data);
		}

		private void DeleteSelectedData() {
			if (lvData.SelectedItems.Count != 1) return;
			SamplingData data = (SamplingData)lvData.SelectedItems[0].Tag;
			// データを削除する
			String message = SamplingData.FormatDateTime(data.Date) + " " + data.Name + "のデータを削除します。よろしいですか？";
			// Button2, No, is the default, so pressing Enter does not delete. The list itself is
			// not touched here, and any refresh comes through user_UserDataChanged.
			if (MessageBox.Show(message, "データ削除",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
			// データ削除
			user.RemoveData(data);
		}
		
		private void btnExport_Click(object sender, EventArgs e) {
			// エクスポートするファイルをダイアログで取得する
			saveFileDialog.FileName = user.Name + "カレンダー.xml";
			if (saveFileDialog.ShowDialog() != DialogResult.OK) return;
			string file = saveFileDialog.FileName;
			// 範囲指定ダイアログを表示する
			DateRangeForm form = new DateRangeForm();
			// The list is sorted by date key, so its first and last entries give the earliest and
			// latest memo dates as the default range. With no memos, the range dialog keeps its
			// own defaults.
			SortedList<DateTime, CalendarData> cl = user.GetSortedCalendarDataset();
			if (cl.Count > 0) {
				form.StartDate = cl[cl.Keys[0]].Date;
				form.EndDate = cl[cl.Keys[cl.Count-1]].Date;
			}
			form.Title = "エクスポート";
			if (form.ShowDialog() != DialogResult.OK) return;
			// エクスポートする
			if (user.ExportCalendar(file, form.StartDate, form.EndDate)) {
				MessageBox.Show("エクスポートが完了しました", "エクスポート",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			} else {
				MessageBox.Show("エクスポートに失敗しました", "エクスポート",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void btnImport_Click(object sender, EventArgs e) {
			// カレンダーファイル取得ダイアログ
			if (openFileDialog.ShowDialog() != DialogResult.OK) return;
			string file = openFileDialog.FileName;
			// 範囲指定ダイアログを表示する
			DateRangeForm form = new DateRangeForm();
			// Unlike export, no default range is filled in before the range dialog is shown.
			form.Title = "インポート";
			if (form.ShowDialog() != DialogResult.OK) return;
			// インポートする
			if (user.ImportCalendar(file, form.StartDate, form.EndDate)) {
				MessageBox.Show("インポートが完了しました", "インポート",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				// Imported memos only appear after the displayed month's items are rebuilt and the
				// selected day's memo box is filled again.
				ChangeCalendarDate();
				SetActiveItemInfo();
			} else {
				MessageBox.Show("インポートに失敗しました", "インポート",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
        #endregion

        #region コンポーネントデザイナで生成されたコード

        /// <summary>
        /// リソースのクリーンアップを行います
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				// A new delegate compares equal to the one added in Load because it has the same
				// target and method, so this really unsubscribes. Otherwise the user would keep
				// calling a disposed form.
				user.UserDataChangedEvent -= new User.UserDataChangedEventHandler(user_UserDataChanged);
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the layout and wires every event handler except those hooked in Load. The
		/// calendar's designer dates are replaced by the constructor and by Load.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalendarForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnPrev = new System.Windows.Forms.ToolStripButton();
            this.cmbYear = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.cmbMonth = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.btnNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmbDow = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMemo = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnMemoList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnImport = new System.Windows.Forms.ToolStripMenuItem();
            this.btnExport = new System.Windows.Forms.ToolStripMenuItem();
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
            this.txtMemo = new System.Windows.Forms.TextBox();
            this.lblDate = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblMemoImage = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.lblMonth = new System.Windows.Forms.Label();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemMemo = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemDataInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDeleteData = new System.Windows.Forms.ToolStripMenuItem();
            this.calendar = new MorePower.Calendar();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPrev,
            this.cmbYear,
            this.toolStripLabel1,
            this.cmbMonth,
            this.toolStripLabel2,
            this.btnNext,
            this.toolStripSeparator1,
            this.cmbDow,
            this.toolStripLabel3,
            this.toolStripSeparator2,
            this.btnMemo});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(882, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // btnPrev
            // 
            this.btnPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnPrev.Image = ((System.Drawing.Image)(resources.GetObject("btnPrev.Image")));
            this.btnPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(43, 22);
            this.btnPrev.Text = "前月へ";
            this.btnPrev.ToolTipText = "前月のカレンダーを表示";
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // cmbYear
            // 
            this.cmbYear.AutoSize = false;
            this.cmbYear.Name = "cmbYear";
            this.cmbYear.Size = new System.Drawing.Size(50, 20);
            this.cmbYear.SelectedIndexChanged += new System.EventHandler(this.cmbYear_SelectedIndexChanged);
            this.cmbYear.Leave += new System.EventHandler(this.cmbYear_Leave);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(17, 22);
            this.toolStripLabel1.Text = "年";
            // 
            // cmbMonth
            // 
            this.cmbMonth.AutoSize = false;
            this.cmbMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMonth.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12"});
            this.cmbMonth.Name = "cmbMonth";
            this.cmbMonth.Size = new System.Drawing.Size(40, 20);
            this.cmbMonth.SelectedIndexChanged += new System.EventHandler(this.cmbMonth_SelectedIndexChanged);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(17, 22);
            this.toolStripLabel2.Text = "月";
            // 
            // btnNext
            // 
            this.btnNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
            this.btnNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(43, 22);
            this.btnNext.Text = "次月へ";
            this.btnNext.ToolTipText = "次月のカレンダーを表示";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // cmbDow
            // 
            this.cmbDow.AutoSize = false;
            this.cmbDow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDow.Items.AddRange(new object[] {
            "日",
            "月",
            "火",
            "水",
            "木",
            "金",
            "土"});
            this.cmbDow.Name = "cmbDow";
            this.cmbDow.Size = new System.Drawing.Size(42, 20);
            this.cmbDow.SelectedIndexChanged += new System.EventHandler(this.cmbDow_SelectedIndexChanged);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(58, 22);
            this.toolStripLabel3.Text = "曜日始まり";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnMemo
            // 
            this.btnMemo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnMemo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMemoList,
            this.toolStripSeparator3,
            this.btnImport,
            this.btnExport});
            this.btnMemo.Image = ((System.Drawing.Image)(resources.GetObject("btnMemo.Image")));
            this.btnMemo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMemo.Name = "btnMemo";
            this.btnMemo.Size = new System.Drawing.Size(92, 22);
            this.btnMemo.Text = "カレンダーデータ";
            // 
            // btnMemoList
            // 
            this.btnMemoList.Name = "btnMemoList";
            this.btnMemoList.Size = new System.Drawing.Size(130, 22);
            this.btnMemoList.Text = "メモ一覧...";
            this.btnMemoList.Click += new System.EventHandler(this.btnMemoList_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(127, 6);
            // 
            // btnImport
            // 
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(130, 22);
            this.btnImport.Text = "インポート...";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(130, 22);
            this.btnExport.Text = "エクスポート...";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // lvData
            // 
            this.lvData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.lvData.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvData.HideSelection = false;
            this.lvData.Location = new System.Drawing.Point(12, 30);
            this.lvData.MultiSelect = false;
            this.lvData.Name = "lvData";
            this.lvData.Size = new System.Drawing.Size(858, 71);
            this.lvData.TabIndex = 1;
            this.lvData.UseCompatibleStateImageBehavior = false;
            this.lvData.View = System.Windows.Forms.View.Details;
            this.lvData.SelectedIndexChanged += new System.EventHandler(this.lvData_SelectedIndexChanged);
            this.lvData.DoubleClick += new System.EventHandler(this.lvData_DoubleClick);
            this.lvData.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvData_MouseUp);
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
            // txtMemo
            // 
            this.txtMemo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMemo.BackColor = System.Drawing.SystemColors.Control;
            this.txtMemo.Location = new System.Drawing.Point(474, 107);
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.ReadOnly = true;
            this.txtMemo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMemo.Size = new System.Drawing.Size(396, 47);
            this.txtMemo.TabIndex = 3;
            this.toolTip.SetToolTip(this.txtMemo, "ダブルクリックでメモ入力");
            this.txtMemo.DoubleClick += new System.EventHandler(this.txtMemo_DoubleClick);
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblDate.Location = new System.Drawing.Point(228, 124);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(200, 21);
            this.lblDate.TabIndex = 2;
            this.lblDate.Text = "0000年00月00日 (日)";
            this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMemoImage
            // 
            this.lblMemoImage.ImageIndex = 0;
            this.lblMemoImage.ImageList = this.imageList;
            this.lblMemoImage.Location = new System.Drawing.Point(452, 107);
            this.lblMemoImage.Name = "lblMemoImage";
            this.lblMemoImage.Size = new System.Drawing.Size(16, 16);
            this.lblMemoImage.TabIndex = 5;
            this.toolTip.SetToolTip(this.lblMemoImage, "ダブルクリックでメモ入力");
            this.lblMemoImage.DoubleClick += new System.EventHandler(this.lblMemoImage_DoubleClick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.White;
            this.imageList.Images.SetKeyName(0, "MemoImage.bmp");
            // 
            // lblMonth
            // 
            this.lblMonth.AutoSize = true;
            this.lblMonth.Font = new System.Drawing.Font("MS UI Gothic", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblMonth.Location = new System.Drawing.Point(12, 114);
            this.lblMonth.Name = "lblMonth";
            this.lblMonth.Size = new System.Drawing.Size(175, 33);
            this.lblMonth.TabIndex = 6;
            this.lblMonth.Text = "0000年00月";
            this.lblMonth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemMemo});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(111, 26);
            // 
            // menuItemMemo
            // 
            this.menuItemMemo.Name = "menuItemMemo";
            this.menuItemMemo.Size = new System.Drawing.Size(110, 22);
            this.menuItemMemo.Text = "メモ(&M)...";
            this.menuItemMemo.Click += new System.EventHandler(this.menuItemMemo_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemDataInfo,
            this.menuItemDeleteData});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(153, 48);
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
            // calendar
            // 
            this.calendar.ActiveDate = new System.DateTime(2010, 1, 31, 0, 0, 0, 0);
            this.calendar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.calendar.Location = new System.Drawing.Point(12, 160);
            this.calendar.Name = "calendar";
            this.calendar.Size = new System.Drawing.Size(858, 414);
            this.calendar.StartDow = System.DayOfWeek.Sunday;
            this.calendar.TabIndex = 4;
            this.calendar.Text = "calendar1";
            this.calendar.YearMonth = new System.DateTime(2010, 2, 1, 0, 0, 0, 0);
            this.calendar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.calendar_MouseUp);
            this.calendar.DoubleClick += new System.EventHandler(this.calendar_DoubleClick);
            this.calendar.KeyDown += new System.Windows.Forms.KeyEventHandler(this.calendar_KeyDown);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "カレンダーファイル (*.xml)|*.xml|全てのファイル (*.*)|*.*";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "xml";
            this.saveFileDialog.Filter = "カレンダーファイル (*.xml)|*.xml|全てのファイル (*.*)|*.*";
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
            // CalendarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(882, 586);
            this.Controls.Add(this.lblMonth);
            this.Controls.Add(this.lblMemoImage);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.txtMemo);
            this.Controls.Add(this.lvData);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.calendar);
            this.Name = "CalendarForm";
            this.Text = "カレンダー";
            this.Load += new System.EventHandler(this.CalendarForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        #endregion

        private Calendar calendar;
        private ToolStrip toolStrip1;
        private ToolStripButton btnPrev;
        /// <summary>
        /// Editable text, so its value is parsed with a fallback in GetSelectedYear.
        /// </summary>
        private ToolStripComboBox cmbYear;
        private ToolStripLabel toolStripLabel1;
        private ToolStripComboBox cmbMonth;
        private ToolStripLabel toolStripLabel2;
        private ToolStripButton btnNext;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripComboBox cmbDow;
        private ToolStripLabel toolStripLabel3;
        /// <summary>
        /// Each row's Tag holds the SamplingData shown in that row.
        /// </summary>
        private ListView lvData;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader18;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader17;
        private ColumnHeader columnHeader19;
        private ColumnHeader columnHeader20;
        private ColumnHeader columnHeader21;
        private TextBox txtMemo;
        private Label lblDate;
        private ToolTip toolTip;
        private ImageList imageList;
        private Label lblMemoImage;
		private Label lblMonth;
        private ToolStripSeparator toolStripSeparator2;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuItemMemo;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem menuItemDataInfo;
        private ToolStripMenuItem menuItemDeleteData;
        private ToolStripDropDownButton btnMemo;
        private ToolStripMenuItem btnMemoList;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem btnImport;
        private ToolStripMenuItem btnExport;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
    }
}
