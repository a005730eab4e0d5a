/*
 * Holds a double that is edited as text and filled from a string through Parse.
 */
using System;
using System.Windows.Forms;

namespace DalraRex
{
	public class EditorDataDouble : ParsedEditorData
	{
		public Double Value;

		public EditorDataDouble() { }
		public EditorDataDouble(Double AValue) { Value = AValue; }

		/// <summary>
		/// Any parse exception returns false and leaves Value as it was, so the old number is kept.
		/// </summary>
		public override bool Parse(string s)
		{ try { Value = Double.Parse(s); return true; } catch { return false; } }
	}
}
