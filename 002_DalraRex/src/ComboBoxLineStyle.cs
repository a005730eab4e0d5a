/*
 * An owner-drawn, non-editable list of five line samples, one for each dash style: item 0 is
 * Solid, then Dash, DashDot, DashDotDot and Dot. InitLayout pads the items and fixes the draw mode
 * and list style. OnDrawItem paints each item as a horizontal line using LineColor and LineWidth.
 * SelectedDashStyle converts between index and style in both directions, and
 * OnSelectedIndexChanged passes the resulting style on to SelectedDashStyleChange handlers. The
 * index-to-style mapping is repeated in OnDrawItem and in both accessors of SelectedDashStyle, so
 * all three must be changed together.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;

namespace DalraRex {
	public delegate void DashStyleChangeEventHandler(object sender, DashStyleChangeEventArgs e);

	public class ComboBoxLineStyle: ComboBox {
		#region design
		private System.ComponentModel.Container components = null;

		public ComboBoxLineStyle() {
			InitializeComponent();
		}

		protected override void InitLayout() {
			base.InitLayout();
			// Item text is never drawn; the placeholder strings only make indices 0 to 4 exist. A
			// list that already has five or more items gets nothing added.
			while (this.Items.Count < 5) {
				Items.Add(this.Items.Count.ToString());
			}
			// The base properties are set directly because the hiding properties below ignore
			// writes.
			base.DrawMode = DrawMode.OwnerDrawFixed;
			base.DropDownStyle = ComboBoxStyle.DropDownList;
			// Selecting index 0 here raises OnSelectedIndexChanged, so an attached
			// SelectedDashStyleChange handler may receive Solid during layout.
			this.SelectedIndex = 0;
		}

		protected override void OnDrawItem(DrawItemEventArgs e) {
			base.OnDrawItem(e);
			int X1;
			int YCoord;
			e.DrawBackground();
			Color PenColor;
			// A selected item is drawn in the control's background color so the line stays visible
			// on the selection highlight.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
				PenColor = this.BackColor;
			} else {
				PenColor = this.pLineColor;
			}
			using Pen drawPen = new Pen(PenColor, pLineWidth);
			// Index 0, and the -1 used when no item is selected, both fall to the default and draw
			// Solid.
			switch (e.Index) {
				case 1:
					drawPen.DashStyle = DashStyle.Dash;
					break;
				case 2:
					drawPen.DashStyle = DashStyle.DashDot;
					break;
				case 3:
					drawPen.DashStyle = DashStyle.DashDotDot;
					break;
				case 4:
					drawPen.DashStyle = DashStyle.Dot;
					break;
				default:
					drawPen.DashStyle = DashStyle.Solid;
					break;
			}
			// Vertical middle of the item, for example Top 16 and Bottom 32 give 24.
			YCoord = (e.Bounds.Top + e.Bounds.Bottom) / 2;
			// Items narrower than 20 pixels are drawn edge to edge; wider ones are inset 5 pixels
			// on each side.
			if (e.Bounds.Right - e.Bounds.Left < 20) {
				X1 = 0;
			} else {
				X1 = 5;
			}
			e.Graphics.DrawLine(drawPen, e.Bounds.Left + X1, YCoord, e.Bounds.Right - X1, YCoord);
			e.DrawFocusRectangle();
		}

		#region Component Designer generated code
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion
		protected override void Dispose(bool disposing) {
			// Освобождаем все занятые ресурсы
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Propities

		private float pLineWidth = 1.0f;
		private Color pLineColor = Color.Black;

		#region public override
		/// <summary>
		/// Hides the inherited property: reads always report OwnerDrawFixed and writes are ignored,
		/// so owner drawing can't be switched off through this property.
		/// </summary>
		public DrawMode DrawMode {
			get {
				return DrawMode.OwnerDrawFixed;
			}
			set {
			}
		}

		public ComboBoxStyle DropDownStyle {
			get {
				return ComboBoxStyle.DropDownList;
			}
			set {
			}
		}
		#endregion
		#region public
		public DashStyle SelectedDashStyle {
			get {
				// An index of -1 (nothing selected) maps to Solid, the same as index 0.
				switch (this.SelectedIndex) {
					case 1:
						return DashStyle.Dash;
					case 2:
						return DashStyle.DashDot;
					case 3:
						return DashStyle.DashDotDot;
					case 4:
						return DashStyle.Dot;
					default:
						return DashStyle.Solid;
				}
			}
			set {
				DashStyle i = value;
				// Solid and any style without its own item, such as Custom, select index 0.
				switch (i) {
					case DashStyle.Dash:
						this.SelectedIndex = 1;
						break;
					case DashStyle.DashDot:
						this.SelectedIndex = 2;
						break;
					case DashStyle.DashDotDot:
						this.SelectedIndex = 3;
						break;
					case DashStyle.Dot:
						this.SelectedIndex = 4;
						break;
					default:
						this.SelectedIndex = 0;
						break;
				}
			}
		}

		public float LineWidth {
			get {
				return pLineWidth;
			}
			set {
				// The width is not checked; Invalidate repaints the samples with the new pen.
				pLineWidth = value;
				this.Invalidate();
			}
		}

		public Color LineColor {
			get {
				return pLineColor;
			}
			set {
				pLineColor = value;
				this.Invalidate();
			}
		}
		#endregion

		#region Event
		public event DashStyleChangeEventHandler SelectedDashStyleChange;

		/// <summary>
		/// Raised on every index change, whether made by the user or in code, after the standard
		/// SelectedIndexChanged event.
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e) {
			base.OnSelectedIndexChanged(e);
			// The event arguments are built only when at least one handler is attached.
			if (this.SelectedDashStyleChange != null) {
				DashStyleChangeEventArgs e2 = new DashStyleChangeEventArgs();
				e2.SelectedDashStyle = this.SelectedDashStyle;
				this.SelectedDashStyleChange(this, e2);
			}
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// Carries the style that was selected at the moment the event was raised.
	/// </summary>
	public class DashStyleChangeEventArgs : EventArgs {
		#region Propities
		private DashStyle pDashStyle;

		#region public
		public DashStyle SelectedDashStyle {
			get {
				return pDashStyle;
			}
			set {
				pDashStyle = value;
			}
		}
		#endregion
		#endregion
	}
}
