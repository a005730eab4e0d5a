namespace DataHandling
{
	/// <summary>
	/// DVector is a class that is used to store vectors of doubles. It has all the standard operators for vectors.
	/// </summary>
	public class DVector
	{
		/// <summary>
		/// This line declares a vector, using the double type as elements.
		/// We can then store any set of double-s in a DVector. As an example,
		/// you can create a DVector this way : DVector v = new double[] {1,2,3.14159,6.57983}
		/// This will create a vector of 4 elements. Note that through the implicit
		/// cast @ DVector(double[] v), we can declare a DVector and assign an double[]
		/// to it. It looks awfully similar to arrays...
		/// </summary>
		public double[] Data;

		/// <summary>
		/// This is the indexor for the DVector class.
		/// It allows the user to write v[0] or v[i],
		/// This way, you're not required to access v.Data[i],
		/// but you can simply write : v[0]
		/// </summary>
		public double this[int i]
		{
			get
			{
				// No bounds check beyond the array's own, so an index outside 0..Length-1 throws
				// IndexOutOfRangeException.
				return Data[i];
			}
			set
			{
				Data[i] = value;
			}
		}

		/// <summary>
		/// This is the default constructor of the DVector class.
		/// It doesn't take any arguments and simply initializes the
		/// DVector with 0 elements.
		/// </summary>
		public DVector() 
		{
			// An empty array rather than null, so Length reads as 0 and operators can still run on
			// it.
			Data = new double[0];
		}

		/// <summary>
		/// This constructor initializes the DVector, it expects
		/// as arguments the size of the vector,
		/// thus we can construct a DVector by
		/// writing DVector("YourVector") = new DVector("NumberofElements")
		/// </summary>
		/// <param name="i"> : integer the size of the vector</param>
		public DVector(int i) 
		{
			// Elements start at 0; a negative size throws when the array is created.
			Data = new double[i];
		}

	
		/// <summary>
		/// This is an overload of the constructor.
		/// This constructor acts this way : It takes a double[] v, and creates a vector from it.
		/// The array is used as it is, without being copied.
		/// </summary>
		/// <param name="v">: generic double[] v</param>
		public DVector(double[] v)
		{
			// The caller's array becomes Data itself, so later writes through either reference are
			// seen by both; passing null leaves Data null and every operator then throws on
			// Data.Length.
			Data = v;
		}

		/// <summary>
		/// The operator + between two vectors.
		/// It returns the sum of both vectors, element by element.
		/// The sum of two vectors exists only if their sizes are the same.
		/// </summary>
		/// <param name="v1">: first vector involved in the operator +</param>
		/// <param name="v2">: second vector involved in the operator +</param>
		/// <returns>: returns the result of the addition</returns>
		public static DVector operator+(DVector v1, DVector v2)
		{
			DVector v3 = new DVector(v1.Data.Length);
			// The preallocated array is discarded here; the result array is whatever ArrayOp.Add
			// returns, so its length and behaviour on mismatched sizes follow ArrayOp.
			v3.Data = ArrayOp.Add(v1.Data, v2.Data);
			return v3;
		}
	
		/// <summary>
		/// The operator - between two vectors.
		/// It returns the subtraction of both vectors, element by element.
		/// The subtraction of two vectors exists only if their sizes are the same.
		/// </summary>
		/// <param name="v1">: first vector involved in the operator -</param>
		/// <param name="v2">: second vector involved in the operator -</param>
		/// <returns>: returns the result of the subtraction</returns>
		public static DVector operator-(DVector v1, DVector v2)
		{
			DVector v3 = new DVector(v1.Data.Length);
			v3.Data = ArrayOp.Subt(v1.Data, v2.Data);
			return v3;
		}
	
		/// <summary>
		/// The &amp; operator between two vectors.
		/// It returns the product of both vectors, element by element, so that
		/// v3(i) = v1(i) * v2(i)
		/// </summary>
		/// <param name="v1"> : first vector</param>
		/// <param name="v2"> : second vector</param>
		/// <returns>vector</returns>
		public static DVector operator&(DVector v1, DVector v2)
		{
			DVector v3 = new DVector(v1.Data.Length);
			// Uses & rather than * because * between two vectors already means the dot product.
			v3.Data = ArrayOp.Mult(v1.Data, v2.Data);
			return v3;
		}
		/// <summary>
		/// The operator % between two vectors is defined as follows :
		/// a DVector("v1") % DVector("v2") is a DVector v3, so that
		/// v3(i) = v1(i) / v2(i)
		/// </summary>
		/// <param name="v1">first vector</param>
		/// <param name="v2">second vector</param>
		/// <returns>vector</returns>
		public static DVector operator%(DVector v1, DVector v2)
		{
			DVector v3 = new DVector(v1.Data.Length);
			// Element-wise division; a zero element in v2 gives whatever ArrayOp.Div produces for
			// that element.
			v3.Data = ArrayOp.Div(v1.Data, v2.Data);
			return v3;
		}
		/// <summary>
		/// The operator * between two vectors is defined as follows :
		/// a DVector("v1") * DVector("v2") is a double v3, so that
		/// v3 = v1(0)*v2(0) + ... + v1(n)*v2(n).
		/// The operator returns a scalar in this case.
		/// </summary>
		/// <param name="v1">first vector</param>
		/// <param name="v2">second vector</param>
		/// <returns>double</returns>
		public static double operator*(DVector v1, DVector v2)
		{
			// Returns a plain double, not a vector; how unequal lengths are handled is left to
			// ArrayOp.ScalProd.
			return ArrayOp.ScalProd(v1.Data, v2.Data);
		}

		/// <summary>
		/// This operator allows the user to multiply a scalar by a DVector,
		/// as follows : d*DVector("v") = DVector("vector"),
		/// so that : vector(i) = d*v(i);
		/// </summary>
		/// <param name="d">d : double</param>
		/// <param name="v">DVector("v")</param>
		/// <returns>DVector("vector")</returns>
		public static DVector operator*(double d, DVector v)
		{
			DVector v3 = new DVector(v.Data.Length);
			// Both scalar operators share this body, so d*v and v*d give the same result; for
			// example 2 * {1, 3} gives {2, 6}.
			v3.Data = ArrayOp.Mult(v.Data, d);
			return v3;
		}

		/// <summary>
		/// This operator allows the user to multiply a scalar by a DVector,
		/// as follows : DVector("v")*d = DVector("vector"),
		/// so that : vector(i) = d*v(i);
		/// It is the same operator as defined above, but
		/// we need in some cases to write v*d, and
		/// in some other cases, we need to write d*v.
		/// </summary>
		/// <param name="v">DVector("v")</param>
		/// <param name="d">d : double</param>
		/// <returns>DVector("vector")</returns>
		public static DVector operator*(DVector v, double d)
		{
			DVector v3 = new DVector(v.Data.Length);
			v3.Data = ArrayOp.Mult(v.Data, d);
			return v3;
		}
		
		/// <summary>
		/// This operator takes a DVector v, and returns -DVector v.
		/// </summary>
		/// <param name="v">v : a DVector</param>
		/// <returns>returns -v</returns>
		public static DVector operator-(DVector v)
		{
			DVector v3 = new DVector(v.Data.Length);
			// Negation is delegated to ArrayOp.Mirror with 0 as the second argument; each
			// element's result depends on how Mirror uses that value.
			v3.Data = ArrayOp.Mirror(v.Data, 0d);
			return v3;
		}
		
		/// <summary>
		/// This cast allows the user to write the following code
		/// DVector v = new double[] {1,2,3...}
		/// </summary>
		/// <param name="v">double[]</param>
		/// <returns></returns>
		public static implicit operator DVector(double[] v)
		{ 
			// Like the constructor, this wraps the given array without copying, so assigning an
			// array to a DVector aliases it.
			return new DVector(v);
		}
		/// <summary>
		/// This cast defines how to treat implicitly a DVector to a double[]
		/// To this extend, the user can write :
		/// DVector myDVector = new double[] {2.3, 5.67, 98.0} and
		/// double[] values = myDVector
		/// </summary>
		/// <param name="v">DVector("v")</param>
		/// <returns>double[]</returns>
		public static implicit operator double[](DVector v)
		{
			// The same array is returned, not a copy, so writes to it change this vector, and a
			// vector built with the parameterless constructor yields an empty array.
			return v.Data;
		}


	}
}
