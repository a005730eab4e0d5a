using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalraRex
{
	public abstract class EditorData {}

	///	<summary>
	//		EditorData object to be used in conjunction with the folder browser
	//	</summary>
	public class EditorDataDirectory : EditorData {
		/// <summary>
		/// These defaults go into the folder browser unchanged unless the node's GetEditorData sets
		/// them.
		/// </summary>
		public Environment.SpecialFolder RootFolder=Environment.SpecialFolder.Personal;
		public string SelectedPath="";
		public bool ShowNewFolderButton=false;

		public EditorDataDirectory() {}
		public EditorDataDirectory(string ASelectedPath) {
			this.SelectedPath=ASelectedPath;
		}
	}

	///	<summary>
	//		EditorData object to be used in conjunction with an TreeNode that have a custom editor assigned (Editor style nodes ). 
	//		It encapsulates an object, that can be changed by the editor and passed to the node.
	//		Only this object is accessable by the editor. It gets initialized by a method 
	//		executed by the node using the GetEditorData method.
	///	</summary>
	public class EditorDataObject : EditorData {
		public object Data;
		public EditorDataObject() {}
		public EditorDataObject(object AData) {
			this.Data=AData;
		}
	}

	/// <summary>
	//		Base Class for all EditorDataXxxxx classes that can check an input receiced by 
	//		XNode editors. 
	/// </summary>
	public abstract class ParsedEditorData : EditorData {
		/// <summary>
		/// Returns false to reject the input; the node then keeps the inline editor open with the
		/// text selected.
		/// </summary>
		public abstract bool Parse(string s);
	}

	/// <summary>
	//		EditorData object to be used in conjunction with an TreeNode that have a
	//		TextBox editor assigned ( Editor style nodes). It encapsulates a string.
	/// </summary>
	public class EditorDataString : ParsedEditorData {
		public string Value="";
		public EditorDataString(){}
		public EditorDataString(string AValue) {
			this.Value=AValue;
		}
		public override bool Parse(string s) {
			// Any string is accepted, so a string node's editor always closes on commit.
			Value=s;
			return(true);
		}
	}
}
