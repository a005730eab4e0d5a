/*
 * Holds the time-integration settings for a calculation in two places. The start, end and step
 * times are in pRealParam 0 to 2, with the initial step, tol and eps in 3 to 5, and the
 * integration method, equation choice and check interval are in pIntParam 1 to 3. The constructor
 * loads the defaults through the property setters, which call MarkAsChanged, and then calls
 * SetUnchangedSinceCalc and SetUnchangedSinceSave. Check flags an empty time range or a
 * non-positive step as errors, and any departure from the defaults as a warning. The gravity
 * switch is stored on the project, not here.
 */
using System;

namespace vibSIM
{
    /// <summary>
    /// undocumented
    /// </summary>
    public class TControl : TInputBase, System.IComparable
    {
        public TControl()
            : base()
        {
            SetDefaultValues();
            this.SetUnchangedSinceCalc();
            SetUnchangedSinceSave();
        }
        [System.Flags()]
        public enum TErrors : UInt64
        {
            none = 0,
            TETS = 1,
            DeltaT0 = 2
        }
        [System.Flags()]
        public enum TWarnings : UInt64
        {
            none = 0,
            noDefault = 1
        }
        //
        // Properties
        //
        public override TRotor Rotor
        {
            get { return (null); }
        }

        public override TProject Project
        {
            get
            {
                return (Host.Project);
            }
        }
        private Double DefaultInitialTIncrement = 5.0e-7;
        private Double Defaulttol = 1.0e-2;
        private Double Defaulteps = 1.0e-14;
        private TIntegration DefaultIntegration = TIntegration.Park;
        private TEqn DefaultEqn = TEqn.AccConv;
        private int DefaultCheckInterval = 20;

        public int CompareTo(object C)
        {
            // A control takes no part in sorting, and comparing it with anything throws.
            throw new ArgumentException("Can not compare TControl");
        }
        public override void CorrectData()
        {
            // Clamps raw integer settings into the ranges the getters accept. For example, a
            // pIntParam[1] of 7 becomes 3 and a pIntParam[3] of -5 becomes 0.
            if (pIntParam[1] < 0) pIntParam[1] = 0; else if (pIntParam[1] > 3) pIntParam[1] = 3;
            if (pIntParam[2] < 0) pIntParam[2] = 0; else if (pIntParam[2] > 1) pIntParam[2] = 1;
            if (pIntParam[3] < 0) pIntParam[3] = 0; else if (pIntParam[3] > 9999) pIntParam[3] = 9999;
        }
        public override void Encode()
        {
            // Slot 0 carries a fixed 9 for the control record.
            pIntParam[0] = (int)9;
        }
        public override string ToText(bool ForCalculation)
        {
            if (ForCalculation && IsSuspended) return ("");
            return (ToVIN(ForCalculation));
        }
        public override int Index()
        {
            return (-2);
        }
        override public void Check()
        {
            pWarnings = 0;
            pErrors = 0;
            if (IsSuspended) return;
            // Errors
            TErrors E = TErrors.none;
            // The setters reject negative times but never compare TStart with TEnd, so an empty or
            // reversed range is caught only here. For example, a TStart of 1.0 with a TEnd of 1.0
            // sets TETS.
            if (this.TStart >= this.TEnd) E |= TErrors.TETS;
            if (this.TIncrement <= 0.0) E |= TErrors.DeltaT0;
            pErrors = (UInt64)E;
            // Warnings
            TWarnings W = TWarnings.none;
            // The warning compares only the six solver settings with the defaults, and the three
            // time values take no part.
            if (!AllOnDefault()) W |= TWarnings.noDefault;
            pWarnings = (UInt64)W;
        }
        public Boolean ConsiderGravity
        {
            // Stored in the project's pIntParam[3], where any positive value reads as true. The
            // setter writes 1 or 0 and marks the project changed only when the stored value
            // differs.
            get { return (Project.pIntParam[3] > 0); }
            set
            {
                int i = 0;
                if (value) i = 1;
                if (i != Project.pIntParam[3])
                {
                    Project.pIntParam[3] = i;
                    Project.MarkAsChanged();
                }
            }
        }
        public TIntegration Integration
        {
            get
            {
                // Values outside 0 to 3 read as Newmark instead of throwing, so raw data that
                // CorrectData has not clamped still yields a method.
                if (pIntParam[1] >= 0 && pIntParam[1] < 4)
                    return ((TIntegration)pIntParam[1]);
                else return (TIntegration.Newmark);
            }
            set
            {
                if (pIntParam[1] != (int)value)
                {
                    pIntParam[1] = (int)value;
                    MarkAsChanged();
                }
            }
        }
        public TEqn Eqn
        {
            get
            {
                // Only 0 and 1 are taken as stored, and anything else reads as Sekante.
                if (pIntParam[2] >= 0 && pIntParam[2] < 2)
                    return ((TEqn)pIntParam[2]);
                else return (TEqn.Sekante);
            }
            set
            {
                if (pIntParam[2] != (int)value)
                {
                    pIntParam[2] = (int)value;
                    MarkAsChanged();
                }
            }
        }
        public int CheckInterval
        {
            get { return (pIntParam[3]); }
            set
            {
                // Accepts 0 to 9999, the same range CorrectData clamps to. Unlike the other
                // setters here, it calls MarkAsChanged even when the value is unchanged.
                if (value >= 0 && value < 10000)
                {
                    pIntParam[3] = value;
                    MarkAsChanged();
                }
            }
        }

        public Double TStart
        {
            get { return (pRealParam[0]); }
            set
            {
                if (value < 0.0 || value == pRealParam[0])
                    return;
                pRealParam[0] = value;
                MarkAsChanged();
            }
        }
        public Double TEnd
        {
            get { return (pRealParam[1]); }
            set
            {
                if (value < 0.0 || value == pRealParam[1])
                    return;
                pRealParam[1] = value;
                MarkAsChanged();
            }
        }
        public Double TIncrement
        {
            get { return (pRealParam[2]); }
            set
            {
                // The step must be strictly positive, while TStart and TEnd accept zero. The same
                // strict rule holds for InitialTIncrement, tol and eps.
                if (value <= 0.0 || value == pRealParam[2])
                    return;
                pRealParam[2] = value;
                MarkAsChanged();
            }
        }
        public Double InitialTIncrement
        {
            get { return (pRealParam[3]); }
            set
            {
                if (value <= 0.0 || value == pRealParam[3])
                    return;
                pRealParam[3] = value;
                MarkAsChanged();
            }
        }
        public Double tol
        {
            get { return (pRealParam[4]); }
            set
            {
                if (value <= 0.0 || value == pRealParam[4])
                    return;
                pRealParam[4] = value;
                MarkAsChanged();
            }
        }
        public Double eps
        {
            get { return (pRealParam[5]); }
            set
            {
                if (value <= 0.0 || value == pRealParam[5])
                    return;
                pRealParam[5] = value;
                MarkAsChanged();
            }
        }
        public void SetDefaultValues()
        {
            // Returning early when everything is on default avoids any MarkAsChanged call. The
            // three time values are never touched here.
            if (AllOnDefault()) return;
            InitialTIncrement = DefaultInitialTIncrement;
            tol = Defaulttol;
            eps = Defaulteps;
            Integration = DefaultIntegration;
            Eqn = DefaultEqn;
            CheckInterval = DefaultCheckInterval;          
        }
        public Boolean AllOnDefault()
        {
            // Exact equality works here because each default is written from the same field it is
            // compared with.
            return
                InitialTIncrement == DefaultInitialTIncrement &&
                tol == Defaulttol &&
                eps == Defaulteps &&
                Integration == DefaultIntegration &&
                Eqn == DefaultEqn &&
                CheckInterval == DefaultCheckInterval;
        }
    }
}
