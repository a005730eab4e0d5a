/*
 * Computes sine and cosine from Taylor series rather than by calling Math.Sin or Math.Cos. Each
 * public method first folds the angle into [0, π/2] with a sign, using TransSinArg or TransCosArg.
 * It then sums two series for the same value, one centred at 0 and one at π/2, and blends them
 * with weights from GetTrigWeight so that each series counts most where it converges fastest. The
 * overloads differ only in how many terms they sum: a fixed count o, a tolerance eps, or a
 * built-in tolerance of 1e-30, with the tolerance loops capped at 100 terms. The methods share no
 * state and can be called in any order.
 */
using System;

namespace XMath
{
    /// <summary>
    /// Summary description for XFunc.
    /// </summary>
    public class XFunc
    {
        /// <summary>
        /// Private constructor prevents instances; every member of the class is static.
        /// </summary>
        private XFunc() { }

        /// <summary>
        /// Reduces x for sine using sin x = cos(x − π/2): it folds |x − π/2| into [0, π] by the
        /// evenness and period of cosine, then into [0, π/2], setting sf = −1 when past π/2. The
        /// result satisfies sin x = sf·sin(result), with the result in [0, π/2]. Example: x = −π/2
        /// gives d = π, folded to 0 with sf = −1, result π/2, and −sin(π/2) = −1.
        /// </summary>
        private static double TransSinArg (double x, out double sf)
        {
            double d;

            d = Math.Abs ( x - Math.PI / 2.0 );
            // The remainder of a non-negative value lies in [0, 2π). NaN or infinite x makes d
            // NaN, so every comparison below fails and the callers end up returning NaN.
            d %= 2.0 * Math.PI;

            sf = 1.0;
            if ( d > Math.PI ) 
            {
                d = 2.0 * Math.PI - d;
            }
            if ( d > Math.PI / 2.0 ) 
            {
                d =  Math.PI - d;
                sf = -1.0;
            }
            return ( Math.PI / 2.0 - d );
        }

        /// <summary>
        /// Same folding for cosine, giving cos x = cf·sin(result) with the result in [0, π/2].
        /// Example: x = 2π/3 folds to π/3 with cf = −1, result π/6, and −sin(π/6) = −0.5.
        /// </summary>
        private static double TransCosArg (double x, out double cf)
        {
            double d = Math.Abs ( x );
            d %= 2.0 * Math.PI;

            cf = 1.0;
            if ( d > Math.PI ) 
            {
                d = 2.0 * Math.PI - d;
            }
            if ( d > Math.PI / 2.0 ) 
            {
                d =  Math.PI - d;
                cf = -1.0;
            }
            return ( Math.PI / 2.0 - d );
        }

        /// <summary>
        /// Quintic smoothstep 6t⁵ − 15t⁴ + 10t³: w2 rises from 0 at t = 0 to 1 at t = 1 with zero
        /// slope at both ends, and w1 + w2 is always 1. For example, t = 0.5 gives w1 = w2 = 0.5.
        /// </summary>
        private static void GetTrigWeight (double t, out double w1, out double w2)
        {
            w2 = t * t * t * (10.0 + t * (-15.0 + t *  6.0 ));
            w1 = 1.0 - w2; 
        }

        /// <summary>
        /// Sums terms n = 1..o of four series at once. With o ≤ 0 the loop is skipped, so s = t1·w2
        /// and c = t2·w1.
        /// </summary>
        public static void SinCos( double x, int o, out double s, out double c)
        {
            // Sign table indexed by n%4. Odd n read l[n%4], giving +1, −1, +1 … for the sine
            // series, and even n read l[n%4 + 1], giving −1, +1 … for the cosine series, so the
            // index never exceeds 3.
            double[] l = new double [4] { 0.0, 1.0, 0.0, -1.0 };

            double t1, t2;
            double d = TransSinArg( x, out t1);      //    sin
            double e = TransCosArg( x, out t2);      //    cos

            double w1, w2;
            // Position used for the weights: d = 0 gives w = 0 and trusts only the series at 0,
            // while d = π/2 gives w = 1 and trusts only the series at π/2.
            double w = 2.0 * d / Math.PI;                         //    0..1
            GetTrigWeight(w, out w1, out w2);

            double i, j, k, m;
            double si, cc, sk, ck;
            double dc, es;
            int n;

            si = sk = 0.0;
            cc = ck = 1.0;
            // i, j, k and m hold the running terms d^n/n!, es^n/n!, dc^n/n! and e^n/n!. Each is
            // updated by one multiply per step instead of a power and a factorial.
            i  = j  = k  = m  = 1.0;

            // The folded angles satisfy e = π/2 − d up to rounding, so es is about −d and dc about
            // −e. These are the offsets from π/2 used for the expansions around that point.
            es = e - Math.PI/2.0;
            dc = d - Math.PI/2.0;

            double y;

            n = 1;
            for ( ; n <= o; ++n)
            {
                i *= d / n;
                j *= es / n;
                k *= dc / n;
                m *= e / n;

                // Even n extend the cosine series (cc in es, ck in dc); odd n extend the sine
                // series (si in d, sk in e).
                if ( (n%2) == 0 ) 
                {
                    y = l[ n%4 + 1 ];
                    cc += y * j;
                    ck += y * k;
                }
                else
                {
                    y = l[ n%4 ];
                    si += y * i;
                    sk += y * m;
                }
            }

            // si and ck both approximate sin d (ck as cos(d − π/2)): si is accurate near d = 0 and
            // ck near π/2, so the weights favour the better one. cc and sk both approximate sin e,
            // and the same weights fit them because e is near π/2 exactly when d is near 0.
            s = t1 * (w1 * si + w2 * ck);
            c = t2 * (w1 * cc + w2 * sk);
        }

        /// <summary>
        /// Same scheme as the fixed-order overload, but it keeps adding terms until every weighted
        /// term is below eps, or until 100 terms have been added.
        /// </summary>
        public static void SinCos( double x, double eps, out double s, out double c)
        {
            double[] l = new double [4] { 0.0, 1.0, 0.0, -1.0 };

            double t1, t2;
            double d = TransSinArg( x, out t1);      //    sin
            double e = TransCosArg( x, out t2);      //    cos

            double w1, w2;
            double w = 2.0 * d / Math.PI;                         //    0..1
            GetTrigWeight(w, out w1, out w2);

            double i, j, k, m;
            double si, cc, sk, ck;
            double dc, es;

            si = sk = 0.0;
            cc = ck = 1.0;
            i  = j  = k  = m  = 1.0;

            es = e - Math.PI/2.0;
            dc = d - Math.PI/2.0;

            double y;
            int    steps = 100;

            for ( int n=1; ( n <= steps) ; ++n)
            {
                i *= d / n;
                j *= es / n;
                k *= dc / n;
                m *= e / n;

                // The test runs before the term is added, so the first term below the tolerance is
                // dropped. A series with weight 0 (d exactly 0 or π/2) always passes its half of
                // the test when eps > 0. With eps ≤ 0 the loop never breaks early and runs all 100
                // steps.
                if ( Math.Abs(i) * w1 < eps
                    && Math.Abs(k) * w2 < eps
                    && Math.Abs(j) * w1 < eps
                    && Math.Abs(m) * w2 < eps ) 
                        break;

                if ( (n%2) == 0 ) 
                {
                    y = l[ n%4 + 1 ];
                    cc += y * j;
                    ck += y * k;
                }
                else
                {
                    y = l[ n%4 ];
                    si += y * i;
                    sk += y * m;
                }
            }

            s = t1 * (w1 * si + w2 * ck);
            c = t2 * (w1 * cc + w2 * sk);
        }
            
        /// <summary>
        /// Same as the eps overload with eps fixed at 1e-30. Every term is at most (π/2)^n/n!,
        /// which falls below 1e-30 by about n = 33, well inside the 100-step cap.
        /// </summary>
        public static void SinCos( double x, out double s, out double c)
        {
            double[] l = new double [4] { 0.0, 1.0, 0.0, -1.0 };

            double t1, t2;
            double d = TransSinArg( x, out t1);      //    sin
            double e = TransCosArg( x, out t2);      //    cos

            double w1, w2;
            double w = 2.0 * d / Math.PI;                         //    0..1
            GetTrigWeight(w, out w1, out w2);

            double i, j, k, m;
            double si, cc, sk, ck;
            double dc, es;

            si = sk = 0.0;
            cc = ck = 1.0;
            i  = j  = k  = m  = 1.0;

            es = e - Math.PI/2.0;
            dc = d - Math.PI/2.0;

            double y;
            int    steps = 100;
            double eps = 1.0E-30;

            for ( int n=1; ( n <= steps) ; ++n)
            {
                i *= d / n;
                j *= es / n;
                k *= dc / n;
                m *= e / n;

                if ( Math.Abs(i) * w1 < eps
                    && Math.Abs(k) * w2 < eps
                    && Math.Abs(j) * w1 < eps
                    && Math.Abs(m) * w2 < eps ) 
                        break;

                if ( (n%2) == 0 ) 
                {
                    y = l[ n%4 + 1 ];
                    cc += y * j;
                    ck += y * k;
                }
                else
                {
                    y = l[ n%4 ];
                    si += y * i;
                    sk += y * m;
                }
            }

            s = t1 * (w1 * si + w2 * ck);
            c = t2 * (w1 * cc + w2 * sk);
        }

        #region "Sinus"
        /// <summary>
        /// Sine only: blends the series for sin d around 0 (si) with the series for cos(d − π/2)
        /// around π/2 (ci), weighted as in SinCos, then applies the sign t1. Example: x = 3π/4
        /// folds to d = π/4, so w = 0.5, both series count half, and each approximates √2/2.
        /// </summary>
        public static double Sin(double x, int o)
        {
            double[] l = new double [4] { 0.0, 1.0, 0.0, -1.0 };

            double t1, t2;
            double d = TransSinArg( x, out t1);      //    sin
            double e = TransCosArg( x, out t2);      //    cos

            double w1, w2;
            double w = 2.0 * d / Math.PI;                         //    0..1
            GetTrigWeight(w, out w1, out w2);

            double i, j;
            double si, ci;
            double dc;
            int n;

            si = 0.0;
            ci = 1.0;
            
            i  = j  = 1.0;

            dc = d - Math.PI/2.0;

            double y;

            n = 1;
            for ( ; n <= o; ++n)
            {
                i *= d / n;
                j *= dc / n;
              
                if ( (n%2) == 0 ) 
                {
                    y = l[ n%4 + 1 ];
                    ci += y * j;
                }
                else
                {
                    y = l[ n%4 ];
                    si += y * i;
                }
            }
            return t1 * (w1 * si + w2 * ci);
        }

        /// <summary>
        /// Stops when both weighted terms are below eps, or after 100 terms. The weights decide
        /// which series must converge, so near d = 0 only the terms of si matter.
        /// </summary>
        public static double Sin(double x, double eps)
        {
            double[] l = new double [4] { 0.0, 1.0, 0.0, -1.0 };

            double t1, t2;
            double d = TransSinArg( x, out t1);      //    sin
            double e = TransCosArg( x, out t2);      //    cos

            double w1, w2;
            double w = 2.0 * d / Math.PI;                         //    0..1
            GetTrigWeight(w, out w1, out w2);

            double i, j;
            double si, ci;
            double dc;

            si = 0.0;
            ci = 1.0;
            
            i  = j  = 1.0;

            dc = d - Math.PI/2.0;

            double y;
            int    steps = 100;

            for ( int n=1; ( n <= steps); ++n)
            {
                i *= d / n;
                j *= dc / n;

                if ( Math.Abs(i) * w1 < eps
                    && Math.Abs(j) * w2 < eps) 
                        break;

                if ( (n%2) == 0 ) 
                {
                    y = l[ n%4 + 1 ];
                    ci += y * j;
                }
                else
                {
                    y = l[ n%4 ];
                    si += y * i;
                }
            }

            return t1 * (w1 * si + w2 * ci);
        }

        /// <summary>
        /// eps is fixed at 1e-30; otherwise this is identical to Sin(x, eps).
        /// </summary>
        public static double Sin(double x)
        {
            double[] l = new double [4] { 0.0, 1.0, 0.0, -1.0 };

            double t1, t2;
            double d = TransSinArg( x, out t1);      //    sin
            double e = TransCosArg( x, out t2);      //    cos

            double w1, w2;
            double w = 2.0 * d / Math.PI;                         //    0..1
            GetTrigWeight(w, out w1, out w2);

            double i, j;
            double si, ci;
            double dc;

            si = 0.0;
            ci = 1.0;
            
            i  = j  = 1.0;

            dc = d - Math.PI/2.0;

            double y;
            int    steps = 100;
            double eps = 1.0E-30;

            for ( int n=1; ( n <= steps); ++n)
            {
                i *= d / n;
                j *= dc / n;

                if ( Math.Abs(i) * w1 < eps
                    && Math.Abs(j) * w2 < eps) 
                        break;

                if ( (n%2) == 0 ) 
                {
                    y = l[ n%4 + 1 ];
                    ci += y * j;
                }
                else
                {
                    y = l[ n%4 ];
                    si += y * i;
                }
            }

            return t1 * (w1 * si + w2 * ci);
        }
        #endregion

        #region "Cosinus"
        /// <summary>
        /// Cosine only: cos x = t2·sin e. It is approximated by the cosine series in es = e − π/2
        /// (ci, good near e = π/2) and the sine series in e (si, good near e = 0). The weights come
        /// from d, which is small exactly when e is near π/2.
        /// </summary>
        public static double Cos(double x, int o)
        {
            double[] l = new double [4] { 0.0, 1.0, 0.0, -1.0 };

            double t1, t2;
            double d = TransSinArg( x, out t1);      //    sin
            double e = TransCosArg( x, out t2);      //    cos

            double w1, w2;
            double w = 2.0 * d / Math.PI;                         //    0..1
            GetTrigWeight(w, out w1, out w2);

            double i, j;
            double ci, si;
            double es;
            int n;

            ci = 1.0;
            si = 0.0;
            
            i  = j  = 1.0;

            es = e - Math.PI/2.0;

            double y;

            n = 1;
            for ( ; n <= o; ++n)
            {
                i *= es / n;
                j *= e / n;

                if ( (n%2) == 0 ) 
                {
                    y = l[ n%4 + 1 ];
                    ci += y * i;
                }
                else
                {
                    y = l[ n%4 ];
                    si += y * j;
                }
            }

            return t2 * (w1 * ci + w2 * si);
        }

        /// <summary>
        /// Same blend with a tolerance. The sum stops at the first pair of weighted terms that are
        /// both below eps, and that pair is not added.
        /// </summary>
        public static double Cos(double x, double eps)
        {
            double[] l = new double [4] { 0.0, 1.0, 0.0, -1.0 };

            double t1, t2;
            double d = TransSinArg( x, out t1);      //    sin
            double e = TransCosArg( x, out t2);      //    cos

            double w1, w2;
            double w = 2.0 * d / Math.PI;                         //    0..1
            GetTrigWeight(w, out w1, out w2);

            double i, j;
            double ci, si;
            double es;

            ci = 1.0;
            si = 0.0;
            
            i  = j  = 1.0;

            es = e - Math.PI/2.0;

            double y;
            int    steps = 100;

            for ( int n=1; ( n <= steps); ++n)
            {
                i *= es / n;
                j *= e / n;

                if ( Math.Abs(i) * w1 < eps
                    && Math.Abs(j) * w2 < eps) 
                    break;

                if ( (n%2) == 0 ) 
                {
                    y = l[ n%4 + 1 ];
                    ci += y * i;
                }
                else
                {
                    y = l[ n%4 ];
                    si += y * j;
                }
            }

            return t2 * (w1 * ci + w2 * si);
        }

        /// <summary>
        /// Tolerance fixed at 1e-30 and capped at 100 terms, like the other tolerance overloads.
        /// </summary>
        public static double Cos(double x)
        {
            double[] l = new double [4] { 0.0, 1.0, 0.0, -1.0 };

            double t1, t2;
            double d = TransSinArg( x, out t1);      //    sin
            double e = TransCosArg( x, out t2);      //    cos

            double w1, w2;
            double w = 2.0 * d / Math.PI;                         //    0..1
            GetTrigWeight(w, out w1, out w2);

            double i, j;
            double ci, si;
            double es;

            ci = 1.0;
            si = 0.0;
            
            i  = j  = 1.0;

            es = e - Math.PI/2.0;

            double y;
            int    steps = 100;
            double eps = 1.0E-30;

            for ( int n=1; ( n <= steps); ++n)
            {
                i *= es / n;
                j *= e / n;

                if ( Math.Abs(i) * w1 < eps
                    && Math.Abs(j) * w2 < eps) 
                    break;

                if ( (n%2) == 0 ) 
                {
                    y = l[ n%4 + 1 ];
                    ci += y * i;
                }
                else
                {
                    y = l[ n%4 ];
                    si += y * j;
                }
            }

            return t2 * (w1 * ci + w2 * si);
        }
        #endregion

    }


}
