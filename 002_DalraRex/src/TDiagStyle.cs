namespace DalraRex
{
	/// <summary>
	/// Diagram type definition.
	/// Normal: Axes and numbers are drawn - Standard type
	/// NoAxis: Axes are not drawn
	/// NoNumbers: Axes are drawn but no numbers, if if you do not want to tag the axes or
	/// if you overlay more than one function in a diagram
	/// </summary>
	public enum TDiagStyle {NoAxis,NoNumbers,Normal}
}
