/*
 * Tests that run a whole vibSIM calculation through the solver program in the Solver folder beside
 * the test runner. Project builds a small model with two rotors and writes a motion table into the
 * test's temporary folder. Run adds a SolverFinished listener, starts the calculation and pumps
 * window messages through Wait until a result has come and the project no longer calculates. Each
 * test gets its own folder and an empty vibSIMData.Projects list. Dispose deletes the folder and
 * reloads Resources, because the failure test changes the solver settings held there.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static vibSIM.Tests.ProjectTests;

namespace vibSIM.Tests
{
    /// <summary>
    /// Calculate > Start and Log through the solver stand-in beside the test runner.
    /// </summary>
    public class CalculationTests : IDisposable
    {
        /// <summary>
        /// A random name per test instance, so two instances never share a folder or its
        /// motion.alp.
        /// </summary>
        private readonly string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// After each run the tests check that this folder still holds only the solver program, so
        /// a run must not leave files behind in it.
        /// </summary>
        private static readonly string SolverDir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Solver");

        public CalculationTests()
        {
            Directory.CreateDirectory(Dir);
            // Projects is a static list, so without this the projects of earlier tests would stay
            // in it.
            vibSIMData.Projects.Clear();
        }

        public void Dispose()
        {
            Directory.Delete(Dir, true);
            vibSIMData.Resources = TvibSIMResourcesIO.LoadResources();
        }

        /// <summary>
        /// A frame on soft bearings with two rotors, the first suspended, the second with a motion
        /// table for excenter 2.
        /// </summary>
        internal static TProject Project(string Dir)
        {
            TProject P = vibSIMData.NewProject();
            // The run covers 0 to 0.1 s in steps of 0.001 s, which gives the 101 result times that
            // the tests check.
            P.Control.TEnd = 0.1;
            P.Control.TIncrement = 0.001;
            P.Frame.Mass = 100;
            P.Frame.RotInert = 10;
            P.Bearing.cx = P.Bearing.cy = 1e5;
            P.Bearing.cpsi = 1e4;
            P.Bearing.bx = P.Bearing.by = 500;
            P.Bearing.bpsi = 50;
            for (int i = 0; i < 2; i++)
            {
                TRotor R = new TRotor();
                P.AddRotor(R);
                R.PosXi = 0.5;
                R.DriveRotDir = TRotDir.pos;
                R.Excenter1.Mass = R.Excenter2.Mass = 10;
                R.Excenter1.Radius = R.Excenter2.Radius = 0.1;
                // 60 rpm is one turn a second, 2π rad/s. At t = 0.1 this gives phi = 0.2π, which
                // EveryRunReadsAllResults checks at index 100.
                R.Excenter1.InitRPM = 60;
            }
            string fn = Path.Combine(Dir, "motion.alp");
            // alpha goes from 0 at t = 0 to 0.5 at t = 0.1, a rate of 0.5 / 0.1 = 5, which is
            // checked at index 50.
            File.WriteAllText(fn, "0 0\n0.1 0.5\n");
            P.Rotors[1].Excenter2Actualisation.FileName = fn;
            P.Rotors[0].ItemIsSuspended = true;
            return P;
        }

        /// <summary>
        /// Keeps the window messages going until Done, or for a minute at most.
        /// </summary>
        internal static void Wait(Func<bool> Done)
        {
            // A wall-clock limit. When it runs out, Wait just returns, and the caller's asserts
            // report the failure.
            DateTime End = DateTime.Now.AddSeconds(60);
            while (!Done() && DateTime.Now < End)
            {
                // DoEvents lets queued window messages, and the handlers they bring, run while
                // this thread waits. Sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Calculates P and keeps the window messages going until the run has ended.
        /// </summary>
        internal static TSolverEventArgs Run(TProject P, Action Start)
        {
            TSolverEventArgs Result = null;
            // This handler stays attached after the run. That is why the failure test can count
            // how many times its own listener is called.
            P.SolverFinished += (s, e) => Result = e;
            Start();
            // Waiting for !Calculating as well covers the time between this handler and the end of
            // the run, when other listeners may still be working.
            Wait(() => Result != null && !P.Calculating);
            // Null here means the limit in Wait ran out before SolverFinished came.
            Assert.NotNull(Result);
            return Result;
        }

        [Fact]
        public void CalculateStartShowsProgressAndLog()
        {
            using (FMain F = new FMain())
            {
                F.Show();
                TProject P = Project(Dir);
                vibSIMData.Projects.Add(P);
                F.UpdateTreeView(P);
                TreeView TV = Find<TreeView>(F, "TV");
                TV.SelectedNode = TV.Nodes[0];
                ToolStripMenuItem Calculate = Menu(F, 2);
                // The first item of the Calculate menu starts the run. The second, used below,
                // opens the log.
                Run(P, () => Calculate.DropDownItems[0].PerformClick());
                // The listeners after the test's own have heard of the end too: the project can be
                // edited again.
                Wait(() => Find<Panel>(F, "XPControl").Enabled);

                // Single also checks that exactly one progress window is open.
                Form Progress = Application.OpenForms.OfType<FSolverProgress>().Single();
                Application.DoEvents();
                Assert.Equal("solver finished successful", Progress.Controls["LResult"].Text);
                Assert.Equal(100, ((ProgressBar)Progress.Controls["ProgressBar"]).Value);
                ((Button)Progress.Controls["BClose"]).PerformClick();
                Assert.True(P.HasValidResult);
                Assert.Equal(101, P.Time.Length);

                Calculate.DropDownItems[1].PerformClick();
                FLog Log = vibSIMData.LogWindows.Single(l => l.Project == P);
                Assert.Contains("Rueckkehrcode 0", Log.Controls["RTB"].Text);
                Log.Close();
            }
        }

        [Fact]
        public void EveryRunReadsAllResults()
        {
            TProject P = Project(Dir);
            // Ten runs on the same project. Each must yield the full 101 times, so nothing left
            // over from the run before may cut the results short.
            for (int i = 0; i < 10; i++)
            {
                Assert.Equal(vibSIMErrors.TSolverStatus.OK, Run(P, P.Calculate).Status);
                Assert.True(P.HasValidResult);
                Assert.Equal(101, P.Time.Length);
            }
            // Rotor 2 turns once a second from 0, and its excenter 2 follows the motion table.
            Assert.Equal(0.2 * Math.PI, P.Rotors[1].phi[0][100], 6);
            // Index 1 holds the first derivative: a steady 2π rad/s for one turn a second.
            Assert.Equal(2 * Math.PI, P.Rotors[1].phi[1][100], 6);
            Assert.Equal(0.5, P.Rotors[1].alpha[0][100], 6);
            // At t = 0.05 the time lies between the table's points, where the rate is (0.5 - 0) /
            // (0.1 - 0) = 5.
            Assert.Equal(5, P.Rotors[1].alpha[1][50], 6);
            // The excenter forces must have moved the frame.
            Assert.NotEqual(0, P.Frame.x[0][100]);
            Assert.Equal(new[] { "vibTAN_e56.exe" }, Directory.GetFiles(SolverDir).Select(Path.GetFileName));

            // A saved project opens with its current results.
            string fn = Path.Combine(Dir, "p.vsp");
            Assert.True(vibSIMData.SaveTextFile(P, fn));
            TProject Q = vibSIMData.OpenTextFile(fn);
            Assert.True(Q.HasValidResult);
            // Compared after rounding to 9 decimals, so differences smaller than that from writing
            // and reading the text file don't fail the test.
            Assert.Equal(Round(P.Time), Round(Q.Time));
            Assert.Equal(Round(P.Rotors[1].alpha[0]), Round(Q.Rotors[1].alpha[0]));
            Assert.Equal(Round(P.Frame.y[2]), Round(Q.Frame.y[2]));
            // ... also where the decimal separator is a comma.
            CultureInfo Culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes a comma as its decimal separator, so reading the file must not depend
            // on the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Q = vibSIMData.OpenTextFile(fn);
            }
            finally
            {
                // Restored in finally, so later tests keep the culture even if opening throws.
                Thread.CurrentThread.CurrentCulture = Culture;
            }
            Assert.Equal(Round(P.Time), Round(Q.Time));
            Assert.Equal(Round(P.Rotors[1].alpha[0]), Round(Q.Rotors[1].alpha[0]));
            // The motion table's times, 0 and 0.1, as written in motion.alp.
            Assert.Equal(new[] { 0, 0.1 }, Q.Rotors[1].Excenter2Actualisation.Data[0]);
        }

        private static double[] Round(double[] v)
        {
            return v.Select(x => Math.Round(x, 9)).ToArray();
        }

        [Fact]
        public void FailedRunsReportTheirStatusAndLeaveTheProjectUsable()
        {
            TProject P = Project(Dir);
            // An end time that is not after the start makes the solver end with Rueckkehrcode 1.
            // The project reports this as Unspecified.
            P.Control.TEnd = 0;
            Assert.Equal(vibSIMErrors.TSolverStatus.Unspecified, Run(P, P.Calculate).Status);
            Assert.False(P.CalculationSuccessful);
            Assert.Contains("Rueckkehrcode 1", P.SolverLog);
            P.Control.TEnd = 0.1;

            // Each broken setting is put back right after its run, so that only one thing fails
            // per step.
            vibSIMData.Resources.SolverDirectoryRelative = "NoSolver";
            Assert.Equal(vibSIMErrors.TSolverStatus.SolverPathMissing, Run(P, P.Calculate).Status);
            Assert.False(P.Calculating);
            vibSIMData.Resources.SolverDirectoryRelative = "Solver";

            vibSIMData.Resources.SolverExeFile = "missing.exe";
            Assert.Equal(vibSIMErrors.TSolverStatus.SolverStartFailed, Run(P, P.Calculate).Status);
            Assert.False(P.Calculating);
            vibSIMData.Resources.SolverExeFile = "vibTAN_e56.exe";
            Assert.Equal(new[] { "vibTAN_e56.exe" }, Directory.GetFiles(SolverDir).Select(Path.GetFileName));

            // The handlers of the failed runs are gone: this run is reported once.
            int Finished = 0;
            P.SolverFinished += (s, e) => Finished++;
            // Both Run's listener and this one are attached. Finished = 1 shows the event came
            // once for this run.
            Assert.Equal(vibSIMErrors.TSolverStatus.OK, Run(P, P.Calculate).Status);
            Assert.Equal(1, Finished);
        }
    }
}
