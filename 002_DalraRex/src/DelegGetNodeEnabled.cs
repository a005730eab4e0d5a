namespace DalraRex
{
	/// <summary>
	/// Delegate definition for GetNodeEnabled.
	/// </summary>
	public delegate bool GetNodeEnabled(XTreeNode Node);
}
