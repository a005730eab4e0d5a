/*
 * Holds a 32-bit integer that is edited as text and filled from a string through Parse.
 */
using System;
using System.Windows.Forms;

namespace DalraRex
{
	public class EditorDataInteger : ParsedEditorData
	{
		public Int32 Value;

		public EditorDataInteger() { }
		public EditorDataInteger(Int32 AValue) { Value = AValue; }

		/// <summary>
		/// Malformed, out-of-range or null text returns false and leaves Value as it was.
		/// </summary>
		public override bool Parse(string s)
		{ try { Value = Int32.Parse(s); return true; } catch { return false; } }
	}
}
