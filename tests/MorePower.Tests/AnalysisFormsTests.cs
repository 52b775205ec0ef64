using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MorePower;
using Xunit;

namespace MorePower.Tests
{
    /// <summary>
    /// Training analyses over chosen rides (AnalysisDataForm, AnalysisProgressForm) and the
    /// Garmin device import dialog.
    /// </summary>
    public class AnalysisFormsTests
    {
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Runs act on the dialog of type T once a caller's ShowDialog has put it on screen; a
        /// Forms timer ticks inside the modal loop.
        /// </summary>
        static void OnDialog<T>(Action<T> act) where T : Form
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

        static void CheckAllAndOk(AnalysisDataForm dlg)
        {
            foreach (ListViewItem lvi in Field<ListView>(dlg, "lvData").Items) lvi.Checked = true;
            Field<Button>(dlg, "btnOk").PerformClick();
        }

        static User UserWithRides(out SamplingData[] rides)
        {
            rides = new[] { TestEnv.Load("ride.fit", "FIT"), TestEnv.Load("ride.csv", "PT") };
            // A PowerAgent CSV holds no date; import takes it from the ride information dialog.
            rides[1].Date = new DateTime(2026, 10, 12, 7, 0, 0);
            User user = new User("analysis");
            foreach (SamplingData r in rides) Assert.True(user.AddData(r) >= 0);
            return user;
        }

        static double Best(SamplingData r, int sec)
        {
            int start = 0, end = r.NumPoints - 1;
            return r.GetMaxAvgWattByCount(sec, ref start, ref end);
        }

        static int Seconds(string hms)
        {
            int[] p = hms.Split(':').Select(int.Parse).ToArray();
            return p[0] * 3600 + p[1] * 60 + p[2];
        }

        [Fact]
        public void TrainingPowerDistribution_AnalysesEveryChosenRide()
        {
            SamplingData[] rides;
            User user = UserWithRides(out rides);
            using (TrainingPowerForm form = new TrainingPowerForm(user))
            {
                form.Show();
                OnDialog<AnalysisDataForm>(CheckAllAndOk);
                Field<Button>(form, "btnSelectData").PerformClick();
                // The progress dialog is modal, runs the analysis and closes itself.
                Field<Button>(form, "btnTotal").PerformClick();

                Assert.Equal(2, user.NumAnalysisData);
                ListViewItem timeRow = Field<ListView>(form, "lvLevel").Items[1];
                int levels = Enumerable.Range(1, 7).Sum(i => Seconds(timeRow.SubItems[i].Text));
                double recorded = rides.Sum(r => r.NumPoints * r.TimeInterval);
                Assert.InRange(levels, recorded - 7, recorded + 7);
            }
        }

        [Fact]
        public void TrainingMeanMaxPowerCurve_TakesBestOfChosenRides()
        {
            SamplingData[] rides;
            User user = UserWithRides(out rides);
            using (TrainingMMPCForm form = new TrainingMMPCForm(user))
            {
                form.Show();
                OnDialog<AnalysisDataForm>(dlg =>
                {
                    OnDialog<MMPCSeriesForm>(series =>
                    {
                        Field<TextBox>(series, "txtName").Text = "2 rides";
                        Field<Button>(series, "btnOk").PerformClick();
                    });
                    CheckAllAndOk(dlg);
                });
                Field<Button>(form, "btnSelectData").PerformClick();

                Assert.Equal("2 rides", Field<ListView>(form, "lvData").Items[0].SubItems[1].Text);
                // Each duration's point is the best of the rides' own best averages; the sample
                // rides lead at different durations (the FIT one at 5 s, the CSV one at 10 s).
                MMPCChart chart = Field<MMPCChart>(form, "chart");
                foreach (int t in new[] { 5, 10 })
                {
                    double[] perRide = rides.Select(r => Best(r, t)).ToArray();
                    Assert.Equal(perRide.Max(), chart.GetData("2 rides", t).Power, 3);
                }
                Assert.True(Best(rides[0], 5) > Best(rides[1], 5) && Best(rides[1], 10) > Best(rides[0], 10));
            }
        }

        [Fact]
        public void AnalysisDataForm_ReturnsNewListAndLeavesTheGivenOneAlone()
        {
            SamplingData[] rides;
            User user = UserWithRides(out rides);
            SortedList<DateTime, SamplingData> given = new SortedList<DateTime, SamplingData> { { rides[0].Date, rides[0] } };
            using (AnalysisDataForm form = new AnalysisDataForm(user))
            {
                form.SelectedData = given;
                form.Show();
                foreach (ListViewItem lvi in Field<ListView>(form, "lvData").Items)
                {
                    // The given ride starts checked; swap the choice to the other ride.
                    Assert.Equal(lvi.Tag == rides[0], lvi.Checked);
                    lvi.Checked = !lvi.Checked;
                }
                Field<Button>(form, "btnOk").PerformClick();

                Assert.NotSame(given, form.SelectedData);
                Assert.Equal(new[] { rides[1] }, form.SelectedData.Values);
                Assert.Equal(new[] { rides[0] }, given.Values);
            }
        }

        [Fact]
        public void AnalysisDataForm_NullInNothingCheckedGivesEmptyList()
        {
            SamplingData[] rides;
            User user = UserWithRides(out rides);
            using (AnalysisDataForm form = new AnalysisDataForm(user))
            {
                form.SelectedData = null;
                form.Show();
                Assert.All(Field<ListView>(form, "lvData").Items.Cast<ListViewItem>(), lvi => Assert.False(lvi.Checked));
                Field<Button>(form, "btnOk").PerformClick();
                Assert.Empty(form.SelectedData);
            }
        }

        [Fact]
        public void GarminDevice_ListsStandInFitFilesNewestFirstAndReturnsChosenPath()
        {
            string root = TestEnv.Data(Path.Combine("stubs", "garmin-edge-500"));
            using (GarminDeviceForm form = new GarminDeviceForm())
            {
                form.Show();
                // What the browse button does with the chosen folder.
                typeof(GarminDeviceForm).GetMethod("SelectRoot", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { root });

                ListView files = Field<ListView>(form, "lvFile");
                Assert.Equal(new[] { "2026-11-03-17-30-00.fit", "2026-11-01-08-00-00.fit" },
                    files.Items.Cast<ListViewItem>().Select(i => i.Text));
                files.Items[1].Selected = true;
                Field<Button>(form, "btnOk").PerformClick();

                Assert.Equal(Path.Combine(root, "Garmin", "Activities", "2026-11-01-08-00-00.fit"), form.Path);
                Assert.NotNull(SamplingData.LoadData(form.Path, "FIT"));
            }
        }

        [Fact]
        public void GarminDevice_OkWithNoActivityLeavesPathEmpty()
        {
            string root = Path.Combine(Path.GetTempPath(), "edge-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Garmin", "Activities"));
            File.WriteAllText(Path.Combine(root, "Garmin", "Activities", "notes.txt"), "");
            try
            {
                using (GarminDeviceForm form = new GarminDeviceForm())
                {
                    form.Show();
                    typeof(GarminDeviceForm).GetMethod("SelectRoot", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { root });
                    Assert.Empty(Field<ListView>(form, "lvFile").Items);
                    Field<Button>(form, "btnOk").PerformClick();
                    Assert.Equal("", form.Path);
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
