using XMath;

namespace DataHandling
{
	/// <summary>
	/// Element-wise operations on arrays, as DVector and CVector use them. Each returns a new array
	/// of the first argument's length and leaves its arguments unchanged.
	/// </summary>
	public static class ArrayOp
	{
		public static double[] Add(double[] a, double[] b)
		{
			double[] r = new double[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = a[i] + b[i];
			return r;
		}

		public static double[] Subt(double[] a, double[] b)
		{
			double[] r = new double[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = a[i] - b[i];
			return r;
		}

		public static double[] Mult(double[] a, double[] b)
		{
			double[] r = new double[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = a[i] * b[i];
			return r;
		}

		public static double[] Div(double[] a, double[] b)
		{
			double[] r = new double[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = a[i] / b[i];
			return r;
		}

		/// <summary>
		/// Dot product: a[0]*b[0] + ... + a[n]*b[n].
		/// </summary>
		public static double ScalProd(double[] a, double[] b)
		{
			double s = 0;
			for (int i = 0; i < a.Length; i++) s += a[i] * b[i];
			return s;
		}

		public static double[] Mult(double[] a, double d)
		{
			double[] r = new double[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = a[i] * d;
			return r;
		}

		/// <summary>
		/// Mirrors each element at m, giving 2m - a[i]; m = 0 negates.
		/// </summary>
		public static double[] Mirror(double[] a, double m)
		{
			double[] r = new double[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = 2 * m - a[i];
			return r;
		}

		/// <summary>
		/// Smallest and largest element. An empty array gives min 1 and max -1, which marks an
		/// empty range for autoscaling.
		/// </summary>
		public static void MinMax(double[] a, out double min, out double max)
		{
			min = 1;
			max = -1;
			if (a.Length < 1) return;
			min = a[0];
			max = a[0];
			for (int i = 1; i < a.Length; i++)
			{
				if (a[i] < min) min = a[i];
				if (a[i] > max) max = a[i];
			}
		}

		public static Complex[] Add(Complex[] a, Complex[] b)
		{
			Complex[] r = new Complex[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = a[i] + b[i];
			return r;
		}

		public static Complex[] Subt(Complex[] a, Complex[] b)
		{
			Complex[] r = new Complex[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = a[i] - b[i];
			return r;
		}

		public static Complex[] Mult(Complex[] a, Complex[] b)
		{
			Complex[] r = new Complex[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = a[i] * b[i];
			return r;
		}

		public static Complex[] Mult(Complex[] a, Complex c)
		{
			Complex[] r = new Complex[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = a[i] * c;
			return r;
		}
	}
}
