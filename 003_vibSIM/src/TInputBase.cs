/*
 * Holds the input data of one item in a host hierarchy: a fixed set of integer and real
 * parameters, a suspend flag, bitmasks for warnings and errors, and flags for changes since the
 * last save and since the last calculation. The parameters are written as VIN text: optional
 * comment lines, then one line of integers and one line of reals. MarkAsChanged sets both change
 * flags and refreshes every diagnostic window. The ChangedSince queries and the SetUnchanged
 * resets reach into the fixed sub-items of TProject and TRotor, and a rotor cascades on to its own
 * excenters. Suspension is inherited down the host chain, and the check and child queries are
 * virtual hooks that do nothing here.
 */
namespace vibSIM {
    using System;
    using System.Text;
    using System.Timers;
    using System.Windows.Forms;


    public class TInputBase {

        /// <summary>
        /// These counts drive every loop in CopyParamsFrom and ToVIN, so both arrays must have
        /// exactly these lengths.
        /// </summary>
        public const int IntParamLength = 5;
        public const int RealParamLength = 8;

        [Flags]
        public enum TErrors : ulong {
            none = 0x00
        };

        [Flags]
        public enum TWarnings : ulong {
            none = 0x00
        };

        /// <summary> Pointer to the hosting element in hierachy </summary>
        internal TInputBase pHost;

        private bool/*---*/pItemIsSuspended;
        private bool/*---*/pChangedSinceSave;
        private bool/*---*/pChangedSinceCalc;

        /// <summary>
        /// Both masks are bit sets in which any nonzero value means at least one warning or error,
        /// and Check clears them.
        /// </summary>
        internal ulong/*-*/pWarnings = 0;
        internal ulong/*-*/pErrors = 0;

        internal int[]/*-*/pIntParam = new int[IntParamLength];
        internal double[] pRealParam = new double[RealParamLength];

        internal string pAdjustFileName = ""; // May be "" if adjust file name is not dependent from current input file name


        public string[] Comment = new string[] { "" };

        internal TInputBase() {
        }

        public virtual TInputBase Host {
            get { return pHost; }
        }

        public virtual TRotor Rotor {
            get { return null; }
        }

        public virtual TProject Project {
            get { return null; }
        }

        /// <summary> Copy param arrays from source to this item </summary>
        public void CopyParamsFrom(TInputBase Source) {
            // Values are copied element by element into this item's own arrays, and CorrectData
            // then lets an override make the copied values consistent.
            for (int i = 0; i < IntParamLength; i++) pIntParam[i] = Source.pIntParam[i];
            for (int i = 0; i < RealParamLength; i++) pRealParam[i] = Source.pRealParam[i];
            pAdjustFileName = Source.pAdjustFileName;
            CorrectData();
        }

        /// <summary> Correct the input data to ensure consitency </summary>
        public virtual void CorrectData() { }

        /// <summary> Encode the input parameters into save codes </summary>
        public virtual void Encode() { }

        public virtual string ToText(bool ForCalculation) { return ""; }

        public virtual int Index() { return -2; }

        /// <summary> Test of the type code of the input item </summary>
        public bool Fits(int[] i0, int[] i1, int[] i2) {
            // Each array holds an index into pIntParam at element 0, followed by the accepted
            // values, and passes if any of those values matches. An array shorter than two passes
            // without being read. The assignment inside the if keeps the result of the last
            // comparison, and the loop stops at the first match. Example: for i0 = {1, 3, 4} with
            // pIntParam[1] = 4, the first comparison is false and the second is true, so OK0 is
            // true.
            bool OK0 = i0.Length < 2; for (int i = 1; i < i0.Length; i++) if (OK0 = i0[i] == pIntParam[i0[0]]) break;
            bool OK1 = i1.Length < 2; for (int i = 1; i < i1.Length; i++) if (OK1 = i1[i] == pIntParam[i1[0]]) break;
            bool OK2 = i2.Length < 2; for (int i = 1; i < i2.Length; i++) if (OK2 = i2[i] == pIntParam[i2[0]]) break;
            return OK0 && OK1 && OK2;
        }

        public override string ToString() {
            return this.GetType().ToString();
        }

        /// <summary> Generate a VIN text from the input data </summary>
        public virtual string ToVIN(bool ForCalculation) {
            // A suspended item is left out only of calculation text, and is still written when
            // saving.
            if (ForCalculation) { if (ItemIsSuspended) return ""; }
            StringBuilder st = new StringBuilder();

            // Comment lines are written only for saving, each with the prefix "C ".
            if (!ForCalculation)
                for (int C = 0; C < Comment.Length; C++)
                    st.AppendFormat("C {0}\r\n", Comment[C]);

            st.AppendFormat("{0}", pIntParam[0]);
            for (int i = 1; i < IntParamLength; i++)
                st.AppendFormat(" {0}", pIntParam[i]);
            // G8 gives at most eight significant digits, and the comma is replaced so a culture
            // that uses a decimal comma still writes a point. Example: 0.5 formats as "0,5" under
            // such a culture and is written as "0.5".
            string S = string.Format("{0:G8}", pRealParam[0]);
            st.AppendFormat("\r\n{0}", S.Replace(",", "."));
            for (int i = 1; i < RealParamLength; i++) {
                S = string.Format("{0:G8}", pRealParam[i]);
                st.AppendFormat(" {0}", S.Replace(",", "."));
            }
            st.AppendFormat("\r\n");
            return st.ToString();
        }

        /// <summary> Suspende this part from calculating </summary>
        public virtual void SetItemIsSuspended(bool value) {
            // Setting the value it already has leaves the flags as they are and refreshes no
            // windows.
            if (pItemIsSuspended != value) MarkAsChanged();
            pItemIsSuspended = value;
        }

        /// <summary> Access needed for the check box </summary>
        public bool ItemIsSuspended {
            get { return pItemIsSuspended; }
            set { SetItemIsSuspended(value); }
        }

        public bool HostIsSuspended {
            // This recurses through the whole host chain, because the host's IsSuspended includes
            // its own host in turn.
            get { return pHost != null && pHost.IsSuspended; }
        }

        public bool IsSuspended {
            get { return ItemIsSuspended || HostIsSuspended; }
        }

        public bool ItemChangedSinceSave {
            get {
                // A project's Control and a rotor's three excenters count as part of the item
                // itself, not as children.
                if (this is TProject) if (((TProject)this).Control.ChangedSinceSave) return true;
                if (this is TRotor) {
                    if (((TRotor)this).Excenter1.ChangedSinceSave) return true;
                    if (((TRotor)this).Excenter2.ChangedSinceSave) return true;
                    if (((TRotor)this).Excenter2Actualisation.ChangedSinceSave) return true;
                }

                return pChangedSinceSave;
            }
        }

        /// <summary>
        /// Only a project has children here: its rotors, bearing and friction. Every other item
        /// reports false.
        /// </summary>
        public bool ChildChangedSinceSave {
            get {
                if (this is TProject) {
                    for (int R = 0; R < ((TProject)this).Rotors.Count; R++)
                        if (((TProject)this).Rotors[R].ChangedSinceSave) return true;
                    if (((TProject)this).Bearing.ChangedSinceSave) return true;
                    if (((TProject)this).Friction.ChangedSinceSave) return true;
                    return false;
                }

                return false;
            }
        }

        public bool ChangedSinceSave {
            get { return ItemChangedSinceSave || ChildChangedSinceSave; }
        }



        /// <summary>
        /// The reset reaches every sub-item that ItemChangedSinceSave and ChildChangedSinceSave
        /// look at, so afterwards ChangedSinceSave is false. Each rotor reset in turn clears its
        /// own excenters.
        /// </summary>
        internal void SetUnchangedSinceSave() {
            pChangedSinceSave = false;

            if (this is TProject) {
                for (int R = 0; R < ((TProject)this).Rotors.Count; R++)
                    ((TProject)this).Rotors[R].SetUnchangedSinceSave();
                ((TProject)this).Bearing.SetUnchangedSinceSave();
                ((TProject)this).Friction.SetUnchangedSinceSave();
                ((TProject)this).Control.SetUnchangedSinceSave();
                return;
            }

            if (this is TRotor) {
                ((TRotor)this).Excenter1.SetUnchangedSinceSave();
                ((TRotor)this).Excenter2.SetUnchangedSinceSave();
                ((TRotor)this).Excenter2Actualisation.SetUnchangedSinceSave();
            }
        }

        /// <summary>
        /// This mirrors ItemChangedSinceSave, using the calculation flags instead.
        /// </summary>
        public bool ItemChangedSinceCalc {
            get {
                if (this is TProject) if (((TProject)this).Control.ChangedSinceCalc) return true;
                if (this is TRotor) {
                    if (((TRotor)this).Excenter1.ChangedSinceCalc) return true;
                    if (((TRotor)this).Excenter2.ChangedSinceCalc) return true;
                    if (((TRotor)this).Excenter2Actualisation.ChangedSinceCalc) return true;
                }

                return pChangedSinceCalc;
            }
        }

        public bool ChildChangedSinceCalc {
            get {
                if (this is TProject) {
                    for (int R = 0; R < ((TProject)this).Rotors.Count; R++)
                        if (((TProject)this).Rotors[R].ChangedSinceCalc) return true;
                    if (((TProject)this).Bearing.ChangedSinceCalc) return true;
                    if (((TProject)this).Friction.ChangedSinceCalc) return true;
                    return false;
                }

                return false;
            }
        }

        public bool ChangedSinceCalc {
            get { return ItemChangedSinceCalc || ChildChangedSinceCalc; }
        }




        /// <summary>
        /// This mirrors SetUnchangedSinceSave, so afterwards ChangedSinceCalc is false for the
        /// whole subtree.
        /// </summary>
        internal void SetUnchangedSinceCalc() {
            pChangedSinceCalc = false;

            if (this is TProject) {
                for (int R = 0; R < ((TProject)this).Rotors.Count; R++)
                    ((TProject)this).Rotors[R].SetUnchangedSinceCalc();
                ((TProject)this).Bearing.SetUnchangedSinceCalc();
                ((TProject)this).Friction.SetUnchangedSinceCalc();
                ((TProject)this).Control.SetUnchangedSinceCalc();
                return;
            }

            if (this is TRotor) {
                ((TRotor)this).Excenter1.SetUnchangedSinceCalc();
                ((TRotor)this).Excenter2.SetUnchangedSinceCalc();
                ((TRotor)this).Excenter2Actualisation.SetUnchangedSinceCalc();
            }

        }



        /// <summary>
        /// The save flag and the calculation flag are always set together, and each open diagnostic
        /// window in vibSIMData.DiagWindows is asked to show the change.
        /// </summary>
        internal void MarkAsChanged() {
            pChangedSinceSave = true;
            pChangedSinceCalc = true;
            for (int DW = 0; DW < vibSIMData.DiagWindows.Count; DW++)
                vibSIMData.DiagWindows[DW].ShowChanges();
        }




        public ulong Warnings { get { return pWarnings; } }
        public ulong Errors { get { return pErrors; } }

        /// <summary> Check input data and generate warnings and errors </summary>
        public virtual void Check() {
            // The base version only clears both masks, so an item without an override reports no
            // warnings or errors after Check.
            pWarnings = 0;
            pErrors = 0;
        }

        public bool ItemHasWarnings {
            get { return pWarnings != 0; }
        }

        /// <summary>
        /// By default an item has no children, so the method gives an empty array and returns
        /// false.
        /// </summary>
        public virtual bool ChildHasWarnings(out TInputBase[] WithWarnings) {
            WithWarnings = new TInputBase[0];
            return false;
        }

        /// <summary> Check if there are warnings in this or in its children </summary>
        public bool HasWarnings {
            get {
                TInputBase[] C;
                // Because of short-circuiting, the children are scanned only when the item itself
                // has no warnings, and the collected array is thrown away.
                return ItemHasWarnings || ChildHasWarnings(out C);
            }
        }

        public bool ItemHasErrors {
            get { return pErrors != 0; }
        }

        public virtual bool ChildHasErrors(out TInputBase[] WithErrors) {
            WithErrors = new TInputBase[0];
            return false;
        }

        /// <summary> Check if there are errors in this or in its children </summary>
        public bool HasErrors {
            get {
                TInputBase[] C;
                // As in HasWarnings, the children are queried only when the item has no errors of
                // its own.
                return ItemHasErrors || ChildHasErrors(out C);
            }
        }


    }


}
