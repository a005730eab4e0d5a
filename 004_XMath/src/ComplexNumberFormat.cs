using System;
using System.Globalization;

namespace XMath
{
	/// <summary>
	/// Formatter that Complex.GetFormat hands out: a Complex argument is written as
	/// Complex.ToString(format) writes it, any other argument as it formats itself.
	/// </summary>
	public class ComplexNumberFormat : ICustomFormatter
	{
		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			if (arg is Complex)
				return ((Complex)arg).ToString(format);
			if (arg is IFormattable)
				return ((IFormattable)arg).ToString(format, CultureInfo.CurrentCulture);
			return (arg == null) ? "" : arg.ToString();
		}
	}
}
