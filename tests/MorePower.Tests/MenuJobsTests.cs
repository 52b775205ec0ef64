/*
 * Drives the main window's Edit, Analysis, Window and Help menus and the calendar's own commands,
 * then checks the forms and the user's stored data. Each test starts from a fresh settings folder
 * through TestEnv.Start, which can import the sample ride on chosen dates, and clicks menu items
 * and buttons through their private fields. A modal dialog is answered by a TestEnv.OnDialog
 * handler queued before the click that opens it, because that click blocks until the dialog
 * closes. MessageBoxCloser records and closes message boxes so a test can require none or exact
 * texts. Each test disposes its main window at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MorePower.Tests
{
    /// <summary>
    /// The Edit, Analysis, Window and Help menus and the calendar's own commands, followed from
    /// the main window on sample rides imported through it.
    /// </summary>
    [Collection("Settings")]
    public class MenuJobsTests
    {
        /// <summary>
        /// Read once when the class is first used, so every test's ride dates and the name lookup
        /// in StartWithNamedRides count days from the same day.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;

        /// <summary>The Window menu's entries for open windows (each tagged with its window).</summary>
        static ToolStripItem[] WindowItems(MainForm main)
        {
            // The Window menu also holds fixed commands and a separator; only the entries whose
            // Tag is a Form stand for open windows, so everything else is filtered out.
            return TestEnv.Field<ToolStripMenuItem>(main, "menuItemWindow").DropDownItems
                .Cast<ToolStripItem>().Where(i => i.Tag is Form).ToArray();
        }

        // ---- 編集 ----

        /// <summary>Rides named, newest first in the data list: 峠A, 平地, 峠B.</summary>
        static MainForm StartWithNamedRides(out DataForm list, out ListView rows)
        {
            User user;
            // Three rides: yesterday, two days ago and three days ago.
            MainForm main = TestEnv.Start(out user, Today.AddDays(-1), Today.AddDays(-2), Today.AddDays(-3));
            string[] names = { "峠A", "平地", "峠B" };
            for (int i = 0; i < 3; i++)
            {
                // What the ride information command does after its dialog.
                SamplingData ride = user.GetSamplingData(i);
                // The name is picked by the ride's age in days, not by i, so the result does not
                // depend on the order the user stores rides in: 1 day old gives index 0 (峠A), 2
                // days gives 平地, 3 days gives 峠B.
                ride.Name = names[(Today - ride.Date.Date).Days - 1];
                user.OnDataModified(ride);
            }
            list = TestEnv.Child<DataForm>(main);
            rows = TestEnv.Field<ListView>(list, "lvData");
            // Column 1 of each row holds the name; newest first puts yesterday's 峠A on top and 峠B
            // at the bottom, the order the find tests below rely on.
            Assert.Equal(names, rows.Items.Cast<ListViewItem>().Select(r => r.SubItems[1].Text));
            return main;
        }

        /// <summary>
        /// The handler is queued before the click because the Find command shows FindDataForm
        /// modally; the handler types the name, picks the direction and presses OK inside that
        /// modal loop.
        /// </summary>
        static void Find(MainForm main, string name, bool down)
        {
            TestEnv.OnDialog<FindDataForm>(dlg =>
            {
                TestEnv.Field<ComboBox>(dlg, "cmbName").Text = name;
                TestEnv.Field<RadioButton>(dlg, down ? "optNext" : "optPrev").Checked = true;
                TestEnv.Field<Button>(dlg, "btnOk").PerformClick();
            });
            TestEnv.Click(main, "menuItemEditFind");
        }

        [Fact]
        public void EditFind_SelectsTheNextAndPreviousRideWithTheName()
        {
            DataForm list;
            ListView rows;
            MainForm main = StartWithNamedRides(out list, out rows);
            // The search starts from the middle row, 平地.
            rows.Items[1].Selected = true;

            // Searching down from 平地 by the part name 峠 lands on 峠B, the bottom row, so a name
            // matches by containing the text.
            Find(main, "峠", true);
            Assert.Equal("峠B", list.ActiveData.Name);
            Assert.True(TestEnv.Field<ToolStripMenuItem>(main, "menuItemEditFindNext").Enabled);
            // 峠B is the last row and the only other match is 峠A on top, so reaching it shows the
            // downward search carries on from the top.
            TestEnv.Click(main, "menuItemEditFindNext");
            Assert.Equal("峠A", list.ActiveData.Name);
            // Searching up from the top row, 峠A, comes back round to 峠B at the bottom.
            TestEnv.Click(main, "menuItemEditFindPrev");
            Assert.Equal("峠B", list.ActiveData.Name);
            main.Dispose();
        }

        [Fact]
        public void EditFind_WithNothingSelectedSearchesEveryRow()
        {
            DataForm list;
            ListView rows;
            MainForm main = StartWithNamedRides(out list, out rows);
            // With onlyMessageBoxes the closer leaves FindDataForm to the OnDialog handler but
            // records any message box; the Assert.Empty at the end requires that no search showed
            // one.
            using (var boxes = new MessageBoxCloser(onlyMessageBoxes: true))
            {
                rows.SelectedItems.Clear();
                // With no row selected, a downward search still reaches 峠B in the last row, so it
                // covers every row rather than starting below some row.
                Find(main, "峠B", true);
                // The null-conditional turns a search that selected nothing into a failed
                // comparison instead of a NullReferenceException.
                Assert.Equal("峠B", list.ActiveData?.Name);
                rows.SelectedItems.Clear();
                // Upward with no selection, the search reaches 峠A in the first row.
                Find(main, "峠A", false);
                Assert.Equal("峠A", list.ActiveData?.Name);
                Assert.Empty(boxes.Texts);
            }
            main.Dispose();
        }

        // ---- 分析 ----

        static string[][] Totals(TrainingInfoForm form)
        {
            // Each row gives its label (first column) and its ride count (second column).
            return TestEnv.Field<ListView>(form, "lvTotal").Items.Cast<ListViewItem>()
                .Select(r => new[] { r.Text, r.SubItems[1].Text }).ToArray();
        }

        [Fact]
        public void AnalysisTrainingData_TotalsTheUsersRidesPerWeek()
        {
            User user;
            // Sunday 2026/11/01 starts the second week.
            MainForm main = TestEnv.Start(out user, new DateTime(2026, 10, 30, 7, 0, 0), new DateTime(2026, 11, 2, 7, 0, 0));
            TestEnv.Click(main, "menuItemAnalysisTrainingData");
            TrainingInfoForm form = TestEnv.Child<TrainingInfoForm>(main);
            Assert.Same(user, form.User);
            // The form opens with an empty list; weekly totals appear only after btnTotal is
            // pressed.
            Assert.Empty(Totals(form));
            TestEnv.Field<Button>(form, "btnTotal").PerformClick();
            // The Friday ride on 2026/10/30 falls in the week starting Sunday 2026/10/25, and the
            // Monday ride on 2026/11/02 in the week from 2026/11/01, so each week counts one ride.
            Assert.Equal(new[] { new[] { "2026/10/25 (日)～", "1" }, new[] { "2026/11/01 (日)～", "1" } }, Totals(form));
            main.Dispose();
        }

        [Fact]
        public void AnalysisMonthly_TotalsTheUsersRidesPerMonthAtOnce()
        {
            User user;
            MainForm main = TestEnv.Start(out user, new DateTime(2026, 9, 30, 7, 0, 0), new DateTime(2026, 11, 2, 7, 0, 0), new DateTime(2026, 11, 3, 7, 0, 0));
            TestEnv.Click(main, "menuItemAnalysisMonthly");
            TrainingInfoForm form = TestEnv.Child<TrainingInfoForm>(main);
            Assert.Same(user, form.User);
            // Filled as soon as the form opens, with no btnTotal press. September holds the 09/30
            // ride; October has no ride yet still gets a row with 0, so months between the first
            // and last ride are listed; November holds the rides of the 2nd and 3rd.
            Assert.Equal(new[] { new[] { "2026/09", "1" }, new[] { "2026/10", "0" }, new[] { "2026/11", "2" } }, Totals(form));
            main.Dispose();
        }

        /// <summary>
        /// Ticks every ride in the picker so the analysis covers all of them, then confirms.
        /// </summary>
        static void CheckAllAndOk(AnalysisDataForm dlg)
        {
            foreach (ListViewItem lvi in TestEnv.Field<ListView>(dlg, "lvData").Items) lvi.Checked = true;
            TestEnv.Field<Button>(dlg, "btnOk").PerformClick();
        }

        [Fact]
        public void AnalysisPowerDistribution_OpensForTheUserAndShowsTheLevels()
        {
            User user;
            MainForm main = TestEnv.Start(out user, Today.AddDays(-1));
            TestEnv.Click(main, "menuItemAnalysisPowerDistribution");
            TrainingPowerForm form = TestEnv.Child<TrainingPowerForm>(main);
            Assert.Same(user, form.User);
            // Armed before btnSelectData, whose click opens the picker modally.
            TestEnv.OnDialog<AnalysisDataForm>(CheckAllAndOk);
            TestEnv.Field<Button>(form, "btnSelectData").PerformClick();
            TestEnv.Field<Button>(form, "btnTotal").PerformClick();
            ListViewItem share = TestEnv.Field<ListView>(form, "lvLevel").Items[0];
            // Columns 1 to 7 of the first row hold percentages with a trailing '%'; their sum is
            // allowed half a point either side of 100 to absorb rounding of each share.
            double sum = Enumerable.Range(1, 7).Sum(i => double.Parse(share.SubItems[i].Text.TrimEnd('%')));
            Assert.InRange(sum, 99.5, 100.5);
            main.Dispose();
        }

        [Fact]
        public void AnalysisMMPC_OpensForTheUserAndShowsTheCurve()
        {
            User user;
            MainForm main = TestEnv.Start(out user, Today.AddDays(-1));
            TestEnv.Click(main, "menuItemAnalysisMMPC");
            TrainingMMPCForm form = TestEnv.Child<TrainingMMPCForm>(main);
            Assert.Same(user, form.User);
            TestEnv.OnDialog<AnalysisDataForm>(dlg =>
            {
                // Queued from inside the picker's handler and before its OK is pressed, so this
                // handler is already polling when a series dialog comes up and confirms it.
                TestEnv.OnDialog<MMPCSeriesForm>(series => TestEnv.Field<Button>(series, "btnOk").PerformClick());
                CheckAllAndOk(dlg);
            });
            TestEnv.Field<Button>(form, "btnSelectData").PerformClick();
            // Exactly one ride was picked; its column-1 text is the series name the chart is then
            // asked about.
            string name = Assert.Single(TestEnv.Field<ListView>(form, "lvData").Items.Cast<ListViewItem>()).SubItems[1].Text;
            // A positive value from the chart for that series shows a curve was built from the
            // ride.
            Assert.True(TestEnv.Field<MMPCChart>(form, "chart").GetData(name, 5).Power > 0);
            main.Dispose();
        }

        // ---- ウインドウ ----

        /// <summary>The data list, help and power levels open together.</summary>
        static MainForm StartWithThreeWindows()
        {
            User user;
            // One user and no rides: the start opens the data list; help and power levels add two
            // more windows.
            MainForm main = TestEnv.Start(out user);
            TestEnv.Click(main, "menuItemHelpContent");
            TestEnv.Click(main, "menuItemViewPowerLevel");
            Assert.Equal(3, main.MdiChildren.Length);
            return main;
        }

        [Fact]
        public void WindowCascade_StepsEachWindowByATitleBar()
        {
            MainForm main = StartWithThreeWindows();
            TestEnv.Click(main, "menuItemWindowOverlap");
            Form[] children = main.MdiChildren;
            // k is the window's outer height less its client height, which the assertion requires
            // to be positive.
            int k = children[0].Bounds.Height - children[0].ClientSize.Height;
            Assert.True(k > 0);
            for (int i = 0; i < children.Length; i++)
            {
                // Cascade places window i at (i*k, i*k): with k = 30, the third window sits at
                // (60, 60).
                Assert.Equal(new System.Drawing.Point(i * k, i * k), children[i].Location);
                // Cascading keeps every window at the first window's size.
                Assert.Equal(children[0].Size, children[i].Size);
            }
            main.Dispose();
        }

        [Fact]
        public void WindowTile_PutsTheWindowsOnAGrid()
        {
            MainForm main = StartWithThreeWindows();
            TestEnv.Click(main, "menuItemWindowTile");
            Form[] children = main.MdiChildren;
            System.Drawing.Size cell = children[0].Size;
            // Three windows tile as two columns: the first two share the top row (lefts 0 and one
            // cell width) and the third starts the second row at the left.
            Assert.Equal(new[] { 0, cell.Width, 0 }, children.Select(c => c.Left));
            Assert.Equal(new[] { 0, 0, cell.Height }, children.Select(c => c.Top));
            Assert.All(children, c => Assert.Equal(cell, c.Size));
            main.Dispose();
        }

        [Fact]
        public void WindowTile_WithNoWindowsDoesNothing()
        {
            TestEnv.NewSettings();
            // No users are saved, so the start opens no window.
            MainForm main = TestEnv.StartMainForm();
            Assert.Empty(main.MdiChildren);
            // TestEnv.Click also asserts the item is enabled, so the command stays available with
            // no windows and must not throw.
            Assert.Null(Record.Exception(() => TestEnv.Click(main, "menuItemWindowTile")));
            main.Dispose();
        }

        [Fact]
        public void WindowMenu_ListsRaisesAndDropsEachWindow()
        {
            MainForm main = StartWithThreeWindows();
            ToolStripItem separator = TestEnv.Field<ToolStripSeparator>(main, "menuItemWindowSeparator");
            ToolStripItem[] items = WindowItems(main);
            // One entry per window, in the same order as MdiChildren, titled with the window's
            // text and tagged with the window itself.
            Assert.Equal(main.MdiChildren.Select(c => c.Text), items.Select(i => i.Text));
            Assert.Equal(main.MdiChildren, items.Select(i => i.Tag));
            Assert.True(separator.Available);

            DataForm list = TestEnv.Child<DataForm>(main);
            // Opening help and power levels after it leaves the data list inactive, so the click
            // below has something to change.
            Assert.NotSame(list, main.ActiveMdiChild);
            items.Single(i => i.Tag == list).PerformClick();
            Assert.Same(list, main.ActiveMdiChild);

            TestEnv.Child<HelpForm>(main).Close();
            list.Close();
            // After two windows close only the power levels entry is left, and the separator still
            // shows while any entry does.
            Assert.Equal(new[] { TestEnv.Child<PowerLevelForm>(main) }, WindowItems(main).Select(i => i.Tag));
            Assert.True(separator.Available);
            TestEnv.Child<PowerLevelForm>(main).Close();
            Assert.Empty(WindowItems(main));
            // With no window entries the separator is hidden too.
            Assert.False(separator.Available);
            main.Dispose();
        }

        // ---- ヘルプ ----

        [Fact]
        public void HelpContents_OpensOnceAndShowsTheContents()
        {
            User user;
            MainForm main = TestEnv.Start(out user);
            TestEnv.Click(main, "menuItemHelpContent");
            HelpForm help = TestEnv.Child<HelpForm>(main);
            Assert.StartsWith("More Power! ヘルプ - 目次", TestEnv.Field<TextBox>(help, "txtHelp").Text);
            // Power levels opens in between, so help is no longer the active window when its
            // command runs again.
            TestEnv.Click(main, "menuItemViewPowerLevel");
            TestEnv.Click(main, "menuItemHelpContent");
            // The second command reuses the open help window instead of opening another, and it
            // keeps a single menu entry.
            Assert.Same(help, TestEnv.Child<HelpForm>(main));
            Assert.Single(WindowItems(main), i => i.Tag == help);
            main.Dispose();
        }

        [Fact]
        public void About_ShowsTheVersionAndClosesOnOk()
        {
            TestEnv.NewSettings();
            MainForm main = TestEnv.StartMainForm();
            string version = null;
            AboutBox about = null;
            // The box is modal, so its label is read and OK pressed from inside the handler; both
            // values are checked once the click returns.
            TestEnv.OnDialog<AboutBox>(dlg =>
            {
                about = dlg;
                version = TestEnv.Field<Label>(dlg, "lblVersion").Text;
                TestEnv.Field<Button>(dlg, "btnOk").PerformClick();
            });
            TestEnv.Click(main, "menuItemAbout");
            // The label reads "バージョン " followed by the main assembly's version.
            Assert.Equal("バージョン " + typeof(MainForm).Assembly.GetName().Version, version);
            // OK hides the box.
            Assert.False(about.Visible);
            main.Dispose();
        }

        // ---- カレンダー ----

        static readonly DateTime Day1 = new DateTime(2026, 10, 1), Day2 = new DateTime(2026, 10, 15), Day3 = new DateTime(2026, 11, 1);

        /// <summary>
        /// Memos on three days with the calendar opened on the last; the memo list therefore holds
        /// exactly these three.
        /// </summary>
        static MainForm StartWithMemos(out User user, out CalendarForm calendar)
        {
            MainForm main = TestEnv.Start(out user);
            string[] memos = { "峠を3本", "平地 90km", "休養" };
            DateTime[] days = { Day1, Day2, Day3 };
            for (int i = 0; i < 3; i++)
            {
                user.AddCalendarData(new CalendarData(days[i]) { Memo = memos[i] });
            }
            main.ShowCalendarForm(user, Day3);
            calendar = TestEnv.Child<CalendarForm>(main);
            return main;
        }

        [Fact]
        public void CalendarMemo_IsStoredSavedAtExitAndReadAtTheNextStart()
        {
            User user;
            MainForm main = TestEnv.Start(out user);
            main.ShowCalendarForm(user, Day2);
            CalendarForm calendar = TestEnv.Child<CalendarForm>(main);
            TestEnv.OnDialog<CalendarDataForm>(dlg =>
            {
                TestEnv.Field<TextBox>(dlg, "txtMemo").Text = "峠を3本";
                TestEnv.Field<Button>(dlg, "btnOk").PerformClick();
            });
            // menuItemMemo opens CalendarDataForm; after OK the memo shows on the calendar and is
            // stored in the user's data.
            TestEnv.Click(calendar, "menuItemMemo");
            Assert.Equal("峠を3本", TestEnv.Field<TextBox>(calendar, "txtMemo").Text);
            Assert.Equal("峠を3本", user.GetCalendarData(Day2).Memo);

            // Exit writes the calendar to Calendar.xml in the user's data folder.
            TestEnv.Click(main, "menuItemFileExit");
            Assert.Contains("峠を3本", File.ReadAllText(Path.Combine(user.DataFolder, "Calendar.xml")));
            main.Dispose();

            // StartMainForm resets the settings singleton, so this window reads the saved folder
            // afresh; the earlier User object no longer belongs to it and the user is taken from
            // MorePowerSetting.Instance.
            main = TestEnv.StartMainForm();
            main.ShowCalendarForm(MorePowerSetting.Instance.Users.UserCollection.First(), Day2);
            Assert.Equal("峠を3本", TestEnv.Field<TextBox>(TestEnv.Child<CalendarForm>(main), "txtMemo").Text);
            main.Dispose();
        }

        /// <summary>
        /// Opens the memo list from the calendar, searches it and, when a memo is selected, moves
        /// the calendar to its day. Returns the message boxes shown.
        /// </summary>
        static List<string> SearchMemoList(CalendarForm calendar, string text, bool down)
        {
            // Dispose only stops the timer, so the recorded texts can still be returned after the
            // using block.
            using (var boxes = new MessageBoxCloser(onlyMessageBoxes: true))
            {
                // The memo list handler arms the find handler, then runs Find. A single selected
                // row means a match, and Move To carries the calendar to its day; otherwise the
                // list is closed so the modal call on btnMemoList returns.
                TestEnv.OnDialog<MemoListForm>(list =>
                {
                    TestEnv.OnDialog<FindMemoForm>(find =>
                    {
                        TestEnv.Field<TextBox>(find, "txtFind").Text = text;
                        TestEnv.Field<RadioButton>(find, down ? "optNext" : "optPrev").Checked = true;
                        TestEnv.Field<Button>(find, "btnOk").PerformClick();
                    });
                    TestEnv.Field<ToolStripMenuItem>(list, "menuItemFind").PerformClick();
                    if (TestEnv.Field<ListView>(list, "lvMemo").SelectedItems.Count == 1)
                    {
                        TestEnv.Field<ToolStripMenuItem>(list, "menuItemMoveTo").PerformClick();
                    }
                    else
                    {
                        list.Close();
                    }
                });
                // The memo list opens modally from this click, and the nested handlers run inside
                // its loop.
                TestEnv.Click(calendar, "btnMemoList");
                return boxes.Texts;
            }
        }

        [Fact]
        public void CalendarMemoList_FindsAMemoAndMovesTheCalendarToItsDay()
        {
            User user;
            CalendarForm calendar;
            MainForm main = StartWithMemos(out user, out calendar);
            // The list shows the newest memo first; the only match is the last row.
            Assert.Empty(SearchMemoList(calendar, "峠", true));
            // The calendar moved from Day3 to Day1, the only day whose memo contains 峠: its memo
            // and date label now show that day.
            Assert.Equal("峠を3本", TestEnv.Field<TextBox>(calendar, "txtMemo").Text);
            Assert.StartsWith("2026年10月1日", TestEnv.Field<Label>(calendar, "lblDate").Text);
            main.Dispose();
        }

        [Fact]
        public void CalendarMemoList_SearchUpWithNothingSelectedReachesTheFirstRow()
        {
            User user;
            CalendarForm calendar;
            MainForm main = StartWithMemos(out user, out calendar);
            // The calendar is first moved to Day1 so that landing on Day3 can only come from the
            // search.
            main.ShowCalendarForm(user, Day1);
            // Searching up with nothing selected reaches the top row, the newest memo 休養 on Day3.
            Assert.Empty(SearchMemoList(calendar, "休養", false));
            Assert.Equal("休養", TestEnv.Field<TextBox>(calendar, "txtMemo").Text);
            main.Dispose();
        }

        /// <summary>
        /// Mono's file dialogs are forms of its own: the name is typed into the dialog's file name
        /// box and its Save/Open button pressed.
        /// </summary>
        static void OnFileDialog(FileDialog dialog, string path)
        {
            // The dialog may still be filling itself in when it first shows and ignore the press,
            // so the name is typed and the button pressed on every tick until it has gone.
            bool seen = false;
            // seen stops the timer from quitting before the dialog first appears; once it has been
            // seen and is gone, the timer stops.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // A visible form whose type is nested in CommonDialog is taken as the file dialog
                // on screen.
                if (!Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.GetType().DeclaringType == typeof(CommonDialog)))
                {
                    if (seen)
                    {
                        timer.Stop();
                        timer.Dispose();
                    }
                    return;
                }
                seen = true;
                // The file name box and the Save/Open button are private fields of FileDialog,
                // reached by reflection.
                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(dialog)).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", flags).GetValue(dialog)).PerformClick();
            };
            timer.Start();
        }

        static List<string> RunOverRange(CalendarForm calendar, string command, string dialog, string path, DateTime start, DateTime end)
        {
            using (var boxes = new MessageBoxCloser(onlyMessageBoxes: true))
            {
                // The calendar's own save or open dialog, named by the dialog argument.
                FileDialog fileDialog = TestEnv.Field<FileDialog>(calendar, dialog);
                // Mono's dialog otherwise opens on a remembered folder or ~/Desktop, which may not exist.
                fileDialog.InitialDirectory = Path.GetDirectoryName(path);
                // Both handlers are armed before the click and each polls only for its own dialog,
                // so the order in which the command shows them does not matter.
                OnFileDialog(fileDialog, path);
                TestEnv.OnDialog<DateRangeForm>(range =>
                {
                    TestEnv.Field<DateTimePicker>(range, "dtpStart").Value = start;
                    TestEnv.Field<DateTimePicker>(range, "dtpEnd").Value = end;
                    TestEnv.Field<Button>(range, "btnOk").PerformClick();
                });
                TestEnv.Click(calendar, command);
                return boxes.Texts;
            }
        }

        [Fact]
        public void CalendarExportImport_CarriesTheMemosOfTheRange()
        {
            User user;
            CalendarForm calendar;
            MainForm main = StartWithMemos(out user, out calendar);
            // A GUID in the name keeps runs from sharing or overwriting one export file.
            string file = Path.Combine(Path.GetTempPath(), "calendar-" + Guid.NewGuid().ToString("N") + ".xml");

            Assert.Equal(new[] { "エクスポートが完了しました" },
                RunOverRange(calendar, "btnExport", "saveFileDialog", file, Day2, Day3));
            string xml = File.ReadAllText(file);
            Assert.Contains("平地 90km", xml);
            Assert.Contains("休養", xml);
            Assert.DoesNotContain("峠を3本", xml);

            // A second user whose calendar holds no memos yet.
            User other = TestEnv.AddUser("花子");
            main.ShowCalendarForm(other, Day2);
            // Two calendars are open now, so TestEnv.Child would fail; the new one is picked by
            // its user.
            CalendarForm otherCalendar = main.MdiChildren.OfType<CalendarForm>().Single(c => c.User == other);
            Assert.Equal("", TestEnv.Field<TextBox>(otherCalendar, "txtMemo").Text);
            Assert.Equal(new[] { "インポートが完了しました" },
                RunOverRange(otherCalendar, "btnImport", "openFileDialog", file, Day1, Day2));
            Assert.Equal("平地 90km", other.GetCalendarData(Day2).Memo);
            Assert.Null(other.GetCalendarData(Day3));
            // The day on show gets its imported memo.
            Assert.Equal("平地 90km", TestEnv.Field<TextBox>(otherCalendar, "txtMemo").Text);
            File.Delete(file);
            main.Dispose();
        }

    }
}
