/*
 * Editor value holders. The integer and double versions accept text only when it parses and lies
 * within an inclusive Min..Max range. The string-array version keeps a private copy of its choices
 * plus a selected index, and the bool version holds a single flag.
 */
using System;
using System.Windows.Forms;

namespace DalraRex
{
	#region EditorData

	public class EditorDataIntegerRange : EditorDataInteger {
		/// <summary>
		/// Min and Max default to zero, so an instance built without bounds accepts only 0 in
		/// Parse.
		/// </summary>
		public int Min, Max, Increment = 1;

		public EditorDataIntegerRange() {
		}
		public EditorDataIntegerRange(int AValue) : base(AValue) {
		}
		public EditorDataIntegerRange(int AValue, int AMin, int AMax, int AIncrement) : base(AValue) {
			Min = AMin;
			Max = AMax;
			Increment = AIncrement;
		}
		/// <summary>
		/// Parses with the current culture. Null, badly formed or overflowing text is caught and
		/// returns false, and so does a value outside the range; in both cases Value is left
		/// unchanged. With Min 1 and Max 10, "10" is stored but "11" is not.
		/// </summary>
		public override bool Parse(string s) {
			int i;
			try {
				i = int.Parse(s);
				if (Min <= i && i <= Max) {
					this.Value = i;
					return true;
				} else {
					return false;
				}
			} catch {
				return false;
			}
		}
	}

	public class EditorDataDoubleRange : EditorDataDouble {
		public double Min, Max;

		public EditorDataDoubleRange() {
		}
		public EditorDataDoubleRange(double AValue) : base(AValue) {
		}
		public EditorDataDoubleRange(double AValue, double AMin, double AMax) : base(AValue) {
			Min = AMin;
			Max = AMax;
		}

		/// <summary>
		/// The decimal separator comes from the current culture, so "1.5" may fail or parse
		/// differently in a culture that uses a comma.
		/// </summary>
		public override bool Parse(string s) {
			double d;
			try {
				d = double.Parse(s);
				if (Min <= d && d <= Max) {
					this.Value = d;
					return true;
				} else {
					return false;
				}
			} catch {
				return false;
			}
		}
	}

	public class EditorDataStringArray : EditorData {
		public string[] StringArray;
		public int Index = -1;

		public EditorDataStringArray() {
		}
		/// <summary>
		/// Copying means later changes to the caller's array are not seen here. A null or empty
		/// array becomes a single null entry, and an index past the end becomes 0; a negative index
		/// is kept as given.
		/// </summary>
		public EditorDataStringArray(string[] AStringArray, int AIndex) {
			if (AStringArray != null && AStringArray.Length > 0) {
				StringArray = new string[AStringArray.Length];
				AStringArray.CopyTo(StringArray, 0);
			} else {
				StringArray = new string[1];
			}
			if (AIndex < StringArray.Length) {
				Index = AIndex;
			} else {
				Index = 0;
			}
		}
	}

	public class EditorDataBool: EditorData {
		public bool Value;

		public EditorDataBool() {
		}
		public EditorDataBool(bool AValue) {
			Value = AValue;
		}
	}
	#endregion
}
