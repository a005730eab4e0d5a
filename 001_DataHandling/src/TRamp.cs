using System;

namespace DataHandling {
  /// <summary>
  /// Summary description for TRamp
  /// </summary>
  public class TRamp {
    private TRamp() {
    }

    /// <summary>
    /// Identity ramp. Every RampN maps 0 to 0 and 1 to 1; the higher the N, the more derivatives
    /// vanish at both ends.
    /// </summary>
    public static double Ramp0(double sx) {
      return sx;

    }
    /// <summary>
    /// Ramp1(0.5) = (3 - 1) * 0.25 = 0.5. The slope is zero at 0 and at 1.
    /// </summary>
    public static double Ramp1(double sx) {
      return (3 - 2 * sx) * sx * sx;
    }
    public static double Ramp2(double sx) {
      return (10 + (-15 + 6 * sx) * sx) * sx * sx * sx;
    }
    public static double Ramp3(double sx) {
      return (35 + (-84 + (70 - 20 * sx) * sx) * sx) * sx * sx * sx * sx;
    }
    public static double Ramp4(double sx) {
      return (126 + (-420 + (540 + (-315 + 70 * sx) * sx) * sx) * sx) * sx * sx * sx * sx * sx;
    }

    /////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Performs a ramp that starts at y1 with the derivative given by y1d at x1
    /// and ends at zero at x2.
    /// </summary>
    public static double Ramp_1100_0000(double x1,double x2,double y1,double y1d, double x) {
      // a runs from 0 at x1 to 1 at x2.
      double a = (x-x1)/(x2-x1);
      // Scales the start slope to the unit interval of a. The slope in a at a = 0 is b, so that
      // the slope in x is y1d also when x2 lies below x1.
      double b = y1d * (x2 - x1);

      // At a = 1 the coefficients sum to -y1 - b, so the result is exactly 0 at x2.
      return y1 + (b + (-35* y1 - 20* b + (45* b + 84 *y1 + (-36* b - 70 *y1 + (20 *y1 + 10 *b) * a) * a) * a) *a*a*a) * a;
    }
  }
}
