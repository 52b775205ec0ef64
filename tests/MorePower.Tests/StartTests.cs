/*
 * Checks which window the main window opens at start, depending on the users saved in a fresh
 * settings folder and on the calendar option, and that a settings file that cannot be loaded ends
 * the start with a message. Each case prepares and saves settings through TestEnv before starting
 * the main window, which reads them anew.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MorePower.Tests
{
    /// <summary>
    /// The program's start: which window MainForm opens for the users in the settings folder.
    /// </summary>
    [Collection("Settings")]
    public class StartTests
    {
        static Form[] StartWith(params string[] users)
        {
            TestEnv.NewSettings();
            foreach (string name in users) TestEnv.AddUser(name);
            // Settings are saved only when users were added; with none the folder is left empty.
            if (users.Length > 0) Assert.True(MorePowerSetting.Instance.Save());
            MainForm main = TestEnv.StartMainForm();
            // The children are read before Dispose, which closes them.
            Form[] children = main.MdiChildren;
            main.Dispose();
            return children;
        }

        [Fact]
        public void StartOpensNothingTheDataListOrTheUserListByUserCount()
        {
            Assert.Empty(StartWith());
            Assert.IsType<DataForm>(Assert.Single(StartWith("太郎")));
            // No users: no window; one user: the data list; two users: the user list.
            Assert.IsType<UserForm>(Assert.Single(StartWith("太郎", "花子")));
        }

        [Fact]
        public void StartOpensTheCalendarAsDataListWhenTheOptionIsSet()
        {
            TestEnv.NewSettings();
            TestEnv.AddUser("太郎");
            Assert.True(MorePowerSetting.Instance.Save());
            MorePowerSetting.Instance.Option.UseCalendarAsDataList = true;
            // The option is saved separately from the users.
            Assert.True(MorePowerSetting.Instance.Option.Save());
            MainForm main = TestEnv.StartMainForm();
            Assert.IsType<CalendarForm>(Assert.Single(main.MdiChildren));
            main.Dispose();
        }

        [Fact]
        public void SettingsThatFailToLoadEndTheStartWithTheMessage()
        {
            TestEnv.NewSettings();
            Directory.CreateDirectory(MorePowerSetting.DataFolder);
            // The XML is cut off, so loading the users fails.
            File.WriteAllText(Path.Combine(MorePowerSetting.DataFolder, "MorePower.xml"), "<Users><User");
            using (var boxes = new MessageBoxCloser())
            {
                // Application.Exit in Load closes the main window while Show is still running.
                Assert.IsType<ObjectDisposedException>(Record.Exception(() => TestEnv.StartMainForm()));
                // Without onlyMessageBoxes the closer ends any modal form; exactly one message
                // appears.
                Assert.Equal(new[] { "ユーザ情報がロード出来ませんでした" }, boxes.Texts);
            }
        }
    }
}
