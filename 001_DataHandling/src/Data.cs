/*
 * Parses text into numbers and holds small numeric containers. The double parsers trim the input
 * and replace whichever of '.' or ',' is not the current culture's decimal separator with that
 * separator, so both marks are accepted. Failures are reported as false or NaN instead of
 * exceptions. CVector wraps a Complex array and builds its operators on ArrayOp. DMatrix is a
 * resizable two-dimensional double array that prints itself as tab-separated rows for files and
 * the clipboard, and TIndex pairs a row with a column.
 */
using System;
using System.Windows.Forms;
using XMath;

namespace DataHandling
{
	public class NumberIO
	{
		private NumberIO()
		{}
		public static bool StrToNumber(ref string s, out double d, out string msg)
		{
			// returns false if an error occurred, msg contains the error message then
			// d returns zero in this case.
			bool ok=true;
			double d0=0;
			string m0="";
			// Swapping in the culture's mark means "3,5" and "3.5" both parse as three and a half.
			// A thousands separator of the other kind is swapped too, so under a '.' culture
			// "1,234.5" becomes "1.234.5" and fails.
			char dsep=Convert.ToChar(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
			char other=(char)(0);
			// s must not be null, because Trim runs before the try. The caller gets back the
			// trimmed, separator-normalised text through ref.
			s=s.Trim();
			if (dsep == '.')
			{
				other=(char)(',');
			}
			else
			{
				other=(char)('.');
			}
			s=s.Replace(other, dsep);
			try
			{
				d0=Convert.ToDouble(s);
			}
			catch (ArgumentException ex)
			{
				ok=false;
				m0=ex.Message;
			}
			catch (FormatException ex)
			{
				ok=false;
				m0=ex.Message;
			}
			catch (OverflowException ex)
			{
				ok=false;
				m0=ex.Message;
			}
			catch
			{
				// Reached only for exception types not caught above, so a fixed text takes the
				// place of their message.
				ok=false;
				m0="invalid expression";
			}
			finally
			{
				d=d0;
				msg=m0;
			}
			return ok;
		}
		/// <summary>
		/// Same parsing as the overload above without the message; d is 0 whenever false is
		/// returned.
		/// </summary>
		public static bool StrToNumber(ref string s, out double d)
		{
			bool ok=true;
			double d0=0;
			char dsep=Convert.ToChar(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
			char other=(char)(0);
			s=s.Trim();
			if (dsep == '.')
			{
				other=(char)(',');
			}
			else
			{
				other=(char)('.');
			}
			s=s.Replace(other, dsep);
			try
			{
				d0=Convert.ToDouble(s);
			}
			catch
			{
				ok=false;
			}
			finally
			{
				d=d0;
			}
			return ok;
		}
		/// <summary>
		/// Unlike the StrToNumber overloads, s is not changed for the caller. A failed parse yields
		/// Double.NaN, so callers must test with Double.IsNaN, not ==.
		/// </summary>
		public static double StrToDouble(string s)
		{
			char dsep=Convert.ToChar(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
			char other=(char)(0);
			string sl=s.Trim();
			if (dsep == '.')
			{
				other=(char)(',');
			}
			else
			{
				other=(char)('.');
			}
			sl=sl.Replace(other, dsep);
			try
			{
				return Convert.ToDouble(sl);
			}
			catch
			{
				return Double.NaN;
			}
		}
		/// <summary>
		/// Integer parsing does no separator swap, so "3.5" fails with the FormatException message.
		/// Values outside the Int32 range give the OverflowException message.
		/// </summary>
		public static bool StrToNumber(ref string s, out int d, out string msg)
		{
			// returns false if an error occurred, msg contains the error message then
			// d returns zero in this case.
			bool ok=true;
			int d0=0;
			string m0="";
			s=s.Trim();
			try
			{
				d0=Convert.ToInt32(s);
			}
			catch (ArgumentException ex)
			{
				ok=false;
				m0=ex.Message;
			}
			catch (FormatException ex)
			{
				ok=false;
				m0=ex.Message;
			}
			catch (OverflowException ex)
			{
				ok=false;
				m0=ex.Message;
			}
			catch
			{
				ok=false;
				m0="invalid expression";
			}
			finally
			{
				d=d0;
				msg=m0;
			}
			return ok;
		}
		public static bool StrToNumber(ref string s, out int d)
		{
			bool ok=true;
			int d0=0;

			s=s.Trim();
			try
			{
				d0=Convert.ToInt32(s);
			}
			catch 
			{
				ok=false;
			}
			finally
			{
				d=d0;
			}
			return ok;
		}
	}

	/// <summary>
	/// Typed wrapper over the inherited List, so callers add and read DVector items without
	/// casting; Count, Clear and RemoveAt come from CollectionBase.
	/// </summary>
	public class DVectorCollection: System.Collections.CollectionBase
	{
		public void Insert(int i, DVector d)
		{
			this.List.Insert(i, d);
		}

		public int Add(DVector d)
		{
			return this.List.Add(d);
		}

		public int IndexOf(DVector d)
		{
			return this.List.IndexOf(d);
		}
		public bool Contains(DVector d)
		{
			return this.List.Contains(d);
		}
		public void Remove(DVector d)
		{
			this.List.Remove(d);
		}
		public DVector this[int i]
		{
			get
			{
				return (DVector)this.List[i];
			}
			set
			{
				this.List[i] = value;
			}
		}
	}

	public class CVector
	{
		public Complex[] Data;
		public Complex this[int i] { get { return Data[i]; } set { Data[i] = value; } }
		public CVector()
		{
			Data=new Complex[0];
		}
		/// <summary>
		/// Fills each slot with a zero Complex, so the vector holds no null entries.
		/// </summary>
		public CVector(int i)
		{
			Data=new Complex[i];
			for (int k=0; k<i; k++) Data[k]=new Complex(0,0);
		}
		/// <summary>
		/// Keeps the given array itself, so later changes through either reference are seen by
		/// both.
		/// </summary>
		public CVector(Complex[] v)
		{
			Data = v;
		}
		public CVector(double[] v)
		{
			Data = new Complex[v.Length];
			for (int i = 0; i < v.Length; i++) Data[i] = new Complex(v[i]);
		}
		/// <summary>
		/// The length is the shorter of the two arrays; lengths 4 and 3 give 3 elements, and the
		/// extra entry is dropped.
		/// </summary>
		public CVector(double[] vr, double[] vi)
		{
			int l = vr.Length;
			if (vi.Length < l) l = vi.Length;
			Data = new Complex[l];
			for (int i = 0; i < l; i++) Data[i] = new Complex(vr[i], vi[i]);
		}
		public static DVector Abs(CVector v)
		{
			DVector res=new DVector(v.Data.Length);
			for (int i=0; i<v.Data.Length; i++) 
				res[i]=v[i].Abs;
			return res;
		}
		public static CVector operator+(CVector v1, CVector v2)
		{
			// The zero-filled array made by the constructor is replaced at once by the array
			// ArrayOp returns.
			CVector v=new CVector(v1.Data.Length);
			v.Data=ArrayOp.Add(v1.Data,v2.Data);
			return v;
		}

		public static CVector operator-(CVector v1, CVector v2)
		{
			CVector v=new CVector(v1.Data.Length);
			v.Data=ArrayOp.Subt(v1.Data,v2.Data);
			return v;
		}

		/// <summary>
		/// The real factor is turned into a Complex before ArrayOp.Mult scales each element.
		/// </summary>
		public static CVector operator*(double d,CVector v)
		{
			CVector res=new CVector(v.Data.Length);
			res.Data=ArrayOp.Mult(v.Data,(Complex)d);
			return res;
		}
		public static CVector operator&(CVector v1,CVector v2)
		{
			CVector res=new CVector(v1.Data.Length);
			res.Data=ArrayOp.Mult(v1.Data,v2.Data);
			return res;
		}

		public static CVector operator-(CVector v)
		{
			CVector res=new CVector(v.Data.Length);
			res.Data=ArrayOp.Mult(v.Data,(Complex)(-1.0));
			return res;
		}
		/// <summary>
		/// Lets a DVector be used wherever a CVector is expected, built from the DVector's Data
		/// through the matching constructor.
		/// </summary>
		public static implicit operator CVector(DVector v)
		{
			return new CVector(v.Data);
		}
	}

	public class DMatrix
	{
		#region fields and properties
		/// <summary>
		/// p_v and the counts p_cntr and p_cntc must stay in step; only the constructor and Resize
		/// change them.
		/// </summary>
		private double[,] p_v;
		private int p_cntr, p_cntc;
		/// <summary>
		/// Setting Rows or Cols resizes the matrix through Resize.
		/// </summary>
		public int Rows{get{return p_cntr;}set{this.Resize(value,p_cntc);}}
		public int Cols{get{return p_cntc;}set{this.Resize(p_cntr,value);}}
		#endregion
		#region constructor
		/// <summary>
		/// If the array cannot be made, for example with a negative size, the matrix falls back to
		/// 0 by 0 instead of throwing.
		/// </summary>
		public DMatrix(int i, int k)
		{
				this.p_cntr=i;
				this.p_cntc=k;
				try
				{
					p_v=new double[p_cntr,p_cntc];
				}
				catch
				{
					p_cntr=0;
					p_cntc=0;
					p_v=new double[p_cntr,p_cntc];
				}
			}
		#endregion
		
		#region resizing
		/// <summary>
		/// New size i by k; the values that fit keep their places, new elements are 0.
		/// </summary>
		public void Resize(int i, int k)
		{
			// Copies only the overlap: resizing 3x3 to 2x4 keeps the top-left 2x3 block and leaves
			// the fourth column 0. Negative sizes throw here.
			double[,] v=new double[i,k];
			for (int r=0; r<Math.Min(i,p_cntr); r++)
				for (int c=0; c<Math.Min(k,p_cntc); c++)
					v[r,c]=p_v[r,c];
			p_v=v;
			p_cntr=i;
			p_cntc=k;
		}
		#endregion
		
		#region access methods by indices
		public double this[int i, int j]
		{
			get {return p_v[i,j];}
			set {p_v[i,j]=value;}
		}
		#endregion 
		#region printing and txt export
		public override string ToString()
		{
			// The last row and the last column are written outside the loops, so no tab ends a
			// line and no line break follows the last row. A 2 by 3 matrix gives two lines with
			// two tabs each. A matrix without rows or columns gives an empty text.
			int l=p_cntr-1;
			int m=p_cntc-1;
			if (l<0 || m<0)
				return "";
			// The capacity is only a starting estimate from the upper bounds; the builder grows as
			// needed.
			System.Text.StringBuilder mybu=new System.Text.StringBuilder
				(p_v.GetUpperBound(0)*p_v.GetUpperBound(1)*8);
			for (int i=0; i<l; i++)	{
				for (int j=0; j<m; j++)
					mybu.Append(p_v[i,j].ToString()+"\t");
				mybu.Append(p_v[i,m].ToString()+"\r\n");
			}
			for (int j=0; j<m; j++)
				mybu.Append(p_v[l,j].ToString()+"\t");
			mybu.Append(p_v[l,m].ToString());
			return mybu.ToString();
		}
		public void SaveToStream(System.IO.StreamWriter sw, string Header)
		{
			sw.WriteLine(Header);
			sw.WriteLine(this.ToString());
		}
		/// <summary>
		/// Returns true whenever it returns, because a write failure comes out as an exception from
		/// StreamWriter. FileName is not changed.
		/// </summary>
		public bool SaveToTXT(ref string FileName, string Header)
		{
			using (System.IO.StreamWriter sw=new System.IO.StreamWriter(FileName))
				this.SaveToStream(sw,Header);
			return true;
		}
		public void CopyToClipboard(string Header)
		{
			// Header is joined with no separator, unlike SaveToStream, which writes it on its own
			// line. SetDataObject needs an STA thread.
			string s=Header+this.ToString();
			System.Windows.Forms.Clipboard.SetDataObject(s);
		}

		#endregion
		#region function mapping
		/// <summary>
		/// Op replaces each value in place, row by row.
		/// </summary>
		public void Map(DUnaryOp Op)
		{
			for (int i=0; i<p_cntr; i++)
				for (int j=0; j<p_cntc; j++)
					this[i,j]=Op(this[i,j]);
		}
		#endregion
	}

	/// <summary>
	/// Being a struct, each copy is independent, so Set on a copy leaves the original unchanged.
	/// </summary>
	public struct TIndex
	{
		public int r;
		public int c;
		public TIndex(int ar, int ac)
		{
			r=ar;
			c=ac;
		}
		public void Set(int ar, int ac)
		{
			r=ar;
			c=ac;
		}
	}
}
