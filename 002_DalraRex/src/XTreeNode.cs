/*
 * Extends the WinForms tree node so that a node can compute its own text and enabled state through
 * delegates and can be edited in place. Edit reads the node's value as an EditorData object
 * through the get delegate. Depending on the editor type chosen by Redefine, it then toggles a
 * bool directly, overlays an inline control on the node, shows a user form, or shows a folder
 * browser, and writes the result back through the set delegate. For inline controls, Edit attaches
 * handlers that feed PassData and EndEdit, and EndEdit detaches them again, so each inline Edit
 * must be closed by EndEdit before the control serves another node. After a write, UpdateText
 * refreshes this node and the nodes in Dependents.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalraRex
{
	/// <summary>
	///		TreeNode for X TreeView
	///	</summary>
	public class XTreeNode : TreeNode
	{
		/// <summary>
		/// Starts true. Changing it through Enabled re-runs the Style setter so that colour and
		/// font follow the new state.
		/// </summary>
		private bool pEnabled = true;
		/// <summary>
		/// Assigned only inside the Redefine overloads. It selects the branch Edit takes.
		/// </summary>
		private XTreeNodeEditorType pEditorType;
		private XTreeNodeStyle pStyle;
		/// <summary>
		/// Editor shown modally for UserForm nodes. Edit hands it the data through its Tag.
		/// </summary>
		private System.Windows.Forms.Form pEditor;
		/// <summary>
		/// Dialog used for SystemDialog nodes. Edit only drives it when it is a
		/// FolderBrowserDialog.
		/// </summary>
		private System.Windows.Forms.CommonDialog pDialog;
		/// <summary>
		/// Inline control that Edit positions over the node. EndEdit hides it and detaches its
		/// handlers, so one control can serve many nodes.
		/// </summary>
		private System.Windows.Forms.Control pControl;
		/// <summary>
		/// Produces the EditorData value that the editor works on. Edit calls it each time editing
		/// starts.
		/// </summary>
		private GetEditorData pGetEditorData;
		/// <summary>
		/// Receives the edited EditorData together with this node, and is the only route by which
		/// edits reach the caller's model.
		/// </summary>
		private SetEditorData pSetEditorData;
		/// <summary>
		/// When set, UpdateText rebuilds Text as prefix, then this delegate's result, then suffix.
		/// </summary>
		internal GetNodeText pGetNodeText;
		internal GetNodeEnabled pGetNodeEnabled;
		/// <summary>
		/// Nodes whose text is recomputed after this node's value is written back. Every
		/// constructor creates it with this node as owner.
		/// </summary>
		public XTreeNodeCollection Dependents;
		private string pTextPrefix="";
		private string pTextSuffix="";
		public int[] ArrayIndex=new int[3];
		/// <summary>
		/// Composite format for Integer and Double values in the inline TextBox; empty means the
		/// default formatting. For example, "F2" shows 3.14159 as "3.14".
		/// </summary>
		public string TextBoxFormat="";
		
		/// <summary>
		///	Gets the edit type of the node.
		/// </summary>
		public XTreeNodeEditorType Type {
			get {
				return pEditorType;
			}
		}
		
		/// <summary>
		///	Gets or sets the enable state of the node.
		///	<return>true/false</return>
		/// </summary>
		public bool Enabled {
			get {
				return pEnabled;
			}
			set {
				// Restyles only on a real change. Assigning pStyle back to Style re-runs its
				// setter with the new enabled state.
				if(value!=pEnabled) {
					pEnabled=value;
					Style=pStyle;
				}
			}
		}

		/// <summary>
		///	Gets or sets the style of the node.
		///	<return>Available node styles: Default,Error,Headline,Info</return>
		/// </summary>
		public XTreeNodeStyle Style {
			get {
				return pStyle;
			}
			set {
				// The style is stored even while the node is disabled, so enabling the node later
				// restores it.
				pStyle=value;
				// A disabled node always gets the disabled colour in italics, whatever its style.
				// Among enabled styles, only Info is italic.
				if(pEnabled) {
					switch (pStyle) {
						case XTreeNodeStyle.Error:
							ForeColor=XTreeView.CNodeError;
							NodeFont=new Font(Control.DefaultFont,System.Drawing.FontStyle.Regular);
							break;
						case XTreeNodeStyle.Headline:
							ForeColor=XTreeView.CNodeHeadline;
							NodeFont=new Font(Control.DefaultFont,System.Drawing.FontStyle.Regular);
							break;
						case XTreeNodeStyle.Info:
							ForeColor=XTreeView.CNodeInfo;
							NodeFont=new Font(Control.DefaultFont,System.Drawing.FontStyle.Italic);
							break;
						default:
							ForeColor=XTreeView.CNodeDefault;
							NodeFont=new Font(Control.DefaultFont,System.Drawing.FontStyle.Regular);
							break;
					}
				} else {
					ForeColor=XTreeView.CNodeDisabled;
					NodeFont=new Font(Control.DefaultFont,System.Drawing.FontStyle.Italic);
				}
			}
		}

		/// <summary>
		///	Gets or sets the method executed to find the node enabled state.
		/// <para>Pass a reference to the the method that defines the enabled state of the node.</para>
		/// <para>The method must return a variable of type bool.</para>
		/// <para>Example: class.GetNodeEnabled= new GetNodeEnabled(this.Method)</para>
		/// </summary>
		public GetNodeEnabled GetNodeEnabled {
			get {
				return pGetNodeEnabled;
			}
			set {
				pGetNodeEnabled=value;
				// Assigning a delegate applies it at once through UpdateText. Assigning null keeps
				// the current Enabled value as it is.
				if(pGetNodeEnabled!=null) {
					UpdateText();
				}
			}
		}

		/// <summary>
		///	Updates the node text using the method executed to find the node text.
		/// <para>Pass a reference to the the method that defines the text of the node.</para>
		/// <para>The method must return a variable of type string.</para>
		/// <para>Example: XTreeNode fooNode = new XTreeNode(new GetNodeText(this.Method))</para>
		/// </summary>
		public void UpdateText() {
			// The enabled state is resolved before the text so that the restyle in Enabled happens
			// first.
			if(pGetNodeEnabled!=null) {
				Enabled=pGetNodeEnabled(this);
			}
			// Without a text delegate, Text is left untouched, and the prefix and suffix have no
			// effect.
			if(pGetNodeText!=null) {
				// With prefix "Size: ", a delegate result of "12" and suffix " px", the node shows
				// "Size: 12 px".
				this.Text=string.Format("{0}{1}{2}",pTextPrefix,pGetNodeText(this),pTextSuffix);
			}
		}
		
		/// <summary>
		///	Gets or sets the prefix that will be displayed before the node text.
		/// </summary>
		public string TextPrefix {
			get {
				return pTextPrefix;
			}
			set {
				// Rebuilds the text at once. This is visible only when a text delegate is set.
				pTextPrefix=value;
				UpdateText();
			}
		}

		/// <summary>
		///	Gets or sets the suffix that will be displayed after the node text.
		/// </summary>
		public string TextSuffix {
			get {
				return pTextSuffix;
			}
			set {
				pTextSuffix=value;
				UpdateText();
			}
		}

		/// <summary>
		///	Creates an empty node.
		/// </summary>
		public XTreeNode() {
			// Each constructor creates its own Dependents collection.
			Dependents=new XTreeNodeCollection(this);
		}

		/// <summary>
		///	Creates an node with a text only. The text can not be edited, since there is no editor specified.
		/// </summary>
		/// <param name="Text">The text for this node</param>
		public XTreeNode(string Text) : base (Text) {
			Dependents=new XTreeNodeCollection(this);
		}

		/// <summary>
		///	Creates an node with a text only and the specified images. The text can not be edited, since there is no editor specified.
		/// </summary>
		/// <param name="Text">The text for this node</param>
		/// <param name="ImageIndex">The image index</param>
		/// <param name="SelectedImageIndex">The selected image index</param>
		public XTreeNode(string Text, int ImageIndex, int SelectedImageIndex) : base (Text,ImageIndex,SelectedImageIndex) {
			Dependents=new XTreeNodeCollection(this);
		}

		public XTreeNode(GetNodeText AGetNodeText) {
			Dependents=new XTreeNodeCollection(this);
			// Redefine calls the delegate immediately to produce the first text, so the delegate
			// must cope with a node that is not yet in a tree.
			Redefine(AGetNodeText);
		}

		public XTreeNode(GetNodeText AGetNodeText, int ImageIndex, int SelectedImageIndex) : base ("",ImageIndex,SelectedImageIndex) {
			Dependents=new XTreeNodeCollection(this);
			Redefine(AGetNodeText);
		}
		public XTreeNode(GetNodeText AGetNodeText, Control AControl, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			// Redefine runs before Dependents is created in this and the following overloads, so
			// delegates called during Redefine must not use Dependents.
			Redefine(AGetNodeText,AControl,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(GetNodeText AGetNodeText, int ImageIndex, int SelectedImageIndex, Control AControl, GetEditorData AGetEditorData, SetEditorData ASetEditorData) : base ("",ImageIndex,SelectedImageIndex) {
			Redefine(AGetNodeText,AControl,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(GetNodeText AGetNodeText, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			Redefine(AGetNodeText,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(GetNodeText AGetNodeText, int ImageIndex, int SelectedImageIndex, GetEditorData AGetEditorData, SetEditorData ASetEditorData) : base ("",ImageIndex,SelectedImageIndex) {
			Redefine(AGetNodeText,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(string Text, Form AEditor, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			Redefine(Text,AEditor,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(string Text, int ImageIndex, int SelectedImageIndex, Form AEditor, GetEditorData AGetEditorData, SetEditorData ASetEditorData) : base (Text,ImageIndex,SelectedImageIndex) {
			Redefine(Text,AEditor,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(GetNodeText AGetNodeText, Form AEditor, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			Redefine(AGetNodeText,AEditor,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(GetNodeText AGetNodeText, int ImageIndex, int SelectedImageIndex, Form AEditor, GetEditorData AGetEditorData, SetEditorData ASetEditorData) : base ("",ImageIndex,SelectedImageIndex) {
			Redefine(AGetNodeText,AEditor,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(string Text, CommonDialog ADialog, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			Redefine(Text,ADialog,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(string Text, int ImageIndex, int SelectedImageIndex, CommonDialog ADialog, GetEditorData AGetEditorData, SetEditorData ASetEditorData) : base (Text,ImageIndex,SelectedImageIndex) {
			Redefine(Text,ADialog,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(GetNodeText AGetNodeText, CommonDialog ADialog, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			Redefine(AGetNodeText,ADialog,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(GetNodeText AGetNodeText, int ImageIndex, int SelectedImageIndex, CommonDialog ADialog, GetEditorData AGetEditorData, SetEditorData ASetEditorData) : base ("",ImageIndex,SelectedImageIndex) {
			Redefine(AGetNodeText,ADialog,AGetEditorData,ASetEditorData);
			Dependents=new XTreeNodeCollection(this);
		}

		/// <summary>
		/// When set, Edit forwards to this node and this node's own editor is never opened.
		/// </summary>
		XTreeNode Substitute;
		public XTreeNode(GetNodeText AGetNodeText, XTreeNode ASubstitute) {
			Redefine(AGetNodeText);
			// The text overloads take no editor, so this node is typed None and only its
			// substitute edits.
			Substitute			 = ASubstitute;
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(GetNodeText AGetNodeText, int ImageIndex, int SelectedImageIndex, XTreeNode ASubstitute) : base ("",ImageIndex,SelectedImageIndex) {
			Redefine(AGetNodeText);
			Substitute			 = ASubstitute;
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(string Text, XTreeNode ASubstitute) {
			Redefine(Text);
			Substitute			 = ASubstitute;
			Dependents=new XTreeNodeCollection(this);
		}
		public XTreeNode(string Text, int ImageIndex, int SelectedImageIndex, XTreeNode ASubstitute) : base (Text,ImageIndex,SelectedImageIndex) {
			Redefine(Text);
			Substitute			 = ASubstitute;
			Dependents=new XTreeNodeCollection(this);
		}

		public void Redefine() {
			// Only the editor type is reset. Delegates, controls and text keep their values.
			pEditorType			 = XTreeNodeEditorType.None;
		}
		public void Redefine(string AText) {
			pEditorType			 = XTreeNodeEditorType.None;
			Text				 = AText;
		}
		public void Redefine(GetNodeText AGetNodeText) {
			// The text delegate is required here because it is called at once to set Text.
			if(AGetNodeText==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AGetNodeText==null");
			pGetNodeText		 = AGetNodeText;
			pEditorType			 = XTreeNodeEditorType.None;
			this.Text			 = pGetNodeText(this);
		}
		public void Redefine(GetNodeText AGetNodeText, Control AControl, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			if(AGetNodeText==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AGetNodeText==null");
			if(AControl==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AControl==null");
			if(AGetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AGetEditorData==null");
			if(ASetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with ASetEditorData==null");
			pGetNodeText		 = AGetNodeText;
			pControl			 = AControl;
			pGetEditorData		 = AGetEditorData;
			pSetEditorData		 = ASetEditorData;
			// Inline nodes are edited through the control passed here. Which control type is used
			// must match the EditorData type the get delegate returns, or Edit shows nothing.
			pEditorType			 = XTreeNodeEditorType.Inline;
			this.Text			 = pGetNodeText(this);
		}
		public void Redefine(string AText, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			if(AGetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AGetEditorData==null");
			if(ASetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with ASetEditorData==null");
			// Without an editor, the get delegate is called once to check the value type. Only
			// EditorDataBool is accepted, because Edit toggles it without any control. Any other
			// type throws, and the delegates are left unassigned.
			EditorData tEditorData = AGetEditorData(this);
			if(tEditorData is EditorDataBool) {
				pEditor			 = null;
				pEditorType		 = XTreeNodeEditorType.None;
			} else throw new System.ArgumentNullException("XTreeNode Instance can not be defined without an Editor for other types than bool");
			pGetEditorData		 = AGetEditorData;
			pSetEditorData		 = ASetEditorData;
			Text				 = AText;
		}
		public void Redefine(GetNodeText AGetNodeText, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			if(AGetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AGetEditorData==null");
			if(ASetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with ASetEditorData==null");
			// Same bool check as the text overload, but the text comes from the delegate, which is
			// stored before it is called.
			EditorData tEditorData = AGetEditorData(this);
			if(tEditorData is EditorDataBool) {
				pEditor			 = null;
				pEditorType		 = XTreeNodeEditorType.None;
			} else throw new System.ArgumentNullException("XTreeNode Instance can not be defined without an Editor for other types than bool");
			pGetNodeText		 = AGetNodeText;
			pGetEditorData		 = AGetEditorData;
			pSetEditorData		 = ASetEditorData;
			Text				 = pGetNodeText(this);
		}
		public void Redefine(string AText, Form AEditor, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			if(AGetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AGetEditorData==null");
			if(ASetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with ASetEditorData==null");
			if(AEditor==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AEditor==null");
			// UserForm nodes open this form modally on each Edit.
			pEditor				 = AEditor;
			pEditorType			 = XTreeNodeEditorType.UserForm;
			pGetEditorData		 = AGetEditorData;
			pSetEditorData		 = ASetEditorData;
			this.Text			 = AText;
		}
		public void Redefine(GetNodeText AGetNodeText, Form AEditor, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			if(AGetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AGetEditorData==null");
			if(ASetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with ASetEditorData==null");
			if(AEditor==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AEditor==null");
			pEditor				 = AEditor;
			pEditorType			 = XTreeNodeEditorType.UserForm;
			pGetNodeText		 = AGetNodeText;
			pGetEditorData		 = AGetEditorData;
			pSetEditorData		 = ASetEditorData;
			this.Text			 = pGetNodeText(this);
		}
		public void Redefine(string AText, CommonDialog ADialog, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			if(AGetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AGetEditorData==null");
			if(ASetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with ASetEditorData==null");
			if(ADialog==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with ADialog==null");
			// SystemDialog nodes use this dialog. Edit ignores it unless it is a
			// FolderBrowserDialog.
			pDialog				 = ADialog;
			pEditorType			 = XTreeNodeEditorType.SystemDialog;
			pGetEditorData		 = AGetEditorData;
			pSetEditorData		 = ASetEditorData;
			Text				 = AText;
		}
		public void Redefine(GetNodeText AGetNodeText, CommonDialog ADialog, GetEditorData AGetEditorData, SetEditorData ASetEditorData) {
			if(AGetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with AGetEditorData==null");
			if(ASetEditorData==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with ASetEditorData==null");
			if(ADialog==null) throw new System.ArgumentNullException("XTreeNode Instance can not be defined with ADialog==null");
			pDialog				 = ADialog;
			pEditorType			 = XTreeNodeEditorType.SystemDialog;
			pGetNodeText		 = AGetNodeText;
			pGetEditorData		 = AGetEditorData;
			pSetEditorData		 = ASetEditorData;
			Text				 = pGetNodeText(this);
		}

		/// <summary>
		/// Value being edited. Edit sets it from the get delegate, and EndEdit clears it.
		/// </summary>
		private EditorData CurrentData;

		// pass data to editor
		public class PassDataEventArgs : EventArgs {
			/// <summary>
			/// PassData sets this to false when the typed text is rejected, so the caller keeps the
			/// inline editor open.
			/// </summary>
			public bool valid;
			public PassDataEventArgs(bool valid) {
				this.valid=valid;
			}
		}

		/// <summary>
		/// Copies the control's current value into CurrentData, choosing the step by control type
		/// and then data type, and hands it to the set delegate. A rejected number returns early,
		/// before both the text refresh and the dependents refresh.
		/// </summary>
		private void PassData(object sender, EventArgs e) {
			if(pControl is TextBox) {
				TextBox tTextBox=(TextBox)pControl;
				if(CurrentData is EditorDataString) {
					EditorDataString d=(EditorDataString)CurrentData;
					d.Value=tTextBox.Text;
					pSetEditorData(d,this);
				}
				if(CurrentData is EditorDataStringArray) {
					EditorDataStringArray d=(EditorDataStringArray)CurrentData;
					// The value is split into lines: "a\r\nb" in the box becomes the array
					// {"a","b"}.
					d.StringArray=new String[tTextBox.Lines.Length];
					tTextBox.Lines.CopyTo(d.StringArray,0);
					pSetEditorData(d,this);
				}
				if(CurrentData is EditorDataInteger) {
					// For Integer and Double values, e must be a PassDataEventArgs;
					// EndEditAndPassData supplies one.
					PassDataEventArgs tE=(PassDataEventArgs)(e);
					tE.valid=true;
					EditorDataInteger d=(EditorDataInteger)CurrentData;
					// If Parse rejects the text, the box is refocused and its text selected for
					// retyping. The set delegate is not called, and valid=false keeps the editor
					// open.
					if(!d.Parse(tTextBox.Text)) {
						tTextBox.Focus();
						tTextBox.SelectAll();
						tE.valid=false;
						return;
					}
					pSetEditorData(d,this);
				}
				if(CurrentData is EditorDataDouble) {
					PassDataEventArgs tE=(PassDataEventArgs)(e);
					tE.valid=true;
					EditorDataDouble d=(EditorDataDouble)CurrentData;
					if(!d.Parse(tTextBox.Text)) {
						tTextBox.Focus();
						tTextBox.SelectAll();
						tE.valid=false;
						return;
					}
					pSetEditorData(d,this);
				}
				// Refreshes the TextBox node whichever data branch ran, including when none
				// matched.
				UpdateText();
			}
			if(pControl is NumericUpDown) {
				NumericUpDown tNumericUpDown=(NumericUpDown)pControl;
				// Runs on each ValueChanged as the user steps the value, not only when the editor
				// closes.
				if(CurrentData is EditorDataIntegerRange) {
					PassDataEventArgs tE=new PassDataEventArgs(true);  // <although mostly not required
					EditorDataIntegerRange d=(EditorDataIntegerRange)CurrentData;
					if(!d.Parse(tNumericUpDown.Value.ToString())) {    // < required if the object rejects a change
															// < by clampling to its min or max
															// constraint. In this case data
															// must be transfered from the
															// editor back to the node.
															// Setting tE.valid=false, will
															// keep the editor open to allow for
															// more changes.
						tNumericUpDown.Focus();
						tE.valid=false;
						return;
					}
					pSetEditorData(d,this);
					UpdateText();
				}
			}
			if(pControl is ComboBox) {
				ComboBox tComboBox=(ComboBox)pControl;
				if(CurrentData is EditorDataStringArray) {
					EditorDataStringArray d=(EditorDataStringArray)CurrentData;
					// SelectedIndex is -1 when nothing is selected, and that value is passed on as
					// it is.
					d.Index=tComboBox.SelectedIndex;
					pSetEditorData(d,this);
					UpdateText();
				}
			}
			if(pControl is CheckBox) {
				CheckBox tCheckBox=(CheckBox)pControl;
				if(CurrentData is EditorDataBool) {
					EditorDataBool d=(EditorDataBool)CurrentData;
					// The value is taken from the box's checked state.
					d.Value=tCheckBox.Checked;
					pSetEditorData(d,this);
					UpdateText();
				}
			}
			// Reached on every path except a rejected parse, so dependents follow each accepted
			// change.
			for(int i=0;i<Dependents.Count;i++) {
				Dependents[i].UpdateText();
			}
		}

		/// <summary>
		/// Delegate instances are kept in fields because removing a handler with -= needs the same
		/// delegate that was added.
		/// </summary>
		private EventHandler pPassData;
		private EventHandler pEndEdit;
		/// <summary>
		/// Closes the inline editor: removes every handler Edit attached, so the same control can
		/// serve another node without old handlers still firing for this one, then hides the shared
		/// control. Hiding a focused control raises Leave, which must no longer pass the value.
		/// </summary>
		internal void EndEdit(object sender, EventArgs e) {
			// Leave and KeyPress were attached for every inline control type. The other events
			// were attached only for their own control types.
			pControl.Leave-=pEndEditAndPassData;
			pControl.KeyPress-=pFilterKeyPress;
			if(pControl is ComboBox) {
				((ComboBox)pControl).SelectedIndexChanged-=pPassData;
			}
			if(pControl is CheckBox) {
				((CheckBox)pControl).CheckedChanged-=pEndEditAndPassData;
			}
			if(pControl is NumericUpDown) {
				((NumericUpDown)pControl).ValueChanged-=pPassData;
			}
			// Hiding the control may move focus away. Since Leave was detached first, this cannot
			// pass data again.
			pControl.Visible=false;
			CurrentData=null;
			// A node no longer in a tree has no view to clear, so CurrentEditNode is only reset
			// while the node is attached.
			if(this.TreeView==null) return;
			((XTreeView)this.TreeView).CurrentEditNode=null;
		}

		private EventHandler pEndEditAndPassData;
		/// <summary>
		/// Handles Leave, Enter, and CheckBox CheckedChanged. It first commits, then closes only if
		/// the commit was accepted.
		/// </summary>
		private void EndEditAndPassData(object sender, EventArgs e) {
			PassDataEventArgs tE=new PassDataEventArgs(true); // <required, since some AGetEditorData object do clampling
			PassData(pControl,tE);
			if(!tE.valid) return; // < don't close the editor if the node data is considered invalid
			EndEdit(pControl,new EventArgs());
		}

		private KeyPressEventHandler pFilterKeyPress;
		/// <summary>
		/// Enter commits and closes, except in a multiline inline TextBox, where it is left to
		/// insert a new line. Escape closes without calling PassData, so the set delegate never
		/// sees the typed value.
		/// </summary>
		private void FilterKeyPress (object sender, KeyPressEventArgs e) {
			if (e.KeyChar == (char)(Keys.Enter)) {
				if (pEditorType==XTreeNodeEditorType.Inline && pControl is TextBox) {
					TextBox tTextBox=(TextBox)pControl;
					if(tTextBox.Multiline) return;
				}
				e.Handled = true;
				EndEditAndPassData(pControl,new EventArgs());
				return;
			}
			if (e.KeyChar == (char)(Keys.Escape)) {
				e.Handled = true;
				EndEdit(pControl,new EventArgs());
				return;
			}
		}

		/// <summary>
		/// Starts editing. Disabled nodes and Info-style nodes return at once, and a node with a
		/// substitute forwards the call.
		/// </summary>
		public void Edit() {
			if(!pEnabled) return;

			// check style
			if(pStyle == XTreeNodeStyle.Info) return;      // Info nodes should not be edited at all

			// actual function
			if(Substitute!=null) {
				Substitute.Edit();
				return; // <- Edit the substitute node, if there is one
			}
			// Nodes built without get and set delegates, such as plain text nodes, are read-only.
			if(pGetEditorData==null) return; // <- There is no editor defined, return without further ado
			CurrentData=pGetEditorData(this); // <- NOTE:this must here be after the Substitute related code!
			if(CurrentData==null) return;    // <- Return if the editor data (CurrentData) is not set. This is
						     // possible, if the method GetEditorData() was called with a different
						     // node (parent) instead, and it's data were passed back.
						     // There are good reasons to do so!
			Expand();
			switch (pEditorType) {
				case XTreeNodeEditorType.None:
					if(Substitute!=null) {
						Substitute.Edit(); // <- handles bool TreeNodes without a visible editor
						return;
					}
					// A bool with no visible editor is toggled in place and written back at once;
					// a true value becomes false and the reverse.
					if(CurrentData is EditorDataBool) {
						EditorDataBool tE = (EditorDataBool)(CurrentData);
						tE.Value = !tE.Value;
						pSetEditorData(tE,this);
						UpdateText();
						for(int i=0;i<Dependents.Count;i++) {
							Dependents[i].UpdateText();
						}
					}
					break;
				case XTreeNodeEditorType.Inline:
					// create event handlers
					pPassData = new EventHandler(PassData);
					pEndEdit=new EventHandler(EndEdit);
					pEndEditAndPassData=new EventHandler(EndEditAndPassData);
					pFilterKeyPress=new KeyPressEventHandler(FilterKeyPress);
					((XTreeView)TreeView).CurrentEditNode=this;
					// find and set editor
					if (pControl is TextBox) {
						TextBox tTextBox=(TextBox)pControl;
						if(CurrentData is EditorDataString) {
							EditorDataString d=(EditorDataString)CurrentData;
							tTextBox.Text=d.Value;
							tTextBox.Font=this.NodeFont;
							tTextBox.BorderStyle=BorderStyle.FixedSingle;
							Rectangle tBounds=this.Bounds;
							// This centres the control vertically within the row. With ItemHeight
							// 20 and a node height of 16, tH = (20-16)/2 + 1 = 3 pixels.
							int tH=(TreeView.ItemHeight-tBounds.Height)/2 + 1;
							if(!tTextBox.Multiline)	tTextBox.Height=tBounds.Height;
							// Bounds are relative to the tree, so the tree's Top and Left are
							// added, which places the control correctly when it shares the tree's
							// parent.
							tTextBox.Top=TreeView.Top+tBounds.Top+tH;
							tTextBox.Left=TreeView.Left+tBounds.Left+30;
							// A multiline box stretches nearly to the tree's right edge. With a
							// tree width of 300 and Bounds.Left 50, the width is 210.
							if(tTextBox.Multiline)	tTextBox.Width=TreeView.Width-tBounds.Left-40;
							tTextBox.Leave+=pEndEditAndPassData;
							tTextBox.KeyPress+=pFilterKeyPress;
							tTextBox.Visible=true;
							tTextBox.Focus();
							return;
						} 
						if(CurrentData is EditorDataStringArray) {
							EditorDataStringArray d=(EditorDataStringArray)CurrentData;
							// Lines are joined with CRLF: {"a","b"} shows as "a\r\nb". A null
							// array shows one empty line.
							tTextBox.Text="";
							if(d.StringArray!=null) {
								if(d.StringArray.Length>0) {
									tTextBox.Text=d.StringArray[0];
									for(int i=1;i<d.StringArray.Length;i++) {
										tTextBox.Text+=string.Format("\r\n{0}",d.StringArray[i]);
									}
								}
							} else tTextBox.Lines=new String[1];
							tTextBox.Font=this.NodeFont;
							tTextBox.BorderStyle=BorderStyle.FixedSingle;
							Rectangle tBounds=this.Bounds;
							int tH=(TreeView.ItemHeight-tBounds.Height)/2 + 1;
							if(!tTextBox.Multiline)	tTextBox.Height=tBounds.Height;
							tTextBox.Top=TreeView.Top+tBounds.Top+tH;
							tTextBox.Left=TreeView.Left+tBounds.Left+30;
							if(tTextBox.Multiline)	tTextBox.Width=TreeView.Width-tBounds.Left-40;
							tTextBox.Leave+=pEndEditAndPassData;
							tTextBox.KeyPress+=pFilterKeyPress;
							tTextBox.Visible=true;
							tTextBox.Focus();
							return;
						} 
						if(CurrentData is EditorDataInteger) {
							EditorDataInteger d=(EditorDataInteger)CurrentData;
							// With TextBoxFormat "N0" and the value 12345, the box shows "12,345"
							// under an English culture.
							if(TextBoxFormat=="") tTextBox.Text=string.Format("{0}",d.Value);
							else tTextBox.Text=string.Format("{0:"+TextBoxFormat+"}",d.Value);
							tTextBox.Font=this.NodeFont;
							tTextBox.BorderStyle=BorderStyle.FixedSingle;
							Rectangle tBounds=this.Bounds;
							int tH=(TreeView.ItemHeight-tBounds.Height)/2 + 1;
							tTextBox.Height=tBounds.Height;
							tTextBox.Top=TreeView.Top+tBounds.Top+tH;
							tTextBox.Left=TreeView.Left+tBounds.Left+30;
							tTextBox.Leave+=pEndEditAndPassData;
							tTextBox.KeyPress+=pFilterKeyPress;
							tTextBox.Visible=true;
							tTextBox.Focus();
							return;
						} 
						if(CurrentData is EditorDataDouble) {
							EditorDataDouble d=(EditorDataDouble)CurrentData;
							if(TextBoxFormat=="") tTextBox.Text=string.Format("{0}",d.Value);
							else tTextBox.Text=string.Format("{0:"+TextBoxFormat+"}",d.Value);
							tTextBox.Font=this.NodeFont;
							tTextBox.BorderStyle=BorderStyle.FixedSingle;
							Rectangle tBounds=this.Bounds;
							int tH=(TreeView.ItemHeight-tBounds.Height)/2 + 1;
							tTextBox.Height=tBounds.Height;
							tTextBox.Top=TreeView.Top+tBounds.Top+tH;
							tTextBox.Left=TreeView.Left+tBounds.Left+30;
							tTextBox.Leave+=pEndEditAndPassData;
							tTextBox.KeyPress+=pFilterKeyPress;
							tTextBox.Visible=true;
							tTextBox.Focus();
							return;
						}
					}
					if(pControl is NumericUpDown) {
						NumericUpDown tNumericUpDown=(NumericUpDown)pControl;
						if(CurrentData is EditorDataIntegerRange) {
							EditorDataIntegerRange d=(EditorDataIntegerRange)CurrentData;
							// Minimum and Maximum are set before Value, because NumericUpDown
							// throws when Value falls outside its range.
							tNumericUpDown.Minimum=d.Min;
							tNumericUpDown.Maximum=d.Max;
							tNumericUpDown.Increment=d.Increment;
							tNumericUpDown.Value=d.Value;
							tNumericUpDown.Font=this.NodeFont;
							tNumericUpDown.BorderStyle=BorderStyle.FixedSingle;
							Rectangle tBounds=this.Bounds;
							int tH=(TreeView.ItemHeight-tBounds.Height)/2 + 1;
							tNumericUpDown.Height=tBounds.Height;
							tNumericUpDown.Top=TreeView.Top+tBounds.Top+tH;
							tNumericUpDown.Left=TreeView.Left+tBounds.Left+30;
							tNumericUpDown.Leave+=pEndEditAndPassData;
							tNumericUpDown.KeyPress+=pFilterKeyPress;
							// ValueChanged is attached only after Value is assigned, so the
							// initial assignment does not trigger a write back.
							tNumericUpDown.ValueChanged+=pPassData;  
							tNumericUpDown.Visible=true;
							tNumericUpDown.Focus();
							return;
						}
					}
					if(pControl is ComboBox) {
						ComboBox tComboBox=(ComboBox)pControl;
						if(CurrentData is EditorDataStringArray) {
							EditorDataStringArray d=(EditorDataStringArray)CurrentData;
							if(d.StringArray!=null) {
								// Items are replaced only when an array is present; otherwise the
								// list from an earlier edit stays.
								tComboBox.Items.Clear();
								for(int i=0;i<d.StringArray.Length;i++) {
									tComboBox.Items.Add(d.StringArray[i]);
								}
							}
							// An Index of -1 clears the selection, and the text is emptied
							// explicitly as well.
							tComboBox.SelectedIndex=d.Index;
							if (d.Index<0) tComboBox.Text="";
							tComboBox.Font= this.NodeFont;
							Rectangle tBounds=this.Bounds;
							int tH=(TreeView.ItemHeight-tBounds.Height)/2 + 1;
							tComboBox.Height=tBounds.Height;
							tComboBox.Top=TreeView.Top+tBounds.Top+tH;
							tComboBox.Left=TreeView.Left+tBounds.Left+30;
							tComboBox.Leave+=pEndEditAndPassData;
							tComboBox.KeyPress+=pFilterKeyPress;
							// Attached after the initial selection so that selecting does not
							// write back. Each later change of selection is passed on at once.
							tComboBox.SelectedIndexChanged+=pPassData;
							// Opens the drop-down list immediately, so one click both starts and
							// chooses.
							tComboBox.DroppedDown=true;
							tComboBox.Visible=true;
							tComboBox.Focus();
							return;
						}
					}
					if(pControl is CheckBox) {
						CheckBox tCheckBox=(CheckBox)pControl;
						if(CurrentData is EditorDataBool) {
							EditorDataBool d=(EditorDataBool)CurrentData;
							// The checkbox label shows the node's prefix.
							tCheckBox.Text=pTextPrefix;
							tCheckBox.Checked=d.Value;
							tCheckBox.Font=this.NodeFont;
							Rectangle tBounds=this.Bounds;
							int tH=(TreeView.ItemHeight-tBounds.Height)/2 + 1;
							tCheckBox.Height=tBounds.Height;
							tCheckBox.Top=TreeView.Top+tBounds.Top+tH;
							tCheckBox.Left=TreeView.Left+tBounds.Left+30;
							tCheckBox.Leave+=pEndEditAndPassData;
							tCheckBox.KeyPress+=pFilterKeyPress;
							// Attached after Checked is set. Toggling the box then commits and
							// closes the editor in one step.
							tCheckBox.CheckedChanged+=pEndEditAndPassData;
							tCheckBox.Visible=true;
							tCheckBox.Focus();
							return;
						}
					}
					// When no control and data pair matches, nothing is shown.
					break;
				case XTreeNodeEditorType.UserForm:
					// The form receives the value through its Tag. On OK, CurrentData is written
					// back. On any result, the node and its dependents are refreshed.
					pEditor.Tag=CurrentData;
					if(pEditor.ShowDialog()==DialogResult.OK) {
						pSetEditorData(CurrentData,this);
					}
					UpdateText();
					for(int i=0;i<Dependents.Count;i++) {
						Dependents[i].UpdateText();
					}
					break;
				case XTreeNodeEditorType.SystemDialog:
					// Only a folder browser is handled. Other dialogs go straight to the
					// dependents refresh.
					if(pDialog is FolderBrowserDialog) {
						// Returns without refreshing anything when the value is not a directory.
						if(!(CurrentData is EditorDataDirectory)) return;
						FolderBrowserDialog tDialog=(FolderBrowserDialog)pDialog;
						EditorDataDirectory tData=(EditorDataDirectory)CurrentData;
						// The dialog starts from the stored root folder, path and button setting.
						// Only SelectedPath is copied back, and only on OK.
						tDialog.RootFolder		 = tData.RootFolder;
						tDialog.SelectedPath	 = tData.SelectedPath;
						tDialog.ShowNewFolderButton= tData.ShowNewFolderButton;
						if(tDialog.ShowDialog()==DialogResult.OK) {
							tData.SelectedPath	 = tDialog.SelectedPath;
							pSetEditorData(CurrentData,this);
						}
						UpdateText();
					}
					// Refreshes dependents whether or not the dialog was confirmed.
					for(int i=0;i<Dependents.Count;i++) {
						Dependents[i].UpdateText();
					}
					break;
			}
		}
	}	
}
