using System;

namespace XMath
{
    /// <summary>
    /// Summary description for Scale.
    /// </summary>
    public class Scale
    {
        private Scale()
        {
        }

        /// <summary> lin to db
        /// </summary>
        public static double LinTodB(double d) 
        {
            return 10.0*Math.Log10(d);
        }
        
        /// <summary> db to lin
        /// </summary>
        public static double dBToLin(double d) 
        {
            return Math.Pow(10, d/10.0);   
        }

        /// <summary> rad to deg
        /// </summary>
        public static double RadToDeg(double d)
        {
            return d*180.0/Math.PI;
        }
        
        /// <summary> deg to rad
        /// </summary>
        public static double DegToRad(double d)
        {
            return d*Math.PI/180.0;
        }
        
        /// <summary>
        /// Straight line through (v1, nv1) and (v2, nv2). Example: mapping 0..10 to 100..200 turns
        /// 5 into 150. v1 == v2 gives a non-finite result.
        /// </summary>
        public static double LinScale(double d, double v1, double v2, double nv1, double nv2)
        {
            double k, b;
            
            k = (nv2-nv1)/(v2-v1);
            b = nv1 - k*v1;
            
            return k*d+b;
        }
        
        /// <summary>
        /// Lineare interpolation dy =[ (y2-y1)*(x-x1)/(x2-x1) ] + y1
        /// </summary>
        /// <param name="x1">First argument</param>
        /// <param name="x2">Second argument</param>
        /// <param name="y1">First value</param>
        /// <param name="y2">Second value</param>
        /// <param name="x">Current argument</param>
        /// <returns>Interpolated value</returns>
        public static double LinInterpolation( double x1, double x2, double y1, double y2, double x )
        {
            double ret;

            // With coincident x there is no line, so the midpoint of the y values is returned.
            if ( x2 == x1 )
                return (y1+y2)/2.0;

            try {
                ret=((y2-y1)*(x-x1)/(x2-x1))+y1;
                return ret;
            }
            catch {
                return (y1+y2)/2.0;
            }
        }

        /// <summary>
        /// Inverse of LinInterpolation: finds x for a given y. Equal y values give the midpoint of
        /// the x values.
        /// </summary>
        public static double LinInterpolationRez( double x1, double x2, double y1, double y2, double y )
        {
            double ret;

            if ( y2 == y1 )
                return (x1+x2)/2.0;

            try {
                ret=((x2-x1)*(y-y1)/(y2-y1))+x1;
                return ret;
            }
            catch {
                return (x1+x2)/2.0;
            }
        }
    }
}
