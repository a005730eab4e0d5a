namespace DalraRex
{
	/// <summary>
	/// Enumeration for the types of editors
	/// </summary>
	public enum XTreeNodeEditorType{
		/// <summary>no editor at all</summary>
		None,
		/// <summary>user form constructed at runtime</summary>
		UserForm,
		/// <summary>standard editors (EdString,...)</summary>
		SystemDialog,
		/// <summary>standard editors in place (edday,...)</summary>
		Inline};
}
