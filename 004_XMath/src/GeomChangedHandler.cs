using System;

namespace XMath
{
	/// <summary>
	/// used to notify that the geometric object was changed
	/// </summary>
	public delegate void GeomChangedHandler(object source, EventArgs e);
}
