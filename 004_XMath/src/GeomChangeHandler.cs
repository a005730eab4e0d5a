namespace XMath
{
	/// <summary>
	/// used to notify that geometric object changed
	/// </summary>
	public delegate void GeomChangeHandler(object source, GeomChangeArgs e);
}
