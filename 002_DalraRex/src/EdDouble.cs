using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DataHandling;

namespace DalraRex
{
	/// <summary>
	/// Visualized editing of a double variable
	/// </summary>
	public class EdDouble : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panel3;
		internal System.Windows.Forms.TextBox TB;
		private System.Windows.Forms.Label LName;
		private System.Windows.Forms.Label LUnit;
		private System.Windows.Forms.Panel PName;
		private System.Windows.Forms.Panel PUnit;
		internal System.Windows.Forms.ErrorProvider EP;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// For internal use: +not+ for debugging purposes!
		/// True, if currently in editing phase
		/// </summary>
		internal bool p_InUse;

		/// <summary>
		/// Constructor for the edit field.
		/// </summary>
		public EdDouble()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Disposes off the resources of the edit field.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.EP = new System.Windows.Forms.ErrorProvider();
			this.PName = new System.Windows.Forms.Panel();
			this.LName = new System.Windows.Forms.Label();
			this.PUnit = new System.Windows.Forms.Panel();
			this.LUnit = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.TB = new System.Windows.Forms.TextBox();
			this.PName.SuspendLayout();
			this.PUnit.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			//
			// EP
			//
			this.EP.ContainerControl = this;
			//
			// PName
			//
			this.PName.Controls.Add(this.LName);
			this.PName.Dock = System.Windows.Forms.DockStyle.Left;
			this.PName.Location = new System.Drawing.Point(0, 0);
			this.PName.Name = "PName";
			this.PName.Size = new System.Drawing.Size(72, 20);
			this.PName.TabIndex = 3;
			//
			// LName
			//
			this.LName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LName.Location = new System.Drawing.Point(0, 0);
			this.LName.Name = "LName";
			this.LName.Size = new System.Drawing.Size(72, 20);
			this.LName.TabIndex = 1;
			this.LName.Text = "Name";
			this.LName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// PUnit
			//
			this.PUnit.Controls.Add(this.LUnit);
			this.PUnit.Dock = System.Windows.Forms.DockStyle.Right;
			this.PUnit.Location = new System.Drawing.Point(184, 0);
			this.PUnit.Name = "PUnit";
			this.PUnit.Size = new System.Drawing.Size(72, 20);
			this.PUnit.TabIndex = 4;
			//
			// LUnit
			//
			this.LUnit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LUnit.Location = new System.Drawing.Point(0, 0);
			this.LUnit.Name = "LUnit";
			this.LUnit.Size = new System.Drawing.Size(72, 20);
			this.LUnit.TabIndex = 3;
			this.LUnit.Text = "Unit";
			this.LUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// panel3
			//
			this.panel3.Controls.Add(this.TB);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(72, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(112, 20);
			this.panel3.TabIndex = 5;
			//
			// TB
			//
			this.TB.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.TB.Location = new System.Drawing.Point(0, 0);
			this.TB.Name = "TB";
			this.TB.Size = new System.Drawing.Size(112, 20);
			this.TB.TabIndex = 2;
			this.TB.Text = "0";
			this.TB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.TB.KeyPress += new KeyPressEventHandler(this.TB_KeyPress);
			this.TB.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Validating);
			this.TB.Validated += new System.EventHandler(this.TB_Validated);
			this.TB.Enter += new System.EventHandler(this.TB_Enter);
			//
			// EdDouble
			//
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.PUnit);
			this.Controls.Add(this.PName);
			this.Name = "EdDouble";
			this.Size = new System.Drawing.Size(256, 20);
			this.PName.ResumeLayout(false);
			this.PUnit.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Width of the description field.<p/>
		/// With it you can adjust the relative width of a text field and an edit
		/// field. If an EdDouble has a width of 200, then a value of 100 leads to the
		/// fact that the text field gets width 100, and the edit width also remains.
		///
		/// If you donut use the Managed Controls, then you need not to export the value
		/// - in  no case it is saved.
		/// </summary>
		public int WName
		{
			// Widening this panel narrows the edit box, because the box fills whatever the name
			// and unit panels leave free.
			get {return PName.Width;}
			set {PName.Width=value;}
		}
		/// <summary>
		/// Text of the description field.<p/>
		/// The text in the description field can be for instance the variable name.
		/// </summary>
		public string TextName
		{
			get {return LName.Text;}
			set {LName.Text=value;}
		}

		/// <summary>
		/// Width of the unit field.<p/>
		/// With it you can adjust the relative width of a text field and an edit
		/// field. If an EdDouble has a width of 200, then a value of 100 leads to the
		/// fact that the text field gets width 100, and the edit width also remains.
		/// </summary>
		public int WUnit
		{
			get {return PUnit.Width;}
			set {PUnit.Width=value;}
		}
		/// <summary>
		/// Text of the unit field.<p/>
		/// It can be for instance the unit of the variable.
		/// </summary>
		public string TextUnit
		{
			get {return LUnit.Text;}
			set {LUnit.Text=value;}
		}

		/// <summary>
		/// At Changed event this delegate is called.
		/// </summary>
		private EdDoubleChanged p_Changed;
		/// <summary>
		/// At Changed event this delegate is called.<p/>
		/// It is not possible to override the deletgate for internal use
		/// </summary>
		private event EdDoubleChanged pChanged
		{
			add {p_Changed+=value;}
			remove {p_Changed-=value;}
		}
		/// <summary>
		/// At Changed event this delegate is called.
		/// </summary>
		public event EdDoubleChanged Changed
		{
			add   {p_Changed+=value;}
			remove {p_Changed-=value;}
		}

		/// <summary>
		/// Inverse to NumToEd. Do not overlay, use NumToEdAdd or NumToEdMult instead.
		/// </summary>
		private double EdToNum(double d)
		{
			// Inverts NumToEd: with NumToEdMult=2 and NumToEdAdd=1, an entered 5 is stored as
			// (5-1)/2 = 2.
			if (NumToEdMult!=0)
				return (d-NumToEdAdd)/NumToEdMult;
			else
				throw new System.ArgumentException("EdDouble: impossible to scale with factor 0");
		}
		/// <summary>
		/// Can be used to give the value in the text field scaled.<p/>
		/// If in internal use the value 1 is defined by the user, then the definition<br/>
		/// NumToEdMult=2 leads to that 2 is shown in the text field.<p/>
		/// It is not possible to overlay the function.
		/// </summary>
		private double NumToEd(double d)
		{
			// Shown text is value*NumToEdMult+NumToEdAdd, so a stored 2 with factor 2 and offset 1
			// is shown as 5. A factor of 0 throws here, and ShowText calls this on every display
			// refresh.
			if (NumToEdMult!=0)
				return d*NumToEdMult+NumToEdAdd;
			else
				throw new System.ArgumentException("EdDouble: impossible to scale with factor 0");
		}

		/// <summary>
		/// For internal use, not for debugging purposes!
		/// </summary>
		private double p_MemValue;
		/// <summary>
		/// Multiplier to scale the content of the text field with.<p/>
		/// Name of the TextUnit property should be adjusted according to this multiplier.
		/// </summary>
		public double NumToEdMult=1;
		/// <summary>
		/// Summand to scale the content of the text field with.<p/>
		/// If the value in internal use equals 1 according to user knowledge and if<br/>
		/// NumToEdMult=3 and NumToEdAdd=-3, then in this example in the text field the value is shown.
		/// </summary>
		public double NumToEdAdd=0;
		/// <summary>
		/// Number representation format for the display.
		/// </summary>
		private string p_Format="{0:G5}";
		/// <summary>
		/// Number representation format for the display.
		/// </summary>
		private int p_Digits=5;

		/// <summary>
		/// For internal use, not for debugging purposes!
		/// </summary>
		private double p_Value;
		/// <summary>
		/// Value to be edited.
		/// </summary>
		public double Value
		{
			get
			{
				return p_Value;
			}
			set
			{
				// Assigning the same value skips ShowText, so text typed but not yet validated is
				// not overwritten.
				if (value==p_Value)
					return;
				p_Value=value;
			  ShowText();
			}
		}

		/// <summary>
		/// Number of digits right of the comma for representation of the value.
		/// </summary>
		public int Digits
		{
			get
			{
				return p_Digits;
			}
			set
			{
				if (value==p_Digits)
					return;

				// Values outside 0..19 are ignored, but the format string is still rebuilt from
				// the old count and the text refreshed.
				if (-1<value & value<20)
					p_Digits=value;

				// Digits=0 gives the round-trip format "R" instead of "G0", so no precision is
				// lost.
				if (p_Digits>0)
					p_Format="{0:G"+p_Digits.ToString()+"}";
				else
					p_Format="{0:R}";

			  ShowText();
			}
		}

		/// <summary>
		/// For internal use, not for debugging purposes!
		/// </summary>
		internal bool pHideValue;
		/// <summary>
		/// Property. If set to true, then the number is not shown.
		/// </summary>
		public virtual bool HideValue
		{
			get
			{
				return pHideValue;
			}
			set
			{
				pHideValue=value;
				ShowText();
			}
		}
		/// <summary>
		/// Should be used if changes are made to p_Value or if the editing mode
		/// is switched off. The value p_Value is written into the text field (if not<br/>
		/// pHideValue is clear).
		/// </summary>
		internal virtual void ShowText()
		{
			if (! pHideValue)
			{
				// Display mode uses the limited G format; edit mode shows the full round-trip
				// value instead.
				TB.Text=string.Format(p_Format,NumToEd(p_Value));
			}
			else
			{
				TB.Text="";
			}
		}

		/// <summary>
		/// Event: Editing starts. Value is written into edit field.
		/// </summary>
		internal virtual void TB_Enter(object sender, System.EventArgs e)
		{
			// p_InUse stops a second Enter from overwriting the text and the remembered value
			// before validation clears it.
			if (p_InUse)
				return;
			// The round-trip format lets the user edit the exact value instead of the rounded
			// display text.
			TB.Text=string.Format("{0:R}",NumToEd(p_Value));
			// p_MemValue is the value before editing; Escape restores it, and Validated compares
			// against it to decide whether Changed fires.
			p_MemValue=p_Value;
			p_InUse=true;
		}
		/// <summary>
		/// Event: Editing stops. Programm changes from edit mode to display mode.<p/>
		/// Checking: Is edited value a valid number?
		/// </summary>
		internal virtual void TB_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			double wert=0;
			bool ok=false;
			string s="";
			string t=TB.Text;
			// The text is passed by ref, so the parser may rewrite it; on failure s holds the
			// message for the error provider.
			ok=NumberIO.StrToNumber(ref t,out wert,out s);
			// Cancelling keeps focus in the box until the text parses.
			e.Cancel=! ok;
			if (ok)
			{	Value=EdToNum(wert);
				p_InUse=false;
				// Editing ends, so the box shows the display format again, also for an unchanged
				// value, which the Value setter skips.
				ShowText();
			}
			else
				EP.SetError(this,s);
		}
		/// <summary>
		/// Event: Editing. Return key or ESC key pressed.
		/// </summary>
		internal virtual void TB_KeyPress(object sender,System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar=='\r')
			{
				if (LeaveOnEnterKey)
				if ((e.Handled=Parent.SelectNextControl(this,true,true,true,true)))
					return;
				else if ((e.Handled=Parent.SelectNextControl(this,false,true,true,true)))
					return;
				// The box keeps the focus: the text is taken as on leaving, and editing starts
				// again from the value taken.
				CancelEventArgs ce=new CancelEventArgs();
				TB_Validating(this,ce);
				if (ce.Cancel)
					return;
				TB_Validated(this,new System.EventArgs());
				TB_Enter(this,new System.EventArgs());
			}
			else if (e.KeyChar==(char)27)
			{
				// Escape restores the value from the start of editing without raising Changed.
				p_Value=p_MemValue;
				TB.Text=string.Format("{0:R}",NumToEd(p_Value));
			}
		}
		/// <summary>
		/// Event: Editing stops. Programm changes from edit mode to display mode.<p/>
		/// Start of the event procedure Changed.
		/// </summary>
		internal virtual void TB_Validated(object sender, System.EventArgs e)
		{
			EP.SetError(this,"");
			// OldValue carries the value from before editing, so subscribers can undo or compare.
			if (p_Value!=p_MemValue)
				if (p_Changed!=null)
					p_Changed(this,new EdDoubleChangedEventArgs(p_MemValue));
		}

		/// <summary>
		/// If true, then editing by means of pressing the return key also can be abandoned.<br/>
		/// This is the standard mode.<p/>
		/// If set to false, and if TABs are disabled, then the editing can only be abandoned<br/>
		/// by means of the mouse, or by Form1::OnClose, but not by means of the return key.
		/// </summary>
		public bool LeaveOnEnterKey=true;

		/// <summary>
		/// If true, then the parent form can control the editor at its own.
		/// </summary>
		public bool Inline;
	}


	/// <summary>
	/// Eventy system for EdDouble.Changed()
	/// </summary>
	public delegate void EdDoubleChanged(object sender, EdDoubleChangedEventArgs e);
	/// <summary>
	///  For EdDoubleChanged
	/// </summary>
	public class EdDoubleChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Old value
		/// </summary>
		private double p_OldValue;
		/// <summary>
		/// Old value
		/// </summary>
		public double OldValue
		{
			get
			{
				return p_OldValue;
			}
		}

		/// <summary>
		/// Constructor with old value
		/// </summary>
		public EdDoubleChangedEventArgs(double OV)
		{	p_OldValue=OV;	}
	}
}
