using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalraRex
{
	/// <summary>
	/// Visualized editing of an integer variable
	/// </summary>
	public class EdInteger : DalraRex.EdDouble
	{
		/// <summary>
		/// At Changed event this delegate is called.
		/// </summary>
		private EdIntegerChanged p_Changed;
		/// <summary>
		/// At Changed event this delegate is called.<p/>
		/// It is not possible to override the deletgate for internal use
		/// </summary>
		private event EdIntegerChanged pChanged
		{
			add {p_Changed+=value;}
			remove {p_Changed-=value;}
		}
		/// <summary>
		/// At Changed event this delegate is called.
		/// </summary>
		public event EdIntegerChanged Changed
		{
			add   {p_Changed+=value;}
			remove {p_Changed-=value;}
		}

		/// <summary>
		/// Not supported - always 0.
		/// </summary>
		private double NumToEdAdd;
		/// <summary>
		/// Not supported - always 1.
		/// </summary>
		private double NumToEdMult=1;
		/// <summary>
		/// Not supported - always 1.
		/// </summary>
		private int Digits;

		/// <summary>
		/// For internal use, not for debugging purposes!
		/// </summary>
		private int p_MemValue;

		/// <summary>
		/// For internal use, not for debugging purposes!
		/// </summary>
		private int p_Value;
		/// <summary>
		/// Value to be edited.
		/// </summary>
		public new int Value
		{
			get
			{	return p_Value;	}
			set
			{
				if (value==p_Value) return;
				p_Value=value;
			  ShowText();
			}
		}

		/// <summary>
		/// See ShowText() of base class.
		/// </summary>
		internal override void ShowText()
		{
			if (! pHideValue)
				TB.Text=p_Value.ToString();
			else
				TB.Text="";
		}

		/// <summary>
		/// Event: Editing starts. Value is written into edit field.
		/// </summary>
		internal override void TB_Enter(object sender, System.EventArgs e)
		{
			if (p_InUse) return;
			TB.Text=p_Value.ToString();
			p_MemValue=p_Value;
			p_InUse=true;
		}
		/// <summary>
		/// Event: Editing stops. Programm changes from edit mode to display mode.<p/>
		/// Checking: Is edited value a valid number?
		/// </summary>
		internal override void TB_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int wert;
			// int.TryParse uses the current culture and rejects fractions and out-of-range
			// numbers.
			bool ok=int.TryParse(TB.Text,out wert);
			e.Cancel=!ok;
			if (ok)
			{	Value=wert;
				p_InUse=false;
			}
			else
			{
				string s="invalid integer";
				EP.SetError(this,s);
			}
		}
		/// <summary>
		/// Event: Editing. Return key or ESC key pressed.
		/// </summary>
		internal override void TB_KeyPress(object sender,System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar=='\r')
			{
				// Enter is taken as in EdDouble, whose steps call this class's validation.
				base.TB_KeyPress(sender,e);
			}
			else if (e.KeyChar==(char)27)
			{
				p_Value=p_MemValue;
				TB.Text=p_Value.ToString();
			}
		}
		/// <summary>
		/// Event: Editing stops. Programm changes from edit mode to display mode.<p/>
		/// Start of the event procedure Changed.
		/// </summary>
		internal override void TB_Validated(object sender, System.EventArgs e)
		{
			EP.SetError(this,"");
			if (p_Value!=p_MemValue)
			{
				if (p_Changed!=null)
					p_Changed(this,new EdIntegerChangedEventArgs(p_MemValue));
			}
		}

	}


	/// <summary>
	/// Eventy system for EdInteger.Changed()
	/// </summary>
	public delegate void EdIntegerChanged(object sender, EdIntegerChangedEventArgs e);
	/// <summary>
	///  For EdIntegerChanged
	/// </summary>
	public class EdIntegerChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Old value
		/// </summary>
		private int p_OldValue;
		/// <summary>
		/// Old value
		/// </summary>
		public int OldValue
		{
			get
			{
				return p_OldValue;
			}
		}

		/// <summary>
		/// Constructor with old value
		/// </summary>
		public EdIntegerChangedEventArgs(int OV)
		{	p_OldValue=OV;	}
	}
}
