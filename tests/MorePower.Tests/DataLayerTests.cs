/*
 * Tests the data layer. It imports TCX, FIT and CSV rides into SamplingData, stores a ride
 * compressed and loads it again, and saves a user with a ride through the settings and reads it
 * back. It also runs the per-ride analysis and checks the readers' rules on edited copies of the
 * sample files. Each test instance gets its own temp folder: the constructor creates it, Temp
 * writes variant files into it, and Dispose removes it. Some tests change XDG_CONFIG_HOME or the
 * thread culture, which is why the class belongs to the "Settings" collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using MorePower;
using Xunit;

namespace MorePower.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so the environment and culture changes
    /// made here never overlap with another test in the same collection.
    /// </summary>
    [Collection("Settings")]
    public class DataLayerTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder per instance; xUnit builds the class anew for each test, so no two
        /// tests share files.
        /// </summary>
        private readonly string tmp = Path.Combine(Path.GetTempPath(), "morepower-data-" + Guid.NewGuid().ToString("N"));

        public DataLayerTests()
        {
            Directory.CreateDirectory(tmp);
        }

        public void Dispose()
        {
            // Cleanup errors are swallowed, so a file still held open cannot turn a passing test
            // into a failure.
            try { Directory.Delete(tmp, true); } catch { }
        }

        /// <summary>
        /// Writes the text to a file of that name in this instance's folder, overwriting any
        /// earlier one, and returns its full path.
        /// </summary>
        private string Temp(string name, string text)
        {
            string path = Path.Combine(tmp, name);
            File.WriteAllText(path, text);
            return path;
        }

        // ---- jobs ----

        [Theory]
        [InlineData("ride.tcx", "TCX", 40, 20, 206.55, 0.3825, 1.0, "2026-10-04T07:00:00Z")]
        [InlineData("ride.fit", "FIT", 70, 35, 206.514, 0.66936, 1.0, "2026-10-11T06:30:00Z")]
        [InlineData("ride.csv", "PT", 60, 30, 206.5, 0.574, 1.3, null)]   // 0.021 min = 1.26 s, kept to 0.1 s
        public void ImportGivesSamplesLapsPowerAndDistance(string file, string type, int points, int lapPoints,
            double avgPower, double km, double interval, string start)
        {
            // lapPoints is both the length of lap 1 and the index where lap 2 starts, so lap 2
            // must end at points - 1. km is checked against TotalDistance and against the last
            // cumulative distance.
            SamplingData ride = TestEnv.Load(file, type);

            Assert.NotNull(ride);
            Assert.Equal(points, ride.NumPoints);
            Assert.Equal(2, ride.NumLaps);
            Assert.Equal(lapPoints, ride.GetLapInfo(0).NumData);
            Assert.Equal(lapPoints, ride.GetLapInfo(1).Start);
            Assert.Equal(points - 1, ride.GetLapInfo(1).End);
            Assert.Equal(avgPower, ride.AvgPower, 3);
            Assert.Equal(km, ride.TotalDistance, 4);
            Assert.Equal(km, ride.Dist[points - 1], 2);
            Assert.Equal(105, ride.Hr[0]);
            Assert.Equal(24.0, ride.Speed[0], 0);
            Assert.True(ride.IsCadenceDataExists);
            Assert.Equal(interval, ride.TimeInterval, 3);
            // normalized power over 30 s windows of the ride's own interval
            Assert.Equal(ride.GetNormalizedPower(0, -1), ride.NormalizedPower);
            // Of the three formats, only the CSV carries no positions.
            Assert.Equal(type != "PT", ride.IsValidPositionExists);
            // The CSV has no start time, so its Date stays default(DateTime).
            DateTime date = start == null ? new DateTime() : DateTime.Parse(start);
            Assert.Equal(date, ride.Date);
        }

        [Fact]
        public void CsvWithHeaderAndNoRowsGivesNull()
        {
            // A header with no data rows gives null, not an empty ride.
            Assert.Null(TestEnv.Load("empty.csv", "PT"));
        }

        [Theory]
        [InlineData("ride.tcx", "TCX")]
        [InlineData("ride.csv", "PT")]
        public void RideStoredCompressedLoadsAgain(string file, string type)
        {
            SamplingData imported = TestEnv.Load(file, type);
            // As MainForm.ImportFile stores a compressed ride: <folder>\<FileName>.zip
            Assert.True(FileManager.CompressFile(TestEnv.Data(file), string.Format(@"{0}\{1}.zip", tmp, imported.FileName)));

            // Only Date and Compress are copied from the import before LoadData. That is enough
            // for it to find and unpack the zip written above under the imported ride's FileName.
            SamplingData stored = new SamplingData(tmp, type);
            stored.Date = imported.Date;
            stored.Compress = true;
            Assert.Equal(0, stored.NumPoints);

            Assert.True(stored.LoadData());
            // Samples, distances, laps and date must match the direct import exactly.
            Assert.Equal(imported.Watt, stored.Watt);
            Assert.Equal(imported.Dist, stored.Dist);
            Assert.Equal(imported.NumLaps, stored.NumLaps);
            Assert.Equal(imported.Date, stored.Date);
        }

        [Fact]
        public void UserAndRideSaveAndLoadBack()
        {
            MorePowerSetting settings = TestEnv.NewSettings();
            Assert.True(settings.Load());
            // Non-ASCII user and ride names check that text survives the save and load.
            User user = new User("太郎");
            user.Ftp = 250;
            user.Weight = 62.5;
            user.SetHrZone(new[] { 120, 140, 155, 170, 185 });
            user.SetPowerProfile(new PowerProfile(300) { Ratio = 4.25 });
            user.SetPowerProfile(new PowerProfile(5) { Ratio = 15.5 });
            Assert.True(settings.Users.Add(user));
            // DataFolder is built with backslashes; swapping them lets Directory.Exists find it
            // where '/' is the separator.
            Assert.True(Directory.Exists(user.DataFolder.Replace('\\', '/')));
            SamplingData ride = TestEnv.Load("ride.fit", "FIT");
            ride.Name = "朝練";
            ride.Ftp = 250;
            // The first ride added to a user returns 0.
            Assert.Equal(0, user.AddData(ride));
            Assert.True(settings.Save());

            // NewSettings changes XDG_CONFIG_HOME, so the current value, the home settings just
            // saved into, is kept for restoring.
            string home = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            MorePowerSetting again = TestEnv.NewSettings();   // a fresh singleton on the same home
            // The new home made by NewSettings is deleted non-recursively, so it must still be
            // empty. The variable is then pointed back, so again.Load reads what was saved above.
            Directory.Delete(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            Assert.True(again.Load());

            // A freshly loaded set starts clean.
            Assert.False(again.IsDirty);
            User back = again.Users.GetUser("太郎");
            Assert.Equal(250, back.Ftp);
            Assert.Equal(62.5, back.Weight);
            Assert.Equal(new[] { 120, 140, 155, 170, 185 }, new[] { back.GetHrZone(0), back.GetHrZone(1), back.GetHrZone(2), back.GetHrZone(3), back.GetHrZone(4) });
            Assert.Equal(4.25, back.GetPowerProfile(300).Ratio);
            Assert.Equal(15.5, back.GetPowerProfile(5).Ratio);
            // Only the 300 s and 5 s profiles were set, so 60 s has none.
            Assert.Null(back.GetPowerProfile(60));
            Assert.Equal(1, back.NumSamplingData);
            SamplingData rideBack = back.GetSamplingData(0);
            Assert.Equal("朝練", rideBack.Name);
            Assert.Equal("FIT", rideBack.FileType);
            Assert.Equal(250, rideBack.Ftp);
            Assert.Equal(ride.Date, rideBack.Date);
            Assert.Equal(ride.AvgPower, rideBack.AvgPower, 4);
            Assert.Equal(ride.TotalDistance, rideBack.TotalDistance, 4);
            Directory.Delete(home, true);
        }

        [Fact]
        public void AnalysisOfRideGivesLevelTimesMmpAndDistribution()
        {
            // ride.fit: 70 one-second samples, FTP 200 (levels up to 110/150/180/210/240/300 W,
            // sweet spot 176-188 W): 7×0 W, 7×~90, ~140, ~170, ~185, ~200, ~230, ~280, ~350, ~420 W.
            SamplingData ride = TestEnv.Load("ride.fit", "FIT");
            // The manager comes from a throwaway user. The three switches turn on the level times,
            // MMP and power distribution that Analyze computes for the ride.
            AnalysisManager am = new User("a").AnalysisManager;
            am.PowerDistributionTime = true;
            am.MMP = true;
            am.PowerDistribution = true;
            am.Analyze(ride);
            // GetAnalysisData takes rides keyed by date; one ride gives one analysis period.
            var rides = new SortedList<DateTime, SamplingData> { { ride.Date, ride } };

            AnalysisData ad = am.GetAnalysisData(rides);
            Assert.Equal(1, am.NumAnalysisData);
            Assert.Equal(1, ad.NumTrainings);
            Assert.Equal(ride.Date, ad.StartDate);
            Assert.Equal(ride.TotalDistance, ad.TotalDistance);
            // There are seven levels, then sweet spot. L1 holds 0 and ~90 W (14 s), L4 holds ~185
            // and ~200 W (14 s), and L7, above 300 W, holds ~350 and ~420 W (14 s). The ~185 W
            // step counts again under sweet spot, so the times add to 77 s for 70 samples.
            Assert.Equal(new double[] { 14, 7, 7, 14, 7, 7, 14, 7 }, ad.PowerDistributionTime);
            // a 5 s window is 6 samples (422 419 421 418 420 422), 60 s is the last 61 samples;
            // the ride is too short for 300 s and 1200 s
            Assert.Equal(new double[] { 2522 / 6.0, 14274 / 61.0, 0, 0 }, ad.MMP);

            // With 50 W bins the 70 samples fall into nine bins from 0 to 449 W
            // (7+7+7+17+11+7+3+4+7 = 70). GetMaxPowerDistribution returns the tallest bin, 17.
            int[] pd = am.GetPowerDistribution(rides, 50);
            Assert.Equal(new[] { 7, 7, 7, 17, 11, 7, 3, 4, 7 }, pd);
            Assert.Equal(17, AnalysisManager.GetMaxPowerDistribution(pd, pd.Length));
        }

        [Fact]
        public void SetPowerProfileMarksUserDirty()
        {
            // A new user starts clean, and adding a power profile must set the dirty flag.
            User user = new User("a");
            Assert.False(user.IsDirty);
            user.SetPowerProfile(new PowerProfile(60) { Ratio = 5.0 });
            Assert.True(user.IsDirty);
        }

        // ---- reader rules ----

        [Fact]
        public void TcxFromEdge500WithoutPowerIsSmartRecording()
        {
            string text = File.ReadAllText(TestEnv.Data("ride.tcx"));
            // The unchanged file has power data and is not smart recording.
            Assert.False(SamplingData.LoadData(TestEnv.Data("ride.tcx"), "TCX").SmartRecording);

            // Once every power element is stripped, the reader treats the file as smart recording
            // with no power.
            SamplingData noPower = SamplingData.LoadData(Temp("nopower.tcx", Regex.Replace(text, "<x:Watts>\\d+</x:Watts>", "")), "TCX");
            Assert.True(noPower.SmartRecording);
            Assert.False(noPower.IsPowerDataExists);
            // an unparsable value fails the whole file
            Assert.Null(SamplingData.LoadData(Temp("bad.tcx", text.Replace("<Value>105</Value>", "<Value>x</Value>")), "TCX"));
        }

        [Fact]
        public void TcxSpeedKphIsKeptAndASecondFileWithoutSpeedGetsItFromDistance()
        {
            string text = File.ReadAllText(TestEnv.Data("ride.tcx"));
            // A SpeedKph element in place of Speed is taken as given.
            SamplingData kph = SamplingData.LoadData(Temp("kph.tcx", Regex.Replace(text, "<x:Speed>[^<]*</x:Speed>", "<x:SpeedKph>24.5</x:SpeedKph>")), "TCX");
            Assert.Equal(24.5, kph.Speed[0]);

            // one reader, a file with speeds and then one without: 6.7 m in 1 s is 24.12 km/h
            GarminTcxFile tcx = new GarminTcxFile();
            // The first Read fills a throwaway ride. The same reader is then reopened on a copy
            // without speed elements, so nothing left from the first file may stand in for the
            // missing speeds.
            Assert.True(tcx.Open(TestEnv.Data("ride.tcx")));
            Assert.True(tcx.Read(new SamplingData("", "TCX")));
            SamplingData noSpeed = new SamplingData("", "TCX");
            Assert.True(tcx.Open(Temp("nospeed.tcx", Regex.Replace(text, "<x:Speed>[^<]*</x:Speed>", ""))));
            Assert.True(tcx.Read(noSpeed));
            tcx.Close();
            // Speed[1] comes from the distance gained in one second: 6.7 m × 3.6 = 24.12 km/h.
            Assert.Equal(24.12, noSpeed.Speed[1], 2);
        }

        [Fact]
        public void TcxNumbersReadTheSameUnderACommaDecimalCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under German formatting a decimal is written with a comma, yet the reader must still
            // parse the file's dot decimals.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                SamplingData ride = TestEnv.Load("ride.tcx", "TCX");
                Assert.Equal(0.3825, ride.TotalDistance, 4);
                Assert.Equal(35.6812, ride.Position[0].Latitude, 4);
                Assert.Equal(24.1, ride.Speed[0], 1);
            }
            finally
            {
                // Restored in finally, so a failed assert doesn't leave later tests in the
                // collection under the comma culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FitCompressedTimestampsCountOnAndMessage6IsSkipped()
        {
            // compressed.fit: a message 6 with one field, a full record (100 W), then 70 records
            // with compressed-timestamp headers one second apart (101-170 W), a lap and a session
            // starting at the first record.
            SamplingData ride = TestEnv.Load("compressed.fit", "FIT");
            // One full record plus 70 compressed ones; message 6 adds no sample.
            Assert.Equal(71, ride.NumPoints);
            for (int k = 0; k <= 70; k++)
            {
                // Time counts from the session start and rises one second per compressed header.
                Assert.Equal(k, ride.Time[k]);
                Assert.Equal(100 + k, ride.Watt[k]);
            }
        }

        [Fact]
        public void FitReaderChecksCrcAndHeader()
        {
            byte[] good = File.ReadAllBytes(TestEnv.Data("ride.fit"));
            SamplingData ride = SamplingData.LoadData(TestEnv.Data("ride.fit"), "FIT");
            // Author and the smart recording flag are read from the file itself.
            Assert.Equal("Edge 500", ride.Author);
            Assert.False(ride.SmartRecording);

            byte[] bad = (byte[])good.Clone();
            // Flipping one bit of a data byte breaks the CRC, and the whole file is refused.
            bad[40] ^= 0x01;
            File.WriteAllBytes(Path.Combine(tmp, "crc.fit"), bad);
            Assert.Null(SamplingData.LoadData(Path.Combine(tmp, "crc.fit"), "FIT"));
            // A text file fails the FIT header check, and a missing file gives null rather than
            // throwing.
            Assert.Null(SamplingData.LoadData(TestEnv.Data("ride.tcx"), "FIT"));
            Assert.Null(SamplingData.LoadData(Path.Combine(tmp, "missing.fit"), "FIT"));
        }

        [Fact]
        public void PowerAgentCsvSkipsPreambleConvertsMilesAndSplitsLapsById()
        {
            // The first line is a preamble before the header row, and the columns are
            // space-padded.
            string path = Temp("miles.csv",
                "PowerAgent export\r\n" +
                "Minutes, Torq (N-m),  MPH, Watts,   Miles, Cadence, Hrate,  ID, Altitude (feet)\r\n" +
                "  0.021,       10.0, 10.0,   200,   0.003,      90,   120,   3,  100\r\n" +
                "  0.042,       10.0, 10.0,   210,   0.006,      90,   121,   3,  100\r\n" +
                "  0.063,       12.0, 20.0,   400,   1.000,     100,   130,   4,  200\r\n");

            SamplingData ride = SamplingData.LoadData(path, "PT");

            Assert.Equal(3, ride.NumPoints);
            // 10 mph × 1.609344 = 16.09344 km/h.
            Assert.Equal(16.09344, ride.Speed[0], 5);
            // 1.000 mile is 1.609344 km; below, 200 ft × 0.3048 = 60.96 m and 0.063 min × 60 =
            // 3.78 s.
            Assert.Equal(1.609344, ride.Dist[2], 6);
            Assert.Equal(60.96, ride.Altitude[2], 2);
            Assert.Equal(3.78, ride.Time[2], 2);
            // The IDs are 3, 3, 4, and a change of ID starts a new lap: lap 1 ends at index 1 and
            // lap 2 starts at 2.
            Assert.Equal(2, ride.NumLaps);
            Assert.Equal(1, ride.GetLapInfo(0).End);
            Assert.Equal(2, ride.GetLapInfo(1).Start);
            // A file without the header row is refused.
            Assert.Null(SamplingData.LoadData(Temp("nohead.csv", "0.021,1,2,3\r\n"), "PT"));
        }
    }
}
