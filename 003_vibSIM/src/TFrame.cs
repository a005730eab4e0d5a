/*
 * Represents the machine frame, whose mass and rotational inertia are kept on the project in
 * pRealParam 0 and 1, not on the frame. It adds three jagged arrays x, y and psi of three rows
 * each. It sorts ahead of rotors, bearings and friction, and its Encode writes nothing.
 */
using System;

namespace vibSIM
{
    /// <summary>
    /// undocumented
    /// </summary>
    public class TFrame : TInputBase, System.IComparable
    {
        /// <summary>
        /// undocumented
        /// </summary>
       public double[][] x;
        /// <summary>
        /// undocumented
        /// </summary>
        public double[][] y;
        /// <summary>
        /// undocumented
        /// </summary>
        public double[][] psi;

        /// <summary>
        /// undocumented
        /// </summary>
        public TFrame()
            : base()
        {
            // Only the outer arrays are created, and each of their three rows stays null until
            // assigned.
            x = new double[3][]; y = new double[3][]; psi = new double[3][];
        }
        public override string ToString()
        {
            // Returns a fixed label, not the type name.
            return ("Frame");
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
        /// <summary>
        /// undocumented
        /// </summary>
        public int CompareTo(object C)
        {
            // The frame sorts before rotors, bearing and friction, as their CompareTo reports.
            if (C is TFrame)
            {
                return (0);
            }
            else if (C is TRotor)
            {
                return (-1);
            }
            else if (C is TBearing)
            {
                return (-1);
            }
            else if (C is TFriction)
            {
                return (-1);
            }
            else
            {
                throw new ArgumentException("Can not compare TGroup to current argument of CompareTo");
            }
        }
        /// <summary>
        /// undocumented
        /// </summary>
        public override void CorrectData() { }
        /// <summary>
        /// undocumented
        /// </summary>
        public override void Encode()
        {
        }
        /// <summary>
        /// undocumented
        /// </summary>
        public override int Index()
        {
            // Returns the same -2 as the bearing, friction and control.
            return (-2);
        }        

        [System.Flags()]
        public enum TErrors : UInt64
        {
            none = 0,
            MassIsNegative = 1,
            RotInertIsNegative = 2
        }

        [System.Flags()]
        public enum TWarnings : UInt64
        {
            none = 0,
            MassIsZero = 1,
            RotInertIsZero = 2
        }
        /// <summary>
        /// undocumented
        /// </summary>
        override public void Check()
        {
            pWarnings = 0;
            pErrors = 0;
            // A suspended frame reports no errors or warnings.
            if (IsSuspended) return;
            TErrors E = TErrors.none;
            // The setters refuse negatives, so these errors appear only when the project's values
            // were set some other way.
            if (Mass < 0.0) E |= TErrors.MassIsNegative;
            if (RotInert < 0.0) E |= TErrors.RotInertIsNegative;
            pErrors = (UInt64)E;
            // Warnings
            TWarnings W = TWarnings.none;
            // Zero is allowed but warned about. For example, a mass of 0 with an inertia of 3 sets
            // only MassIsZero.
            if (Mass == 0.0) W |= TWarnings.MassIsZero;
            if (RotInert == 0.0) W |= TWarnings.RotInertIsZero;
            pWarnings = (UInt64)W;
        }
        public Double Mass
        {
            get { return (Project.pRealParam[0]); }
            set
            {
                if (value < 0.0) return;
                // Writes go to the project and mark the project changed, not the frame, and an
                // equal value still marks it.
                Project.pRealParam[0] = value;
                Project.MarkAsChanged();
            }
        }
        public Double RotInert
        {
            get { return (Project.pRealParam[1]); }
            set
            {
                if (value < 0.0) return;
                Project.pRealParam[1] = value;
                Project.MarkAsChanged();
            }
        }
    }
}
