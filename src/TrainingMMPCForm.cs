/*
 * Lets the user build a chart of mean-maximal power curves, one series per named group of sampling
 * data. Choosing data runs a naming and colour dialog, then stores the group in analysisDataset
 * under that name. AddSeries then analyses the group and fills the chart at durations spaced
 * evenly on a log scale. It also adds a list row with the colour, the name and a column for the
 * selected value. When the chart's selected time changes, the label and each row show the best
 * average power at that duration, computed and stored in the chart on demand. Deleting a row
 * removes the name from the dictionary, the chart and the list together.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MorePower
{
    public class TrainingMMPCForm : Form, IUserView
    {
        private User user;
        private IContainer components;
        private ListView lvData;
        private Button btnSelectData;
        private MMPCChart chart;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private Label lblTime;
        private ToolTip toolTip1;
        /// <summary>
        /// Keyed by series name. The same string is the chart series name and the text of list
        /// sub-item 1, which is what keeps the three in step.
        /// </summary>
        private Dictionary<string, SortedList<DateTime, SamplingData>> analysisDataset = new Dictionary<string, SortedList<DateTime, SamplingData>>();

        public TrainingMMPCForm(User user)
        {
            InitializeComponent();

            this.user = user;
        }

        public User User
        {
            get { return user; }
        }

        private void TrainingMMPCForm_Load(object sender, EventArgs e)
        {
            Text = Text + " - " + user.Name;

            // Subscribed here rather than in InitializeComponent, so selection events are only
            // handled once the form has loaded.
            chart.SelectedTimeChanged += chart_SelectedTimeChanged;
        }

        private void btnSelectData_Click(object sender, EventArgs e)
        {
            AnalysisDataForm form = new AnalysisDataForm(user);
            // Cleared so every chart addition starts from an empty selection instead of reusing
            // the previous one.
            form.SelectedData = null;
            if (form.ShowDialog() != DialogResult.OK)
            {
                form.Dispose();
                return;
            }

            SortedList<DateTime, SamplingData> analysisData = form.SelectedData;
            form.Dispose();
            if (analysisData.Count <= 0)
            {
                MessageBox.Show("分析するデータを選択して下さい", "平均最大パワー曲線", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            MMPCSeriesForm mmpcForm = new MMPCSeriesForm();
            string name;
            Color color;
            // A single recording gets a default name of its formatted date and name. A group of
            // recordings starts with an empty name for the user to fill in.
            if (analysisData.Count == 1)
            {
                name = SamplingData.FormatDate(analysisData.Values.First().Date) + " " + analysisData.Values.First().Name;
            }
            else
            {
                name = "";
            }
            mmpcForm.DataName = name;
            // Shows the naming dialog again until the name is not already in analysisDataset or
            // the user cancels. This keeps dictionary keys, chart series and list rows one-to-one.
            while (true)
            {
                if (mmpcForm.ShowDialog() != DialogResult.OK)
                {
                    mmpcForm.Dispose();
                    return;
                }
                name = mmpcForm.DataName;
                color = mmpcForm.Color;

                if (!analysisDataset.ContainsKey(name))
                {
                    break;
                }
                MessageBox.Show("同じデータ名のグラフが存在しています", "グラフ追加", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            mmpcForm.Dispose();

            // Must come before AddSeries, which returns without doing anything for a name that is
            // not in the dictionary.
            analysisDataset.Add(name, analysisData);

            AddSeries(name, color);
        }

        private void chart_SelectedTimeChanged(object sender, EventArgs e)
        {
            // A selected time of zero or less is treated as no selection, so the time label and
            // every row's value column are blanked.
            if (chart.SelectedTime <= 0)
            {
                lblTime.Text = "";
                foreach (ListViewItem lvi in lvData.Items)
                {
                    lvi.SubItems[2].Text = "";
                }
                return;
            }

            // Splits seconds into hours, minutes and seconds. For example, 3725 gives h=1,
            // m=(3725-3600)/60=2 and s=3725%60=5, shown as 1時間2分5秒. Units are dropped from the
            // left while they are zero.
            int h = chart.SelectedTime / (60 * 60);
            int m = (chart.SelectedTime - h * 60 * 60) / 60;
            int s = chart.SelectedTime % 60;
            string text;
            if (h > 0)
            {
                text = string.Format("選択時間: {0:d}時間{1:d}分{2:d}秒", h, m, s);
            }
            else if (m > 0)
            {
                text = string.Format("選択時間: {0:d}分{1:d}秒", m, s);
            }
            else
            {
                text = string.Format("選択時間: {0:d}秒", s);
            }
            lblTime.Text = text;

            foreach (string name in analysisDataset.Keys)
            {
                SortedList<DateTime, SamplingData> analysisData = analysisDataset[name];

                // Reuses a point the chart already holds for this duration. Otherwise it takes the
                // best result over every recording in the group and stores it only if at least one
                // recording returned a non-negative power.
                MMPCChartData pc = chart.GetData(name, chart.SelectedTime);
                if (pc == null)
                {
                    pc = new MMPCChartData(chart.SelectedTime);
                    // -1 marks "no result yet". A negative return from GetMaxAvgWattByCount is
                    // ignored, so a group with no usable recording stays at -1 and shows an empty
                    // cell.
                    pc.Power = -1.0;
                    foreach (SamplingData sdata in analysisData.Values)
                    {
                        // The search range is reset to the whole recording, from 0 to NumPoints-1,
                        // for each recording.
                        int start = 0;
                        int end = sdata.NumPoints - 1;
                        double power = sdata.GetMaxAvgWattByCount(chart.SelectedTime, ref start, ref end);
                        if (power >= 0.0 && power > pc.Power)
                        {
                            pc.Power = power;
                        }
                    }
                    if (pc.Power >= 0.0)
                    {
                        chart.SetData(name, pc);
                    }
                }

                string sPower;
                if (pc.Power >= 0.0)
                {
                    sPower = string.Format("{0:f1}W", pc.Power);
                }
                else
                {
                    sPower = "";
                }
                ListViewItem item = GetListViewItem(name);
                item.SubItems[2].Text = sPower;
            }
        }

        private void Analyze(SortedList<DateTime, SamplingData> analysisData)
        {
            // Sets flags on the user's shared AnalysisManager so that only LoadData runs, then
            // runs it on the group through the progress dialog before any power is read.
            AnalysisManager manager = user.AnalysisManager;
            manager.PowerDistributionTime = false;
            manager.MMP = false;
            manager.PowerDistribution = false;
            manager.LoadData = true;

            AnalysisProgressForm form = new AnalysisProgressForm(manager, analysisData.Values);
            form.ShowDialog();
            form.Dispose();
        }

        private void AddSeries(string name, Color color)
        {
            if (!analysisDataset.ContainsKey(name))
            {
                return;
            }

            SortedList<DateTime, SamplingData> analysisData = analysisDataset[name];

            Analyze(analysisData);

            // The longest single recording sets the largest duration plotted.
            double totalTime = GetTotalTime(analysisData);

            // Takes one sample per pixel across half the primary screen width. t =
            // round(2^(log2(totalTime)·x/w)), so x=w reaches totalTime. For example, with
            // totalTime 3600 and w 960, x=480 gives 2^5.9 ≈ 60 s. Small x repeat t=1.
            int w = Screen.PrimaryScreen.Bounds.Width / 2;
            double logTime = Math.Log(totalTime, 2);
            for (int x = 1; x <= w; x++)
            {
                int t = (int)(Math.Pow(2, logTime * x / w) + 0.5);
                // If totalTime is 0, Log gives negative infinity and t rounds to 0. Such points
                // are skipped, so no chart data is added.
                if (t < 1)
                {
                    continue;
                }
                MMPCChartData pc = new MMPCChartData(t);
                pc.Power = -1.0;
                foreach (SamplingData sdata in analysisData.Values)
                {
                    int start = 0;
                    int end = sdata.NumPoints - 1;
                    double power = sdata.GetMaxAvgWattByCount(t, ref start, ref end);
                    if (power >= 0.0 && power > pc.Power)
                    {
                        pc.Power = power;
                    }
                }
                if (pc.Power >= 0.0)
                {
                    chart.SetData(name, pc);
                }
            }

            chart.SetColor(name, color);

            // Row layout: sub-item 0 is the colour swatch, 1 is the name that GetListViewItem and
            // the delete handler match on, and 2 is the selected power. UseItemStyleForSubItems
            // must be false for each cell's BackColor to show.
            ListViewItem item = lvData.Items.Add("");
            item.UseItemStyleForSubItems = false;
            item.BackColor = color;
            item.SubItems.Add(name);
            item.SubItems[1].BackColor = Color.White;
            item.SubItems.Add("");
            item.SubItems[2].BackColor = Color.FromArgb(208, 208, 255);
        }

        /// <summary>
        /// Returns the longest Time[last]-Time[0] span across the group. Recordings with no points
        /// are skipped, and 0.0 is returned when none have points.
        /// </summary>
        private double GetTotalTime(SortedList<DateTime, SamplingData> analysisData)
        {
            double totalTime = 0.0;
            foreach (SamplingData sdata in analysisData.Values)
            {
                if (sdata.NumPoints > 0)
                {
                    double t = sdata.Time[sdata.NumPoints - 1] - sdata.Time[0];
                    if (t > totalTime)
                    {
                        totalTime = t;
                    }
                }
            }

            return totalTime;
        }

        /// <summary>
        /// Finds a row by exact name in sub-item 1. Returns null if no row matches.
        /// </summary>
        private ListViewItem GetListViewItem(string name)
        {
            foreach (ListViewItem lvi in lvData.Items)
            {
                if (lvi.SubItems[1].Text == name)
                {
                    return lvi;
                }
            }
            return null;
        }

        private void lvData_KeyDown(object sender, KeyEventArgs e)
        {
            if (lvData.SelectedItems.Count != 1)
            {
                return;
            }

            switch (e.KeyCode)
            {
                case Keys.Delete:
                {
                    string name = lvData.SelectedItems[0].SubItems[1].Text;
                    // Button2 makes "No" the default answer, so pressing Enter does not delete.
                    if (MessageBox.Show(name + "を削除します。よろしいですか？", "グラフ削除", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                        break;
                    }

                    if (analysisDataset.ContainsKey(name))
                    {
                        analysisDataset.Remove(name);
                    }

                    chart.RemoveSeries(name);

                    lvData.SelectedItems[0].Remove();

                    break;
                }
            }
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
            components = new Container();
            lvData = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            columnHeader3 = new ColumnHeader();
            btnSelectData = new Button();
            lblTime = new Label();
            toolTip1 = new ToolTip(components);
            chart = new MMPCChart();
            SuspendLayout();
            //
            // lvData
            //
            lvData.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lvData.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2, columnHeader3 });
            lvData.FullRowSelect = true;
            lvData.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvData.Location = new Point(12, 41);
            lvData.MultiSelect = false;
            lvData.Name = "lvData";
            lvData.Size = new Size(567, 113);
            lvData.TabIndex = 2;
            lvData.TabStop = false;
            toolTip1.SetToolTip(lvData, "Deleteキーでグラフ削除");
            lvData.UseCompatibleStateImageBehavior = false;
            lvData.View = View.Details;
            lvData.KeyDown += lvData_KeyDown;
            //
            // columnHeader1
            //
            columnHeader1.Text = "色";
            columnHeader1.Width = 50;
            //
            // columnHeader2
            //
            columnHeader2.Text = "分析データ名";
            columnHeader2.Width = 300;
            //
            // columnHeader3
            //
            columnHeader3.Text = "選択データ";
            columnHeader3.TextAlign = HorizontalAlignment.Right;
            columnHeader3.Width = 80;
            //
            // btnSelectData
            //
            btnSelectData.Location = new Point(12, 12);
            btnSelectData.Name = "btnSelectData";
            btnSelectData.Size = new Size(145, 23);
            btnSelectData.TabIndex = 0;
            btnSelectData.Text = "分析するデータの選択...";
            btnSelectData.UseVisualStyleBackColor = true;
            btnSelectData.Click += btnSelectData_Click;
            //
            // lblTime
            //
            lblTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTime.Location = new Point(178, 17);
            lblTime.Name = "lblTime";
            lblTime.Size = new Size(401, 12);
            lblTime.TabIndex = 3;
            lblTime.TextAlign = ContentAlignment.TopRight;
            //
            // chart
            //
            chart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            chart.Location = new Point(12, 160);
            chart.Name = "chart";
            chart.Size = new Size(567, 392);
            chart.TabIndex = 1;
            chart.Text = "mmpcChart1";
            toolTip1.SetToolTip(chart, "クリック、左右矢印キーで選択データ変更");
            //
            // TrainingMMPCForm
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(591, 564);
            Controls.Add(lblTime);
            Controls.Add(chart);
            Controls.Add(btnSelectData);
            Controls.Add(lvData);
            Name = "TrainingMMPCForm";
            Text = "トレーニング平均最大パワー曲線";
            Load += TrainingMMPCForm_Load;
            ResumeLayout(false);
        }
    }
}
