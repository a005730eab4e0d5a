/*
 * Holds a bearing's six non-negative coefficients in pRealParam slots 0 to 5 and writes them
 * through the base ToVIN output. The frame, rotors, bearings and friction share one ordering
 * through CompareTo, and in it a bearing sorts after the frame and rotors and before friction. Its
 * Rotor is null and its Project comes from the host, so it belongs to the project and not to a
 * rotor.
 */
using System;

namespace vibSIM {
    public class TBearing : TInputBase, IComparable {

        internal TBearing() : base() {
        }

        //
        // Properties
        //
        public override TRotor Rotor {
            get { return (null); }
        }

        public override TProject Project {
            get {
                return (Host.Project);
            }
        }

        //
        // Methods
        //
        public int CompareTo(object C) {
            // Returns +1 against a frame or rotor, 0 against another bearing and -1 against
            // friction. These values match what TFrame and TFriction return from their side, and
            // any other type throws.
            if (C is TFrame) {
                return (+1);
            } else if (C is TRotor) {
                return (+1);
            } else if (C is TBearing) {
                return (0);
            } else if (C is TFriction) {
                return (-1);
            } else throw new ArgumentException("Can not compare TMotionDemand to current argument of CompareTo");
        }

        public override void CorrectData() { }

        public override void Encode() {
            // Slot 0 of pIntParam carries a fixed 1 for a bearing, where friction writes 2 and the
            // control writes 9.
            pIntParam[0] = 1;
        }

        public override string ToText(bool ForCalculation) {
            // A suspended bearing yields an empty string only for the calculation, and it is still
            // written otherwise.
            if (ForCalculation && base.IsSuspended) return ("");
            return (base.ToVIN(ForCalculation));
        }

        public override int Index() {
            return (-2);
        }

        public override void Check() {
          // Flags are cleared first so a suspended bearing reports nothing, and only an active one
          // goes on to the base checks.
          base.pWarnings = 0;
          base.pErrors = 0;
          if (base.IsSuspended) return;
          base.Check();
        }

        //
        // Nested Types
        //
        [System.Flags()]
        public enum TErrors : ulong {
            none = 0,
            MotionMissing = 4096
        }

        [System.Flags()]
        public enum TWarnings : ulong {
            none = 0
        }

        //
        // Properties
        //
        public Double cx {
            get { return (base.pRealParam[0]); }
            set {
                // Each coefficient setter ignores a negative value and an unchanged one, so
                // MarkAsChanged runs only on a real change. For example, setting cx from 2.0 to
                // 2.0 or to -1.0 leaves it as it is.
                if (value < 0.0 || value == base.pRealParam[0])
                    return;
                base.pRealParam[0] = value;
                base.MarkAsChanged();
            }
        }
        public Double cy {
            get { return (base.pRealParam[1]); }
            set {
                if (value < 0.0 || value == base.pRealParam[1])
                    return;
                base.pRealParam[1] = value;
                base.MarkAsChanged();
            }
        }
        public Double cpsi {
            get { return (base.pRealParam[2]); }
            set {
                if (value < 0.0 || value == base.pRealParam[2])
                    return;
                base.pRealParam[2] = value;
                base.MarkAsChanged();
            }
        }
        public Double bx {
            get { return (base.pRealParam[3]); }
            set {
                if (value < 0.0 || value == base.pRealParam[3])
                    return;
                base.pRealParam[3] = value;
                base.MarkAsChanged();
            }
        }
        public Double by {
            get { return (base.pRealParam[4]); }
            set {
                if (value < 0.0 || value == base.pRealParam[4])
                    return;
                base.pRealParam[4] = value;
                base.MarkAsChanged();
            }
        }
        public Double bpsi {
            get { return (base.pRealParam[5]); }
            set {
                if (value < 0.0 || value == base.pRealParam[5])
                    return;
                base.pRealParam[5] = value;
                base.MarkAsChanged();
            }
        }
    }
}
