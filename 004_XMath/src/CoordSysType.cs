namespace XMath
{
	/// <summary>
	/// Summary description for CoordSys.
	/// </summary>
	public enum CoordSysType
	{
		/// <summary>
		/// Cast values follow declaration order; reordering changes stored integers.
		/// </summary>
		Cartesian,
		Cylindric,
		Spheric
	}
}
