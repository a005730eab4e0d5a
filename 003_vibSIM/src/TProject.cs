using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace vibSIM
{
    /// <summary>
    /// A vibSIM project.
    /// </summary>
	public class TProject : TInputBase
	{
		/// <summary>
		/// Error status declaration
		/// </summary>
		[FlagsAttribute]
		public enum TErrors : ulong
		{
			/// <summary>
			/// No Error
			/// </summary>
			none = 0,
			/// <summary>
			/// No Rotors defined
			/// </summary>
			NoRotors = 0x1
        }


		/// <summary>
		/// Warning status declaration
		/// </summary>
		[FlagsAttribute]
		public enum TWarnings : ulong
		{
			/// <summary>
			/// No warnings
			/// </summary>
			none = 0,
			/// <summary>
			/// Project Version conflict: current version of vibSIM is newer than vibSIM version of project
			/// </summary>
			VersionConflict = 0x1
        }


        /// <summary>
        /// Calculation solver process
        /// </summary>
		private System.Diagnostics.Process Solver;
        /// <summary>
        /// Solver progress
        /// </summary>
        private double pSolverProgress;
        private System.DateTime pSolverStartTime;
		private vibSIMErrors.TSolverStatus pSolverStatus = vibSIMErrors.TSolverStatus.SolverNotRunning;
        /// <summary>
        /// Solver execution path
        /// </summary>
        private string pSolverPath;
        /// <summary>
        /// Solver data file
        /// </summary>
        private string pSolverFile;

        /// <summary>
        /// True if calculation in process
        /// </summary>
        private bool pCalculating;

        /// <summary>
        /// Event when solver progress occurs
        /// </summary>
        /// <param name="sender">reference to object causing the solver progress event</param>
        /// <param name="e">events happened</param>
		public delegate void TSolverProgressed(TProject sender, TSolverEventArgs e);
		
		private TSolverProgressed SolverProgressed_Event;
		public event TSolverProgressed SolverProgressed
		{
			// Synchronized accessors lock subscription, since solver output events arrive on a
			// thread other than the one subscribing.
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add 
			{
                SolverProgressed_Event += value;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove 
			{
                SolverProgressed_Event -= value;
			}
		}
		

        /// <summary>
        /// Event when solver finished
        /// </summary>
        /// <param name="sender">Reference to object causing the solver finished event</param>
        /// <param name="e">Events happened</param>
		public delegate void TSolverFinished(TProject sender, TSolverEventArgs e);
		private TSolverFinished SolverFinished_Event;
		/// <summary>
		/// Project solver finishes
		/// </summary>
		public event TSolverFinished SolverFinished
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add 
			{
                SolverFinished_Event += value;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove 
			{
                SolverFinished_Event -= value;
			}
		}
		
		/// <summary>
		/// True, when last solver run was successful
		/// </summary>
		internal bool pCalculationSuccessful;

		
		internal string pFileName;

        /// <summary>
        /// Describes public properties of bearings
        /// </summary>
        public TBearing Bearing;
        /// <summary>
        /// Describes public properties of friction elements
        /// </summary>
        public TFriction Friction;
        /// <summary>
        /// Describes public properties of controls
        /// </summary>
        public TControl Control;
        /// <summary>
        /// Describes public properties of the basic frame
        /// </summary>
        public TFrame Frame;
        
		/// <summary>
		/// Time points of the calculation results
		/// </summary>
		public double[] Time;


        /// <summary>
        /// Log messages of solver
        /// </summary>
        public Collection<string> SolverLog = new Collection<string>();


		/// <summary>
		/// Constructor
		/// </summary>
		public TProject()
		{
			Bearing = new TBearing();
			Bearing.pHost = this;
			Friction = new TFriction();
			Friction.pHost = this;
			Control = new TControl();
			Control.pHost = this;
			Frame = new TFrame();
			Frame.pHost = this;
			// A new project starts at format version 1.
			this.pIntParam[4] = 1;
        }


		public override string ToString()
		{
            return System.IO.Path.GetFileNameWithoutExtension(this.FileName);
		}


        /// <summary>
        /// Checks all fields of the item to be sane.
        /// </summary>
        public override void CorrectData()
		{
			if (pIntParam[3] > 1)
				this.pIntParam[3] = 1;
			else if (pIntParam[3] < 0)
				this.pIntParam[3] = 0;
		}


        /// <summary>
        /// Checks all items of this item and children.
        /// </summary>
        public override void Check()
		{
			// Flags are cleared before the suspended check so a suspended project reports no
			// errors or warnings of its own.
			this.pWarnings = 0;
			this.pErrors = 0;
			if (this.IsSuspended)
				return;
			TWarnings wrns = TWarnings.none;
			// Any project whose format version (parameter 4) differs from 1 gets a version
			// warning; parameter 3 is the gravity flag.
			if (pIntParam[4] != 1)
				wrns |= TWarnings.VersionConflict;
			this.pWarnings = (ulong)wrns;
			TErrors errs = TErrors.none;
			int rt = 0;
			for (int i=0; i<this.Rotors.Count; i++)
			{
				if (!Rotors[i].IsSuspended)
					rt ++;
			}
			// Suspended rotors do not count; a project needs at least one active rotor.
			if (rt < 1)
				errs |= TErrors.NoRotors;
			this.pErrors = (ulong)errs;
			for (int i=0; i<Rotors.Count; i++)
				this.Rotors[i].Check();
			Bearing.Check();
			Friction.Check();
			Control.Check();
			Frame.Check();
        }

        /// <summary>
        /// Tells whether children have warnings
        /// </summary>
        /// <param name="WithWarnings">array of items with warnings</param>
        /// <returns>true if children have warnings</returns>
		/// Hierarchy: Project
		/// Children: Rotors, Bearing, Friction, Control, Frame
		/// GrandChildren: Excenters
		public override bool ChildHasWarnings(out TInputBase[] WithWarnings)
		{
			TInputBase[] tmpWithWarnings;
			Collection<TInputBase> myWithWarnings = new Collection<TInputBase>();
			for (int i=0; i<Rotors.Count; i++)
			{
				if (Rotors[i].ItemHasWarnings)
					myWithWarnings.Add(Rotors[i]);
				if (Rotors[i].ChildHasWarnings(out tmpWithWarnings))
				{
					for (int j=0; j<tmpWithWarnings.Length; j++)
						myWithWarnings.Add(tmpWithWarnings[j]);
				}
			}
			if (Bearing.ItemHasWarnings)
				myWithWarnings.Add(Bearing);
			if (Bearing.ChildHasWarnings(out tmpWithWarnings))
			{
				for (int j=0; j<tmpWithWarnings.Length; j++)
					myWithWarnings.Add(tmpWithWarnings[j]);
			}
			if (Friction.ItemHasWarnings)
				myWithWarnings.Add(Friction);
			if (Friction.ChildHasWarnings(out tmpWithWarnings))
			{
				for (int j=0; j<tmpWithWarnings.Length; j++)
					myWithWarnings.Add(tmpWithWarnings[j]);
			}
			if (Control.ItemHasWarnings)
				myWithWarnings.Add(Control);
			if (Control.ChildHasWarnings(out tmpWithWarnings))
			{
				for (int j=0; j<tmpWithWarnings.Length; j++)
					myWithWarnings.Add(tmpWithWarnings[j]);
			}
			if (Frame.ItemHasWarnings)
				myWithWarnings.Add(Frame);
			if (Frame.ChildHasWarnings(out tmpWithWarnings))
			{
				for (int j=0; j<tmpWithWarnings.Length; j++)
					myWithWarnings.Add(tmpWithWarnings[j]);
			}
			WithWarnings = new TInputBase[myWithWarnings.Count];
			for (int i=0; i<myWithWarnings.Count; i++)
				WithWarnings[i] = myWithWarnings[i];
			return (WithWarnings.Length>0);
		}


        /// <summary>
        /// Tells whether children have errors
        /// </summary>
        /// <param name="WithErrors">array of items with errors</param>
        /// <returns>true if children have errors</returns>
        public override bool ChildHasErrors(out TInputBase[] WithErrors)
		{
			TInputBase[] tmpWithErrors;
			Collection<TInputBase> myWithErrors = new Collection<TInputBase>();
			for (int i=0; i<Rotors.Count; i++)
			{
				if (Rotors[i].ItemHasErrors)
					myWithErrors.Add(Rotors[i]);
				if (Rotors[i].ChildHasErrors(out tmpWithErrors))
				{
					for (int j=0; j<tmpWithErrors.Length; j++)
						myWithErrors.Add(tmpWithErrors[j]);
				}
			}
			if (Bearing.ItemHasErrors)
				myWithErrors.Add(Bearing);
			if (Bearing.ChildHasErrors(out tmpWithErrors))
			{
				for (int j=0; j<tmpWithErrors.Length; j++)
					myWithErrors.Add(tmpWithErrors[j]);
			}
			if (Friction.ItemHasErrors)
				myWithErrors.Add(Friction);
			if (Friction.ChildHasErrors(out tmpWithErrors))
			{
				for (int j=0; j<tmpWithErrors.Length; j++)
					myWithErrors.Add(tmpWithErrors[j]);
			}
			if (Control.ItemHasErrors)
				myWithErrors.Add(Control);
			if (Control.ChildHasErrors(out tmpWithErrors))
			{
				for (int j=0; j<tmpWithErrors.Length; j++)
					myWithErrors.Add(tmpWithErrors[j]);
			}
			if (Frame.ItemHasErrors)
				myWithErrors.Add(Frame);
			if (Frame.ChildHasErrors(out tmpWithErrors))
			{
				for (int j=0; j<tmpWithErrors.Length; j++)
					myWithErrors.Add(tmpWithErrors[j]);
			}
			WithErrors = new TInputBase[myWithErrors.Count];
			for (int i=0; i<myWithErrors.Count; i++)
				WithErrors[i] = myWithErrors[i];
			return (WithErrors.Length>0);
        }


        /// <summary>
        /// Encodes all items of this item and children for solver.
        /// </summary>
        public override void Encode()
		{
			// Encode sets the counters written with the project record; every rotor is encoded,
			// so a suspended one is saved under its own number, while pIntParam[2] ends up
			// holding the number of non-suspended rotors.
			this.pIntParam[0] = 0;
            this.pIntParam[1] = 0;
            int rt = 0;
			for (int i=0; i<Rotors.Count; i++)
			{
				Rotors[i].Encode();
				if (!Rotors[i].IsSuspended)
					rt ++;
			}
			this.pIntParam[2] = rt;
            this.Bearing.Encode();
            this.Friction.Encode();
            this.Control.Encode();
            this.Frame.Encode();
        }


        /// <summary>
        /// Format project and all its items in human-readable text.
        /// </summary>
        /// <param name="ForCalculation">
        /// Set to true, get format for solver's input file.
        /// Set to false, get format for display and storage including results.
        /// </param>
        /// <returns>The formated text.</returns>
        public override string ToText(bool ForCalculation)
        {
            if (ForCalculation && this.IsSuspended)
                return "";
            StringBuilder MySB = new StringBuilder();
            // The format version is set to 1 whenever the project is written, so a saved file
            // always carries this version.
            this.pIntParam[4] = 1;
            MySB.Append(this.ToVIN(ForCalculation));
            for (int i = 0; i < Rotors.Count; i++)
                MySB.Append(Rotors[i].ToText(ForCalculation));
            MySB.Append(Bearing.ToText(ForCalculation));
            MySB.Append(Friction.ToText(ForCalculation));
            MySB.Append(Control.ToText(ForCalculation));
            MySB.Append(Frame.ToText(ForCalculation));
            if (ForCalculation)
                return MySB.ToString();

            // Display and storage format only: suspended rotors are listed by their 1-based
            // position so they can be restored.
            string Line = "C Suspended Rotors:";
            for (int i = 0; i < Rotors.Count; i++)
            {
                if (Rotors[i].IsSuspended)
                    Line = String.Format("{0} {1}", Line, Rotors[i].Index());
            }
            MySB.Append(Line);

            // motion data of the second excenters
            for (int i = 0; i < Rotors.Count; i++)
            {
                TExcenterActualisation Motion = Rotors[i].Excenter2Actualisation;
                // Per rotor, a header with rotor index and sample count precedes the alpha pairs
                // of the second excenter's motion.
                MySB.AppendFormat("\r\nC Alpha: {0}; {1}", i, Motion.Data[0].Length);
                for (int j = 0; j < Motion.Data[0].Length; j++)
                    MySB.AppendFormat("\r\nC Alpha: {0}; {1}", Motion.Data[0][j], Motion.Data[1][j]);
            }

            // Results are stored only if they belong to the current input; stale results are
            // dropped from the text.
            if (!this.HasValidResult)
                return MySB.ToString();

            // calculation results
            MySB.AppendFormat("\r\nC Result: {0}", Time.Length);
            for (int t = 0; t < Time.Length; t++)
            {
                Line = String.Format("\r\nC Result: {0}", Time[t]);
                Line = String.Format("{0}; {1}; {2}; {3}", Line, Frame.x[0][t], Frame.x[1][t], Frame.x[2][t]);
                Line = String.Format("{0}; {1}; {2}; {3}", Line, Frame.y[0][t], Frame.y[1][t], Frame.y[2][t]);
                Line = String.Format("{0}; {1}; {2}; {3}", Line, Frame.psi[0][t], Frame.psi[1][t], Frame.psi[2][t]);
                foreach (TRotor Rotor in Rotors)
                {
                    if (!Rotor.IsSuspended)
                        Line = String.Format("{0}; {1}; {2}; {3}", Line, Rotor.phi[0][t], Rotor.phi[1][t], Rotor.phi[2][t]);
                }
                foreach (TRotor Rotor in Rotors)
                {
                    // Alpha columns appear only for rotors meeting the same condition used when
                    // reading results, keeping the written layout equal to the read one.
                    if (!Rotor.IsSuspended && Rotor.Excenter2.Active && Rotor.Excenter2Actualisation.DataAvailable())
                        Line = String.Format("{0}; {1}; {2}; {3}", Line, Rotor.alpha[0][t], Rotor.alpha[1][t], Rotor.alpha[2][t]);
                }
                MySB.Append(Line);
            }
            return MySB.ToString();
        }


		/// <summary>
		/// Tells the format version of the current format version.
		/// </summary>
		public int Version 
		{
			get {
				return this.pIntParam[4];
			}
		}


        /// <summary>
        /// Get solver executable path.
        /// </summary>
        public string SolverPath 
		{
			get {
				return this.pSolverPath;
			}
        }

        /// <summary>
        /// Get data filename for solver.
        /// </summary>
        public string SolverFile
		{
			get {
				return this.pSolverFile;
			}
        }


		/// <summary>
		/// Elapsed calculation time.
		/// </summary>
		private System.TimeSpan pSolverElapsedTime 
		{
			get {
				// Elapsed time is zero outside a run; otherwise it is measured from the start time
				// set in Calculate.
				if (pSolverStatus == vibSIMErrors.TSolverStatus.SolverNotRunning)
					return new System.TimeSpan(0);
				else
					return System.DateTime.Now.Subtract(pSolverStartTime);
			}
        }


		/// <summary>
		/// True while calculation in process, set to False while calculation already done or not started.
		/// </summary>
		public bool Calculating
		{
			get
			{
				return pCalculating;
			}
        }


		/// <summary>
		/// True, when last solver run was successful
		/// </summary>
		public bool CalculationSuccessful
		{
			get
			{
				return this.pCalculationSuccessful;
			}
		}	


		/// <summary>
		/// True, when calculation successful and results of current project state
		/// </summary>
		public bool HasValidResult
		{
			get
			{
				// A successful run loses validity as soon as the project changes after it.
				return (this.CalculationSuccessful && !this.ChangedSinceCalc);
			}
		}


        /// <summary>
        /// Solver output received.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">Solver's output data.</param>
		private void Solver_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			if (!String.IsNullOrEmpty(e.Data))
			{
                // The line containing this word carries the solver's return code as its first
                // integer; it sets the final status of the run.
                if (e.Data.Contains("Rueckkehrcode"))
                {
                    // message with return code received: determine error status
                    this.SolverLog.Add(e.Data);
                    System.Text.RegularExpressions.Regex SearchNumber = new System.Text.RegularExpressions.Regex(@"[\+\-]?\d+");
                    System.Text.RegularExpressions.MatchCollection ResultString = SearchNumber.Matches(e.Data);
                    if (ResultString.Count > 0)
                    {
                        // Only 0 counts as success; 2 and 8 have their own statuses, and any other
                        // code, 1 included, is reported as unspecified.
                        switch (int.Parse(ResultString[0].Value))
                        {
                            case 0:
                                pSolverStatus = vibSIMErrors.TSolverStatus.OK;
                                pCalculationSuccessful = true;
                                Project.SetUnchangedSinceCalc();
                                break;
                            case 2:
                                pSolverStatus = vibSIMErrors.TSolverStatus.NoConvergence;
                                pCalculationSuccessful = false;
                                break;
                            case 8:
                                pSolverStatus = vibSIMErrors.TSolverStatus.AccuracyLimit;
                                pCalculationSuccessful = false;
                                break;
                            case 1:
                            default:
                                pSolverStatus = vibSIMErrors.TSolverStatus.Unspecified;
                                pCalculationSuccessful = false;
                                break;
                        }
                    }
                }
                else
                {
                    // Lines starting with "P " are progress reports whose first number is the
                    // completed fraction; they are not logged.
                    if (e.Data.IndexOf("P ") == 0)
                    {
                        System.Text.RegularExpressions.Regex SearchNumber = new System.Text.RegularExpressions.Regex(@"[\+\-]?\d+([\.|,]\d*)?([e|E][\+\-]?\d+)?");
                        System.Text.RegularExpressions.MatchCollection ResultString = SearchNumber.Matches(e.Data);
                        if (ResultString.Count > 0)
                        {
                            pSolverProgress = double.Parse(ResultString[0].Value.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
                            // Progress is capped at 1 so listeners never see more than 100%.
                            if (pSolverProgress > 1d)
                                pSolverProgress = 1d;
                            if (this.SolverProgressed_Event != null)
                            {
                                this.SolverProgressed_Event(this, new TSolverEventArgs(pSolverStatus, pSolverProgress, pSolverElapsedTime));
                            }
                        }
                    }
                    else
                    {
                        this.SolverLog.Add(e.Data);
                    }
                }
			}
		}


		/// <summary>
		/// Terminate current calculation.
		/// </summary>
		public void TerminateSolver()
		{
			// Without a running calculation, or once the solver has exited and only its results
			// are read, there is no live process to kill. The status is set before the kill, so
			// that SolverExited, which runs on exit, passes it on and then resets it.
			if (!pCalculating || Solver.HasExited)
				return;
			pSolverStatus = vibSIMErrors.TSolverStatus.SolverTerminatedByUser;
			pSolverProgress = 0;
			Solver.Kill();
		}


		private void SolverExited(object sender, EventArgs e)
		{
            // Waiting for the exit also waits until the redirected output is read to its end, so
            // the last lines, the return code among them, arrive before the results are read. A
            // solver that never started has nothing to wait for.
            if (pSolverStatus != vibSIMErrors.TSolverStatus.SolverStartFailed)
                Solver.WaitForExit();
			// A run reporting OK may end before its last progress line reached 1, so listeners get
			// a final 100% progress event.
			if ((pSolverStatus == vibSIMErrors.TSolverStatus.OK) && pSolverProgress<1)
			{
				pSolverProgress = 1;
                if (this.SolverProgressed_Event != null)
                {
                    this.SolverProgressed_Event(this, new TSolverEventArgs(pSolverStatus, pSolverProgress, pSolverElapsedTime));
                }
			}

			// The solver input and its side files are named after the random base name from
			// Calculate and are removed once the run ends; File.Delete does nothing for a file
			// that does not exist.
			string Fl = pSolverPath + Path.DirectorySeparatorChar + pSolverFile + ".vsp";
			File.Delete(Fl);
			Fl = pSolverPath + Path.DirectorySeparatorChar + pSolverFile + ".vo2";
			File.Delete(Fl);
			Fl = pSolverPath + Path.DirectorySeparatorChar + pSolverFile + ".alp";
			File.Delete(Fl);
			for (int i = 0; i < this.Rotors.Count; i++)
			{
				// Per-rotor files carry the 1-based rotor position directly after the base name,
				// before the extension.
				Fl = (pSolverPath + Path.DirectorySeparatorChar + pSolverFile) + (i + 1) + ".alp";
				File.Delete(Fl);
			}
			Fl = pSolverPath + Path.DirectorySeparatorChar + pSolverFile + ".vou";

			Regex SearchNumber = new Regex("[\\+\\-]?\\d+([\\.|,]\\d*)?([e|E][\\+\\-]?\\d+)?");
			try
			{
				using StreamReader MyReader = new StreamReader(Fl);
				int numberOfRotors = 0;
				int numberOfAlpha = 0;
				for (int i = 0; i < Rotors.Count; i++)
				{
					if (!Rotors[i].IsSuspended)
					{
						numberOfRotors++;
						if ((Rotors[i].Excenter2.Active && Rotors[i].Excenter2Actualisation.DataAvailable()))
							numberOfAlpha ++;
					}
				}
                // Per coordinate block: frame x, y, psi plus one phi per active rotor; suspended
                // rotors are not counted because the solver never received them.
                int valuesPerCoordinate = 3 + numberOfRotors;
                // Each result line holds the time, then three blocks (one per index 0..2) of x, y,
                // psi and one phi per active rotor, then three alpha values per rotor with a
                // usable second excenter. Example: 2 active rotors, 1 with alpha data: 1 + 3*5 +
                // 3*1 = 19 numbers.
                int expectedTokensInLine = 1 + 3 * valuesPerCoordinate + 3 * numberOfAlpha;

                // find out how many lines make sense
                int correctResultLineCount = 0;
                string MyString;
                // First pass only counts lines whose number count matches exactly, so headers, log
                // text and truncated lines are skipped and the result arrays can be sized before
                // parsing.
                while ((MyString = MyReader.ReadLine()) != null)
                {
                    MatchCollection ResultString = SearchNumber.Matches(MyString);
                    if (ResultString.Count != expectedTokensInLine)
                        continue;
                    correctResultLineCount++;
				}
				Time = new double [correctResultLineCount];
				for (int i = 0; i < 3; i++)
				{
					this.Frame.x[i] = new double [correctResultLineCount];
					this.Frame.y[i] = new double [correctResultLineCount];
					this.Frame.psi[i] = new double [correctResultLineCount];
				}
				// Every rotor gets arrays of the new length, including suspended ones, so indexing
				// by time step never meets an array from an older run; their values stay zero.
				for (int i = 0; i < Rotors.Count; i++)
				{
					for (int j = 0; j < 3; j++)
					{
						this.Rotors[i].phi[j] = new double [correctResultLineCount];
						this.Rotors[i].alpha[j] = new double [correctResultLineCount];
					}
				}
				// Rewinding the base stream restarts the second pass at the top; the reader has
				// hit end of stream by now, so the same lines are seen again.
				MyReader.BaseStream.Position = 0;
				correctResultLineCount = 0;
				// Second pass must apply the same token-count filter as the first, otherwise the
				// write index would run past the arrays sized from that count.
				while ((MyString = MyReader.ReadLine()) != null)
				{
					MatchCollection ResultString = SearchNumber.Matches(MyString);

                    if (ResultString.Count != expectedTokensInLine)
                        continue;
					
					// real line of results
					this.Time[correctResultLineCount] = double.Parse(ResultString[0].Value.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
					for (int i = 0; i < 3; i++)
					{
						// Block i starts at 1 + i*valuesPerCoordinate. Example with 2 active
						// rotors: block 1 starts at token 6, so x=6, y=7, psi=8, phi=9 and 10.
						this.Frame.x[i][correctResultLineCount] = double.Parse(ResultString[1 + i * valuesPerCoordinate].Value.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
						this.Frame.y[i][correctResultLineCount] = double.Parse(ResultString[1 + i * valuesPerCoordinate + 1].Value.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
						this.Frame.psi[i][correctResultLineCount] = double.Parse(ResultString[1 + i * valuesPerCoordinate + 2].Value.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
					}
                    // jj counts only non-suspended rotors, because phi columns exist only for
                    // rotors that were written to the solver input.
                    int jj = 0;
					for (int j=0; j<Rotors.Count; j++)
					{
                        if (Rotors[j].IsSuspended)
                            continue;
						for (int i = 0; i < 3; i++)
						{
							this.Rotors[j].phi[i][correctResultLineCount] = double.Parse(ResultString[1 + i * valuesPerCoordinate + 3 + jj].Value.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
						}
                        jj++;
					}
					// Alpha values follow all three coordinate blocks, ordered by index i first
					// and rotor second; k walks that order across both loops.
					int k = 0;
					for (int i = 0; i < 3; i++)
					{
						for (int j = 0; j < Rotors.Count; j++)
						{
							// This filter must match the one used to count numberOfAlpha, or the
							// alpha columns shift onto the wrong rotors.
							if ((this.Rotors[j].IsSuspended) || (!Rotors[j].Excenter2.Active || !Rotors[j].Excenter2Actualisation.DataAvailable()))
								continue;
							this.Rotors[j].alpha[i][correctResultLineCount] = double.Parse(ResultString[1 + 3 * valuesPerCoordinate + k].Value.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
							k++;
						}
					}
					correctResultLineCount++;
				}
				MyReader.Close();
			}
			catch
			{
				pCalculationSuccessful = false;
				// Results that cannot be read make a run that the solver reported as good fail.
				if (pSolverStatus == vibSIMErrors.TSolverStatus.OK)
					pSolverStatus = vibSIMErrors.TSolverStatus.Unspecified;
			}
			File.Delete(Fl);
			// Results read from the file match the current project state, so the
			// changed-since-calculation mark is cleared only on success.
			if (this.CalculationSuccessful)
				this.SetUnchangedSinceCalc();
			for (int i = 0; i < vibSIMData.DiagWindows.Count; i++)
				vibSIMData.DiagWindows[i].ShowChanges();
			Fl = pSolverPath + Path.DirectorySeparatorChar + "vib.err";
			File.Delete(Fl);
            // The run ends before its listeners are told: its handlers are dropped, so callers
            // must subscribe again for every Calculate call, and the status is reset, so that a
            // run started now, even by a listener, is not touched by this one. The event still
            // carries the final status and elapsed time.
            TSolverFinished Finished = SolverFinished_Event;
            TSolverEventArgs Args = new TSolverEventArgs(pSolverStatus, pSolverProgress, pSolverElapsedTime);
            SolverFinished_Event = null;
            SolverProgressed_Event = null;
            pSolverStatus = vibSIMErrors.TSolverStatus.SolverNotRunning;
            Solver.Close();
            Solver.Dispose();
            pCalculating = false;
            if (Finished != null)
            {
                Finished(this, Args);
            }
        }


		/// <summary>
		/// Start calculation of current project.
		/// </summary>
		public void Calculate()
		{
			// A second call during a run is ignored so only one solver process and one set of
			// temporary files exist at a time.
			if (pCalculating)
				return;
			pCalculationSuccessful = false;
			this.pCalculating = true;
			this.pSolverStatus = vibSIMErrors.TSolverStatus.Pending;
			this.pSolverStartTime = System.DateTime.Now;
			// The log is cleared before the path check so an early failure does not show messages
			// from the previous run.
			this.SolverLog.Clear();
			pSolverPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + System.IO.Path.DirectorySeparatorChar + vibSIMData.Resources.SolverDirectoryRelative;
			if (!System.IO.Directory.Exists(pSolverPath))
			{
				this.pSolverStatus = vibSIMErrors.TSolverStatus.SolverPathMissing;
				this.pCalculating = false;
                // Early failures raise the finished event directly, since no process will exit to
                // trigger SolverExited, and drop the handlers as SolverExited does.
                if (this.SolverFinished_Event != null)
                {
                    this.SolverFinished_Event(this, new TSolverEventArgs(pSolverStatus, pSolverProgress, pSolverElapsedTime));
                }
                SolverFinished_Event = null;
                SolverProgressed_Event = null;
				return;
			}
			// The random name without its dot serves as a base name that the solver extends with
			// its own suffixes.
			pSolverFile = Path.GetRandomFileName().Replace(".", "");
			string SolverFilePath;
			SolverFilePath = pSolverFile + ".vsp";
			try
			{
				// Encode must run before ToText(true) so the integer parameters written to the
				// file reflect the current rotor count and indices.
				this.Encode();
				System.IO.StreamWriter MyWriter = new System.IO.StreamWriter(pSolverPath + Path.DirectorySeparatorChar + SolverFilePath);
                MyWriter.Write(this.ToText(true));
				MyWriter.Close();
			}
			catch
			{
				this.pSolverStatus = vibSIMErrors.TSolverStatus.FileWriteError;
				this.pCalculating = false;
                if (this.SolverFinished_Event != null)
                {
                    this.SolverFinished_Event(this, new TSolverEventArgs(pSolverStatus, pSolverProgress, pSolverElapsedTime));
                }
                SolverFinished_Event = null;
                SolverProgressed_Event = null;
				return;
			}

			// A fresh collection replaces the log, so a consumer holding the old reference keeps
			// the messages from before the replacement.
			SolverLog = new Collection<string>();
			this.pSolverProgress = 0;
			Solver = new System.Diagnostics.Process();
			// Needed for the Exited event to fire; SolverExited reads the results and ends the
			// calculation state.
			Solver.EnableRaisingEvents = true;
			Solver.Exited += new EventHandler(SolverExited);
			Solver.OutputDataReceived += new DataReceivedEventHandler(Solver_OutputDataReceived);
			Solver.StartInfo.FileName = pSolverPath + Path.DirectorySeparatorChar + vibSIMData.Resources.SolverExeFile;
			Solver.StartInfo.Arguments = SolverFilePath;
			Solver.StartInfo.ErrorDialog = false;
			Solver.StartInfo.UseShellExecute = false;
			Solver.StartInfo.CreateNoWindow = true;
			Solver.StartInfo.WorkingDirectory = pSolverPath;
			// Standard output is redirected so progress and return-code lines arrive through
			// OutputDataReceived; BeginOutputReadLine must follow Start.
			Solver.StartInfo.RedirectStandardOutput = true;
			Solver.StartInfo.RedirectStandardInput = true;
			try
			{
				Solver.Start();
				this.Solver.BeginOutputReadLine();
			}
			catch
			{
				this.pSolverStatus = vibSIMErrors.TSolverStatus.SolverStartFailed;
                // A failed start goes through the normal exit path so pCalculating is reset,
                // temporary files are deleted and listeners are told.
                SolverExited(this, new EventArgs());
			}
		}


        /// <summary>
        /// Returns the position of the ItemWithResult in index as defined by the specification.
        /// </summary>
        public override int Index()
        {
            // The project is not a numbered item; -2 marks it apart from rotor positions, which
            // start at 1.
            return -2;
        }


        /// <summary>
        /// Return project reference.
        /// </summary>
        public override TProject Project
        {
            get
            {
                return this;
            }
        }


        /// <summary>
        /// Return project filename.
        /// </summary>
        public string FileName
        {
            get
            {
                return pFileName;
            }
        }


        /// <summary>
        /// Adds rotor to project.
        /// </summary>
        /// <param name="Rotor">Rotor to add to project.</param>
        public void AddRotor(TRotor Rotor)
        {
            // A null rotor is rejected before it enters the collection, where later loops would
            // fail on it.
            if (Rotor == null)
                throw new ArgumentException();

            Rotors.Add(Rotor);
            Rotor.pHost = this;
            this.MarkAsChanged();
        }


        /// <summary>
        /// Removes rotor from project.
        /// </summary>
        /// <param name="Rotor">Rotor to remove from project.</param>
        public void RemoveRotor(TRotor Rotor)
        {
            this.Rotors.Remove(Rotor);
            // Clearing the host makes Project return null, so Index of a removed rotor reports -1.
            Rotor.pHost = null;
            this.MarkAsChanged();
        }


        /// <summary>
        /// Rotors, which belong to project.
        /// </summary>
        public Collection<TRotor> Rotors = new Collection<TRotor>();
    }
}
