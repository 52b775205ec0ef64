/*
 * Shows one ride as a time-series chart, with lap markers, a cursor readout line and a summary
 * line for the selected range. The constructor turns each channel the ride has into a chart
 * series, and the chart's one event drives both label updates. A cursor move made here is
 * forwarded to the MDI parent MainForm. Positions from other views arrive through
 * OnNotifyCursorSynchronization, and the synchronizing flag stops them being forwarded back out.
 * The selected range and the cursor are not copied into this form: they are read from and written
 * to the chart, and the toolbar buttons forward straight to chart commands.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MorePower
{
    /// <summary>
    /// Time-series graph of one ride. The chart's selected range is the source of the 「選択区間の…」
    /// commands, and its cursor is kept in step with the other views of the same ride.
    /// </summary>
    public class GraphForm : Form, IGraphView, IDataRange, ICursorSync
    {
        /// <summary>
        /// Fixed at construction. Every series is built from these arrays, so a chart index is also
        /// an index into data.
        /// </summary>
        private User user;
        private SamplingData data;
        /// <summary>
        /// Set while a cursor position received from another view is applied, so it is not sent
        /// back out.
        /// </summary>
        private bool synchronizing;

        private IContainer components = null;
        private TimeSeriesChart chart;
        private ToolStrip toolStrip;
        private ToolStripButton btnZoomIn;
        private ToolStripButton btnZoomOut;
        private ToolStripButton btnZoomAll;
        private ToolStripButton btnZoomSelected;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnSelectStart;
        private ToolStripButton btnSelectEnd;
        private ToolStripButton btnSelectAll;
        private ToolStripButton btnSelectLap;
        private ToolStripButton btnSelectTrack;
        private Label lblCursor;
        private Label lblRange;

        /// <summary>
        /// The chart is filled here rather than at load, so a range set right after the form is
        /// created is not reset by the first series.
        /// </summary>
        public GraphForm(User user, SamplingData data)
        {
            InitializeComponent();

            this.user = user;
            this.data = data;

            // The power level scale uses this ride's FTP, while the heart rate zone bounds come
            // from the user, one GetHrZone entry per zone.
            chart.PowerLevel = new PowerLevel(data.Ftp);
            int[] zone = new int[user.NumHrZones];
            for (int i = 0; i < zone.Length; i++) {
                zone[i] = user.GetHrZone(i);
            }
            chart.HrZone = zone;

            // Samples at or above the invalid power threshold are shaded on the chart.
            int invalidWatt = MorePowerSetting.Instance.Option.InvalidWatt;
            // One byte per sample, parallel to Watt, where 1 means shaded. With invalidWatt 0 the
            // first test fails and nothing is flagged. With 1000, a 1200 W sample gets 1 and a 999
            // W sample gets 0.
            byte[] flag = new byte[data.NumPoints];
            for (int i = 0; i < data.NumPoints; i++) {
                flag[i] = (byte)(invalidWatt > 0 && data.Watt[i] >= invalidWatt ? 1 : 0);
            }

            // One series per channel the ride has; speed and altitude have no presence check and are
            // always shown.
            if (data.IsPowerDataExists) {
                AddSeries(TimeSeriesDataType.Watt, Color.Yellow, data.Watt, flag);
            }
            if (data.IsTorqDataExists) {
                // Torque uses the double overload, which passes no flag array, so torque is never
                // shaded.
                AddSeries(TimeSeriesDataType.Torq, Color.Orange, data.Torq);
            }
            if (data.IsHrDataExists) {
                AddSeries(TimeSeriesDataType.Hr, Color.Red, data.Hr, null);
            }
            if (data.IsCadenceDataExists) {
                AddSeries(TimeSeriesDataType.Cadence, Color.Lime, data.Cadence, null);
            }
            AddSeries(TimeSeriesDataType.Speed, Color.DeepSkyBlue, data.Speed);
            AddSeries(TimeSeriesDataType.Altitude, Color.Cyan, data.Altitude);
            if (data.Aepf != null) {
                AddSeries(TimeSeriesDataType.Aepf, Color.Magenta, data.Aepf);
            }

            // Lap markers are added in lap index order.
            for (int i = 0; i < data.NumLaps; i++) {
                chart.AddLap(data.GetLapInfo(i));
            }

            // Without power the power level scale has nothing to show.
            if (!data.IsPowerDataExists) {
                // If the ride has heart rate, the heart rate zone scale takes the place of the
                // power scale; otherwise the speed scale is used.
                chart.VertType = data.IsHrDataExists ? VertScaleType.HrZone : VertScaleType.Speed;
            }
        }

        public User User
        {
            get { return user; }
        }

        public SamplingData Data
        {
            get { return data; }
        }

        public int SelectedStartIndex
        {
            get { return chart.SelectedStartIndex; }
        }

        public int SelectedEndIndex
        {
            get { return chart.SelectedEndIndex; }
        }

        /// <summary>
        /// The chart ignores a range of fewer than two samples.
        /// </summary>
        public void SetSelectedRange(int start, int end)
        {
            // Passed through unchanged; any checking is done by the chart.
            chart.SetSelectedRange(start, end);
        }

        /// <summary>
        /// Moves the cursor to a position chosen in another view of the same ride. Out-of-range
        /// indices are ignored.
        /// </summary>
        public void OnNotifyCursorSynchronization(int index)
        {
            // The index is checked against the chart's point count, because the chart is what gets
            // moved.
            if (index < 0 || index >= chart.NumPoints) {
                return;
            }
            // The event handler reads this flag to decide whether to forward. The finally block
            // clears it even if the assignment throws, so later cursor moves made by the user are
            // still forwarded.
            synchronizing = true;
            try {
                chart.SelectedIndex = index;
            } finally {
                synchronizing = false;
            }
        }

        /// <summary>
        /// Overload for integer channels that can carry a shading flag array. Both overloads give
        /// the series time and distance, so the chart can switch its horizontal axis without
        /// rebuilding.
        /// </summary>
        private void AddSeries(TimeSeriesDataType type, Color color, int[] values, byte[] flag)
        {
            TimeSeriesData series = new TimeSeriesData(data.Date, data.Name, 0, type);
            series.SetData(data.Time, data.Dist, values, flag);
            series.PenColor = color;
            chart.AddSeries(series);
        }

        /// <summary>
        /// Overload for double channels; no shading flags.
        /// </summary>
        private void AddSeries(TimeSeriesDataType type, Color color, double[] values)
        {
            TimeSeriesData series = new TimeSeriesData(data.Date, data.Name, 0, type);
            series.SetData(data.Time, data.Dist, values, null);
            series.PenColor = color;
            chart.AddSeries(series);
        }

        private void GraphForm_Load(object sender, EventArgs e)
        {
            // Appended to the designer title, so it reads as "グラフ - user - date name".
            this.Text += " - " + user.Name + " - " + SamplingData.FormatDate(data.Date) + " " + data.Name;

            // The range label otherwise changes only on chart range events, so it is filled once
            // here for whatever range the chart already has.
            UpdateRangeValues();
        }

        private void chart_TimeSeriesChartEvent(object sender, TimeSeriesChartEventArgs args)
        {
            // Both flags can be set in one event, and each is handled on its own.
            if (args.SelectIndexChanged) {
                UpdateCursorValues();

                // When the form is not a MainForm MDI child, this is null and nothing is
                // forwarded.
                MainForm main = MdiParent as MainForm;
                // A negative index, meaning the cursor is cleared, is never forwarded. Nor is a
                // move that came in from another view.
                if (!synchronizing && main != null && chart.SelectedIndex >= 0) {
                    main.NotifyCursorSynchronization(this, data, chart.SelectedIndex);
                }
            }
            if (args.SelectRangeChanged) {
                UpdateRangeValues();
            }
        }

        /// <summary>
        /// Values of every shown channel at the cursor; empty while there is no cursor.
        /// </summary>
        private void UpdateCursorValues()
        {
            // Checked against data.NumPoints because the values below are read from data's arrays.
            int i = chart.SelectedIndex;
            if (i < 0 || i >= data.NumPoints) {
                lblCursor.Text = "";
                return;
            }

            string s = string.Format("カーソル: {0}  {1:f2}km", SamplingData.FormatTime(data.Time[i]), data.Dist[i]);
            // A channel is included only if the constructor added its series, so this test matches
            // the presence checks done there.
            if (chart.GetSeriesData(TimeSeriesDataType.Watt) != null) {
                s += string.Format("  パワー {0}W", data.Watt[i]);
            }
            if (chart.GetSeriesData(TimeSeriesDataType.Torq) != null) {
                s += string.Format("  トルク {0:f1}Nm", data.Torq[i]);
            }
            if (chart.GetSeriesData(TimeSeriesDataType.Hr) != null) {
                s += string.Format("  心拍 {0}bpm", data.Hr[i]);
            }
            if (chart.GetSeriesData(TimeSeriesDataType.Cadence) != null) {
                s += string.Format("  ケイデンス {0}rpm", data.Cadence[i]);
            }
            // Speed and altitude are always appended, matching the constructor, which always adds
            // them.
            s += string.Format("  速度 {0:f1}km/h  標高 {1:f1}m", data.Speed[i], data.Altitude[i]);
            if (chart.GetSeriesData(TimeSeriesDataType.Aepf) != null) {
                s += string.Format("  AEPF {0:f1}N", data.Aepf[i]);
            }
            lblCursor.Text = s;
        }

        /// <summary>
        /// Figures of the selected range, computed the way the lap window computes a lap's.
        /// </summary>
        private void UpdateRangeValues()
        {
            int start = chart.SelectedStartIndex;
            int end = chart.SelectedEndIndex;
            // The range needs start < end, so at least two samples. With start 10 and end 10 the
            // label is cleared. With start 10 and end 70 the duration is Time[70] − Time[10].
            if (start < 0 || end >= data.NumPoints || start >= end) {
                lblRange.Text = "";
                return;
            }

            // Distance is the difference of the cumulative Dist values at the two ends, in km.
            string s = string.Format("区間: {0} - {1} ({2})  {3:f2}km",
                SamplingData.FormatTime(data.Time[start]), SamplingData.FormatTime(data.Time[end]),
                SamplingData.FormatTime(data.Time[end] - data.Time[start]), data.Dist[end] - data.Dist[start]);
            if (chart.GetSeriesData(TimeSeriesDataType.Watt) != null) {
                // Average power and NP are both taken over the same start..end indices shown in
                // the label.
                s += string.Format("  平均パワー {0:f1}W  NP {1:f1}W",
                    data.GetAvgWatt(start, end, true), data.GetNormalizedPower(start, end));
            }
            if (chart.GetSeriesData(TimeSeriesDataType.Hr) != null) {
                s += string.Format("  平均心拍 {0:f1}", data.GetAvgHr(start, end, true));
            }
            if (chart.GetSeriesData(TimeSeriesDataType.Cadence) != null) {
                s += string.Format("  平均ケイデンス {0:f1}", data.GetAvgCadence(start, end, true));
            }
            // Speed and altitude gain are always appended, like the two series that are always
            // shown.
            s += string.Format("  平均速度 {0:f1}km/h  獲得標高 {1:f1}m",
                data.GetAvgSpeed(start, end, true), data.GetTotalAltitude(start, end));
            lblRange.Text = s;
        }

        /// <summary>
        /// Each toolbar handler forwards to the chart without checks of its own; zoom state is held
        /// only by the chart.
        /// </summary>
        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            chart.ZoomIn();
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            chart.ZoomOut();
        }

        private void btnZoomAll_Click(object sender, EventArgs e)
        {
            chart.ZoomAll();
        }

        private void btnZoomSelected_Click(object sender, EventArgs e)
        {
            chart.ZoomSelected();
        }

        /// <summary>
        /// Per their tooltips, the start, end, lap and track buttons act at the chart's cursor
        /// position.
        /// </summary>
        private void btnSelectStart_Click(object sender, EventArgs e)
        {
            chart.SetSelectStart();
        }

        private void btnSelectEnd_Click(object sender, EventArgs e)
        {
            chart.SetSelectEnd();
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            chart.SetSelectAll();
        }

        private void btnSelectLap_Click(object sender, EventArgs e)
        {
            chart.SetSelectRangeByLap();
        }

        private void btnSelectTrack_Click(object sender, EventArgs e)
        {
            chart.SetSelectRangeByTrack();
        }

        /// <summary>
        /// Disposes the designer container, if any, before the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the chart fills whatever space the toolbar and the two bottom labels
        /// leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.chart = new MorePower.TimeSeriesChart();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.btnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.btnZoomAll = new System.Windows.Forms.ToolStripButton();
            this.btnZoomSelected = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSelectStart = new System.Windows.Forms.ToolStripButton();
            this.btnSelectEnd = new System.Windows.Forms.ToolStripButton();
            this.btnSelectAll = new System.Windows.Forms.ToolStripButton();
            this.btnSelectLap = new System.Windows.Forms.ToolStripButton();
            this.btnSelectTrack = new System.Windows.Forms.ToolStripButton();
            this.lblCursor = new System.Windows.Forms.Label();
            this.lblRange = new System.Windows.Forms.Label();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // chart
            // 
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.Location = new System.Drawing.Point(0, 25);
            this.chart.Name = "chart";
            this.chart.Size = new System.Drawing.Size(784, 381);
            this.chart.TabIndex = 0;
            this.chart.TimeSeriesChartEvent += new MorePower.TimeSeriesChart.TimeSeriesChartEventHandler(this.chart_TimeSeriesChartEvent);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnZoomIn,
            this.btnZoomOut,
            this.btnZoomAll,
            this.btnZoomSelected,
            this.toolStripSeparator1,
            this.btnSelectStart,
            this.btnSelectEnd,
            this.btnSelectAll,
            this.btnSelectLap,
            this.btnSelectTrack});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(784, 25);
            this.toolStrip.TabIndex = 1;
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.Image = global::MorePower.Properties.Resources.ZoomInImage;
            this.btnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Text = "拡大";
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.Image = global::MorePower.Properties.Resources.ZoomOutImage;
            this.btnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Text = "縮小";
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // btnZoomAll
            // 
            this.btnZoomAll.Image = global::MorePower.Properties.Resources.ZoomAllImage;
            this.btnZoomAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomAll.Name = "btnZoomAll";
            this.btnZoomAll.Text = "全データ";
            this.btnZoomAll.Click += new System.EventHandler(this.btnZoomAll_Click);
            // 
            // btnZoomSelected
            // 
            this.btnZoomSelected.Image = global::MorePower.Properties.Resources.ZoomSelectedImage;
            this.btnZoomSelected.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomSelected.Name = "btnZoomSelected";
            this.btnZoomSelected.Text = "区間を拡大";
            this.btnZoomSelected.Click += new System.EventHandler(this.btnZoomSelected_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnSelectStart
            // 
            this.btnSelectStart.Image = global::MorePower.Properties.Resources.SelectStartImage;
            this.btnSelectStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectStart.Name = "btnSelectStart";
            this.btnSelectStart.Text = "始点";
            this.btnSelectStart.ToolTipText = "カーソル位置を区間の始点に設定";
            this.btnSelectStart.Click += new System.EventHandler(this.btnSelectStart_Click);
            // 
            // btnSelectEnd
            // 
            this.btnSelectEnd.Image = global::MorePower.Properties.Resources.SelectEndImage;
            this.btnSelectEnd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectEnd.Name = "btnSelectEnd";
            this.btnSelectEnd.Text = "終点";
            this.btnSelectEnd.ToolTipText = "カーソル位置を区間の終点に設定";
            this.btnSelectEnd.Click += new System.EventHandler(this.btnSelectEnd_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Image = global::MorePower.Properties.Resources.SelectAllImage;
            this.btnSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Text = "全区間";
            this.btnSelectAll.ToolTipText = "全データを区間に設定";
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnSelectLap
            // 
            this.btnSelectLap.Image = global::MorePower.Properties.Resources.SelectLapImage;
            this.btnSelectLap.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectLap.Name = "btnSelectLap";
            this.btnSelectLap.Text = "ラップ";
            this.btnSelectLap.ToolTipText = "カーソル位置が含まれるラップを区間に設定";
            this.btnSelectLap.Click += new System.EventHandler(this.btnSelectLap_Click);
            // 
            // btnSelectTrack
            // 
            this.btnSelectTrack.Image = global::MorePower.Properties.Resources.SelectTrackImage;
            this.btnSelectTrack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectTrack.Name = "btnSelectTrack";
            this.btnSelectTrack.Text = "走行区間";
            this.btnSelectTrack.ToolTipText = "カーソル位置が含まれる走行区間を区間に設定";
            this.btnSelectTrack.Click += new System.EventHandler(this.btnSelectTrack_Click);
            // 
            // lblCursor
            // 
            this.lblCursor.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblCursor.Location = new System.Drawing.Point(0, 406);
            this.lblCursor.Name = "lblCursor";
            this.lblCursor.Size = new System.Drawing.Size(784, 18);
            this.lblCursor.TabIndex = 2;
            this.lblCursor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRange
            // 
            this.lblRange.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblRange.Location = new System.Drawing.Point(0, 424);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(784, 18);
            this.lblRange.TabIndex = 3;
            this.lblRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GraphForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 442);
            // The fill control goes first so that it is docked last, inside the strip and labels.
            this.Controls.Add(this.chart);
            this.Controls.Add(this.lblCursor);
            this.Controls.Add(this.lblRange);
            this.Controls.Add(this.toolStrip);
            this.Name = "GraphForm";
            this.Text = "グラフ";
            this.Load += new System.EventHandler(this.GraphForm_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
