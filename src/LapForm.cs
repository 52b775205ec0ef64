/*
 * Shows one ride's laps on the first tab and the tracks inside each lap on the second, with time,
 * distance, altitude, grade, power, heart rate, cadence and speed computed from the SamplingData
 * passed to the constructor. The Load handler fills both lists once and stores each row's LapInfo
 * or TrackInfo in its Tag, or null when the row has no samples. Clicking certain column headers
 * flips a display-mode field and rewrites only those cells in place. A right-click on a selected
 * row opens a shared context menu; its items pass this form to the MDI parent MainForm, which
 * reads the selected sample range back through SelectedStartIndex and SelectedEndIndex.
 */
using System;
using System.Windows.Forms;

namespace MorePower
{
    public partial class LapForm : Form, IGraphView, IDataRange
    {
        /// <summary>
        /// Rider whose name goes into the window title; exposed through the User property for forms
        /// opened from the context menu.
        /// </summary>
        private User user;
        /// <summary>
        /// Ride whose arrays (Altitude, Watt, Time, Dist) and range helpers supply every figure
        /// shown; all Start and End values index into these arrays.
        /// </summary>
        private SamplingData data;

        /// <summary>
        /// False shows each lap's net altitude change (end minus start); true shows the value from
        /// GetTotalAltitude. Toggled by clicking the lap altitude header.
        /// </summary>
        private bool lapTotalAltitude;
        /// <summary>
        /// Same switch as lapTotalAltitude, but for the track list; the two lists toggle
        /// independently.
        /// </summary>
        private bool trackTotalAltitude;

        /// <summary>
        /// Power unit used by the lap power columns; advanced by header clicks and read only by
        /// SetLapPower. The track list always shows plain watts.
        /// </summary>
        private PowerDataType powerType;

        public LapForm(User user, SamplingData data)
        {
            // Must run first so the list views and headers exist; rows are added later in
            // LapForm_Load, not here.
            InitializeComponent();

            this.user = user;

            this.data = data;
        }

        public User User
        {
            get { return user; }
        }

        public SamplingData Data
        {
            get { return data; }
        }

        /// <summary>
        /// Sample index where the selected row starts, or -1 when nothing is selected. Only one of
        /// SelectedLap and SelectedTrack can be non-null, because each requires its own tab to be
        /// active. A selected row with no samples also gives -1, because its Tag is null.
        /// </summary>
        public int SelectedStartIndex
        {
            get
            {
                int start = -1;
                if (SelectedLap != null)
                {
                    start = SelectedLap.Start;
                }
                else if (SelectedTrack != null)
                {
                    start = SelectedTrack.Start;
                }
                return start;
            }
        }

        /// <summary>
        /// Counterpart of SelectedStartIndex, with the same rules for which row is used and when -1
        /// is returned.
        /// </summary>
        public int SelectedEndIndex
        {
            get
            {
                int end = -1;
                if (SelectedLap != null)
                {
                    end = SelectedLap.End;
                }
                else if (SelectedTrack != null)
                {
                    end = SelectedTrack.End;
                }
                return end;
            }
        }

        /// <summary>
        /// Returns null unless the lap tab (index 0) is active and a row is selected. MultiSelect
        /// is off, so SelectedItems[0] is the only selection. The cast yields null for rows whose
        /// Tag was left null.
        /// </summary>
        private LapInfo SelectedLap
        {
            get
            {
                if (tabControl.SelectedIndex != 0)
                {
                    return null;
                }
                if (lvLap.SelectedItems.Count == 0)
                {
                    return null;
                }
                return (LapInfo)lvLap.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// Same as SelectedLap, but for the track tab (index 1) and its TrackInfo tags.
        /// </summary>
        private TrackInfo SelectedTrack
        {
            get
            {
                if (tabControl.SelectedIndex != 1)
                {
                    return null;
                }
                if (lvTrack.SelectedItems.Count == 0)
                {
                    return null;
                }
                return (TrackInfo)lvTrack.SelectedItems[0].Tag;
            }
        }

        private void LapForm_Load(object sender, EventArgs e)
        {
            // The window title gets the rider name, ride date and ride name appended to the
            // designer text.
            this.Text += " - " + user.Name + " - " + SamplingData.FormatDate(data.Date) + " " + data.Name;

            // The header is set before any rows are added so it matches whichever altitude mode
            // the first cell uses.
            if (lapTotalAltitude)
            {
                columnHeaderLapAltitude.Text = "標高 (獲得)";
            }
            else
            {
                columnHeaderLapAltitude.Text = "標高 (標高差)";
            }

            if (trackTotalAltitude)
            {
                columnHeaderTrackAltitude.Text = "標高 (獲得)";
            }
            else
            {
                columnHeaderTrackAltitude.Text = "標高 (標高差)";
            }

            // Adds one lap row per lap, in lap order, followed by that lap's track rows.
            // SetLapAltitude and SetTrackAltitude depend on this order to find rows by position.
            for (int i = 0; i < data.NumLaps; i++)
            {
                LapInfo lap;
                TrackInfo track;
                int j, max;
                ListViewItem lvi;
                string s;

                lap = data.GetLapInfo(i);

                s = String.Format("{0}", i + 1);
                lvi = lvLap.Items.Add(s);

                s = SamplingData.FormatTime(lap.Date);
                lvi.SubItems.Add(s);

                s = SamplingData.FormatTime(lap.TotalTime);
                lvi.SubItems.Add(s);

                s = String.Format("{0:f1}km", lap.TotalDistance);
                lvi.SubItems.Add(s);

                // Laps with no samples get placeholders. Their Tag stays null, so selection, the
                // power refresh and the altitude refresh all skip them.
                if (lap.NumData > 0)
                {
                    double grade, total;

                    grade = 0;
                    // Grade is the altitude change over the distance converted from km to m, as a
                    // percent. For example, 100 m to 130 m over 1.5 km gives 30 / 1500 * 100 =
                    // 2.0%. A zero distance leaves the grade at 0 instead of dividing by zero.
                    if (lap.TotalDistance > 0)
                    {
                        grade = (data.Altitude[lap.End] - data.Altitude[lap.Start]) / (lap.TotalDistance * 1000) * 100;
                    }

                    if (lapTotalAltitude)
                    {
                        total = data.GetTotalAltitude(lap.Start, lap.End);

                        s = String.Format("{0:f1} - {1:f1}m ({2:f1}m)",
                            data.Altitude[lap.Start], data.Altitude[lap.End], total);
                    }
                    else
                    {
                        total = data.Altitude[lap.End] - data.Altitude[lap.Start];

                        // The three-section format puts a plus sign on a rise, a minus sign on a
                        // drop and no sign on zero, so a 30 m climb reads "+30.0m".
                        s = String.Format("{0:f1} - {1:f1}m ({2:+0.0;-0.0;0.0}m)",
                            data.Altitude[lap.Start], data.Altitude[lap.End], total);
                    }
                    lvi.SubItems.Add(s);

                    s = String.Format("{0:f1}%", grade);
                    lvi.SubItems.Add(s);

                    total = data.GetAvgWatt(lap.Start, lap.End, true);
                    s = String.Format("{0:f1}W", total);
                    lvi.SubItems.Add(s);

                    total = data.GetNormalizedPower(lap.Start, lap.End);
                    s = String.Format("{0:f1}W", total);
                    lvi.SubItems.Add(s);

                    // GetMaxWattIndex returns a sample index, not a wattage; the peak power is
                    // read from Watt at that index. The "d" format means Watt holds integers.
                    max = data.GetMaxWattIndex(lap.Start, lap.End);
                    s = String.Format("{0:d}W", data.Watt[max]);
                    lvi.SubItems.Add(s);

                    total = data.GetAvgHr(lap.Start, lap.End, true);
                    s = String.Format("{0:f1}", total);
                    lvi.SubItems.Add(s);

                    total = data.GetAvgCadence(lap.Start, lap.End, true);
                    s = String.Format("{0:f1}", total);
                    lvi.SubItems.Add(s);

                    total = data.GetAvgSpeed(lap.Start, lap.End, true);
                    s = String.Format("{0:f1}km/h", total);
                    lvi.SubItems.Add(s);

                    // The Tag lets later code map the row back to its sample range without
                    // recomputing.
                    lvi.Tag = lap;
                }
                else
                {
                    s = "-----";
                    lvi.SubItems.Add(s);
                    lvi.SubItems.Add(s);
                    lvi.SubItems.Add(s);
                    lvi.SubItems.Add(s);
                    lvi.SubItems.Add(s);
                    lvi.Tag = null;
                }

                // Every track gets a row, even one with no samples, and the first column repeats
                // the lap number so each track shows which lap it belongs to.
                for (j = 0; j < lap.NumTracks; j++)
                {
                    track = lap.GetTrackInfo(j);

                    s = String.Format("{0}", i + 1);
                    lvi = lvTrack.Items.Add(s);

                    if (track.NumData > 0)
                    {
                        // The time cell shows the clock time at the first and last sample plus the
                        // elapsed time between them.
                        s = SamplingData.FormatTime(data.Time[track.Start]) + " - "
                            + SamplingData.FormatTime(data.Time[track.End]) + " ("
                            + SamplingData.FormatTime(data.Time[track.End] - data.Time[track.Start]) + ")";
                        lvi.SubItems.Add(s);

                        s = String.Format("{0:f1}", data.Dist[track.Start]) + " - "
                            + String.Format("{0:f1}km", data.Dist[track.End]) + " ("
                            + String.Format("{0:f1}km", (data.Dist[track.End] - data.Dist[track.Start])) + ")";
                        lvi.SubItems.Add(s);

                        double grade, total;

                        // The grade variable holds the track distance first; only a positive
                        // distance is turned into a percent, so a zero-length track shows 0.0%.
                        grade = data.Dist[track.End] - data.Dist[track.Start];
                        if (grade > 0)
                        {
                            grade = (data.Altitude[track.End] - data.Altitude[track.Start]) / (grade * 1000) * 100;
                        }

                        if (trackTotalAltitude)
                        {
                            total = data.GetTotalAltitude(track.Start, track.End);

                            s = String.Format("{0:f1} - {1:f1}m ({2:f1}m)",
                                data.Altitude[track.Start], data.Altitude[track.End], total);
                        }
                        else
                        {
                            total = data.Altitude[track.End] - data.Altitude[track.Start];

                            s = String.Format("{0:f1} - {1:f1}m ({2:+0.0;-0.0;0.0}m)",
                                data.Altitude[track.Start], data.Altitude[track.End], total);
                        }
                        lvi.SubItems.Add(s);

                        s = String.Format("{0:f1}%", grade);
                        lvi.SubItems.Add(s);

                        total = data.GetAvgWatt(track.Start, track.End, true);
                        s = String.Format("{0:f1}W", total);
                        lvi.SubItems.Add(s);

                        total = data.GetAvgHr(track.Start, track.End, true);
                        s = String.Format("{0:f1}", total);
                        lvi.SubItems.Add(s);

                        total = data.GetAvgCadence(track.Start, track.End, true);
                        s = String.Format("{0:f1}", total);
                        lvi.SubItems.Add(s);

                        total = data.GetAvgSpeed(track.Start, track.End, true);
                        s = String.Format("{0:f1}km/h", total);
                        lvi.SubItems.Add(s);

                        lvi.Tag = track;
                    }
                    else
                    {
                        // Seven placeholders fill every track column after the lap number, and the
                        // null Tag makes SetTrackAltitude and selection skip the row.
                        s = "-----";
                        lvi.SubItems.Add(s);
                        lvi.SubItems.Add(s);
                        lvi.SubItems.Add(s);
                        lvi.SubItems.Add(s);
                        lvi.SubItems.Add(s);
                        lvi.SubItems.Add(s);
                        lvi.SubItems.Add(s);
                        lvi.Tag = null;
                    }
                }
            }
        }

        /// <summary>
        /// The context menu is not attached to the list, so it is shown by hand. It opens only on a
        /// right-button release while a row is selected, at the click point converted to screen
        /// coordinates.
        /// </summary>
        private void lvLap_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            if (lvLap.SelectedItems.Count == 0)
            {
                return;
            }

            contextMenuStrip.Show(lvLap.PointToScreen(e.Location));
        }

        /// <summary>
        /// Same behaviour as lvLap_MouseUp, for the track list.
        /// </summary>
        private void lvTrack_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            if (lvTrack.SelectedItems.Count == 0)
            {
                return;
            }

            contextMenuStrip.Show(lvTrack.PointToScreen(e.Location));
        }

        /// <summary>
        /// Each menu handler passes this form to MainForm, which reads User, Data and the selected
        /// range through the interfaces. The cast requires this form to be an MDI child of
        /// MainForm; otherwise the call fails.
        /// </summary>
        private void menuItemSelectedDist_Click(object sender, EventArgs e)
        {
            ((MainForm)this.MdiParent).ShowSelectedDistributionForm(this);
        }

        private void menuItemSelectedHrDist_Click(object sender, EventArgs e)
        {
            ((MainForm)this.MdiParent).ShowSelectedHrDistForm(this);
        }

        private void menuItemSelectedCadenceDist_Click(object sender, EventArgs e)
        {
            ((MainForm)this.MdiParent).ShowSelectedCadenceDistForm(this);
        }

        private void menuItemSelectedMMPC_Click(object sender, EventArgs e)
        {
            ((MainForm)this.MdiParent).ShowSelectedMMPCForm(this);
        }

        private void menuItemSelectedCorrelation_Click(object sender, EventArgs e)
        {
            ((MainForm)this.MdiParent).ShowSelectedCorrelationForm(this);
        }

        private void menuItemSelectedQA_Click(object sender, EventArgs e)
        {
            ((MainForm)this.MdiParent).ShowSelectedQAForm(this);
        }

        private void menuItemSelectGraphRange_Click(object sender, EventArgs e)
        {
            ((MainForm)this.MdiParent).SelectGraphRange(this);
        }

        /// <summary>
        /// Compares the clicked column index with each header's DisplayIndex. This matches only
        /// while the display order equals the order the designer added the columns in. A click on
        /// any of the three power headers cycles all three together.
        /// </summary>
        private void lvLap_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == columnHeaderLapAltitude.DisplayIndex)
            {
                lapTotalAltitude = !lapTotalAltitude;
                SetLapAltitude();
            }
            else if (e.Column == columnHeaderAvgPower.DisplayIndex ||
                e.Column == columnHeaderNp.DisplayIndex ||
                e.Column == columnHeaderMaxPower.DisplayIndex)
            {
                // Advances Power, then PowerPerWeight, then PowerPerFtp, and wraps back to Power.
                // This assumes the three enum values are consecutive in that order.
                powerType++;
                if (powerType > PowerDataType.PowerPerFtp)
                {
                    powerType = PowerDataType.Power;
                }

                SetLapPower();
            }
        }

        /// <summary>
        /// Rewrites only the lap altitude cells after the mode flips; the other columns stay
        /// untouched.
        /// </summary>
        private void SetLapAltitude()
        {
            if (lapTotalAltitude)
            {
                columnHeaderLapAltitude.Text = "標高 (獲得)";
            }
            else
            {
                columnHeaderLapAltitude.Text = "標高 (標高差)";
            }

            // Item i is taken to be lap i, which holds because Load added exactly one lap row per
            // lap in this order. Laps without samples keep their placeholder.
            for (int i = 0; i < data.NumLaps; i++)
            {
                LapInfo lap = data.GetLapInfo(i);
                if (lap.NumData <= 0)
                {
                    continue;
                }

                double total;
                string s;

                if (lapTotalAltitude)
                {
                    total = data.GetTotalAltitude(lap.Start, lap.End);

                    s = String.Format("{0:f1} - {1:f1}m ({2:f1}m)",
                        data.Altitude[lap.Start], data.Altitude[lap.End], total);
                }
                else
                {
                    total = data.Altitude[lap.End] - data.Altitude[lap.Start];

                    s = String.Format("{0:f1} - {1:f1}m ({2:+0.0;-0.0;0.0}m)",
                        data.Altitude[lap.Start], data.Altitude[lap.End], total);
                }

                lvLap.Items[i].SubItems[columnHeaderLapAltitude.DisplayIndex].Text = s;
            }
        }

        /// <summary>
        /// Only the altitude header reacts; the track list has no power toggle.
        /// </summary>
        private void lvTrack_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == columnHeaderTrackAltitude.DisplayIndex)
            {
                trackTotalAltitude = !trackTotalAltitude;
                SetTrackAltitude();
            }
        }

        /// <summary>
        /// Rewrites the track altitude cells after trackTotalAltitude flips.
        /// </summary>
        private void SetTrackAltitude()
        {
            if (trackTotalAltitude)
            {
                columnHeaderTrackAltitude.Text = "標高 (獲得)";
            }
            else
            {
                columnHeaderTrackAltitude.Text = "標高 (標高差)";
            }

            int i, j;
            // Running row position in lvTrack. Load added a row for every track, empty or not, so
            // the position must advance for skipped tracks too.
            int index = 0;
            for (i = 0; i < data.NumLaps; i++)
            {
                LapInfo lap = data.GetLapInfo(i);

                for (j = 0; j < lap.NumTracks; j++)
                {
                    TrackInfo track = lap.GetTrackInfo(j);
                    if (track.NumData > 0)
                    {
                        double total;
                        string s;

                        if (trackTotalAltitude)
                        {
                            total = data.GetTotalAltitude(track.Start, track.End);

                            s = String.Format("{0:f1} - {1:f1}m ({2:f1}m)",
                                data.Altitude[track.Start], data.Altitude[track.End], total);
                        }
                        else
                        {
                            total = data.Altitude[track.End] - data.Altitude[track.Start];

                            s = String.Format("{0:f1} - {1:f1}m ({2:+0.0;-0.0;0.0}m)",
                                data.Altitude[track.Start], data.Altitude[track.End], total);
                        }

                        lvTrack.Items[index].SubItems[columnHeaderTrackAltitude.DisplayIndex].Text = s;
                    }

                    // Incremented outside the NumData check so empty tracks still use up their row
                    // position.
                    index++;
                }
            }
        }

        /// <summary>
        /// Updates the three power headers and then recomputes those cells for every lap row in the
        /// unit chosen by powerType.
        /// </summary>
        private void SetLapPower()
        {
            switch (powerType)
            {
                case PowerDataType.Power:
                    columnHeaderAvgPower.Text = "平均W";
                    columnHeaderNp.Text = "NP";
                    columnHeaderMaxPower.Text = "最大W";
                    break;
                case PowerDataType.PowerPerWeight:
                    columnHeaderAvgPower.Text = "平均W/kg";
                    columnHeaderNp.Text = "NP/kg";
                    columnHeaderMaxPower.Text = "最大W/kg";
                    break;
                case PowerDataType.PowerPerFtp:
                    columnHeaderAvgPower.Text = "平均W(FTP%)";
                    columnHeaderNp.Text = "NP(FTP%)";
                    columnHeaderMaxPower.Text = "最大W(FTP%)";
                    break;
            }

            foreach (ListViewItem lvItem in lvLap.Items)
            {
                // Rows with a null Tag belong to laps without samples and keep their placeholder
                // text.
                if (lvItem.Tag == null)
                {
                    continue;
                }

                LapInfo lap = (LapInfo)lvItem.Tag;
                switch (powerType)
                {
                    case PowerDataType.Power:
                        {
                            double avg;
                            int max;
                            string s;

                            avg = data.GetAvgWatt(lap.Start, lap.End, true);
                            s = String.Format("{0:f1}W", avg);
                            lvItem.SubItems[columnHeaderAvgPower.DisplayIndex].Text = s;

                            avg = data.GetNormalizedPower(lap.Start, lap.End);
                            s = String.Format("{0:f1}W", avg);
                            lvItem.SubItems[columnHeaderNp.DisplayIndex].Text = s;

                            max = data.GetMaxWattIndex(lap.Start, lap.End);
                            s = String.Format("{0:d}W", data.Watt[max]);
                            lvItem.SubItems[columnHeaderMaxPower.DisplayIndex].Text = s;
                        }
                        break;
                    case PowerDataType.PowerPerWeight:
                        // Per-weight values divide watts by data.Weight and show two decimals; for
                        // example, 250 W at 70 kg gives 3.57. A weight of zero or less shows
                        // "-.--" instead of dividing by zero.
                        if (data.Weight > 0.0)
                        {
                            double avg;
                            int max;
                            string s;

                            avg = data.GetAvgWatt(lap.Start, lap.End, true);
                            avg /= data.Weight;
                            s = String.Format("{0:f2}", avg);
                            lvItem.SubItems[columnHeaderAvgPower.DisplayIndex].Text = s;

                            avg = data.GetNormalizedPower(lap.Start, lap.End);
                            avg /= data.Weight;
                            s = String.Format("{0:f2}", avg);
                            lvItem.SubItems[columnHeaderNp.DisplayIndex].Text = s;

                            max = data.GetMaxWattIndex(lap.Start, lap.End);
                            avg = data.Watt[max] / data.Weight;
                            s = String.Format("{0:f2}", avg);
                            lvItem.SubItems[columnHeaderMaxPower.DisplayIndex].Text = s;
                        }
                        else
                        {
                            lvItem.SubItems[columnHeaderAvgPower.DisplayIndex].Text = "-.--";
                            lvItem.SubItems[columnHeaderNp.DisplayIndex].Text = "-.--";
                            lvItem.SubItems[columnHeaderMaxPower.DisplayIndex].Text = "-.--";
                        }
                        break;
                    case PowerDataType.PowerPerFtp:
                        // Per-FTP values give watts as a percent of data.Ftp; for example, 250 W
                        // with an FTP of 280 gives 250 * 100 / 280 = 89.3%. Multiplying by 100.0
                        // first keeps the division in floating point. An FTP of zero or less shows
                        // "--.-%" instead.
                        if (data.Ftp > 0)
                        {
                            double avg;
                            int max;
                            string s;

                            avg = data.GetAvgWatt(lap.Start, lap.End, true);
                            avg = avg * 100.0 / data.Ftp;
                            s = String.Format("{0:f1}%", avg);
                            lvItem.SubItems[columnHeaderAvgPower.DisplayIndex].Text = s;

                            avg = data.GetNormalizedPower(lap.Start, lap.End);
                            avg = avg * 100.0 / data.Ftp;
                            s = String.Format("{0:f1}%", avg);
                            lvItem.SubItems[columnHeaderNp.DisplayIndex].Text = s;

                            max = data.GetMaxWattIndex(lap.Start, lap.End);
                            avg = data.Watt[max] * 100.0 / data.Ftp;
                            s = String.Format("{0:f1}%", avg);
                            lvItem.SubItems[columnHeaderMaxPower.DisplayIndex].Text = s;
                        }
                        else
                        {
                            lvItem.SubItems[columnHeaderAvgPower.DisplayIndex].Text = "--.-%";
                            lvItem.SubItems[columnHeaderNp.DisplayIndex].Text = "--.-%";
                            lvItem.SubItems[columnHeaderMaxPower.DisplayIndex].Text = "--.-%";
                        }
                        break;
                }
            }
        }
    }
}
