/*
 * Builds one curve of a diagram: x is the project's time array and y is picked from a frame's x, y
 * or ψ arrays or a rotor's φ or α arrays by the sub-item and derivative index. The Project, Item,
 * SI and Derive setters store the new choice, re-run FindData and then autoscale the owning
 * diagram. FindData first calls Corr, which drops an item that is not a frame or rotor or is not
 * in the current project, and clears sub-items the rotor cannot supply. Draw maps each point
 * through the diagram's Scale into a path, and MinMax reports the data range, with min above max
 * meaning empty.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using DataHandling;
using DalraRex;

namespace vibSIM {
	public class TGraph: IXYGraph {

		/// <summary>
		/// Shared by all graphs and incremented once per construction, so successive graphs cycle
		/// through the available line colours.
		/// </summary>
		public static int GraphCount = 0;

		private TGraphProperties pGraphProperties;

		private double[] x=null;
		private double[] y=null;
		private TProject pProject = null;
		private TInputBase pItem = null; // may be frame or rotor
		private int pDerive = 0;		// 0 ... s, 1 ... s', 2 ... s''
		private SubItem pSI = SubItem.none; // may be position or distance
		public int TabDecimals = -3; // tabular view: rounding precision (number of decimal digits), -3 engineering format

		public TGraph()
		{
			// ---
			pGraphProperties = new TGraphProperties(this);
			// ---
			int Index;
			// Index is GraphCount modulo the colour count: with 7 colours, the ninth graph
			// (GraphCount 8) gets colour index 1.
			int q = Math.DivRem(TGraph.GraphCount, ComboBoxColor.AvailableColors.Count, out Index);
			pGraphProperties.LineColor = ComboBoxColor.AvailableColors[Index];
			pGraphProperties.ShowLabel = true;
			pGraphProperties.ShowLegendGraphic = true;
			TGraph.GraphCount ++;
		}
		
		/// <summary>
		/// find the desired data
		/// </summary>
		internal void FindData() // keine Fehlermeldung, direkt Check in .Draw()...
		{
			// Clearing both arrays first means every early return below leaves the graph without
			// data, which Draw and MinMax treat as empty.
			x = null;
			y = null;
			// Corr may null the item or reset the sub-item, so the checks below see an already
			// consistent selection.
			this.Corr();
			if (pProject == null) {
				// no content
				return;
			}
			if (!pProject.HasValidResult) {
				// no valid results
				return;
			}
			if (pSI == SubItem.none) {
				// no item selected (nothing to show)
				return;
			}
			if (this.pItem == null) {
				// no frame or rotor selected
				return; // shouldn't occur
			}
			// y is expected to have the same length as this time array; Draw skips the graph if
			// the lengths differ.
			x = pProject.Time; // X-axe
			if (this.pItem is TFrame) {
				switch (pSI) {
						case SubItem.Sel0:
							// pDerive (0 to 2) indexes the arrays for s, s' and s''.
							y=(this.pItem as TFrame).x[pDerive];
							return;
					
						case SubItem.Sel1:
							y=(this.pItem as TFrame).y[pDerive];
							return;
						
						case SubItem.Sel2:
							y=(this.pItem as TFrame).psi[pDerive];
							return;
				}
			}
			// A rotor offers only Sel0 and Sel1; any other sub-item leaves y null, which Corr
			// already prevents by resetting Sel2.
			if (this.pItem is TRotor ) {
				switch (pSI) {
						case SubItem.Sel0:
							y = (pItem as TRotor).phi[pDerive];
							return;

						case SubItem.Sel1:
							y = (pItem as TRotor).alpha[pDerive];
							return;
				}
			}
		}

		public TProject Project {
			get { return this.pProject; }
			set {
				this.pProject = value;
				if (this.pProject == null) {
					// Clearing through the Item setter also runs FindData and autoscaling before
					// they run again below.
					this.Item = null;
				}
				this.FindData();
				pGraphProperties.Diagram.AutoScale();
			}
		}
		public TInputBase Item {
			get { return this.pItem; }
			set {
				// Setting the same reference again skips the data lookup and rescale.
				if (value == this.pItem) return;
				this.pItem = value;
				this.FindData();
				pGraphProperties.Diagram.AutoScale();
			}
		}

		public void Corr()
		{
			if (this.pProject == null) {
				this.pItem = null;
			} else {
				if (this.pItem != null) {
					// The item must belong to exactly this project instance, not merely an equal
					// one.
					if (!Object.ReferenceEquals(this.pItem.Project, this.pProject)) {
						this.pItem = null;
					}
				}
			}

			// Also keeps a null item null, since null matches neither type.
			if (!((this.pItem is TFrame) || (this.pItem is TRotor))) {
				this.pItem = null;
			}

			if (this.pItem == null) {
				this.pSI = SubItem.none;
			} else {
				if (this.pItem is TRotor) {
					// Sel2 does not exist for rotors, and α (Sel1) is only valid while the second
					// excenter is active and its actualisation has data.
					if (pSI == SubItem.Sel2) {
						pSI = SubItem.none;
					} else if (pSI == SubItem.Sel1) {
						if ((!(this.pItem as TRotor).Excenter2Actualisation.DataAvailable())
						    || (!(this.pItem as TRotor).Excenter2.Active)) {
							this.pSI = SubItem.none;
						}
					}
				}
			}
		}

		public SubItem SI {
			get { return this.pSI; }
			set {
				if (value == this.pSI) return;
				this.pSI = value;
				this.FindData();
				pGraphProperties.Diagram.AutoScale();
			}
		}

		public int Derive {
			get { return this.pDerive; }
			set {
				if (value == this.pDerive) return;
				// Values outside 0 to 2 are ignored, but data is still refreshed and rescaled.
				if ((-1 < value) && (value < 3)) {
					this.pDerive = value;
				}
				this.FindData();
				pGraphProperties.Diagram.AutoScale();
			}
		}

		public string yValue(int Index)
		{
			if (this.y == null) return "";
			// An empty string means no data; an out-of-range index gives an error text instead of
			// throwing.
			if ((Index < 0) || (Index >= this.y.Length)) return "index error";
			string CFormat;
			// Negative TabDecimals gives that many significant digits: -3 yields "G3", 2 yields
			// "F2" (two fixed decimals), 0 yields plain "G".
			if (this.TabDecimals < 0) {
				CFormat = String.Format("G{0}", -this.TabDecimals);
			} else if (this.TabDecimals > 0) {
				CFormat = String.Format("F{0}", this.TabDecimals);
			} else {
				CFormat = "G";
			}
			return this.y[Index].ToString(CFormat);
		}

		// label
		/// <summary>
		/// Name of graph: as label in graphic
		/// </summary>
		public string Name(bool Project)
		{
			if (pProject == null) {
				return "new graph";
			} else {
				// When Project is true the label starts with the project file name and item,
				// otherwise with the item alone, e.g. "proj.Frame1.x / m".
				string FileName = Path.GetFileNameWithoutExtension(this.pProject.FileName);
				if (pItem == null) {
					return String.Format("{0}.?.?", FileName);
				} else {
					string yName = "?";
					string yUnit = "";
					if (pItem is TFrame) {
						if (Project) {
							FileName = string.Format("{0}.{1}", FileName, pItem);
						} else {
							FileName = this.pItem.ToString();
						}
						if (this.pSI == SubItem.none) {
							return String.Format("{0}.?", FileName);
						} else {
							switch (pSI) {
								case SubItem.Sel0:
									yName = "x"; yUnit = "m";
									break;
								case SubItem.Sel1:
									yName = "y"; yUnit = "m";
									break;
								case SubItem.Sel2:
									yName = "ψ"; yUnit = "rad";
									break;
							}
						}
					} else if (pItem is TRotor) {
						if (Project) {
							FileName = string.Format("{0}.{1}", FileName, this.pItem);
						} else {
							FileName = this.pItem.ToString();
						}
						if (this.pSI == SubItem.none) {
							return String.Format("{0}.?", FileName);
						} else {
							switch (pSI) {
								case SubItem.Sel0:
									yName = "φ"; yUnit = "rad";
									break;
								case SubItem.Sel1:
									yName = "α"; yUnit = "rad";
									break;
							}
						}
					} else {
						// may not occurr (frame or rotor only)
						return "undefined graph";
					}
					// Derivatives extend name and unit: Derive 2 of ψ gives "dψ/dt²" in "rad/s²".
					if (this.pDerive == 1) {
						yName = String.Format("d{0}/dt", yName);
						yUnit = String.Format("{0}/s", yUnit);
					} else if (this.pDerive == 2) {
						yName = String.Format("d{0}/dt²", yName);
						yUnit = String.Format("{0}/s²", yUnit);
					}
					string xc = "";
					if (!this.pProject.HasValidResult) xc = " {new calculation expected}";
					if ((pItem is TRotor) && ((pItem as TRotor).IsSuspended)) {
						return String.Format("/* {0}.{1} / {2} */{3}", FileName, yName, yUnit, xc);
					} else {
						return String.Format("{0}.{1} / {2}{3}", FileName, yName, yUnit, xc);
					}
				}
			}
		}
		public override string ToString()
		{
			return Name(true);
		}

		public TGraphProperties GraphProperties { get { return pGraphProperties; } }

		// 'diagram'
		public void Draw(Graphics buf)
		{
			// The label is refreshed even for hidden graphs so the legend text stays current.
			this.pGraphProperties.Label = this.ToString();
			if (!this.pGraphProperties.Visible) return; // not visible: exit without code
			if ((pItem is TRotor) && ((pItem as TRotor).IsSuspended)) return; // no signal in this case
			if (x == null || y == null) return; // data not available
			if (x.Length != y.Length) return; // may not occurr
			TDiagram pDiagram = this.pGraphProperties.Diagram;
			
			if (pDiagram == null) {
				return; // exit without code; nothing to draw to
			}
			
			using Pen drawPen = this.pGraphProperties.LinePen;
			// One pixel point per sample, in the same order as the time array.
			Point[] dPoints = new Point[x.Length];
			
			for (int i = 0; i < x.Length; i++) {
				dPoints[i] = this.pGraphProperties.Diagram.Scale(x[i], y[i]);
			}
			
			// A zero-width pen draws nothing.
			if (drawPen.Width > 0) {
				using GraphicsPath npath = new GraphicsPath();
				// Drawing errors, and AddLines without points, are swallowed, so one bad graph
				// does not stop the rest of the diagram from painting.
				try {
					npath.AddLines(dPoints);
					buf.DrawPath(drawPen, npath);
				} catch {
				}
			}
		}

		public void DrawLegendGraphic(Graphics buf, Rectangle DrawRect)
		{
			// A horizontal line across the full width at the vertical centre of the legend
			// rectangle.
			int x0 = DrawRect.X;
			int y0 = DrawRect.Y + DrawRect.Height / 2;
			int x1 = DrawRect.X + DrawRect.Width;
			int y1 = y0;
			
			using Pen drawPen = this.pGraphProperties.LinePen;
			buf.DrawLine(drawPen, x0, y0, x1, y1);
		}

		/// <summary>
		/// Range of visible Graphic:
		///	x-axe from xmin to xmax; y-axe from ymin to ymax
		/// </summary>
		/// <param name="xmin">left to x-axe</param>
		/// <param name="xmax">right to x-axe</param>
		/// <param name="ymin">lower of y-axe</param>
		/// <param name="ymax">upper rim of y-axe</param>
		public void MinMax(out double xmin, out double xmax, out double ymin, out double ymax)
		{
			if ((pItem is TRotor) && ((pItem as TRotor).IsSuspended)) {
				// Min greater than max marks an empty range, so a suspended rotor adds no extent.
				xmin = 1d; xmax = -1d; ymin = 1d; ymax = -1d; // empty
				return;
			}
			
			if (x != null && y != null) {
				// The first and last time values are taken as the x bounds, and the y bounds come
				// from scanning every value.
				xmin = x[0];
				xmax = x[x.Length - 1];
				ArrayOp.MinMax(y, out ymin, out ymax);
			} else {
				xmin = 1d; xmax = -1d; ymin = 1d; ymax = -1d; // empty - no data
			}
		}
	}
}
