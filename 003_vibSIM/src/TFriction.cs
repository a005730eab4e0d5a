/*
 * Holds friction coefficients and limits in pRealParam 0 to 5, each kept non-negative, and writes
 * them through the base ToVIN output. It belongs to the project and has no rotor. It sorts after
 * the frame, rotors and bearings, and its Check sets no flags whatever the values.
 */
using System;

namespace vibSIM {
    /// <summary>
    /// undocumented
    /// </summary>
    public class TFriction : TInputBase, IComparable {
        /// <summary>
        /// undocumented
        /// </summary>
        public TFriction() :  base() {
        }
        
        public override TRotor Rotor {
            get { return (null); }
        }

        public override TProject Project {
            get {
                return (Host.Project);
            }
        }

        public int CompareTo(object C) {
            // Friction sorts last: it returns +1 against a frame, rotor or bearing and 0 against
            // friction, and any other type throws.
            if (C is TFrame) {
                return (+1);
            } else if (C is TRotor) {
                return (+1);
            } else if (C is TBearing) {
                return (+1);
            } else if (C is TFriction) {
                return (0);
            } else {
                throw new ArgumentException("Can not compare TFriction to current argument of CompareTo");
            }
        }
        
        public override void CorrectData() { }

        public override void Encode() {
            // Slot 0 carries a fixed 2, where a bearing writes 1.
            pIntParam[0] = 2;
        }

        public override string ToText(bool ForCalculation) {
            // Suspended friction is left out only for the calculation.
            if (ForCalculation && base.IsSuspended) return ("");
            return (base.ToVIN(ForCalculation));
        }

        public override int Index() {
            // Returns the same -2 as the bearing and frame.
            return (-2);
        }
        override public void Check() {
            base.pWarnings = 0;
            base.pErrors = 0;
            // Flags are zeroed before the suspension test, so a suspended item reports nothing.
            if (base.IsSuspended) return;
            // No flag value is ever added, so pErrors and pWarnings both end as zero.
            TErrors TErrors = TErrors.none;
            base.pErrors = (UInt64)TErrors;
            TWarnings TWarnings = TWarnings.none;
            base.pWarnings = (UInt64)TWarnings;
        }

        [System.Flags()]
        public enum TErrors : ulong {
            none = 0,
            TooSmall = 1,
            ErrorsInRefs = 2
        }
        [System.Flags()]
        public enum TWarnings : ulong {
            none = 0,
            WarningsInRefs = 2
        }
        public Double myx {
            get { return (base.pRealParam[0]); }
            set {
                // Each setter here ignores negative and unchanged values. Setting myx to -0.1 or
                // to its current value changes nothing and calls nothing.
                if (value < 0.0 || value == base.pRealParam[0])
                    return;
                base.pRealParam[0] = value;
                base.MarkAsChanged();
            }
        }

        public Double myy {
            get { return (base.pRealParam[1]); }
            set {
                if (value < 0.0 || value == base.pRealParam[1])
                    return;
                base.pRealParam[1] = value;
                base.MarkAsChanged();
            }
        }

        public Double mypsi {
            get { return (base.pRealParam[2]); }
            set {
                if (value < 0.0 || value == base.pRealParam[2])
                    return;
                base.pRealParam[2] = value;
                base.MarkAsChanged();
            }
        }

        public Double Fx {
            get { return (base.pRealParam[3]); }
            set {
                // Fx, Fy and Mpsi follow the same rule, so zero is the smallest value they can
                // hold.
                if (value < 0.0 || value == base.pRealParam[3])
                    return;
                base.pRealParam[3] = value;
                base.MarkAsChanged();
            }
        }

        public Double Fy {
            get { return (base.pRealParam[4]); }
            set {
                if (value < 0.0 || value == base.pRealParam[4])
                    return;
                base.pRealParam[4] = value;
                base.MarkAsChanged();
            }
        }

        public Double Mpsi {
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
