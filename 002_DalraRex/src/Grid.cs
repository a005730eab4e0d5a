/*
 * A user control that paints a read-only table: an optional caption, header rows above the data
 * columns, header columns left of the data rows, and the data cells. Each column can be aligned
 * left, center, right or on the decimal separator. Init must run first to size every array; until
 * then painting draws only the border. The cell and alignment setters repaint only when their
 * update flag is true, so a caller can fill many cells and invalidate once. OnPaint draws the
 * border, then DrawBuffer measures every cell to size the columns and renders the table into a
 * bitmap that is copied inside the border.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Resources;

namespace DalraRex
{
	public class Grid : System.Windows.Forms.UserControl
	{
		#region дизайнер
		private System.ComponentModel.Container components = null;

		public Grid() {
			// Этот вызов требуется для поддержки конструктора.
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			// Освобождаем все занятые ресурсы
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код генерируемый дизайнером
			private void InitializeComponent() {
				this.Name = "Grid";
			}
		#endregion
		#endregion

		#region свойства
		#region ПЕРЕМЕННЫЕ

		/// <summary>
		/// An empty caption suppresses the caption line and its divider.
		/// </summary>
		private string pCaption = "";

		/// <summary>
		/// Init sizes these as [HeadRows, DataCols] for pHeadRow, [DataRows, HeadCols] for pHeadCol
		/// and [DataRows, DataCols] for pData. Cells start null, and DrawBuffer calls Split on
		/// every cell of a dec-aligned column, so those cells must hold strings before the control
		/// paints.
		/// </summary>
		private string[,] pHeadRow;
		private string[,] pHeadCol;
		private string[,] pData;
		/// <summary>
		/// pDataAlign and pHeadRowAlign hold one entry per data column; pHeadColAlign holds one per
		/// header column.
		/// </summary>
		private GridAlign[] pDataAlign;
		private GridAlign[] pHeadRowAlign;
		private GridAlign[] pHeadColAlign;

		private int pStartRow;
		private int pStartCol;

		/// <summary>
		/// The defaults are applied only by Init and the Reset methods; changing a default does not
		/// touch entries that already exist.
		/// </summary>
		private GridAlign pDefaultDataAlign = GridAlign.dec;
		private GridAlign pDefaultHeadRowAlign = GridAlign.center;
		private GridAlign pDefaultHeadColAlign = GridAlign.right;

		private BorderStyle pBorderStyle = BorderStyle.Fixed3D;
		#endregion

		#region Caption
		public string Caption {
			get {
				return pCaption;
			}
			set {
				if (pCaption == value) {
					return;
				}
				pCaption = value;
				this.Invalidate();
			}
		}
		#endregion
		#region HeadRow
		/// <summary>
		/// No bounds checks: indices out of range throw, and any call before Init hits a null
		/// array.
		/// </summary>
		public string GetHeadRow(int r, int c) {
			return pHeadRow[r, c];
		}
		/// <summary>
		/// With update false the cell changes silently and the caller must repaint.
		/// </summary>
		public void SetHeadRow(int r, int c, string s, bool update) {
			pHeadRow[r, c] = s;
			if (update) {
				this.Invalidate();
			}
		}
		#endregion
		#region HeadCol
		public string GetHeadCol(int r, int c) {
			return pHeadCol[r, c];
		}
		public void SetHeadCol(int r, int c, string s, bool update) {
			pHeadCol[r, c] = s;
			if (update) {
				this.Invalidate();
			}
		}
		#endregion
		#region Data
		public string GetData(int r, int c) {
			return pData[r, c];
		}
		public void SetData(int r, int c, string s, bool update) {
			pData[r, c] = s;
			if (update) {
				this.Invalidate();
			}
		}
		#endregion
		#region DataAlign
		public GridAlign GetDataAlign(int c) {
			return pDataAlign[c];
		}
		public void SetDataAlign(int c, GridAlign a, bool update) {
			pDataAlign[c] = a;
			if (update) {
				this.Invalidate();
			}
		}

		public GridAlign DefaultDataAlign {
			get {
				return pDefaultDataAlign;
			}
			// Neither applies the new default to existing columns nor repaints.
			set {
				pDefaultDataAlign = value;
			}
		}
		/// <summary>
		/// Does nothing before Init; it does not repaint.
		/// </summary>
		public void ResetDataAlign() {
			if (pDataAlign == null) {
				return;
			}
			for (int i = 0; i < pDataAlign.Length; i++) {
				pDataAlign[i] = pDefaultDataAlign;
			}
		}

		#endregion
		#region HeadRowAlign
		public GridAlign GetHeadRowAlign(int c) {
			return pHeadRowAlign[c];
		}
		public void SetHeadRowAlign(int c, GridAlign a, bool update) {
			pHeadRowAlign[c] = a;
			if (update) {
				this.Invalidate();
			}
		}

		public GridAlign DefaultHeadRowAlign {
			get {
				return pDefaultHeadRowAlign;
			}
			set {
				pDefaultHeadRowAlign = value;
			}
		}
		public void ResetHeadRowAlign() {
			if (pHeadRowAlign == null) {
				return;
			}
			for (int i = 0; i < pHeadRowAlign.Length; i++) {
				pHeadRowAlign[i] = pDefaultHeadRowAlign;
			}
		}

		#endregion
		#region HeadColAlign
		public GridAlign GetHeadColAlign(int c) {
			return pHeadColAlign[c];
		}
		public void SetHeadColAlign(int c, GridAlign a, bool update) {
			pHeadColAlign[c] = a;
			if (update) {
				this.Invalidate();
			}
		}

		public GridAlign DefaultHeadColAlign {
			get {
				return pDefaultHeadColAlign;
			}
			set {
				pDefaultHeadColAlign = value;
			}
		}
		public void ResetHeadColAlign() {
			if (pHeadColAlign == null) {
				return;
			}
			for (int i = 0; i < pHeadColAlign.Length; i++) {
				pHeadColAlign[i] = pDefaultHeadColAlign;
			}
		}
		#endregion
		#region init
		/// <summary>
		/// Replaces all arrays, discarding earlier cells and per-column alignments, and does not
		/// repaint. For example, Init(3, 2, 1, 1) gives 3x2 data, a 1x2 header-row block and a 3x1
		/// header-column block.
		/// </summary>
		public void Init(int DataRows, int DataCols, int HeadRows, int HeadCols) {
			pData = new string[DataRows, DataCols];
			pHeadRow = new string[HeadRows, DataCols];
			pHeadCol = new string[DataRows, HeadCols];
            
			pDataAlign = new GridAlign[DataCols];
			ResetDataAlign();
			pHeadRowAlign = new GridAlign[DataCols];
			ResetHeadRowAlign();
			pHeadColAlign = new GridAlign[HeadCols];
			ResetHeadColAlign();

			pStartRow = 0;
			pStartCol = 0;
		}

		#endregion
		#region BorderStyle
		public BorderStyle BorderStyle {
			get {
				return pBorderStyle;
			}
			set {
				if (pBorderStyle == value) {
					return;
				}
				pBorderStyle = value;
				this.Invalidate();
			}
		}
		#endregion
		#region StartRow
		public int StartRow {
			get {
				return pStartRow;
			}
			set {
				if (pData == null) {
					return;
				}
				// Values outside 0 to row count minus one are ignored, as is any value set before
				// Init.
				if (-1 < value && value < pData.GetLength(0)) {
					pStartRow = value;
				}
			}
		}
		#endregion
		#region StartCol
		public int StartCol {
			get {
				return pStartCol;
			}
			set {
				if (pData == null) {
					return;
				}
				if (-1 < value && value < pData.GetLength(1)) {
					pStartCol = value;
				}
			}
		}
		#endregion
		#endregion

		#region рисование
		/// <summary>
		/// Refresh repaints at once because the buffer bitmap is sized from the client area.
		/// </summary>
		protected override void OnSizeChanged(System.EventArgs e) {
			base.OnSizeChanged(e);
			this.Refresh();
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe) {
			base.OnPaint (pe);
			int cl, cr, ct, cb;
			Pen PenBorder;

			// Right and bottom are made inclusive (last pixel) by subtracting 1.
			cl = this.ClientRectangle.Left;
			cr = this.ClientRectangle.Right - 1;
			ct = this.ClientRectangle.Top;
			cb = this.ClientRectangle.Bottom - 1;

			PenBorder = new Pen(SystemColors.ControlDark, 1);
			// FixedSingle draws a one-pixel frame. Fixed3D draws two nested frames, dark on the
			// top and left and light on the bottom and right, giving a sunken look and an extra
			// inset. Any other style draws no border.
			switch (BorderStyle) {
				case BorderStyle.FixedSingle:
					PenBorder.Color = SystemColors.WindowFrame;
					pe.Graphics.DrawLine(PenBorder, cl, ct, cr, ct);
					pe.Graphics.DrawLine(PenBorder, cr, ct, cr, cb);
					pe.Graphics.DrawLine(PenBorder, cr, cb, cl, cb);
					pe.Graphics.DrawLine(PenBorder, cl, cb, cl, ct);
					break;
				case BorderStyle.Fixed3D:
					PenBorder.Color = SystemColors.ControlDark;
					pe.Graphics.DrawLine(PenBorder, cl, cb, cl, ct);
					pe.Graphics.DrawLine(PenBorder, cl, ct, cr, ct);

					PenBorder.Color = SystemColors.ControlLightLight;
					pe.Graphics.DrawLine(PenBorder, cr, ct, cr, cb);
					pe.Graphics.DrawLine(PenBorder, cr, cb, cl, cb);

					cl += 1;
					ct += 1;
					cr -= 1;
					cb -= 1;

					PenBorder.Color = SystemColors.ControlDarkDark;
					pe.Graphics.DrawLine(PenBorder, cl, cb, cl, ct);
					pe.Graphics.DrawLine(PenBorder, cl, ct, cr, ct);

					PenBorder.Color = SystemColors.ControlLight;
					pe.Graphics.DrawLine(PenBorder, cr, ct, cr, cb);
					pe.Graphics.DrawLine(PenBorder, cr, cb, cl, cb);
					break;
			}
			PenBorder.Dispose();

			// One more pixel of inset on every side. For a 100x50 client area with Fixed3D, cl
			// goes 0, 1, 2 and cr goes 99, 98, 97, giving a 96x46 bitmap.
			cl += 1;
			ct += 1;
			cr -= 1;
			cb -= 1;

			// Until Init has run, or when no pixel is left inside the border, only the border is
			// painted.
			if (pData == null || pHeadRow == null || pHeadCol == null || cr < cl || cb < ct) {
				return;
			}

			Bitmap BufferBitmap;
			// Drawing into a bitmap of exactly the inner size clips anything that overflows, so
			// the table can't paint over the border.
			BufferBitmap = new Bitmap((cr - cl + 1), (cb - ct + 1));
			DrawBuffer(ref BufferBitmap);
			pe.Graphics.DrawImageUnscaled(BufferBitmap, cl, ct);
			BufferBitmap.Dispose();
		}

		/// <summary>
		/// Coordinates here are bitmap-relative from 0. cr is the full width rather than the last
		/// pixel, so the caption is centered on the width.
		/// </summary>
		protected void DrawBuffer(ref Bitmap BufferBitmap) {
			int XCoord = 0;
			int YCoord = 0;

			int cl = 0;
			int ct = 0;
			int cr = BufferBitmap.Width;

			using Graphics BufferGraphics = Graphics.FromImage(BufferBitmap);
			using Brush br = new SolidBrush(SystemColors.WindowText);
			using SolidBrush backbr = new SolidBrush(this.BackColor);

			using Pen PenLine = new Pen(SystemColors.ControlDark, 1);

			using StringFormat sfCenter = StringFormat.GenericTypographic;
			// Line height is measured from a sample text. lm is the vertical margin above and
			// below each line and lb the horizontal padding on each side of a column; each row
			// advances by lh + 2 * lm + 1.
			int lh = BufferGraphics.MeasureString("Mg", this.Font, -1, sfCenter).ToSize().Height;
			int lm = 1;
			int lb = 3;

			// ColWidth keeps three slots per data column: the width of the integer part, the width
			// of separator plus fraction, and the whole width used for the other alignments and
			// for stepping to the next column.
			const int ColDecLeft = 0;
			const int ColDecRight = 1;
			const int ColLeft = 2;

			int c, r, t;
			// The separator follows the current culture; text using any other separator is not
			// split and is treated entirely as integer part.
			string DecimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
			int DecimalSeparatorWidth = BufferGraphics.MeasureString(DecimalSeparator, this.Font, -1, sfCenter).ToSize().Width;
			char[] cDecimalSeparator = DecimalSeparator.ToCharArray();

			#region Вычислить ширину колонок заголовка

			// Header rows and data share ColWidth so each header lines up with its data column.
			int[] ColWidth = new int[3 * pData.GetLength(1)];
			for (c = 0; c < pData.GetLength(1); c++) {
				if (pHeadRowAlign[c] == GridAlign.dec) {
					for (r = 0; r < pHeadRow.GetLength(0); r++) {
						string[] sDecimal;
						int twDecimal;

						// For example "12.5" splits into "12" and "5", while "7" has only an
						// integer part. Parts after a second separator are neither measured nor
						// drawn.
						sDecimal = pHeadRow[r, c].Split(cDecimalSeparator);
						if (sDecimal.Length > 0) {
							twDecimal = BufferGraphics.MeasureString(sDecimal[0], this.Font, -1, sfCenter).ToSize().Width;
							if (ColWidth[3 * c + ColDecLeft] < twDecimal) {
								ColWidth[3 * c + ColDecLeft] = twDecimal;
							}
						}
						if (sDecimal.Length > 1) {
							twDecimal = DecimalSeparatorWidth + BufferGraphics.MeasureString(sDecimal[1], this.Font, -1, sfCenter).ToSize().Width;
							if (ColWidth[3 * c + ColDecRight] < twDecimal) {
								ColWidth[3 * c + ColDecRight] = twDecimal;
							}
						}
					}
				} else {
					for (r = 0; r < pHeadRow.GetLength(0); r++) {
						t = BufferGraphics.MeasureString(pHeadRow[r, c], this.Font, -1, sfCenter).ToSize().Width;
						if (ColWidth[3 * c + ColLeft] < t) {
							ColWidth[3 * c + ColLeft] = t;
						}
					}
				}
			}
			#endregion
			#region Вычислить ширину колонок строк заголовка

			// Two slots per header column: index 2c holds the integer part, or the whole text when
			// not dec-aligned, and 2c+1 holds separator plus fraction.
			int[] HeadColColWidth = new int[2 * pHeadCol.GetLength(1)];
			for (c = 0; c < pHeadCol.GetLength(1); c++) {
				if (pHeadColAlign[c] == GridAlign.dec) {
					for (r = 0; r < pHeadCol.GetLength(0); r++) {
						string[] sDecimal;
						int twDecimal;

						sDecimal = pHeadCol[r, c].Split(cDecimalSeparator);
						if (sDecimal.Length > 0) {
							twDecimal = BufferGraphics.MeasureString(sDecimal[0], this.Font, -1, sfCenter).ToSize().Width;
							if (HeadColColWidth[2 * c] < twDecimal) {
								HeadColColWidth[2 * c] = twDecimal;
							}
						}
						if (sDecimal.Length > 1) {
							twDecimal = DecimalSeparatorWidth + BufferGraphics.MeasureString(sDecimal[1], this.Font, -1, sfCenter).ToSize().Width;
							if (HeadColColWidth[2 * c + 1] < twDecimal) {
								HeadColColWidth[2 * c + 1] = twDecimal;
							}
						}
					}
				} else {
					for (r = 0; r < pHeadCol.GetLength(0); r++) {
						t = BufferGraphics.MeasureString(pHeadCol[r, c], this.Font, -1, sfCenter).ToSize().Width;
						if (HeadColColWidth[2 * c] < t) {
							HeadColColWidth[2 * c] = t;
						}
					}
				}
			}

			#endregion
			#region Вычислить ширину основных колонок

			for (c = 0; c < pData.GetLength(1); c++) {
				if (pDataAlign[c] == GridAlign.dec) {
					for (r = 0; r < pData.GetLength(0); r++) {
						string[] sDecimal;
						int twDecimal;

						sDecimal = pData[r, c].Split(cDecimalSeparator);
						if (sDecimal.Length > 0) {
							twDecimal = BufferGraphics.MeasureString(sDecimal[0], this.Font, -1, sfCenter).ToSize().Width;
							if (ColWidth[3 * c] < twDecimal) {
								ColWidth[3 * c] = twDecimal;
							}
						}
						if (sDecimal.Length > 1) {
							twDecimal = DecimalSeparatorWidth + BufferGraphics.MeasureString(sDecimal[1], this.Font, -1, sfCenter).ToSize().Width;
							if (ColWidth[3 * c + 1] < twDecimal) {
								ColWidth[3 * c + 1] = twDecimal;
							}
						}
					}
				} else {
					for (r = 0; r < pData.GetLength(0); r++) {
						t = BufferGraphics.MeasureString(pData[r, c], this.Font, -1, sfCenter).ToSize().Width;
						if (ColWidth[3 * c + 2] < t) {
							ColWidth[3 * c + 2] = t;
						}
					}
				}
			}

			// If integer plus fraction widths exceed the whole width, the whole width grows to
			// match. Otherwise the surplus is split between the two sides, so integer 20, fraction
			// 10 and whole 50 become 30 and 20. An odd surplus loses one pixel to integer
			// division.
			for (c = 0; c < pData.GetLength(1); c++) {
				t = ColWidth[3 * c] + ColWidth[3 * c + 1];
				if (ColWidth[3 * c + 2] < t) {
					ColWidth[3 * c + 2] = t;
				} else {
					t = (ColWidth[3 * c + 2] - t) / 2;
					ColWidth[3 * c] += t;
					ColWidth[3 * c + 1] += t;
				}
			}
			#endregion

			using StringFormat sfLeft = new StringFormat();
			sfLeft.Alignment = StringAlignment.Near;

			using StringFormat sfCenter2 = new StringFormat();
			sfCenter2.Alignment = StringAlignment.Center;

			using StringFormat sfRight = new StringFormat();
			sfRight.Alignment = StringAlignment.Far;

			PenLine.Color = SystemColors.ControlDark;

			// ClientRectangle is at least as large as the bitmap, so the whole buffer is cleared.
			BufferGraphics.FillRectangle(backbr, this.ClientRectangle);

			YCoord = ct + lm;
			// The caption is centered, followed by a divider line across the bitmap and a margin.
			if (pCaption != "") {
				XCoord = cl + (cr - cl) / 2;
				BufferGraphics.DrawString(pCaption, this.Font, br, XCoord, YCoord, sfCenter2);
				YCoord += lh + lm;
				BufferGraphics.DrawLine(PenLine, cl, YCoord, cr, YCoord);
				YCoord += 1 + lm;
			}

			int _StartYCoord = YCoord;
            
			int StartXCoord = cl;
			// Data columns start after all header columns; each takes both its widths plus 2 * lb
			// padding plus one pixel, the same step used at the end of the header-column loop.
			for (c = 0; c < pHeadCol.GetLength(1); c++) {
				StartXCoord += HeadColColWidth[2 * c] + HeadColColWidth[2 * c + 1] + 2 * lb + 1;
			}
			int _StartXCoord = StartXCoord;

			// Drawn column by column, each restarting at the same top so header rows align across
			// columns.
			for (c = 0; c < pData.GetLength(1); c++) {
				YCoord = _StartYCoord;
				switch (pHeadRowAlign[c]) {
					case GridAlign.center:
						for (r = 0; r < pHeadRow.GetLength(0); r++) {
							// The center alignment format centers the text on the middle of the
							// column's whole width.
							XCoord = StartXCoord + lb + ColWidth[3 * c + ColLeft] / 2;
							BufferGraphics.DrawString(pHeadRow[r, c], this.Font, br, XCoord, YCoord, sfCenter2);
							YCoord += lh + 2 * lm + 1;
						}
						break;
					case GridAlign.right:
						for (r = 0; r < pHeadRow.GetLength(0); r++) {
							XCoord = StartXCoord + lb + ColWidth[3 * c + ColLeft];
							BufferGraphics.DrawString(pHeadRow[r, c], this.Font, br, XCoord, YCoord, sfRight);
							YCoord += lh + 2 * lm + 1;
						}
						break;
					case GridAlign.dec:
						string[] sDecimal;
						for (r = 0; r < pHeadRow.GetLength(0); r++) {
							sDecimal = pHeadRow[r, c].Split(cDecimalSeparator);
							// The anchor is the end of the integer part. The integer is
							// right-aligned to it, and separator plus fraction are left-aligned
							// starting one pixel before it, so separators in a column line up.
							XCoord = StartXCoord + lb + ColWidth[3 * c + ColDecLeft];
							if (sDecimal.Length > 0) {
								BufferGraphics.DrawString(sDecimal[0], this.Font, br, XCoord, YCoord, sfRight);
							}
							if (sDecimal.Length > 1) {
								BufferGraphics.DrawString(DecimalSeparator + sDecimal[1], this.Font, br, XCoord - 1, YCoord, sfLeft);
							}
							YCoord += lh + 2 * lm + 1;
						}
						break;
					// Any other alignment value is drawn left-aligned after the padding.
					default:
						for (r = 0; r < pHeadRow.GetLength(0); r++) {
							XCoord = StartXCoord + lb;
							BufferGraphics.DrawString(pHeadRow[r, c], this.Font, br, XCoord, YCoord, sfLeft);
							YCoord += lh + 2 * lm + 1;
						}
						break;
				}
				StartXCoord += 2 * lb + ColWidth[3 * c + ColLeft] + 1;
			}
            
			// Header columns and data start below the last header row, pulled up by one margin.
			// With no header rows, YCoord still holds the caption-adjusted start.
			_StartYCoord = YCoord - lm;
			XCoord = cl;
			for (c = 0; c < pHeadCol.GetLength(1); c++) {
				YCoord = _StartYCoord;
				switch (pHeadColAlign[c]) {
					case GridAlign.center:
						for (r = 0; r < pHeadCol.GetLength(0); r++) {
							StartXCoord = XCoord + lb + HeadColColWidth[2 * c] / 2;
							BufferGraphics.DrawString(pHeadCol[r, c], this.Font, br, StartXCoord, YCoord, sfCenter2);
							YCoord += lh + 2 * lm + 1;
						}
						break;
					case GridAlign.right:
						for (r = 0; r < pHeadCol.GetLength(0); r++) {
							StartXCoord = XCoord + lb + HeadColColWidth[2 * c];
							BufferGraphics.DrawString(pHeadCol[r, c], this.Font, br, StartXCoord, YCoord, sfRight);
							YCoord += lh + 2 * lm + 1;
						}
						break;
					case GridAlign.dec:
						string[] sDecimal;
						for (r = 0; r < pHeadCol.GetLength(0); r++) {
							sDecimal = pHeadCol[r, c].Split(cDecimalSeparator);
							// The header-column dec anchor uses the integer-part slot, the same as
							// the left-aligned width at 2c.
							StartXCoord = XCoord + lb + HeadColColWidth[2 * c];
							if (sDecimal.Length > 0) {
								BufferGraphics.DrawString(sDecimal[0], this.Font, br, StartXCoord, YCoord, sfRight);
							}
							if (sDecimal.Length > 1) {
								BufferGraphics.DrawString(DecimalSeparator + sDecimal[1], this.Font, br, StartXCoord - 1, YCoord, sfLeft);
							}
							YCoord += lh + 2 * lm + 1;
						}
						break;
					default:
						for (r = 0; r < pHeadCol.GetLength(0); r++) {
							StartXCoord = XCoord + lb;
							BufferGraphics.DrawString(pHeadCol[r, c], this.Font, br, StartXCoord, YCoord, sfLeft);
							YCoord += lh + 2 * lm + 1;
						}
						break;
				}
				XCoord += 2 * lb + HeadColColWidth[2 * c] + HeadColColWidth[2 * c + 1] + 1;
			}

			// Data starts at the same x as the header rows and steps by the same widths, so cells
			// sit under their headers.
			XCoord = _StartXCoord;
			for (c = 0; c < pData.GetLength(1); c++) {
				YCoord = _StartYCoord;
				switch (pDataAlign[c]) {
					case GridAlign.center:
						for (r = 0; r < pData.GetLength(0); r++) {
							StartXCoord = XCoord + lb + ColWidth[3 * c + ColLeft] / 2;
							BufferGraphics.DrawString(pData[r, c], this.Font, br, StartXCoord, YCoord, sfCenter2);
							YCoord += lh + 2 * lm + 1;
						}
						break;
					case GridAlign.right:
						for (r = 0; r < pData.GetLength(0); r++) {
							StartXCoord = XCoord + lb + ColWidth[3 * c + ColLeft];
							BufferGraphics.DrawString(pData[r, c], this.Font, br, StartXCoord, YCoord, sfRight);
							YCoord += lh + 2 * lm + 1;
						}
						break;
					case GridAlign.dec:
						string[] sDecimal;
						for (r = 0; r < pData.GetLength(0); r++) {
							sDecimal = pData[r, c].Split(cDecimalSeparator);
							StartXCoord = XCoord + lb + ColWidth[3 * c + ColDecLeft];
							if (sDecimal.Length > 0) {
								BufferGraphics.DrawString(sDecimal[0], this.Font, br, StartXCoord, YCoord, sfRight);
							}
							if (sDecimal.Length > 1) {
								BufferGraphics.DrawString(DecimalSeparator + sDecimal[1], this.Font, br, StartXCoord - 1, YCoord, sfLeft);
							}
							YCoord += lh + 2 * lm + 1;
						}
						break;
					default:
						for (r = 0; r < pData.GetLength(0); r++) {
							StartXCoord = XCoord + lb;
							BufferGraphics.DrawString(pData[r, c], this.Font, br, StartXCoord, YCoord, sfLeft);
							YCoord += lh + 2 * lm + 1;
						}
						break;
				}
				// This must match the header-row step above, or data and headers drift apart.
				XCoord += 2 * lb + ColWidth[3 * c + ColLeft] + 1;
			}
		}
		#endregion
	}
}
