/*
 * Builds the information windows from rides loaded through TestEnv and from users made in the
 * test, shows each one modeless, and compares the texts of its list rows with fixed values. Rows
 * turns a list into one string array per row, first column first, so a test can index a column or
 * key rows by their label. UserWithRides gives three rides in two months and feeds both
 * TrainingInfoForm tests, monthly and weekly.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MorePower.Tests
{
    /// <summary>
    /// The information windows: ride details, power levels, power profile and training totals.
    /// Each is shown modeless and its list read back.
    /// </summary>
    public class InfoWindowsTests
    {
        /// <summary>
        /// SubItems[0] is the item's own text, so each array starts with the first column.
        /// </summary>
        static string[][] Rows(Form form, string list)
        {
            return TestEnv.Field<ListView>(form, list).Items.Cast<ListViewItem>()
                .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray())
                .ToArray();
        }

        [Fact]
        public void DataDetailsForm_ShowsWholeRideValuesAndDashesForMissingChannels()
        {
            SamplingData ride = TestEnv.Load("ride.fit", "FIT");
            // ride.fit has no balance or temperature; give it some (48 is the right leg's share).
            for (int i = 0; i < ride.NumPoints; i++)
            {
                // A right-leg share of 48 on every point shows as "L 52.0% / R 48.0%".
                ride.Balance[i] = 48;
                ride.Temperature[i] = 20;
            }
            // One point at 25 raises the maximum to 25 and the average to 20 + 5/70 ≈ 20.07, shown
            // as 20.1℃.
            ride.Temperature[5] = 25;

            using (var form = new DataDetailsForm(new User("詳細"), ride))
            {
                form.Show();
                // Rows are keyed by their label; ToDictionary would throw if two rows shared one.
                var rows = Rows(form, "lvDetails").ToDictionary(r => r[0], r => r[1]);

                Assert.Equal("データ詳細 - 詳細 - 2026/10/11 (日) ", form.Text);
                Assert.Equal("Garmin FIT", rows["ファイル形式"]);
                Assert.Equal("Edge 500", rows["Creator"]);
                Assert.Equal("70", rows["データ点数"]);
                // the second lap's track starts after a 1 s pause, which riding time leaves out
                Assert.Equal("00:01:09", rows["経過時間"]);
                Assert.Equal("00:01:08", rows["走行時間"]);
                Assert.Equal("0.67km", rows["距離"]);
                Assert.Equal("206.5W", rows["平均パワー"]);
                Assert.Equal("422W", rows["最大パワー"]);
                Assert.Equal("149bpm", rows["最大心拍数"]);
                Assert.Equal("93rpm", rows["最大ケイデンス"]);
                Assert.Equal("45.3km/h", rows["最大速度"]);
                // A channel the ride lacks, such as torque, shows as dashes.
                Assert.Equal("-----", rows["平均トルク"]);
                Assert.Equal("-----", rows["ファイルサイズ"]);
                Assert.Equal("L 52.0% / R 48.0%", rows["左右バランス"]);
                Assert.Equal("20.1℃", rows["平均温度"]);
                Assert.Equal("25℃", rows["最高温度"]);
            }
        }

        [Fact]
        public void PowerLevelForm_ShowsLevelRangesAndFollowsNewFtp()
        {
            using (var form = new PowerLevelForm(250))
            {
                form.Show();
                string[] ranges = Rows(form, "lvLevel").Select(r => r[2]).ToArray();
                // The bounds follow FTP: 55% of 250 is 137.5, shown as 138, and the last row is
                // 88% to 94% of FTP, 220 to 235.
                Assert.Equal(new[] { "0 - 138W", "139 - 188W", "189 - 225W", "226 - 263W", "264 - 300W",
                    "301 - 375W", "376W - ", "220 - 235W" }, ranges);

                // MainForm reuses an open window by setting Ftp.
                form.Ftp = 200;
                Assert.Equal("FTP: 200W", TestEnv.Field<Label>(form, "lblFtp").Text);
                // Only rows 0 and 7 are checked: at 200 W, 55% gives 110 and 88% to 94% gives 176
                // to 188.
                Assert.Equal(new[] { "0 - 110W", "176 - 188W" }, Rows(form, "lvLevel").Select(r => r[2]).Where((s, i) => i == 0 || i == 7));
            }
        }

        [Fact]
        public void PowerProfileForm_ShowsRatioAndWattsOrDashes()
        {
            User user = new User("プロファイル");
            // The watts column is ratio × weight: 15.00 × 60 gives 900.0 W, and 4.00 × 60 gives
            // 240.0 W.
            user.Weight = 60;
            user.SetPowerProfile(new PowerProfile(5) { Ratio = 15.0 });
            user.SetPowerProfile(new PowerProfile(3600) { Ratio = 4.0 });

            // Only the 5-second and FT profiles are set, so the 1-minute and 5-minute rows show
            // dashes.
            using (var form = new PowerProfileForm(user))
            {
                form.Show();
                Assert.Equal("パワープロファイル - プロファイル", form.Text);
                Assert.Equal(new[] {
                    new[] { "5秒", "15.00W/kg", "900.0W" },
                    new[] { "1分", "-----", "-----" },
                    new[] { "5分", "-----", "-----" },
                    new[] { "FT", "4.00W/kg", "240.0W" } }, Rows(form, "lvProfile"));
            }
        }

        /// <summary>
        /// tcx (2026/10/04, 40 s, 0.38 km, 8.262 kJ), fit (10/11, 70 s, 0.67 km, 14.456 kJ) and csv
        /// moved to Monday 11/02 (74.34 s, 0.57 km, 15.351 kJ).
        /// </summary>
        static User UserWithRides()
        {
            User user = new User("集計");
            SamplingData tcx = TestEnv.Load("ride.tcx", "TCX");
            SamplingData fit = TestEnv.Load("ride.fit", "FIT");
            SamplingData csv = TestEnv.Load("ride.csv", "PT");
            // Weight is set on two rides and fat on one; the monthly row averages only the rides
            // that have a value.
            tcx.Weight = 60;
            fit.Weight = 62;
            fit.Fat = 15;
            // Moving the CSV ride puts it in a later month and week than the other two.
            csv.Date = new DateTime(2026, 11, 2, 7, 0, 0);
            user.AddData(tcx);
            user.AddData(fit);
            user.AddData(csv);
            return user;
        }

        [Fact]
        public void TrainingInfoForm_Monthly_TotalsTwoMonthsInLoad()
        {
            using (var form = new TrainingInfoForm(UserWithRides(), true))
            {
                form.Show();
                Assert.Equal("トレーニング情報 - 集計", form.Text);
                // weight and fat are averaged over the rides that have them; watts are kJ over time
                Assert.Equal(new[] {
                    new[] { "2026/10", "2", "00:01:50", "1.1km", "22.7", "3.7", "206.5W", "61.0kg", "15.0%" },
                    new[] { "2026/11", "1", "00:01:14", "0.6km", "15.4", "2.7", "206.5W", "", "" } },
                    Rows(form, "lvTotal"));

                ScatterChart chart = TestEnv.Field<ScatterChart>(form, "scatterChart");
                // The time series is in seconds per month, 110 and 74.34, rounded to two places
                // for the comparison.
                Assert.Equal(new[] { 110.0, 74.34 }, chart.GetSeries("時間").Data.Select(d => Math.Round(d.Y, 2)));
                Assert.Equal(new[] { "26/10", "26/11" }, chart.GetSeries("時間").Data.Select(d => d.XLabel));
                Assert.False(chart.GetSeries("ワット").Visible);
                // The checkbox array is indexed by ScatterChartVertType, and checking the Watt box
                // shows the hidden watt series.
                TestEnv.Field<CheckBox[]>(form, "chkSeries")[(int)ScatterChartVertType.Watt].Checked = true;
                Assert.True(chart.GetSeries("ワット").Visible);
            }
        }

        [Fact]
        public void TrainingInfoForm_Weekly_ListsEmptyWeeksAndFollowsAddedRides()
        {
            User user = UserWithRides();
            using (var form = new TrainingInfoForm(user, false))
            {
                form.Show();
                Assert.Empty(Rows(form, "lvTotal"));   // weekly totals wait for 集計

                TestEnv.Field<Button>(form, "btnTotal").PerformClick();
                // weeks start on Sunday: 10/04, 10/11, 10/18 and 10/25 empty, 11/01 holds Monday 11/02
                Assert.Equal(new[] { "1", "1", "0", "0", "1" }, Rows(form, "lvTotal").Select(r => r[1]));
                Assert.StartsWith("2026/11/01", Rows(form, "lvTotal")[4][0]);

                // An empty ride added to the user in the third week raises that week's count to 1
                // without pressing 集計 again, so the open form follows rides added later.
                user.AddData(new SamplingData("", "TCX") { Date = new DateTime(2026, 10, 24, 18, 0, 0) });
                Assert.Equal(new[] { "1", "1", "1", "0", "1" }, Rows(form, "lvTotal").Select(r => r[1]));
            }
        }
    }
}
