namespace vibSIM {
    using System;
    using System.Windows.Forms;


    /// <summary>
    /// Carries one progress report from the solver to the display: status, percent done and elapsed
    /// time.
    /// </summary>
    public class TSolverEventArgs : System.EventArgs {
        public TSolverEventArgs(vibSIMErrors.TSolverStatus Status, double Progress, TimeSpan Time) {
            pStatus = Status;
            pProgress = Progress;
            pTime = Time;
        }

        vibSIMErrors.TSolverStatus pStatus;
        /// <summary> Status of the calculation, see the TSolverStatus enumeration.  </summary>
        public vibSIMErrors.TSolverStatus Status { get { return pStatus; } }
        public string StatusAsText {
            // The text comes from the status message resources, looked up by the status value.
            get { return vibSIMData.Resources.SolverStatusMsg.FindMsg(pStatus); }
        }

        double pProgress;
        /// <summary> Actual calculation progress in percent (value range from 0 to 100). </summary>
        public double Progress { get { return pProgress; } }

        TimeSpan pTime;
        /// <summary> Elapsed time of the calculation. </summary>
        public TimeSpan Time { get { return pTime; } }

        /// <summary> Time in the form mm:ss.d </summary>
        public string TimeMMSSD {
            // Hours are folded into minutes and the tenths digit comes from the milliseconds, e.g.
            // 1 h 2 min 5.37 s gives "62:05.3".
            get { return string.Format("{0}:{1}.{2}", pTime.Hours * 60 + pTime.Minutes, pTime.Seconds.ToString("00"), pTime.Milliseconds / 100); }
        }
    }

}
