namespace XMath
{
	/// <summary>
	/// Reference coordinate system of a Point3D (Point3D.RefCS).
	/// </summary>
	public class CoordSys
	{
	}
}
