using System;
using System.IO;
using System.Reflection;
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
            typeof(MorePowerSetting)
                .GetField("instance", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, null);
            return MorePowerSetting.Instance;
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
