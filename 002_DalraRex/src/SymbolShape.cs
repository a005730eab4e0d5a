namespace DalraRex
{
	/// <summary>
	/// Implementation of the different symbol types
	/// </summary>
	public enum SymbolShape
	{
		/// <summary>
		/// Order matters: the combo box item index maps to these values by position.
		/// </summary>
		None,
		Dot,
		HLine,		// horizontal line for special purpose applications
		VLine,		// vertical line for special purpose applications
		Cross,
		CrossDiag,
		Rectangle,
		Diamond,
		Ellipse,
		UpTriangle,
		DownTriangle,
		LeftTriangle,
		RightTriangle}
	;
}
