namespace DalraRex
{
	/// <summary>
	/// Horizontal alignment of the x-axis tick labels.
	/// </summary>
	public enum GridAlign 
	{
		///<summary>
		///x-axis ticks are left aligned in the diagrams
		///</summary>
		left,
		///<summary>
		///x-axis ticks are centred in the diagrams
		///</summary>
		center,
		///<summary>
		///x-axis ticks are right aligned in the diagrams
		///</summary>
		right,
		///<summary>
		///x-axis ticks are decimal aligned in the diagrams
		///</summary>
		dec
	};
}
