using System;

namespace XMath
{
	/// <summary>
	/// Mutable complex number with public Re and Im fields. The arithmetic operators always return
	/// new instances and leave their operands unchanged.
	/// </summary>
	public class Complex : IFormatProvider
	{
		public double Re;
		public double Im;

		#region Constructors
		/// <summary>
		/// Default constructor. It builds the complex number 0 + 0*i.
		/// </summary>
		public Complex()
		{
			this.Re = 0;
			this.Im = 0;
		}

		/// <summary>
		/// Copy constructor. It makes a copy of the complex number specified as input.
		/// </summary>
		/// <param name="c">The complex to copy.</param>
		public Complex(Complex c)
		{
			this.Re = c.Re;
			this.Im = c.Im;
		}

		/// <summary>
		/// Cast constructor. It casts a double to a Complex by setting the imaginary part to zero.
		/// </summary>
		/// <param name="r">The real part of the number.</param>
		public Complex(double r)
		{
			this.Re = r;
			this.Im = 0;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="r">The real part.</param>
		/// <param name="i">The imaginary part.</param>
		public Complex(double r, double i)
		{
			this.Re = r;
			this.Im = i;
		}
		#endregion

		#region Property funcions
		/// <summary>
		/// Magnitude (or module) of the complex number.
		/// </summary>
		public double Abs
		{
			get{return System.Math.Sqrt(this.Re*this.Re+this.Im*this.Im);}
		}

		/// <summary>
		/// Phase (or argument) of the complex number.
		/// </summary>
		public double Arg 
		{
			// Atan2 gives a phase in (-π, π]; 0 + 0i gives 0.
			get{return System.Math.Atan2(this.Im,this.Re);}
		}

		/// <summary>
		/// Conjugate of the complex number.
		/// </summary>
		public Complex Conj
		{
			get{return new Complex(this.Re, -this.Im);}
		}
		#endregion

		#region Functions that change the Complex object
		/// <summary>
		/// Allows to set the complex number again without declaring a new Complex object.
		/// </summary>
		/// <param name="r">Real part</param>
		/// <param name="i">Imaginary part</param>
		public void Set(double r, double i)
		{
			this.Re = r;
			this.Im = i;
		}

		/// <summary>
		/// Allows to reset the complex number by specifying another one.
		/// </summary>
		/// <param name="c">The complex number that you want to use to reset the values.</param>
		public void Set(Complex c)
		{
			this.Re = c.Re;
			this.Im = c.Im;
		}
		#endregion

		#region Mathematical operations between Complex and Complex numbers
		/// <summary>
		/// This is the method to add two Complex.
		/// </summary>
		/// <param name="a">The first Complex, that has to be added</param>
		/// <param name="b">The second Complex, that has to be added</param>
		/// <returns>It returns the sum of the two complex.</returns>
		public static Complex operator +(Complex a, Complex b)
		{
			return new Complex(a.Re+b.Re, a.Im+b.Im);
		}

		/// <summary>
		/// This is the method to subtract two Complex.
		/// </summary>
		/// <param name="a">The first Complex, minuend.</param>
		/// <param name="b">The second Complex, subtrahend.</param>
		/// <returns>It returns the minus operation of the two complex (a-b).</returns>
		public static Complex operator -(Complex a, Complex b)
		{
			return new Complex(a.Re-b.Re, a.Im-b.Im);
		}

		/// <summary>
		/// This is the method to multiply two Complex.
		/// </summary>
		/// <param name="a">The first Complex, that has to be multiplied</param>
		/// <param name="b">The second Complex, that has to be multiplied</param>
		/// <returns>It returns the product of the two complex.</returns>
		public static Complex operator *(Complex a, Complex b)
		{
			return new Complex(a.Re*b.Re-a.Im*b.Im, a.Re*b.Im+a.Im*b.Re);
		}

		/// <summary>
		/// This is the method to divide two Complex numbers.
		/// </summary>
		/// <param name="a">The first Complex, numerator</param>
		/// <param name="b">The second Complex, denominator</param>
		/// <returns>It returns the numerator/denominator complex number.</returns>
		public static Complex operator /(Complex a, Complex b)
		{
			// A zero divisor makes den zero, and the parts come out NaN or infinite with no
			// exception. Example: (1+2i)/(3+4i) gives den = 25 and the result (11/25, 2/25) =
			// (0.44, 0.08).
			double den = b.Re*b.Re+b.Im*b.Im;
			return new Complex((a.Re*b.Re+a.Im*b.Im)/den, (-a.Re*b.Im+a.Im*b.Re)/den);
		}

		/// <summary>
		/// It is the method that does the comparison of this Complex and the Object o.
		/// </summary>
		/// <param name="o">A generic object that is compared with this Complex</param>
		/// <returns>It returns a boolean. True if the o is equal to the complex, false otherwise.</returns>
		public override bool Equals(System.Object o)
		{
			if(!typeof(Complex).IsInstanceOfType(o))
				return false;
			// Value comparison with exact doubles; null or another type gives false.
			return ((Complex)o).Re == this.Re && ((Complex)o).Im == this.Im ;
		}

		/// <summary>
		/// This is the operator == between Complex.
		/// </summary>
		/// <param name="v1">The first Complex</param>
		/// <param name="v2">The second Complex</param>
		/// <returns>true if they are equal, false if they are different</returns>
		public static bool operator == (Complex v1, Complex v2)
		{
			// The casts to object keep these null checks from recursing into this operator. Two
			// nulls are equal, and exactly one null is unequal.
			if ((object)v1 == null && (object)v2 == null)
				return true;
			if ((object)v1 == null || (object)v2 == null)
				return false;
			return (v1.Re == v2.Re) && (v1.Im == v2.Im);
		}

		/// <summary>
		/// This is the operator != between Complex.
		/// </summary>
		/// <param name="v1">The first Complex</param>
		/// <param name="v2">The second Complex</param>
		/// <returns>true if they are different, false if they are equal</returns>
		public static bool operator != (Complex v1, Complex v2)
		{
			if ((object)v1 == null && (object)v2 == null)
				return false;
			// Exactly one null returns true before any field is read. When both are present, the
			// parts are compared.
			return ((object)v1 == null ^ (object)v2 == null) || (v1.Re != v2.Re || !(v1.Im==v2.Im));
		}

		/// <summary>
		/// It returns a hash code of the two parts, so equal values have equal hash codes.
		/// </summary>
		/// <returns>A hash code.</returns>
		public override int GetHashCode()
		{
			return Re.GetHashCode() ^ Im.GetHashCode();
		}

		/// <summary>
		/// The compiler calls this method to convert double to Complex. 
		/// </summary>
		/// <param name="d">real number (the imaginary is set to zero).</param>
		/// <returns>It returns the Complex number.</returns>
		public static implicit operator Complex (double d)
		{
			// Lets doubles and ints mix with Complex in the operators, e.g. c * 2 or 1 - c.
			return new Complex(d,0);
		}

		/// <summary>
		/// The compiler calls this method to convert int to Complex.
		/// </summary>
		/// <param name="d">real number (the imaginary is set to zero).</param>
		/// <returns>It returns the Complex number.</returns>
		public static implicit operator Complex (int d)
		{
			return new Complex((double) d,0);
		}
		#endregion

		#region String conversion
		/// <summary>
		/// Conversion to string of the Complex. For example: 0,10E-300+3,14E0*I.
		/// </summary>
		/// <returns>The string has the specification ("+ or -") before I. This improves the string readability.</returns>
		public override string ToString()
		{
			// The imaginary text gets an explicit "+" when it starts with no sign, so the two
			// parts stay separated: 1 and -2 give "1-2*I", while 1 and 2 give "1+2*I".
			string string_Im = this.Im.ToString();
			int firstChar = string_Im[0];
			char plus = "+"[0];
			char minus = "-"[0];
			if (firstChar != minus && firstChar != plus)
			{
				string_Im = "+" + string_Im;
			}

			return this.Re.ToString() + string_Im + "*I";
		}

		/// <summary>
		/// Same sign handling as ToString(), with the format applied to both parts.
		/// </summary>
		public string ToString(string format)
		{
			string string_Im = this.Im.ToString(format);
			int firstChar = string_Im[0];
			char plus = "+"[0];
			char minus = "-"[0];
			if (firstChar != minus && firstChar != plus)
			{
				string_Im = "+" + string_Im;
			}

			return this.Re.ToString(format) + string_Im + "*I";
		}

		public string ToString(IFormatProvider provider)
		{
			string string_Im = this.Im.ToString(provider);
			int firstChar = string_Im[0];
			char plus = "+"[0];
			char minus = "-"[0];
			if (firstChar != minus && firstChar != plus)
			{
				string_Im = "+" + string_Im;
			}

			return this.Re.ToString(provider) + string_Im + "*I";
		}

		public string ToString(string format , IFormatProvider provider)
		{
			string string_Im = this.Im.ToString(format, provider);
			int firstChar = string_Im[0];
			char plus = "+"[0];
			char minus = "-"[0];
			if (firstChar != minus && firstChar != plus)
			{
				string_Im = "+" + string_Im;
			}

			return this.Re.ToString(format, provider) + string_Im + "*I";
		}

		/// <summary>
		/// formatType is ignored; a new ComplexNumberFormat is returned for every request.
		/// </summary>
		public object GetFormat(System.Type formatType)
		{
			return new ComplexNumberFormat();
		}
		#endregion

		#region Math manipulation

		/// <summary>
		/// Allows to obtain a Complex object given a real and an imaginary array.
		/// </summary>
		/// <param name="re">Real array.</param>
		/// <param name="im">Imaginary array.</param>
		/// <returns>It returns a complex array. If the arrays have different length null is returned.</returns>
		public static Complex[] CArray(double[] re, double[] im)
		{
			// Arrays of different length give null, and a null array throws
			// NullReferenceException. Empty arrays give an empty result.
			if ((re.Length !=im.Length))
				return null;

			Complex[] ret = new Complex[re.Length];

			for (int i = 0; i < re.Length; i++)
				ret[i] = new Complex(re[i], im[i]);

			return ret;
		}

		/// <summary>
		/// Conjugate of a complex number.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <returns>Conjugate of the complex number.</returns>
		public static Complex CConj(Complex c)
		{
			return c.Conj;
		}
		public static Complex[] CConj (Complex [] c)
		{
			// This and the array overloads below return null for a null array and throw on a null
			// element. Each output slot is filled from the matching input slot.
			if (c==null) return null;

			int len = c.Length;
			Complex[] ret = new Complex[len];
			for (int i = 0; i < len; i++)
				ret[i] = c[i].Conj;
			return ret;
		}

		/// <summary>
		/// The real part of the complex number.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <returns>Real part of the complex number.</returns>
		public static double CRe(Complex c)
		{
			return c.Re;
		}
		/// <summary>
		/// The real part of a complex array.
		/// </summary>
		/// <param name="c">Complex array.</param>
		/// <returns>Real part.</returns>
		public static double[] CRe(Complex[] c)
		{
			if (c==null) return null;

			int len = c.Length;
			double[] ret = new double[len];
			for (int i = 0; i < len; i++)
				ret[i] = c[i].Re;
			return ret;
		}

		/// <summary>
		/// The imaginary part of the complex number.
		/// </summary>
		/// <param name="c">Complex number</param>
		/// <returns>Imaginary part.</returns>
		public static double CIm(Complex c)
		{
			return c.Im;
		}
		/// <summary>
		/// The imaginary part of a complex array.
		/// </summary>
		/// <param name="c">Complex array.</param>
		/// <returns>Imaginary part.</returns>
		public static double[] CIm(Complex[] c)
		{
			if (c==null) return null;

			int len = c.Length;
			double[] ret = new double[len];
			for (int i = 0; i < len; i++)
				ret[i] = c[i].Im;
			return ret;
		}

		/// <summary>
		/// Absolute value (or magnitude or module) of a complex number.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <returns>Magnitude of the complex number.</returns>
		public static double CAbs(Complex c)
		{
			return System.Math.Sqrt( c.Re*c.Re + c.Im*c.Im );
		}
		/// <summary>
		/// Absolute value (or magnitude or module) of a complex array.
		/// </summary>
		/// <param name="c">Complex array.</param>
		/// <returns>Array of magnitude.</returns>
		public static double[] CAbs(Complex[] c)
		{
			if (c==null) return null;

			int len = c.Length;
			double[] ret = new double[len];
			for (int i = 0; i < len; i++)
				ret[i] = c[i].Abs;
			return ret;
		}

		/// <summary>
		/// Phase (or argument) of a complex number.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <returns>Phase angle.</returns>
		public static double CArg(Complex c)
		{
			return System.Math.Atan2(c.Im,c.Re);
		}
		/// <summary>
		/// Phase (or argument) of a complex array.
		/// </summary>
		/// <param name="c">Complex array.</param>
		/// <returns>Phase angles array.</returns>
		public static double[] CArg(Complex[] c)
		{
			if (c==null) return null;

			int len = c.Length;
			double[] ret = new double[len];
			for (int i = 0; i < len; i++)
				ret[i] = c[i].Arg;
			return ret;
		}

		/// <summary>
		/// Square root of a complex number.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <returns>Square root of c.</returns>
		public static Complex Sqrt(Complex c)
		{
			Complex ret = new Complex(0,0);
			// Principal root: a = sqrt(2(|c| + Re)) and the result is (a/2, Im/a), so its real
			// part is never negative. Example: 3 + 4i has |c| = 5, a = 4 and root 2 + i.
			double a = System.Math.Sqrt(2*(c.Re + c.Abs ));
			ret.Re = a/2;
			ret.Im = c.Im/a;
			
			// On the non-positive real axis a is 0 and Im/a is NaN, so the alternate form with a =
			// sqrt(2(|c| - Re)) is used. Example: -4 gives a = 4 and root 0 + 2i.
			if ( double.IsNaN(a) || double.IsInfinity(a) || double.IsNaN(ret.Im) || double.IsInfinity(ret.Im))
			{
				a = System.Math.Sqrt(2*(c.Abs - c.Re  ));
				ret.Re = c.Im/a;
				ret.Im = a/2;
				
				// 0 + 0i fails both forms (0/0), as do NaN or infinite inputs; the result is then
				// zero.
				if ( double.IsNaN(a) || double.IsInfinity(a) || double.IsNaN(ret.Re) || double.IsInfinity(ret.Re)) 
				{
					ret.Re = 0;
					ret.Im = 0;
				}
			}
			return ret;
		}

		/// <summary>
		/// Cosine of the real part of the inverse cosine of the number.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <returns>It returns cos(Re(ACos(c))).</returns>
		public static double CosRe(Complex c)
		{
			// For real c in [-1, 1] this gives back c up to rounding, e.g. CosRe(0) = cos(π/2) ≈
			// 6e-17. Real c above 1 gives 1, and below -1 gives -1.
			Complex phase = ACos(c);
			return System.Math.Cos( phase.Re);
		}

		/// <summary>
		/// Natural logarithm of the complex number.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <returns>The natural logarithm of complex c.</returns>
		public static Complex Ln(Complex c)
		{
			// Log(|c|², e)/2 equals ln|c|, and the phase comes from Atan2 in (-π, π]. Example:
			// Ln(-1) = 0 + πi. Zero gives -Infinity + 0i.
			return new Complex( System.Math.Log(c.Re*c.Re + c.Im*c.Im,System.Math.Exp(1))/2, System.Math.Atan2(c.Im,c.Re));
		}

		/// <summary>
		/// Exponential of the complex number.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <returns>The complex exponential of complex c.</returns>
		public static Complex Exp(Complex c)
		{
			// e^Re scales the unit phasor (cos Im, sin Im), so Exp(πi) is -1 up to rounding. Re
			// above about 709 overflows to infinity.
			double ExpRe = System.Math.Exp(c.Re);
			return new Complex(ExpRe * System.Math.Cos(c.Im), ExpRe * System.Math.Sin(c.Im));
		}

		/// <summary>
		/// Inverse cosine of the complex number.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <returns>It returns the inverse cosine of c.</returns>
		public static Complex ACos(Complex c)
		{
			Complex one = new Complex(1,0);
			// This holds -i, matching acos(c) = -i·ln(c + sqrt(c² - 1)). Example: ACos(0) takes
			// sqrt(-1) = i and Ln(i) = πi/2, and -i · πi/2 = π/2.
			Complex i = new Complex(0,-1);
			return new Complex(i*Ln(c + Sqrt(c*c - one)));
		}

		#endregion
	} // end Complex object
} // end Namespace XMath
