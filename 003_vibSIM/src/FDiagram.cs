/*
 * Lets the user build a time diagram from simulation results and view the same data as a table.
 * Each TGraph in Diag picks a project with a valid result, one item of that project (its frame or
 * a rotor that is not suspended), a sub item and a derivative order from 0 to 2. The controls
 * mirror the selected graph. ShowData rebuilds every control and the table from SelGraph,
 * SelTabProject and the shared vibSIMData lists. It sets ShowingData while it runs, so the
 * handlers that write control values back into SelGraph ignore the events its own updates raise.
 * Selecting a graph doubles its line width until the THighlight timer restores it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DalraRex;

namespace vibSIM
{
	public partial class FDiagram : Form
	{

		private TGraph SelGraph = null;								// selected graph
		private TGraph HighlightGraph = null;						// highlighted graph
		private bool ShowingData = false;							// TRUE  while showing data in the controls
		private TProject SelTabProject = null;						// selected project for the table tab
		/// <summary>
		/// Line width of HighlightGraph before it was doubled; UnHighlight writes it back, and
		/// ShowData shows it in NUDLineWidth while the highlight lasts.
		/// </summary>
		private float HLGOrigWidth;

		private Panel panel1;
		private TabControl tabControl1;
		private TabPage TPGraph;
		private Panel panel3;
		private RadioButton RBD2;
		private RadioButton RBD1;
		private RadioButton RBD0;
		private Label label4;
		private Panel panel4;
		private RadioButton RBSubItem3;
		private RadioButton RBSubItem2;
		private RadioButton RBSubItem1;
		private ComboBox CBItem;
		private Label label3;
		private ComboBox CBProject;
		private Label label2;
		private ComboBox CBGraph;
		private Label label1;
		private TabPage TPDiag;
		private Panel panel2;
		private Splitter splitter1;
		private Button BtRemoveGraph;
		private Button BtAddGraph;
		private ComboBoxColor CBLineColor;
		private Label label5;
		private Button BtAutoScale;
		private NumericUpDown NUDLineWidth;
		private Label label6;
		private Button BtCopy;
		private Timer THighlight;
		private TextBox TDiagTitle;
		private Label label7;
		private TabControl TCDiagTable;
		private TabPage TabDiagram;
		private TDiagram Diag;
		private TabPage TabTable;
		private DataGridView Tab;
		private Panel panel5;
		private Label label8;
		private ComboBox CBTabProject;
		private NumericUpDown NUDDecimals;
		private Label label10;
		private Label label9;

		public FDiagram()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			//
			vibSIMData.DiagWindows.Add(this);
			//
			Diag.Caption = "";
			// Runs after the window was added to vibSIMData.DiagWindows, so IndexOf finds it and
			// the first window gets "Diagram 1".
			GetCaption();
			Diag.xAxis.Caption = "t / s";
			//
			ShowData();
		}

		/// <summary>
		/// Brings the graphs in line with the current project list and then refreshes the controls.
		/// </summary>
		public void CheckData()
		{
			for (int i = 0; i < Diag.Graphs.Count; i++)
			{
				//
				if (Diag.Graphs[i] is TGraph)
				{
					TGraph xG = (TGraph)Diag.Graphs[i];
					//
					// no longer existing projects -> remove graph
					if (xG.Project != null)
						if (!vibSIMData.Projects.Contains(xG.Project))
						{
							// The graph's project was removed from vibSIMData.Projects, so the
							// graph goes as well; i is stepped back so the graph that moves into
							// slot i is not skipped.
							Diag.Graphs.RemoveAt(i);
							i--;
							continue;
						}
					// Graphs whose project still exists, or that have none yet, are kept and
					// passed to Corr.
					xG.Corr();
					//
				}
				//
			}
			//
			if (SelGraph != null)
				if (SelGraph.Project != null)
					if (!SelGraph.Project.HasValidResult)
						SelGraph = null;
			//
			Diag.Invalidate();
			//
			if (!ShowingData)
				ShowData();
		}

		/// <summary>
		/// Makes every graph look its data up again, for instance after results changed, then
		/// refreshes controls and drawing.
		/// </summary>
		public void ShowChanges()
		{
			//
			for (int i = 0; i < Diag.Graphs.Count; i++)
			{
				//
				if (Diag.Graphs[i] is TGraph)
				{
					TGraph xG = (TGraph)Diag.Graphs[i];
					//
					xG.FindData();
					//
				}
				//
			}
			//
			ShowData();
			//
			Diag.Invalidate();
		}

		private void ShowData()						// show the data in the controls
		{
			// Called from another thread, the whole refresh is re-run on the form's UI thread
			// through the ShowDataCallback delegate, and this call ends there.
			if (CBGraph.InvokeRequired)
			{
				ShowDataCallback CB = new ShowDataCallback(ShowData);
				Invoke(CB);
				return;
			}
			//
			int i = 0, j = 0, selidx;
			//
			ShowingData = true;
			//
			CheckData();
			//
			if (SelGraph != null)
			{
				// SelGraph is corrected and looked up again before its values fill the controls.
				SelGraph.Corr();
				SelGraph.FindData();
			}
			//
			selidx = -1;
			CBGraph.Items.Clear();
			for (i = 0; i < Diag.Graphs.Count; i++)
			{
				CBGraph.Items.Add(Diag.Graphs[i]);
				if (Diag.Graphs[i] == SelGraph)
					selidx = i;
			}
			// Stays -1 when SelGraph is null or no longer in Diag, which clears the selection;
			// ShowingData is set, so CBGraph_SelectedIndexChanged ignores this change.
			CBGraph.SelectedIndex = selidx;
			//
			if (CBGraph.Items.Count < 1)
			{
				CBGraph.Text = "";
				CBGraph.Enabled = false;
			}
			else
				CBGraph.Enabled = true;
			//
			if (SelGraph == null)									// no graph selected -> no item selected
			{
				BtRemoveGraph.Enabled = false;
				//
				CBProject.Text = "";
				CBProject.Enabled = false;
				//
				CBItem.Text = "";
				CBItem.Enabled = false;
				//
				RBSubItem1.Text = "-";
				RBSubItem1.Checked = false;
				RBSubItem1.Enabled = false;
				//
				RBSubItem2.Text = "-";
				RBSubItem2.Checked = false;
				RBSubItem2.Enabled = false;
				//
				RBSubItem3.Text = "-";
				RBSubItem3.Checked = false;
				RBSubItem3.Enabled = false;
				//
				RBD0.Text = "-";
				RBD0.Checked = false;
				RBD0.Enabled = false;
				//
				RBD1.Text = "-";
				RBD1.Checked = false;
				RBD1.Enabled = false;
				//
				RBD2.Text = "-";
				RBD2.Checked = false;
				RBD2.Enabled = false;
				//
				CBLineColor.Text = "";
				CBLineColor.Enabled = false;
				//
				NUDLineWidth.Enabled = false;
				//
				NUDDecimals.Value = 0;
				NUDDecimals.Enabled = false;
			}
			else
			{
				BtRemoveGraph.Enabled = true;
				//
				CBLineColor.SelectedItem = SelGraph.GraphProperties.LineColor;
				CBLineColor.Enabled = true;
				//
				// A highlighted graph is shown with its own width, not the doubled one.
				NUDLineWidth.Value = (decimal)(SelGraph == HighlightGraph ? HLGOrigWidth : SelGraph.GraphProperties.LineWidth);
				NUDLineWidth.Enabled = true;
				//
				NUDDecimals.Value = (decimal)SelGraph.TabDecimals;
				NUDDecimals.Enabled = true;
				//
				CBProject.Items.Clear();
				// Only projects with a valid result are listed, so selidx counts positions among
				// listed projects (j), not positions in vibSIMData.Projects.
				selidx = -1;
				j = 0;
				for (i = 0; i < vibSIMData.Projects.Count; i++)
				{
					if (vibSIMData.Projects[i].HasValidResult)
					{
						CBProject.Items.Add(vibSIMData.Projects[i]);
						if (vibSIMData.Projects[i] == SelGraph.Project)
							selidx = j;
						j++;
					}
				}
				CBProject.SelectedIndex = selidx;
				//
				if (selidx < 0)
					CBProject.Text = "";
				//
				if (CBProject.Items.Count < 1)
				{
					CBProject.Text = "";
					CBProject.Enabled = false;
				}
				else
					CBProject.Enabled = true;
				//
				if (SelGraph.Project == null)						// no project selected -> no item selectable
				{
					CBItem.Text = "";
					CBItem.Enabled = false;
					//
					RBSubItem1.Text = "-";
					RBSubItem1.Checked = false;
					RBSubItem1.Enabled = false;
					//
					RBSubItem2.Text = "-";
					RBSubItem2.Checked = false;
					RBSubItem2.Enabled = false;
					//
					RBSubItem3.Text = "-";
					RBSubItem3.Checked = false;
					RBSubItem3.Enabled = false;
					//
					RBD0.Text = "-";
					RBD0.Checked = false;
					RBD0.Enabled = false;
					//
					RBD1.Text = "-";
					RBD1.Checked = false;
					RBD1.Enabled = false;
					//
					RBD2.Text = "-";
					RBD2.Checked = false;
					RBD2.Enabled = false;
				}
				else													// show all items of the selected project
				{
					//
					CBItem.Items.Clear();
					selidx = -1;
					// The frame always takes position 0 and the rotors follow. Example: rotors A
					// (suspended) and B give the list Frame, B, so selecting B yields selidx 1.
					CBItem.Items.Add(SelGraph.Project.Frame);
					if (SelGraph.Project.Frame == SelGraph.Item)
						selidx = 0;
					j = 1;
					for (i = 0; i < SelGraph.Project.Rotors.Count; i++)
						if (!SelGraph.Project.Rotors[i].IsSuspended)
						{
							CBItem.Items.Add(SelGraph.Project.Rotors[i]);
							if (SelGraph.Project.Rotors[i] == SelGraph.Item)
								selidx = j;
							j++;
						}
					//
					CBItem.SelectedIndex = selidx;
					if (selidx < 0)
						CBItem.Text = "";
					//
					CBItem.Enabled = true;
					//
					if (SelGraph.Item is TFrame)
					{
						RBSubItem1.Text = vibSIMData.Resources.DiagSI1Frame;
						RBSubItem2.Text = vibSIMData.Resources.DiagSI2Frame;
						RBSubItem3.Text = vibSIMData.Resources.DiagSI3Frame;
					}
					//
					if (SelGraph.Item is TRotor)
					{
						RBSubItem1.Text = vibSIMData.Resources.DiagSI1Rotor;
						RBSubItem2.Text = vibSIMData.Resources.DiagSI2Rotor;
						RBSubItem3.Text = vibSIMData.Resources.DiagSI3Rotor;
					}
					//
					RBSubItem1.Checked = (SelGraph.SI == SubItem.Sel0);
					// Sub item 1 is selectable for any item. Sub item 2 is selectable for a frame,
					// and for a rotor only when its Excenter2 is active and its
					// Excenter2Actualisation has data. Sub item 3 exists only for frames.
					RBSubItem1.Enabled = (SelGraph.Item != null);
					//
					RBSubItem2.Checked = (SelGraph.SI == SubItem.Sel1);
					RBSubItem2.Enabled = (SelGraph.Item != null &&
						(SelGraph.Item is TFrame ||
						(SelGraph.Item is TRotor && ((TRotor)SelGraph.Item).Excenter2.Active &&
						((TRotor)SelGraph.Item).Excenter2Actualisation.DataAvailable())));
					//
					RBSubItem3.Checked = (SelGraph.SI == SubItem.Sel2);
					RBSubItem3.Enabled = (SelGraph.Item != null && SelGraph.Item is TFrame);
					//
					if (SelGraph.Item is TFrame)
						switch (SelGraph.SI)
						{
							// The labels of the three derivative buttons depend on the item type
							// and the sub item; a sub item without a case shows "-".
							case SubItem.Sel0:
								RBD0.Text = vibSIMData.Resources.DiagD0x;
								RBD1.Text = vibSIMData.Resources.DiagD1x;
								RBD2.Text = vibSIMData.Resources.DiagD2x;
								break;
							case SubItem.Sel1:
								RBD0.Text = vibSIMData.Resources.DiagD0y;
								RBD1.Text = vibSIMData.Resources.DiagD1y;
								RBD2.Text = vibSIMData.Resources.DiagD2y;
								break;
							case SubItem.Sel2:
								RBD0.Text = vibSIMData.Resources.DiagD0psi;
								RBD1.Text = vibSIMData.Resources.DiagD1psi;
								RBD2.Text = vibSIMData.Resources.DiagD2psi;
								break;
							default:
								RBD0.Text = "-";
								RBD1.Text = "-";
								RBD2.Text = "-";
								break;
						}
					//
					if (SelGraph.Item is TRotor)
						switch (SelGraph.SI)
						{
							case SubItem.Sel0:
								RBD0.Text = vibSIMData.Resources.DiagD0phi;
								RBD1.Text = vibSIMData.Resources.DiagD1phi;
								RBD2.Text = vibSIMData.Resources.DiagD2phi;
								break;
							case SubItem.Sel1:
								RBD0.Text = vibSIMData.Resources.DiagD0alpha;
								RBD1.Text = vibSIMData.Resources.DiagD1alpha;
								RBD2.Text = vibSIMData.Resources.DiagD2alpha;
								break;
							default:
								RBD0.Text = "-";
								RBD1.Text = "-";
								RBD2.Text = "-";
								break;
						}
					//
					RBD0.Checked = (SelGraph.Derive == 0);
						RBD0.Enabled = true;
					RBD1.Checked = (SelGraph.Derive == 1);
						RBD1.Enabled = true;
					RBD2.Checked = (SelGraph.Derive == 2);
						RBD2.Enabled = true;
					//
				}
				//
			}
			//
			SuspendLayout();										// to avoid flashing
			//
			CBTabProject.Items.Clear();								// show projects for the table view
			selidx = -1;
			j = 0;
			for (i = 0; i < vibSIMData.Projects.Count; i++)
			{
				if (vibSIMData.Projects[i].HasValidResult)
				{
					// A project with a valid result is offered for the table only if at least one
					// graph uses it; the assignment inside the condition keeps the result of the
					// last comparison when the loop breaks.
					bool HProj = false;
					for (int ii = 0; ii < Diag.Graphs.Count; ii++)
						if (HProj = (((TGraph)Diag.Graphs[ii]).Project == vibSIMData.Projects[i]))
							break;
					if (HProj)
					{
						CBTabProject.Items.Add(vibSIMData.Projects[i]);
						if (vibSIMData.Projects[i] == SelTabProject)
							selidx = j;
						j++;
					}
				}
			}
			CBTabProject.SelectedIndex = selidx;
			// A project that is no longer offered, e.g. because no graph uses it any more, is no
			// longer shown in the table.
			if (selidx < 0)
			{
				CBTabProject.Text = "";
				SelTabProject = null;
			}
			//
			if (CBTabProject.Items.Count < 1)
			{
				CBTabProject.Text = "";
				CBTabProject.Enabled = false;
			}
			else
				CBTabProject.Enabled = true;
			//
			if (SelTabProject == null)
			{
				Tab.RowCount = 0;
				Tab.ColumnCount = 0;
			}
			else
			{
				// Scroll bars are off while rows are added, and row header sizing is fixed until
				// all headers are set.
				Tab.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
				Tab.ScrollBars = ScrollBars.None;
				Tab.RowCount = 0;
				j = 0;
				for (i = 0; i < Diag.Graphs.Count; i++)
					if (((TGraph)Diag.Graphs[i]).Project == SelTabProject)
						j++;
				// One column per graph of the table project, named and filled in the same order as
				// the graphs stand in Diag.
				Tab.ColumnCount = j;
				for (int c = 0; c < Tab.ColumnCount; c++)
				{
					Tab.Columns[c].SortMode = DataGridViewColumnSortMode.NotSortable;
					Tab.Columns[c].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
					Tab.Columns[c].Width = 100;
				}
				j = 0;
				for (i = 0; i < Diag.Graphs.Count; i++)
					if (((TGraph)Diag.Graphs[i]).Project == SelTabProject)
						Tab.Columns[j++].Name = ((TGraph)Diag.Graphs[i]).Name(false);
				Tab.TopLeftHeaderCell.Value = "Time / s";
				string[] Row = new string[Tab.ColumnCount];
				// Time digits follow the project's time step: TIncrement 0.001 gives Ceiling(3) +
				// 1 = 4, so "F4"; 0.005 gives Ceiling(2.30) + 1 = 4 as well.
				string timeformat = string.Format("F{0}",
					(int)Math.Ceiling(-Math.Log10(SelTabProject.Control.TIncrement)) + 1);
				for (i = 0; i < SelTabProject.Time.Length; i++)
				{
					j = 0;
					for (int ii = 0; ii < Diag.Graphs.Count; ii++)
					{
						if (((TGraph)Diag.Graphs[ii]).Project == SelTabProject)
							Row[j++] = ((TGraph)Diag.Graphs[ii]).yValue(i);
					}
					Tab.Rows.Add(Row);
					// One row per time sample; the formatted time becomes the row header.
					Tab.Rows[i].HeaderCell.Value = SelTabProject.Time[i].ToString(timeformat);
				}
				// Only once the table is filled do columns size to their cells, no narrower than
				// 100.
				Tab.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
				for (j = 0; j < Tab.ColumnCount; j++)
				{
					Tab.Columns[j].MinimumWidth = 100;
					Tab.Columns[j].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
				}
			}
			Tab.ScrollBars = ScrollBars.Both;
			ResumeLayout();
			//
			ShowingData = false;
		}

		private void CBGraph_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ShowingData)
				return;
			//
			UnHighlight();
			// The previous highlight is ended first, so that graph gets its own width back before
			// the new one is doubled.
			SelGraph = (TGraph)CBGraph.Items[CBGraph.SelectedIndex];
			HighlightGraph = SelGraph;
			Highlight();
			//
			ShowData();
		}

		private void BtAddGraph_Click(object sender, EventArgs e)
		{
			// The new graph becomes the selected one; until a project is picked, ShowData keeps
			// its item controls disabled.
			SelGraph = new TGraph();
			Diag.AddGraph(SelGraph);
			//
			ShowData();
		}

		private void BtRemoveGraph_Click(object sender, EventArgs e)
		{
			if (SelGraph == null)
				return;
			//
			Diag.RemoveGraph(SelGraph);
			//
			int idx = CBGraph.SelectedIndex;
			//
			SelGraph = null;
			// This ShowData leaves CBGraph without a selection, so the SelectedIndex set below
			// changes it and raises CBGraph_SelectedIndexChanged, which selects and highlights
			// that graph. Example: with three graphs, removing the one at position 2 leaves two,
			// so position 1 is selected.
			ShowData();
			//
			if (CBGraph.Items.Count < 1)
			{
				SelGraph = null;
				ShowData();
				return;
			}
			//
			if (idx < CBGraph.Items.Count)
				CBGraph.SelectedIndex = idx;
			else
				CBGraph.SelectedIndex = CBGraph.Items.Count - 1;
		}

		private void CBProject_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ShowingData)
				return;
			if (SelGraph == null)
				return;
			//
			SelGraph.Project = (TProject)CBProject.Items[CBProject.SelectedIndex];
			//
			ShowData();
			Diag.Invalidate();
		}

		private void CBItem_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ShowingData)
				return;
			if (SelGraph == null)
				return;
			//
			SelGraph.Item = (TInputBase)CBItem.Items[CBItem.SelectedIndex];
			//
			ShowData();
			Diag.Invalidate();
		}

		private void RBCT_CheckedChanged(object sender, EventArgs e)
		{
			if (ShowingData)
				return;
			if (SelGraph == null)
				return;
			//
			if (RBSubItem1.Checked)
				SelGraph.SI = SubItem.Sel0;
			if (RBSubItem2.Checked)
				SelGraph.SI = SubItem.Sel1;
			if (RBSubItem3.Checked)
				SelGraph.SI = SubItem.Sel2;
			//
			ShowData();
			Diag.Invalidate();
		}

		private void RBD_CheckedChanged(object sender, EventArgs e)
		{
			if (ShowingData)
				return;
			if (SelGraph == null)
				return;
			//
			if (RBD0.Checked)
				SelGraph.Derive = 0;
			if (RBD1.Checked)
				SelGraph.Derive = 1;
			if (RBD2.Checked)
				SelGraph.Derive = 2;
			//
			ShowData();
			Diag.Invalidate();
		}

		private void CBLineColor_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ShowingData)
				return;
			if (SelGraph == null)
				return;
			//
			SelGraph.GraphProperties.LineColor = (Color)CBLineColor.SelectedItem;
			//
			Diag.Invalidate();
		}

		private void NUDLineWidth_ValueChanged(object sender, EventArgs e)
		{
			if (ShowingData)
				return;
			if (SelGraph == null)
				return;
			// The highlight ends first, so that its end does not undo the new width.
			UnHighlight();
			SelGraph.GraphProperties.LineWidth = (float)NUDLineWidth.Value;
			//
			Diag.Invalidate();
		}

		private void BtAutoScale_Click(object sender, EventArgs e)
		{
			Diag.AutoScale();
		}

		private void BtCopy_Click(object sender, EventArgs e)
		{
			// The diagram tab copies the diagram; otherwise the table's selected cells are copied.
			if (TCDiagTable.SelectedTab == TabDiagram)
				Diag.CopyToClipboard();
			else
				Clipboard.SetDataObject(Tab.GetClipboardContent());
		}

		private void Highlight()
		{
			if (HighlightGraph == null)
				return;
			// Doubles the width of HighlightGraph for one THighlight interval; its tick calls
			// UnHighlight.
			HLGOrigWidth = HighlightGraph.GraphProperties.LineWidth;
			HighlightGraph.GraphProperties.LineWidth *= 2;
			Diag.Invalidate();
			THighlight.Enabled = true;
		}

		private void UnHighlight()
		{
			if (HighlightGraph == null)
				return;
			HighlightGraph.GraphProperties.LineWidth = HLGOrigWidth;
			// No graph is highlighted any more, so a later UnHighlight restores nothing.
			HighlightGraph = null;
			Diag.Invalidate();
			THighlight.Enabled = false;
		}

		private void THighlight_Tick(object sender, EventArgs e)
		{
			UnHighlight();
		}

		private void TDiagTitle_TextChanged(object sender, EventArgs e)
		{
			// An empty title falls back to the numbered name in GetCaption.
			Diag.Caption = TDiagTitle.Text;
			GetCaption();
		}

		private void FDiagram_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The remaining windows retitle themselves because numbers follow list positions:
			// closing the second of three turns the third into "Diagram 2".
			vibSIMData.DiagWindows.Remove(this);
			for (int ii = 0; ii < vibSIMData.DiagWindows.Count; ii++)
				vibSIMData.DiagWindows[ii].GetCaption();
		}

		private void GetCaption()
		{
			if (Diag.Caption != "")
				Text = Diag.Caption;
			else
				Text = string.Format("Diagram {0}", vibSIMData.DiagWindows.IndexOf(this) + 1);
		}

		private void CBTabProject_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ShowingData)
				return;
			// Picking the project that is already shown does not rebuild the table.
			if (SelTabProject == (TProject)CBTabProject.SelectedItem)
				return;
			SelTabProject = (TProject)CBTabProject.SelectedItem;
			ShowData();
		}

		private void NUDDecimals_ValueChanged(object sender, EventArgs e)
		{
			if (ShowingData)
				return;
			if (SelGraph == null)
				return;
			// ShowData then rebuilds the table with the new value stored in the graph.
			SelGraph.TabDecimals = (int)NUDDecimals.Value;
			ShowData();
		}

	}

}
