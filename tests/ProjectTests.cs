/*
 * Drives FMain's File and Edit menus and its editor panels from code, and tests the project model
 * behind them. The facts cover creating and removing projects and rotors, tree order, editors
 * writing into the model, text-file save and reopen, open error codes, warnings, motion files, XML
 * export and the resource file. Each instance creates its own random temporary folder and clears
 * the static project list in its constructor, then deletes the folder in Dispose. The static
 * helpers reach menu items and controls by index and by name, and ResultTests uses Menu and Find
 * as well.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalraRex;
using Xunit;

namespace vibSIM.Tests
{
    /// <summary>
    /// The project jobs of FMain's File and Edit menus and its editor panels.
    /// </summary>
    public class ProjectTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each fact, so each fact gets its own folder.
        /// </summary>
        private readonly string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ProjectTests()
        {
            Directory.CreateDirectory(Dir);
            // Projects is static and shared by every fact, so clearing it lets Single() and
            // Empty() see only this fact's projects.
            vibSIMData.Projects.Clear();
        }

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }

        private string Motion()
        {
            // The motion file has three rows: times 0, 0.5 and 1 with values 0, 10 and 20. Later
            // facts read these back as Data[0] and Data[1].
            string fn = Path.Combine(Dir, "motion.alp");
            File.WriteAllText(fn, "0 0\n0.5 10\n1 20\n");
            return fn;
        }

        /// <summary>
        /// Menu Index of F's main menu, opened and closed once, so that its items are set up as
        /// for a user.
        /// </summary>
        internal static ToolStripMenuItem Menu(FMain F, int Index)
        {
            ToolStripMenuItem M = (ToolStripMenuItem)F.MainMenuStrip.Items[Index];
            M.ShowDropDown();
            M.HideDropDown();
            return M;
        }

        private static ToolStripMenuItem Item(FMain F, int Index, int Entry)
        {
            return (ToolStripMenuItem)Menu(F, Index).DropDownItems[Entry];
        }

        internal static T Find<T>(Control C, string Name) where T : Control
        {
            // Searches all nested controls and takes the first match. With no match, indexing the
            // empty array throws IndexOutOfRangeException.
            return (T)C.Controls.Find(Name, true)[0];
        }

        [Fact]
        public void EditMenuMakesProjectsAndRotorsAndRemovesThem()
        {
            using (FMain F = new FMain())
            {
                // The form is shown so that control visibility is real. Edit entry 0 creates a
                // project with Frame, Bearing and Friction nodes, and it opens the control panel.
                F.Show();
                Item(F, 1, 0).PerformClick();
                TProject P = vibSIMData.Projects.Single();
                XTreeView TV = Find<XTreeView>(F, "TV");
                Assert.StartsWith("new vibSIM project", TV.Nodes[0].Text);
                Assert.Equal(new[] { "Frame", "Bearing", "Friction" }, TV.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.True(Find<Panel>(F, "XPControl").Visible);

                // Edit entry 1 adds a rotor and selects it, and it is disabled once the project
                // has eight rotors.
                while (Item(F, 1, 1).Enabled)
                    Item(F, 1, 1).PerformClick();
                Assert.Equal(8, P.Rotors.Count);
                Assert.Same(P.Rotors[7], TV.SelectedNode.Tag);

                // Edit entry 3 removes the selected item: first the last rotor, which moves the
                // selection to the project, and then the project itself, which empties the tree.
                Item(F, 1, 3).PerformClick();
                Assert.Equal(7, P.Rotors.Count);
                Assert.Same(P, TV.SelectedNode.Tag);
                Item(F, 1, 3).PerformClick();
                Assert.Empty(vibSIMData.Projects);
                Assert.Equal(0, TV.Nodes.Count);
            }
        }

        [Fact]
        public void TreeSortsFrameRotorsBearingAndFriction()
        {
            // The nodes are added in reverse order, so only SortByTag can produce the order Frame,
            // rotors, Bearing, Friction.
            TProject P = vibSIMData.NewProject();
            P.AddRotor(new TRotor());
            TreeView Tree = new TreeView();
            Tree.Nodes.AddRange(new TInputBase[] { P.Friction, P.Bearing, P.Rotors[0], P.Frame }.Select(t => new TreeNode { Tag = t }).ToArray());
            XTreeView.SortByTag(Tree.Nodes);
            Assert.Equal(new TInputBase[] { P.Frame, P.Rotors[0], P.Bearing, P.Friction }, Tree.Nodes.Cast<TreeNode>().Select(n => n.Tag));
        }

        [Fact]
        public void EditorsWriteIntoTheModel()
        {
            using (FMain F = new FMain())
            {
                F.Show();
                Item(F, 1, 0).PerformClick();
                Item(F, 1, 1).PerformClick();
                Item(F, 1, 1).PerformClick();
                TProject P = vibSIMData.Projects.Single();
                XTreeView TV = Find<XTreeView>(F, "TV");

                // Selecting the project node opens its editors. The typed TEnd reaches the model,
                // and TBInfo then lists DeltaT0.
                TV.SelectedNode = TV.Nodes[0];
                Type(F, "EdTEnd", "2.5");
                Assert.Equal(2.5, P.Control.TEnd);
                Assert.Contains("DeltaT0", Find<RichTextBox>(F, "TBInfo").Text);

                // Nodes[1] is the first rotor because Frame sorts first. Combo index 2 sets
                // DriveRotDir to TRotDir.pos.
                TV.SelectedNode = TV.Nodes[0].Nodes[1];
                Type(F, "EdRotXi", "0.25");
                Find<ComboBox>(F, "CBDriveRotDir").SelectedIndex = 2;
                Assert.Equal(0.25, P.Rotors[0].PosXi);
                Assert.Equal(TRotDir.pos, P.Rotors[0].DriveRotDir);
                Assert.Contains("Item ChangedSinceSave", Find<RichTextBox>(F, "TBInfo").Text);

                // Suspending re-sorts the rotor nodes; the rotor stays the edited item.
                Find<CheckBox>(F, "CBSuspendRotor").Checked = true;
                Assert.True(P.Rotors[0].ItemIsSuspended);
                Assert.Equal("/* Rotor 1 */", TV.Nodes[0].Nodes[1].Text);
                Type(F, "EdRotEta", "0.5");
                // While the rotor is suspended, the typed value does not reach PosEta, which stays
                // 0.
                Assert.Equal(0, P.Rotors[0].PosEta);
                Find<CheckBox>(F, "CBSuspendRotor").Checked = false;
                Type(F, "EdRotEta", "0.5");
                Assert.Equal(0.5, P.Rotors[0].PosEta);
            }
        }

        /// <summary>
        /// Types a value into an EdDouble and leaves it, as a user does.
        /// </summary>
        private static void Type(FMain F, string Editor, string Value)
        {
            // EdDouble holds an inner TextBox named TB. Moving the focus to the tree afterwards
            // makes the editor lose focus, as a user leaving it would.
            TextBox TB = Find<TextBox>(Find<EdDouble>(F, Editor), "TB");
            TB.Focus();
            TB.Text = Value;
            Find<XTreeView>(F, "TV").Focus();
        }

        [Fact]
        public void SavedProjectOpensWithTheSameData()
        {
            // Every saved value is distinct per rotor, through i, so a mix-up between rotors on
            // reopening would fail the checks. Rotor 0 also gets a motion file, and rotor 1 is
            // suspended.
            TProject P = vibSIMData.NewProject();
            P.Comment = new[] { "two rotors" };
            P.Control.TEnd = 1;
            P.Frame.Mass = 100;
            P.Bearing.cx = 1e5;
            P.Bearing.Comment = new[] { "bearing" };
            for (int i = 0; i < 2; i++)
            {
                TRotor R = new TRotor();
                P.AddRotor(R);
                R.PosXi = i + 0.5;
                R.Excenter1.Mass = 10 + i;
                R.Excenter2.Mass = 5;
                R.Excenter2.Radius = 0.1;
                R.DriveMaxRPM = 1500 + i;
                R.DrivePower = 200;
            }
            P.Rotors[0].Excenter2Actualisation.FileName = Motion();
            P.Rotors[1].ItemIsSuspended = true;
            string fn = Path.Combine(Dir, "p.vsp");
            Assert.True(vibSIMData.SaveTextFile(P, fn));
            Assert.False(P.ChangedSinceSave);

            TProject Q = vibSIMData.OpenTextFile(fn);
            // OpenFileResult is static and holds the outcome of the most recent open.
            Assert.Equal(vibSIMErrors.TOpenFileResult.OK, vibSIMData.OpenFileResult);
            Assert.Equal(new[] { "two rotors" }, Q.Comment);
            Assert.Equal(new[] { "bearing" }, Q.Bearing.Comment);
            Assert.Equal(1, Q.Control.TEnd);
            Assert.Equal(100, Q.Frame.Mass);
            Assert.Equal(1e5, Q.Bearing.cx);
            Assert.Equal(2, Q.Rotors.Count);
            Assert.Equal(new[] { 0.5, 1.5 }, Q.Rotors.Select(r => r.PosXi));
            Assert.Equal(new[] { 10.0, 11.0 }, Q.Rotors.Select(r => r.Excenter1.Mass));
            Assert.Equal(new[] { 1500.0, 1501 }, Q.Rotors.Select(r => r.DriveMaxRPM));
            Assert.Equal(new[] { 200.0, 200 }, Q.Rotors.Select(r => r.DrivePower));
            Assert.Equal(new[] { false, true }, Q.Rotors.Select(r => r.ItemIsSuspended));
            Assert.Equal(new[] { 0, 0.5, 1 }, Q.Rotors[0].Excenter2Actualisation.Data[0]);
            Assert.Equal(new[] { 0.0, 10, 20 }, Q.Rotors[0].Excenter2Actualisation.Data[1]);
            Assert.False(Q.ChangedSinceSave);

            // After removing rotor 1, the suspended rotor is saved and reopened as rotor 1.
            Q.RemoveRotor(Q.Rotors[0]);
            Assert.True(vibSIMData.SaveTextFile(Q, fn));
            Assert.True(vibSIMData.OpenTextFile(fn).Rotors.Single().ItemIsSuspended);
        }

        [Fact]
        public void OpenReportsEachBadFile()
        {
            // Each bad file makes OpenTextFile return null and set its own code: an .alp extension
            // gives UnknownExtension, an absent file NotFound, an empty file NoData, and malformed
            // lines ReadError.
            Assert.Null(vibSIMData.OpenTextFile(Motion()));
            Assert.Equal(vibSIMErrors.TOpenFileResult.UnknownExtension, vibSIMData.OpenFileResult);
            Assert.Null(vibSIMData.OpenTextFile(Path.Combine(Dir, "missing.vsp")));
            Assert.Equal(vibSIMErrors.TOpenFileResult.NotFound, vibSIMData.OpenFileResult);
            string fn = Path.Combine(Dir, "bad.vsp");
            File.WriteAllText(fn, "");
            Assert.Null(vibSIMData.OpenTextFile(fn));
            Assert.Equal(vibSIMErrors.TOpenFileResult.NoData, vibSIMData.OpenFileResult);
            File.WriteAllText(fn, "0 1\n1 2 3 4 5 6 7 8\n");
            Assert.Null(vibSIMData.OpenTextFile(fn));
            Assert.Equal(vibSIMErrors.TOpenFileResult.ReadError, vibSIMData.OpenFileResult);
            // A result block with fewer lines than its header tells.
            File.WriteAllText(fn, "0 0 0 0 1\n1 2 3 4 5 6 7 8\nC Result: 2\n");
            Assert.Null(vibSIMData.OpenTextFile(fn));
            Assert.Equal(vibSIMErrors.TOpenFileResult.ReadError, vibSIMData.OpenFileResult);
            // The message template takes the file name as {0}.
            Assert.Equal("no data in file bad.vsp", string.Format(vibSIMData.Resources.OpenFileMsg.FindMsg(vibSIMErrors.TOpenFileResult.NoData), "bad.vsp"));
        }

        [Fact]
        public void OnlyAnotherFormatVersionWarns()
        {
            // A new project passes Check without warnings. After pIntParam[4] is set to 2,
            // Warnings holds exactly the VersionConflict flag and no other bit.
            TProject P = vibSIMData.NewProject();
            P.Check();
            Assert.False(P.ItemHasWarnings);
            P.pIntParam[4] = 2;
            P.Check();
            Assert.Equal((ulong)TProject.TWarnings.VersionConflict, P.Warnings);
        }

        [Fact]
        public void MotionIsImportedExportedAndCleared()
        {
            TRotor R = new TRotor();
            vibSIMData.NewProject().AddRotor(R);
            TExcenterActualisation M = R.Excenter2Actualisation;
            // Assigning FileName loads the file, and ExportData writes the data and points
            // FileName at the new file. An empty name clears the data.
            M.FileName = Motion();
            Assert.True(M.DataAvailable());
            string fn = Path.Combine(Dir, "out.alp");
            Assert.True(M.ExportData(fn));
            Assert.Equal(fn, M.FileName);
            M.FileName = "";
            Assert.False(M.DataAvailable());
            M.FileName = fn;
            Assert.Equal(new[] { 0.0, 10, 20 }, M.Data[1]);
            // A comma is a decimal separator too.
            File.WriteAllText(fn, "0 0\n0,5 10,5\n");
            // Assigning the same name again reloads the changed content, and the comma decimals
            // come out as 0.5 and 10.5.
            M.FileName = fn;
            Assert.Equal(new[] { 0, 0.5 }, M.Data[0]);
            Assert.Equal(new[] { 0, 10.5 }, M.Data[1]);
        }

        [Fact]
        public void SaveXMLFileWritesTheProject()
        {
            TProject P = vibSIMData.NewProject();
            P.AddRotor(new TRotor());
            P.Frame.Mass = 42;
            Assert.True(vibSIMData.SaveXMLFile(P, Path.Combine(Dir, "p.vsp")));
            // Given a .vsp name, SaveXMLFile writes a .vibSIM file beside it with the same base
            // name.
            string xml = File.ReadAllText(Path.Combine(Dir, "p.vibSIM"));
            Assert.Contains("<TProject", xml);
            Assert.Contains("<Mass>42</Mass>", xml);
            Assert.Contains("<TRotor>", xml);
        }

        [Fact]
        public void ResourcesComeFromTheFileBesideTheExe()
        {
            string fn = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "vibSIMResources.xmlres");
            // The resources are read from vibSIMResources.xmlres beside the executable. The fact
            // checks the default tag, saves a changed tag and then reads it back.
            TvibSIMResources R = TvibSIMResourcesIO.LoadResources();
            Assert.Equal("Rotor", R.RotorTag);
            R.RotorTag = "Rotor X";
            TvibSIMResourcesIO.SaveResources(R);
            try
            {
                R = TvibSIMResourcesIO.LoadResources();
                Assert.Equal("Rotor X", R.RotorTag);
                Assert.Equal("file {0} read", R.OpenFileMsg.FindMsg(vibSIMErrors.TOpenFileResult.OK));
            }
            finally
            {
                // Deleting the saved file keeps the changed tag out of later loads.
                File.Delete(fn);
            }
        }
    }
}
