using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalraRex
{
	/// <summary>
	/// Summary description for ComboBoxSymbolStyle.
	/// </summary>
	public class ComboBoxSymbolStyle : System.Windows.Forms.ComboBox
	{
		private System.ComponentModel.Container components = null;

		///<summary>
		/// Definition about the event, cf. description num.
		///</summary>
		public event SymbolShapeChangeEventHandler SelectedSymbolShapeChange;

		///<summary>
		/// Get/Set of the symbol of the selcted item (SymbolShape-enumeration).
		///</summary>
		public SymbolShape SelectedSymbolShape
		{
			// Casting an int to an enum does not throw, so an index of -1 (nothing selected) comes
			// back as an undefined SymbolShape, not Rectangle.
			get {try {return (SymbolShape)this.SelectedIndex;}
				   catch {return SymbolShape.Rectangle;}}
			set {try {this.SelectedIndex=(int)value;}
				   catch {this.SelectedIndex=0;}}
		}

		///<summary>
		/// DrawMode is OwnerDrawFixed (no changes possible)
		///</summary>
		public new DrawMode DrawMode
		{
			// The real settings are written to base in InitLayout; these hiding properties only
			// make the fixed values visible.
			get {return DrawMode.OwnerDrawFixed;}
			set {}
		}

		///<summary>
		/// DrawMode is DropDownList (no changes possible)
		///</summary>
		public new ComboBoxStyle DropDownStyle
		{
			get {return ComboBoxStyle.DropDownList;}
			set {}
		}

		///<summary>
		/// get/set for the frame color of the symbol.
		///</summary>
		public Color FrameColor
		{
			get {return pFrameColor;}
			set {pFrameColor=value;  Invalidate();}
		}
		///<summary>
		/// get/set for the color of the inner field of the symbol.
		///</summary>
		public Color FillColor
		{
			get {return pFillColor;}
			set {pFillColor=value;  Invalidate();}
		}

		///<summary>
		/// Standardized size of the symbol (cf. description num).
		///</summary>
		public int SymbolSize
		{
			get {return pSymbolSize;}
			set {pSymbolSize=value;  Invalidate();}
		}
		/// <summary>
		/// For internal use.
		/// </summary>
		private int pSymbolSize;
		/// <summary>
		/// For internal use.
		/// </summary>
		private Color pFrameColor=Color.Black;
		/// <summary>
		/// For internal use.
		/// </summary>
		private Color pFillColor=Color.White;

		/// <summary>
		/// Constructor: needs no parameter, is automatically called at
		/// start of the application.
		/// </summary>
		public ComboBoxSymbolStyle()
		{	InitializeComponent();	}

		///<summary>
		/// At initialization of the list box, the elements to be exactly in accordance
		/// with the definition in the SymbolShape enumeration are inserted.
		///</summary>
		protected override void InitLayout()
		{
			base.InitLayout();
			// One placeholder item is added per SymbolShape member, so the item index equals the
			// enum value; only the drawn symbol is seen.
			Array s=Enum.GetValues(typeof(SymbolShape));
			while (Items.Count<s.Length)
				Items.Add(Items.Count.ToString());
			// Owner drawing is needed for OnDrawItem to be called at all.
			base.DrawMode=DrawMode.OwnerDrawFixed;
			base.DropDownStyle=ComboBoxStyle.DropDownList;
			SelectedIndex=0;	// Default
		}
		///<summary>
		/// At each graphics operation (inital painting, redraw; the own
		/// invalidate does this too) a symbol is filled in addition into the
		/// single list boxes, the standard text is left.
		///</summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);
			e.DrawBackground();	// background color changes
			SymbolShape p;
			// The cast does not throw, so the catch is never reached; an index of -1, as when the
			// list is empty, gives an undefined shape.
			try {p=(SymbolShape)e.Index;}
				catch {p=SymbolShape.Rectangle;}
			// (could be used directly, but for testing and understanding purposes
			// SymbolShape is used.
			// Now, Drawing of the symbols
			TGraphProperties a=new TGraphProperties(null);
				// null because we change some styles only, do not need the valus
				// (which would be taken form acess if applicable)
			a.SymbolShape=p;
			a.SymbolSize=pSymbolSize;
			a.SymbolEdgeColor=pFrameColor;
			a.SymbolFillColor=pFillColor;
			Point r;	// paint position (middle midle)
			Rectangle q=e.Bounds;
			// The symbol is centred in the item bounds: for Left 0, Right 100, Top 20, Bottom 36
			// it is drawn at (50, 28).
			r=new System.Drawing.Point((q.Left+e.Bounds.Right)/2,(e.Bounds.Top+e.Bounds.Bottom)/2);
			a.DrawSymbol(e.Graphics,r);
		}

		///<summary>
		/// If the selected type of symbol is changed in the list box by means of the
		/// drop down menu, a SelectedSymbolShapeChange-Event is called.
		///</summary>
		protected override void OnSelectedIndexChanged(System.EventArgs e)
		{
			// The standard SelectedIndexChanged event is raised first.
			base.OnSelectedIndexChanged(e);
			if (SelectedSymbolShapeChange!=null)
			{
				SymbolShapeChangeEventArgs q=new SymbolShapeChangeEventArgs();
				q.SelectedSymbolShape=SelectedSymbolShape;
				SelectedSymbolShapeChange(this,q);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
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
			components=new Container();
		}
		#endregion
	}

	/// <summary>
	/// Delegate for SymbolShapeChanged-Event
	/// </summary>
	public delegate void SymbolShapeChangeEventHandler(object sender, SymbolShapeChangeEventArgs e);

	/// <summary>
	/// Event class for SymbolShapeChanged-Event
	/// </summary>
	public class SymbolShapeChangeEventArgs : System.EventArgs
	{
		/// <summary>Instance constructor/// 
		/// Event arguments (no input value, no output value is needed)
		/// </summary>
		public SymbolShapeChangeEventArgs()
		{}

		/// <summary>
		/// Get/Set number of the selected item (SymbolShape-enumeration)
		/// </summary>
		public SymbolShape SelectedSymbolShape
		{ // number of the selected symbol - same order as in enumeration SymbolShape
			get {return pSymbolShape;}
			set {pSymbolShape=value;}
		}
		/// <summary>For internal use: Number of the selected item</summary>
		private SymbolShape pSymbolShape;
	}
}
