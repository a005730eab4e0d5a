using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace DalraRex
{
	/// <summary>
	/// Dies ist die Basisklasse für XY-Grafen. Jeder Grafik-Eigenschaftensatz enthält Informationen
	/// darüber, wie die Grafik beschriftet wird, welches ihre Linienstärke ist u.ä.
	/// </summary>
	public class TGraphProperties
	{
		private IXYGraph pGraph;
		private TDiagram pDiagram;
		private bool pVisible=true;
		private bool pHighlight;
		private Color pLineColor=Color.Black;
		private float pLineWidth=1.0f;
		private DashStyle pLineDashStyle;
		private string pLabel;
		private bool pShowLabel;
		private bool pShowLegendGraphic;
		private SymbolShape pSymbolShape;
		/// <summary>
		/// A public field, so changing it does not raise Invalidate.
		/// </summary>
		public Brush Brush=new SolidBrush(Color.Aqua);
		private Color pSymbolEdgeColor=Color.Black;
		private Color pSymbolFillColor=Color.DarkOrange;
		private int pSymbolSize=5;

		/// <summary>
		/// Dies ist der Konstruktor.
		/// </summary>
		/// <param name="Graph"></param>
		public TGraphProperties(IXYGraph Graph)
		{
			pGraph=Graph;
		}

		/// <summary>
		/// Dies ist das Diagramm, zu dem der Grafen gehört.
		/// </summary>
		public TDiagram Diagram
		{
			// Moving a graph to another diagram removes it from the old one first, so it is never
			// listed in two diagrams.
			get { return pDiagram; }
			set
			{
				if (value==pDiagram)
					return;
				if (pDiagram!=null)
					pDiagram.RemoveGraph(pGraph);
				pDiagram=value;
				if (pDiagram!=null)
					pDiagram.AddGraph(pGraph);
			}
		}

		/// <summary>
		/// Diese Funktion signalisiert, das sich die Eigenschaften der Grafik geändert haben könnten und 
		/// das deshalb die Darstellung des Diagramms aktualisiert werden muß.
		/// </summary>
		public void Invalidate()
		{
			if (pDiagram!=null) pDiagram.Invalidate();
		}

		/// <summary>
		/// Wenn diese Eigenschaft auf false gesetzt wird, dann wird die Grafik zu keinem Zeitpunkt
		/// auf dem Diagramm dargestellt.
		/// </summary>
		public bool Visible
		{
			get { return pVisible; }
			set 
			{ 
				if (pVisible!=value)
				{
					pVisible=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Wird diese Eigenschaft auf true gesetzt, dann wird die Grafik bei der Darstellung des
		/// Diagramms hervorgehoben dargestellt. Achtung: Dies hat einigen Performanceverlust zur Folge.
		/// </summary>
		public bool Highlight
		{
			get { return pHighlight; }
			set
			{
				if (pHighlight!=value)
				{
					pHighlight=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Dies ist die Farbe, mit der die Linien gezeichnet werden.
		/// </summary>
		public Color LineColor
		{
			get { return pLineColor; }
			set
			{
				if (pLineColor!=value)
				{
					pLineColor=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Dies ist die Strichstärke der Linien.
		/// </summary>
		public float LineWidth
		{
			get { return pLineWidth; }
			set
			{
				if (pLineWidth!=value)
				{
					pLineWidth=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Dies ist der Strichstil, mit dem die Linien gezeichnet werden.
		/// </summary>
		public DashStyle LineDashStyle
		{
			get { return pLineDashStyle; }
			set
			{
				if (pLineDashStyle!=value)
				{
					pLineDashStyle=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Diese Eigenschaft liefert einen Stift für das Zeichnen der Linien des Grafen.
		/// Vorsicht bei der Verwendung, denn der zurückgegebene Wert ist eine Kopie von der letzten Änderung des Grafen.
		/// </summary>
		public Pen LinePen
		{
			get
			{
				// Each call returns a new Pen that the caller must dispose. Later property changes
				// do not update it.
				Pen p=new Pen(pLineColor,pLineWidth);
				p.DashStyle=pLineDashStyle;
				return p;
			}
		}

		/// <summary>
		/// Diese Methode übernimmt die Zeichenattribute in einen vorhandenen Stift.
		/// Dies ist performanter als die Benutzung der Eigenschaft LinePen.
		/// </summary>
		/// <param name="Pen"></param>
		public void ApplyLinePen(ref Pen Pen)
		{
			// Reuses the caller's pen instead of creating a new GDI+ object for each drawing pass.
			Pen.Color=pLineColor;
			Pen.Width=pLineWidth;
			Pen.DashStyle=pLineDashStyle;
		}

		/// <summary>
		/// Bezeichnung der Grafik in der Legende.
		/// </summary>
		public string Label
		{
			get { return pLabel; }
			set
			{
				if (pLabel!=value)
				{
					pLabel=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Diese Eigenschaft legt fest, ob die Grafik in der Legende angezeigt wird. Die Wirkung der
		/// Einstellung muß in der Methode IXYGraph.DrawLegend[Graphic] ausgewertet werden.
		/// </summary>
		public bool ShowLabel
		{
			get { return pShowLabel; }
			set
			{
				if (pShowLabel!=value)
				{
					pShowLabel=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Diese Eigenschaft legt fest, ob in der Legende die grafische Darstellung der Grafik mitdargestellt wird.
		/// </summary>
		public bool ShowLegendGraphic
		{
			get { return pShowLegendGraphic; }
			set
			{
				if (pShowLegendGraphic!=value)
				{
					pShowLegendGraphic=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Diese Eigenschaft legt den Symboltyp fest, der an jeder Stelle des Grafen gezeichnet wird.
		/// </summary>
		public SymbolShape SymbolShape
		{
			get { return pSymbolShape; }
			set
			{
				if (pSymbolShape!=value)
				{
					pSymbolShape=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Diese Eigenschaft legt fest, ob Symbole gezeichnet werden sollen.
		/// </summary>
		public bool ShowSymbols
		{
			// No separate flag is stored; symbols are on whenever the shape is not None.
			get { return pSymbolShape!=SymbolShape.None; }
			set
			{
				// Switching symbols on picks Rectangle only when the shape was None, so an already
				// chosen shape is kept.
				if (value && pSymbolShape==SymbolShape.None)
					SymbolShape=SymbolShape.Rectangle;
				else if (!value && pSymbolShape!=SymbolShape.None)
					SymbolShape=SymbolShape.None;
			}
		}

		/// <summary>
		/// Dies ist die Randfarbe für Datensymbole.
		/// </summary>
		public Color SymbolEdgeColor
		{
			get { return pSymbolEdgeColor; }
			set
			{
				if (pSymbolEdgeColor!=value)
				{
					pSymbolEdgeColor=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Dieser Pen wird für das Zeichnen der Datensymbole verwendet.
		/// </summary>
		public Pen SymbolEdgePen
		{
			get
			{
				Pen p=new Pen(pSymbolEdgeColor,1.0f);
				p.DashStyle=DashStyle.Solid;
				return p;
			}
		}

		/// <summary>
		/// Diese Methode kopiert die Zeichenattribute für das Datensymbol in einen vorhandenen Stift.
		/// </summary>
		/// <param name="Pen"></param>
		public void ApplySymbolEdgePen(ref Pen Pen)
		{
			Pen.Color=pSymbolEdgeColor;
			Pen.Width=1.0f;
			Pen.DashStyle=DashStyle.Solid;
		}

		/// <summary>
		/// Dies ist die zu verwendende Füllfarbe für die Datensymbolflächen.
		/// </summary>
		public Color SymbolFillColor
		{
			get { return pSymbolFillColor; }
			set
			{
				if (pSymbolFillColor!=value)
				{
					pSymbolFillColor=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Liefert den Brush für die Füllung der Datensymbole.
		/// Achtung: Nach einer Veränderung der Eigenschaften des Grafen muß neu gehandelt werden.
		/// </summary>
		public Brush SymbolFillBrush
		{
			get
			{
				// Returns a new brush on each call, holding the colour as it is at the moment of
				// the call.
				return new SolidBrush(pSymbolFillColor);
			}
		}

		/// <summary>
		/// Diese Methode überträgt die Zeichenattribute auf einen vorhandenen Brush. Dies ist performanter
		/// als die Benutzung der Eigenschaft SymbolFillBrush.
		/// </summary>
		/// <param name="Brush"></param>
		public void ApplySymbolFillBrush(ref Brush Brush)
		{
			// Only a SolidBrush can be recoloured. Any other brush type is left as it is.
			if (Brush is SolidBrush)
				((SolidBrush) Brush).Color=pSymbolFillColor;
		}

		/// <summary>
		/// Dies ist die Symbolgröße in Pixelngröße.
		/// </summary>
		public int SymbolSize
		{
			get { return pSymbolSize; }
			set
			{
				// Sizes of 3 or below are ignored silently, and the old size stays in effect.
				if (pSymbolSize!=value && value>3)
				{
					pSymbolSize=value;
					Invalidate();
				}
			}
		}

		/// <summary>
		///  Diese Methode zeichnet ein Datensymbol an die gewünschte Stelle. 
		/// Dabei wird nur die Position im Diagramm (Position) im Formatierungsobjekt beachtet.
		/// </summary>
		/// <param name="buf">Hiermit wird auf ein bestimmtes Grafikobjekt gezeichnet (Meistens ist dies "bg")</param>
		/// <param name="Pos"></param>
		public void DrawSymbol(Graphics buf, Point Pos)
		{
			DrawSymbol(buf,new Point[1] {Pos});
		}

		/// <summary>
		/// Diese Methode zeichnet ein Datensymbol an die gewünschte Stelle. 
		/// Dabei wird nur die Position im Diagramm (Position) im Formatierungsobjekt beachtet.
		/// </summary>
		/// <param name="buf"></param>
		/// <param name="Pos"></param>
		/// <param name="Pen"></param>
		/// <param name="Brush"></param>
		public void DrawSymbol(Graphics buf, Point Pos, Pen Pen, Brush Brush)
		{
			DrawSymbol(buf,new Point[1] {Pos},Pen,Brush);
		}

		/// <summary>
		/// Diese Methode zeichnet Datensymbole an die gewünschten Stellen. 
		/// Dabei wird nur die Position im Diagramm (Position) im Formatierungsobjekt beachtet.
		/// </summary>
		/// <param name="buf"></param>
		/// <param name="Pos"></param>
		public void DrawSymbol(Graphics buf, Point[] Pos)
		{
			// The pen and brush made here are released after drawing.
			using Pen EdgePen=SymbolEdgePen;
			using Brush FillBrush=SymbolFillBrush;
			DrawSymbol(buf,Pos,EdgePen,FillBrush);
		}

		/// <summary>
		/// Diese Methode zeichnet Datensymbole an die gewünschten Stellen. 
		/// Dabei wird nur die Position im Diagramm (Position) im Formatierungsobjekt beachtet.
		/// </summary>
		/// <param name="buf"></param>
		/// <param name="Pos"></param>
		/// <param name="Pen"></param>
		/// <param name="Brush"></param>
		public void DrawSymbol(Graphics buf, Point[] Pos, Pen Pen, Brush Brush)
		{
			// The path and matrix are reset on each pass, so one pair of objects is reused for
			// every point.
			if (pSymbolShape==SymbolShape.None) return;
			using GraphicsPath gp=new GraphicsPath();
			using Matrix m=new Matrix();

			switch(pSymbolShape)
			{
				case SymbolShape.Dot:
				{
					using SolidBrush DotBrush=new SolidBrush(Pen.Color);
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddRectangle(new Rectangle(0,0,1,1));
						gp.Transform(m);
						// A dot is a 1x1 pixel filled with the edge pen colour; the fill brush is
						// not used.
						buf.FillPath(DotBrush,gp);
					}
					break;
				}
				case SymbolShape.HLine:
				{
					int d=(int) Math.Round((double) pSymbolSize / 2);
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddLine(-d,0,d,0);
						gp.Transform(m);
						buf.DrawPath(Pen,gp);
					}
					break;
				}
				case SymbolShape.VLine:
				{
					int d=(int) Math.Round((double) pSymbolSize / 2);
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddLine(0,-d,0,d);
						gp.Transform(m);
						buf.DrawPath(Pen,gp);
					}
					break;
				}
				case SymbolShape.Cross:
				{
					int d=(int) Math.Round((double) pSymbolSize / 2);
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddLine(-d,0,d,0);
						gp.StartFigure();
						gp.AddLine(0,-d,0,d);
						gp.Transform(m);
						buf.DrawPath(Pen,gp);
					}
					break;
				}
				case SymbolShape.CrossDiag:
				{
					// The diagonal half-length is size times sqrt(2) over 4. Example: size 8 gives
					// d=3, so the arms cover about half the box size.
					int d = (int) Math.Round((double) pSymbolSize  * Math.Sqrt(2) / 4);
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddLine(-d,-d,d,d);
						gp.StartFigure();
						gp.AddLine(-d,d,d,-d);
						gp.Transform(m);
						buf.DrawPath(Pen,gp);
					}
					break;
				}
				case SymbolShape.Diamond:
				{
					// Example: size 5 gives d=4, so the diamond tips lie about 4 pixels from the
					// centre.
					int d = (int) Math.Round((double) pSymbolSize  * Math.Sqrt(2) / 2);
					Point[] p=new Point[] {new Point(-d,0),new Point(0,d),new Point(d,0),new Point(0,-d)};
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddPolygon(p);
						gp.CloseFigure();
						gp.Transform(m);
						buf.FillPath(Brush,gp);
						buf.DrawPath(Pen,gp);
					}
					break;
				}
				case SymbolShape.Ellipse:
				{
					int d=(int) Math.Round((double) pSymbolSize / 2);
					int f=2*d;
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddEllipse(-d,-d,f,f);
						gp.Transform(m);
						buf.FillPath(Brush,gp);
						buf.DrawPath(Pen,gp);
					}
					break;
				}
				case SymbolShape.UpTriangle:
				{
					// The triangle base sits f below the point and the tip sits size minus f above
					// it. Example: size 6 gives d=3 and f=2, so the base is at +2 and the tip at
					// -4.
					int d = (int) Math.Round((double) pSymbolSize  * Math.Sqrt(5) / 4);
					int f = (int) Math.Round((double) pSymbolSize  / 3);
					Point[] p=new Point[] {new Point(-d,f),new Point(d,f),new Point(0,f-pSymbolSize)};
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddPolygon(p);
						gp.CloseFigure();
						gp.Transform(m);
						buf.FillPath(Brush,gp);
						buf.DrawPath(Pen,gp);
					}
					break;
				}
				case SymbolShape.DownTriangle:
				{
					int d = (int) Math.Round((double) pSymbolSize  * Math.Sqrt(5) / 4);
					int f = (int) Math.Round((double) pSymbolSize  / 3);
					Point[] p=new Point[] {new Point(-d,-f),new Point(d,-f),new Point(0,-f+pSymbolSize)};
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddPolygon(p);
						gp.CloseFigure();
						gp.Transform(m);
						buf.FillPath(Brush,gp);
						buf.DrawPath(Pen,gp);
					}
					break;
				}
				case SymbolShape.LeftTriangle:
				{
					int d = (int) Math.Round((double) pSymbolSize  * Math.Sqrt(5) / 4);
					int f = (int) Math.Round((double) pSymbolSize  / 3);
					Point[] p=new Point[] {new Point(f,-d),new Point(f,d),new Point(f-pSymbolSize,0)};
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddPolygon(p);
						gp.CloseFigure();
						gp.Transform(m);
						buf.FillPath(Brush,gp);
						buf.DrawPath(Pen,gp);
					}
					break;
				}
				case SymbolShape.RightTriangle:
				{
					int d = (int) Math.Round((double) pSymbolSize  * Math.Sqrt(5) / 4);
					int f = (int) Math.Round((double) pSymbolSize  / 3);
					Point[] p=new Point[] {new Point(-f,-d),new Point(-f,d),new Point(-f+pSymbolSize,0)};
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddPolygon(p);
						gp.CloseFigure();
						gp.Transform(m);
						buf.FillPath(Brush,gp);
						buf.DrawPath(Pen,gp);
					}
					break;
				}
				// Rectangle is drawn for Rectangle and for any shape without its own case.
				default:
				{
					int d=(int) Math.Round((double) pSymbolSize / 2);
					int f=2*d;
					for (int i=0;i<Pos.Length;i++)
					{
						m.Reset();
						gp.Reset();
						m.Translate(Pos[i].X,Pos[i].Y);
						gp.StartFigure();
						gp.AddRectangle(new Rectangle(-d,-d,f,f));
						gp.Transform(m);
						buf.FillPath(Brush,gp);
						buf.DrawPath(Pen,gp);
					}
					break;
				}
			}
		}
	}
}
