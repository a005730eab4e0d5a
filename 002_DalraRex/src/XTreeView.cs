using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace DalraRex
{
	/// <summary>
	/// Summary description for XTreeView.
	/// </summary>
  public class XTreeView: TreeView
  {
    public static Color CNodeDefault = Color.Black;
    public static Color CNodeDisabled = Color.Gray;
    public static Color CNodeHeadline = Color.Blue;
    public static Color CNodeInfo = Color.LimeGreen;
    public static Color CNodeError = Color.OrangeRed;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    // Variable, die anzeigt, ob die TreeView in einer Read-Only-Form dargestellt wird
    private bool              pReadOnly;

    // Baum kennt doppeltklickten Knoten
    internal XTreeNode CurrentEditNode = null;

    public XTreeView()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Sorts the siblings by their Tag values, so every Tag must be non-null and IComparable or an
    /// ArgumentException is thrown. An empty collection passes straight through.
    /// </summary>
    public static void SortByTag(TreeNodeCollection tnc) {
      int[] Temp = new int[tnc.Count];
      for (int i=0; i<tnc.Count;i++) {
        if (tnc[i].Tag == null) {
          throw new ArgumentException("All nodes in TreeNodeCollection for SortByTag must have objects tagged");
        }
        if (!(tnc[i].Tag is IComparable)) {
          	throw new ArgumentException("All objects tagged to nodes in TreeNodeCollection for SortByTag must Implement IComparable");
        }
        // Temp holds indices into tnc; the nodes themselves stay put until the final rebuild, so
        // tnc[Temp[x]] keeps working during the sort.
        Temp[i] = i;
      }
      // Normal selektions Sortierung O(n^2)
      for (int i=0;i<tnc.Count-1;i++) {
        int Min = i;
        for (int j=i+1;j<tnc.Count;j++) {
          if (
            ((IComparable)tnc[Temp[j]].Tag).CompareTo((IComparable)tnc[Temp[Min]].Tag) < 0
          ) {
            // Strict less-than keeps the earliest minimum, but the swaps can still move equal Tags
            // out of their original order.
            Min = j;
          }
        }
        if (Min != i) {
          // Tauschen
          int p = Temp[Min];
          Temp[Min] = Temp[i];
          Temp[i] = p;
        }
      }
      // TreeNodes umarrangieren
	    TreeNode[] TempTN = new TreeNode[tnc.Count];
	    for (int i=0; i<tnc.Count; i++) {
        // Example: with Tags {3,1,2} Temp ends as {1,2,0}, giving nodes in order 1,2,3.
        TempTN[i] = tnc[Temp[i]];
	    }
	    // The new order is built before Clear, since Clear empties tnc and the indices would no
	    // longer resolve.
	    tnc.Clear();
	    tnc.AddRange(TempTN);
    }    
    #region Vom Designer hinzugefügter Code
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion

    protected override void OnPaint(PaintEventArgs pe)
    {
      base.OnPaint (pe);
    }

    #region Eigenschaften
    public bool ReadOnly {
      get {
        return pReadOnly;
      }
      set {
        pReadOnly = value;
        // Repaints so the control reflects the new mode at once.
        this.Invalidate();
      }
    }
    #endregion

    #region Ereignisbehandlung (ReadOnly-Verhalten)
    // verhindern, dass der TreeView den Knoten ausfahren laesst,
    // wenn der Knoten nicht Enabled ist

    protected override void OnBeforeExpand (TreeViewCancelEventArgs e)
    {
      TreeNode tn = e.Node;
      if (tn is XTreeNode)
        if (!((XTreeNode)tn).Enabled) {
          // Cancelling stops a disabled XTreeNode from expanding; plain TreeNodes always go on to
          // the base handler.
          e.Cancel = true; 
          return;
        }

      base.OnBeforeExpand (e);
    }
    protected override void OnDoubleClick(EventArgs e)
    {
      TreeNode tn = this.SelectedNode;
      // Wenn ein XTreeNode ausgewaehlt ist und wir uns nicht im
      // Read-Only-Modus befinden, koennen wir ihn bearbeiten,
      // indem wir die eingebaute Textbearbeitung aktivieren
      if (tn is XTreeNode) {
        // erst gar nicht beachten, wenn disabled
        if (!((XTreeNode) tn).Enabled) return;
        // In read-only mode a double-click on an XTreeNode does nothing at all, not even the base
        // behaviour.
        if (!pReadOnly) {
          ((XTreeNode)tn).Edit();
        }
      } else
      {
        // andernfalls normales Verhalten des TreeViews
        base.OnDoubleClick (e);
      }
    }
    #endregion 
  }
}
