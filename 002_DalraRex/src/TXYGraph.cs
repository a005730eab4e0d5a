using System.Drawing;
using System.Drawing.Drawing2D;
namespace DalraRex
{
	/// <summary>
	/// Diese Klasse dient in erster Linie als Platzhalter für ein anderes Objekt (Grafik) im Diagramm.
	/// Die Grafik zeichnet Datensymbole an jeden Punkt einer gegebenen Kurve. Alternativ kann diese
	/// Klasse von anderen Klassen abgeleitet und überschrieben werden.
	/// </summary>
	public class TXYGraph: IXYGraph
	{
		private TGraphProperties pGraphProperties;
		private double[] pxData;
		private double[] pyData;
		private bool pxLine;
		private bool pyLine;

		/// <summary>
		/// Dies ist der Konstruktor.
		/// </summary>
		public TXYGraph(TDiagram Diagram)
		{
			pGraphProperties=new TGraphProperties(this);
			Diagram.AddGraph(this);
		}

		/// <summary>
		/// Dies ist der Konstruktor.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public TXYGraph(TDiagram Diagram, double[] x, double[] y)
		{
			pGraphProperties=new TGraphProperties(this);
			pxData=x;
			pyData=y;
			Diagram.AddGraph(this);
		}

		/// <summary>
		/// Dies sind die x-Daten, die die Kurve darstellen sollen. Sie müssen die gleiche Länge wie
		/// die y-Daten aufweisen.
		/// </summary>
		public double[] xData
		{
			get { return pxData; }
			set
			{
				pxData=value;
				pGraphProperties.Invalidate();
			}
		}

		/// <summary>
		/// Dies sind die y-Daten, die die Kurve darstellen sollen. Sie müssen die gleiche Länge wie
		/// die x-Daten aufweisen.
		/// </summary>
		public double[] yData
		{
			get { return pyData; }
			set
			{
				pyData=value;
				pGraphProperties.Invalidate();
			}
		}

		/// <summary>
		/// Diese Methode setzt die x- und y-Daten auf einmal.
		/// </summary>
		/// <param name="x">x-Daten</param>
		/// <param name="y">y-Daten</param>
		public void SetData(double[] x, double[] y)
		{
			pxData=x;
			pyData=y;
			pGraphProperties.Invalidate();
		}

		#region IXYGraph Members

		TGraphProperties IXYGraph.GraphProperties
		{
			get
			{
				return pGraphProperties;
			}
		}

		/// <summary>
		/// Draws nothing if the graph is hidden, has no data or diagram, or if the x and y arrays
		/// differ in length.
		/// </summary>
		void IXYGraph.Draw(Graphics buf)
		{
			if (!pGraphProperties.Visible)
				return;
			if (pxData==null || pyData==null) 
				return;
			if (pxData.Length!=pyData.Length)
				return;
			TDiagram d=pGraphProperties.Diagram;
			if (d==null)
				return;

			Pen p=pGraphProperties.LinePen;

			Point[] Pos=new Point[pxData.Length];
			for (int i=0;i<pxData.Length;i++)
				Pos[i]=pGraphProperties.Diagram.Scale(pxData[i],pyData[i]);
			// Drop lines replace the connecting curve. With xLine or yLine set, the points are not
			// joined.
			if (pxLine || pyLine)
			{
				if (p.Width>0.0)
				{
					// Drop lines end at the lower left corner of the adjusted axis range, not at
					// the value zero.
					Point o=d.Scale(d.xAxis.adjmin,d.yAxis.adjmin);
					using GraphicsPath gp=new GraphicsPath();
					if (pxLine)
					{
						for (int i=0;i<pxData.Length;i++)
						{
							gp.StartFigure();
							gp.AddLine(Pos[i].X,Pos[i].Y,Pos[i].X,o.Y);
						}
					}
					if (pyLine)
					{
						for (int i=0;i<pxData.Length;i++)
						{
							gp.StartFigure();
							gp.AddLine(Pos[i].X,Pos[i].Y,o.X,Pos[i].Y);
						}
					}
					try
					{
						// Exceptions from GDI+ while drawing are swallowed here, so one graph that
						// cannot be drawn does not stop the whole diagram.
						buf.DrawPath(p,gp);
					}
					catch{}
				}
			}
			if (!pxLine && !pyLine && p.Width>0.0)
			{
				using GraphicsPath gp=new GraphicsPath();
				try
				{
					// Without points there is no line, and AddLines throws.
					gp.AddLines(Pos);
					buf.DrawPath(p,gp);
				}
				catch{}
			}
			if (pGraphProperties.ShowSymbols)
			{
				// The line pen is reused for the symbol edges. This is why symbols are drawn last,
				// after all lines.
				pGraphProperties.ApplySymbolEdgePen(ref p);
				Brush b=pGraphProperties.SymbolFillBrush;
				pGraphProperties.DrawSymbol(buf,Pos,p,b);
				b.Dispose();
			}
			p.Dispose();
		}

		void IXYGraph.DrawLegendGraphic(Graphics buf, Rectangle DrawRect)
		{
			// The legend line runs across the middle of DrawRect, with a symbol at each end.
			int x1=DrawRect.X,y1=DrawRect.Y + DrawRect.Height/2,x2=DrawRect.X + DrawRect.Width,y2=y1;
			Pen p=pGraphProperties.LinePen;
			buf.DrawLine(p,x1,y1,x2,y2);
			if (pGraphProperties.ShowSymbols)
			{
				pGraphProperties.ApplySymbolEdgePen(ref p);
				Brush b=pGraphProperties.SymbolFillBrush;
				pGraphProperties.DrawSymbol(buf,new Point(x1,y1),p,b);
				pGraphProperties.DrawSymbol(buf,new Point(x2,y2),p,b);
				b.Dispose();
			}
			p.Dispose();
		}

		void IXYGraph.MinMax(out double xmin, out double xmax, out double ymin, out double ymax)
		{
			if (pxData!=null)
				DataHandling.ArrayOp.MinMax(pxData,out xmin,out xmax);
			else
			{
				// When there is no data, min is greater than max (min 1, max -1).
				xmin=1.0;
				xmax=-1.0;
			}
			if (pyData!=null)
				DataHandling.ArrayOp.MinMax(pyData,out ymin,out ymax);
			else
			{
				ymin=1.0;
				ymax=-1.0;
			}
		}

		#endregion

		/// <summary>
		/// Diese Eigenschaft legt fest, ob die Grafik eine Vertikallinie vom Datenpunkt bis zur 
		/// x-Diagrammachse anzeigen soll.
		/// </summary>
		public bool xLine
		{
			get { return pxLine; }
			set
			{
				if (pxLine!=value)
				{
					pxLine=value;
					pGraphProperties.Invalidate();
				}
			}
		}

		/// <summary>
		/// Dies ist das y-Pendent zu xLine.
		/// </summary>
		public bool yLine
		{
			get { return pyLine; }
			set
			{
				if (pyLine!=value)
				{
					pyLine=value;
					pGraphProperties.Invalidate();
				}
			}
		}

		/// <summary>
		/// Dies ist die Länge der x-, y-Daten. Sollten diese verschiedene Längen aufweisen, dann
		/// wird die kleinere der beiden zurückgegeben.
		/// </summary>
		public int Length
		{
			get
			{
				if (pxData==null || pyData==null)
					return 0;
				int n=pxData.Length;
				if (pyData.Length<n)
					n=pyData.Length;
				return n;
			}
		}

	}
}
