/*
 * Unit tests for the XMath and DataHandling routines: real and complex vector arithmetic, complex
 * functions, fast sine and cosine, 3D vectors, scale and statistic conversions, number parsing,
 * matrix resizing and export, smoothing windows and ramps. Each fact builds small inputs, calls
 * the library and compares the result with values worked out by hand. Most comparisons use xUnit's
 * precision overload, to 12 decimal places. The facts share no state, and the matrix fact deletes
 * the temporary file it writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataHandling;
using XMath;
using Xunit;

namespace vibSIM.Tests
{
    /// <summary>
    /// The jobs of XMath and DataHandling, through their own code.
    /// </summary>
    public class LibraryTests
    {
        [Fact]
        public void VectorOperatorsWorkElementWise()
        {
            DVector a = new double[] { 1, 2, 3 };
            DVector b = new double[] { 4, 5, 6 };
            Assert.Equal(new double[] { 5, 7, 9 }, (double[])(a + b));
            Assert.Equal(new double[] { -3, -3, -3 }, (double[])(a - b));
            // & multiplies element by element (1·4, 2·5, 3·6), % divides b by a element by element
            // (4/1, 5/2, 6/3), and a * b is the scalar product 4 + 10 + 18 = 32.
            Assert.Equal(new double[] { 4, 10, 18 }, (double[])(a & b));
            Assert.Equal(new double[] { 4, 2.5, 2 }, (double[])(b % a));
            Assert.Equal(32, a * b);
            Assert.Equal(new double[] { 2, 4, 6 }, (double[])(2 * a));
            Assert.Equal(new double[] { -1, -2, -3 }, (double[])(-a));
            // After 2 * a and -a, a.Data still holds 1, 2, 3, so these operators leave their
            // operand unchanged.
            Assert.Equal(new double[] { 1, 2, 3 }, a.Data);

            // The first array gives the real parts and the second the imaginary parts, so d's
            // imaginary parts are zero: c + d gives 1+i and 2+3 = 5, and c & d gives (1+i)·0 = 0
            // and 2·3 = 6.
            CVector c = new CVector(new double[] { 1, 2 }, new double[] { 1, 0 });
            CVector d = new CVector(new double[] { 0, 3 });
            Assert.Equal(new[] { new Complex(1, 1), new Complex(5, 0) }, (c + d).Data);
            Assert.Equal(new[] { new Complex(0, 0), new Complex(6, 0) }, (c & d).Data);
            Assert.Equal(new[] { new Complex(-1, -1), new Complex(-2, 0) }, (-c).Data);
        }

        [Fact]
        public void ComplexFormatsThroughItsFormatter()
        {
            Complex c = new Complex(1.5, -2);
            // c also serves as the IFormatProvider. The expected text is built with the same
            // formats through c.ToString and double.ToString, so {0:F2} must format c, and {1:F1}
            // the double, exactly as those calls do.
            Assert.Equal(c.ToString("F2") + " " + 3.25.ToString("F1"), string.Format(c, "{0:F2} {1:F1}", c, 3.25));
        }

        /// <summary>
        /// Complex values here come out of floating-point arithmetic, so the real and imaginary
        /// parts are compared separately to 12 decimal places.
        /// </summary>
        private static void Near(Complex Expected, Complex Actual)
        {
            Assert.Equal(Expected.Re, Actual.Re, 12);
            Assert.Equal(Expected.Im, Actual.Im, 12);
        }

        [Fact]
        public void ComplexFunctionsGiveTheirPrincipalValues()
        {
            // Worked values: (2+i)² = 4+4i−1 = 3+4i; √−4 is taken on the positive imaginary axis
            // as 2i; e^(iπ) = −1; ln(−1) = iπ; acos 0 = π/2; (1+2i)/(3+4i) = (1+2i)(3−4i)/25 =
            // (11+2i)/25 = 0.44+0.08i.
            Near(new Complex(2, 1), Complex.Sqrt(new Complex(3, 4)));
            Near(new Complex(0, 2), Complex.Sqrt(-4));
            Near(new Complex(0, 0), Complex.Sqrt(0));
            Near(new Complex(-1, 0), Complex.Exp(new Complex(0, Math.PI)));
            Near(new Complex(0, Math.PI), Complex.Ln(-1));
            Near(new Complex(Math.PI / 2, 0), Complex.ACos(0));
            Near(new Complex(0.44, 0.08), new Complex(1, 2) / new Complex(3, 4));
            Assert.Equal(5, new Complex(3, 4).Abs);
            Assert.True(new Complex(1, 2).Conj == new Complex(1, -2));
            // Two equal values must hash alike for the set to keep only one. != against a null
            // Complex yields true without throwing. CArray gives null when the real and imaginary
            // arrays differ in length.
            Assert.Single(new HashSet<Complex> { new Complex(1, 2), new Complex(1, 2) });
            Assert.True((Complex)null != new Complex());
            Assert.Null(Complex.CArray(new double[2], new double[3]));
        }

        [Fact]
        public void FastSineAndCosineMatchTheLibrary()
        {
            // About 55 points from −10 to 10, in steps of 0.37, cover several periods of both
            // signs. The overload with 1e-9 and XFunc.Cos with 12 are checked only to 7 and 6
            // decimals.
            for (double x = -10; x <= 10; x += 0.37)
            {
                double s, c;
                XFunc.SinCos(x, out s, out c);
                Assert.Equal(Math.Sin(x), s, 12);
                Assert.Equal(Math.Cos(x), c, 12);
                XFunc.SinCos(x, 1e-9, out s, out c);
                Assert.Equal(Math.Sin(x), s, 7);
                Assert.Equal(Math.Cos(x), XFunc.Cos(x, 12), 6);
                Assert.Equal(Math.Sin(x), XFunc.Sin(x), 12);
            }
        }

        [Fact]
        public void VectorsAndPointsIn3D()
        {
            V3 a = new V3(1, 0, 0), b = new V3(0, 1, 0);
            Assert.True(V3.CrossProd(a, b) == new V3(0, 0, 1));
            // a * (1,1,0) gives √0.5 = 1/√2, the cosine of the 45° angle between the two vectors,
            // and not the plain scalar product 1.
            Assert.Equal(Math.Sqrt(0.5), a * new V3(1, 1, 0), 12);
            // With a second argument, V3.Abs returns the vector scaled to length 1: (3,0,4)/5 has
            // z = 0.8, and the one-argument V3.Abs of it is 1. For the zero vector it throws
            // ArgumentNullException.
            V3 n = V3.Abs(new V3(3, 0, 4), 0);
            Assert.Equal(0.8, n.z, 12);
            Assert.Equal(1, V3.Abs(n), 12);
            Assert.Throws<ArgumentNullException>(() => V3.Abs(new V3(), 0));
            Assert.True(a + b - b == a && a != b);
            V3Collection C = new V3Collection { a };
            Assert.Equal(0, C.IndexOf(new V3(1, 0, 0)));
            Assert.True(new Point3D(a) == new Point3D(1, 0, 0));
            Assert.Null(new Point3D().RefCS);
        }

        [Fact]
        public void ScaleAndStatisticConvert()
        {
            Assert.Equal(20, Scale.LinTodB(100), 12);
            Assert.Equal(100, Scale.dBToLin(20), 12);
            Assert.Equal(180, Scale.RadToDeg(Math.PI), 12);
            Assert.Equal(150, Scale.LinScale(5, 0, 10, 100, 200), 12);
            Assert.Equal(1.5, Scale.LinInterpolation(1, 1, 1, 2, 7));
            Assert.Equal(3, Scale.LinInterpolationRez(0, 2, 0, 4, 6), 12);
            Assert.Equal(2, Statistic.Normalize(5, 1, 4), 12);
            // The value is 1 at 0 and about 0.05 at −1.96, the two-sided tail of the standard
            // normal distribution beyond ±1.96. NaN gives exactly 0.
            Assert.Equal(1, Statistic.NormalSymmLikelihood(0), 6);
            Assert.Equal(0.05, Statistic.NormalSymmLikelihood(-1.96), 4);
            Assert.Equal(0, Statistic.NormalSymmLikelihood(double.NaN));
        }

        [Fact]
        public void NumbersAreReadWithPointOrComma()
        {
            // StrToNumber takes the string by ref and accepts surrounding blanks and a comma as
            // the decimal separator. On failure it returns false with a non-empty message, while
            // StrToDouble returns NaN.
            string s = " 1,5 ";
            double d;
            string msg;
            Assert.True(NumberIO.StrToNumber(ref s, out d, out msg));
            Assert.Equal(1.5, d);
            Assert.Equal(1.5, NumberIO.StrToDouble("1.5"));
            Assert.True(double.IsNaN(NumberIO.StrToDouble("x")));
            s = "x";
            Assert.False(NumberIO.StrToNumber(ref s, out d, out msg));
            Assert.NotEqual("", msg);
            int i;
            s = "3.0";
            Assert.False(NumberIO.StrToNumber(ref s, out i));
            s = " 42";
            Assert.True(NumberIO.StrToNumber(ref s, out i, out msg));
            Assert.Equal(42, i);
        }

        [Fact]
        public void MatrixHoldsMapsResizesAndExportsValues()
        {
            DMatrix M = new DMatrix(2, 3);
            M[0, 1] = 1;
            M[1, 2] = 2;
            M.Map(v => v * 10);
            Assert.Equal("0\t10\t0\r\n0\t0\t20", M.ToString());
            // Growing to 5 rows keeps the old values and fills the new rows with 0. Shrinking to 2
            // columns drops column 2, so reading M[1, 2] throws.
            M.Rows = 5;
            Assert.Equal(5, M.Rows);
            Assert.Equal(20, M[1, 2]);
            Assert.Equal(0, M[4, 2]);
            M.Cols = 2;
            Assert.Equal(10, M[0, 1]);
            Assert.Throws<IndexOutOfRangeException>(() => M[1, 2]);
            string fn = Path.GetTempFileName();
            M.SaveToTXT(ref fn, "M");
            Assert.StartsWith("M" + Environment.NewLine + "0\t10\r", File.ReadAllText(fn));
            File.Delete(fn);
            Assert.Equal(0, new DMatrix(-1, 2).Rows);
        }

        [Fact]
        public void SmoothingAveragesWithTheChosenWindow()
        {
            double[] step = { 0, 0, 0, 0, 0, 1, 1, 1, 1, 1 };
            double[] s = TSmoothData.Smooth(step, TWindow.WindowType.Constant, 5, 0);
            Assert.Equal(new[] { 0, 0, 0, 0, 1 / 3.0, 2 / 3.0, 1, 1, 1, 1 }, s);
            double[] x = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            SmoothSettings S = new SmoothSettings(TWindow.WindowType.Linear, 4, 0);
            // Linear window of width 4 on x spaced by 1: the weights are 0.5, 1, 0.5 over the
            // neighbours. Index 4 gives (0·0.5 + 0·1 + 1·0.5)/2 = 0.25, and index 5 gives (0·0.5 +
            // 1·1 + 1·0.5)/2 = 0.75.
            Assert.Equal(new[] { 0, 0, 0, 0, 0.25, 0.75, 1, 1, 1, 1 }, TSmoothData.Smooth(x, step, S));
            // Assert.Throws matches the exact type, so x and data arrays of different lengths must
            // raise a plain Exception.
            Assert.Throws<Exception>(() => TSmoothData.Smooth(x, new double[3], S));
            // Width 10 spans ten samples, as for x spaced by 1: the third neighbour weighs 0.4.
            double[] impulse = { 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0 };
            Assert.Equal(0.4 / 4.2, TSmoothData.Smooth(impulse, TWindow.WindowType.Linear, 10, 0)[8], 12);

            int changes = 0;
            // Four assignments raise only three events, because setting width to the 4 it already
            // holds is not a change.
            S.Changed += (sender, e) => changes++;
            S.width = 4;
            S.width = 6;
            S.WindowType = TWindow.WindowType.Hanning;
            S.rtw = 0.5;
            Assert.Equal(3, changes);

            Assert.Equal(TWindow.WindowType.Bernstein2, TWindow.GetWindowType("Bernstein2"));
            Assert.Throws<Exception>(() => TWindow.WinFunc(TWindow.GetWindowType("unknown")));
            foreach (TWindow.WindowType wt in new[] { TWindow.WindowType.Hanning, TWindow.WindowType.Bernstein0, TWindow.WindowType.Bernstein1,
                TWindow.WindowType.Bernstein2, TWindow.WindowType.Bernstein3, TWindow.WindowType.Bernstein4, TWindow.WindowType.Exp })
            {
                TWindow.WindowFunction f = TWindow.WinFunc(wt);
                // Each of these windows peaks at 1 in the middle, rises from 0.1 to 0.3 and is
                // symmetric about 0.5.
                Assert.Equal(1, f(0.5, 0), 12);
                Assert.True(f(0.1, 0) < f(0.3, 0));
                Assert.Equal(f(0.2, 0), f(0.8, 0), 12);
            }
            Assert.Equal(1, TWindow.WinFunc(TWindow.WindowType.Bernstein3)(0.2, 0.8));
            Assert.Equal(0.5, TWindow.WinFunc(TWindow.WindowType.Linear)(0.125, 0.5), 12);
        }

        [Fact]
        public void RampsRunFromZeroToOne()
        {
            foreach (Func<double, double> r in new Func<double, double>[] { TRamp.Ramp0, TRamp.Ramp1, TRamp.Ramp2, TRamp.Ramp3, TRamp.Ramp4 })
            {
                Assert.Equal(0, r(0), 12);
                Assert.Equal(0.5, r(0.5), 12);
                Assert.Equal(1, r(1), 12);
            }
            Assert.Equal(3, TRamp.Ramp_1100_0000(2, 4, 3, 1, 2), 12);
            Assert.Equal(0, TRamp.Ramp_1100_0000(2, 4, 3, 1, 4), 12);
            Assert.Equal(1, (TRamp.Ramp_1100_0000(2, 4, 3, 1, 2 + 1e-6) - 3) / 1e-6, 4);
        }
    }
}
