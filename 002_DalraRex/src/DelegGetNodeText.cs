namespace DalraRex
{
	/// <summary>
	/// Delegate definition for GetNodeText.
	/// </summary>
	public delegate string GetNodeText(XTreeNode Node);
}
