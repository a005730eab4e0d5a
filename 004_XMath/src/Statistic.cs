using System;

namespace XMath
{
    /// <summary>
    /// Summary description for Statistik.
    /// </summary>
    public class Statistic
    {
        private Statistic()
        {
        }

        /// <summary> normalize value with Average and Variance
        /// </summary>
        /// <param name="Average">Average for normalize </param>
        /// <param name="Variance">Variance for normalize </param>
        /// <param name="v">normalize value</param>
        /// <returns>normalized value</returns>
        public static double Normalize(double v, double Average,double Variance)
        {
            // Variance is squared, so its root is the standard deviation. Zero variance gives an
            // infinite or NaN result.
            return (v-Average)/Math.Sqrt(Variance);
        }

        /// <summary> calc the probability of the normaly distributed value a
        /// </summary>
        /// <param name="a">value for calc</param>
        /// <returns>probability of a</returns>
        public static double NormalSymmLikelihood(double a)
        {
            // Non-finite input returns 0, the limit for large |a|, which also keeps NaN out of the
            // polynomial.
            if ( double.IsInfinity(a) || double.IsNaN(a) )
                return 0;

            double x = a;
            if (x < 0 ) x = Math.Abs(x);
            double[] b = new double[]{0.3193813, -0.356563782, 1.781477937, -1.821255978, 1.330274429};
            double p = 0.2316419;
            double t = 1/(1+p*x);
            double s1 = Math.Sqrt(2);
            double s2 = Math.Sqrt(Math.PI);
            double s = x*x;
            double e = Math.Exp(-s/2);
            double t2 = t*t;
            double t4 = t2*t2;
            // sqrt(2)/sqrt(π) is twice the normal density factor, so this is the two-sided tail
            // 2·P(X > |a|). Example: a = 0 gives t = 1, the b sum ≈ 1.2533, and the result ≈ 1.0.
            return s1/s2*e*(b[0]*t + b[1]*t2 + b[2]*t2*t + b[3]*t4 + b[4]*t4*t);
        }
    }
}
