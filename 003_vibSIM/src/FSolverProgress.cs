/*
 * Shows a tool window that follows one project's solver run. The constructor subscribes to the
 * project's progress and finish events, sets the starting label texts and shows the form. Each
 * handler, when raised off the UI thread, re-runs itself on the UI thread through Invoke and then
 * copies the progress, status text and elapsed time into the controls. The finish handler also
 * enables Close and disables Terminate.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace vibSIM
{
    public partial class FSolverProgress : Form
    {
        private TProject Project;

        public FSolverProgress()
        {
            InitializeComponent();
        }

        public FSolverProgress(TProject AProject)
        {
            // With a null project the constructor returns before InitializeComponent, so no
            // controls are created and the form is never shown.
            if (AProject == null) return;
            InitializeComponent();

            Project = AProject;

            Project.SolverProgressed += new TProject.TSolverProgressed(this.OnSolverProgressed);
            Project.SolverFinished += new TProject.TSolverFinished(this.OnSolverFinished);

            LProject.Text = Path.GetFileName(Project.FileName);
            LTime.Text = "0";
            LResult.Text = "?";
            BClose.Enabled = false;

            Show();
        }

        private void OnSolverProgressed(TProject sender, TSolverEventArgs e)
        {
            if (ProgressBar.InvokeRequired)
            {
                TSolverProgressedCallback d = new TSolverProgressedCallback(OnSolverProgressed);
                // Invoke blocks the solver's thread until the UI thread has re-run this handler
                // with the same arguments.
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                // Progress is scaled by 100, so 0.42 sets the bar to 42.
                ProgressBar.Value = (int)(e.Progress * 100);
                LResult.Text = e.StatusAsText;
                LTime.Text = e.TimeMMSSD;
            }
        }

        private void OnSolverFinished(TProject sender, TSolverEventArgs e)
        {
            if (LResult.InvokeRequired)
            {
                TSolverFinishedCallback d = new TSolverFinishedCallback(OnSolverFinished);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                BClose.Enabled = true;
                BTerminate.Enabled = false;
                ProgressBar.Value = (int)(e.Progress * 100);
                LResult.Text = e.StatusAsText;
                LTime.Text = e.TimeMMSSD;
            }
        }

        private void BClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void BTerminate_Click(object sender, EventArgs e)
        {
            // The buttons are switched only in OnSolverFinished, not here.
            Project.TerminateSolver();
        }

        private delegate void TSolverProgressedCallback(TProject sender, TSolverEventArgs e);

        private delegate void TSolverFinishedCallback(TProject sender, TSolverEventArgs e);

    }
}
