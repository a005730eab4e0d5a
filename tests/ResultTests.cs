/*
 * Tests the diagram windows opened through Results > New Diagram and the help topics, using a
 * project that has been calculated. The constructor builds and calculates the project with
 * CalculationTests' helpers in a fresh temporary folder. It then adds the project to the static
 * list, shows it in FMain's tree and shows the form. Dispose closes the diagram windows still
 * listed in vibSIMData.DiagWindows, disposes the form and deletes the folder. Diagram() adds the
 * two graphs that most facts inspect.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalraRex;
using Xunit;
using static vibSIM.Tests.ProjectTests;

namespace vibSIM.Tests
{
    /// <summary>
    /// Results > New Diagram and the Help topics, as FMain opens them.
    /// </summary>
    public class ResultTests : IDisposable
    {
        private readonly string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly FMain F = new FMain();
        private readonly TProject P;

        public ResultTests()
        {
            Directory.CreateDirectory(Dir);
            vibSIMData.Projects.Clear();
            P = CalculationTests.Project(Dir);
            CalculationTests.Run(P, P.Calculate);
            vibSIMData.Projects.Add(P);
            F.UpdateTreeView(P);
            F.Show();
        }

        public void Dispose()
        {
            foreach (FDiagram D in vibSIMData.DiagWindows.ToArray())
                D.Close();
            F.Dispose();
            Directory.Delete(Dir, true);
        }

        /// <summary>
        /// Opens a diagram window with a graph of the frame's x and one of rotor 2's φ.
        /// </summary>
        private FDiagram Diagram()
        {
            // Results entry 0 opens a new diagram window, which is the last one in DiagWindows.
            // CBItem index 0 is the frame and index 1 is rotor 2.
            Menu(F, 3).DropDownItems[0].PerformClick();
            FDiagram D = vibSIMData.DiagWindows.Last();
            foreach (int Item in new[] { 0, 1 })
            {
                Find<Button>(D, "BtAddGraph").PerformClick();
                Find<ComboBox>(D, "CBProject").SelectedIndex = 0;
                Find<ComboBox>(D, "CBItem").SelectedIndex = Item;
                Find<RadioButton>(D, "RBSubItem1").Checked = true;
                Find<RadioButton>(D, "RBD0").Checked = true;
            }
            return D;
        }

        [Fact]
        public void DiagramShowsGraphsTableAndCopiesThem()
        {
            FDiagram D = Diagram();
            TDiagram Diag = Find<TDiagram>(D, "Diag");
            // Graph names contain the project's file name, so the fact replaces it before
            // comparing.
            Assert.Equal(new[] { "new vibSIM project 1.Frame.x / m", "new vibSIM project 1.Rotor 2.φ / rad" },
                Diag.Graphs.Select(g => g.ToString().Replace(Path.GetFileNameWithoutExtension(P.FileName), "new vibSIM project 1")));
            // Only rotor 2 is offered: rotor 1 is suspended.
            Assert.Equal(2, Find<ComboBox>(D, "CBItem").Items.Count);

            // The x axis is set to a range outside the data first, so auto-scaling must bring it
            // back to about 0 to 0.1 s.
            Diag.xAxis.SetMinMax(5, 6);
            Find<TabControl>(D, "tabControl1").SelectedIndex = 1;
            Find<Button>(D, "BtAutoScale").PerformClick();
            Assert.InRange(Diag.xAxis.min, -1e-9, 0);
            Assert.InRange(Diag.xAxis.max, 0.1, 0.11);
            Assert.InRange(Diag.yAxis.max, 0.2 * Math.PI, 0.8);

            Find<TabControl>(D, "TCDiagTable").SelectedIndex = 1;
            Find<ComboBox>(D, "CBTabProject").SelectedIndex = 0;
            DataGridView Tab = Find<DataGridView>(D, "Tab");
            // 101 rows hold samples 0 to 100. The cells show values in G3 format, which is also
            // what reaches the clipboard.
            Assert.Equal(101, Tab.RowCount);
            Assert.Equal(P.Rotors[1].phi[0][100].ToString("G3"), Tab.Rows[100].Cells[1].Value);
            Tab.SelectAll();
            Find<Button>(D, "BtCopy").PerformClick();
            Assert.Contains(P.Rotors[1].phi[0][100].ToString("G3"), Clipboard.GetText());

            // The Results menu lists the window and brings it to the front.
            ToolStripItem Entry = Menu(F, 3).DropDownItems.Cast<ToolStripItem>().Last();
            Assert.Same(D, Entry.Tag);
            Assert.Equal(D.Text, Entry.Text);

            // Once no graph uses the project, the table is empty.
            Find<TabControl>(D, "tabControl1").SelectedIndex = 0;
            Find<Button>(D, "BtRemoveGraph").PerformClick();
            Find<Button>(D, "BtRemoveGraph").PerformClick();
            Assert.Empty(Diag.Graphs);
            Assert.Equal(0, Tab.RowCount);
        }

        [Fact]
        public void HighlightLeavesTheLineWidthAsSet()
        {
            FDiagram D = Diagram();
            ComboBox Graphs = Find<ComboBox>(D, "CBGraph");
            NumericUpDown Width = Find<NumericUpDown>(D, "NUDLineWidth");
            TDiagram Diag = Find<TDiagram>(D, "Diag");
            // The width is applied to the selected graph. Selecting graph 1 again draws it at
            // double width, 6, while the control still shows 3.
            Width.Value = 3;
            Graphs.SelectedIndex = 0;
            Graphs.SelectedIndex = 1;
            // The selected graph is drawn twice as wide for a moment; the control shows its width.
            Assert.Equal(6, Diag.Graphs[1].GraphProperties.LineWidth);
            Assert.Equal(3, Width.Value);
            DateTime End = DateTime.Now.AddSeconds(1);
            // Waits past one second, after which the highlighted graph is back at the set width.
            CalculationTests.Wait(() => DateTime.Now > End);
            Assert.Equal(3, Diag.Graphs[1].GraphProperties.LineWidth);
            Width.Value = 4;
            Graphs.SelectedIndex = 0;
            // A width set while graph 1 is selected stays with it after the selection moves away.
            Assert.Equal(4, Diag.Graphs[1].GraphProperties.LineWidth);
        }

        [Fact]
        public void ChangedProjectEmptiesItsGraphsUntilCalculated()
        {
            FDiagram D = Diagram();
            TDiagram Diag = Find<TDiagram>(D, "Diag");
            // Changing TEnd marks the project's graphs as outdated: their names gain a suffix,
            // their values are empty and the project can't be changed. Recalculating brings the
            // values back.
            P.Control.TEnd = 0.05;
            Assert.All(Diag.Graphs, g => Assert.EndsWith("{new calculation expected}", g.ToString()));
            Assert.Equal("", ((TGraph)Diag.Graphs[0]).yValue(0));
            Assert.False(Find<ComboBox>(D, "CBProject").Enabled);
            CalculationTests.Run(P, P.Calculate);
            Assert.Equal(P.Frame.x[0][50].ToString("G3"), ((TGraph)Diag.Graphs[0]).yValue(50));
            Assert.DoesNotContain("{new", Diag.Graphs[1].ToString());
        }

        [Fact]
        public void HelpTopicsOpenTheViewerOnTheirPages()
        {
            ToolStripMenuItem Help = Menu(F, 4);
            // The Help entries follow HelpHeadline. Each Tag names a page in the Documentation
            // folder beside the executable, and clicking an entry titles the viewer with the page
            // name.
            Assert.Equal(vibSIMData.Resources.HelpHeadline, Help.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            foreach (ToolStripItem Topic in Help.DropDownItems)
            {
                Topic.PerformClick();
                string Page = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Documentation", (string)Topic.Tag);
                Assert.Equal(Path.GetFileNameWithoutExtension(Page), vibSIMData.HTMLViewer.Text);
                Assert.Contains("<h1>", File.ReadAllText(Page));
            }
            vibSIMData.HTMLViewer.Hide();

            // Only the user's closing is turned into hiding.
            using (Viewer V = new Viewer())
            {
                Assert.False(V.Closes(CloseReason.UserClosing));
                Assert.True(V.Closes(CloseReason.WindowsShutDown));
            }
        }

        /// <summary>A help viewer that is asked to close from the test.</summary>
        private class Viewer : FHTMLViewer
        {
            /// <summary>
            /// OnFormClosing is protected, hence this subclass. The result tells whether the viewer
            /// lets closing go on for the given reason.
            /// </summary>
            public bool Closes(CloseReason Reason)
            {
                FormClosingEventArgs e = new FormClosingEventArgs(Reason, false);
                OnFormClosing(e);
                return !e.Cancel;
            }
        }
    }
}
