/*
 * Plots pedal force against pedal velocity for a range of samples and counts the time spent in
 * each quadrant. The constructor clamps the range. Load labels the range with SetInfo, takes the
 * FTP from the data, fills the input boxes and calls SetData. SetData recomputes data.Aepf for the
 * current crank length, classifies each pedaling sample, gives the points and dividing lines to
 * the chart, and fills the table. The Calc button checks the three inputs and reruns SetData with
 * them.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// Quadrant analysis of one ride or of a selected range: average effective pedal force (AEPF)
    /// against circumferential pedal velocity (CPV) for the samples with cadence, split by the
    /// reference cadence's velocity and by threshold power over that velocity.
    /// Quadrant I is high force and high velocity, II high force and low velocity, III low force
    /// and low velocity, IV low force and high velocity; a point on a line counts as high.
    /// </summary>
    public class QuadrantAnalysisForm : Form, IGraphView
    {
        private User user;
        private SamplingData data;
        /// <summary>
        /// Inclusive sample indices; the constructor resolves -1 to the last point.
        /// </summary>
        private int selectedStartIndex = 0;
        private int selectedEndIndex = -1;

        /// <summary>クランク長[mm]、閾値パワー[W]、基準ケイデンス[rpm]</summary>
        private double crankLength = 170.0;
        /// <summary>
        /// Taken from data.Ftp in Load, then replaced by whatever Calc accepts.
        /// </summary>
        private int ftp;
        /// <summary>
        /// Reference cadence in rpm that sets the vertical dividing line.
        /// </summary>
        private int cadence = 90;

        /// <summary>象限ごとの点の色（I～IV）</summary>
        private Color[] quadrantColors = new Color[] { Color.Red, Color.Blue, Color.Green, Color.Magenta };

        private IContainer components;
        private CorrelationChart correlationChart;
        private ListView lvInfo;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ListView lvQuadrant;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private Label label1;
        private TextBox txtCrankLength;
        private Label label2;
        private Label label3;
        private TextBox txtFtp;
        private Label label4;
        private Label label5;
        private TextBox txtCadence;
        private Label label6;
        private Button btnCalc;
        private Label lblLines;
        private Label lblColor1;
        private Label lblColor2;
        private Label lblColor3;
        private Label lblColor4;

        public QuadrantAnalysisForm(User user, SamplingData data, int selectStartIndex, int selectEndIndex)
        {
            InitializeComponent();

            this.user = user;
            this.data = data;

            // インデックスが有効範囲内かチェック（-1は最後の点まで）
            if (selectStartIndex < 0)
            {
                selectStartIndex = 0;
            }
            // An end index out of range or negative means the last point, so -1 with 3600 points
            // becomes 3599.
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

        private void QuadrantAnalysisForm_Load(object sender, EventArgs e)
        {
            Text = Text + " - " + user.Name + " - " + SamplingData.FormatDate(data.Date) + " " + data.Name;

            // Runs before SetData and needs only the indices and times.
            SetInfo();

            // The starting threshold comes from the ride data, not from the user.
            ftp = data.Ftp;
            txtCrankLength.Text = crankLength.ToString("f1");
            txtFtp.Text = ftp.ToString();
            txtCadence.Text = cadence.ToString();
            SetData();
        }

        /// <summary>
        /// 対象データ、区間の設定
        /// </summary>
        private void SetInfo()
        {
            string strType;
            // A range covering every point is the whole ride. Otherwise it is named as a lap only
            // when it matches that lap's start and end exactly.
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
            // Shows start time, end time and duration of the selected range.
            lvInfo.Items[0].SubItems[1].Text = string.Format("{0} - {1} ({2})", SamplingData.FormatTime(data.Time[selectedStartIndex]), SamplingData.FormatTime(data.Time[selectedEndIndex]), SamplingData.FormatTime(data.Time[selectedEndIndex] - data.Time[selectedStartIndex]));
        }

        /// <summary>
        /// AEPF、CPVを求めてグラフと象限ごとの時間をセットする
        /// </summary>
        private void SetData()
        {
            // Rewrites data.Aepf for this crank length; it must come before the loop that reads
            // data.Aepf.
            data.CalcAepf(crankLength);

            // CPV[m/s] = ケイデンス × 2 × 3.14 × クランク長[m] / 60（CalcAepfと同じ3.14）
            double cpvFactor = 2 * 3.14 * crankLength / 1000.0 / 60.0;
            // At 170 mm the factor is 2 × 3.14 × 0.17 / 60 ≈ 0.017793 m/s per rpm, so 90 rpm gives
            // about 1.6014 m/s.
            double cpvLine = cadence * cpvFactor;
            // The force at which power equals FTP at the reference velocity (power = force ×
            // velocity); FTP 250 W at 1.6014 m/s gives about 156.1 N.
            double aepfLine = ftp / cpvLine;

            int[] count = new int[4];
            List<CorrelationChartData> chartData = new List<CorrelationChartData>();
            for (int i = selectedStartIndex; i <= selectedEndIndex; i++)
            {
                // Samples with no cadence are left out of both the chart and the counts, so
                // percentages are of pedaling samples only.
                if (data.Cadence[i] <= 0)
                {
                    continue;
                }
                CorrelationChartData point = new CorrelationChartData();
                point.X = data.Cadence[i] * cpvFactor;
                point.Y = data.Aepf[i];

                int q;
                if (point.Y >= aepfLine)
                {
                    q = (point.X >= cpvLine) ? 0 : 1;
                }
                else
                {
                    q = (point.X >= cpvLine) ? 3 : 2;
                }
                count[q]++;

                point.MarkerType = MarkerType.Rectangle;
                point.MarkerSize = 3;
                point.MarkerColor = quadrantColors[q];
                chartData.Add(point);
            }

            // The dividing lines are drawn at the reference velocity and force.
            correlationChart.VertLineX = cpvLine;
            correlationChart.HorzLineY = aepfLine;
            correlationChart.SetData(chartData.ToArray(), chartData.Count);

            lblLines.Text = string.Format("CPV {0:f2}m/s  AEPF {1:f0}N", cpvLine, aepfLine);

            // 象限ごとの割合と時間（1点をTimeInterval秒とする）
            for (int q = 0; q < count.Length; q++)
            {
                string percentage;
                // Avoids dividing by zero when no sample has cadence.
                if (chartData.Count > 0)
                {
                    percentage = string.Format("{0:f1}%", count[q] * 100.0 / chartData.Count);
                }
                else
                {
                    percentage = "---.-";
                }
                lvQuadrant.Items[0].SubItems[q + 1].Text = percentage;
                // Time is point count × TimeInterval, so 120 points at 1 s show as two minutes.
                lvQuadrant.Items[1].SubItems[q + 1].Text = SamplingData.FormatTime(count[q] * data.TimeInterval);
            }
        }

        private void btnCalc_Click(object sender, EventArgs e)
        {
            double newCrankLength;
            int newFtp, newCadence;
            // The first invalid field shows a warning, and nothing is assigned until all three
            // fields are valid, so the earlier values stay in use.
            if (!double.TryParse(txtCrankLength.Text, out newCrankLength) || newCrankLength <= 0.0)
            {
                MessageBox.Show("クランク長が無効な値です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!int.TryParse(txtFtp.Text, out newFtp) || newFtp <= 0)
            {
                MessageBox.Show("FTPが無効な値です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!int.TryParse(txtCadence.Text, out newCadence) || newCadence <= 0)
            {
                MessageBox.Show("ケイデンスが無効な値です", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            crankLength = newCrankLength;
            ftp = newFtp;
            cadence = newCadence;

            // A wait cursor is shown while SetData recomputes AEPF and rebuilds the chart.
            Cursor = Cursors.WaitCursor;
            SetData();
            Cursor = Cursors.Default;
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
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            lvQuadrant = new ListView();
            columnHeader3 = new ColumnHeader();
            columnHeader4 = new ColumnHeader();
            columnHeader5 = new ColumnHeader();
            columnHeader6 = new ColumnHeader();
            columnHeader7 = new ColumnHeader();
            label1 = new Label();
            txtCrankLength = new TextBox();
            label2 = new Label();
            label3 = new Label();
            txtFtp = new TextBox();
            label4 = new Label();
            label5 = new Label();
            txtCadence = new TextBox();
            label6 = new Label();
            btnCalc = new Button();
            lblLines = new Label();
            lblColor1 = new Label();
            lblColor2 = new Label();
            lblColor3 = new Label();
            lblColor4 = new Label();
            correlationChart = new CorrelationChart();
            SuspendLayout();
            //
            // lvInfo
            //
            lvInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lvInfo.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2 });
            lvInfo.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvInfo.Items.AddRange(new ListViewItem[] {
                new ListViewItem(new string[] { "", "00:00:00 - 00:00:00 (00:00:00)" }, -1) });
            lvInfo.Location = new Point(12, 12);
            lvInfo.MultiSelect = false;
            lvInfo.Name = "lvInfo";
            lvInfo.Scrollable = false;
            lvInfo.Size = new Size(608, 44);
            lvInfo.TabIndex = 0;
            lvInfo.TabStop = false;
            lvInfo.UseCompatibleStateImageBehavior = false;
            lvInfo.View = View.Details;
            //
            // columnHeader1
            //
            columnHeader1.Text = "対象データ";
            columnHeader1.Width = 70;
            //
            // columnHeader2
            //
            columnHeader2.Text = "時間範囲";
            columnHeader2.Width = 170;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(12, 68);
            label1.Name = "label1";
            label1.Size = new Size(68, 12);
            label1.TabIndex = 1;
            label1.Text = "クランク長(&C)";
            //
            // txtCrankLength
            //
            txtCrankLength.Location = new Point(86, 65);
            txtCrankLength.Name = "txtCrankLength";
            txtCrankLength.Size = new Size(50, 19);
            txtCrankLength.TabIndex = 2;
            txtCrankLength.TextAlign = HorizontalAlignment.Right;
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new Point(140, 68);
            label2.Name = "label2";
            label2.Size = new Size(23, 12);
            label2.TabIndex = 3;
            label2.Text = "mm";
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new Point(190, 68);
            label3.Name = "label3";
            label3.Size = new Size(43, 12);
            label3.TabIndex = 4;
            label3.Text = "FTP(&F)";
            //
            // txtFtp
            //
            txtFtp.Location = new Point(239, 65);
            txtFtp.Name = "txtFtp";
            txtFtp.Size = new Size(50, 19);
            txtFtp.TabIndex = 5;
            txtFtp.TextAlign = HorizontalAlignment.Right;
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new Point(293, 68);
            label4.Name = "label4";
            label4.Size = new Size(14, 12);
            label4.TabIndex = 6;
            label4.Text = "W";
            //
            // label5
            //
            label5.AutoSize = true;
            label5.Location = new Point(334, 68);
            label5.Name = "label5";
            label5.Size = new Size(95, 12);
            label5.TabIndex = 7;
            label5.Text = "基準ケイデンス(&R)";
            //
            // txtCadence
            //
            txtCadence.Location = new Point(435, 65);
            txtCadence.Name = "txtCadence";
            txtCadence.Size = new Size(40, 19);
            txtCadence.TabIndex = 8;
            txtCadence.TextAlign = HorizontalAlignment.Right;
            //
            // label6
            //
            label6.AutoSize = true;
            label6.Location = new Point(479, 68);
            label6.Name = "label6";
            label6.Size = new Size(23, 12);
            label6.TabIndex = 9;
            label6.Text = "rpm";
            //
            // btnCalc
            //
            btnCalc.Location = new Point(545, 63);
            btnCalc.Name = "btnCalc";
            btnCalc.Size = new Size(75, 23);
            btnCalc.TabIndex = 10;
            btnCalc.Text = "計算";
            btnCalc.UseVisualStyleBackColor = true;
            btnCalc.Click += btnCalc_Click;
            //
            // lvQuadrant
            //
            lvQuadrant.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lvQuadrant.Columns.AddRange(new ColumnHeader[] {
                columnHeader3, columnHeader4, columnHeader5, columnHeader6, columnHeader7 });
            lvQuadrant.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvQuadrant.Items.AddRange(new ListViewItem[] {
                new ListViewItem(new string[] { "分布率", "0", "0", "0", "0" }, -1),
                new ListViewItem(new string[] { "経過時間", "00:00:00", "00:00:00", "00:00:00", "00:00:00" }, -1) });
            lvQuadrant.Location = new Point(12, 92);
            lvQuadrant.MultiSelect = false;
            lvQuadrant.Name = "lvQuadrant";
            lvQuadrant.Scrollable = false;
            lvQuadrant.Size = new Size(608, 61);
            lvQuadrant.TabIndex = 11;
            lvQuadrant.TabStop = false;
            lvQuadrant.UseCompatibleStateImageBehavior = false;
            lvQuadrant.View = View.Details;
            //
            // columnHeader3 - columnHeader7
            //
            columnHeader3.Text = "";
            columnHeader3.Width = 70;
            columnHeader4.Text = "I 高ペダル力・高回転";
            columnHeader4.TextAlign = HorizontalAlignment.Right;
            columnHeader4.Width = 130;
            columnHeader5.Text = "II 高ペダル力・低回転";
            columnHeader5.TextAlign = HorizontalAlignment.Right;
            columnHeader5.Width = 130;
            columnHeader6.Text = "III 低ペダル力・低回転";
            columnHeader6.TextAlign = HorizontalAlignment.Right;
            columnHeader6.Width = 130;
            columnHeader7.Text = "IV 低ペダル力・高回転";
            columnHeader7.TextAlign = HorizontalAlignment.Right;
            columnHeader7.Width = 130;
            //
            // lblColor1 - lblColor4
            //
            lblColor1.BackColor = Color.Red;
            lblColor1.ForeColor = Color.White;
            lblColor1.Location = new Point(12, 161);
            lblColor1.Name = "lblColor1";
            lblColor1.Size = new Size(30, 12);
            lblColor1.TabIndex = 12;
            lblColor1.Text = "I";
            lblColor1.TextAlign = ContentAlignment.MiddleCenter;
            lblColor2.BackColor = Color.Blue;
            lblColor2.ForeColor = Color.White;
            lblColor2.Location = new Point(48, 161);
            lblColor2.Name = "lblColor2";
            lblColor2.Size = new Size(30, 12);
            lblColor2.TabIndex = 13;
            lblColor2.Text = "II";
            lblColor2.TextAlign = ContentAlignment.MiddleCenter;
            lblColor3.BackColor = Color.Green;
            lblColor3.ForeColor = Color.White;
            lblColor3.Location = new Point(84, 161);
            lblColor3.Name = "lblColor3";
            lblColor3.Size = new Size(30, 12);
            lblColor3.TabIndex = 14;
            lblColor3.Text = "III";
            lblColor3.TextAlign = ContentAlignment.MiddleCenter;
            lblColor4.BackColor = Color.Magenta;
            lblColor4.ForeColor = Color.White;
            lblColor4.Location = new Point(120, 161);
            lblColor4.Name = "lblColor4";
            lblColor4.Size = new Size(30, 12);
            lblColor4.TabIndex = 15;
            lblColor4.Text = "IV";
            lblColor4.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lblLines
            //
            lblLines.AutoSize = true;
            lblLines.Location = new Point(170, 161);
            lblLines.Name = "lblLines";
            lblLines.Size = new Size(0, 12);
            lblLines.TabIndex = 16;
            //
            // correlationChart
            //
            correlationChart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            correlationChart.HorzAxisName = "CPV(m/s)";
            correlationChart.HorzAuxUnit = 1;
            correlationChart.Location = new Point(12, 181);
            correlationChart.Name = "correlationChart";
            correlationChart.Size = new Size(608, 333);
            correlationChart.TabIndex = 17;
            correlationChart.Text = "correlationChart1";
            correlationChart.VertAuxUnit = 100;
            correlationChart.VertAxisName = "AEPF(N)";
            //
            // QuadrantAnalysisForm
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(632, 526);
            Controls.Add(lvInfo);
            Controls.Add(label1);
            Controls.Add(txtCrankLength);
            Controls.Add(label2);
            Controls.Add(label3);
            Controls.Add(txtFtp);
            Controls.Add(label4);
            Controls.Add(label5);
            Controls.Add(txtCadence);
            Controls.Add(label6);
            Controls.Add(btnCalc);
            Controls.Add(lvQuadrant);
            Controls.Add(lblColor1);
            Controls.Add(lblColor2);
            Controls.Add(lblColor3);
            Controls.Add(lblColor4);
            Controls.Add(lblLines);
            Controls.Add(correlationChart);
            Name = "QuadrantAnalysisForm";
            Text = "Quadrant Analysis";
            Load += QuadrantAnalysisForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
