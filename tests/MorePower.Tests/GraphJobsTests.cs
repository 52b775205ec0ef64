using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MorePower.Tests
{
    /// <summary>
    /// The graph and the windows joined to it, followed from the main window on ride.tcx
    /// (40 samples, laps 0-19 and 20-39; GPS, power, HR, cadence) and ride.csv (no GPS).
    /// </summary>
    [Collection("Settings")]
    public class GraphJobsTests
    {
        static TimeSeriesChart Chart(GraphForm graph)
        {
            return TestEnv.Field<TimeSeriesChart>(graph, "chart");
        }

        /// <summary>The ride chosen in the data list, which the menus then act on.</summary>
        static DataForm ChooseInDataList(MainForm main, SamplingData ride)
        {
            DataForm list = TestEnv.Child<DataForm>(main);
            list.Activate();
            foreach (ListViewItem item in TestEnv.Field<ListView>(list, "lvData").Items)
            {
                item.Selected = item.Tag == ride;
            }
            Application.DoEvents();
            Assert.Same(ride, list.ActiveData);
            return list;
        }

        [Fact]
        public void GraphShowsTheRidesChannelsAndLaps()
        {
            MainForm main = TestEnv.StartWithRide("ride.tcx", out User user, out SamplingData ride);
            main.ShowGraphForm(user, ride);

            GraphForm graph = TestEnv.Child<GraphForm>(main);
            Assert.Same(graph, main.ActiveMdiChild);
            Assert.Equal("グラフ - 太郎 - " + SamplingData.FormatDate(ride.Date) + " ", graph.Text);
            TimeSeriesChart chart = Chart(graph);
            Assert.Equal(40, chart.NumPoints);
            Assert.Equal(2, chart.NumLaps);
            foreach (var type in new[] { TimeSeriesDataType.Watt, TimeSeriesDataType.Hr, TimeSeriesDataType.Cadence,
                TimeSeriesDataType.Speed, TimeSeriesDataType.Altitude })
            {
                Assert.NotNull(chart.GetSeriesData(type));
            }
            Assert.Null(chart.GetSeriesData(TimeSeriesDataType.Torq));
            Assert.Equal(ride.Hr.Select(v => (double)v), chart.GetSeriesData(TimeSeriesDataType.Hr).Data);
            // it opens with the whole ride as its range
            Assert.Equal(new[] { 0, 39 }, new[] { graph.SelectedStartIndex, graph.SelectedEndIndex });
            // the window menu lists it
            Assert.Contains(TestEnv.Field<ToolStripMenuItem>(main, "menuItemWindow").DropDownItems
                .Cast<ToolStripItem>(), i => i.Tag == graph);
            main.Dispose();
        }

        [Fact]
        public void GraphCursorReachesTheGearEstimationOfTheSameRide()
        {
            MainForm main = TestEnv.StartWithRide("ride.tcx", out User user, out SamplingData ride);
            main.ShowGraphForm(user, ride);
            GraphForm graph = TestEnv.Child<GraphForm>(main);

            // 表示 → ギア推定 on the graph's ride, answered through GearSpecForm's OK
            TestEnv.OnDialog<GearSpecForm>(dlg =>
            {
                TestEnv.Field<ComboBox>(dlg, "cmbCrank").SelectedItem = "50-34";
                TestEnv.Field<ComboBox>(dlg, "cmbCassette").SelectedItem = "SHIMANO 11S 11-25";
                TestEnv.Field<Button>(dlg, "btnOk").PerformClick();
            });
            TestEnv.Click(main, "menuItemViewGear");
            GearEstimationForm gear = TestEnv.Child<GearEstimationForm>(main);
            Assert.Same(ride, gear.Data);
            Assert.Equal("クランク: 50-34   スプロケット: SHIMANO 11S 11-25", TestEnv.Field<Label>(gear, "lblGear").Text);
            ListView rows = TestEnv.Field<ListView>(gear, "lvData");
            Assert.Equal(40, rows.Items.Count);
            Assert.Equal("50-34", MorePowerSetting.Instance.Option.Crank);

            // the cursor moved in the graph selects the same sample in the estimation list
            Chart(graph).SelectedIndex = 17;
            Assert.Equal(new[] { 17 }, rows.SelectedIndices.Cast<int>());
            Assert.StartsWith("カーソル: " + SamplingData.FormatTime(ride.Time[17]), TestEnv.Field<Label>(graph, "lblCursor").Text);
            // and a row chosen in the list moves the graph's cursor
            rows.Items[30].Selected = true;
            Assert.Equal(30, Chart(graph).SelectedIndex);
            main.Dispose();
        }

        [Fact]
        public void LapOrSegmentFromTheLapWindowSetsTheGraphsRange()
        {
            MainForm main = TestEnv.StartWithRide("ride.tcx", out User user, out SamplingData ride);
            ChooseInDataList(main, ride);
            TestEnv.Click(main, "menuItemViewLap");
            LapForm laps = TestEnv.Child<LapForm>(main);
            ListView lvLap = TestEnv.Field<ListView>(laps, "lvLap");
            Assert.Equal(2, lvLap.Items.Count);

            // ツール → グラフの区間に設定 with the second lap selected opens the graph on its range
            lvLap.Items[1].Selected = true;
            laps.Activate();
            TestEnv.Click(main, "menuItemToolSelectRange");
            GraphForm graph = TestEnv.Child<GraphForm>(main);
            Assert.Equal(new[] { 20, 39 }, new[] { graph.SelectedStartIndex, graph.SelectedEndIndex });

            // a segment chosen on the second tab goes to the graph already open
            TestEnv.Field<TabControl>(laps, "tabControl").SelectedIndex = 1;
            ListView lvTrack = TestEnv.Field<ListView>(laps, "lvTrack");
            lvTrack.Items[0].Selected = true;
            TrackInfo track = (TrackInfo)lvTrack.Items[0].Tag;
            main.SelectGraphRange(laps);
            Assert.Same(graph, TestEnv.Child<GraphForm>(main));
            Assert.Equal(new[] { track.Start, track.End }, new[] { graph.SelectedStartIndex, graph.SelectedEndIndex });
            main.Dispose();
        }

        /// <summary>A range chosen in the graph as a user does: cursor, then 始点 and 終点.</summary>
        static GraphForm GraphWithRange(MainForm main, User user, SamplingData ride, int start, int end)
        {
            main.ShowGraphForm(user, ride);
            GraphForm graph = TestEnv.Child<GraphForm>(main);
            Chart(graph).SelectedIndex = start;
            TestEnv.Field<ToolStripButton>(graph, "btnSelectStart").PerformClick();
            Chart(graph).SelectedIndex = end;
            TestEnv.Field<ToolStripButton>(graph, "btnSelectEnd").PerformClick();
            return graph;
        }

        [Fact]
        public void EachSelectedRangeCommandOpensItsWindowOnTheGraphsRange()
        {
            MainForm main = TestEnv.StartWithRide("ride.tcx", out User user, out SamplingData ride);
            GraphForm graph = GraphWithRange(main, user, ride, 5, 25);
            string range = string.Format("{0} - {1} ({2})", SamplingData.FormatTime(ride.Time[5]),
                SamplingData.FormatTime(ride.Time[25]), SamplingData.FormatTime(ride.Time[25] - ride.Time[5]));

            var commands = new (string, Type)[] {
                ("menuItemViewSelectedDist", typeof(DistributionForm)),
                ("menuItemViewSelectedHrDist", typeof(HrDistForm)),
                ("menuItemViewSelectedCadenceDist", typeof(CadenceDistForm)),
                ("menuItemViewSelectedMMPC", typeof(MMPCForm)),
                ("menuItemViewSelectedMMPC2", typeof(MMPCForm2)),
                ("menuItemViewSelectedQA", typeof(QuadrantAnalysisForm)),
                ("menuItemViewSelectedCorrelation", typeof(CorrelationForm)),
            };
            // the mean-maximal power window asks whether to update the power profile: answered No
            using (var boxes = new MessageBoxCloser())
            foreach (var (item, type) in commands)
            {
                graph.Activate();
                Application.DoEvents();
                TestEnv.Click(main, item);
                Form window = Assert.Single(main.MdiChildren, f => f.GetType() == type);
                Assert.Same(window, main.ActiveMdiChild);
                ListViewItem info = TestEnv.Field<ListView>(window, "lvInfo").Items[0];
                Assert.Equal(new[] { "区間データ", range }, new[] { info.Text, info.SubItems[1].Text });
            }
            main.Dispose();
        }

        [Fact]
        public void SelectedRangeCommandWithoutAValidRangeIsRefused()
        {
            // A graph always holds a range (the whole ride at first); the lap window holds one
            // only while a lap or segment is selected.
            MainForm main = TestEnv.StartWithRide("ride.tcx", out User user, out SamplingData ride);
            ChooseInDataList(main, ride);
            TestEnv.Click(main, "menuItemViewLap");
            Assert.Same(TestEnv.Child<LapForm>(main), main.ActiveMdiChild);
            using (var boxes = new MessageBoxCloser())
            {
                TestEnv.Click(main, "menuItemViewSelectedDist");
                Assert.Equal(new[] { "有効なデータ範囲が選択されていません" }, boxes.Texts);
            }
            Assert.Empty(main.MdiChildren.OfType<DistributionForm>());
            main.Dispose();
        }

        [Fact]
        public void GearRatioTableShowsRatiosAndHighlightsTheChosenGears()
        {
            MainForm main = TestEnv.StartWithRide("ride.tcx", out User user, out SamplingData ride);
            main.ShowGraphForm(user, ride);
            TestEnv.Click(main, "menuItemToolGearRatio");
            GearRatioForm table = TestEnv.Child<GearRatioForm>(main);
            ListView lv = TestEnv.Field<ListView>(table, "lvRatio");
            // rows 11-36 teeth, columns 56 … 34: 25 teeth is row 14, 50 the 6th chainring
            Assert.Equal(26, lv.Items.Count);
            Assert.Equal(new[] { "25", "2.00" }, new[] { lv.Items[14].Text, lv.Items[14].SubItems[6].Text });
            // 50-34 on a 12-23: 50×23 is highlighted, 50×25 and 53×23 are not
            Assert.Equal(System.Drawing.Color.Cyan, lv.Items[12].SubItems[6].BackColor);
            Assert.Equal(System.Drawing.Color.White, lv.Items[14].SubItems[6].BackColor);
            Assert.Equal(System.Drawing.Color.White, lv.Items[12].SubItems[4].BackColor);

            // speed at 90 rpm on 2096 mm: 50/25 gives 22.6 km/h
            TestEnv.Field<ComboBox>(table, "cmbMode").SelectedIndex = 1;
            Assert.Equal("22.6", lv.Items[14].SubItems[6].Text);

            // a second command, from the graph, raises the same window and the menus follow it
            TestEnv.Child<GraphForm>(main).Activate();
            Assert.True(TestEnv.Field<ToolStripMenuItem>(main, "menuItemToolSelectRange").Enabled);
            TestEnv.Click(main, "menuItemToolGearRatio");
            Assert.Same(table, TestEnv.Child<GearRatioForm>(main));
            Assert.Same(table, main.ActiveMdiChild);
            Assert.False(TestEnv.Field<ToolStripMenuItem>(main, "menuItemToolSelectRange").Enabled);
            main.Dispose();
        }

        [Fact]
        public void MapIsBuiltFromTheRidesPositions()
        {
            MainForm main = TestEnv.StartWithRide("ride.tcx", out User user, out SamplingData ride);
            ChooseInDataList(main, ride);
            TestEnv.Click(main, "menuItemViewGoogleMaps");
            GoogleMapsForm map = TestEnv.Child<GoogleMapsForm>(main);
            Assert.Equal("Google Maps - 太郎 - " + SamplingData.FormatDate(ride.Date) + " ", map.Text);

            // Mono's WebBrowser drops the page, so read what the page is built from: the track
            // line (start and end markers at its ends) and the bounds the map is fitted to.
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var line = (System.Collections.Generic.List<GpsPoint>)typeof(GoogleMapsForm).GetMethod("GetPolyPoint", flags)
                .Invoke(map, new object[] { 2000, 1, 3 });
            Assert.Equal(ride.Position, line);
            GpsPoint sw = new GpsPoint(), ne = new GpsPoint();
            GpsPoint centre = (GpsPoint)typeof(GoogleMapsForm).GetMethod("GetCenterPoint", flags).Invoke(map, new object[] { sw, ne });
            Assert.Equal(ride.Position.Min(p => p.Latitude), sw.Latitude);
            Assert.Equal(ride.Position.Max(p => p.Longitude), ne.Longitude);
            Assert.Equal((sw.Latitude + ne.Latitude) / 2, centre.Latitude);

            // with no page loaded the map leaves the graph's cursor alone
            main.ShowGraphForm(user, ride);
            Chart(TestEnv.Child<GraphForm>(main)).SelectedIndex = 3;
            Assert.False(TestEnv.Field<CheckBox>(map, "chkCursorSync").Enabled);
            main.Dispose();
        }

        [Fact]
        public void MapOfARideWithoutGpsIsRefused()
        {
            MainForm main = TestEnv.StartWithRide("ride.csv", out User user, out SamplingData ride);
            ChooseInDataList(main, ride);
            using (var boxes = new MessageBoxCloser())
            {
                TestEnv.Click(main, "menuItemViewGoogleMaps");
                Assert.Equal(new[] { "このデータにはGPS情報はありません" }, boxes.Texts);
            }
            Assert.Empty(main.MdiChildren.OfType<GoogleMapsForm>());
            main.Dispose();
        }
    }
}
