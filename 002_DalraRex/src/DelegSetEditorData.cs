namespace DalraRex
{
	/// <summary>
	/// Delegate definition for DalraRex.SetEditorData.
	/// </summary>
	public delegate void SetEditorData(EditorData Data,XTreeNode Node);
}
