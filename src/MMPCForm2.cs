/*
 * Shows a chart of the highest average power for each duration within a range of samples from one
 * SamplingData, plus a one-row summary. The constructor clamps the range. Load labels the row as
 * the whole data, a matching lap or a section, then CreateData fills the chart at durations spaced
 * on a log scale. When the chart's selected time changes, the handler writes that point's time and
 * power into the third cell. Both paths ask chart.GetData first and compute through
 * GetMaxAvgWattByCount only when it returns null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    public class MMPCForm2 : Form, IGraphView
    {
        private User user;
        private SamplingData data;
        private int selectedStartIndex;
        private System.ComponentModel.IContainer components = null;
        private ListView lvInfo;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private MMPCChart chart;
        private ColumnHeader columnHeader3;
        private ToolTip toolTip1;
        private int selectedEndIndex = -1;

        /// <summary>
        /// Clamps the range: a negative start becomes 0, and an end that is negative or past the
        /// last Watt sample becomes the last index. For example, 100 samples with end -1 give 99.
        /// </summary>
        public MMPCForm2(User user, SamplingData data, int selectedStartIndex, int selectedEndIndex)
        {
            InitializeComponent();

            this.user = user;
            this.data = data;

            if (selectedStartIndex < 0)
            {
                selectedStartIndex = 0;
            }
            if (selectedEndIndex >= data.Watt.Length || selectedEndIndex < 0)
            {
                selectedEndIndex = data.Watt.Length - 1;
            }

            this.selectedStartIndex = selectedStartIndex;
            this.selectedEndIndex = selectedEndIndex;
        }

        public User User
        {
            get { return user; }
        }

        public SamplingData Data
        {
            get { return data; }
        }

        private void MMPCForm2_Load(object sender, EventArgs e)
        {
            /* 見やすくするため、日付を文字列にしておく */
            this.Text += " - " + user.Name + " - " + SamplingData.FormatDate(data.Date) + " " + data.Name;

            /* 列挙対象となるデータ */
            if (selectedStartIndex == 0 && selectedEndIndex == data.NumPoints - 1)
            {
                // The range spans all points, so the row is labelled as the whole data. The second
                // cell shows start time, end time and their difference.
                lvInfo.Items[0].Text = "全データ";
                lvInfo.Items[0].SubItems[1].Text = String.Format("{0} - {1} ({2})",
                    SamplingData.FormatTime(data.Time[selectedStartIndex]),
                    SamplingData.FormatTime(data.Time[selectedEndIndex]),
                    SamplingData.FormatTime(data.Time[selectedEndIndex] - data.Time[selectedStartIndex]));
            }
            else
            {
                String name = "区間データ";
                // Looks for a lap whose Start and End both equal the range. The first match names
                // the row with a one-based number, so lap index 2 gives ラップ3. With no match the
                // row keeps the section label.
                for (int i = 0; i < this.data.NumLaps; i++)
                {
                    LapInfo info = this.data.GetLapInfo(i);
                    if (info.Start == selectedStartIndex && info.End == selectedEndIndex)
                    {
                        name = String.Format("ラップ{0}", i + 1);
                        break;
                    }
                }
                lvInfo.Items[0].Text = name;
                lvInfo.Items[0].SubItems[1].Text = String.Format("{0} - {1} ({2})",
                    SamplingData.FormatTime(this.data.Time[selectedStartIndex]),
                    SamplingData.FormatTime(this.data.Time[selectedEndIndex]),
                    SamplingData.FormatTime(this.data.Time[selectedEndIndex] - this.data.Time[selectedStartIndex]));
            }

            // From here on, each change of the chart's selected time rewrites the third cell of
            // the row.
            chart.SelectedTimeChanged += new EventHandler(chart_SelectedTimeChanged);

            CreateData();
        }

        private void chart_SelectedTimeChanged(object sender, EventArgs e)
        {
            /* 選択時刻に相当する最大率を調べる */
            MMPCChartData d = chart.GetData(chart.SelectedTime);
            if (d == null)
            {
                // Copies of the range are passed because the call takes them by ref, so the fields
                // stay as they are whatever it does with them.
                int start = selectedStartIndex;
                int end = selectedEndIndex;
                double pow = this.data.GetMaxAvgWattByCount(chart.SelectedTime, ref start, ref end);
                // A negative result means no value: nothing is stored and the cell is cleared
                // below.
                if (pow >= 0)
                {
                    d = new MMPCChartData(chart.SelectedTime);
                    d.Power = pow;
                    chart.SetData(d);
                }
            }
            String text;
            if (d != null)
            {
                // Splits seconds into units, e.g. 3725 gives 1時間2分5秒. Leading zero units are
                // dropped, so 65 gives 1分5秒.
                int hour = d.Time / 60 / 60;
                int minute = (d.Time - hour * 60 * 60) / 60;
                int second = (d.Time - hour * 60 * 60) % 60;

                String str;
                if (hour > 0)
                {
                    str = String.Format("{0:d}時間{1:d}分{2:d}秒", hour, minute, second);
                }
                else if (minute > 0)
                {
                    str = String.Format("{0:d}分{1:d}秒", minute, second);
                }
                else
                {
                    str = String.Format("{0:d}秒", second);
                }

                text = String.Format("{0}: {1:f1}W", str, d.Power);
            }
            else
            {
                text = "";
            }
            lvInfo.Items[0].SubItems[2].Text = text;
        }

        /// <summary>
        /// グラフに使用するデータを計算する
        /// </summary>
        private void CreateData()
        {
            /* 区間の長さ */
            double len = data.Time[selectedEndIndex] - data.Time[selectedStartIndex];

            /* 画面解像度 */
            int width = Screen.PrimaryScreen.Bounds.Width / 2;

            /* 画面解像度幅に指数対応する時間を求める */
            double t = Math.Log(len, 2);

            /* 画面解像度幅に指数対応するデータを計算する */
            for (int i = 1; i <= width; i++)
            {
                /* 対応する時間 */
                double t2 = t * i / width;

                /* t2秒とする */
                int count = (int)(Math.Pow(2, t2) + 0.5);
                // Each i from 1 to half the primary screen width maps to
                // round(2^(log2(len)·i/width)), so the last count equals the range length. For len
                // 3600 and width 960, i = 1 gives 1 and i = 960 gives 3600. A zero length gives
                // log -∞ and count 0, which this check skips.
                if (count >= 1)
                {
                    // Neighbouring i often round to the same count, so a point already stored in
                    // the chart is reused.
                    MMPCChartData d = chart.GetData(count);
                    if (d == null)
                    {
                        int start = selectedStartIndex;
                        int end = selectedEndIndex;
                        double watt = this.data.GetMaxAvgWattByCount(count, ref start, ref end);
                        if (watt >= 0)
                        {
                            d = new MMPCChartData(count);
                            d.Power = watt;
                            chart.SetData(d);
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds one row with three cells. UseItemStyleForSubItems is off so the third cell keeps
        /// its own shaded background and font.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ListViewItem listViewItem1 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
                new ListViewItem.ListViewSubItem(null, ""),
                new ListViewItem.ListViewSubItem(null, "00:00:00 - 00:00:00 (00:00:00)"),
                new ListViewItem.ListViewSubItem(null, "", SystemColors.WindowText, Color.FromArgb(208, 208, 255),
                    new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128))}, -1);
            this.lvInfo = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.toolTip1 = new ToolTip(this.components);
            this.chart = new MMPCChart();
            this.SuspendLayout();
            // 
            // lvInfo
            // 
            this.lvInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lvInfo.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2,
                this.columnHeader3});
            this.lvInfo.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listViewItem1.UseItemStyleForSubItems = false;
            this.lvInfo.Items.AddRange(new ListViewItem[] {
                listViewItem1});
            this.lvInfo.Location = new Point(12, 12);
            this.lvInfo.MultiSelect = false;
            this.lvInfo.Name = "lvInfo";
            this.lvInfo.Scrollable = false;
            this.lvInfo.Size = new Size(567, 44);
            this.lvInfo.TabIndex = 1;
            this.lvInfo.TabStop = false;
            this.lvInfo.UseCompatibleStateImageBehavior = false;
            this.lvInfo.View = View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "対象データ";
            this.columnHeader1.Width = 70;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "時間範囲";
            this.columnHeader2.Width = 170;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "選択中のデータ";
            this.columnHeader3.Width = 150;
            // 
            // chart
            // 
            this.chart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.chart.Location = new Point(12, 62);
            this.chart.Name = "chart";
            this.chart.Size = new Size(567, 392);
            this.chart.TabIndex = 0;
            this.chart.Text = "mmpcChart1";
            this.toolTip1.SetToolTip(this.chart, "クリック、左右矢印キーで選択データ変更");
            // 
            // MMPCForm2
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(592, 466);
            this.Controls.Add(this.chart);
            this.Controls.Add(this.lvInfo);
            this.Name = "MMPCForm2";
            this.Text = "平均最大パワー曲線";
            this.Load += new EventHandler(this.MMPCForm2_Load);
            this.ResumeLayout(false);
        }
    }
}
