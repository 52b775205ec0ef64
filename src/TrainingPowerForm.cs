/*
 * Shows how a chosen set of recordings splits its time across power levels L1–L7, as a table and
 * as a bar chart. Selecting data stores it and marks it for analysis. Clicking Total runs the
 * analysis only when the selection has changed since the last run, then redraws. The table always
 * shows per-level percentages and times. The chart shows either one bar per level or a histogram
 * in watt bins of the size chosen in the combo box, which is enabled only when level mode is off.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    public class TrainingPowerForm : Form, IUserView
    {
        private User user;
        private SortedList<DateTime, SamplingData> analysisData;
        private IContainer components;
        private DistributionChart distributionChart;
        private ListView lvLevel;
        private ColumnHeader columnHeader9;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private GroupBox groupBox2;
        private CheckBox chkZoneMode;
        private Button btnTotal;
        private Label label3;
        private ComboBox cmbWattUnit;
        private Label label4;
        private Button btnSelectData;

        /// <summary>
        /// Set after each new selection and cleared after Analyze, so pressing Total again on the
        /// same data skips the progress dialog.
        /// </summary>
        private bool analyze = true;
        static readonly string[] zoneLabels = { "L1", "L2", "L3", "L4", "L5", "L6", "L7" };

        public TrainingPowerForm(User user)
        {
            InitializeComponent();

            this.user = user;
        }

        public User User
        {
            get { return user; }
        }

        private void TrainingPowerForm_Load(object sender, EventArgs e)
        {
            Text = Text + " - " + user.Name;

            // The combo starts at 1 W bins and level mode starts on, so the combo starts disabled.
            cmbWattUnit.Text = "1";
            chkZoneMode.Checked = true;
            cmbWattUnit.Enabled = !chkZoneMode.Checked;

            distributionChart.BarColor = System.Drawing.Color.Orange;
            distributionChart.SelectedColor = System.Drawing.Color.Orange;
        }

        private void btnTotal_Click(object sender, EventArgs e)
        {
            if (analysisData == null || analysisData.Count == 0)
            {
                MessageBox.Show("分析するデータを選択して下さい", "集計", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (analyze)
            {
                Analyze();
                analyze = false;
            }

            Cursor = Cursors.WaitCursor;
            SetGraph();
            Cursor = Cursors.Default;
        }

        private void Analyze()
        {
            AnalysisManager manager = user.AnalysisManager;
            // Turns on both distribution analyses on the user's shared AnalysisManager and turns
            // off MMP. LoadData is left as it is.
            manager.PowerDistributionTime = true;
            manager.MMP = false;
            manager.PowerDistribution = true;

            AnalysisProgressForm form = new AnalysisProgressForm(manager, analysisData.Values);
            form.ShowDialog();
            form.Dispose();
        }

        private void SetGraph()
        {
            AnalysisData totals = user.AnalysisManager.GetAnalysisData(this.analysisData);

            int i;

            // Only the first seven entries (L1–L7) form the total. Entry i fills column i+1, so
            // any eighth entry lands under Sweet spot and is shown against the same total without
            // being added to it. For example, 600 s out of a 1200 s total shows as 50.0%.
            double totalTime = 0.0;
            for (i = 0; i < 7; i++)
            {
                totalTime += totals.PowerDistributionTime[i];
            }

            for (i = 0; i < totals.PowerDistributionTime.Length; i++)
            {
                string percentage;
                if (totalTime > 0.0)
                {
                    percentage = string.Format("{0:f1}%", totals.PowerDistributionTime[i] * 100.0 / totalTime);
                }
                else
                {
                    // Shown when the summed level time is zero, so no division takes place.
                    percentage = "---.-";
                }
                lvLevel.Items[0].SubItems[i + 1].Text = percentage;
                lvLevel.Items[1].SubItems[i + 1].Text = SamplingData.FormatTime(totals.PowerDistributionTime[i]);
            }

            if (chkZoneMode.Checked)
            {
                int[] data = new int[7];
                for (i = 0; i < data.Length; i++)
                {
                    // The chart takes whole seconds, so each level's time is rounded to the
                    // nearest second.
                    data[i] = (int)(totals.PowerDistributionTime[i] + 0.5);
                }
                distributionChart.SelectedIndex = -1;
                distributionChart.SetZoneData(data, data.Length, zoneLabels);
                return;
            }

            // The combo is a drop-down list holding only integer strings, so its text always
            // parses. The chart axis runs from 0 to pd.Length × wattUnit, for example 80 bins at 5
            // W cover 0–400 W.
            int wattUnit = int.Parse(cmbWattUnit.Text);
            int[] pd = user.AnalysisManager.GetPowerDistribution(this.analysisData, wattUnit);
            distributionChart.SelectedIndex = -1;
            distributionChart.SetData(pd, pd.Length, wattUnit, 0, pd.Length * wattUnit, 0, AnalysisManager.GetMaxPowerDistribution(pd, pd.Length));
        }

        private void chkZoneMode_CheckedChanged(object sender, EventArgs e)
        {
            cmbWattUnit.Enabled = !chkZoneMode.Checked;
        }

        private void btnSelectData_Click(object sender, EventArgs e)
        {
            AnalysisDataForm form = new AnalysisDataForm(user);
            // Passes the current selection in so the dialog starts from it. Any accepted result is
            // stored and marks the data for a fresh analysis on the next Total.
            form.SelectedData = analysisData;
            if (form.ShowDialog() != DialogResult.OK)
            {
                form.Dispose();
                return;
            }

            analysisData = form.SelectedData;
            form.Dispose();

            analyze = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Color highlight = Color.FromArgb(255, 255, 192);
            ListViewItem rateItem = new ListViewItem(new ListViewItem.ListViewSubItem[] {
                new ListViewItem.ListViewSubItem(null, "分布率", SystemColors.WindowText, SystemColors.Window, new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128)),
                new ListViewItem.ListViewSubItem(null, "0"),
                new ListViewItem.ListViewSubItem(null, "0", SystemColors.WindowText, highlight, new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128)),
                new ListViewItem.ListViewSubItem(null, "0", SystemColors.WindowText, SystemColors.Window, new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128)),
                new ListViewItem.ListViewSubItem(null, "0", SystemColors.WindowText, highlight, new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128)),
                new ListViewItem.ListViewSubItem(null, "0"),
                new ListViewItem.ListViewSubItem(null, "0", SystemColors.WindowText, highlight, new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128)),
                new ListViewItem.ListViewSubItem(null, "0"),
                new ListViewItem.ListViewSubItem(null, "0")}, -1);
            ListViewItem timeItem = new ListViewItem(new ListViewItem.ListViewSubItem[] {
                new ListViewItem.ListViewSubItem(null, "経過時間", SystemColors.WindowText, SystemColors.Window, new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128)),
                new ListViewItem.ListViewSubItem(null, "00:00:00"),
                new ListViewItem.ListViewSubItem(null, "00:00:00", SystemColors.WindowText, highlight, new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128)),
                new ListViewItem.ListViewSubItem(null, "00:00:00"),
                new ListViewItem.ListViewSubItem(null, "00:00:00", SystemColors.WindowText, highlight, new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128)),
                new ListViewItem.ListViewSubItem(null, "00:00:00"),
                new ListViewItem.ListViewSubItem(null, "00:00:00", SystemColors.WindowText, highlight, new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128)),
                new ListViewItem.ListViewSubItem(null, "00:00:00"),
                new ListViewItem.ListViewSubItem(null, "00:00:00")}, -1);
            lvLevel = new ListView();
            columnHeader9 = new ColumnHeader();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            columnHeader3 = new ColumnHeader();
            columnHeader4 = new ColumnHeader();
            columnHeader5 = new ColumnHeader();
            columnHeader6 = new ColumnHeader();
            columnHeader7 = new ColumnHeader();
            columnHeader8 = new ColumnHeader();
            groupBox2 = new GroupBox();
            label3 = new Label();
            cmbWattUnit = new ComboBox();
            label4 = new Label();
            chkZoneMode = new CheckBox();
            btnTotal = new Button();
            btnSelectData = new Button();
            distributionChart = new DistributionChart();
            groupBox2.SuspendLayout();
            SuspendLayout();
            //
            // lvLevel
            //
            lvLevel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lvLevel.Columns.AddRange(new ColumnHeader[] {
                columnHeader9, columnHeader1, columnHeader2, columnHeader3, columnHeader4,
                columnHeader5, columnHeader6, columnHeader7, columnHeader8 });
            lvLevel.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            rateItem.StateImageIndex = 0;
            rateItem.UseItemStyleForSubItems = false;
            timeItem.StateImageIndex = 0;
            timeItem.UseItemStyleForSubItems = false;
            lvLevel.Items.AddRange(new ListViewItem[] { rateItem, timeItem });
            lvLevel.Location = new Point(12, 67);
            lvLevel.MultiSelect = false;
            lvLevel.Name = "lvLevel";
            lvLevel.Scrollable = false;
            lvLevel.Size = new Size(604, 61);
            lvLevel.TabIndex = 2;
            lvLevel.TabStop = false;
            lvLevel.UseCompatibleStateImageBehavior = false;
            lvLevel.View = View.Details;
            //
            // columnHeader9
            //
            columnHeader9.Text = "";
            columnHeader9.Width = 70;
            //
            // columnHeader1
            //
            columnHeader1.Text = "L1";
            columnHeader1.TextAlign = HorizontalAlignment.Right;
            //
            // columnHeader2
            //
            columnHeader2.Text = "L2";
            columnHeader2.TextAlign = HorizontalAlignment.Right;
            //
            // columnHeader3
            //
            columnHeader3.Text = "L3";
            columnHeader3.TextAlign = HorizontalAlignment.Right;
            //
            // columnHeader4
            //
            columnHeader4.Text = "L4";
            columnHeader4.TextAlign = HorizontalAlignment.Right;
            columnHeader4.Width = 62;
            //
            // columnHeader5
            //
            columnHeader5.Text = "L5";
            columnHeader5.TextAlign = HorizontalAlignment.Right;
            //
            // columnHeader6
            //
            columnHeader6.Text = "L6";
            columnHeader6.TextAlign = HorizontalAlignment.Right;
            //
            // columnHeader7
            //
            columnHeader7.Text = "L7";
            columnHeader7.TextAlign = HorizontalAlignment.Right;
            //
            // columnHeader8
            //
            columnHeader8.Text = "Sweet spot";
            columnHeader8.TextAlign = HorizontalAlignment.Right;
            columnHeader8.Width = 80;
            //
            // groupBox2
            //
            groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(cmbWattUnit);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(chkZoneMode);
            groupBox2.Controls.Add(btnTotal);
            groupBox2.Location = new Point(176, 12);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(440, 49);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "集計";
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new Point(159, 21);
            label3.Name = "label3";
            label3.Size = new Size(14, 12);
            label3.TabIndex = 2;
            label3.Text = "W";
            //
            // cmbWattUnit
            //
            cmbWattUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbWattUnit.FormattingEnabled = true;
            cmbWattUnit.Items.AddRange(new object[] {
                "1", "2", "3", "4", "5", "6", "7", "8", "9", "10",
                "15", "20", "25", "30", "35", "40", "45", "50" });
            cmbWattUnit.Location = new Point(92, 17);
            cmbWattUnit.Name = "cmbWattUnit";
            cmbWattUnit.Size = new Size(61, 20);
            cmbWattUnit.TabIndex = 1;
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new Point(16, 21);
            label4.Name = "label4";
            label4.Size = new Size(70, 12);
            label4.TabIndex = 0;
            label4.Text = "グラフ単位(&U)";
            //
            // chkZoneMode
            //
            chkZoneMode.AutoSize = true;
            chkZoneMode.Location = new Point(190, 20);
            chkZoneMode.Name = "chkZoneMode";
            chkZoneMode.Size = new Size(120, 16);
            chkZoneMode.TabIndex = 3;
            chkZoneMode.Text = "パワーレベル単位(&L)";
            chkZoneMode.UseVisualStyleBackColor = true;
            chkZoneMode.CheckedChanged += chkZoneMode_CheckedChanged;
            //
            // btnTotal
            //
            btnTotal.Location = new Point(346, 15);
            btnTotal.Name = "btnTotal";
            btnTotal.Size = new Size(75, 23);
            btnTotal.TabIndex = 4;
            btnTotal.Text = "集計";
            btnTotal.UseVisualStyleBackColor = true;
            btnTotal.Click += btnTotal_Click;
            //
            // btnSelectData
            //
            btnSelectData.Location = new Point(12, 28);
            btnSelectData.Name = "btnSelectData";
            btnSelectData.Size = new Size(145, 23);
            btnSelectData.TabIndex = 0;
            btnSelectData.Text = "分析するデータの選択...";
            btnSelectData.UseVisualStyleBackColor = true;
            btnSelectData.Click += btnSelectData_Click;
            //
            // distributionChart
            //
            distributionChart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            distributionChart.Location = new Point(12, 134);
            distributionChart.Name = "distributionChart";
            distributionChart.SelectedIndex = -1;
            distributionChart.Size = new Size(603, 369);
            distributionChart.TabIndex = 3;
            distributionChart.Text = "distributionChart1";
            //
            // TrainingPowerForm
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(627, 514);
            Controls.Add(btnSelectData);
            Controls.Add(groupBox2);
            Controls.Add(lvLevel);
            Controls.Add(distributionChart);
            Name = "TrainingPowerForm";
            Text = "トレーニングパワー分布";
            Load += TrainingPowerForm_Load;
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
