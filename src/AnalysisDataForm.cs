/*
 * Lists the user's rides in a checkable list so the caller can pick a set to analyse. The caller
 * passes a User, may preset SelectedData to pre-check rides by date, shows the form modally and
 * reads SelectedData after OK. Load gathers rides by index, sorts them and fills each row through
 * SetListItem, which keeps the ride in the row's Tag. OK walks the rows and reads the rides back
 * from those Tags, keyed by date.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// Chooses the rides to analyse. Every ride of the user is listed with a check box, newest
    /// first, with the columns of the data list.
    /// </summary>
    public class AnalysisDataForm : Form
    {
        private IContainer components = null;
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
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private Button btnOk;
        private Button btnCancel;
        private User user;
        /// <summary>
        /// Keyed by ride date; stays null until the caller sets it or OK is pressed.
        /// </summary>
        private SortedList<DateTime, SamplingData> selectedData;

        public AnalysisDataForm(User user)
        {
            InitializeComponent();
            this.user = user;
        }

        /// <summary>
        /// Set before showing to preselect rides; null preselects none. The list handed in is only
        /// read. OK replaces it with a new list of the checked rides, so the getter never returns
        /// null.
        /// </summary>
        public SortedList<DateTime, SamplingData> SelectedData
        {
            get
            {
                // The empty list made here is not stored, so adding to it changes nothing in the
                // form.
                if (selectedData == null)
                {
                    return new SortedList<DateTime, SamplingData>();
                }
                return selectedData;
            }
            set { selectedData = value; }
        }

        private void AnalysisDataForm_Load(object sender, EventArgs e)
        {
            List<SamplingData> rides = new List<SamplingData>();
            // A null ride at any index is skipped, so no blank rows appear.
            for (int i = 0; i < user.NumSamplingData; i++)
            {
                SamplingData data = user.GetSamplingData(i);
                if (data != null)
                {
                    rides.Add(data);
                }
            }
            // Newest first, as the data list starts.
            rides.Sort((a, b) => b.Date.CompareTo(a.Date));

            // Redrawing is held off until EndUpdate while the rows are added.
            lvData.BeginUpdate();
            lvData.Items.Clear();
            foreach (SamplingData data in rides)
            {
                ListViewItem lvi = lvData.Items.Add("");
                SetListItem(lvi, data);
                // Preselection matches on date only: any ride whose date is a key of the given
                // list is checked.
                lvi.Checked = selectedData != null && selectedData.ContainsKey(data.Date);
            }
            lvData.EndUpdate();
        }

        /// <summary>
        /// Same cells as DataForm.SetListItem.
        /// </summary>
        private void SetListItem(ListViewItem lvi, SamplingData data)
        {
            // Sunday rows get a pink background.
            if (data.Date.DayOfWeek == DayOfWeek.Sunday)
            {
                lvi.BackColor = Color.FromArgb(255, 208, 208);
            }
            // A year of 1 means an unset date (DateTime's default value), which is shown as dashes
            // instead.
            if (data.Date.Year > 1)
            {
                lvi.Text = SamplingData.FormatDateTime(data.Date);
            }
            else
            {
                lvi.Text = "----/--/-- (-) --:--:--";
            }
            // The sub-items must follow the column order: name, time, distance, average power, kJ,
            // FTP, NP, IF, TSS, weight, fat.
            lvi.SubItems.Add(data.Name);
            lvi.SubItems.Add(SamplingData.FormatTime(data.TotalTime, true));
            lvi.SubItems.Add(string.Format("{0:f1}km", data.TotalDistance));
            lvi.SubItems.Add(string.Format("{0:f1}W", data.AvgPower));
            lvi.SubItems.Add(string.Format("{0:f1}", data.KiloJoule));
            lvi.SubItems.Add(string.Format("{0}W", data.Ftp));
            lvi.SubItems.Add(string.Format("{0:f1}W", data.NormalizedPower));
            lvi.SubItems.Add(string.Format("{0:f3}", data.IntensityFactor));
            lvi.SubItems.Add(string.Format("{0:f1}", data.Tss));
            // Weight and fat stay blank when they are not above zero.
            lvi.SubItems.Add(data.Weight > 0.0 ? string.Format("{0:f1}kg", data.Weight) : "");
            lvi.SubItems.Add(data.Fat > 0.0 ? string.Format("{0:f1}%", data.Fat) : "");
            // btnOk_Click reads the ride back from this Tag.
            lvi.Tag = data;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // A new list every time, so the caller's own list is never changed.
            SortedList<DateTime, SamplingData> list = new SortedList<DateTime, SamplingData>();
            foreach (ListViewItem lvi in lvData.Items)
            {
                SamplingData data = (SamplingData)lvi.Tag;
                // When two checked rides share a date, the first in list order is kept, because a
                // second Add with the same key would throw.
                if (lvi.Checked && !list.ContainsKey(data.Date))
                {
                    list.Add(data.Date, data);
                }
            }
            // Cancel has no click handler, so it leaves selectedData as the caller set it.
            selectedData = list;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lvData = new ListView();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader18 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader17 = new ColumnHeader();
            this.columnHeader19 = new ColumnHeader();
            this.columnHeader20 = new ColumnHeader();
            this.columnHeader21 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.columnHeader7 = new ColumnHeader();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lvData
            // 
            this.lvData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvData.CheckBoxes = true;
            this.lvData.Columns.AddRange(new ColumnHeader[] {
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
            this.lvData.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvData.Location = new Point(12, 12);
            this.lvData.MultiSelect = false;
            this.lvData.Name = "lvData";
            this.lvData.Size = new Size(867, 380);
            this.lvData.TabIndex = 0;
            this.lvData.UseCompatibleStateImageBehavior = false;
            this.lvData.View = View.Details;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "日時";
            this.columnHeader2.Width = 160;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "データ名";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "総時間";
            this.columnHeader4.TextAlign = HorizontalAlignment.Right;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "総距離";
            this.columnHeader5.TextAlign = HorizontalAlignment.Right;
            // 
            // columnHeader18
            // 
            this.columnHeader18.Text = "平均P";
            this.columnHeader18.TextAlign = HorizontalAlignment.Right;
            this.columnHeader18.Width = 50;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "kJ";
            this.columnHeader3.TextAlign = HorizontalAlignment.Right;
            this.columnHeader3.Width = 50;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text = "FTP";
            this.columnHeader17.TextAlign = HorizontalAlignment.Right;
            this.columnHeader17.Width = 50;
            // 
            // columnHeader19
            // 
            this.columnHeader19.Text = "NP";
            this.columnHeader19.TextAlign = HorizontalAlignment.Right;
            this.columnHeader19.Width = 50;
            // 
            // columnHeader20
            // 
            this.columnHeader20.Text = "IF";
            this.columnHeader20.TextAlign = HorizontalAlignment.Right;
            this.columnHeader20.Width = 50;
            // 
            // columnHeader21
            // 
            this.columnHeader21.Text = "TSS";
            this.columnHeader21.TextAlign = HorizontalAlignment.Right;
            this.columnHeader21.Width = 50;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "体重";
            this.columnHeader6.TextAlign = HorizontalAlignment.Right;
            this.columnHeader6.Width = 55;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "体脂肪";
            this.columnHeader7.TextAlign = HorizontalAlignment.Right;
            this.columnHeader7.Width = 55;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(723, 402);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(804, 402);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // AnalysisDataForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(891, 437);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lvData);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "AnalysisDataForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "分析するデータの選択";
            this.Load += new EventHandler(this.AnalysisDataForm_Load);
            this.ResumeLayout(false);
        }
    }
}
