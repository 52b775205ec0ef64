/*
 * Shows how power is spread over one ride, or over an inclusive range of its samples, as a
 * histogram of sample counts per watt bin or per power level, plus a table of time and share per
 * level. The constructor only records the data and clamps the range. Load then fills the info row,
 * adds up seconds per level into levelTime, and picks a 5 W bin width, which draws the first
 * graph. The watt-unit box and the level checkbox redraw the graph through SetGraph, and clicking
 * a bar reports that bin's watt range, time and share.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// Power distribution of one ride or of a selected range: a histogram in watt bins or by level,
    /// and the time and share per power level L1 to L7 plus a Sweet spot column.
    /// </summary>
    public class DistributionForm : Form, IGraphView
    {
        private User user;
        private SamplingData data;
        /// <summary>
        /// Inclusive sample range. The constructor replaces the -1 end with the last sample before
        /// any other method reads it.
        /// </summary>
        private int selectedStartIndex = 0;
        private int selectedEndIndex = -1;

        /// <summary>L1～L7はインデックス0～6、スイートスポットはインデックス7（秒）</summary>
        private double[] levelTime = new double[8];

        /// <summary>グラフに渡したヒストグラム（サンプル数）と単位</summary>
        private int[] pd;
        /// <summary>
        /// Bin width in watts of the current histogram. The bar-click handler uses it to turn a bin
        /// index back into watts.
        /// </summary>
        private int wattUnit = 1;

        /// <summary>
        /// Bar labels for level mode, one per entry of levelTime[0..6].
        /// </summary>
        static readonly string[] zoneLabels = { "L1", "L2", "L3", "L4", "L5", "L6", "L7" };

        private IContainer components;
        private DistributionChart distributionChart;
        private ListView lvInfo;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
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
        private Label label3;
        private ComboBox cmbWattUnit;
        private Label label4;
        private Label lblSelected;

        public DistributionForm(User user, SamplingData data, int selectStartIndex, int selectEndIndex)
        {
            InitializeComponent();

            this.user = user;
            this.data = data;

            // インデックスが有効範囲内かチェック（-1は最後の点まで）
            if (selectStartIndex < 0)
            {
                selectStartIndex = 0;
            }
            // A negative or too-large end means up to the last point: with 3600 samples, an end of
            // -1 becomes 3599.
            if (selectEndIndex >= data.NumPoints || selectEndIndex < 0)
            {
                selectEndIndex = data.NumPoints - 1;
            }
            this.selectedStartIndex = selectStartIndex;
            this.selectedEndIndex = selectEndIndex;
        }

        public User User
        {
            get { return user; }
        }

        public SamplingData Data
        {
            get { return data; }
        }

        private void DistributionForm_Load(object sender, EventArgs e)
        {
            Text = Text + " - " + user.Name + " - " + SamplingData.FormatDate(data.Date) + " " + data.Name;

            SetInfo();

            // レベルごとの時間（AnalysisManagerと同じく1点をTimeInterval秒とする）
            PowerLevel powerLevel = new PowerLevel(data.Ftp);
            for (int i = selectedStartIndex; i <= selectedEndIndex; i++)
            {
                // Each sample adds one TimeInterval to the slot for its level, which is the level
                // number minus one.
                levelTime[powerLevel.GetLevel(data.Watt[i]) - 1] += data.TimeInterval;
                if (powerLevel.IsSweetSpot(data.Watt[i]))
                {
                    levelTime[7] += data.TimeInterval;
                }
            }
            SetLevelList();

            // levelTime must be filled and the chart set up before the unit box is set, because
            // setting it draws the graph at once and level mode reads levelTime.
            distributionChart.PowerLevel = powerLevel;
            distributionChart.BarColor = Color.Orange;
            distributionChart.SelectedColor = Color.Red;

            // SelectedIndexChanged draws the graph.
            cmbWattUnit.Text = "5";
        }

        /// <summary>
        /// 対象データ、区間の設定
        /// </summary>
        private void SetInfo()
        {
            string strType;
            if (selectedStartIndex == 0 && selectedEndIndex == data.NumPoints - 1)
            {
                strType = "全データ";
            }
            else
            {
                strType = "区間データ";
                // Named after the first lap whose start and end both match the selection exactly,
                // counted from 1 for display.
                for (int i = 0; i < data.NumLaps; i++)
                {
                    LapInfo lInfo = data.GetLapInfo(i);
                    if (lInfo.Start == selectedStartIndex && lInfo.End == selectedEndIndex)
                    {
                        strType = string.Format("ラップ{0}", i + 1);
                        break;
                    }
                }
            }
            lvInfo.Items[0].Text = strType;
            // Shows the start time, the end time, and the time between them.
            lvInfo.Items[0].SubItems[1].Text = string.Format("{0} - {1} ({2})", SamplingData.FormatTime(data.Time[selectedStartIndex]), SamplingData.FormatTime(data.Time[selectedEndIndex]), SamplingData.FormatTime(data.Time[selectedEndIndex] - data.Time[selectedStartIndex]));
        }

        private void SetLevelList()
        {
            int i;
            double totalTime = 0.0;
            // Shares are of the L1 to L7 total; the sweet spot column is measured against it too.
            for (i = 0; i < 7; i++)
            {
                totalTime += levelTime[i];
            }
            for (i = 0; i < levelTime.Length; i++)
            {
                string percentage;
                if (totalTime > 0.0)
                {
                    percentage = string.Format("{0:f1}%", levelTime[i] * 100.0 / totalTime);
                }
                else
                {
                    percentage = "---.-";
                }
                // Column 0 holds the row caption, so the slot at index i goes into column i + 1.
                // Row 0 holds shares and row 1 holds times.
                lvLevel.Items[0].SubItems[i + 1].Text = percentage;
                lvLevel.Items[1].SubItems[i + 1].Text = SamplingData.FormatTime(levelTime[i]);
            }
        }

        private void SetGraph()
        {
            int i;

            // The old bar selection is cleared because bin indexes change meaning when the bins
            // are rebuilt.
            distributionChart.SelectedIndex = -1;
            lblSelected.Text = "";

            if (chkZoneMode.Checked)
            {
                int[] zone = new int[7];
                for (i = 0; i < zone.Length; i++)
                {
                    // Seconds are rounded to whole numbers for the bars: 12.5 s gives 13 and 12.4
                    // s gives 12.
                    zone[i] = (int)(levelTime[i] + 0.5);
                }
                distributionChart.SetZoneData(zone, zone.Length, zoneLabels);
                return;
            }

            // DropDownList limits the text to the listed integers.
            wattUnit = int.Parse(cmbWattUnit.Text);
            int maxWatt = 0;
            for (i = selectedStartIndex; i <= selectedEndIndex; i++)
            {
                if (data.Watt[i] > maxWatt)
                {
                    maxWatt = data.Watt[i];
                }
            }
            // One bin per wattUnit from 0 up to the peak. With a 5 W unit and a 312 W peak there
            // are 312 / 5 + 1 = 63 bins, and a 247 W sample goes to bin 49.
            pd = new int[maxWatt / wattUnit + 1];
            for (i = selectedStartIndex; i <= selectedEndIndex; i++)
            {
                pd[data.Watt[i] / wattUnit]++;
            }
            distributionChart.SetData(pd, pd.Length, wattUnit, 0, pd.Length * wattUnit, 0, AnalysisManager.GetMaxPowerDistribution(pd, pd.Length));
        }

        private void cmbWattUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetGraph();
        }

        private void chkZoneMode_CheckedChanged(object sender, EventArgs e)
        {
            // The bin width means nothing when bars are per level, so the box is disabled in that
            // mode.
            cmbWattUnit.Enabled = !chkZoneMode.Checked;
            SetGraph();
        }

        /// <summary>
        /// 選択されたビンのワット範囲、時間、割合を表示する
        /// </summary>
        private void distributionChart_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = distributionChart.SelectedIndex;
            // A click at the right edge selects one past the last bin.
            if (pd == null || i < 0 || i >= pd.Length)
            {
                lblSelected.Text = "";
                return;
            }
            // Shares here are of sample counts in the inclusive range. With a 5 W unit, bin 49 is
            // shown as 245 - 249W.
            int numData = selectedEndIndex - selectedStartIndex + 1;
            lblSelected.Text = string.Format("{0} - {1}W  {2} ({3:f1}%)", i * wattUnit, (i + 1) * wattUnit - 1, SamplingData.FormatTime(pd[i] * data.TimeInterval), pd[i] * 100.0 / numData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both level rows set UseItemStyleForSubItems to false so that the pale highlight on the
        /// L2, L4 and L6 cells shows. lvInfo starts with one placeholder row, which SetInfo
        /// overwrites.
        /// </summary>
        private void InitializeComponent()
        {
            Color highlight = Color.FromArgb(255, 255, 192);
            Font font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
            ListViewItem rateItem = new ListViewItem(new ListViewItem.ListViewSubItem[] {
                new ListViewItem.ListViewSubItem(null, "分布率", SystemColors.WindowText, SystemColors.Window, font),
                new ListViewItem.ListViewSubItem(null, "0"),
                new ListViewItem.ListViewSubItem(null, "0", SystemColors.WindowText, highlight, font),
                new ListViewItem.ListViewSubItem(null, "0"),
                new ListViewItem.ListViewSubItem(null, "0", SystemColors.WindowText, highlight, font),
                new ListViewItem.ListViewSubItem(null, "0"),
                new ListViewItem.ListViewSubItem(null, "0", SystemColors.WindowText, highlight, font),
                new ListViewItem.ListViewSubItem(null, "0"),
                new ListViewItem.ListViewSubItem(null, "0")}, -1);
            ListViewItem timeItem = new ListViewItem(new ListViewItem.ListViewSubItem[] {
                new ListViewItem.ListViewSubItem(null, "経過時間", SystemColors.WindowText, SystemColors.Window, font),
                new ListViewItem.ListViewSubItem(null, "00:00:00"),
                new ListViewItem.ListViewSubItem(null, "00:00:00", SystemColors.WindowText, highlight, font),
                new ListViewItem.ListViewSubItem(null, "00:00:00"),
                new ListViewItem.ListViewSubItem(null, "00:00:00", SystemColors.WindowText, highlight, font),
                new ListViewItem.ListViewSubItem(null, "00:00:00"),
                new ListViewItem.ListViewSubItem(null, "00:00:00", SystemColors.WindowText, highlight, font),
                new ListViewItem.ListViewSubItem(null, "00:00:00"),
                new ListViewItem.ListViewSubItem(null, "00:00:00")}, -1);
            lvInfo = new ListView();
            columnHeader10 = new ColumnHeader();
            columnHeader11 = new ColumnHeader();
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
            lblSelected = new Label();
            distributionChart = new DistributionChart();
            groupBox2.SuspendLayout();
            SuspendLayout();
            //
            // lvInfo
            //
            lvInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lvInfo.Columns.AddRange(new ColumnHeader[] { columnHeader10, columnHeader11 });
            lvInfo.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvInfo.Items.AddRange(new ListViewItem[] {
                new ListViewItem(new string[] { "", "00:00:00 - 00:00:00 (00:00:00)" }, -1) });
            lvInfo.Location = new Point(12, 12);
            lvInfo.MultiSelect = false;
            lvInfo.Name = "lvInfo";
            lvInfo.Scrollable = false;
            lvInfo.Size = new Size(604, 44);
            lvInfo.TabIndex = 0;
            lvInfo.TabStop = false;
            lvInfo.UseCompatibleStateImageBehavior = false;
            lvInfo.View = View.Details;
            //
            // columnHeader10
            //
            columnHeader10.Text = "対象データ";
            columnHeader10.Width = 70;
            //
            // columnHeader11
            //
            columnHeader11.Text = "時間範囲";
            columnHeader11.Width = 170;
            //
            // lvLevel
            //
            lvLevel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lvLevel.Columns.AddRange(new ColumnHeader[] {
                columnHeader9, columnHeader1, columnHeader2, columnHeader3, columnHeader4,
                columnHeader5, columnHeader6, columnHeader7, columnHeader8 });
            lvLevel.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            rateItem.UseItemStyleForSubItems = false;
            timeItem.UseItemStyleForSubItems = false;
            lvLevel.Items.AddRange(new ListViewItem[] { rateItem, timeItem });
            lvLevel.Location = new Point(12, 117);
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
            // columnHeader1 - columnHeader8
            //
            columnHeader1.Text = "L1";
            columnHeader1.TextAlign = HorizontalAlignment.Right;
            columnHeader2.Text = "L2";
            columnHeader2.TextAlign = HorizontalAlignment.Right;
            columnHeader3.Text = "L3";
            columnHeader3.TextAlign = HorizontalAlignment.Right;
            columnHeader4.Text = "L4";
            columnHeader4.TextAlign = HorizontalAlignment.Right;
            columnHeader4.Width = 62;
            columnHeader5.Text = "L5";
            columnHeader5.TextAlign = HorizontalAlignment.Right;
            columnHeader6.Text = "L6";
            columnHeader6.TextAlign = HorizontalAlignment.Right;
            columnHeader7.Text = "L7";
            columnHeader7.TextAlign = HorizontalAlignment.Right;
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
            groupBox2.Location = new Point(12, 62);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(604, 49);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "グラフ";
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
            cmbWattUnit.SelectedIndexChanged += cmbWattUnit_SelectedIndexChanged;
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
            // lblSelected
            //
            lblSelected.AutoSize = true;
            lblSelected.Location = new Point(12, 186);
            lblSelected.Name = "lblSelected";
            lblSelected.Size = new Size(0, 12);
            lblSelected.TabIndex = 3;
            //
            // distributionChart
            //
            distributionChart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            distributionChart.Location = new Point(12, 204);
            distributionChart.Name = "distributionChart";
            distributionChart.SelectedIndex = -1;
            distributionChart.Size = new Size(603, 299);
            distributionChart.TabIndex = 4;
            distributionChart.Text = "distributionChart1";
            distributionChart.SelectedIndexChanged += distributionChart_SelectedIndexChanged;
            //
            // DistributionForm
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(627, 514);
            Controls.Add(lvInfo);
            Controls.Add(groupBox2);
            Controls.Add(lvLevel);
            Controls.Add(lblSelected);
            Controls.Add(distributionChart);
            Name = "DistributionForm";
            Text = "パワー分布";
            Load += DistributionForm_Load;
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
