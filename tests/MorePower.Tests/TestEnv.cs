using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MorePower;
using Xunit;

// Windows Forms tests share one display and find each other's dialogs: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MorePower.Tests
{
    /// <summary>
    /// Shared helpers: sample rides copied to the test output (data/) and a fresh settings
    /// singleton under a temporary config home.
    /// </summary>
    public static class TestEnv
    {
        public static string Data(string fileName)
        {
            // CodeBase, not Location: the runner may shadow-copy the assembly elsewhere.
            string dir = Path.GetDirectoryName(new Uri(typeof(TestEnv).Assembly.CodeBase).LocalPath);
            return Path.Combine(dir, "data", fileName);
        }

        public static SamplingData Load(string fileName, string type)
        {
            return SamplingData.LoadData(Data(fileName), type);
        }

        /// <summary>
        /// Mono's ApplicationData follows $XDG_CONFIG_HOME on every call, so pointing it at a new
        /// temp folder gives MorePowerSetting.DataFolder a clean place.
        /// </summary>
        public static MorePowerSetting NewSettings()
        {
            string home = Path.Combine(Path.GetTempPath(), "morepower-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            ResetInstance();
            return MorePowerSetting.Instance;
        }

        static void ResetInstance()
        {
            typeof(MorePowerSetting)
                .GetField("instance", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, null);
        }

        /// <summary>A private instance field of a form or control.</summary>
        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Runs act on the dialog of type T once a caller's ShowDialog has put it on screen; a
        /// Forms timer ticks inside the modal loop.
        /// </summary>
        public static void OnDialog<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dlg == null) return;
                timer.Stop();
                timer.Dispose();
                act(dlg);
            };
            timer.Start();
        }
        /// <summary>
        /// A user made in the current settings, as the user-creation command makes one.
        /// </summary>
        public static User AddUser(string name)
        {
            User user = new User(name);
            Assert.True(MorePowerSetting.Instance.Users.Add(user));
            return user;
        }

        /// <summary>
        /// The main window, started as the program starts it: a new MorePowerSetting reads the
        /// current settings folder (save what a test prepared first; take users from
        /// MorePowerSetting.Instance afterwards).
        /// </summary>
        public static MainForm StartMainForm()
        {
            ResetInstance();
            MainForm main = new MainForm();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>
        /// Imports a sample ride through MainForm.ImportFile, answering the ride information
        /// dialog with OK (date, when given, and compression set in its controls). Returns the
        /// stored ride, or null when nothing was added.
        /// </summary>
        public static SamplingData Import(MainForm main, User user, string fileName, bool compress, DateTime? date = null)
        {
            DateTime chosen = DateTime.MinValue;
            OnDialog<DataInfoForm>(dlg =>
            {
                if (date.HasValue) Field<DateTimePicker>(dlg, "dtpDate").Value = date.Value;
                CheckBox chk = Field<CheckBox>(dlg, "chkCompress");
                if (chk.Enabled) chk.Checked = compress;
                Field<Button>(dlg, "btnOk").PerformClick();
                chosen = dlg.Date;
            });
            typeof(MainForm).GetMethod("ImportFile", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(main, new object[] { user, Data(fileName) });
            for (int i = 0; i < user.NumSamplingData; i++)
            {
                if (user.GetSamplingData(i).Date == chosen) return user.GetSamplingData(i);
            }
            return null;
        }

        /// <summary>A main window started on the given users, saved in a fresh settings folder.</summary>
        public static MainForm StartWith(params string[] users)
        {
            NewSettings();
            foreach (string name in users) AddUser(name);
            Assert.True(MorePowerSetting.Instance.Save());
            return StartMainForm();
        }

        /// <summary>A main window on one user 太郎 (FTP 200, 60 kg), with ride.tcx imported (compressed) on each given date.</summary>
        public static MainForm Start(out User user, params DateTime[] rides)
        {
            MainForm main = StartWith("太郎");
            user = MorePowerSetting.Instance.Users.UserCollection.First();
            foreach (DateTime date in rides) Assert.NotNull(Import(main, user, "ride.tcx", true, date));
            return main;
        }

        /// <summary>A main window on one user 太郎 whose ride has been imported (compressed) through it.</summary>
        public static MainForm StartWithRide(string fileName, out User user, out SamplingData ride, DateTime? date = null)
        {
            MainForm main = Start(out user);
            ride = Import(main, user, fileName, true, date);
            Assert.NotNull(ride);
            return main;
        }

        /// <summary>Clicks a form's menu item (checked to be enabled) or button, then lets the display catch up.</summary>
        public static void Click(object owner, string name)
        {
            object o = Field<object>(owner, name);
            ToolStripItem item = o as ToolStripItem;
            if (item != null)
            {
                Assert.True(item.Enabled, name);
                item.PerformClick();
            }
            else ((Button)o).PerformClick();
            Application.DoEvents();
        }

        /// <summary>The one open MDI child of type T.</summary>
        public static T Child<T>(MainForm main) where T : Form
        {
            return Assert.Single(main.MdiChildren.OfType<T>());
        }
    }

    /// <summary>
    /// A MessageBox runs a modal loop, which also runs this timer: every modal form it finds
    /// (under Mono a MessageBox is one) is ended with the answer, as the user pressing it, and
    /// its text kept. With onlyMessageBoxes other dialogs are left to the test.
    /// </summary>
    public sealed class MessageBoxCloser : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        readonly Timer timer = new Timer { Interval = 50 };

        public MessageBoxCloser(DialogResult answer = DialogResult.Cancel, bool onlyMessageBoxes = false)
        {
            timer.Tick += (s, e) => {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text == null && onlyMessageBoxes) continue;
                    Texts.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    f.DialogResult = answer;
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// Tests that touch MorePowerSetting or $XDG_CONFIG_HOME share this collection so they never
    /// run side by side.
    /// </summary>
    [CollectionDefinition("Settings", DisableParallelization = true)]
    public class SettingsCollection
    {
    }
}
