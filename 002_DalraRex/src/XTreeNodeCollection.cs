/*
 * Keeps an XTreeNode's child nodes in a typed list built on CollectionBase, and calls the owner's
 * UpdateText after each Add, Insert, Remove or indexer set.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace DalraRex
{
  /// <summary>
  /// Summary description for XTreeNodeCollection.
  /// </summary>
  public class XTreeNodeCollection: System.Collections.CollectionBase {
    
    private XTreeNode pOwner;

    public XTreeNode Owner {
      get { return this.pOwner;}
    }

    /// <summary>
    /// The owner is fixed here and not checked; if it is null, each mutating call changes the list
    /// and then throws.
    /// </summary>
    public XTreeNodeCollection(XTreeNode AOwner) {
      this.pOwner = AOwner;
    }

    public void Insert(int i, XTreeNode d) {
      List.Insert(i, d);
      this.pOwner.UpdateText();
    }

    public int Add(XTreeNode d) {
      // List.Add returns the new item's position, for example 3 when three items were already
      // held.
      int i = List.Add(d);
      this.pOwner.UpdateText();
      return i;
    }

    public int IndexOf(XTreeNode d) {
      return List.IndexOf(d);
    }

    public bool Contains(XTreeNode d) {
      return List.Contains(d);
    }

    public void Remove(XTreeNode d) {
      // As Add and Insert do, removal and the indexer setter refresh the owner's text.
      List.Remove(d);
      this.pOwner.UpdateText();
    }

    public XTreeNode this[int i] {
      get {return (XTreeNode) List[i];}
      set {List[i] = value; this.pOwner.UpdateText();}
    }
  }
}
