namespace XMath
{
	/// <summary>
	/// Vector in 3D space; Point3D(Vector3D) copies its coordinates.
	/// </summary>
	public class Vector3D
	{
		/// <summary>
		/// Raw coordinates, kept like Point3D's own.
		/// </summary>
		internal V3 t = new V3();
	}
}
