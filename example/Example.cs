// Example of a caller of XMath, DataHandling and DalraRex: a noisy series, smoothed with
// TSmoothData, shown in a TDiagram and a Grid; an editable XTreeView, an EdInteger and the line-style
// and symbol combo boxes set what is shown.
using System;
using System.Drawing;
using System.Windows.Forms;
using DalraRex;
using DataHandling;

/// <summary>
/// Form that builds the data, graphs, tree and table once in its constructor. Every change of
/// window, top width or point count then reruns Calculate.
/// </summary>
class Example : Form
{
    /// <summary>
    /// x runs from 0 to 9.95 in steps of 0.05. Calculate reads every 20th index, up to 9 · 20 =
    /// 180.
    /// </summary>
    readonly double[] x = new double[200], y = new double[200];
    readonly TDiagram Diagram = new TDiagram { Dock = DockStyle.Fill, Caption = "smoothed series" };
    readonly Grid Table = new Grid { Dock = DockStyle.Bottom, Height = 200 };
    readonly EdInteger Points = new EdInteger { TextName = "width=", TextUnit = "points", Value = 15, Dock = DockStyle.Top };
    readonly TXYGraph Raw, Smoothed;
    /// <summary>
    /// Window holds a name from TWindow.WindowTypeName. Relative is edited in the range 0 to 1.
    /// Both go to TSmoothData.Smooth.
    /// </summary>
    string Window = "Bernstein0";
    double Relative = 0;

    Example()
    {
        Text = "DalraRex example";
        ClientSize = new Size(900, 600);
        // A fixed seed gives the same noise on each start.
        Random R = new Random(1);
        for (int i = 0; i < x.Length; i++)
        {
            x[i] = i * 0.05;
            y[i] = Math.Sin(x[i]) + 0.3 * (R.NextDouble() - 0.5);
        }
        // Raw gets its data here. Smoothed gets its data from Calculate.
        Raw = new TXYGraph(Diagram, x, y);
        Smoothed = new TXYGraph(Diagram);
        TGraphProperties RawStyle = ((IXYGraph)Raw).GraphProperties, Style = ((IXYGraph)Smoothed).GraphProperties;
        RawStyle.LineWidth = 0;
        RawStyle.ShowSymbols = true;
        RawStyle.SymbolSize = 3;
        RawStyle.Label = "raw";
        Style.LineColor = Color.Red;
        Style.LineWidth = 2;
        RawStyle.ShowLabel = Style.ShowLabel = true;

        XTreeView Tree = new XTreeView { ReadOnly = false, Dock = DockStyle.Fill };
        // Edit and Choice stay hidden until the tree shows one of them to edit a node, and the two
        // text nodes share Edit.
        ComboBox Choice = new ComboBox { Visible = false, DropDownStyle = ComboBoxStyle.DropDownList };
        TextBox Edit = new TextBox { Visible = false };
        Tree.Nodes.Add(new XTreeNode(n => "title: " + Diagram.Caption, Edit,
            n => new EditorDataString(Diagram.Caption), (d, n) => { Diagram.Caption = ((EditorDataString)d).Value; Diagram.Invalidate(); }));
        Tree.Nodes.Add(new XTreeNode(n => "window: " + Window, Choice,
            n => new EditorDataStringArray(TWindow.WindowTypeName, (int)TWindow.GetWindowType(Window)),
            (d, n) => { Window = TWindow.WindowTypeName[Math.Max(1, ((EditorDataStringArray)d).Index)]; Calculate(); }));
        Tree.Nodes.Add(new XTreeNode(n => "top width: " + Relative, Edit,
            n => new EditorDataDoubleRange(Relative, 0, 1), (d, n) => { Relative = ((EditorDataDouble)d).Value; Calculate(); }));
        // This changes only visibility, so there is nothing to recalculate.
        Tree.Nodes.Add(new XTreeNode(n => "raw points: " + RawStyle.Visible,
            n => new EditorDataBool(RawStyle.Visible), (d, n) => RawStyle.Visible = ((EditorDataBool)d).Value));

        ComboBoxLineStyle Line = new ComboBoxLineStyle { Dock = DockStyle.Top };
        Line.SelectedDashStyleChange += (s, e) => Style.LineDashStyle = e.SelectedDashStyle;
        ComboBoxSymbolStyle Symbol = new ComboBoxSymbolStyle { Dock = DockStyle.Top, SymbolSize = 6 };
        Symbol.SelectedSymbolShapeChange += (s, e) => RawStyle.SymbolShape = e.SelectedSymbolShape;
        Points.Changed += (s, e) => Calculate();

        Panel Left = new Panel { Dock = DockStyle.Left, Width = 260 };
        // Docked controls later in a collection take their edge first, so Points ends up topmost.
        // The Fill control listed first takes the space that is left.
        Left.Controls.AddRange(new Control[] { Tree, Edit, Choice, Symbol, Line, Points });
        Controls.AddRange(new Control[] { Diagram, Table, Left });
        // Sized for the 10 rows and 3 columns that Calculate fills.
        Table.Init(10, 3, 1, 1);
        string[] Head = { "x", "y", "smoothed" };
        for (int c = 0; c < 3; c++) Table.SetHeadRow(0, c, Head[c], false);
        // Runs once here, so the smoothed graph and the table have data before the form is shown.
        Calculate();
        Symbol.SelectedSymbolShape = SymbolShape.Ellipse;
    }

    void Calculate()
    {
        double[] s = TSmoothData.Smooth(y, TWindow.GetWindowType(Window), Points.Value, Relative);
        Smoothed.SetData(x, s);
        ((IXYGraph)Smoothed).GraphProperties.Label = string.Format("{0}, {1} points", Window, Points.Value);
        // Row r shows index r · 20. Row 10, for example, shows x = 9.0.
        for (int r = 0; r < 10; r++)
        {
            Table.SetHeadCol(r, 0, (r + 1).ToString(), false);
            double[] Row = { x[r * 20], y[r * 20], s[r * 20] };
            for (int c = 0; c < 3; c++) Table.SetData(r, c, Row[c].ToString("F3"), false);
        }
        Table.Invalidate();
        // Rescales after each change, so the axes cover the new smoothed values.
        Diagram.AutoScale();
    }

    [STAThread]
    static void Main()
    {
        Application.Run(new Example());
    }
}
