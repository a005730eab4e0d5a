/*
 * Supplies the window functions used for smoothing. WinFunc maps a WindowType to a delegate taking
 * a position sx, which runs from 0 to 1 across the window, and the top width rtw. For 0 < rtw < 1,
 * the Linear and Bernstein windows rise over sx in [0, 0.5 - rtw/2], stay at 1 over the middle rtw
 * fraction, and fall mirrored through 1 - sx. With rtw <= 0 each Bernstein window is a pure
 * polynomial with its peak of 1 at sx = 0.5. With rtw >= 1 it is flat.
 */
using System;

namespace DataHandling
{
	/// <summary>
	/// Summary description for TWindow.
	/// </summary>
  public class TWindow {

    private TWindow() {
    }

    public enum WindowType { Null, Constant, Linear, Hanning, Exp, Bernstein0, Bernstein1, Bernstein2, Bernstein3, Bernstein4 };
    /// <summary>
    /// Must stay in enum order, because GetWindowType casts the matching index to WindowType.
    /// </summary>
    public static string[] WindowTypeName = { "Null", "Constant", "Linear", "Hanning", "Exp", "Bernstein0", "Bernstein1", "Bernstein2", "Bernstein3", "Bernstein4" };

    /*Every window function should start at zero, rise to one in between and get to zero at the very end
     * again.
     * The variable sx uniformly moves from zero to one for the whole window and
     * rtw describes how much of the constant part the bernstein windows get. 
     */
    public delegate double WindowFunction(double sx, double rtw);
    
    public static WindowType GetWindowType(string s) {
      for (int i = 0; i < WindowTypeName.Length; i++) {
        if (s == WindowTypeName[i])
          return (WindowType)i;
      }
      // An unmatched string gives Null, and WinFunc throws for Null.
      return WindowType.Null;
    }

    private static double WindowConstant(double sx, double rtw) {
      // Unlike the other windows, this one returns 1 at the end points sx = 0 and 1.
      if ( (sx > 1) || (sx < 0) )
        return 0;
      return 1;
    }

    private static double WindowLinear(double sx, double rtw) {
      if ( (sx >= 1) || ( sx <= 0) )
        return 0;
      // The missing braces bind this test only to the rising branch. For rtw >= 1 the falling
      // bound is at least 1, so every inner sx returns 1. For example, rtw = 0.5 rises until sx =
      // 0.25, and sx = 0.125 gives 0.5.
      if ( rtw < 1) // 1 means constant, 
      if (sx < 0.5- (rtw/2) )
        return sx/(0.5-(rtw/2));
      if (sx > 0.5 + (rtw / 2))
        return (1 - sx) / (0.5 - (rtw / 2));
      return  1;
    }

    private static double WindowHanning(double sx, double rtw) {
      if ( (sx <= 0) || (sx >= 1) )
        return 0;
      return (1 - Math.Cos(2 * Math.PI * sx)) / 2;
    }

    private static double WindowExp(double sx, double rtw) {
      if ( (sx > 1) || (sx < 0) )
        return 0;
      // v runs from -π to π, so the window reaches 1 at the centre and about 5.2e-5 at the edges,
      // not zero.
      double v = Math.PI * (2 * sx - 1);
      return Math.Exp(-v * v );
    }

    private static double WindowBernstein0(double sx, double rtw) {
      if ((sx <= 0) || (sx >= 1))
        return 0;
      if (rtw >= 1) 
        return 1;
      if( rtw <= 0 ) // 0 is the pure bernstein0 (quadratic), everything between is a mix
        return (4 - 4 * sx) * sx;
      if (sx < 0.5 - (rtw / 2))
        return sx / (0.5 - (rtw / 2));
      if (sx > 0.5 + (rtw / 2))
        return (1 - sx) / (0.5 - (rtw / 2));
      return 1;
    }

    private static double WindowBernstein1(double sx, double rtw) {
      if ((sx <= 0) || (sx >= 1) )
        return 0;
      if (rtw >= 1)
        return 1;
      if (rtw <= 0)
        return (16 + (-32 + 16 * sx) * sx) * sx * sx;
      if (sx < 0.5 - (rtw/2) )
        return TRamp.Ramp1(sx / (0.5 - (rtw / 2)));
      if (sx > 0.5 + (rtw / 2))
        return TRamp.Ramp1((1 - sx) / (0.5 - (rtw / 2)));
      return 1;
    }

    private static double WindowBernstein2(double sx, double rtw) {
      if ((sx <= 0) || (sx >= 1))
        return 0;
      if (rtw >= 1)
        return 1;
      if (rtw <= 0)
        return (64 + (-192 + (192 - 64 * sx) * sx) * sx) * sx * sx * sx;
      if (sx < 0.5 - (rtw / 2))
        return TRamp.Ramp2(sx / (0.5 - (rtw / 2)));
      if (sx > 0.5 + (rtw / 2))
        return TRamp.Ramp2((1 - sx) / (0.5 - (rtw / 2)));
      return 1;    
    }

    private static double WindowBernstein3(double sx, double rtw) {
      if ((sx <= 0) || (sx >= 1))
        return 0;
      if (rtw >= 1)
        return 1;
      if (rtw <= 0)
        return (256 + (-1024 + (1536 + (-1024 + 256 * sx) * sx) * sx) * sx) * sx * sx * sx * sx;
      if (sx < 0.5 - (rtw / 2))
        return TRamp.Ramp3(sx / (0.5 - (rtw / 2)));
      if (sx > 0.5 + (rtw / 2))
        return TRamp.Ramp3((1 - sx) / (0.5 - (rtw / 2)));
      return 1;
    }

    private static double WindowBernstein4(double sx, double rtw) {
      if ((sx <= 0) || (sx >= 1))
        return 0;
      if (rtw >= 1)
        return 1;
      if (rtw <= 0)
        return ( 1024 + (-5120 + ( 10240 + ( -10240 + ( 5120 - 1024 * sx) * sx) * sx) * sx) * sx) * sx * sx * sx * sx * sx;
      if (sx < 0.5 - (rtw / 2))
        return TRamp.Ramp4(sx / (0.5 - (rtw / 2)));
      if (sx > 0.5 + (rtw / 2))
        return TRamp.Ramp4((1 - sx) / (0.5 - (rtw / 2)));
      return 1;
    }


 

    /// <summary>
    /// Builds a new delegate on each call. Null or any value outside the enum falls to the throwing
    /// default.
    /// </summary>
    public static WindowFunction WinFunc(WindowType wt) {
      WindowFunction f = null;
      switch (wt) {
        case WindowType.Constant:
          f = new WindowFunction(WindowConstant);
          break;
        case WindowType.Linear:
          f = new WindowFunction(WindowLinear);
          break;
        case WindowType.Hanning:
          f = new WindowFunction(WindowHanning);
          break;
        case WindowType.Exp:
          f = new WindowFunction(WindowExp);
          break;
        case WindowType.Bernstein0:
          f = new WindowFunction(WindowBernstein0);
          break;
        case WindowType.Bernstein1:
          f = new WindowFunction(WindowBernstein1);
          break;
        case WindowType.Bernstein2:
          f = new WindowFunction(WindowBernstein2);
          break;
        case WindowType.Bernstein3:
          f = new WindowFunction(WindowBernstein3);
          break;
        case WindowType.Bernstein4:
          f = new WindowFunction(WindowBernstein4);
          break;
        default:
          throw new Exception("Unknown Window Type");
      }
      return f;
    }
  }
}
