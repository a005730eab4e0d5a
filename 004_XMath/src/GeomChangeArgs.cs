using System;

namespace XMath
{
	/// <summary>
	/// Summary description for GeomChangeArgs.
	/// </summary>
	public class GeomChangeArgs: EventArgs
	{
		/// <summary> index in Geomcollection... first used for PoliGon
		/// </summary>
		public int Ind;
		
		public GeomChangeArgs()
		{
			// Index 0 is the default when the sender names no element.
			Ind = 0;
		}
	}
}
