using System;
using XMath;

namespace DataHandling
{
	/// <summary>
	/// Summary description for TSmoothData.
	/// </summary>
  public class TSmoothData {
    private TSmoothData() {
    }

    /// <summary>
    /// Smooths an x-y array (with non equidistant x data)
    /// </summary>
    /// <param name="x">xAxis</param>
    /// <param name="y">yAxis</param>
    /// <param name="wt">Kind of Window</param>
    /// <param name="width">Smoothingwidth</param>
    /// <param name="rtw">Top-Width</param>
    /// <returns>Smoothed yAxis</returns>
    public static double[] Smooth(double[] x,double[] y,TWindow.WindowType wt ,double width,double rtw) {
      if (x.Length != y.Length)
        throw new Exception("Arrays of different length");

      TWindow.WindowFunction WinFunct = TWindow.WinFunc(wt);
      
      int NP = x.Length;
      double[] sY = new double[NP];

      // Each output is a weighted mean over points within width/2 of x[nx]. An empty input returns
      // an empty array.
      for (int nx = 0; nx < NP; nx++) {
        double xC = x[nx];
        //window always starts at centerpoint
        double sum = y[nx];
        double weight = 1.0;
        double v,w;
        //iterate towards the left
        {
          int i = nx;
          // The scan stops at the first point out of range, so x must be sorted ascending.
          do {
            i--;
            if (i < 0)
              break;
            v = x[i];
            if (v < (xC - width / 2))
              break;
            // Maps [xC - width/2, xC + width/2] onto sx in [0, 1].
            w = WinFunct((v - (xC - width / 2)) / width, rtw);
            weight += w;
            sum += w * y[i];
          } while (true);
        }
        //iterate towards the right
        {
          int i = nx;
          do {
            i++;
            if (i >= NP)
              break;
            v = x[i];
            if (v > (xC + width / 2))
              break;
            w = WinFunct((v - (xC - width / 2)) / width, rtw);
            weight += w;
            sum += w * y[i];
          } while (true);
        }
        sY[nx] = sum / weight;
      }
      return sY;
    }

    public static double[] Smooth(double[] x, double[] y, SmoothSettings SmS) {
      return Smooth(x, y, SmS.WindowType, SmS.width, SmS.rtw);
    }

    /// <summary>
    /// Smooths an x-y array (with equidistant x data)
    /// </summary>
    /// <param name="y">yAxis</param>
    /// <param name="wt">Kind of Window</param>
    /// <param name="width">Smoothingwidth</param>
    /// <param name="rtw">Top-Width</param>
    /// <returns>Smoothed yAxis</returns>
    public static double[] Smooth(double[] y,TWindow.WindowType wt ,double width,double rtw) {
      TWindow.WindowFunction WinFunct = TWindow.WinFunc(wt);
      
      //window always starts at centerpoint
      int NP = y.Length;
      // Half-width in samples. For width = 10: (10 - 1) / 2 = 4, and since i < k, 3 neighbours are
      // taken on each side. For width < 4 no neighbours are used and y is returned unchanged.
      int k = ((int)Math.Round(width) - 1) / 2;

      //the smoothed numbers
      double[] sY = new double[NP];

      for (int nx = 0; nx < NP; nx++) {
        double sum = y[nx];
        double weight = 1.0;
        double w,v;
        //towards the left
        for (int i = 1; i < k; i++) {
          int ni = nx - i;
          // Near the ends the window is cut off, and the weight covers only the points actually
          // used.
          if (ni < 0)
            break;
          // As in the non-equidistant overload, the window spans width samples: for width = 10,
          // sx = 0.4, 0.3, 0.2 for i = 1..3.
          v = 0.5 - (double)i / width;
          w = WinFunct(v, rtw);
          weight += w;
          sum += w * y[ni];
        }
        //towards the right
        for (int i = 1; i < k; i++) {
          int ni = nx + i;
          if (ni >= NP)
            break;
          v = 0.5 + (double)i / width;
          w = WinFunct( v, rtw);
          weight += w;
          sum += w * y[ni];
        }
        sY[nx] = sum / weight;
      }
      return sY;
    }
    public static double[] Smooth(double[] y, SmoothSettings SmS) {
      return Smooth(y, SmS.WindowType, SmS.width, SmS.rtw);
    }
  }

  public delegate bool CIsSmaller(Complex c1, Complex c2);
  
}
