/*
 * Builds weekly or monthly training totals for one user and shows them both as chart series and as
 * list rows. MakeTotals finds the span of ride dates and creates one AnalysisData per period. It
 * adds each ride's stored summary into its period, then fills one value array per period, indexed
 * by ScatterChartVertType, which SetList and SetChart both read. Totals are made on load when
 * monthly auto-totalling is asked for, from the button, and on every user data change once a total
 * exists. The change handler is attached on load and detached on close, and the checkboxes toggle
 * series and pick the axis type.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// Totals the user's rides per week or per month: count, time, distance, kJ, TSS, average
    /// power, and weight and body fat averaged over the rides that record them. Shown as one
    /// ScatterChart series per ScatterChartVertType and as a list.
    /// </summary>
    public class TrainingInfoForm : Form, IUserView
    {
        private User user;
        /// <summary>
        /// When true, load selects the monthly unit and totals at once; otherwise nothing is
        /// totalled until the button is pressed.
        /// </summary>
        private bool autoTotalMonthly;

        /// <summary>
        /// True once totals have been made; user data changes then re-total with the current unit.
        /// </summary>
        private bool totaled = false;

        /// <summary>
        /// The type whose scale the chart's vertical axis shows. ScatterChart only has a setter.
        /// </summary>
        private ScatterChartVertType vertType = ScatterChartVertType.Time;

        private IContainer components;
        private GroupBox groupBox1;
        private Label label1;
        private ComboBox cmbUnit;
        private Button btnTotal;
        private CheckBox[] chkSeries;
        private ScatterChart scatterChart;
        private ListView lvTotal;

        /// <summary>
        /// Series names, colours and default visibility, indexed by ScatterChartVertType.
        /// </summary>
        static readonly string[] seriesNames = { "回数", "時間", "km", "kJ", "TSS", "ワット", "体重", "体脂肪率" };
        /// <summary>
        /// seriesNames, seriesColors and seriesVisible are indexed by every type below
        /// ScatterChartVertType.COUNT in InitializeComponent and SetChart, so each needs at least
        /// COUNT entries.
        /// </summary>
        static readonly Color[] seriesColors = {
            Color.Gray, Color.Blue, Color.Green, Color.Orange, Color.Red, Color.Magenta, Color.Brown, Color.Purple };
        static readonly bool[] seriesVisible = { false, true, true, false, true, false, false, false };
        /// <summary>
        /// Nine columns: the period label first, then one column for each of the eight values in
        /// the order SetList adds them.
        /// </summary>
        static readonly string[] columnNames = { "期間", "回数", "時間", "距離", "kJ", "TSS", "平均パワー", "体重", "体脂肪率" };

        public TrainingInfoForm(User user, bool autoTotalMonthly)
        {
            InitializeComponent();

            this.user = user;
            this.autoTotalMonthly = autoTotalMonthly;
        }

        public User User
        {
            get { return user; }
        }

        private void TrainingInfoForm_Load(object sender, EventArgs e)
        {
            // The user's name is appended to the designer title once per load.
            Text = Text + " - " + user.Name;

            // 0 is 週, 1 is 月.
            cmbUnit.SelectedIndex = autoTotalMonthly ? 1 : 0;

            user.UserDataChangedEvent += new User.UserDataChangedEventHandler(user_UserDataChanged);

            if (autoTotalMonthly)
            {
                MakeTotals();
            }
        }

        private void TrainingInfoForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The user outlives this window, so the handler must not stay attached to it.
            user.UserDataChangedEvent -= new User.UserDataChangedEventHandler(user_UserDataChanged);
        }

        /// <summary>
        /// Added, removed and modified rides all change some period, so the totals are remade.
        /// </summary>
        private void user_UserDataChanged(object sender, UserDataEventArgs args)
        {
            // Before the first total, changes are ignored, so a form opened with the weekly unit
            // stays empty until the button is pressed.
            if (totaled)
            {
                MakeTotals();
            }
        }

        private void btnTotal_Click(object sender, EventArgs e)
        {
            // The cursor is restored after MakeTotals returns; an exception inside it would leave
            // the wait cursor showing.
            Cursor = Cursors.WaitCursor;
            MakeTotals();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Every period from the first ride's to the last ride's is listed, empty ones included, so
        /// the chart's horizontal axis runs evenly in time. Weeks start on Sunday, as the
        /// calendar does by default.
        /// </summary>
        private void MakeTotals()
        {
            // Set before the work, so later data changes re-total even when this run finds no
            // rides.
            totaled = true;
            // Index 1 is the 月 item; any other index, including none selected, totals weekly.
            bool monthly = (cmbUnit.SelectedIndex == 1);

            List<AnalysisData> periods = new List<AnalysisData>();
            List<double[]> bodies = new List<double[]>();  // 体重合計, 体重件数, 体脂肪率合計, 体脂肪率件数

            // With no rides both lists stay empty, and SetList and SetChart clear the list and
            // chart.
            if (user.NumSamplingData > 0)
            {
                // Every ride is scanned for the earliest and latest date, so the order of the
                // user's list does not matter.
                DateTime first = user.GetSamplingData(0).Date;
                DateTime last = first;
                for (int i = 1; i < user.NumSamplingData; i++)
                {
                    DateTime dt = user.GetSamplingData(i).Date;
                    if (dt < first) { first = dt; }
                    if (dt > last) { last = dt; }
                }

                // The loop ends once a period starts after the last ride's date. For example, with
                // a first ride on a Wednesday, start is the Sunday three days earlier at midnight,
                // and the period holding the last ride is still created.
                DateTime start = GetPeriodStart(first, monthly);
                for (DateTime dt = start; dt <= last; dt = GetNextPeriod(dt, monthly))
                {
                    AnalysisData period = new AnalysisData();
                    period.StartDate = dt;
                    // The end is the day before the next period starts: a Sunday start gives the
                    // following Saturday, and a month start gives that month's last day.
                    period.EndDate = GetNextPeriod(dt, monthly).AddDays(-1);
                    periods.Add(period);
                    bodies.Add(new double[4]);
                }

                for (int i = 0; i < user.NumSamplingData; i++)
                {
                    SamplingData data = user.GetSamplingData(i);
                    // The index is counted from the same start the loop used, so every ride falls
                    // inside the periods list.
                    int index = GetPeriodIndex(start, data.Date, monthly);

                    // Only the ride's stored summary is used, so no samples are loaded.
                    AnalysisData ride = new AnalysisData();
                    ride.TotalTime = data.TotalTime;
                    ride.TotalDistance = data.TotalDistance;
                    ride.TotalKj = data.KiloJoule;
                    ride.TotalTss = data.Tss;
                    periods[index].Merge(ride);

                    // Weight and fat of 0 mean not recorded.
                    if (data.Weight > 0.0)
                    {
                        bodies[index][0] += data.Weight;
                        // Counts are kept apart from the sums so weight and fat are averaged only
                        // over the rides that recorded them.
                        bodies[index][1]++;
                    }
                    if (data.Fat > 0.0)
                    {
                        bodies[index][2] += data.Fat;
                        bodies[index][3]++;
                    }
                }
            }

            // values[i][type] holds period i's figure for each ScatterChartVertType.
            double[][] values = new double[periods.Count][];
            for (int i = 0; i < periods.Count; i++)
            {
                AnalysisData period = periods[i];
                double[] v = new double[(int)ScatterChartVertType.COUNT];
                v[(int)ScatterChartVertType.NumTrainings] = period.NumTrainings;
                v[(int)ScatterChartVertType.Time] = period.TotalTime;
                v[(int)ScatterChartVertType.Distance] = period.TotalDistance;
                v[(int)ScatterChartVertType.Kj] = period.TotalKj;
                v[(int)ScatterChartVertType.Tss] = period.TotalTss;
                // Average power over the period's riding time: kJ is avg power x time / 1000 per
                // ride, so this weights each ride by its time.
                v[(int)ScatterChartVertType.Watt] = period.TotalTime > 0.0 ? period.TotalKj * 1000.0 / period.TotalTime : 0.0;
                // Example: weights 60 and 62 in a period give 61; a period with none stays 0,
                // which SetList shows blank.
                v[(int)ScatterChartVertType.Weight] = bodies[i][1] > 0 ? bodies[i][0] / bodies[i][1] : 0.0;
                v[(int)ScatterChartVertType.Fat] = bodies[i][3] > 0 ? bodies[i][2] / bodies[i][3] : 0.0;
                values[i] = v;
            }

            // Both views read the same arrays, so the list and the chart always show the same
            // figures.
            SetList(periods, values, monthly);
            SetChart(periods, values, monthly);
        }

        private void SetList(List<AnalysisData> periods, double[][] values, bool monthly)
        {
            // Updating between BeginUpdate and EndUpdate avoids a redraw for every added row.
            lvTotal.BeginUpdate();
            lvTotal.Items.Clear();
            for (int i = 0; i < periods.Count; i++)
            {
                DateTime dt = periods[i].StartDate;
                double[] v = values[i];
                ListViewItem lvi;
                if (monthly)
                {
                    // The monthly label is a four-digit year and a two-digit month joined by a
                    // slash.
                    lvi = lvTotal.Items.Add(string.Format("{0:d4}/{1:d2}", dt.Year, dt.Month));
                }
                else
                {
                    // The weekly label is the period's starting Sunday followed by ～.
                    lvi = lvTotal.Items.Add(SamplingData.FormatDate(dt) + "～");
                }
                lvi.SubItems.Add(string.Format("{0}", periods[i].NumTrainings));
                lvi.SubItems.Add(SamplingData.FormatTime(v[(int)ScatterChartVertType.Time]));
                lvi.SubItems.Add(string.Format("{0:f1}km", v[(int)ScatterChartVertType.Distance]));
                lvi.SubItems.Add(string.Format("{0:f1}", v[(int)ScatterChartVertType.Kj]));
                lvi.SubItems.Add(string.Format("{0:f1}", v[(int)ScatterChartVertType.Tss]));
                lvi.SubItems.Add(string.Format("{0:f1}W", v[(int)ScatterChartVertType.Watt]));
                // A period without weight or fat shows a blank cell, as DataForm does.
                double w = v[(int)ScatterChartVertType.Weight];
                lvi.SubItems.Add(w > 0.0 ? string.Format("{0:f1}kg", w) : "");
                double f = v[(int)ScatterChartVertType.Fat];
                lvi.SubItems.Add(f > 0.0 ? string.Format("{0:f1}%", f) : "");
            }
            lvTotal.EndUpdate();
        }

        private void SetChart(List<AnalysisData> periods, double[][] values, bool monthly)
        {
            // Every series is removed and rebuilt, so series from a previous unit or earlier data
            // do not linger.
            scatterChart.RemoveAllSeries();
            for (int type = 0; type < (int)ScatterChartVertType.COUNT; type++)
            {
                ScatterChartData[] points = new ScatterChartData[periods.Count];
                for (int i = 0; i < periods.Count; i++)
                {
                    DateTime dt = periods[i].StartDate;
                    ScatterChartData d = new ScatterChartData();
                    // X is the period's position, not a date, so periods are evenly spaced and the
                    // label carries the date.
                    d.X = i;
                    d.Y = values[i][type];
                    // Year % 100 keeps only the last two digits of the year, which keeps the axis
                    // labels short.
                    d.XLabel = monthly ? string.Format("{0:d2}/{1:d2}", dt.Year % 100, dt.Month)
                        : string.Format("{0:d2}/{1:d2}/{2:d2}～", dt.Year % 100, dt.Month, dt.Day);
                    d.MarkerType = MarkerType.Rectangle;
                    d.MarkerColor = seriesColors[type];
                    points[i] = d;
                }

                // The series is named like its checkbox, which lets chkSeries_CheckedChanged find
                // it again by the checkbox text.
                ScatterChartSeries series = new ScatterChartSeries(seriesNames[type]);
                series.VertType = (ScatterChartVertType)type;
                series.PenColor = seriesColors[type];
                // Visibility follows the checkbox, so a rebuild keeps the user's choices.
                series.Visible = chkSeries[type].Checked;
                // AddSeries reads Data for its scales, so it is set first.
                series.Data = points;
                scatterChart.AddSeries(series);
            }
            // AddSeries also raises the maximum for hidden series; this recomputes it from the
            // visible ones.
            scatterChart.RefreshVertScale();
        }

        private void chkSeries_CheckedChanged(object sender, EventArgs e)
        {
            // Every series checkbox shares this handler, and its Tag holds the type it stands for.
            CheckBox chk = (CheckBox)sender;
            ScatterChartVertType type = (ScatterChartVertType)chk.Tag;

            // The axis shows the scale of the series just checked. When the series it showed is
            // hidden, it moves to the first visible one.
            if (chk.Checked)
            {
                vertType = type;
            }
            else if (vertType == type)
            {
                // If no box remains checked, vertType keeps the type that was just hidden.
                for (int i = 0; i < chkSeries.Length; i++)
                {
                    if (chkSeries[i].Checked)
                    {
                        vertType = (ScatterChartVertType)i;
                        break;
                    }
                }
            }
            scatterChart.VertType = vertType;

            // Before the first total the chart has no series, so only the axis type changes.
            ScatterChartSeries series = scatterChart.GetSeries(chk.Text);
            if (series != null)
            {
                series.Visible = chk.Checked;
                scatterChart.RefreshVertScale();
            }
        }

        private static DateTime GetPeriodStart(DateTime dt, bool monthly)
        {
            if (monthly)
            {
                // A monthly period starts at midnight on the first of its month.
                return new DateTime(dt.Year, dt.Month, 1);
            }
            // DayOfWeek counts Sunday as 0, so a Wednesday (3) goes back three days to the Sunday
            // on or before it; Date drops the time of day.
            return dt.Date.AddDays(-(int)dt.DayOfWeek);
        }

        private static DateTime GetNextPeriod(DateTime dt, bool monthly)
        {
            // AddMonths from the first of a month lands on the first of the next, so monthly
            // periods stay aligned.
            return monthly ? dt.AddMonths(1) : dt.AddDays(7);
        }

        private static int GetPeriodIndex(DateTime start, DateTime dt, bool monthly)
        {
            if (monthly)
            {
                // Example: a start in month 11 and a ride in month 2 of the next year give 1 × 12
                // + 2 − 11 = 3.
                return (dt.Year - start.Year) * 12 + dt.Month - start.Month;
            }
            // Both dates are Sundays at midnight, so the difference is whole weeks; 14 days gives
            // index 2.
            return (GetPeriodStart(dt, false) - start).Days / 7;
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
        /// One series checkbox is made per type, 80 pixels apart, with the type in its Tag. Its
        /// initial Checked is set before CheckedChanged is attached, so building the form does not
        /// run the handler.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            label1 = new Label();
            cmbUnit = new ComboBox();
            btnTotal = new Button();
            chkSeries = new CheckBox[(int)ScatterChartVertType.COUNT];
            scatterChart = new ScatterChart();
            lvTotal = new ListView();
            groupBox1.SuspendLayout();
            SuspendLayout();
            //
            // groupBox1
            //
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(cmbUnit);
            groupBox1.Controls.Add(btnTotal);
            groupBox1.Location = new Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(260, 49);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "集計";
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(16, 21);
            label1.Name = "label1";
            label1.Size = new Size(70, 12);
            label1.TabIndex = 0;
            label1.Text = "集計単位(&U)";
            //
            // cmbUnit
            //
            cmbUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbUnit.FormattingEnabled = true;
            cmbUnit.Items.AddRange(new object[] { "週", "月" });
            cmbUnit.Location = new Point(92, 17);
            cmbUnit.Name = "cmbUnit";
            cmbUnit.Size = new Size(61, 20);
            cmbUnit.TabIndex = 1;
            //
            // btnTotal
            //
            btnTotal.Location = new Point(168, 15);
            btnTotal.Name = "btnTotal";
            btnTotal.Size = new Size(75, 23);
            btnTotal.TabIndex = 2;
            btnTotal.Text = "集計";
            btnTotal.UseVisualStyleBackColor = true;
            btnTotal.Click += btnTotal_Click;
            //
            // chkSeries
            //
            for (int i = 0; i < chkSeries.Length; i++)
            {
                CheckBox chk = new CheckBox();
                chk.AutoSize = true;
                chk.Checked = seriesVisible[i];
                chk.Location = new Point(12 + i * 80, 70);
                chk.Name = "chkSeries" + i;
                chk.Size = new Size(72, 16);
                chk.TabIndex = 1 + i;
                chk.Tag = (ScatterChartVertType)i;
                chk.Text = seriesNames[i];
                chk.UseVisualStyleBackColor = true;
                chk.CheckedChanged += chkSeries_CheckedChanged;
                chkSeries[i] = chk;
            }
            //
            // scatterChart
            //
            scatterChart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            scatterChart.Location = new Point(12, 94);
            scatterChart.Name = "scatterChart";
            scatterChart.Size = new Size(736, 300);
            scatterChart.TabIndex = 9;
            scatterChart.Text = "scatterChart1";
            //
            // lvTotal
            //
            lvTotal.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            for (int i = 0; i < columnNames.Length; i++)
            {
                ColumnHeader header = new ColumnHeader();
                header.Text = columnNames[i];
                header.Width = (i == 0) ? 120 : 74;
                if (i > 0)
                {
                    header.TextAlign = HorizontalAlignment.Right;
                }
                lvTotal.Columns.Add(header);
            }
            lvTotal.FullRowSelect = true;
            lvTotal.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvTotal.Location = new Point(12, 400);
            lvTotal.MultiSelect = false;
            lvTotal.Name = "lvTotal";
            lvTotal.Size = new Size(736, 148);
            lvTotal.TabIndex = 10;
            lvTotal.UseCompatibleStateImageBehavior = false;
            lvTotal.View = View.Details;
            //
            // TrainingInfoForm
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(760, 560);
            Controls.Add(groupBox1);
            Controls.AddRange(chkSeries);
            Controls.Add(scatterChart);
            Controls.Add(lvTotal);
            Name = "TrainingInfoForm";
            Text = "トレーニング情報";
            Load += TrainingInfoForm_Load;
            FormClosed += TrainingInfoForm_FormClosed;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
