/*
 * Tests the power, heart-rate and cadence distribution windows and the quadrant analysis window,
 * and then the two chart controls on their own. Each test opens a form on a ride and a sample
 * range, shows it, and reads ListView rows, label texts and the chart's private bin array.
 * Changing a unit combo, the zone check box or the cadence text recomputes the bins and tables in
 * place. Arrow-key selection is driven by calling the chart's protected OnKeyDown through
 * reflection.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MorePower;
using Xunit;

namespace MorePower.Tests
{
    /// <summary>
    /// Power, heart-rate and cadence distribution and quadrant analysis windows, opened on
    /// ride.tcx: 40 samples of 1 s, FTP 200, two laps of 20; power steps 0, ~90, ~140, ~170, ~185,
    /// ~200, ~230, ~280, ~350, ~420 W, four samples each.
    /// </summary>
    public class DistributionWindowsTests
    {
        private static T Get<T>(Control form, string name) where T : Control
        {
            // Searches nested controls too; indexing the result throws if no control has that
            // name.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static string[] Row(ListView lv, int row)
        {
            // SubItem 0 is the row's label, so skipping it leaves one cell per level, zone or
            // quadrant column.
            return lv.Items[row].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text).ToArray();
        }

        private static int[] Bins(Form form)
        {
            // Reads the private data field: the bin counts the chart draws.
            return (int[])TestEnv.Field<object>(Get<DistributionChart>(form, "distributionChart"), "data");
        }

        [Fact]
        public void PowerDistributionGivesLevelTimesBinsZonesAndSelectedBin()
        {
            SamplingData ride = TestEnv.Load("ride.tcx", "TCX");
            // 0 and -1 select the whole ride.
            using (DistributionForm form = new DistributionForm(new User("太郎"), ride, 0, -1))
            {
                form.Show();

                Assert.Equal("パワー分布 - 太郎 - " + SamplingData.FormatDate(ride.Date) + " " + ride.Name, form.Text);
                ListView lv = Get<ListView>(form, "lvLevel");
                // Row 0 holds shares and row 1 times, in seven level columns then sweet spot; 8 s
                // of the 40 s ride is 20.0%.
                Assert.Equal(new[] { "20.0%", "10.0%", "10.0%", "20.0%", "10.0%", "10.0%", "20.0%", "10.0%" }, Row(lv, 0));
                Assert.Equal(new[] { "00:00:08", "00:00:04", "00:00:04", "00:00:08", "00:00:04", "00:00:04", "00:00:08", "00:00:04" }, Row(lv, 1));

                // Default 5 W bins; the right arrow from bin 83 selects 420-424 W (420, 421, 422).
                DistributionChart chart = Get<DistributionChart>(form, "distributionChart");
                // 85 bins of 5 W cover 0 to 424 W.
                Assert.Equal(85, Bins(form).Length);
                // From bin 83, the Right key moves the selection to bin 84, which is 420–424 W.
                chart.SelectedIndex = 83;
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(chart, new object[] { new KeyEventArgs(Keys.Right) });
                // Three of the forty samples is 7.5%.
                Assert.Equal("420 - 424W  00:00:03 (7.5%)", Get<Label>(form, "lblSelected").Text);

                Get<ComboBox>(form, "cmbWattUnit").Text = "50";
                // With 50 W bins the 40 samples fill nine bins from 0 to 449 W.
                Assert.Equal(new[] { 4, 4, 4, 10, 6, 4, 2, 2, 4 }, Bins(form));
                // Changing the bin width clears the selection.
                Assert.Equal("", Get<Label>(form, "lblSelected").Text);

                // パワーレベル単位: one bar per level, in seconds.
                Get<CheckBox>(form, "chkZoneMode").Checked = true;
                // Zone mode has the seven level bars only, without the sweet-spot column.
                Assert.Equal(new[] { 8, 4, 4, 8, 4, 4, 8 }, Bins(form));
            }
        }

        [Theory]
        [InlineData(0, -1, "全データ", "00:00:00 - 00:00:39 (00:00:39)", "00:00:08")]
        [InlineData(-3, 500, "全データ", "00:00:00 - 00:00:39 (00:00:39)", "00:00:08")]
        [InlineData(20, 39, "ラップ2", "00:00:20 - 00:00:39 (00:00:19)", "00:00:00")]
        [InlineData(2, 9, "区間データ", "00:00:02 - 00:00:09 (00:00:07)", "00:00:06")]
        public void RangeIsClampedAndNamed(int start, int end, string type, string span, string l1Time)
        {
            SamplingData ride = TestEnv.Load("ride.tcx", "TCX");
            using (DistributionForm form = new DistributionForm(new User("a"), ride, start, end))
            {
                form.Show();

                // Row 0 names the range and gives its span, end minus start in seconds.
                ListView info = Get<ListView>(form, "lvInfo");
                // -3 and 500 are clamped to the whole ride; 20–39 matches lap 2 exactly, so it
                // takes the lap's name; any other range is a section.
                Assert.Equal(type, info.Items[0].Text);
                Assert.Equal(span, info.Items[0].SubItems[1].Text);
                // For 2–9, samples 2–3 at 0 W and 4–7 at ~90 W are level 1, six seconds in all.
                // Lap 2 has no level-1 samples.
                Assert.Equal(l1Time, Get<ListView>(form, "lvLevel").Items[1].SubItems[1].Text);
            }
        }

        [Fact]
        public void HrDistributionGivesZoneTimesAndSkipsMissingRate()
        {
            User user = new User("a");
            user.SetHrZone(new[] { 110, 120, 130, 140, 160 });
            SamplingData ride = TestEnv.Load("ride.tcx", "TCX");
            using (HrDistForm form = new HrDistForm(user, ride, 0, -1))
            {
                form.Show();

                Assert.StartsWith("心拍分布 - a - ", form.Text);
                ListView lv = Get<ListView>(form, "lvZone");
                // Shares of the 40 s: 15 s is 37.5% and 13 s is 32.5%; no sample reaches the fifth
                // zone.
                Assert.Equal(new[] { "20.0%", "37.5%", "32.5%", "10.0%", "0.0%" }, Row(lv, 0));
                Assert.Equal(new[] { "00:00:08", "00:00:15", "00:00:13", "00:00:04", "00:00:00" }, Row(lv, 1));
                int[] bins = Bins(form);
                // 135 bins from 0; bin 105 holds two samples. Every sample falls in some bin, so
                // the counts add to 40.
                Assert.Equal(135, bins.Length);
                Assert.Equal(2, bins[105]);
                Assert.Equal(40, bins.Sum());
            }

            // A rate of 0 is no reading: it is neither a bin nor zone time.
            ride.Hr[0] = ride.Hr[1] = 0;
            using (HrDistForm form = new HrDistForm(user, ride, 0, -1))
            {
                form.Show();

                Assert.Equal("00:00:06", Get<ListView>(form, "lvZone").Items[1].SubItems[1].Text);
                Assert.Equal(38, Bins(form).Sum());
            }
        }

        [Fact]
        public void CadenceDistributionGivesBinsAndSelectedBin()
        {
            SamplingData ride = TestEnv.Load("ride.tcx", "TCX");
            using (CadenceDistForm form = new CadenceDistForm(new User("a"), ride, 0, -1))
            {
                form.Show();

                Assert.StartsWith("ケイデンス分布 - a - ", form.Text);
                int[] bins = Bins(form);
                // 94 bins, 0 to 93 rpm; the four zero-cadence samples fill bin 0.
                Assert.Equal(94, bins.Length);
                Assert.Equal(4, bins[0]);     // coasting counts
                Assert.Equal(5, bins[80]);

                DistributionChart chart = Get<DistributionChart>(form, "distributionChart");
                // Right from 79 selects 80 rpm, where 5 of 40 samples are 12.5%.
                chart.SelectedIndex = 79;
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(chart, new object[] { new KeyEventArgs(Keys.Right) });
                Assert.Equal("80 - 80rpm  00:00:05 (12.5%)", Get<Label>(form, "lblSelected").Text);

                Get<ComboBox>(form, "cmbCadenceUnit").Text = "10";
                // With 10 rpm bins, the four coasting samples sit in the first bin and the other
                // 36 between 70 and 99 rpm.
                Assert.Equal(new[] { 4, 0, 0, 0, 0, 0, 0, 12, 20, 4 }, Bins(form));
            }
        }

        [Fact]
        public void QuadrantAnalysisGivesSharesOfPointsWithCadence()
        {
            // Crank 170 mm, FTP 200 W, 90 rpm: CPV 1.60 m/s, AEPF 125 N. Only the 420 W samples
            // reach 90 rpm; below it, power over cadence of at least 200/90 is high force.
            SamplingData ride = TestEnv.Load("ride.tcx", "TCX");
            using (QuadrantAnalysisForm form = new QuadrantAnalysisForm(new User("a"), ride, 0, -1))
            {
                form.Show();

                Assert.StartsWith("Quadrant Analysis - a - ", form.Text);
                ListView lv = Get<ListView>(form, "lvQuadrant");
                // 36 samples have cadence, since the four at zero are left out; 4, 20 and 12 of 36
                // are 11.1%, 55.6% and 33.3%.
                Assert.Equal(new[] { "11.1%", "55.6%", "33.3%", "0.0%" }, Row(lv, 0));
                Assert.Equal(new[] { "00:00:04", "00:00:20", "00:00:12", "00:00:00" }, Row(lv, 1));
                Assert.Equal(36, (int)TestEnv.Field<object>(Get<CorrelationChart>(form, "correlationChart"), "numData"));
                // CPV = 90 × 0.17 m × 2π / 60 ≈ 1.602 m/s; AEPF = 200 W / 1.602 ≈ 125 N.
                Assert.Equal("CPV 1.60m/s  AEPF 125N", Get<Label>(form, "lblLines").Text);

                // At 1 rpm the force line is 200 W over 0.018 m/s: every sample is quadrant IV.
                Get<TextBox>(form, "txtCadence").Text = "1";
                // btnCalc recomputes the lines and shares from the cadence text.
                Get<Button>(form, "btnCalc").PerformClick();
                Assert.Equal(new[] { "0.0%", "0.0%", "0.0%", "100.0%" }, Row(lv, 0));
            }

            // With no cadence anywhere nothing is plotted, and the shares show as ---.- rather
            // than a percentage of zero points.
            for (int i = 0; i < ride.NumPoints; i++)
            {
                ride.Cadence[i] = 0;
            }
            using (QuadrantAnalysisForm form = new QuadrantAnalysisForm(new User("a"), ride, 0, -1))
            {
                form.Show();

                Assert.Equal(0, (int)TestEnv.Field<object>(Get<CorrelationChart>(form, "correlationChart"), "numData"));
                Assert.Equal(new[] { "---.-", "---.-", "---.-", "---.-" }, Row(Get<ListView>(form, "lvQuadrant"), 0));
            }
        }

        [Fact]
        public void ChartsDrawOnlyTheGivenCountAndRedrawWhenEmptied()
        {
            using (Form form = new Form())
            {
                CorrelationChart correlation = new CorrelationChart { Dock = DockStyle.Fill };
                form.Controls.Add(correlation);
                form.Show();
                Bitmap bmp = new Bitmap(200, 150);
                // a buffer with an unused slot at its end
                correlation.SetData(new[] { new CorrelationChartData { X = 80, Y = 150 }, new CorrelationChartData { X = 95, Y = 300 }, null }, 2);
                // Drawing clears the redraw flag; new data sets it again, even when empty.
                correlation.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 150));
                Assert.False(TestEnv.Field<bool>(correlation, "redraw"));
                correlation.SetData(new CorrelationChartData[0], 0);
                Assert.True(TestEnv.Field<bool>(correlation, "redraw"));

                // no zones at all: an empty chart
                DistributionChart distribution = new DistributionChart();
                distribution.SetZoneData(new int[0], 0, new string[0]);
                // With no zones at all, the vertical maximum stays 0.
                Assert.Equal(0, (int)TestEnv.Field<object>(distribution, "vertMax"));
            }
        }
    }
}
