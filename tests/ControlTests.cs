/*
 * Tests of the DalraRex controls on one 400 × 300 form per test, with a button, Other, that takes
 * the focus. Moving the focus away from an edit box is how these tests commit typed text. Tree and
 * Diagram make the protected double-click and mouse-wheel handlers callable, so no real mouse
 * input is needed. The tests cover in-place and dialog editing in XTreeView, the number boxes,
 * TDiagram scaling, zoom, export, draw order and drop lines, Grid, and the colour, line-style and
 * symbol combo boxes. Dispose disposes the form, and with it the controls added to it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DalraRex;
using Xunit;

namespace vibSIM.Tests
{
    /// <summary>
    /// The jobs of the DalraRex controls, on a form of their own.
    /// </summary>
    public class ControlTests : IDisposable
    {
        private readonly Form F = new Form { ClientSize = new Size(400, 300) };
        /// <summary>
        /// Focusing this button ends an edit in a box and commits its text.
        /// </summary>
        private readonly Button Other = new Button();

        public ControlTests()
        {
            F.Controls.Add(Other);
        }

        public void Dispose()
        {
            F.Dispose();
        }

        /// <summary>A tree that can be double-clicked from the test.</summary>
        private class Tree : XTreeView
        {
            /// <summary>
            /// Calls the same handler a double click would, which edits the selected node.
            /// </summary>
            public void DoubleClickSelected() { OnDoubleClick(EventArgs.Empty); }
        }

        /// <summary>A diagram whose mouse wheel can be turned from the test.</summary>
        private class Diagram : TDiagram
        {
            /// <summary>
            /// A delta of 120 is one notch of a standard mouse wheel. The position gives the point
            /// the zoom is centred on.
            /// </summary>
            public void Wheel(int x, int y, int delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta)); }
        }

        private static TextBox Box(Control C)
        {
            // Searches nested controls too: the number boxes keep their text box inside them under
            // the name TB.
            return (TextBox)C.Controls.Find("TB", true)[0];
        }

        [Fact]
        public void TreeNodesEditTheirDataInPlace()
        {
            // Starts read-only, to check that a double click then edits nothing.
            Tree TV = new Tree { Size = new Size(300, 200), ReadOnly = true };
            TextBox TB = new TextBox { Visible = false };
            NumericUpDown NUD = new NumericUpDown { Visible = false };
            ComboBox CB = new ComboBox { Visible = false };
            F.Controls.AddRange(new Control[] { TV, TB, NUD, CB });
            string Name = "frame";
            double Mass = 1.5;
            int Count = 3;
            string[] Modes = { "x", "y", "ψ" };
            int Mode = 0;
            bool On = false;
            // Each node gets a text function, the control that edits it, a function that wraps the
            // current value, and a write-back that stores the edited value.
            XTreeNode NName = new XTreeNode(n => "name " + Name, TB, n => new EditorDataString(Name), (d, n) => Name = ((EditorDataString)d).Value);
            XTreeNode NMass = new XTreeNode(n => "mass " + Mass, TB, n => new EditorDataDouble(Mass), (d, n) => Mass = ((EditorDataDouble)d).Value);
            // 2 and 3 are the image indices that are checked after the form is shown.
            XTreeNode NCount = new XTreeNode(n => "count " + Count, 2, 3, NUD, n => new EditorDataIntegerRange(Count, 1, 8, 1), (d, n) => Count = ((EditorDataIntegerRange)d).Value);
            XTreeNode NMode = new XTreeNode(n => "mode " + Modes[Mode], CB, n => new EditorDataStringArray(Modes, Mode), (d, n) => Mode = ((EditorDataStringArray)d).Index);
            // A node without an editor control. Once the tree is editable, a double click toggles
            // its value at once, as asserted below.
            XTreeNode NOn = new XTreeNode(n => "on " + On, n => new EditorDataBool(On), (d, n) => On = ((EditorDataBool)d).Value);
            NName.Dependents.Add(NMass);
            TV.Nodes.AddRange(new TreeNode[] { NName, NMass, NCount, NMode, NOn });
            F.Show();
            Assert.Equal(2, NCount.ImageIndex);
            Assert.Equal(3, NCount.SelectedImageIndex);

            // Read-only, a double click edits nothing.
            TV.SelectedNode = NOn;
            TV.DoubleClickSelected();
            Assert.False(On);
            TV.ReadOnly = false;
            TV.DoubleClickSelected();
            Assert.True(On);
            Assert.Equal("on True", NOn.Text);

            TV.SelectedNode = NName;
            TV.DoubleClickSelected();
            Assert.True(TB.Visible);
            Assert.Equal("frame", TB.Text);
            TB.Text = "rotor";
            // Leaving the box writes its text back, hides the box and rebuilds the node's text
            // from the new value.
            Other.Focus();
            Assert.Equal("rotor", Name);
            Assert.Equal("name rotor", NName.Text);
            Assert.False(TB.Visible);

            TV.SelectedNode = NMass;
            TV.DoubleClickSelected();
            // Formatted in the current culture, so the text parses to 2.5 on any machine.
            TB.Text = 2.5.ToString();
            Other.Focus();
            Assert.Equal(2.5, Mass);

            TV.SelectedNode = NCount;
            TV.DoubleClickSelected();
            // The numeric editor writes back on each value change, without a focus change.
            NUD.Value = 5;
            Assert.Equal(5, Count);
            Assert.Equal("count 5", NCount.Text);

            TV.SelectedNode = NMode;
            TV.DoubleClickSelected();
            // The combo box is filled with the node's strings when the edit starts.
            Assert.Equal(new object[] { "x", "y", "ψ" }, CB.Items.Cast<object>());
            CB.SelectedIndex = 2;
            Assert.Equal(2, Mode);
            Assert.Equal("mode ψ", NMode.Text);
        }

        [Fact]
        public void UserFormNodeWritesBackOnlyWhenConfirmed()
        {
            XTreeView TV = new XTreeView { ReadOnly = false };
            F.Controls.Add(TV);
            Form Editor = new Form();
            DialogResult Answer = DialogResult.OK;
            // The node hands its data to the dialog through Tag. Setting DialogResult in Load
            // closes the modal dialog at once, so Edit returns without user input.
            Editor.Load += (s, e) =>
            {
                ((EditorDataObject)Editor.Tag).Data = "edited";
                Editor.DialogResult = Answer;
            };
            string Value = "start";
            XTreeNode N = new XTreeNode("value", Editor, n => new EditorDataObject(Value), (d, n) => Value = (string)((EditorDataObject)d).Data);
            TV.Nodes.Add(N);
            F.Show();
            // Answer is read when the dialog loads, so it is set before each Edit.
            Answer = DialogResult.Cancel;
            N.Edit();
            Assert.Equal("start", Value);
            Answer = DialogResult.OK;
            N.Edit();
            Assert.Equal("edited", Value);
        }

        [Fact]
        public void NumberBoxesValidateAndReportChanges()
        {
            EdDouble D = new EdDouble { TextName = "m=", TextUnit = "kg", Value = 1 };
            EdInteger I = new EdInteger { TextName = "n=", Value = 2 };
            I.Top = 30;
            F.Controls.AddRange(new Control[] { D, I });
            double OldD = double.NaN;
            int OldI = -1;
            D.Changed += (s, e) => OldD = e.OldValue;
            I.Changed += (s, e) => OldI = e.OldValue;
            F.Show();
            Assert.Equal("m=", D.Controls.Find("LName", true)[0].Text);
            Assert.Equal("kg", D.Controls.Find("LUnit", true)[0].Text);

            Box(D).Focus();
            // A comma is accepted as the decimal separator. Changed reports the value from before,
            // 1.
            Box(D).Text = "2,5";
            Other.Focus();
            Assert.Equal(2.5, D.Value);
            Assert.Equal(1, OldD);

            Box(I).Focus();
            // An integer box does not take "2.5": the value stays 2 and Changed is not raised, so
            // OldI is still -1. The 7 below is taken, and it reports 2 as the old value.
            Box(I).Text = "2.5";
            Other.Focus();
            Assert.Equal(2, I.Value);
            Assert.Equal(-1, OldI);
            Box(I).Text = "7";
            Other.Focus();
            Assert.Equal(7, I.Value);
            Assert.Equal(2, OldI);
        }

        [Fact]
        public void DiagramScalesZoomsCopiesAndSaves()
        {
            Diagram D = new Diagram { Size = new Size(400, 300), Caption = "test", DrawLegend = true };
            F.Controls.Add(D);
            TXYGraph G = new TXYGraph(D, new double[] { 1, 2, 3 }, new double[] { 10, 40, 20 });
            ((IXYGraph)G).GraphProperties.Label = "data";
            ((IXYGraph)G).GraphProperties.ShowLabel = true;
            // The axes then span the data exactly: x from 1 to 3, y up to the largest value, 40.
            D.AutoScale();
            Assert.Equal(1, D.xAxis.min);
            Assert.Equal(3, D.xAxis.max);
            Assert.Equal(40, D.yAxis.max);
            D.xAxis.Grid = TAxis.AxisGrid.Main;
            F.Show();

            Bitmap B = new Bitmap(400, 300);
            D.DrawToBitmap(ref B);
            Point P = D.Scale(2, 40);
            Assert.InRange(P.X, 0, 400);
            // A positive notch widens the x range beyond 2, and the point under the mouse stays at
            // x = 2, checked to one decimal.
            D.Wheel(P.X, P.Y, 120);
            Assert.Equal(2, D.xAxis.Unscale(D.Scale(2, 40).X), 1);
            Assert.True(D.xAxis.max - D.xAxis.min > 2);
            // A factor of 0.5 narrows the range to below 2.
            D.Zoom(0.5);
            Assert.True(D.xAxis.max - D.xAxis.min < 2);

            D.CopyToClipboard();
            Assert.True(Clipboard.ContainsImage());
            string fn = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            D.Save(fn);
            using (Image I = Image.FromFile(fn))
                Assert.Equal(D.CBWidth, I.Width);
            // Export follows PrintLegend, not DrawLegend.
            D.PrintLegend = false;
            D.Save(fn);
            byte[] WithoutLegend = File.ReadAllBytes(fn);
            D.DrawLegend = false;
            D.Save(fn);
            // With PrintLegend off, switching DrawLegend off changes no byte of the file.
            Assert.Equal(WithoutLegend, File.ReadAllBytes(fn));
            File.Delete(fn);

            // A logarithmic axis from zero has no scale: nothing is divided, and drawing ends.
            D.yAxis.SetMinMax(0, 40);
            D.yAxis.Division = TAxis.AxisDivision.Log;
            // Run in a task with a 10 s limit, so a drawing loop that never ends fails the test
            // instead of hanging it.
            Assert.True(Task.Run(() => D.DrawToBitmap(ref B)).Wait(10000));
            Assert.Equal("", D.yAxis.NumToText(1));
        }

        [Fact]
        public void DiagramRedrawsWhatChanges()
        {
            TDiagram D = new TDiagram { Size = new Size(300, 300), DrawLegend = false };
            int Resized = 0;
            D.SizeChanged += (s, e) => Resized++;
            D.Size = new Size(200, 200);
            // Setting Size once raises SizeChanged once.
            Assert.Equal(1, Resized);
            double[] x = { 1, 2, 3 };
            // Two thick graphs on the same points, red first and then blue, so at (2, 2) the pixel
            // shows the graph drawn last.
            foreach (Color c in new[] { Color.Red, Color.Blue })
            {
                TGraphProperties GP = ((IXYGraph)new TXYGraph(D, x, x)).GraphProperties;
                GP.LineColor = c;
                GP.LineWidth = 5;
            }
            // A graph without points draws nothing, and the others are drawn.
            new TXYGraph(D, new double[0], new double[0]);
            D.xAxis.SetMinMax(0, 4);
            D.yAxis.SetMinMax(0, 4);
            // Without DrawInSequence, blue is drawn last and shows. With it, the order 1, 0, 2
            // draws blue, then red, then the empty graph, so red ends on top.
            D.DrawSequence = new[] { 1, 0, 2 };
            Bitmap B = new Bitmap(200, 200);
            D.DrawToBitmap(B, D.ClientRectangle);
            Point P = D.Scale(2, 2);
            Assert.Equal(Color.Blue.ToArgb(), B.GetPixel(P.X, P.Y).ToArgb());
            D.DrawInSequence = true;
            D.DrawToBitmap(B, D.ClientRectangle);
            Assert.Equal(Color.Red.ToArgb(), B.GetPixel(P.X, P.Y).ToArgb());
        }

        [Fact]
        public void DropLinesAreSeparateSegments()
        {
            TDiagram D = new TDiagram { Size = new Size(300, 300) };
            // xLine draws a line from each point down to the bottom of the y axis, adjmin.
            TXYGraph G = new TXYGraph(D, new double[] { 1, 2 }, new double[] { 1, 2 }) { xLine = true };
            TGraphProperties GP = ((IXYGraph)G).GraphProperties;
            GP.LineColor = Color.Red;
            D.xAxis.SetMinMax(0, 3);
            D.yAxis.SetMinMax(0, 3);
            Bitmap B = new Bitmap(300, 300);
            D.DrawToBitmap(ref B);
            Point Top1 = D.Scale(1, 1), Top2 = D.Scale(2, 2), Foot = D.Scale(1, D.yAxis.adjmin);
            // Halfway down the first drop line the pixel is red.
            Assert.Equal(Color.Red.ToArgb(), B.GetPixel(Top1.X, (Top1.Y + Foot.Y) / 2).ToArgb());
            // Nothing joins the foot of the first line to the top of the second.
            Assert.NotEqual(Color.Red.ToArgb(), B.GetPixel((Foot.X + Top2.X) / 2, (Foot.Y + Top2.Y) / 2).ToArgb());
        }

        [Fact]
        public void GridHoldsAndDrawsItsCells()
        {
            Grid G = new Grid { Size = new Size(300, 100), Caption = "table" };
            F.Controls.Add(G);
            G.Init(2, 2, 1, 1);
            for (int r = 0; r < 2; r++)
            {
                G.SetHeadCol(r, 0, "row " + r, false);
                for (int c = 0; c < 2; c++)
                {
                    G.SetHeadRow(0, c, "col " + c, false);
                    // Row r, column c holds r·10 + c + 0.5, so row 1, column 0 holds 10.5.
                    G.SetData(r, c, (r * 10 + c + 0.5).ToString(), false);
                }
            }
            // Only column 1 is aligned left. Column 0 keeps dec, as checked below.
            G.SetDataAlign(1, GridAlign.left, true);
            int Resized = 0;
            G.SizeChanged += (s, e) => Resized++;
            // With 2 rows, start row 5 is out of range and falls back to 0. Start row 1 is kept.
            G.StartRow = 5;
            Assert.Equal(0, G.StartRow);
            G.StartRow = 1;
            Assert.Equal(1, G.StartRow);
            Assert.Equal(10.5.ToString(), G.GetData(1, 0));
            Assert.Equal(GridAlign.left, G.GetDataAlign(1));
            Assert.Equal(GridAlign.dec, G.GetDataAlign(0));
            Bitmap B = new Bitmap(300, 100);
            G.DrawToBitmap(B, new Rectangle(0, 0, 300, 100));
            // Text inside the border.
            Assert.Contains(Enumerable.Range(0, 290 * 90).Select(i => B.GetPixel(5 + i % 290, 5 + i / 290)), c => c.GetBrightness() < 0.3);
            // Too small for any cell, only the border is drawn.
            G.Size = new Size(3, 3);
            // Counted from the handler added above, so only this change counts.
            Assert.Equal(1, Resized);
            // Must draw without error though no cell fits.
            G.DrawToBitmap(B, new Rectangle(0, 0, 3, 3));
        }

        [Fact]
        public void ComboBoxesOfferColoursLineStylesAndSymbols()
        {
            ComboBoxColor C = new ComboBoxColor();
            ComboBoxLineStyle L = new ComboBoxLineStyle();
            ComboBoxSymbolStyle S = new ComboBoxSymbolStyle();
            F.Controls.AddRange(new Control[] { C, L, S });
            F.Show();
            // The items are AvailableColors in their order. No system colours and no greyish
            // colours with saturation at or below 0.3.
            Assert.Equal(ComboBoxColor.AvailableColors, C.Items.Cast<Color>());
            Assert.DoesNotContain(ComboBoxColor.AvailableColors, c => c.IsSystemColor || c.GetSaturation() <= 0.3);
            DashStyle Raised = DashStyle.Solid;
            L.SelectedDashStyleChange += (s, e) => Raised = e.SelectedDashStyle;
            L.SelectedDashStyle = DashStyle.DashDot;
            // DashDot sits at index 2. Setting it raises SelectedDashStyleChange with the new
            // style.
            Assert.Equal(2, L.SelectedIndex);
            Assert.Equal(DashStyle.DashDot, Raised);
            L.SelectedDashStyle = DashStyle.Custom;
            // Custom is not on offer, so the selection falls back to Solid.
            Assert.Equal(DashStyle.Solid, L.SelectedDashStyle);
            Assert.Equal(Enum.GetValues(typeof(SymbolShape)).Length, S.Items.Count);
            S.SelectedSymbolShape = SymbolShape.Diamond;
            // One item per SymbolShape value, and the index equals the enum value.
            Assert.Equal((int)SymbolShape.Diamond, S.SelectedIndex);
        }
    }
}
