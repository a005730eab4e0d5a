using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DalraRex
{
	/// <summary>
	/// Diese Klasse stellt eine Diagrammachse dar.
	/// </summary>
	public class TAxis
	{
		public enum AxisEnds
		{
			NoTick,
			SubTick,
			MainTick
		}

		public enum AxisGrid
		{
			None,
			Main,
			Sub
		}
		public enum AxisDivision
		{
			Lin,
			Log,
			dB
		}
		public enum AxisUnit
		{
			dec,
			deg,
			rad
		}

		private TDiagram pOwner;

		private string pCaption="";
		private AxisEnds pEnds=AxisEnds.SubTick;
		private AxisDivision pDivision=AxisDivision.Lin;
		private AxisUnit pUnit=AxisUnit.dec;
		private double pFactor=1.0;
		private AxisGrid pGrid=AxisGrid.Main;
		private bool pForce0=false;
		internal double pmin=-5.0;
		internal double pmax=5.0;
		private int pMaxTextWidth;
		private double padjmin;
		private double padjmax;
		private double padjwidth;
		internal double mmin;
		internal double mmax;
		private double pMainStepWidth=1.0;
		private int pSubSteps=1;
		private int div;
		private double fmin;
		private double fmax;
		private double fscale;
		private int foffset;
		private int dec;
		
		/// <summary>
		/// Dies ist der Konstruktor
		/// </summary>
		/// <param name="AOwner">Das Diagramm, auf dem die Achse dargestellt wird.</param>
		internal TAxis(TDiagram AOwner)
		{
			pOwner=AOwner;
		}

		/// <summary>
		/// Dies ist das Diagramm, auf dem die Achse dargestellt wird.
		/// </summary>
		public TDiagram Owner
		{
			get { return pOwner; }
		}

		/// <summary>
		/// Dies ist der Name der Achse. Anhand diesem wird auch die x-Achse von der y-Achse unterschieden.
		/// Im Normalfall sollte dies "x" bzw. "y" sein.
		/// </summary>
		public string Caption
		{
			get { return pCaption; }
			set 
			{ 
				if (pCaption==value) return;
				pCaption=value;
				pOwner.Changed=true;
				pOwner.Invalidate();
			}
		}

		/// <summary>
		/// Setzt die Art der Achsenenden, d.h. am Ende der Achse wird entweder ein Hauptteil-, ein Subteilstrich
		/// bzw. gar nichts dargestellt.
		/// </summary>
		public AxisEnds Ends
		{
			get { return pEnds; }
			set 
			{
				if (pEnds==value) return;
				pEnds=value;
				pOwner.Changed=true;
				pOwner.Invalidate();
			}
		}

		/// <summary>
		/// Setzt die Art der Achsenteilung. Für die x-Achse kommt wegen der Zeitfunktion nur "Lin" in Frage.
		/// </summary>
		public AxisDivision Division
		{
			get { return pDivision; }
			set 
			{
				if (pDivision==value) return;
				pDivision=value;
				pOwner.Changed=true;
				pOwner.Invalidate();
			}
		}

		/// <summary>
		/// Setzt die Einheit der Achse. Winkel können in Grad oder Bogenmaß (rad) angegeben werden.
		/// Für andere Einheiten sollte "dec" verwendet werden.<br />
		/// Auf der y-Achse ist deg bzw rad nicht zulässig.
		/// </summary>
		public AxisUnit Unit
		{
			get { return pUnit; }
			set 
			{
				if (pUnit==value) return;
				pUnit=value;
				pOwner.Changed=true;
				pOwner.Invalidate();
			}
		}

		/// <summary>
		/// Setzt den Faktor, mit der die Kurvendaten skaliert werden. Sollen die Achsenbeschriftungen im Prinzip
		/// im Einheitsbereich angegeben werden, müsste Factor hier 1 sein, per Default also. Möchtest Du aber,
		/// daß z.B. alle Zahlenwerte durch 10^6 geteilt werden, setzt Du hier Factor=10E-6.<br />
		/// Das kann auch sinnvoll sein, wenn Du den Bereich einschränken möchtest, ohne min bzw. max zu verändern.
		/// </summary>
		public double Factor
		{
			get { return pFactor; }
			set 
			{ 
				if (pFactor==value) return;
				pFactor=value;
				pOwner.Changed=true;
				pOwner.Invalidate();
			}
		}

		/// <summary>
		/// Bestimmt, ob im Diagramm an der Stelle der Achsenteilungen senkrechte Rasterlinien gezogen werden.
		/// </summary>
		public AxisGrid Grid
		{
			get { return pGrid; }
			set 
			{ 
				if (pGrid==value) return;
				pGrid=value;
				pOwner.Changed=true;
				pOwner.Invalidate();
			}
		}

		/// <summary>
		/// Bestimmt, ob der 0-Wert immer auf der Achse liegen soll.
		/// </summary>
		public bool Force0
		{
			get { return pForce0; }
			set 
			{ 
				if (pForce0==value) return;
				pForce0=value;
				pOwner.Changed=true;
				pOwner.Invalidate();
			}
		}

		/// <summary>
		/// Setzt den Minimal-Wert. Der Automatikalgorithmus der Klasse berechnet, wann immer es notwendig ist,
		/// einen für diese Parameter optimalen neuen Minimal-Wert, der dann meistens von dem hier gesetzem
		/// abweichen kann.
		/// </summary>
		public double min
		{
			get { return pmin; }
			set 
			{
				if (pmin==value) return;
				pmin=value;
				if (pmin<-1e30)
					pmin=-1e30;
				if ((pmax-pmin)<1e-30)
					pmin=pmax-1e-30;
				pOwner.Changed=true;
				pOwner.Invalidate();
			}
		}

		/// <summary>
		/// Setzt den Maximal-Wert. Der Automatikalgorithmus der Klasse berechnet, wann immer es notwendig ist,
		/// einen für diese Parameter optimalen neuen Maximal-Wert, der dann meistens von dem hier gesetzem
		/// abweichen kann.
		/// </summary>
		public double max
		{
			get { return pmax; }
			set 
			{ 
				if (pmax==value) return;
				pmax=value;
				if (pmax>1e30)
					pmax=1e30;
				if ((pmax-pmin)<1e-30)
					pmax=pmin+1e-30;
				pOwner.Changed=true;
				pOwner.Invalidate();
			}
		}

		/// <summary>
		/// Setzt den Minimal- und gleichzeitig den Maximal-Wert. Der Automatikalgorithmus der Klasse berechnet, wann immer es notwendig ist,
		/// einen für diese Parameter optimalen neuen Minimal-Wert, der dann meistens von dem hier gesetzem
		/// abweichen kann.
		/// </summary>
		public void SetMinMax(double min, double max)
		{
			if (pmin==min && pmax==max)
				return;
			pmin=min;
			pmax=max;
			if (pmin<-1e30)
				pmin=-1e30;
			if (pmax>1e30)
				pmax=1e30;
			if ((pmax-pmin)<1e-30)
				pmin=pmax-1e-30;
			pOwner.Changed=true;
			pOwner.Invalidate();
		}

		/// <summary>
		/// Dies ist die Breite des breitesten Zahlenwertes auf dieser Achse. Dieser Parameter
		/// dient der Orientation für den Platzbedarf der Achsenbeschriftung.
		/// </summary>
		public int MaxTextWidth
		{
			get { return pMaxTextWidth; }
		}

		/// <summary>
		/// Dies ist der minimale, skalierte Achsenwert mit maximalsten Toleranz.
		/// </summary>
		public double adjmin
		{
			get { return padjmin; }
		}

		/// <summary>
		/// Dies ist der maximale, skalierte Achsenwert mit maximalsten Toleranz.
		/// </summary>
		public double adjmax
		{
			get { return padjmax; }
		}

		/// <summary>
		/// Dies ist die Breite der Achse, also die Differenz zwischen adjmax und adjmin.
		/// </summary>
		public double adjwidth
		{
			get { return padjwidth; }
		}

		/// <summary>
		/// Dies ist die Breite zwischen 2 Haupt-Teilstrichen der Achse.
		/// </summary>
		public double MainStepWidth
		{
			get { return pMainStepWidth; }
		}

		/// <summary>
		/// Dies ist die Anzahl der Unterteilungsschritte zwischen den Haupt-Teilstrichen.
		/// </summary>
		public int SubSteps
		{
			get { return pSubSteps; }
		}

		#region Internal Methods

		/// <summary>
		/// Computes tick spacing, label precision and the pixel mapping for this axis within r.
		/// Returns false, and leaves MainStepWidth at -1 where set, when the axis cannot be scaled;
		/// NumToText then yields empty text.
		/// </summary>
		internal bool CalcScale(Graphics bg, Rectangle r)
		{
			try
			{
				// Below 20 pixels along the axis no sensible division fits, so the axis reports
				// failure instead of running the fitting loop.
				if (pOwner.xAxis==this && r.Width<20 ||
					pOwner.yAxis==this && r.Height<20)
				{
					pMainStepWidth = -1.0;
					return false;
				}

				// All further scaling works in units of Factor, so adjmin, adjmax and the tick
				// values are divided values, not raw data.
				fmin = pmin/pFactor;
				fmax = pmax/pFactor;

				#region Logarithmic divisions
				switch(pDivision)
				{
					case AxisDivision.Log:
						try
						{
							// Math.Log10 returns NaN or -Infinity for values at or below zero
							// rather than throwing; the check after this switch catches those.
							fmin = Math.Log10(fmin);
							fmax = Math.Log10(fmax);
						}
						catch
						{
							pMainStepWidth = -1;
							return false;
						}
						break;
					case AxisDivision.dB:
						try
						{
							fmin = 10.0 * Math.Log10(fmin);
							fmax = 10.0 * Math.Log10(fmax);
						}
						catch
						{
							pMainStepWidth = -1;
							return false;
						}
						break;
				}
				// A range that is not finite, e.g. the logarithm of a minimum of zero or below,
				// cannot be divided: the decade and fitting loops below would never end.
				if (double.IsNaN(fmax-fmin) || double.IsInfinity(fmax-fmin))
				{
					pMainStepWidth = -1;
					return false;
				}
				#endregion

				#region Units conversion
				if (pUnit==AxisUnit.rad)
				{
					// Radian values are expressed as multiples of pi here, so pi itself is scaled
					// as 1.
					fmin /= Math.PI;
					fmax /= Math.PI;
				}
				#endregion

				#region Force0
				if (pForce0)
				{
					// Only one end is moved: a range entirely above zero gets its minimum lowered
					// to 0, one entirely below gets its maximum raised to 0.
					if (fmin>0.0)
						fmin=0.0;
					else 
						if (fmax<0.0)
						fmax=0.0;
				}
				#endregion

				#region Achsenskalierungsalgorithmus
				double w;
				int n,m;
				
				// A zero-width range would keep the decade loops from ending, so it is widened to
				// one unit around the value.
				if ((fmax-fmin)<double.Epsilon)
				{
					fmin-=0.5;
					fmax+=0.5;
				}
				w=fmax-fmin;
            
				// Brings the width into (1,10] and counts the decade in div. Example: a width of
				// 250 gives ww=2.5 and div=2.
				double ww=w;
				div = 0;
				while (ww>10.0)
				{
					ww /= 10.0;
					div++;
				}
				while (ww<=1.0)
				{
					ww *= 10.0;
					div--;
				}
            
				double q1=(fmin/Math.Pow(10.0,div));
				double q2=(fmax/Math.Pow(10.0,div));
				// m picks a starting step size from the normalised width; it is the first guess
				// for the fitting loop below.
				if (ww<=2.0)
					m=0;
				else if (ww<=5.0)
					m=1;
				else if (ww<=6.0)
					m=2;
				else if (ww<=8.0)
					m=3;
				else
					m=4;

				int v=0;
				int t;
				bool q=false;
				double c,d,s;
				int maxtextwidth;
				int sumtextwidth;
				SizeF sz;
				// Each pass tries a step size and counts the labels it produces. v moves the step
				// one level finer (v++) or coarser (v--). The loop ends when the labels fill 30 to
				// 50 percent of the axis, or when it has to reverse direction after a move.
				while(!q)
				{
					// n runs cyclically through five step sizes 0.5, 1, 2, 2.5 and 4 per decade.
					// Each wrap moves c by a factor of ten and adjusts the decimal count dec to
					// match.
					n = m - v;
					c = 1.0;
					dec = 1;
					while (n < 0.0)
					{
						n = n + 5;
						c = c * 10.0;
						dec = dec + 1;
					}
					while (n > 4.0)
					{
						n = n - 5;
						c = c / 10.0;
						dec = dec - 1;
					}
					switch(n)
					{
						case 0:
							pMainStepWidth = 0.5 / c;
							pSubSteps = 5;
							break;
						case 1:
							pMainStepWidth = 1.0 / c;
							pSubSteps = 2;
							break;
						case 2:
							pMainStepWidth = 2.0 / c;
							pSubSteps = 4;
							break;
						case 3:
							pMainStepWidth = 2.5 / c;
							pSubSteps = 5;
							// 2.5 needs one more decimal place than the other step sizes.
							dec = dec + 1;
							break;
						case 4:
							pMainStepWidth = 4.0 / c;
							pSubSteps = 4;
							break;
					}
					// Main ticks are the multiples of the step inside [q1,q2], rounded to two
					// places to suppress float noise.
					mmin = Math.Round(Math.Ceiling(q1/pMainStepWidth)*MainStepWidth , 2);
					mmax = Math.Round(Math.Floor(q2/pMainStepWidth)*MainStepWidth , 2);
					// The decade shift is applied to dec here once, after the step size has been
					// chosen.
					dec = dec - div;

					switch (pEnds)
					{
						// The axis ends are snapped to the nearest sub-tick. The integer division
						// by SubSteps counts how many whole main steps the ends moved, and mmin
						// and mmax are shifted by that many.
						case AxisEnds.SubTick:
							padjmin=mmin;
							padjmax=mmax;
							s=pMainStepWidth/pSubSteps;
							d=(padjmin-q1)/s;
							padjmin-=Math.Round(d)*s;
							n=(int)(Math.Round(d))/pSubSteps;
							mmin=Math.Round(mmin-n*pMainStepWidth,2);
							
							d=(q2-padjmax)/s;
							padjmax+=Math.Round(d)*s;
							n=(int)(Math.Round(d))/pSubSteps;
							mmax=Math.Round(mmax+n*pMainStepWidth,2);
							break;
						case AxisEnds.MainTick:
							// The ends are widened outward to whole main ticks so the data range
							// [q1,q2] lies inside.
							while (mmin > q1)
								mmin = Math.Round(mmin - pMainStepWidth , 2);
							while (mmax < q2)
								mmax = Math.Round(mmax + pMainStepWidth , 2);
							padjmin=mmin;
							padjmax=mmax;
							break;
						default:
							padjmin=q1;
							padjmax=q2;
							break;
					}
                
					// Every value goes back from the normalised decade to real axis units.
					mmin*=Math.Pow(10.0,div);
					mmax*=Math.Pow(10.0,div);
					padjmin*=Math.Pow(10.0,div);
					padjmax*=Math.Pow(10.0,div);
					padjwidth=padjmax-padjmin;
            
					pMainStepWidth*=Math.Pow(10.0,div);

					pMaxTextWidth=0;
					sz=bg.MeasureString("0",pOwner.Font);
					Size szz=sz.ToSize();
					t=szz.Height;
					sumtextwidth=0;
					// Measures each main-tick label. Afterwards w holds the number of labels and
					// pMaxTextWidth the widest one.
					for (d=mmin,w=0;d+w*pMainStepWidth<=mmax;)
					{
						maxtextwidth=bg.MeasureString(NumToText(d+w*pMainStepWidth),pOwner.Font).ToSize().Width;
						if (maxtextwidth>pMaxTextWidth)
							pMaxTextWidth=maxtextwidth;
						w++;
						sumtextwidth+=maxtextwidth;
					}
					if (pOwner.xAxis==this)
					{
						// The share of the axis length taken by labels, using the widest label for
						// the x axis and the line height for the y axis.
						s=Convert.ToDouble(w*pMaxTextWidth)/Convert.ToDouble(r.Width);
						if (s<0.3 || w<3)
						{
							q=v<0;
							v++;
						}
						else if (s>0.5)
						{
							q=v>0;
							v--;
						}
						else
							q=true;
					}
					else
					{
						s=Convert.ToDouble(w*t)/Convert.ToDouble(r.Height);
						if (s<0.3 || w<3)
						{
							q=v<0;
							v++;
						}
						else if (s>0.5)
						{
							q=v>0;
							v--;
						}
						else
							q=true;
					}
				}			
				#endregion

				#region Calc Rasterungsvariablen
				if (pOwner.xAxis==this)
				{
					fscale = padjwidth/r.Width;
					foffset = r.Left;
				}
				else
				{
					// The y scale is negative and its offset is the bottom edge, because screen y
					// grows downward.
					fscale = -padjwidth/r.Height;
					foffset = r.Bottom;
				}
				#endregion

				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Diese Methode verwandet eine Zahl in einen Text, der für die Achse sinnvolle Gleitkommastellen enthält.
		/// </summary>
		/// <param name="d">Die Zahl</param>
		/// <returns></returns>
		public string NumToText(double d)
		{
			if (pMainStepWidth<=0)
				return "";
			string f;
			// dec>0 gives a fixed count of decimals. Otherwise the general "G" format is used.
			if (dec>0)
				f="F"+dec;
			else
				f="G";
			return d.ToString(f);
		}

		/// <summary>
		/// Gibt für einen skalierten Wert die entsprechende Position auf der Diagrammachse (in Pixeln)
		/// von der x- oder y-Position zurück.
		/// </summary>
		/// <param name="d"></param>
		/// <returns></returns>
		public int Scale(double d)
		{
			double f = d;
			// Values are clamped to ten axis widths beyond either end so that far-off points still
			// convert to a pixel value.
			if (f>padjmax+10*padjwidth)
				f = padjmax+10*padjwidth;
			else if (f<padjmin-10*padjwidth)
				f = padjmin-10*padjwidth;
			try
			{
				double nf = f-padjmin;

				// A zero scale would divide by zero, so the axis origin pixel is returned instead.
				if (Math.Abs(nf)<double.Epsilon || Math.Abs(fscale)<double.Epsilon)
					return foffset;

				return Convert.ToInt32(Math.Round(nf/fscale))+foffset;
			}
			catch
			{
				return foffset;
			}
		}

		/// <summary>
		/// Gibt für eine Pixelposition auf der Achse den entsprechenden skalierten Wert zurück.
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public double Unscale(int i)
		{
			// Inverse of Scale, without its clamping or rounding.
			return (i-foffset)*fscale+padjmin;
		}

		/// <summary>
		/// Only marks the owner as changed and repaints; no step width is computed here.
		/// </summary>
		internal void SetStepWidth()
		{
			pOwner.Changed=true;
			pOwner.Invalidate();
		}

		#endregion
	}
}
