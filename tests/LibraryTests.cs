using DataHandling;
using XMath;
using Xunit;

namespace vibSIM.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void VectorOperatorsWorkElementWise()
        {
            DVector a = new double[] { 1, 2, 3 };
            DVector b = new double[] { 4, 5, 6 };
            Assert.Equal(new double[] { 5, 7, 9 }, (double[])(a + b));
            Assert.Equal(new double[] { -3, -3, -3 }, (double[])(a - b));
            Assert.Equal(new double[] { 4, 10, 18 }, (double[])(a & b));
            Assert.Equal(new double[] { 4, 2.5, 2 }, (double[])(b % a));
            Assert.Equal(32, a * b);
            Assert.Equal(new double[] { 2, 4, 6 }, (double[])(2 * a));
            Assert.Equal(new double[] { -1, -2, -3 }, (double[])(-a));
            Assert.Equal(new double[] { 1, 2, 3 }, a.Data);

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
            Assert.Equal(c.ToString("F2") + " " + 3.25.ToString("F1"), string.Format(c, "{0:F2} {1:F1}", c, 3.25));
        }
    }
}
