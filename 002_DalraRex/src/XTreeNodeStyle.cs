namespace DalraRex
{
	/// <summary>
	/// Enumeration for how to display the text of one node.
	/// </summary>
	public enum XTreeNodeStyle{normal,Headline,Info,Error};
}
