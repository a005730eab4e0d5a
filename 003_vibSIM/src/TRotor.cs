using System;
using System.Collections.ObjectModel;
using System.Text;

namespace vibSIM
{
    /// <summary>
    /// A rotor consists of two excenters.
    /// </summary>
    public class TRotor :  TInputBase, System.IComparable
    {
        /// <summary>
        /// Error status declaration.
        /// </summary>
        [FlagsAttribute]
        public enum TErrors : ulong
        {
            /// <summary>
            /// No Error
            /// </summary>
            none = 0,
            /// <summary>
            /// First Excenter inactive
            /// </summary>
            Excenter1Inactive = 0x1
        }

        /// <summary>
        /// Warning status declaration.
        /// </summary>
        [FlagsAttribute]
        public enum TWarnings : ulong
        {
            /// <summary>
            /// No warnings
            /// </summary>
            none = 0,
            /// <summary>
            /// Second Excenter inactive
            /// </summary>
            Excenter2Inactive = 0x1,
            /// <summary>
            /// Second Excenter not rotating
            /// </summary>
            Excenter2NoMotion = 0x2
        }


        /// <summary>
        /// First excenter of rotor.
        /// </summary>
        public TExcenter Excenter1;
        /// <summary>
        /// Second excenter of rotor.
        /// </summary>
        public TExcenter Excenter2;
        /// <summary>
        /// Motion of second excenter.
        /// </summary>
        public TExcenterActualisation Excenter2Actualisation;

        /// <summary>
        /// Calculation results: phi between start and end values
        /// </summary>
        public double[][] phi;
        /// <summary>
        /// Calculation results: alpha between start and end values
        /// </summary>
        public double[][] alpha;


        /// <summary>
        /// Constructor.
        /// </summary>
        public TRotor()
        {
            this.Excenter1 = new TExcenter();
            this.Excenter1.pHost = this;
            this.Excenter2 = new TExcenter();
            this.Excenter2.pHost = this;
            this.Excenter2Actualisation = new TExcenterActualisation();
            this.Excenter2Actualisation.pHost = this;
            // Three result series per quantity; SolverExited fills them with arrays of one entry
            // per time step.
            this.phi = new double[3][];
            this.alpha = new double[3][];
        }


        /// <summary>
        /// Overrides default string representation of an object
        /// </summary>
        public override string ToString()
        {
            return "Rotor " + this.Index().ToString();
        }


        /// <summary>
        /// Checks all fields of the item to be sane.
        /// </summary>
        public override void CorrectData()
        {
            // Rotation direction is stored as -1, 0 or 1; out-of-range values are clamped to the
            // nearest bound.
            if (this.pIntParam[3] < -1)
                this.pIntParam[3] = -1;
            else if (this.pIntParam[3] > 1)
                this.pIntParam[3] = 1;
        }


        /// <summary>
        /// Encodes all items of this item and children for solver;
        /// every item filled with sane data to be put in its projects encode-sequence.
        /// </summary>
        public override void Encode()
        {
            this.pIntParam[0] = 0;
            this.pIntParam[1] = this.Index();
            this.pIntParam[2] = 0;
            this.Excenter1.Encode();
            this.Excenter2.Encode();
            this.Excenter2Actualisation.Encode();
        }


        /// <summary>
        /// Format item in human-readable text.
        /// </summary>
        /// <param name="ForCalculation">
        /// Set to true, get format for rotor's input file.
        /// Set to false, get format for display.
        /// </param>
        /// <returns>The formated text.</returns>
        public override string ToText(bool ForCalculation)
        {
            if (ForCalculation && this.IsSuspended)
                return "";
            StringBuilder MySB = new StringBuilder();
            if (ForCalculation)
                this.pIntParam[1] = this.IndexOfNotSuspended();
            MySB.Append(this.ToVIN(ForCalculation));
            MySB.Append(this.Excenter1.ToText(ForCalculation));
            MySB.Append(this.Excenter2.ToText(ForCalculation));
            return MySB.ToString();
        }


        /// <summary>
        /// Returns the position of the ItemWithResult in index as defined by the specification.
        /// </summary>
        public override int Index()
        {
            // -1 means not attached to a project; -2 means attached but not found in its rotor
            // list.
            if (this.Project == null)
                return -1;
            // Positions are 1-based and count suspended rotors too, unlike IndexOfNotSuspended.
            int ix = 1;
            for (int i=0; i<Project.Rotors.Count; i++)
            {
                if (Project.Rotors[i] == this)
                    return ix;
                ix++;
            }
            return -2;
        }


        /// <summary>
        /// Returns the position of the ItemWithResult in index as defined by the specification.
        /// </summary>
        public int IndexOfNotSuspended()
        {
            // A suspended rotor has no solver index and gets -1.
            if (ItemIsSuspended)
                return -1;
            int ix = 1;
            for (int i=0; i<Project.Rotors.Count; i++)
            {
                if (Project.Rotors[i].ItemIsSuspended)
                    continue;
                if (Project.Rotors[i] == this)
                    return ix;
                ix++;
            }
            return -2;
        }


        /// <summary>
        /// Return rotor reference.
        /// </summary>
        public override TRotor Rotor
        {
            get
            {
                return this;
            }
        }


        /// <summary>
        /// Return project reference.
        /// </summary>
        public override TProject Project
        {
            get
            {
                return (TProject)pHost;
            }
        }


        /// <summary>
        /// Classifies objects for sorting.
        /// </summary>
        /// <param name="C">Object to classify.</param>
        /// <returns>
        /// Integer value that defines 
        /// - equal meanings if item and object have same type or 
        /// - the sorting order of the two.
        /// </returns>
        public int CompareTo(object C)
        {
            // Rotors sort equal to each other, after frames and before any other type.
            if (C is TRotor)
                return 0;
            if (C is TFrame)
                return 1;
            return -1;
        }


        /// <summary>
        /// Checks all items of this item and children.
        /// </summary>
        public override void Check()
        {
            // Flags are cleared first so a suspended rotor reports nothing, and its children are
            // not checked either.
            this.pWarnings = 0;
            this.pErrors = 0;
            if (this.IsSuspended)
                return;
            TErrors errs = TErrors.none;
            // An inactive first excenter is an error, while an inactive or motionless second
            // excenter is only a warning; the run still proceeds.
            if (!this.Excenter1.Active)
                errs |= TErrors.Excenter1Inactive;
            this.pErrors = (ulong)errs;
            TWarnings wrns = TWarnings.none;
            if (!this.Excenter2.Active)
                wrns |= TWarnings.Excenter2Inactive;
            if (!this.Excenter2Actualisation.DataAvailable())
                wrns |= TWarnings.Excenter2NoMotion;
            this.pWarnings = (ulong)wrns;
            this.Excenter1.Check();
            this.Excenter2.Check();
            this.Excenter2Actualisation.Check();
        }


        /// <summary>
        /// Tells whether children have warnings
        /// </summary>
        /// <param name="WithWarnings">array of items with warnings</param>
        /// <returns>true if children have warnings</returns>
		/// Hierarchy: Rotor
		/// Children: Excenters, Motion
		/// GrandChildren: -
		public override bool ChildHasWarnings(out TInputBase[] WithWarnings)
        {
            // A suspended rotor hides all child warnings, since it is not sent to the solver.
            if (this.IsSuspended)
            {
                WithWarnings = new TInputBase[0];
                return false;
            }
            TInputBase[] tmpWithWarnings;
            Collection<TInputBase> myWithWarnings = new Collection<TInputBase>();


            if (this.Excenter1.ItemHasWarnings)
                myWithWarnings.Add(this.Excenter1);
            if (Excenter1.ChildHasWarnings(out tmpWithWarnings))
            {
                for (int i = 0; i < tmpWithWarnings.Length; i++)
                    myWithWarnings.Add(tmpWithWarnings[i]);
            }
            if (this.Excenter2.ItemHasWarnings)
                myWithWarnings.Add(this.Excenter2);
            if (Excenter2.ChildHasWarnings(out tmpWithWarnings))
            {
                for (int i = 0; i < tmpWithWarnings.Length; i++)
                    myWithWarnings.Add(tmpWithWarnings[i]);
            }
            if (this.Excenter2Actualisation.ItemHasWarnings)
                myWithWarnings.Add(this.Excenter2Actualisation);
            if (Excenter2Actualisation.ChildHasWarnings(out tmpWithWarnings))
            {
                for (int i = 0; i < tmpWithWarnings.Length; i++)
                    myWithWarnings.Add(tmpWithWarnings[i]);
            }
            WithWarnings = new TInputBase[myWithWarnings.Count];
            for (int i = 0; i < myWithWarnings.Count; i++)
                WithWarnings[i] = (TInputBase)myWithWarnings[i];

            return (WithWarnings.Length > 0);
        }


        /// <summary>
        /// Tells whether children have errors
        /// </summary>
        /// <param name="WithErrors">array of items with errors</param>
        /// <returns>true if children have errors</returns>
        public override bool ChildHasErrors(out TInputBase[] WithErrors)
        {
            // A suspended rotor hides all child errors, so they do not block a calculation.
            if (this.IsSuspended)
            {
                WithErrors = new TInputBase[0];
                return false;
            }
            TInputBase[] tmpWithErrors;
            Collection<TInputBase> myWithErrors = new Collection<TInputBase>();


            if (this.Excenter1.ItemHasErrors)
                myWithErrors.Add(this.Excenter1);
            if (Excenter1.ChildHasErrors(out tmpWithErrors))
            {
                for (int i = 0; i < tmpWithErrors.Length; i++)
                    myWithErrors.Add(tmpWithErrors[i]);
            }
            if (this.Excenter2.ItemHasErrors)
                myWithErrors.Add(this.Excenter2);
            if (Excenter2.ChildHasErrors(out tmpWithErrors))
            {
                for (int i = 0; i < tmpWithErrors.Length; i++)
                    myWithErrors.Add(tmpWithErrors[i]);
            }
            if (this.Excenter2Actualisation.ItemHasErrors)
                myWithErrors.Add(this.Excenter2Actualisation);
            if (Excenter2Actualisation.ChildHasErrors(out tmpWithErrors))
            {
                for (int i = 0; i < tmpWithErrors.Length; i++)
                    myWithErrors.Add(tmpWithErrors[i]);
            }
            WithErrors = new TInputBase[myWithErrors.Count];
            for (int i = 0; i < myWithErrors.Count; i++)
                WithErrors[i] = (TInputBase)myWithErrors[i];

            return (WithErrors.Length > 0);
        }

        
        /// <summary>
        /// x-coordinate of rotor center in frame coordinate system (per unit length).
        /// </summary>
        public double PosXi
        {
            get
            {
                return this.pRealParam[0];
            }
            set
            {
                // Only a real change marks the project changed, which invalidates existing results
                // through HasValidResult.
                if (this.pRealParam[0] != value)
                {
                    this.pRealParam[0] = value;
                    this.MarkAsChanged();
                }
            }
        }


        /// <summary>
        /// y-coordinate of rotor center in frame coordinate system (per unit length).
        /// </summary>
        public double PosEta
        {
            get
            {
                return this.pRealParam[1];
            }
            set
            {
                if (this.pRealParam[1] != value)
                {
                    this.pRealParam[1] = value;
                    this.MarkAsChanged();
                }
            }
        }


        /// <summary>
        /// Translational drive air speed in frame coordinate system (per unit length per second).
        /// </summary>
        public double DriveVol
        {
            get
            {
                return this.pRealParam[2];
            }
            set
            {
                // Negative values are ignored without error, and setting the same value does not
                // mark the project as changed.
                if ((this.pRealParam[2] != value) && (value >= 0))
                {
                    this.pRealParam[2] = value;
                    this.MarkAsChanged();
                }
            }
        }


        /// <summary>
        /// Drive air pressure (bar).
        /// </summary>
        public double DrivePressure
        {
            get
            {
                return this.pRealParam[3];
            }
            set
            {
                if ((this.pRealParam[3] != value) && (value >= 0))
                {
                    this.pRealParam[3] = value;
                    this.MarkAsChanged();
                }
            }
        }


        /// <summary>
        /// Drive power (W). It has its own slot, 6, since slot 4 holds DriveMaxRPM, which the
        /// editor sets and project files store there.
        /// </summary>
        public double DrivePower
        {
            get
            {
                return this.pRealParam[6];
            }
            set
            {
                if ((this.pRealParam[6] != value) && (value >= 0))
                {
                    this.pRealParam[6] = value;
                    this.MarkAsChanged();
                }
            }
        }


        /// <summary>
        /// Drive max. rotation frequency (Hz).
        /// </summary>
        public double DriveMaxRPM
        {
            get
            {
                return this.pRealParam[4];
            }
            set
            {
                if ((this.pRealParam[4] != value) && (value >= 0))
                {
                    this.pRealParam[4] = value;
                    this.MarkAsChanged();
                }
            }
        }


        /// <summary>
        /// Drive load torque (Nm).
        /// </summary>
        public double DriveLoadTorque
        {
            get
            {
                return this.pRealParam[5];
            }
            set
            {
                if ((this.pRealParam[5] != value) && (value >= 0))
                {
                    this.pRealParam[5] = value;
                    this.MarkAsChanged();
                }
            }
        }

        /// <summary>
        /// Drive rotation direction.
        /// </summary>
        public TRotDir DriveRotDir
        {
            get
            {
                if (this.pIntParam[3] < 0)
                    return TRotDir.neg;
                else if (this.pIntParam[3] > 0)
                    return TRotDir.pos;
                else
                    return TRotDir.notset;
            }
            set
            {
                // notset and any other value are stored as 0, read back as notset.
                int NewValue = 0;
                if (value == TRotDir.neg)
                    NewValue = -1;
                else if (value == TRotDir.pos)
                    NewValue = 1;
                if (this.pIntParam[3] != NewValue)
                {
                    this.pIntParam[3] = NewValue;
                    this.MarkAsChanged();
                }
            }
        }
    }
}
