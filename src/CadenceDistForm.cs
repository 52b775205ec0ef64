/*
 * Shows a cadence histogram for a range of one ride's samples, lets the user choose the bin width,
 * and reports on a single bin. The constructor clamps the range. Load labels the range through
 * SetInfo and computes the interpolated cadence array once. Setting the unit combo then triggers
 * SetGraph, which rebins that array into pd and hands it to the chart. Clicking a bar reports that
 * bin using pd, cadenceUnit and cadenceTime, so these must match what the chart shows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// Cadence distribution of one ride or of a selected range, as a histogram in rpm bins.
    /// </summary>
    public class CadenceDistForm : Form, IGraphView
    {
        private User user;
        private SamplingData data;
        private int selectedStartIndex = 0;
        private int selectedEndIndex = -1;

        /// <summary>補間されたケイデンス（0は脚を止めていた時間として数える）</summary>
        private int[] cadence;
        /// <summary>
        /// Seconds that each value of cadence stands for; set in Load.
        /// </summary>
        private double cadenceTime;

        /// <summary>グラフに渡したヒストグラム（点数）と単位</summary>
        private int[] pd;
        private int cadenceUnit = 1;

        private IContainer components;
        private DistributionChart distributionChart;
        private ListView lvInfo;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
        private GroupBox groupBox2;
        private Label label3;
        private ComboBox cmbCadenceUnit;
        private Label label4;
        private Label lblSelected;

        public CadenceDistForm(User user, SamplingData data, int selectStartIndex, int selectEndIndex)
        {
            InitializeComponent();

            this.user = user;
            this.data = data;

            // インデックスが有効範囲内かチェック（-1は最後の点まで）
            if (selectStartIndex < 0)
            {
                selectStartIndex = 0;
            }
            // A negative end, or one past the last point, means the last point; for example, -1
            // with 3600 points gives 3599.
            if (selectEndIndex >= data.NumPoints || selectEndIndex < 0)
            {
                selectEndIndex = data.NumPoints - 1;
            }
            this.selectedStartIndex = selectStartIndex;
            this.selectedEndIndex = selectEndIndex;
        }

        /// <summary>
        /// Read-only; user and data are fixed at construction.
        /// </summary>
        public User User
        {
            get { return user; }
        }

        public SamplingData Data
        {
            get { return data; }
        }

        private void CadenceDistForm_Load(object sender, EventArgs e)
        {
            Text = Text + " - " + user.Name + " - " + SamplingData.FormatDate(data.Date) + " " + data.Name;

            SetInfo();

            // One value per whole second of a gap, as in HrDistForm.
            cadence = data.CalcInterpolatedCadence(selectedStartIndex, selectedEndIndex);
            // The interval divided by itself rounded to whole seconds (at least 1): 1 s gives 1.0,
            // 0.5 s gives 0.5, and 2.4 s gives 2.4 / 2 = 1.2.
            cadenceTime = data.TimeInterval / Math.Max(1, (int)(data.TimeInterval + 0.5));

            distributionChart.HorzUnitText = "rpm";
            distributionChart.HorzScaleUnit = 10;
            distributionChart.BarColor = Color.Green;

            // SelectedIndexChanged draws the graph.
            cmbCadenceUnit.Text = "1";
        }

        /// <summary>
        /// 対象データ、区間の設定
        /// </summary>
        private void SetInfo()
        {
            string strType;
            // A range covering the first to the last point counts as the whole ride. Otherwise, a
            // range whose ends match a lap exactly is named after that lap.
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

        private void SetGraph()
        {
            int i;

            // The old selection is cleared because its bin may not exist once the width changes.
            distributionChart.SelectedIndex = -1;
            lblSelected.Text = "";

            // The combo only offers numeric items, so Parse always gets a number.
            cadenceUnit = int.Parse(cmbCadenceUnit.Text);
            int maxCadence = 0;
            for (i = 0; i < cadence.Length; i++)
            {
                if (cadence[i] > maxCadence)
                {
                    maxCadence = cadence[i];
                }
            }
            // Bins are cadenceUnit wide: a peak of 118 rpm with unit 5 gives 118 / 5 + 1 = 24
            // bins, with 115-119 in bin 23, and zero cadence lands in bin 0.
            pd = new int[maxCadence / cadenceUnit + 1];
            for (i = 0; i < cadence.Length; i++)
            {
                pd[cadence[i] / cadenceUnit]++;
            }
            distributionChart.SetData(pd, pd.Length, cadenceUnit, 0, pd.Length * cadenceUnit, 0, AnalysisManager.GetMaxPowerDistribution(pd, pd.Length));
        }

        private void cmbCadenceUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetGraph();
        }

        /// <summary>
        /// 選択されたビンのケイデンス範囲、時間、割合を表示する
        /// </summary>
        private void distributionChart_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = distributionChart.SelectedIndex;
            // There is nothing to show before the first graph or when no bar is selected.
            if (pd == null || i < 0 || i >= pd.Length)
            {
                lblSelected.Text = "";
                return;
            }
            // Time is the bin's count times cadenceTime, and the share is taken over all values,
            // zeros included. For example, with unit 5, bin 18 reads 90 - 94rpm, and 720 of 3600
            // values give 20.0%.
            lblSelected.Text = string.Format("{0} - {1}rpm  {2} ({3:f1}%)", i * cadenceUnit, (i + 1) * cadenceUnit - 1, SamplingData.FormatTime(pd[i] * cadenceTime), pd[i] * 100.0 / cadence.Length);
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
            lvInfo = new ListView();
            columnHeader10 = new ColumnHeader();
            columnHeader11 = new ColumnHeader();
            groupBox2 = new GroupBox();
            label3 = new Label();
            cmbCadenceUnit = new ComboBox();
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
            // groupBox2
            //
            groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(cmbCadenceUnit);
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
            // cmbCadenceUnit
            //
            cmbCadenceUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbCadenceUnit.FormattingEnabled = true;
            cmbCadenceUnit.Items.AddRange(new object[] { "1", "2", "3", "4", "5", "10" });
            cmbCadenceUnit.Location = new Point(92, 17);
            cmbCadenceUnit.Name = "cmbCadenceUnit";
            cmbCadenceUnit.Size = new Size(61, 20);
            cmbCadenceUnit.TabIndex = 1;
            cmbCadenceUnit.SelectedIndexChanged += cmbCadenceUnit_SelectedIndexChanged;
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new Point(159, 21);
            label3.Name = "label3";
            label3.Size = new Size(23, 12);
            label3.TabIndex = 2;
            label3.Text = "rpm";
            //
            // lblSelected
            //
            lblSelected.AutoSize = true;
            lblSelected.Location = new Point(12, 119);
            lblSelected.Name = "lblSelected";
            lblSelected.Size = new Size(0, 12);
            lblSelected.TabIndex = 2;
            //
            // distributionChart
            //
            distributionChart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            distributionChart.Location = new Point(12, 137);
            distributionChart.Name = "distributionChart";
            distributionChart.SelectedIndex = -1;
            distributionChart.Size = new Size(603, 366);
            distributionChart.TabIndex = 3;
            distributionChart.Text = "distributionChart1";
            distributionChart.SelectedIndexChanged += distributionChart_SelectedIndexChanged;
            //
            // CadenceDistForm
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(627, 514);
            Controls.Add(lvInfo);
            Controls.Add(groupBox2);
            Controls.Add(lblSelected);
            Controls.Add(distributionChart);
            Name = "CadenceDistForm";
            Text = "ケイデンス分布";
            Load += CadenceDistForm_Load;
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
