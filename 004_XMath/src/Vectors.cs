using System.Collections;
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace XMath
{
	/// <summary>
	/// Three-component vector held in an array of three doubles. The constructors and Set copy
	/// values, so later changes to a source vector do not affect this one.
	/// </summary>
	public class V3
	{
		internal double[] M = new double[3];

		public V3()
		{
			this.M[0] = 0;
			this.M[1] = 0;
			this.M[2] = 0;
		}

		/// <summary>
		/// Constructor of the object. 
		/// </summary>
		/// <param name="Ax">First coordinate</param>
		/// <param name="Ay">Second coordinate</param>
		/// <param name="Az">Third coordinate</param>
		public V3(double Ax, double Ay, double Az) 
		{
			this.M[0] = Ax;
			this.M[1] = Ay;
			this.M[2] = Az;
		}

		/// <summary>
		/// Constructor of the object. 
		/// </summary>
		/// <param name="t">a V3 object. The coordinates are the same of this object</param>
		public V3(V3 t)
		{
			this.M[0] = t.M[0];
			this.M[1] = t.M[1];
			this.M[2] = t.M[2];
		}

		/// <summary>
		/// Indexer of the vectors. This shortcut can be used instead the objects V3.x,V3.y,V3.z
		/// and elements of the matrix V3[i]
		/// </summary>
		public double this[int i]
		{ 
			// Only indices 0, 1 and 2 are valid; any other index throws IndexOutOfRangeException
			// from the array.
			set{this.M[i]=value;}
			get{return this.M[i];}
		}

		/// <summary>
		/// First coordinate of the vector. To specify a new value <code>x = newvalue.</code>
		/// To return the value <code>double i = x;</code>
		/// </summary>
		public double x
		{
			get{return this.M[0];}
			set{this.M[0] = value;}
		}
		/// <summary>
		/// Second coordinate of the vector. To specify a new value <code>y = newvalue.</code>
		/// To return the value <code>double i = y;</code>
		/// </summary>
		public double y
		{
			get{return this.M[1];}
			set{this.M[1] = value;}
		}
		/// <summary>
		/// Third coordinate of the vector. To specify a new value <code>z = newvalue.</code>
		/// To return the value <code>double i = z;</code>
		/// </summary>
		public double z
		{
			get{return this.M[2];}
			set{this.M[2] = value;}
		}

		/// <summary>
		/// Method that allows to reset the coordinates of the vector. The method is fast.
		/// The eventual previous reference coordinates system is not changed.
		/// </summary>
		/// <param name="Ax">First coordinate</param>
		/// <param name="Ay">Second coordinate</param>
		/// <param name="Az">Third coordinate</param>
		public void Set(double Ax, double Ay, double Az)
		{
			this.M[0] = Ax;
			this.M[1] = Ay;
			this.M[2] = Az;
		}

		/// <summary>
		/// Method that allows to reset the components of the vector. The method is fast.
		/// The eventual previous reference coordinates system is not changed.
		/// </summary>
		/// <param name="t">A vector 3D object. Its coordinates will become the same of the vector.</param>
		public void Set(V3 t)
		{
			this.M[0] = t.M[0];
			this.M[1] = t.M[1];
			this.M[2] = t.M[2];
		}


		/// <summary>
		/// It is the method that does the comparison of this vector and the Object o.
		/// </summary>
		/// <param name="o">A generic object that is compared with this vector</param>
		/// <returns>It returns a boolean. True if the o is a valid vector and the coordinates are
		/// the same. False otherwise.</returns>
		public override bool Equals(System.Object o)
		{
			// A null argument or any non-V3 object gives false here, before the == operator below
			// would dereference it.
			if (!typeof(V3).IsInstanceOfType(o))
				return false;

			return this == (V3) o;
		}

		/// <summary>
		/// It returns a hash code of the coordinates, so equal vectors have equal hash codes.
		/// </summary>
		/// <returns>A hash code</returns>
		public override int GetHashCode()
		{
			return M[0].GetHashCode() ^ M[1].GetHashCode() ^ M[2].GetHashCode();
		}

		/// <summary>
		/// This is the operator == between vectors.
		/// </summary>
		/// <param name="A">A vector</param>
		/// <param name="B">A vector. This functions checks the vector B with the vector A.</param>
		/// <returns>true if they are equal, false if they are different</returns>
		public static bool operator == (V3 A, V3 B)
		{
			// Exact floating-point comparison with no tolerance, so a NaN component makes a vector
			// unequal to itself. A null operand throws NullReferenceException.
			return (A.M[0]==B.M[0] && A.M[1]==B.M[1] && A.M[2]==B.M[2]);
		} // end ==

		/// <summary>
		/// This is the operator != between vectors.
		/// </summary>
		/// <param name="A">A vector</param>
		/// <param name="B">A vector. This functions checks the vector B with the vector A.</param>
		/// <returns>true if they are different, false if they are equal</returns>
		public static bool operator != (V3 A, V3 B)
		{
			// Same test as == negated: true when any one component differs.
			return !(A.M[0]==B.M[0] && A.M[1]==B.M[1]) || !(A.M[2]==B.M[2]);
		} // end !=

		/// <summary>
		/// This is the method to add two vectors. It works on one dimension vectors.
		/// </summary>
		/// <param name="A">The first vector</param>
		/// <param name="B">The second vector</param>
		/// <returns>It returns the sum of the vectors as a vector. </returns>
		public static V3 operator +(V3 A, V3 B)
		{
			return new V3(A.M[0]+B.M[0], A.M[1]+B.M[1], A.M[2]+B.M[2]);
		} // end +

		/// <summary>
		/// This is the method to compute the difference between two vectors. It works on one dimension vectors.
		/// </summary>
		/// <param name="A">The first vector</param>
		/// <param name="B">The second vector</param>
		/// <returns>It returns the difference of the vectors as a vector. </returns>
		public static V3 operator -(V3 A, V3 B)
		{
			return new V3(A.M[0]-B.M[0], A.M[1]-B.M[1], A.M[2]-B.M[2]);
		} // end -

		/// <summary>
		/// Unary method that gives opposite vector.
		/// </summary>
		/// <param name="V">A vector</param>
		/// <returns>Opposite vector</returns>
		public static V3 operator -(V3 V)
		{
			return new V3(-V.M[0], -V.M[1], -V.M[2]);
		}

		
		/// <summary>
		/// AND method for component wise vector product. 
		/// </summary>
		/// <param name="A">The first vector</param>
		/// <param name="B">The second vector</param>
		/// <returns>It returns a V3.</returns>
		public static V3 operator &(V3 A, V3 B)
		{
			// Component-wise product, e.g. (1,2,3) & (4,5,6) = (4,10,18).
			return new V3(A.M[0]*B.M[0], A.M[1]*B.M[1], A.M[2]*B.M[2]);
		}

		/// <summary>
		/// This method does the product between row vector and column vector, divided by the
		/// magnitudes of both vectors.
		/// </summary>
		/// <param name="A">The first vector (row)</param>
		/// <param name="B">The second vector (row). It will be transposed.</param>
		/// <returns>It returns the normalized scalar product (cosine of the angle between the vectors)</returns>
		public static double operator *(V3 A, V3 B)
		{
			// This is the cosine of the angle, not the plain dot product: (1,0,0) * (1,1,0) =
			// 1/1/1.414 ≈ 0.707. If either vector has zero length the result is NaN.
			return (A.M[0]*B.M[0]+A.M[1]*B.M[1]+A.M[2]*B.M[2])/V3.Abs(A)/V3.Abs(B);
		}


		/// <summary>
		/// This is the method to scale a vector.
		/// </summary>
		/// <param name="V">The vector to be scaled</param>
		/// <param name="d">The value to scale the vector V.</param>
		/// <returns>It returns the scaled version of the vector.</returns>
		public static V3 operator *(V3 V,double d)
		{
			return new V3(d*V.M[0], d*V.M[1], d*V.M[2]);
		} // end *d
		/// <summary>
		/// This is the method that scales a vector.
		/// </summary>
		/// <param name="d">The value</param>
		/// <param name="V">The vector to be scaled</param>
		/// <returns>It returns the scaled version of the vector.</returns>
		public static V3 operator *(double d,V3 V) 
		{
			return new V3(d*V.M[0], d*V.M[1], d*V.M[2]);
		} // end d*

		/// <summary>
		/// This method does the cross product between two vectors.
		/// </summary>
		/// <param name="A">The first vector</param>
		/// <param name="B">The second vector</param>
		/// <returns>It returns A x B in this order. A V3 is returned as the result of the operation.</returns>
		public static V3 CrossProd(V3 A,V3 B)
		{
			// Order matters: CrossProd(B, A) is the negation of CrossProd(A, B). Example: (1,0,0)
			// x (0,1,0) = (0,0,1).
			return new V3(A.M[1]*B.M[2]-A.M[2]*B.M[1] ,
				A.M[2]*B.M[0]-A.M[0]*B.M[2] ,
				A.M[0]*B.M[1]-A.M[1]*B.M[0]);
		} // end CrossProd


		/// <summary>
		/// This method computes the abs (output of double) of a V3 object.
		/// </summary>
		/// <param name="V">A V3 object. This V3 is not normalized.</param>
		/// <returns>A double corresponding to the abs of a V3 object.</returns>
		public static double Abs(V3 V)
		{
			return System.Math.Sqrt(V.M[0]*V.M[0] + V.M[1]*V.M[1] + V.M[2]*V.M[2]);
		}
		/// <summary>
		/// This method normalizes a V3 object.
		/// </summary>
		/// <param name="V">A V3 object. This V3 will be normalized.</param>
		/// <param name="b">Not used; it only selects this overload.</param>
		/// <returns>A V3 corresponding to the normalized version of the vector in input.</returns>
		public static V3 Abs(V3 V, double b)
		{
			// Example: (3,0,4) has length 5, so e = 0.2 and the result is (0.6,0,0.8). A zero
			// length makes e infinite and NaN components make it NaN, and both throw below. A
			// length that overflows to infinity gives e = 0, which passes and yields a zero
			// vector.
			double e = 1/V3.Abs(V);

			if (double.IsNaN(e) || double.IsInfinity(e))
				throw new System.ArgumentNullException("unable to scale a zero vector");
			else
				return new V3(e*V.M[0], e*V.M[1], e*V.M[2]);
		}
		
	} // end V3 object

	/// <summary>
	/// Typed wrapper over CollectionBase. IndexOf, Contains and Remove match through V3.Equals, so
	/// a different instance with the same coordinates is found. Remove drops only the first match.
	/// </summary>
	public class V3Collection : System.Collections.CollectionBase 
	{
		public void Insert (int i, V3 d)
		{List.Insert(i,d);}

		public int Add (V3 d)
		{ return List.Add (d);}

		public int IndexOf (V3 d)
		{return List.IndexOf(d);}

		public bool Contains (V3 d)
		{return List.Contains(d);}
		
		public void Remove (V3 d)
		{List.Remove(d);} 

		public V3 this [int i]
		{get{return (V3)List[i];} set{List[i] = value;}}

	} // end V3Collection


	/// <summary>
	/// This is the class of a point in 3D space.
	/// </summary>
	public class Point3D
	{
		public double x
		{
			get{return this.t[0];}
			set{this.t[0]=value;}
		}
		public double y
		{
			get{return this.t[1];}
			set{this.t[1]=value;}
		}
		public double z
		{
			get{return this.t[2];}
			set{this.t[2]=value;}
		}

		public CoordSys RefCS
		{
			get{return p_RefCS;}
		}

		/// <summary>
		/// The point keeps its own V3, and the constructors copy coordinates into it, so later
		/// changes to the argument do not move the point.
		/// </summary>
		internal V3 t = new V3();   // raw array of doubles
		/// <summary>
		/// Starts as null, so RefCS returns null unless this field is assigned.
		/// </summary>
		internal CoordSys p_RefCS = null;

		public Point3D()
		{}

		public Point3D(V3 At)
		{
			this.t.Set(At);
		}

		public Point3D(double Ax, double Ay, double Az)
		{
			this.t.Set(Ax, Ay, Az);
		}

		public Point3D(Vector3D v)
		{
			this.t.Set(v.t);
		}

		/// <summary>
		/// It is the method that does the comparison of this point and the Object o.
		/// </summary>
		/// <param name="o">A generic object that is compared with this point</param>
		/// <returns>It returns a boolean. True if the o is a valid point and the coordinates are
		/// the same. False otherwise.</returns>
		public override bool Equals(System.Object o)
		{
			// A null argument or a non-Point3D object gives false without reaching ==.
			if (!typeof(Point3D).IsInstanceOfType(o))
				return false;

			return this == (Point3D) o;
		}

		/// <summary>
		/// It returns the hash code of the coordinates, so equal points have equal hash codes.
		/// </summary>
		/// <returns>A hash code</returns>
		public override int GetHashCode()
		{
			return t.GetHashCode ();
		}

		/// <summary>
		/// This is the operator == between points.
		/// </summary>
		/// <param name="A">A point</param>
		/// <param name="B">A point</param>
		/// <returns>true if they are equal, false if they are different</returns>
		public static bool operator == (Point3D A, Point3D B)
		{
			// Uses the exact component comparison of V3. A null point throws
			// NullReferenceException.
			return (A.t == B.t);
		} // end ==

		/// <summary>
		/// This is the operator != between points.
		/// </summary>
		/// <param name="A">A point</param>
		/// <param name="B">A point</param>
		/// <returns>true if they are different, false if they are equal</returns>
		public static bool operator != (Point3D A, Point3D B)
		{
			return (A.t != B.t);
		} // end !=
	} // end Point3D
	
}
