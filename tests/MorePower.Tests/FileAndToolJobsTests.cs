/*
 * Drives the main window's file, data and tool menu commands end to end, and checks their effects
 * on disk, in the open child windows and in the settings read back after a restart. Each test
 * starts a main window through TestEnv and queues the answer for any modal dialog with
 * TestEnv.OnDialog before clicking a menu item by its field name, because the dialog opens inside
 * that click. Results are read from MorePowerSetting.Instance and from private fields reached by
 * reflection. The Settings collection keeps these tests from running in parallel with the others
 * in it, since they share the settings singleton and its data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MorePower.Tests
{
    /// <summary>
    /// The ファイル and ツール menu jobs, run from the main window in a temporary settings folder.
    /// </summary>
    [Collection("Settings")]
    public class FileAndToolJobsTests
    {
        /// <summary>
        /// Runs a private instance method by name, for handlers that no control can reach in a
        /// test; any exception the method throws arrives wrapped in a TargetInvocationException.
        /// </summary>
        static void Call(object o, string method, params object[] args)
        {
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>
        /// Setting Text raises the box's TextChanged handlers as typing would, but no key events.
        /// </summary>
        static void SetText(Form form, string box, string text)
        {
            TestEnv.Field<TextBox>(form, box).Text = text;
        }

        /// <summary>
        /// Answers the user info dialog through its OK path: rename pressed when it edits a user,
        /// boxes typed in.
        /// </summary>
        static void AnswerUserInfo(string name, string ftp, string weight, string fat, string ratio1)
        {
            // Only registers the answer; it runs when the next UserInfoForm opens, so call this
            // before the menu click that shows the dialog.
            TestEnv.OnDialog<UserInfoForm>(dlg =>
            {
                Button rename = TestEnv.Field<Button>(dlg, "btnRename");
                // Rename is enabled when the dialog edits an existing user, so the create flow
                // skips this click and types the name straight in.
                if (rename.Enabled) rename.PerformClick();
                SetText(dlg, "txtName", name);
                SetText(dlg, "txtFtp", ftp);
                SetText(dlg, "txtWeight", weight);
                SetText(dlg, "txtFat", fat);
                // Zone boxes 1 to 5 get 110, 120, 130, 140 and 150; the tests then read
                // GetHrZone(4) as 150 and GetHrZone(0) as 110, so GetHrZone counts these boxes
                // from zero.
                for (int i = 1; i <= 5; i++) SetText(dlg, "txtHrZone" + i, (100 + 10 * i).ToString());
                SetText(dlg, "txtRatio1", ratio1);
                // OK is the path that commits the typed values and closes the dialog.
                TestEnv.Field<Button>(dlg, "btnOk").PerformClick();
            });
        }

        /// <summary>A ride's stored file in its user's folder (.zip when compressed).</summary>
        static string Stored(User user, SamplingData data, bool zip)
        {
            // For example, a compressed ride gives DataFolder\<user name>\<FileName>.zip. The
            // user's current name is used, so after a rename this points into the new folder.
            return Path.Combine(MorePowerSetting.DataFolder, user.Name, data.FileName + (zip ? ".zip" : ""));
        }

        static ListView DataList(MainForm main, User user)
        {
            // Single throws if the user's data list is not open or is open twice.
            DataForm form = main.MdiChildren.OfType<DataForm>().Single(f => f.User == user);
            return TestEnv.Field<ListView>(form, "lvData");
        }

        static User Reloaded(string name)
        {
            // Looks the user up in the live settings, so after Restart it returns the object read
            // back from the saved files, not the one held before.
            return MorePowerSetting.Instance.Users.GetUser(name);
        }

        /// <summary>Exits through the File menu, then starts again on what was saved.</summary>
        static MainForm Restart(MainForm main)
        {
            // The exit item disposes the window, and the saves made at exit must be complete
            // before the next start reads them.
            TestEnv.Click(main, "menuItemFileExit");
            Assert.True(main.IsDisposed);
            return TestEnv.StartMainForm();
        }

        [Fact]
        public void CreateUserTakesTheDialogValuesMakesItsFolderAndOpensTheUserList()
        {
            // A new settings folder, so the user created here doesn't exist yet.
            TestEnv.NewSettings();
            MainForm main = TestEnv.StartMainForm();
            AnswerUserInfo("太郎", "250", "65.5", "12.5", "11.5");
            // The answer above is already queued when this click opens the user info dialog.
            TestEnv.Click(main, "menuItemFileAddUser");

            User user = Reloaded("太郎");
            Assert.Equal(250, user.Ftp);
            Assert.Equal(65.5, user.Weight);
            Assert.Equal(12.5, user.Fat);
            // Zone index 4 is the fifth box, typed as 100 + 10 × 5.
            Assert.Equal(150, user.GetHrZone(4));
            // The value typed into txtRatio1 ends up as the ratio of the 5-second power profile.
            Assert.Equal(11.5, user.GetPowerProfile(5).Ratio);
            Assert.True(Directory.Exists(user.DataFolder));
            Assert.IsType<UserForm>(Assert.Single(main.MdiChildren));
            main.Dispose();
        }

        [Fact]
        public void ImportStoresTcxFitAndCsvCompressedOrNotAndTheDataListShowsThem()
        {
            MainForm main = TestEnv.StartWith("太郎");
            User user = Reloaded("太郎");
            SamplingData tcx = TestEnv.Import(main, user, "ride.tcx", true);
            SamplingData fit = TestEnv.Import(main, user, "ride.fit", true);
            // The flag after the file name is the compress choice; the CSV ride also takes a start
            // date.
            SamplingData csv = TestEnv.Import(main, user, "ride.csv", false, new DateTime(2026, 10, 10, 8, 0, 0));

            // FIT imports are never compressed.
            Assert.True(File.Exists(Stored(user, tcx, true)));
            Assert.True(File.Exists(Stored(user, fit, false)));
            Assert.True(File.Exists(Stored(user, csv, false)));
            // Both sides are sorted by date, so the check does not depend on the list's sort
            // order; each row's Tag must be one of the imported rides.
            Assert.Equal(new[] { csv, tcx, fit }.OrderBy(d => d.Date),
                DataList(main, user).Items.Cast<ListViewItem>().Select(i => (SamplingData)i.Tag).OrderBy(d => d.Date));

            main = Restart(main);
            user = Reloaded("太郎");
            // After the restart the CSV import is stored with the file type PT.
            Assert.Equal(new[] { "TCX", "FIT", "PT" }.OrderBy(t => t),
                Enumerable.Range(0, user.NumSamplingData).Select(i => user.GetSamplingData(i).FileType).OrderBy(t => t));
            for (int i = 0; i < user.NumSamplingData; i++)
            {
                SamplingData data = user.GetSamplingData(i);
                // Only the TCX ride is compressed: FIT was asked for compressed but is stored
                // plain, and CSV was imported plain.
                Assert.Equal(data.FileType == "TCX", data.Compress);
                // Loads each ride from its stored file, so a file left in the wrong form fails
                // here.
                Assert.True(data.LoadData());
                Assert.True(data.NumPoints > 0);
            }
            main.Dispose();
        }

        [Fact]
        public void ImportFromTheGarminEdge500StoresTheChosenActivity()
        {
            MainForm main = TestEnv.StartWith("太郎");
            User user = Reloaded("太郎");
            string root = TestEnv.Data("stubs/garmin-edge-500");
            // Two dialogs are queued in the order they open: the device form, then the ride info
            // form.
            TestEnv.OnDialog<GarminDeviceForm>(dlg =>
            {
                // What the browse button does once its folder dialog returns the device's root.
                Call(dlg, "SelectRoot", root);
                TestEnv.Field<Button>(dlg, "btnOk").PerformClick();
            });
            // The ride info dialog that follows the device choice is accepted as it is.
            TestEnv.OnDialog<DataInfoForm>(dlg => TestEnv.Field<Button>(dlg, "btnOk").PerformClick());
            TestEnv.Click(main, "menuItemFileImportFromDevice");

            // The newest activity is chosen first.
            SamplingData data = (SamplingData)Assert.Single(DataList(main, user).Items.Cast<ListViewItem>()).Tag;
            Assert.Equal("FIT", data.FileType);
            // The stored file matches the device's activity byte for byte and has no .zip, since
            // FIT is stored plain.
            Assert.Equal(File.ReadAllBytes(Path.Combine(root, "Garmin", "Activities", "2026-11-03-17-30-00.fit")),
                File.ReadAllBytes(Stored(user, data, false)));
            main.Dispose();
        }

        [Fact]
        public void ExportWritesTheImportedFileBackCompressedOrNot()
        {
            MainForm main = TestEnv.StartWith("太郎");
            User user = Reloaded("太郎");
            SamplingData tcx = TestEnv.Import(main, user, "ride.tcx", true);
            SamplingData csv = TestEnv.Import(main, user, "ride.csv", false, new DateTime(2026, 10, 10, 8, 0, 0));
            // A folder name that is unique for each run, so an earlier run's files can't make the
            // byte checks pass.
            string dir = Path.Combine(Path.GetTempPath(), "morepower-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);

            foreach (var ride in new[] { Tuple.Create(tcx, "ride.tcx"), Tuple.Create(csv, "ride.csv") })
            {
                // Selecting the row makes that ride the main window's activeData, which is what
                // enables Export.
                DataList(main, user).Items.Cast<ListViewItem>().Single(i => i.Tag == ride.Item1).Selected = true;
                Assert.True(TestEnv.Field<ToolStripMenuItem>(main, "menuItemFileExport").Enabled);
                // The save dialog can't be driven: what the handler does with the name it is
                // seeded with.
                SamplingData active = TestEnv.Field<SamplingData>(main, "activeData");
                Assert.Same(ride.Item1, active);
                string path = Path.Combine(dir, active.FileNameWithExt);
                Assert.True(active.ExportFile(path));
                // The compressed TCX comes back byte-equal to the source, so ExportFile unpacks
                // it.
                Assert.Equal(File.ReadAllBytes(TestEnv.Data(ride.Item2)), File.ReadAllBytes(path));
            }
            main.Dispose();
        }

        [Fact]
        public void ExitSavesSettingsOptionsAndCalendarsThatTheNextStartReads()
        {
            MainForm main = TestEnv.StartWith("太郎");
            User user = Reloaded("太郎");
            SamplingData ride = TestEnv.Import(main, user, "ride.tcx", true);
            main.ShowCalendarForm(user, ride.Date);
            // The memo is keyed by the ride's day without its time of day.
            user.AddCalendarData(new CalendarData(ride.Date.Date) { Memo = "坂練" });
            // Set on the singleton directly; nothing writes Option.xml before the exit.
            MorePowerSetting.Instance.Option.InvalidWatt = 1500;

            main = Restart(main);
            foreach (string file in new[] { "MorePower.xml", "Option.xml", Path.Combine("太郎", "Calendar.xml") })
            {
                // The file name is passed as the assert message, so a failure names the missing
                // file.
                Assert.True(File.Exists(Path.Combine(MorePowerSetting.DataFolder, file)), file);
            }
            user = Reloaded("太郎");
            Assert.Equal(ride.Date, user.GetSamplingData(0).Date);
            // Calendar data is read on demand by LoadCalendar, not with the user list.
            Assert.True(user.LoadCalendar());
            Assert.Equal("坂練", user.GetCalendarData(ride.Date.Date).Memo);
            Assert.Equal(1500, MorePowerSetting.Instance.Option.InvalidWatt);
            main.Dispose();
        }

        [Fact]
        public void ChangeUserInfoSavesTheValuesAndARenameClosesTheUsersWindowsAndMovesItsFolder()
        {
            // The user list (selecting 太郎) stays open while 花子's windows close.
            MainForm main = TestEnv.StartWith("太郎", "花子");
            User user = Reloaded("花子");
            SamplingData ride = TestEnv.Import(main, user, "ride.tcx", true);
            main.ShowGraphForm(user, ride);
            string oldFolder = user.DataFolder;

            // An empty fat box; after the restart it reads back as 0.
            AnswerUserInfo("春子", "280", "70", "", "12");
            TestEnv.Click(main, "menuItemDataUserInfo");

            Assert.IsType<UserForm>(Assert.Single(main.MdiChildren));
            Assert.False(Directory.Exists(oldFolder));
            // Stored builds the path from the same User object, now named 春子, so this shows the
            // object itself was renamed and its file moved to the new folder.
            Assert.True(File.Exists(Stored(user, ride, true)));
            Assert.Equal(new[] { "太郎", "春子" }.OrderBy(n => n), MorePowerSetting.Instance.Users.UserNames);

            main = Restart(main);
            user = Reloaded("春子");
            Assert.Equal(280, user.Ftp);
            Assert.Equal(70, user.Weight);
            Assert.Equal(0, user.Fat);
            Assert.Equal(110, user.GetHrZone(0));
            Assert.Equal(12, user.GetPowerProfile(5).Ratio);
            Assert.True(user.GetSamplingData(0).LoadData());
            main.Dispose();
        }

        [Fact]
        public void DeleteUserClosesItsWindowsAndRemovesItsFolder()
        {
            MainForm main = TestEnv.StartWith("太郎", "花子");
            User user = Reloaded("太郎");
            SamplingData ride = TestEnv.Import(main, user, "ride.tcx", true);
            main.ShowGraphForm(user, ride);
            main.ShowDataForm(Reloaded("花子"));
            // As the user list does for a user whose data list is open: it is raised again.
            main.ShowDataForm(user);

            // Answers the delete confirmation box with Yes.
            using (new MessageBoxCloser(DialogResult.Yes))
            {
                TestEnv.Click(main, "menuItemDataDeleteUser");
            }

            // Child window types differ, so the User property is read by reflection; a window
            // without it gives null and is not counted.
            Assert.DoesNotContain(main.MdiChildren, f => f.GetType().GetProperty("User")?.GetValue(f) == user);
            Assert.False(Directory.Exists(user.DataFolder));
            Assert.Equal(new[] { "花子" }, MorePowerSetting.Instance.Users.UserNames);
            // The main window no longer keeps the deleted user as its active user.
            Assert.NotSame(user, TestEnv.Field<User>(main, "activeUser"));
            main.Dispose();
        }

        [Fact]
        public void ChangeRideInfoSwitchesTheStoredFileBetweenCompressedAndPlain()
        {
            MainForm main = TestEnv.StartWith("太郎");
            User user = Reloaded("太郎");
            // Imported plain, then switched to compressed, plain and compressed again, so it ends
            // compressed.
            SamplingData ride = TestEnv.Import(main, user, "ride.tcx", false);
            foreach (bool compress in new[] { true, false, true })
            {
                TestEnv.OnDialog<DataInfoForm>(dlg =>
                {
                    TestEnv.Field<CheckBox>(dlg, "chkCompress").Checked = compress;
                    TestEnv.Field<Button>(dlg, "btnOk").PerformClick();
                });
                TestEnv.Click(main, "menuItemDataInfo");
                // After each change exactly one of the two files exists, in the chosen form.
                Assert.Equal(compress, File.Exists(Stored(user, ride, true)));
                Assert.Equal(!compress, File.Exists(Stored(user, ride, false)));
                Assert.True(ride.LoadData());
            }

            main = Restart(main);
            ride = Reloaded("太郎").GetSamplingData(0);
            Assert.True(ride.Compress);
            Assert.True(ride.LoadData());
            main.Dispose();
        }

        [Fact]
        public void DeleteRideClosesItsWindowsAndRemovesItsCompressedFile()
        {
            MainForm main = TestEnv.StartWith("太郎", "花子");
            User user = Reloaded("太郎");
            SamplingData ride = TestEnv.Import(main, user, "ride.tcx", true);
            SamplingData kept = TestEnv.Import(main, user, "ride.csv", false, new DateTime(2026, 10, 10, 8, 0, 0));
            main.ShowGraphForm(user, ride);

            using (new MessageBoxCloser(DialogResult.Yes))
            {
                // The command acts on the ride of the graph just opened, not on the CSV ride.
                TestEnv.Click(main, "menuItemDataDelete");
            }

            Assert.DoesNotContain(main.MdiChildren, f => f is GraphForm);
            Assert.False(File.Exists(Stored(user, ride, true)));
            // The other ride stays in the data list and is still the same object.
            Assert.Same(kept, (SamplingData)Assert.Single(DataList(main, user).Items.Cast<ListViewItem>()).Tag);
            Assert.NotSame(ride, TestEnv.Field<SamplingData>(main, "activeData"));
            main.Dispose();
        }

        [Fact]
        public void OptionsFromTheDialogAreSavedAtExitAndReadAtTheNextStart()
        {
            MainForm main = TestEnv.StartWith("太郎");
            TestEnv.OnDialog<OptionForm>(dlg =>
            {
                // With this option on, the calendar window takes the place of the data list as the
                // one child window at the next start.
                TestEnv.Field<CheckBox>(dlg, "chkUseCalendarAsDataList").Checked = true;
                SetText(dlg, "txtInvalidWatt", "1500");
                TestEnv.Field<Button>(dlg, "btnOk").PerformClick();
            });
            TestEnv.Click(main, "menuItemToolOption");

            main = Restart(main);
            Assert.IsType<CalendarForm>(Assert.Single(main.MdiChildren));
            Assert.Equal(1500, MorePowerSetting.Instance.Option.InvalidWatt);
            main.Dispose();
        }
    }
}
