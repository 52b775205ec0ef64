/*
 * Builds a heart-rate histogram and a five-zone time table for a ride or for a range of its
 * points. The constructor clamps the range. Load interpolates heart rate over that range, puts
 * every positive sample into a zone against the user's thresholds, fills the info and zone lists
 * and configures the chart. It then sets the bin-width combo, whose change event builds the
 * histogram. The hr array, sample count and per-sample time computed in Load are shared by the
 * graph builder and the bin-selection handler, so they must exist before the combo is first set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// Heart-rate distribution of one ride or of a selected range: a histogram in bpm bins over the
    /// user's heart-rate zone bands, and the time and share per zone Z1 to Z5.
    /// </summary>
    public class HrDistForm : Form, IGraphView
    {
        private User user;
        private SamplingData data;
        private int selectedStartIndex = 0;
        /// <summary>
        /// Both ends are inclusive point indices. The constructor replaces this -1 with a clamped
        /// value.
        /// </summary>
        private int selectedEndIndex = -1;

        /// <summary>補間された心拍数（0は測定なしとして数えない）</summary>
        private int[] hr;
        /// <summary>
        /// Count of interpolated samples above 0. It is the denominator for every share shown, and
        /// it is 0 when no heart rate was recorded.
        /// </summary>
        private int numHr;
        /// <summary>
        /// Seconds each interpolated value stands for. For example, an interval of 0.4 s rounds to
        /// 0 and is raised to 1, giving 0.4; an interval of 2.5 s gives 2.5 / 3 ≈ 0.83.
        /// </summary>
        private double hrTime;

        /// <summary>ゾーンごとの時間（秒）</summary>
        private double[] zoneTime = new double[5];

        /// <summary>グラフに渡したヒストグラム（点数）と単位</summary>
        private int[] pd;
        /// <summary>
        /// Bin width in bpm, read from the combo in SetGraph. The selection handler reads it too,
        /// so the label matches the bins that were drawn.
        /// </summary>
        private int hrUnit = 1;

        private IContainer components;
        private DistributionChart distributionChart;
        private ListView lvInfo;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
        private ListView lvZone;
        private ColumnHeader columnHeader9;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private GroupBox groupBox2;
        private Label label3;
        private ComboBox cmbHrUnit;
        private Label label4;
        private Label lblSelected;

        public HrDistForm(User user, SamplingData data, int selectStartIndex, int selectEndIndex)
        {
            InitializeComponent();

            this.user = user;
            this.data = data;

            // インデックスが有効範囲内かチェック（-1は最後の点まで）
            if (selectStartIndex < 0)
            {
                selectStartIndex = 0;
            }
            // For example, with 3600 points an end of -1 or 5000 becomes 3599.
            if (selectEndIndex >= data.NumPoints || selectEndIndex < 0)
            {
                selectEndIndex = data.NumPoints - 1;
            }
            this.selectedStartIndex = selectStartIndex;
            this.selectedEndIndex = selectEndIndex;
        }

        /// <summary>
        /// Read-only access to the user and the ride passed to the constructor.
        /// </summary>
        public User User
        {
            get { return user; }
        }

        public SamplingData Data
        {
            get { return data; }
        }

        private void HrDistForm_Load(object sender, EventArgs e)
        {
            int i, j;

            Text = Text + " - " + user.Name + " - " + SamplingData.FormatDate(data.Date) + " " + data.Name;

            SetInfo();

            // The interpolation adds one value per whole second of a gap, so a value stands for
            // the interval divided by its rounded seconds (1 s at a 1 s or 2 s interval).
            hr = data.CalcInterpolatedHr(selectedStartIndex, selectedEndIndex);
            hrTime = data.TimeInterval / Math.Max(1, (int)(data.TimeInterval + 0.5));

            // ゾーンごとの時間（CorrelationFormと同じく、どのゾーン以下でもなければゾーン5）
            int[] hrZone = new int[5];
            for (i = 0; i < hrZone.Length; i++)
            {
                hrZone[i] = user.GetHrZone(i);
            }
            numHr = 0;
            for (i = 0; i < hr.Length; i++)
            {
                if (hr[i] <= 0)
                {
                    continue;
                }
                numHr++;
                // Only the first four thresholds are compared. For example, with thresholds 120,
                // 140, 160, 175, a value of 150 stops at j=2 (Z3), and 180 exceeds all four and
                // leaves j at 4 (Z5).
                for (j = 0; j < 4; j++)
                {
                    if (hr[i] <= hrZone[j])
                    {
                        break;
                    }
                }
                zoneTime[j] += hrTime;
            }
            SetZoneList();

            // These chart settings and the hr array must be ready before the combo is set below,
            // because its change event draws the graph.
            distributionChart.HrZone = hrZone;
            distributionChart.HorzUnitText = "bpm";
            distributionChart.HorzScaleUnit = 10;

            // SelectedIndexChanged draws the graph.
            cmbHrUnit.Text = "1";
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
                for (int i = 0; i < data.NumLaps; i++)
                {
                    LapInfo lInfo = data.GetLapInfo(i);
                    // A range that matches a lap's start and end exactly is labelled with its
                    // 1-based lap number; the first matching lap wins.
                    if (lInfo.Start == selectedStartIndex && lInfo.End == selectedEndIndex)
                    {
                        strType = string.Format("ラップ{0}", i + 1);
                        break;
                    }
                }
            }
            lvInfo.Items[0].Text = strType;
            lvInfo.Items[0].SubItems[1].Text = string.Format("{0} - {1} ({2})", SamplingData.FormatTime(data.Time[selectedStartIndex]), SamplingData.FormatTime(data.Time[selectedEndIndex]), SamplingData.FormatTime(data.Time[selectedEndIndex] - data.Time[selectedStartIndex]));
        }

        private void SetZoneList()
        {
            for (int i = 0; i < zoneTime.Length; i++)
            {
                string percentage;
                if (numHr > 0)
                {
                    // Each counted sample added hrTime to one zone, so numHr*hrTime is the total
                    // and the five shares add to 100% up to rounding.
                    percentage = string.Format("{0:f1}%", zoneTime[i] * 100.0 / (numHr * hrTime));
                }
                else
                {
                    // Shown when no sample is above 0, which also avoids dividing by zero.
                    percentage = "---.-";
                }
                // Row 0 holds the shares and row 1 the times; sub-item i+1 is column Z(i+1).
                lvZone.Items[0].SubItems[i + 1].Text = percentage;
                lvZone.Items[1].SubItems[i + 1].Text = SamplingData.FormatTime(zoneTime[i]);
            }
        }

        private void SetGraph()
        {
            int i;

            distributionChart.SelectedIndex = -1;
            lblSelected.Text = "";

            // The combo is a drop-down list whose items are all whole numbers.
            hrUnit = int.Parse(cmbHrUnit.Text);
            int maxHr = 0;
            for (i = 0; i < hr.Length; i++)
            {
                if (hr[i] > maxHr)
                {
                    maxHr = hr[i];
                }
            }
            // Bin k counts values from k*hrUnit to (k+1)*hrUnit-1. For example, with unit 5 and a
            // maximum of 183 there are 37 bins, and 152 bpm falls in bin 30. If no value is above
            // 0 there is one empty bin.
            pd = new int[maxHr / hrUnit + 1];
            for (i = 0; i < hr.Length; i++)
            {
                if (hr[i] > 0)
                {
                    pd[hr[i] / hrUnit]++;
                }
            }
            distributionChart.SetData(pd, pd.Length, hrUnit, 0, pd.Length * hrUnit, 0, AnalysisManager.GetMaxPowerDistribution(pd, pd.Length));
        }

        private void cmbHrUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetGraph();
        }

        /// <summary>
        /// 選択されたビンの心拍範囲、時間、割合を表示する
        /// </summary>
        private void distributionChart_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = distributionChart.SelectedIndex;
            if (pd == null || i < 0 || i >= pd.Length || numHr == 0)
            {
                lblSelected.Text = "";
                return;
            }
            // For example, unit 5 and bin 30 read "150 - 154bpm". Time is the bin count times
            // hrTime, and the share is that count out of numHr.
            lblSelected.Text = string.Format("{0} - {1}bpm  {2} ({3:f1}%)", i * hrUnit, (i + 1) * hrUnit - 1, SamplingData.FormatTime(pd[i] * hrTime), pd[i] * 100.0 / numHr);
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
        /// The zone rows turn off item styling so that sub-items 2 and 4, the Z2 and Z4 columns,
        /// can carry the pink background.
        /// </summary>
        private void InitializeComponent()
        {
            Color highlight = Color.FromArgb(255, 208, 208);
            Font font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
            ListViewItem rateItem = new ListViewItem(new ListViewItem.ListViewSubItem[] {
                new ListViewItem.ListViewSubItem(null, "分布率", SystemColors.WindowText, SystemColors.Window, font),
                new ListViewItem.ListViewSubItem(null, "0"),
                new ListViewItem.ListViewSubItem(null, "0", SystemColors.WindowText, highlight, font),
                new ListViewItem.ListViewSubItem(null, "0"),
                new ListViewItem.ListViewSubItem(null, "0", SystemColors.WindowText, highlight, font),
                new ListViewItem.ListViewSubItem(null, "0")}, -1);
            ListViewItem timeItem = new ListViewItem(new ListViewItem.ListViewSubItem[] {
                new ListViewItem.ListViewSubItem(null, "経過時間", SystemColors.WindowText, SystemColors.Window, font),
                new ListViewItem.ListViewSubItem(null, "00:00:00"),
                new ListViewItem.ListViewSubItem(null, "00:00:00", SystemColors.WindowText, highlight, font),
                new ListViewItem.ListViewSubItem(null, "00:00:00"),
                new ListViewItem.ListViewSubItem(null, "00:00:00", SystemColors.WindowText, highlight, font),
                new ListViewItem.ListViewSubItem(null, "00:00:00")}, -1);
            lvInfo = new ListView();
            columnHeader10 = new ColumnHeader();
            columnHeader11 = new ColumnHeader();
            lvZone = new ListView();
            columnHeader9 = new ColumnHeader();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            columnHeader3 = new ColumnHeader();
            columnHeader4 = new ColumnHeader();
            columnHeader5 = new ColumnHeader();
            groupBox2 = new GroupBox();
            label3 = new Label();
            cmbHrUnit = new ComboBox();
            label4 = new Label();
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
            // lvZone
            //
            lvZone.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lvZone.Columns.AddRange(new ColumnHeader[] {
                columnHeader9, columnHeader1, columnHeader2, columnHeader3, columnHeader4, columnHeader5 });
            lvZone.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            rateItem.UseItemStyleForSubItems = false;
            timeItem.UseItemStyleForSubItems = false;
            lvZone.Items.AddRange(new ListViewItem[] { rateItem, timeItem });
            lvZone.Location = new Point(12, 117);
            lvZone.MultiSelect = false;
            lvZone.Name = "lvZone";
            lvZone.Scrollable = false;
            lvZone.Size = new Size(604, 61);
            lvZone.TabIndex = 2;
            lvZone.TabStop = false;
            lvZone.UseCompatibleStateImageBehavior = false;
            lvZone.View = View.Details;
            //
            // columnHeader9
            //
            columnHeader9.Text = "";
            columnHeader9.Width = 70;
            //
            // columnHeader1 - columnHeader5
            //
            columnHeader1.Text = "Z1";
            columnHeader1.TextAlign = HorizontalAlignment.Right;
            columnHeader2.Text = "Z2";
            columnHeader2.TextAlign = HorizontalAlignment.Right;
            columnHeader3.Text = "Z3";
            columnHeader3.TextAlign = HorizontalAlignment.Right;
            columnHeader4.Text = "Z4";
            columnHeader4.TextAlign = HorizontalAlignment.Right;
            columnHeader5.Text = "Z5";
            columnHeader5.TextAlign = HorizontalAlignment.Right;
            //
            // groupBox2
            //
            groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(cmbHrUnit);
            groupBox2.Controls.Add(label4);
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
            // cmbHrUnit
            //
            cmbHrUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbHrUnit.FormattingEnabled = true;
            cmbHrUnit.Items.AddRange(new object[] { "1", "2", "3", "4", "5", "10" });
            cmbHrUnit.Location = new Point(92, 17);
            cmbHrUnit.Name = "cmbHrUnit";
            cmbHrUnit.Size = new Size(61, 20);
            cmbHrUnit.TabIndex = 1;
            cmbHrUnit.SelectedIndexChanged += cmbHrUnit_SelectedIndexChanged;
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new Point(159, 21);
            label3.Name = "label3";
            label3.Size = new Size(23, 12);
            label3.TabIndex = 2;
            label3.Text = "bpm";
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
            // HrDistForm
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(627, 514);
            Controls.Add(lvInfo);
            Controls.Add(groupBox2);
            Controls.Add(lvZone);
            Controls.Add(lblSelected);
            Controls.Add(distributionChart);
            Name = "HrDistForm";
            Text = "心拍分布";
            Load += HrDistForm_Load;
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
