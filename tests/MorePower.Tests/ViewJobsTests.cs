/*
 * Tests each window of the 表示 menu by starting a main window through TestEnv (with the user 太郎
 * and, for most tests, one imported ride), clicking the menu item by its field name and checking
 * the child that appears. Opened is the shared check: it finds the child, compares its title with
 * the expected one and requires exactly one ウインドウ menu entry, tagged with that form, to carry the
 * same title. Ride views get their expected titles from RideTitle. The whole-ride row is read
 * through Info and compared with WholeRide. Each test disposes the main window at its end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MorePower.Tests
{
    /// <summary>
    /// The 表示 menu's windows, opened from the main window on rides imported through it. Every
    /// window must carry its full title by the end of Load, as the ウインドウ menu copies it then.
    /// </summary>
    [Collection("Settings")]
    public class ViewJobsTests
    {
        /// <summary>
        /// Anchored to today rather than a fixed date, so the imported ride always falls in the
        /// current month that the calendar and data list show.
        /// </summary>
        static readonly DateTime Day = DateTime.Today.AddHours(7);

        /// <summary>
        /// The one open child of type T, checked to have the title and its ウインドウ menu entry.
        /// </summary>
        static T Opened<T>(MainForm main, string title) where T : Form
        {
            T form = TestEnv.Child<T>(main);
            Assert.Equal(title, form.Text);
            ToolStripMenuItem window = TestEnv.Field<ToolStripMenuItem>(main, "menuItemWindow");
            // Matching on Tag ties the menu entry to this exact form instance, and Single fails if
            // the form was listed twice.
            ToolStripItem entry = Assert.Single(window.DropDownItems.Cast<ToolStripItem>(), i => i.Tag == form);
            Assert.Equal(title, entry.Text);
            return form;
        }

        static string RideTitle(string view, SamplingData ride)
        {
            // For example, the power distribution of a ride gives "パワー分布 - 太郎 - " followed by the
            // formatted ride date, a space and the ride's name.
            return view + " - 太郎 - " + SamplingData.FormatDate(ride.Date) + " " + ride.Name;
        }

        static ListView List(Form form, string name)
        {
            // Searches nested controls too; indexing [0] throws if no control has the name, which
            // fails the test.
            return (ListView)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void UserListShowsEveryUser()
        {
            MainForm main = TestEnv.StartWith("太郎");
            TestEnv.AddUser("花子");

            TestEnv.Click(main, "menuItemViewUser");
            UserForm form = Opened<UserForm>(main, "ユーザ一覧");
            // The order of the list is not asserted; sorting ordinally puts 太 (U+592A) before 花
            // (U+82B1), matching the expected array.
            Assert.Equal(new[] { "太郎", "花子" }, List(form, "lvUser").Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(n => n, StringComparer.Ordinal).ToArray());
            main.Dispose();
        }

        [Fact]
        public void DataListShowsTheUsersRides()
        {
            User user;
            SamplingData ride;
            MainForm main = TestEnv.StartWithRide("ride.tcx", out user, out ride, Day);
            // The import opens exactly one child window; closing it leaves the data list as the
            // window under test.
            Assert.Single(main.MdiChildren).Close();

            TestEnv.Click(main, "menuItemViewData");
            DataForm form = Opened<DataForm>(main, "データ一覧 - 太郎");
            Assert.Same(ride, form.ActiveData);
            Assert.Equal(SamplingData.FormatDateTime(Day), List(form, "lvData").Items[0].Text);
            SamplingData fit = TestEnv.Import(main, user, "ride.fit", false, Day.AddHours(1));
            // A second import, an hour later, must become the data list's active ride without
            // reopening the window.
            Assert.Same(fit, form.ActiveData);
            main.Dispose();
        }

        [Fact]
        public void CalendarShowsTheRideOnItsDay()
        {
            User user;
            SamplingData ride;
            MainForm main = TestEnv.StartWithRide("ride.tcx", out user, out ride, Day);

            TestEnv.Click(main, "menuItemViewCalendar");
            CalendarForm form = Opened<CalendarForm>(main, "カレンダー - 太郎");
            Assert.Same(ride, form.ActiveData);
            Assert.Equal(SamplingData.FormatDateTime(Day), List(form, "lvData").Items[0].Text);

            // a year past 9998 in the year box falls back to this year: the next month of this one
            TestEnv.Field<ToolStripComboBox>(form, "cmbYear").Text = "10000";
            TestEnv.Click(form, "btnNext");
            // If today is in December, the next month is in January, so the expected year is next
            // year rather than this one.
            Assert.Equal(DateTime.Today.AddMonths(1).Year.ToString(), TestEnv.Field<ToolStripComboBox>(form, "cmbYear").Text);

            // a closed calendar no longer follows the user's rides
            form.Close();
            Delegate handlers = TestEnv.Field<Delegate>(user, "UserDataChangedEvent");
            // Closing must unsubscribe the form; a leftover handler would keep the closed calendar
            // reacting to the user's data changes.
            Assert.DoesNotContain(handlers.GetInvocationList(), h => h.Target is CalendarForm);
            main.Dispose();
        }

        [Fact]
        public void PowerLevelsFollowTheActiveUsersFtpInOneWindow()
        {
            User user;
            MainForm main = TestEnv.Start(out user);
            user.Ftp = 250;

            TestEnv.Click(main, "menuItemViewPowerLevel");
            PowerLevelForm form = Opened<PowerLevelForm>(main, "パワーレベル");
            Assert.Equal("FTP: 250W", form.Controls.Find("lblFtp", true)[0].Text);
            // Row 0's third column is the first level's watt range, derived from the 250 W FTP.
            Assert.Equal("0 - 138W", List(form, "lvLevel").Items[0].SubItems[2].Text);

            user.Ftp = 300;
            TestEnv.Click(main, "menuItemViewPowerLevel");
            // A second click reuses the open window instead of adding one, and the window shows
            // the FTP changed in the meantime.
            Assert.Same(form, Opened<PowerLevelForm>(main, "パワーレベル"));
            Assert.Equal("FTP: 300W", form.Controls.Find("lblFtp", true)[0].Text);
            main.Dispose();
        }

        [Fact]
        public void PowerProfileShowsTheUsersRatiosAndWatts()
        {
            User user;
            MainForm main = TestEnv.Start(out user);
            PowerProfile pp = new PowerProfile(60);
            pp.Ratio = 5.5;
            user.SetPowerProfile(pp);

            TestEnv.Click(main, "menuItemViewPowerProfile");
            PowerProfileForm form = Opened<PowerProfileForm>(main, "パワープロファイル - 太郎");
            // Row 1 is the one-minute profile; row 0 holds the 5 s value, as the last mean maximal
            // power test shows.
            ListViewItem row = List(form, "lvProfile").Items[1];
            Assert.Equal(new[] { "1分", "5.50W/kg", "330.0W" }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
            main.Dispose();
        }

        static string[] Info(Form form)
        {
            ListViewItem row = List(form, "lvInfo").Items[0];
            // The text of the first row and its second column, the selection label and its time
            // span.
            return new[] { row.Text, row.SubItems[1].Text };
        }

        // ride.tcx: 40 samples of 1 s.
        static readonly string[] WholeRide = { "全データ", "00:00:00 - 00:00:39 (00:00:39)" };

        [Fact]
        public void PowerHrAndCadenceDistributionsCoverTheWholeRide()
        {
            User user;
            SamplingData ride;
            MainForm main = TestEnv.StartWithRide("ride.tcx", out user, out ride, Day);

            TestEnv.Click(main, "menuItemViewPowerDistribution");
            // The power, heart rate and cadence distributions each start out covering every sample
            // of the ride.
            Assert.Equal(WholeRide, Info(Opened<DistributionForm>(main, RideTitle("パワー分布", ride))));
            TestEnv.Click(main, "menuItemViewHrDist");
            Assert.Equal(WholeRide, Info(Opened<HrDistForm>(main, RideTitle("心拍分布", ride))));
            TestEnv.Click(main, "menuItemViewCadenceDist");
            Assert.Equal(WholeRide, Info(Opened<CadenceDistForm>(main, RideTitle("ケイデンス分布", ride))));
            main.Dispose();
        }

        [Fact]
        public void QuadrantAnalysisSharesTheRideOutAmongTheQuadrants()
        {
            User user;
            SamplingData ride;
            MainForm main = TestEnv.StartWithRide("ride.tcx", out user, out ride, Day);

            TestEnv.Click(main, "menuItemViewQA");
            QuadrantAnalysisForm form = Opened<QuadrantAnalysisForm>(main, RideTitle("Quadrant Analysis", ride));
            Assert.Equal(WholeRide, Info(form));
            ListViewItem shares = List(form, "lvQuadrant").Items[0];
            // Sums subitems 1 to 4, one per quadrant, after dropping the percent sign.
            double total = Enumerable.Range(1, 4).Sum(q => double.Parse(shares.SubItems[q].Text.TrimEnd('%')));
            // Precision 0 rounds both sides to whole numbers, so display rounding is tolerated:
            // 24.9 + 25.1 + 25.0 + 25.3 = 100.3 still passes.
            Assert.Equal(100.0, total, 0);
            main.Dispose();
        }

        [Fact]
        public void CorrelationPlotsEverySampleOfTheRide()
        {
            User user;
            SamplingData ride;
            MainForm main = TestEnv.StartWithRide("ride.tcx", out user, out ride, Day);

            TestEnv.Click(main, "menuItemViewCorrelation");
            CorrelationForm form = Opened<CorrelationForm>(main, RideTitle("相関グラフ", ride));
            Assert.Equal(WholeRide, Info(form));
            // One chart point per sample: 40, as in ride.tcx.
            Assert.Equal(40, TestEnv.Field<Array>(form, "chartData").Length);
            main.Dispose();
        }

        [Fact]
        public void MeanMaximalPowerOffersItsBestsToTheEmptyPowerProfile()
        {
            User user;
            SamplingData ride;
            MainForm main = TestEnv.StartWithRide("ride.tcx", out user, out ride, Day);

            // Answers every message box with Yes and records its text, so both the update and the
            // open-window prompts are accepted.
            using (MessageBoxCloser yes = new MessageBoxCloser(DialogResult.Yes))
            {
                TestEnv.Click(main, "menuItemViewMMPC");
                MMPCForm form = Opened<MMPCForm>(main, RideTitle("平均最大パワー", ride));
                Assert.Equal(WholeRide, Info(form));
                // Only the 5 s best fits in a 40 s ride, so only its profile value is offered.
                Assert.Equal(new[] {
                    "5秒間のW/kgが現在のパワープロファイルの値を超えています。\nユーザ情報を更新しますか？",
                    "パワープロファイルウインドウを開きますか？" }, yes.Texts);
                // Row 2's third column is the W/kg shown for the 5 s best, which the accepted
                // prompt must have written into the user's profile with two decimals.
                string wkg = List(form, "lvAvg").Items[2].SubItems[2].Text;
                Assert.Equal(wkg, user.GetPowerProfile(5).Ratio.ToString("f2"));
                // No one-minute best exists in a ride spanning 39 s, so that profile entry stays
                // unset.
                Assert.Null(user.GetPowerProfile(60));
                // The second Yes opened the profile window, whose first row now shows the new 5 s
                // value.
                PowerProfileForm profile = Opened<PowerProfileForm>(main, "パワープロファイル - 太郎");
                Assert.Equal(wkg + "W/kg", List(profile, "lvProfile").Items[0].SubItems[1].Text);
            }
            main.Dispose();
        }

        [Fact]
        public void MeanMaximalPowerCurveRunsFromOneSecondToTheWholeRide()
        {
            User user;
            SamplingData ride;
            MainForm main = TestEnv.StartWithRide("ride.tcx", out user, out ride, Day);

            TestEnv.Click(main, "menuItemViewMMPC2");
            MMPCForm2 form = Opened<MMPCForm2>(main, RideTitle("平均最大パワー曲線", ride));
            Assert.Equal(WholeRide, Info(form));
            MMPCChart chart = (MMPCChart)form.Controls.Find("chart", true)[0];
            Assert.NotNull(chart.GetData(1));
            // 39 s is the span from the first to the last of the 40 samples, so the curve reaches
            // the whole ride.
            Assert.NotNull(chart.GetData(39));
            main.Dispose();
        }

        [Fact]
        public void RideDetailsListTheWholeRide()
        {
            User user;
            SamplingData ride;
            MainForm main = TestEnv.StartWithRide("ride.tcx", out user, out ride, Day);

            TestEnv.Click(main, "menuItemViewDataDetails");
            DataDetailsForm form = Opened<DataDetailsForm>(main, RideTitle("データ詳細", ride));
            ListViewItem[] rows = List(form, "lvDetails").Items.Cast<ListViewItem>().ToArray();
            Assert.Equal("Garmin TCX", rows.Single(r => r.Text == "ファイル形式").SubItems[1].Text);
            // The sample count is shown as text, 40 for ride.tcx.
            Assert.Equal("40", rows.Single(r => r.Text == "データ点数").SubItems[1].Text);
            main.Dispose();
        }

        [Fact]
        public void AViewOfAChannelTheRideLacksIsRefused()
        {
            // ride.csv with every heart rate (7th column) set to 0.
            string dir = Path.Combine(Path.GetTempPath(), "morepower-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "nohr.csv");
            string[] lines = File.ReadAllLines(TestEnv.Data("ride.csv"));
            // The header line is copied unchanged; only data lines have their heart rate replaced.
            File.WriteAllLines(path, lines.Take(1).Concat(lines.Skip(1).Select(l =>
            {
                string[] cols = l.Split(',');
                // Index 6 is the seventh column; the zero keeps the leading spaces of the padded
                // field.
                cols[6] = "     0";
                return string.Join(",", cols);
            })));

            User user;
            MainForm main = TestEnv.Start(out user);
            SamplingData ride = TestEnv.Import(main, user, path, true, Day);
            // With no result given, the box is closed after its text is recorded, so the test does
            // not block.
            using (MessageBoxCloser boxes = new MessageBoxCloser())
            {
                TestEnv.Click(main, "menuItemViewHrDist");
                Assert.Equal(new[] { "このトレーニングデータには、心拍データが存在しません" }, boxes.Texts);
            }
            // After the message the heart rate view must not open at all.
            Assert.Empty(main.MdiChildren.OfType<HrDistForm>());
            TestEnv.Click(main, "menuItemViewPowerDistribution");
            // The power distribution still opens, so refusing a view depends on the missing
            // channel, not on the file as a whole.
            Opened<DistributionForm>(main, RideTitle("パワー分布", ride));
            main.Dispose();
        }

    }
}
