namespace DalraRex
{
	/// <summary>
	/// Delegate definition for DalraRex.GetEditorData.
	/// </summary>
	public delegate EditorData GetEditorData(XTreeNode Node);
}
