/*
 * Implements a WinForms user control that plots a collection of IXYGraph objects against two TAxis
 * instances, with ticks, labels, grid lines, captions, an optional background logo and a legend.
 * All rendering goes through Draw: OnPaint renders into an off-screen bitmap only when the client
 * size changed or the Changed flag is set, then copies that bitmap to the screen, while
 * CopyToClipboard, Save, OnPrintPage and DrawToBitmap call Draw with their own Graphics and
 * rectangle. Draw first calls CalcScale, which reserves margins and lets both axes scale to the
 * remaining canvas, then draws axes, graphs clipped to the canvas, and the legend. Most setters
 * and the mouse handlers change state and mark the buffer stale; the mouse handlers pan and zoom
 * by moving axis limits, and an optional reference control drives the control's bounds on each
 * paint.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

/// <summary>
/// Provides a user control to display graphs
/// </summary>
namespace DalraRex
{
    /// <summary>
    /// Diagram user control, supports XY and BarGraphs
    /// </summary>
    public class TDiagram : UserControl
    {
        private System.ComponentModel.Container components;
        private string pCaption = "";
        private TDiagStyle pStyle = TDiagStyle.Normal;
        /// <summary>
        /// Off-screen image that OnPaint draws into and then copies to the screen; it is replaced
        /// whenever it has to be redrawn, so it always matches the client size of the last rebuild.
        /// </summary>
        private Bitmap pBufferBitmap;
        /// <summary>
        /// Dirty flag for the buffer: setters and Invalidate set it, OnPaint rebuilds the bitmap
        /// while it is true and clears it after copying the bitmap to the screen.
        /// </summary>
        internal bool Changed;
        /// <summary>
        /// Client rectangle at the last buffer rebuild; OnPaint compares sizes with it to notice a
        /// resize even when Changed is false.
        /// </summary>
        private Rectangle LastClientRectangle = new Rectangle(0,0,0,0);
        /// <summary>
        /// While true, OnPaint returns at once; the pan and zoom code sets it around paired axis
        /// updates so no paint runs between them.
        /// </summary>
        private bool pSkipRepaint = false;
        /// <summary>
        /// Title for the diagram, empty in standard layout
        /// </summary>
        public string Caption 
        {
            get { return pCaption; } 
            set 
            {
                // Assigning the same caption again causes no repaint.
                if (pCaption == value) return;
                pCaption = value;
                Invalidate ();
            }
        }
        /// <summary>
        /// Layout style for the diagram. 
        /// Diagram style show empty AppObject information
        /// </summary>
        public TDiagStyle Style 
        {
            get { return pStyle; }
            set 
            {
                if (pStyle == value) return;
                pStyle = value;
                Invalidate ();
            }
        }
        /// <summary>
        /// Set if display updates should be skipped
        /// </summary>
        public bool SkipRepaint
        {
            get { return pSkipRepaint;}
            set 
            { 
                // Only clearing the flag requests a repaint; setting it to true just suppresses
                // later paints.
                pSkipRepaint = value;
                if (!pSkipRepaint)
                    Invalidate();
            }
        }
        /// <summary>
        /// Forces the control to paint any graphics or text.
        /// </summary>
        public void Update()
        {
            // Setting Changed before Refresh makes the synchronous paint rebuild the buffer
            // instead of reusing the old bitmap.
            Changed = true;
            Refresh ();
        }
        /// <summary>
        /// The delegate is kept in a field so the same instance can be detached from the previous
        /// reference control later.
        /// </summary>
        private EventHandler ResizeEventHandler; 
        private Control pReferenceControl = null;
        /// <summary>
        /// Client rectangle of the reference control, read again in OnPaint; while it is
        /// Rectangle.Empty the relative position values are ignored.
        /// </summary>
        private Rectangle pReferenceRectangle = Rectangle.Empty;
        /// <summary>
        /// Setup a new reference control for relative positioning.
        /// </summary>
        public Control ReferenceControl 
        {
            get {return pReferenceControl;}
            set 
            {
                if (pReferenceControl == value)
                    return;
                // remove old eventhandler;
                if (pReferenceControl!=null)
                    pReferenceControl.Resize -= ResizeEventHandler;
                // The old control has been detached above, so only the new one will trigger
                // repaints on resize.
                pReferenceControl = value;
                // No control -> no rectangle
                if (pReferenceControl == null)
                {
                    pReferenceRectangle = Rectangle.Empty;
                    return; 
                }
                // The Resize handler refreshes this control, so OnPaint recomputes bounds from the
                // reference control's new client area.
                ResizeEventHandler = new System.EventHandler(pReferenceControl_Resize);
                // Install new eventhandler
                pReferenceControl.Resize += ResizeEventHandler;
                // Set reference rectangle
                Changed = true;
                // Refresh paints synchronously, and OnPaint reads the new reference client
                // rectangle and applies the relative bounds at once.
                Refresh();
            }
        }

        private bool pDrawLegend = true;
        /// <summary>
        /// Shows or hides the legend in the diagram
        /// </summary>
        public bool DrawLegend
        {
            get { return pDrawLegend; }
            set 
            {
                // Only a real change marks the buffer dirty; this flag affects screen painting
                // only, while print and export use PrintLegend.
                if (value != pDrawLegend)
                {
                    pDrawLegend = value;
                    Changed = true;
                    Invalidate();
                }
            }
        }
        private bool pPrintLegend = true;
        /// <summary>
        /// Shows or hides the legend in the print and export
        /// </summary>
        public bool PrintLegend
        {
            get { return pPrintLegend; }
            set 
            {
                if (value != pPrintLegend)
                {
                    pPrintLegend = value;
                    Changed = true;
                    Invalidate();
                }
            }
        }
			
        private ContentAlignment pLegendPos = ContentAlignment.TopRight;
        /// <summary>
        /// Location of the legend within the diagram
        /// </summary>
        public ContentAlignment LegendPos
        {
            get { return pLegendPos; }
            set 
            {
                if (value != pLegendPos) 
                {
                    pLegendPos = value;
                    // The new position is always stored, but a repaint is requested only while the
                    // legend is shown on screen.
                    if (pDrawLegend)
                    {
                        Changed = true;
                        Invalidate();
                    }
                }
            }
        }
        private double pRelLeft = 0;
        /// <summary>
        /// The relative left position to reference control
        /// </summary>
        public double RelLeft
        {
            get {return pRelLeft;}
            set 
            {
                // Negative offsets are silently ignored and the previous value stays; zero is
                // allowed, whereas RelWidth and RelHeight require values above zero.
                if (value>=0) 
                {
                    pRelLeft = value;
                    Changed = true;
                    Invalidate();
                }
            }
        }
        private double pRelTop = 0;
        /// <summary>
        /// The relative top position to reference control
        /// </summary>
        public double RelTop
        {
            get {return pRelTop;}
            set 
            {
                if (value >= 0)
                {
                    pRelTop = value;
                    Changed = true;
                    Invalidate();
                }
            }
        }
        private double pRelWidth = 1;
        /// <summary>
        /// The relative width to the reference control
        /// </summary>
        public double RelWidth
        {
            get {return pRelWidth;}
            set
            {
                if (value > 0) 
                {
                    pRelWidth = value;
                    Changed = true;
                    Invalidate();
                }
            }
        }
        private double pRelHeight = 1;
        /// <summary>
        /// The relative height to the reference control
        /// </summary>
        public double RelHeight
        {
            get {return pRelHeight;}
            set
            {
                if (value > 0)
                {
                    pRelHeight = value;
                    Changed = true;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Sets all relative values without multiple corvalidates
        /// </summary>
        /// <param name="x">relative Left</param>
        /// <param name="y">relative Top</param>
        /// <param name="w">relative Width</param>
        /// <param name="h">relative Height</param>
        public void SetRelPos(double x, double y, double w, double h)
        {
            // Returns without repainting only when each argument is either equal to the current
            // value or invalid; e.g. SetRelPos(0, 0, -1, 1) with defaults 0, 0, 1, 1 changes
            // nothing. Otherwise each valid argument is stored and a single Invalidate follows.
            if ((pRelLeft == x | x < 0) & (pRelTop == y | y < 0) & (pRelWidth == w | w <= 0) & (pRelHeight == h | h <= 0))
                return;
            if (x>=0) pRelLeft = x;
            if (y>=0) pRelTop= y;
            if (w>0) pRelWidth = w;
            if (h>0) pRelHeight = h;
            Changed = true;
            Invalidate();
        }
        private TAxis pxAxis;
        private TAxis pyAxis;
        /// <summary>
        /// The x - axis of the diagram
        /// </summary>
        public TAxis xAxis 
        {
            get {return this.pxAxis;}
        }
        /// <summary>
        /// The y -axis of the diagram
        /// </summary>
        public TAxis yAxis 
        {
            get {return this.pyAxis;}
        }
			
        /// <summary>
        /// fontsize of control
        /// </summary>
        public float FontSize
        {
            // Reads the size of the current control font; setting builds a new font of the same
            // family and assigns it to Font.
            get {return this.Font.Size;}
            set
            {
                // Sizes outside 6 to 60 points are ignored without any feedback.
                if (value<6 || value>60)
                    return;
                Font f = new Font(this.Font.FontFamily, value);
                this.Font = f;
                Invalidate();
            }
        }
        /// <summary>
        /// Bold font for the diagram caption, created once in the constructor from the control font
        /// of that moment; later Font or FontSize changes leave it as it is.
        /// </summary>
        private Font pCaptionFont;

        #region Constructors
        public TDiagram ()
            :base()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();

            // Buffer sized to the client area that InitializeComponent just set; OnPaint disposes
            // this bitmap before making a new one, so it must exist before the first paint.
            pBufferBitmap = new Bitmap(this.ClientRectangle.Size.Width,this.ClientRectangle.Size.Height);
				
            LastClientRectangle = this.ClientRectangle;
            pRelLeft = 0;
            pRelWidth = 1;
            pRelTop = 0;
            pRelHeight = 1;
            // Copies name, size and unit of the control font with bold style; CalcScale also uses
            // this font to measure the caption height.
            pCaptionFont = new Font(this.Font.Name,this.Font.Size,FontStyle.Bold,this.Font.Unit);
            // Each axis gets a reference to this diagram; Draw and CalcScale read scale data such
            // as mmin, MainStepWidth and MaxTextWidth from them.
            pxAxis = new TAxis(this);
            pyAxis = new TAxis(this);
            Changed = true;
        }
        /// <summary>
        /// Constructor of a new diagram with setup of relative position
        /// </summary>
        /// <param name="ARelLeft"></param>
        /// <param name="ARelWidth"></param>
        /// <param name="ARelTop"></param>
        /// <param name="ARelHeight"></param>
        public TDiagram (int ARelLeft, int ARelWidth, int ARelTop, int ARelHeight) 
            :this ()
        {
            // These assignments run after the parameterless constructor and skip the property
            // range checks; as integers they only allow whole factors, and the parameter order is
            // left, width, top, height.
            pRelLeft = ARelLeft;
            pRelWidth = ARelWidth;
            pRelTop = ARelTop;
            pRelHeight = ARelHeight;
        }
        #endregion
        #region Other methods

        /// <summary>
        /// Forces the control to paint any graphics or text.
        /// </summary>
        public new void Invalidate()
        {
            // Hides Control.Invalidate so that calls through TDiagram also set Changed, which
            // OnPaint needs to rebuild the buffer instead of copying the stale bitmap.
            Changed = true;
            base.Invalidate (); 
        }
        private int pCBWidth = 600;
        /// <summary>
        /// Setup of new width for export in the clipboard
        /// </summary>
        public int CBWidth
        {
            get { return pCBWidth; }
            // Values of 100 or less are ignored, so the export width stays above 100 pixels.
            set { if (value>100) pCBWidth = value;}
        }
        private int pCBHeight = 400;
        /// <summary>
        /// Setup of new height for export in the clipboard
        /// </summary>
        public int CBHeight
        {
            get { return pCBHeight; }
            // Values of 100 or less are ignored, as for CBWidth.
            set { if (value>100) pCBHeight = value;}
        }
        /// <summary>
        /// Setup of new text height for export in the clipboard
        /// </summary>
        public int pCBTextHeight = 10;
        public int CBTextHeight
        {
            get { return pCBTextHeight; }
            // Values of 3 or less are ignored; the value is a font size for the export font.
            set { if (value>3) pCBTextHeight = value;}
        }
        /// <summary>
        /// Copy diagram in the Windows.Clipboard uzing User Size
        /// </summary>
        public void CopyToClipboard()
        {
            // Create Virtual grafics
            Bitmap b;
            Graphics g;
            Font f;
            // The export image has the fixed CBWidth by CBHeight size, independent of the
            // on-screen control size.
            Rectangle CBRect = new Rectangle (0,0,this.pCBWidth,this.pCBHeight);	
            b = new Bitmap(CBRect.Size.Width,CBRect.Size.Height);
            g = System.Drawing.Graphics.FromImage (b);
            f = (Font)this.Font.Clone();
            int h = g.MeasureString("Mg",this.Font).ToSize().Height;
            Font ExportFont = new Font(f.FontFamily,pCBTextHeight);
            // Draw reads this.Font, so the control font is swapped for the export font during
            // drawing and the clone is restored afterwards.
            this.Font = ExportFont;
            // Draw diagram in with virtual size
            this.Draw (g,CBRect);
            // Draw ran with pDrawOnScreen false, so the legend in the image follows PrintLegend
            // rather than DrawLegend.
            this.Font = f;
            ExportFont.Dispose();
            g.Dispose();
            // copy bitmap to clipboard, which keeps it
            Clipboard.SetImage (b);

        }
        /// <summary>
        /// Save diagram in a given file 
        /// </summary>
        /// <param name="FileName">File</param>
        public void Save (string FileName)
        {
            // Create Virtual grafics
            Bitmap b;
            Graphics g;
            Font f;
            // Same export steps as CopyToClipboard, writing to a file instead of the clipboard.
            Rectangle CBRect = new Rectangle (0,0,this.pCBWidth,this.CBHeight);	
            b = new Bitmap(CBRect.Size.Width,CBRect.Size.Height);
            g = System.Drawing.Graphics.FromImage (b);
            f = (Font)this.Font.Clone();
            int h = g.MeasureString("Mg",this.Font).ToSize().Height;
            Font ExportFont = new Font(f.FontFamily,pCBTextHeight);
            // The font swap works as in CopyToClipboard so text in the file uses the CBTextHeight
            // size.
            this.Font = ExportFont;
            // Draw diagram in with virtual size
            this.Draw (g,CBRect);
            this.Font = f;
            ExportFont.Dispose();
            g.Dispose();
            // The format is left to Bitmap.Save, which is given no explicit format here.
            b.Save (FileName);
            b.Dispose();
        }
        #endregion
        #region Painting
        /// <summary>
        /// Paint full Control
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Skipt repaint if wanted
            if (pSkipRepaint)
                return;
            // Adjust size if a reference control is given
            if (pReferenceControl!=null) 
            {
                // The reference rectangle is refreshed on each paint, so relative bounds follow
                // the reference control even if its Resize event was missed.
                pReferenceRectangle = pReferenceControl.ClientRectangle;
            }
            // relative positioning enabled
            if (pReferenceRectangle != Rectangle.Empty)
            {
                // Relative factors scale the reference client size; e.g. an 800x600 reference with
                // RelLeft 0.5, RelTop 0, RelWidth 0.5 and RelHeight 1 gives bounds (400, 0, 400,
                // 600).
                Rectangle r = new Rectangle ((int)System.Math.Round(pRelLeft*this.pReferenceRectangle.Size.Width),
                    (int)System.Math.Round(pRelTop*this.pReferenceRectangle.Size.Height),
                    (int)System.Math.Round(pRelWidth*this.pReferenceRectangle.Size.Width),
                    (int)System.Math.Round(pRelHeight*this.pReferenceRectangle.Size.Height));
                // SetBounds is called only for a different, positive-sized rectangle; a zero-size
                // result leaves the current bounds alone.
                if (r!= this.DisplayRectangle)
                    if (r.Size.Width>0&r.Size.Height>0)
                    this.SetBounds (r.Location.X,r.Location.Y,r.Size.Width,r.Size.Height);
            }

            #region Check draw area
            // A client area with no width or height has nothing to draw, and a bitmap of that size
            // cannot be created.
            if (this.ClientRectangle.Size.Width<1 |this.ClientRectangle.Size.Height<1)
                return;
            #endregion
            // The buffer is rebuilt only on a size change or a dirty flag; otherwise the last
            // bitmap is copied again, which keeps repaints caused by overlapping windows cheap.
            if (this.ClientRectangle.Size.Width!=LastClientRectangle.Size.Width ||
                    this.ClientRectangle.Size.Height!=LastClientRectangle.Size.Height ||
                    this.Changed)
            {
                // Create Buffer, in place of the last one
                pBufferBitmap.Dispose();
                // The new bitmap has the current client size, which Draw fills completely with the
                // back color.
                pBufferBitmap = new Bitmap(this.ClientRectangle.Size.Width,this.ClientRectangle.Size.Height);
                // get buffer graphics
                Graphics g = System.Drawing.Graphics.FromImage (pBufferBitmap);
                // draw to buffer, with the legend shown on screen
                pDrawOnScreen = true;
                // pDrawOnScreen is true only for this call, so Draw picks DrawLegend here and
                // PrintLegend for every other caller.
                this.Draw (g,this.ClientRectangle);
                pDrawOnScreen = false;
                // create pen
                Pen p = new Pen(SystemColors.ControlDark,1);
                // One pixel smaller than the client area so the dark frame stays inside the
                // bitmap; the light lines after it give a sunken edge look.
                Rectangle r = new Rectangle (0,0,this.ClientRectangle.Width-1,this.ClientRectangle.Height-1);
                g.DrawRectangle(p, r);
                p.Color = SystemColors.ControlLightLight;
                g.DrawLine(p,1,r.Bottom-1,1,r.Top+1);
                g.DrawLine(p,1,r.Top+1,r.Right-1,r.Top+1);
                g.DrawLine(p,0,r.Bottom+1,r.Right+1,r.Bottom+1);
                g.DrawLine(p,r.Right+1,r.Bottom+1,r.Right+1,0);
                p.Dispose();
                g.Dispose();
                // Recording the size here lets the next OnPaint skip the rebuild when nothing
                // changed.
                LastClientRectangle = this.ClientRectangle;
				
            }
            // draw understurs buffer
            e.Graphics.DrawImageUnscaled(this.pBufferBitmap,0,0);
            // Cleared after the copy, so setters run during the rebuild still leave the flag
            // cleared.
            Changed=false;
        }
        /// <summary>
        /// Check for reference rectangle update
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Refresh paints at once, and OnPaint rebuilds the buffer because the size now differs
            // from LastClientRectangle.
            base.OnSizeChanged(e);
            this.Refresh ();
        }
        /// <summary>
        /// Don'try to save original control background
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Don't call base 
        }
        #endregion
        #region /// Maintenance of the graph collection
        /// 
        /// <summary>
        /// Store graphs for diagram plotting 
        /// </summary>
        public Collection<IXYGraph> Graphs = new Collection<IXYGraph>();
        /// <summary>
        /// Adds a graph to diagram (before with AddRange). 
        /// Diagram-Property of graph is set to this Intan
        /// </summary>
        /// <param name="Graph">IXYGraph object to add</param>
        public void AddGraph(IXYGraph Graph)
        {
            // A graph already in the collection is not added twice and causes no repaint.
            if (Graphs.Contains(Graph)) return;
            Graphs.Add(Graph);
            // The graph receives a back-reference to this diagram through its GraphProperties.
            Graph.GraphProperties.Diagram = this;
            Invalidate();
        }
        /// <summary>
        /// Removes a graph from the diagram.
        /// </summary>
        /// <param name="Graph">IXYGraph object to add</param>
        public void RemoveGraph(IXYGraph Graph)
        {
            // Removing an unknown graph is a no-op without repaint.
            if (!Graphs.Contains(Graph)) return;
            Graphs.Remove(Graph);
            Invalidate();
        }
        /// <summary>
        /// Clears diagrams graph collection
        /// </summary>
        public void Clear()
        {
            // As Add and Remove do, clearing invalidates, so the removed graphs disappear.
            Graphs.Clear();
            Invalidate();
        }
        /// <summary>
        /// Array of indices to control the drawdown sequence, 
        /// must have the same number of elements to Graphs.Count
        /// </summary>
        public int[] DrawSequence = new int[0];
        /// <summary>
        /// Chooses between Graphs order and DrawSequence order; Draw also needs DrawSequence to be
        /// non-null with exactly Graphs.Count entries, each used as an index into Graphs.
        /// </summary>
        private bool pDrawInSequence = false;
        /// <summary>
        /// Turns on or off useing the DrawSequence array
        /// </summary>
        public bool DrawInSequence
        {
            get { return pDrawInSequence; }
            set 
            {
                if (value != pDrawInSequence)
                {
                    pDrawInSequence = value;
                    // Changed makes Refresh redraw the buffer in the new order at once.
                    Changed = true;
                    Refresh();
                }
            }
        }
        #endregion
        #region Draw in virutal bitmaps
        /// <summary>
        /// pFrameRect spans the whole draw area; pCanvasRect is the plotting area inside the
        /// margins, set by CalcScale and used for ticks, clipping, logo and legend placement.
        /// </summary>
        Rectangle pFrameRect=Rectangle.Empty;
        Rectangle pCanvasRect=Rectangle.Empty;
        // Buffer grafic device
        private Graphics pBufferGraphics;
        // True while OnPaint draws for the screen, where DrawLegend applies; print and export
        // follow PrintLegend
        private bool pDrawOnScreen;
        // draw virtual clients rectangle
        /// <summary>
        /// Draw diagaram with actual settings in given rectangle, Bitmaps or Printer
        /// </summary>
        /// <param name="g">Grafics of bitmap or printer</param>
        /// <param name="DrawRect">actual bitmap or clientrectangle for draw</param>
        protected void Draw(System.Drawing.Graphics g, Rectangle DrawRect)
        {
            // setup grafic device
            pBufferGraphics = g;
            // Resize framerect
            pFrameRect = new Rectangle (0,0,DrawRect.Size.Width-1,DrawRect.Size.Height-1);
            using SolidBrush b = new SolidBrush (this.BackColor);
            // Fills the full target rectangle first, so buffer, export image or printed page
            // starts from the back color.
            pBufferGraphics.FillRectangle (b,DrawRect);
            // create text brush
            using Brush brush = new SolidBrush(SystemColors.ControlText);
            // create midium pen
            using Pen pen = new Pen (SystemColors.ControlText,1);
            using Pen gridpen = new Pen (SystemColors.GrayText,1);
            // Adjust scale to ClientRectangle
            bool scaled = this.CalcScale (DrawRect);
            // Area too small for a diagram: show the title or a cross
            if (DrawRect.Size.Height < 30 || DrawRect.Size.Width < 30)
            {
                // Below 30 pixels in either direction no axes are drawn; the caption, or the word
                // Diagram when it is empty, is centered if it fits.
                string Title = pCaption;
                if (Title == "")
                    Title = "Diagram";
                Size ts = pBufferGraphics.MeasureString(Title,this.Font).ToSize();
                if (DrawRect.Size.Height > ts.Height & DrawRect.Size.Width > ts.Width)
                {
                    pBufferGraphics.DrawString (Title,this.Font,brush,DrawRect.Left+(DrawRect.Width-ts.Width)/2,DrawRect.Top+(DrawRect.Height-ts.Height)/2);
                    return;
                }
                // When even the title does not fit, a cross from corner to corner marks the area.
                pBufferGraphics.DrawLine (pen,DrawRect.Left,DrawRect.Top,DrawRect.Right-1,DrawRect.Bottom-1);
                pBufferGraphics.DrawLine (pen,DrawRect.Left,DrawRect.Bottom-1,DrawRect.Right-1,DrawRect.Top);
                return;
            }
            // CalcScale ran before the size check; if an axis still could not be scaled, only the
            // background is drawn.
            if (!scaled) 
                return;
            // Check string sizes
            int h = pBufferGraphics.MeasureString("Mg",this.Font).ToSize().Height;
            int w = h /2;
            int t = h /4;
            double p,v;
            int m,s,n, u;
            Size sz;
            string Dummy;
            Rectangle r; 
            // Left
            p = this.xAxis.mmin;
            // First x pass: starting at the first main tick mmin, sub ticks are drawn leftward for
            // at most SubSteps-1 steps while they stay at or above adjmin.
            m =1;
            n = 0;
            u = pCanvasRect.Top+pCanvasRect.Height;
            // E.g. mmin 2, MainStepWidth 2, SubSteps 4, adjmin 0.8: ticks at 1.5 and 1.0 are
            // drawn, 0.5 is below adjmin and stops the loop.
            while ((p-m*xAxis.MainStepWidth/xAxis.SubSteps)>= xAxis.adjmin &m<xAxis.SubSteps)
            {
                s = xAxis.Scale (p-m*xAxis.MainStepWidth/xAxis.SubSteps);
                pBufferGraphics.DrawLine (pen,s,u,s,u+t);
                m++;
            }
            // Right
            while ((p+n*xAxis.MainStepWidth)<= xAxis.mmax + xAxis.MainStepWidth/xAxis.SubSteps/2)
            {
                // The loop runs to mmax plus half a sub step, so a last main tick that float sums
                // place slightly above mmax is still drawn; e.g. step 2, SubSteps 4, mmax 10 gives
                // a limit of 10.25.
                v = p+n*xAxis.MainStepWidth;
                // text and middle tick
                Dummy =pxAxis.NumToText (v);
                // Check string sizes
                sz = pBufferGraphics.MeasureString(Dummy,this.Font).ToSize();
                w = sz.Width;
                s = this.pxAxis.Scale (v);
                // The Sub grid setting includes the main grid lines, so both settings draw a line
                // here across the whole canvas height.
                if (xAxis.Grid == TAxis.AxisGrid.Main || xAxis.Grid == TAxis.AxisGrid.Sub)
                    pBufferGraphics.DrawLine(gridpen,s,u,s,pCanvasRect.Top);
                pBufferGraphics.DrawLine (pen,s,u,s,u+ h/2);
                // The label is centered on the tick using its measured width and placed 3h/4 below
                // the canvas bottom.
                pBufferGraphics.DrawString (Dummy,this.Font,brush,s-w/2-1,u+3*h/4);
                // Sub ticks after each main tick run while they stay at or below adjmax, again at
                // most SubSteps-1 per main step.
                m =1;
                // right hand sub tics
                while ((p+n*xAxis.MainStepWidth+m*xAxis.MainStepWidth/xAxis.SubSteps)<= xAxis.adjmax &m<xAxis.SubSteps)
                {
                    s = xAxis.Scale (p+n*xAxis.MainStepWidth+m*xAxis.MainStepWidth/xAxis.SubSteps);
                    if (xAxis.Grid == TAxis.AxisGrid.Sub)
                        pBufferGraphics.DrawLine(gridpen,s,u,s,pCanvasRect.Top);
                    pBufferGraphics.DrawLine (pen,s,u,s,u+ t);
                    m++;
                }
                n++;
            }
            if (xAxis.Caption!="")
            {
                sz = pBufferGraphics.MeasureString (xAxis.Caption,this.Font).ToSize();
                w = sz.Width;
                // The x-axis caption ends at the canvas right edge, one text line below the tick
                // labels.
                pBufferGraphics.DrawString (xAxis.Caption,this.Font,brush,pCanvasRect.Right-w,u+3*h/4+h);
            }
            // Bottom
            p = this.yAxis.mmin;
            m =1;
            n = 0;
            s = pCanvasRect.Left;
            // For the y axis, s is the canvas left edge and d its right edge, the ends of
            // horizontal grid lines; z is half a text height, used to center labels on their tick.
            int d = s + pCanvasRect.Width;
            sz = pBufferGraphics.MeasureString("0",this.Font).ToSize();
            int z = sz.Height/2;
            // Same scheme as the x axis: sub ticks below the first main tick, drawn leftward from
            // the canvas edge.
            while ((p-m*yAxis.MainStepWidth/yAxis.SubSteps)>= yAxis.adjmin &m<yAxis.SubSteps)
            {
                u = yAxis.Scale (p-m*yAxis.MainStepWidth/yAxis.SubSteps);
                pBufferGraphics.DrawLine (pen,s,u,s-t,u);
                m++;
            }
            while ((p+n*yAxis.MainStepWidth)<= yAxis.mmax + yAxis.MainStepWidth/yAxis.SubSteps/2)
            {
                v = p+n*yAxis.MainStepWidth;
                // text and middle tick
                Dummy =pyAxis.NumToText (v);
                // Check string sizes
                w = pBufferGraphics.MeasureString(Dummy,this.Font).ToSize().Width;
                // Labels are right-aligned so they end 3h/4 left of the axis, centered vertically
                // on the tick.
                u = yAxis.Scale (v);
                // As on the x axis, the Sub grid setting also draws grid lines at main ticks.
                if (yAxis.Grid == TAxis.AxisGrid.Main || yAxis.Grid == TAxis.AxisGrid.Sub)
                    pBufferGraphics.DrawLine(gridpen,s,u,d,u);
                pBufferGraphics.DrawLine (pen,s,u,s-h/2,u);
                pBufferGraphics.DrawString (Dummy,this.Font,brush,s-w-3*h/4,u-z);
                m =1;
                // right hand sub tics
                while ((p+n*yAxis.MainStepWidth+m*yAxis.MainStepWidth/yAxis.SubSteps)<= yAxis.adjmax &m<yAxis.SubSteps)
                {
                    // Sub ticks between main steps stop at adjmax or after SubSteps-1 steps.
                    u = yAxis.Scale (p+n*yAxis.MainStepWidth+m*yAxis.MainStepWidth/yAxis.SubSteps);
                    if (yAxis.Grid == TAxis.AxisGrid.Sub)
                        pBufferGraphics.DrawLine(gridpen,s,u,d,u);
                    pBufferGraphics.DrawLine (pen,s,u,s-t,u);
                    m++;
                }
                n++;
            }
            if (yAxis.Caption!="")
            {
                sz = pBufferGraphics.MeasureString (yAxis.Caption,this.Font).ToSize();
                w = sz.Width;
                // The caption column sits left of the widest y label (MaxTextWidth) with a gap of
                // 3h/4 plus h, matching the margin CalcScale reserved.
                s = s-yAxis.MaxTextWidth-3*h/4-h;
                // Adding the caption width makes the rotated text end at the canvas top.
                u = pCanvasRect.Top+w;
                using Matrix m2 = new Matrix ();
                // Rotating by -90 degrees maps a drawing point (x, y) to device point (y, -x), so
                // drawing at (-u, s) starts the text at device (s, u) and runs it upward.
                m2.Rotate (-90);
                pBufferGraphics.Transform = m2;
                pBufferGraphics.DrawString (yAxis.Caption,this.Font,brush,-u,s);
                pBufferGraphics.ResetTransform ();
            }
            // The caption is drawn in the bold caption font at the canvas left, h/2 below the top
            // edge, in the space CalcScale reserved.
            if (Caption != "")
                pBufferGraphics.DrawString (Caption,pCaptionFont,brush,pCanvasRect.Left,h/2);
            #region Draw Background Logo
            // The background image becomes a logo inside the canvas, not a tiled background.
            if (this.BackgroundImage!=null)
            {
                // Calculate rect and use header for tranparent space
                double ImgRatio = (double)this.BackgroundImage.Width /(double)this.BackgroundImage.Height;
                // Starts from one fifth of the canvas and shrinks one side to keep the image
                // aspect ratio; e.g. a 500x400 canvas gives 100x80, and a 200x100 image (ratio 2)
                // gives 100x50.
                Rectangle imgRect = new Rectangle (pCanvasRect.X,pCanvasRect.Y,pCanvasRect.Width/5,pCanvasRect.Height/5);
                if (imgRect.Width>imgRect.Height*ImgRatio)
                    imgRect.Width = (int)(imgRect.Height* ImgRatio);
                if (imgRect.Height>imgRect.Width/ImgRatio)
                    imgRect.Height = (int)(imgRect.Width/ImgRatio);
                // h is added to both sides as padding around the image.
                imgRect.Width += h;
                imgRect.Height += h;

                ContentAlignment ca;
                // The logo goes opposite the legend: legend in a top position puts the logo bottom
                // right, the other listed legend positions put it top right, and any other value
                // puts it top left.
                switch (this.pLegendPos)
                {
                    case ContentAlignment.BottomCenter:
                        ca = ContentAlignment.TopRight;
                        break;
                    case ContentAlignment.BottomLeft:
                        ca = ContentAlignment.TopRight;
                        break;
                    case ContentAlignment.BottomRight:
                        ca = ContentAlignment.TopRight;
                        break;
                    case ContentAlignment.MiddleCenter:
                        ca = ContentAlignment.TopRight;
                        break;
                    case ContentAlignment.MiddleLeft:
                        ca = ContentAlignment.TopRight;
                        break;
                    case ContentAlignment.MiddleRight:
                        ca = ContentAlignment.TopRight;
                        break;
                    case ContentAlignment.TopCenter:
                        ca = ContentAlignment.BottomRight;
                        break;
                    case ContentAlignment.TopLeft:
                        ca = ContentAlignment.BottomRight;
                        break;
                    case ContentAlignment.TopRight:
                        ca = ContentAlignment.BottomRight;
                        break;
                    default: 
                        ca = ContentAlignment.TopLeft;
                        break;
                }
                // Places the logo 3h/2 inside the canvas edges, or centered, along the chosen
                // alignment.
                switch (ca)
                {
                    case ContentAlignment.BottomCenter:
                        imgRect.X = imgRect.X + (pCanvasRect.Width - imgRect.Width)/2;
                        imgRect.Y = imgRect.Y + pCanvasRect.Height - imgRect.Height -3*h/2;
                        break;
                    case ContentAlignment.BottomLeft:
                        imgRect.X = imgRect.X + 3*h/2;
                        imgRect.Y = imgRect.Y + pCanvasRect.Height - imgRect.Height-3*h/2;
                        break;
                    case ContentAlignment.BottomRight:
                        imgRect.X = imgRect.X + pCanvasRect.Width - imgRect.Width - 3*h/2;
                        imgRect.Y = imgRect.Y + pCanvasRect.Height - imgRect.Height - 3*h/2;
                        break;
                    case ContentAlignment.MiddleCenter:
                        imgRect.X = imgRect.X + (pCanvasRect.Width - imgRect.Width)/2;
                        imgRect.Y = imgRect.Y + (pCanvasRect.Height - imgRect.Height)/2;
                        break;
                    case ContentAlignment.MiddleLeft:
                        imgRect.X = imgRect.X + 3*h/2;
                        imgRect.Y = imgRect.Y + (pCanvasRect.Height - imgRect.Height)/2;
                        break;
                    case ContentAlignment.MiddleRight:
                        imgRect.X = imgRect.X + pCanvasRect.Width - imgRect.Width - 3*h/2;
                        imgRect.Y = imgRect.Y + (pCanvasRect.Height - imgRect.Height)/2;
                        break;
                    case ContentAlignment.TopCenter:
                        imgRect.X = imgRect.X + (pCanvasRect.Width - imgRect.Width)/2;
                        imgRect.Y = imgRect.Y + 3*h/2;
                        break;
                    case ContentAlignment.TopLeft:
                        imgRect.X = imgRect.X + 3*h/2;
                        imgRect.Y = imgRect.Y + 3*h/2;
                        break;
                    case ContentAlignment.TopRight:
                        imgRect.X = imgRect.X + pCanvasRect.Width - imgRect.Width - 3*h/2;
                        imgRect.Y = imgRect.Y + 3*h/2;
                        break;
                }
                // The backing box extends h/2 beyond the logo on each side; alpha 200 of the back
                // color lets axis grid lines show faintly through it.
                Rectangle back = new Rectangle(imgRect.X-h/2,imgRect.Y-h/2,imgRect.Width+h,imgRect.Height+h);
                Color c = Color.FromArgb(200,this.BackColor);
                using (SolidBrush backbrush = new SolidBrush(c))
                    pBufferGraphics.FillRectangle(backbrush,back);
                pBufferGraphics.DrawImage (this.BackgroundImage,imgRect);
                pBufferGraphics.DrawRectangle (gridpen,back);
            }
            #endregion
            // Set clipping to canvas
            pBufferGraphics.SetClip (this.pCanvasRect);
            IXYGraph[] grs;
            // The custom order is used only when enabled and the array length matches
            // Graphs.Count; otherwise graphs draw in collection order, so later graphs paint over
            // earlier ones.
            if (pDrawInSequence & DrawSequence != null && DrawSequence.Length == Graphs.Count)
            {
                for (int i=0; i<Graphs.Count; i++)
                    // draw graph to buffer
                    Graphs[DrawSequence[i]].Draw(pBufferGraphics);
            }
            else
            {
                for (int i=0; i<Graphs.Count; i++)
                    // draw graph to buffer
                    Graphs[i].Draw(pBufferGraphics);
            }
            // Reset clip
            pBufferGraphics.ResetClip();
            // If we have graphs and some are visible we need a legend 
            if ((pDrawOnScreen ? pDrawLegend : pPrintLegend) && Graphs.Count>0)
                // Collect visible Graphs in order of sequence
            {
                // count visible Graphs
                int c=0;
                // Only graphs that are both visible and set to show a label go into the legend; gl
                // counts those that also want a legend graphic.
                int gl=0;
                for (int i=0; i<Graphs.Count;i++)
                {
                    // The non-short-circuit & evaluates both properties, which only read values
                    // here.
                    if (this.Graphs[i].GraphProperties.Visible & Graphs[i].GraphProperties.ShowLabel)
                    {
                        c++;
                        if (Graphs[i].GraphProperties.ShowLegendGraphic) gl++;
                    }
                }
                // Create array
                grs = new IXYGraph[c];
                // index
                c = 0;
                // Copy references in order of graphs
                if (this.pDrawInSequence & DrawSequence != null && DrawSequence.Length == Graphs.Count)
                {
                    // Legend entries follow the same order as drawing, under the same conditions.
                    for (int i=0; i<Graphs.Count; i++)
                    {
                        if (this.Graphs[this.DrawSequence[i]].GraphProperties.Visible & Graphs[this.DrawSequence[i]].GraphProperties.ShowLabel)
                        {
                            grs[c]=this.Graphs[this.DrawSequence[i]];
                            c++;
                        }
                    }
                }
                else
                {
                    for (int i=0; i<Graphs.Count; i++)
                    {
                        if (this.Graphs[i].GraphProperties.Visible & Graphs[i].GraphProperties.ShowLabel)
                        {
                            grs[c]=this.Graphs[i];
                            c++;
                        }
                    }
                }
                // size needed for graphic
                int lw =0;
                // gw is the width of the graphic column, 4h for the sample plus h gap, present
                // only if at least one entry shows a graphic.
                int gw =0;
                for (int i=0; i<grs.Length; i++)
                {
                    sz = pBufferGraphics.MeasureString (grs[i].GraphProperties.Label,this.Font).ToSize ();
                    c =sz.Width;
                    if (c > lw) lw = c;
                }
                if (gl>0) gw += 4*h + h;
                // Width is the longest label plus 2h plus the graphic column; height is 1.5h per
                // row plus h, e.g. 3 rows with h 14 give 63 + 14 = 77.
                r = new Rectangle (pCanvasRect.X,pCanvasRect.Y,lw+2*h+gw,(int)(grs.Length* 1.5 *h) + h);
                // A legend larger than the canvas is shrunk to the canvas minus 2h; text beyond it
                // is cut by the clip set below.
                if (r.Width > pCanvasRect.Width) r.Width = pCanvasRect.Width-2*h;
                if (r.Height > pCanvasRect.Height) r.Height = pCanvasRect.Height-2*h;
                // Positions the legend h inside the canvas edges, or centered, according to
                // LegendPos; values not listed keep the top-left corner of the canvas.
                switch (pLegendPos)
                {
                    case ContentAlignment.BottomCenter:
                        r.X = r.X + (pCanvasRect.Width - r.Width)/2;
                        r.Y = r.Y + pCanvasRect.Height - r.Height - h;
                        break;
                    case ContentAlignment.BottomLeft:
                        r.X = r.X + h;
                        r.Y = r.Y + pCanvasRect.Height - r.Height-h;
                        break;
                    case ContentAlignment.BottomRight:
                        r.X = r.X + pCanvasRect.Width - r.Width - h;
                        r.Y = r.Y + pCanvasRect.Height - r.Height - h;
                        break;
                    case ContentAlignment.MiddleCenter:
                        r.X = r.X + (pCanvasRect.Width - r.Width)/2;
                        r.Y = r.Y + (pCanvasRect.Height - r.Height)/2;
                        break;
                    case ContentAlignment.MiddleLeft:
                        r.X = r.X + h;
                        r.Y = r.Y + (pCanvasRect.Height - r.Height)/2;
                        break;
                    case ContentAlignment.MiddleRight:
                        r.X = r.X + pCanvasRect.Width - r.Width - h;
                        r.Y = r.Y + (pCanvasRect.Height - r.Height)/2;
                        break;
                    case ContentAlignment.TopCenter:
                        r.X = r.X + (pCanvasRect.Width - r.Width)/2;
                        r.Y = r.Y + h;
                        break;
                    case ContentAlignment.TopLeft:
                        r.X = r.X + h;
                        r.Y = r.Y + h;
                        break;
                    case ContentAlignment.TopRight:
                        r.X = r.X + pCanvasRect.Width - r.Width - h;
                        r.Y = r.Y + h;
                        break;
                }
                // Semi-transparent backing so graphs behind the legend remain faintly visible.
                Color cb = Color.FromArgb(200,this.BackColor);
                using (SolidBrush legendbrush = new SolidBrush(cb))
                    pBufferGraphics.FillRectangle(legendbrush,r);
                pBufferGraphics.DrawRectangle (gridpen,r);
                // Clipping to the legend box keeps long labels and samples inside it.
                pBufferGraphics.SetClip (r);
                // coordinates for copy
                int lx = r.X + h;
                int rx;
                int ry;
                for (int i=0; i<grs.Length; i++)
                {
                    // Rows are 1.5h apart, starting 2h/3 below the box top; the cast applies
                    // before multiplying by i, so the step is rounded down once.
                    ry = r.Y + 2*h/3 + i*(int)(1.5*h);
                    // The sample is a 4h by h rectangle that the graph draws itself; labels always
                    // start after the graphic column, so they align even for entries without a
                    // sample.
                    if (grs[i].GraphProperties.ShowLegendGraphic)
                    {
                        rx = lx;
                        Rectangle lr = new Rectangle(rx, ry, 4*h,h);
                        grs[i].DrawLegendGraphic (pBufferGraphics,lr);
                    }
                    pBufferGraphics.DrawString(grs[i].GraphProperties.Label , this.Font,brush,lx+gw,ry);
                }
                pBufferGraphics.ResetClip();
            }
            // The canvas frame is drawn last, after clipping is reset, so graphs and legend cannot
            // cover it.
            pen.Color = System.Drawing.SystemColors.ControlText;
            pBufferGraphics.DrawRectangle (pen, this.pCanvasRect);
        }

        /// <summary>
        /// Computes pCanvasRect from text-sized margins and lets both axes scale to it; Draw must
        /// have set pBufferGraphics before calling this, because measuring uses it.
        /// </summary>
        internal bool CalcScale (Rectangle DrawRect)
        {
            Size sz = pBufferGraphics.MeasureString ("Mg",this.Font).ToSize ();
            // h here is half a text height, unlike in Draw; e.g. "Mg" 16 pixels high gives h 8,
            // side and top margins 16 and a bottom margin of 32 for tick labels.
            int h = sz.Height/2;
            int l = 2*h;
            int r = 2*h;
            int t = 2*h;
            int b = 4*h;
            // A y caption widens the left margin by h plus a text height; in the example 16 + 8 +
            // 16 = 40.
            if (yAxis.Caption != "")
                l +=h + sz.Height;
            // bottom
            if (xAxis.Caption != "")
                b +=h + sz.Height;
            // top
            if (Caption != "")
                t += pBufferGraphics.MeasureString (pCaption,pCaptionFont).ToSize ().Height;
            // The width and height subtract one pixel so the frame drawn with DrawRectangle stays
            // inside the area.
            pCanvasRect = new Rectangle (l,t, DrawRect.Size.Width -1 -l -r, DrawRect.Size.Height-1-t-b);
            // If the axis cannot scale with its current limits it is reset to -5..5 and tried once
            // more; a second failure makes the whole method return false.
            if (!yAxis.CalcScale (this.pBufferGraphics,this.pCanvasRect))
                yAxis.SetMinMax (-5,5);
            if (!yAxis.CalcScale (this.pBufferGraphics,this.pCanvasRect))
                return false;
            // The y labels' width is known only after the y axis is scaled, so the canvas is
            // narrowed by it and only then is the x axis scaled to the final width.
            l += yAxis.MaxTextWidth;
            pCanvasRect = new Rectangle (l,t, DrawRect.Size.Width -1 -l -r, DrawRect.Size.Height-1-t-b);
            if (!xAxis.CalcScale (this.pBufferGraphics,this.pCanvasRect))
                xAxis.SetMinMax (-5,5);
            if (!xAxis.CalcScale (this.pBufferGraphics,this.pCanvasRect))
                return false;
            return true;
        }
        #endregion
        #region Additional
        /// <summary>
        /// Provide the equilevant screen coordinates of user coordinates
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public Point Scale(double x, double y)
        {
            // Combines both axes' Scale results into one pixel point; the result reflects the
            // canvas of the last CalcScale call.
            Point p = new Point (pxAxis.Scale(x),pyAxis.Scale (y));
            return p;
        }
        /// <summary>
        /// Adjust display of given graphs
        /// </summary>
        public void AutoScale()
        {
            // Defaults used when no graph reports a valid range for an axis.
            double xmin=-5;
            double xmax=5;
            double ymin=-5;
            double ymax=5;
				
            double gxmin;
            double gxmax;
            double gymin;
            double gymax;
            bool x=false;
            bool y=false;
            for (int i=0; i<Graphs.Count;i++)
            {
                Graphs[i].MinMax (out gxmin,out gxmax,out gymin,out gymax);
                // use them if valid values
                if (gxmin<=(gxmax))
                {
                    // The first valid graph replaces the defaults; later ones widen the range, so
                    // the result covers every graph with valid data.
                    if (x)
                    {
                        if (gxmin<xmin) xmin = gxmin;
                        if (gxmax>xmax) xmax = gxmax;
                    }
                    else
                    {
                        xmin = gxmin;
                        xmax = gxmax;
                        x = true;
                    }
                }
                // A graph reporting min greater than max for an axis is skipped for that axis
                // only; e.g. graphs with x ranges 0..3 and 2..8 give 0..8.
                if (gymin<=gymax)
                {
                    if (y)
                    {
                        if (gymin<ymin) ymin = gymin;
                        if (gymax>ymax) ymax = gymax;
                    }
                    else
                    {
                        ymin = gymin;
                        ymax = gymax;
                        y= true;
                    }
                }
            }
            // OnPaint skips any paint that runs between the two SetMinMax calls, so x and y limits
            // change together.
            pSkipRepaint = true;
            pxAxis.SetMinMax (xmin,xmax);
            pyAxis.SetMinMax (ymin,ymax);
            pSkipRepaint = false;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here; buffer bitmap and fonts are left to
            // the base class and the garbage collector.
            if( disposing )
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
        /// Setup this control 
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // TDiagram
            // 
            this.Name = "TDiagram";
            this.Size = new System.Drawing.Size(152, 152);
        }
        #endregion

        /// <summary>
        /// Repaints at once so OnPaint reads the reference control's new client rectangle and
        /// resizes this control.
        /// </summary>
        private void pReferenceControl_Resize(object sender, EventArgs e)
        {
            this.Refresh ();
        }
        #endregion

        #region Mouse handling

        /// <summary>
        /// Current mouse interaction; ZoomScroll is set only during wheel handling and blocks other
        /// modes meanwhile.
        /// </summary>
        enum MouseMode
        {
            none = 0,
            ZoomFrame = 1,
            ZoomScroll = 2,
            ZoomDrag = 3,
            MoveDrag = 4
        }
        /// <summary>
        /// Modifier state is taken from key events, so it is current only while this control
        /// receives keyboard input.
        /// </summary>
        bool pAltPressed=false;
        bool pControlPressed=false;
        bool pShiftPressed=false;
        MouseMode pMouseMode = MouseMode.none;
        /// <summary>
        /// Holds the drag start and frame in screen coordinates, since Control.MousePosition is in
        /// screen coordinates.
        /// </summary>
        System.Drawing.Rectangle pMouseRect = new Rectangle (0,0,0,0);
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Each key event overwrites all three flags, so releasing one key updates the state of
            // the others too.
            pAltPressed = e.Alt;
            pControlPressed = e.Control;
            pShiftPressed = e.Shift;
            base.OnKeyDown(e);
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            pAltPressed = e.Alt;
            pControlPressed = e.Control;
            pShiftPressed = e.Shift;
            base.OnKeyUp(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button==System.Windows.Forms.MouseButtons.Left)
            {
                // The start point is stored for each left-button press, whatever mode follows.
                pMouseRect.Location = Control.MousePosition;
                // Ctrl takes priority over Shift, so Ctrl+Shift pans; Alt alone, or any other
                // button, leaves the mode at none.
                if (pControlPressed)
                {
                    this.pMouseMode = MouseMode.MoveDrag;
                    return;
                }
                if (pShiftPressed)
                {
                    this.pMouseMode = MouseMode.ZoomDrag;
                    return;
                }
                if (!pAltPressed&&!pControlPressed&&!pShiftPressed)
                {
                    this.pMouseMode = MouseMode.ZoomFrame;
                    return;
                }
            }
            pMouseMode = MouseMode.none;
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Moves without a started interaction, or with other buttons, do nothing.
            if (pMouseMode == MouseMode.none) return;
            if (e.Button == MouseButtons.Left)
            {
                switch (pMouseMode)
                {
                    // ZoomScroll is handled entirely in OnMouseWheel, so mouse moves ignore it.
                    case MouseMode.ZoomScroll: 
                        break;
                    case MouseMode.MoveDrag :
                        // size as mouse move delta
                        pMouseRect.Size = (Size)Control.MousePosition-(Size) pMouseRect.Location;
                        // location for next delta
                        pMouseRect.Location = Control.MousePosition;
                        // The difference of two Unscale results turns the pixel delta since the
                        // last move into an axis-unit delta; each move event applies only its own
                        // increment.
                        double xmove = xAxis.Unscale(pMouseRect.Size.Width)-xAxis.Unscale(0);
                        double ymove = yAxis.Unscale(pMouseRect.Size.Height)-yAxis.Unscale(0);
                        this.pSkipRepaint = true;
                        // Both limits move by the same amount, so the range width is unchanged.
                        this.pxAxis.max -= xmove;
                        this.pxAxis.min -= xmove;
                        this.pyAxis.max -= ymove;
                        this.pyAxis.min -= ymove;
                        this.pSkipRepaint = false;
                        pMouseRect.Size = new Size (0,0);
                        break;
                    case MouseMode.ZoomDrag :
                        // size as mouse move delta
                        pMouseRect.Size = (Size)Control.MousePosition-(Size) pMouseRect.Location;
                        // location for next delta
                        pMouseRect.Location = Control.MousePosition;
                        // Half ranges around the centre are scaled by zf for each move event, so
                        // zoom speed depends on how many move events arrive, not on the distance
                        // moved.
                        double xhalf = (xAxis.max-xAxis.min)/2;
                        double xdelta;
                        double yhalf = (yAxis.max-yAxis.min)/2;
                        double ydelta;
                        double zf= 1.1;
                        // zoom in
                        if (pMouseRect.Size.Height<0)
                        {
                            // Upward motion (negative height) grows each half range by factor 1.1:
                            // 0..10 becomes -0.5..10.5. Any other motion, including purely
                            // horizontal, shrinks it: 0..10 becomes about 0.45..9.55.
                            xdelta = xhalf*zf-xhalf;
                            ydelta = yhalf*zf-yhalf;
                        }
                        else
                        {
                            xdelta = xhalf/zf-xhalf;
                            ydelta = yhalf/zf-yhalf;
                        }
                        this.pSkipRepaint = true;
                        pxAxis.max += xdelta;
                        pxAxis.min -= xdelta;
                        pyAxis.max += ydelta;
                        pyAxis.min -= ydelta;
                        this.pSkipRepaint = false;
                        pMouseRect.Size = new Size (0,0);
                        break;
                    case MouseMode.ZoomFrame:
                        // The rubber band updates only while the pointer is inside the control;
                        // outside, the last frame stays as drawn.
                        if (this.ClientRectangle.Contains( new Point(e.X,e.Y) ))
                        {
                            // Reversible frames are XOR-drawn, so drawing the old frame again
                            // erases it before the new size is drawn.
                            System.Windows.Forms.ControlPaint.DrawReversibleFrame(this.pMouseRect,this.BackColor,FrameStyle.Dashed);
                            pMouseRect.Size = (Size)Control.MousePosition-(Size) pMouseRect.Location;
                            System.Windows.Forms.ControlPaint.DrawReversibleFrame(this.pMouseRect,this.BackColor,FrameStyle.Dashed);
                        }
                        break;
                }
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (pMouseMode == MouseMode.none) return;
            if (e.Button==System.Windows.Forms.MouseButtons.Left)
            {
                switch (pMouseMode)
                {
                    case MouseMode.ZoomFrame:
                        // Erases the last rubber band frame before any zoom is applied.
                        System.Windows.Forms.ControlPaint.DrawReversibleFrame(this.pMouseRect,this.BackColor,FrameStyle.Dashed);
                        // Frames of 4 pixels or less in either direction are treated as clicks and
                        // do not zoom.
                        if (Math.Abs(pMouseRect.Width)>4 & Math.Abs(pMouseRect.Height)>4)
                        {
                            // Only the corner is converted to client coordinates; width and height
                            // are the same in both systems.
                            Point p1 = this.PointToClient(new Point(pMouseRect.X,pMouseRect.Y));
                            Point p2 = new Point (p1.X + pMouseRect.Width,p1.Y + pMouseRect.Height);
                            // The frame may have been dragged in any direction; the swaps make p1
                            // the lower-left and p2 the upper-right corner, with pixel Y growing
                            // downward.
                            if (p1.X>p2.X) 
                            {
                                int d = p1.X;
                                p1.X = p2.X;
                                p2.X = d;
                            }
                            if (p1.Y<p2.Y) 
                            {
                                int d = p1.Y;
                                p1.Y = p2.Y;
                                p2.Y = d;
                            }
                            // The frame corners become the new axis limits, p1 giving the first
                            // and p2 the second argument of SetMinMax.
                            double x1 = this.xAxis.Unscale(p1.X);
                            double x2 = this.xAxis.Unscale(p2.X);
                            double y1 = this.yAxis.Unscale(p1.Y);
                            double y2 = this.yAxis.Unscale(p2.Y);
                            this.pSkipRepaint = true;
                            this.pxAxis.SetMinMax (x1,x2);
                            this.pyAxis.SetMinMax (y1,y2);
                            this.pSkipRepaint = false;
                        }
                        // Resetting the size keeps the next frame from starting from this one's
                        // dimensions.
                        pMouseRect.Size = new Size (0,0);
                        break;
                }
                // The mode is cleared only on left-button release, so releasing another button
                // keeps a running interaction.
                pMouseMode = MouseMode.none;
            }
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Allow new mode only from normal
            if (pMouseMode != MouseMode.none) return;
            // Only inside control
            if (!this.ClientRectangle.Contains( new Point(e.X,e.Y) )) return;
            // its us, take wheel
            pMouseMode = MouseMode.ZoomScroll;
            // e.X and e.Y are client coordinates, so the pointer position converts to axis values
            // directly.
            double x = this.xAxis.Unscale (e.X);
            double y = this.yAxis.Unscale (e.Y);
            // The signed distances from the pointer value to each limit are scaled, so the value
            // under the pointer stays where it is.
            double dxmax = x-this.xAxis.max;
            double dxmin = x-this.xAxis.min;
            double dymax = y-this.yAxis.max;
            double dymin = y-this.yAxis.min;
            // Positive delta multiplies distances by 1.1: pointer at x 4 on 0..10 gives distances
            // -6 and 4, scaled to -6.6 and 4.4, so the new range is -0.4..10.6; negative delta
            // divides instead.
            double zf=1.1;
            // zoom in
            if (e.Delta>0)
            {
                dxmax *= zf;
                dxmin *= zf;
                dymax *= zf;
                dymin *= zf;
            }
            else
            {
                dxmax /= zf;
                dxmin /= zf;
                dymax /= zf;
                dymin /= zf;
            }
            this.pSkipRepaint = true;
            this.pxAxis.max = x-dxmax;
            this.pxAxis.min = x-dxmin;
            this.pyAxis.max = y-dymax;
            this.pyAxis.min = y-dymin;
            this.pSkipRepaint = false;
            // The mode is reset at once, since one wheel event is one complete zoom step.
            pMouseMode = MouseMode.none;
        }
        /// <summary>
        /// Public zoom, f > 1 is zooming, f< 1 is unzooming
        /// </summary>
        /// <param name="f"></param>
        public void Zoom (double f)
        {
            // Scales each half range by f around the centre: 0..10 with f 2 gives -5..15, f 0.5
            // gives 2.5..7.5, and f 1 changes nothing.
            double xhalf = (xAxis.max-xAxis.min)/2;
            double xdelta;
            double yhalf = (yAxis.max-yAxis.min)/2;
            double ydelta;
            xdelta = xhalf*f-xhalf;
            ydelta = yhalf*f-yhalf;
            this.pSkipRepaint = true;
            pxAxis.max += xdelta;
            pxAxis.min -= xdelta;
            pyAxis.max += ydelta;
            pyAxis.min -= ydelta;
            this.pSkipRepaint = false;
        }
        #endregion
	
        #region Printing
        /// <summary>
        /// Print handler: draws the diagram into the page margins; pDrawOnScreen is false here, so
        /// PrintLegend decides about the legend.
        /// </summary>
        public void OnPrintPage (Object sender, PrintPageEventArgs e)
        {
            #region Check draw area
            // Two pixels are taken from width and height so the frame lines stay within the
            // margins.
            Rectangle r = e.MarginBounds;
            r.Width -=2;
            r.Height -=2;
            if (r.Size.Width<1|r.Size.Height<1)
                return;
            #endregion
            // Printer graphics go straight to Draw; the screen buffer and Changed flag are not
            // involved.
            this.Draw (e.Graphics,r);
        }
        /// <summary>
        /// Draws into the caller's bitmap at its full size with the current control font; like
        /// other non-screen output it follows PrintLegend.
        /// </summary>
        public void DrawToBitmap (ref Bitmap bmp)
        {
            using (Graphics g = Graphics.FromImage(bmp))
                this.Draw (g,new Rectangle (0,0,bmp.Width,bmp.Height));
        }
        #endregion

    }
}
