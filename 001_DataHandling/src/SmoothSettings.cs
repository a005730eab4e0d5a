/*
 * Holds the three parameters of a smoothing run (window type, width, relative top width) and
 * raises Changed whenever a setter stores a new value, so listeners can redo the smoothing. The
 * parameterless constructor keeps the field defaults Bernstein0, 10.0 and 0.0. The same namespace
 * also declares unary-operation delegates for double and Complex and a complex calculation mode.
 */
using System;
using XMath;

namespace DataHandling
{
	/// <summary>
	/// Summary description for SmoothSettings.
	/// </summary>

  public delegate void SmoothSettingsChanged(SmoothSettings Sender, SmoothSettingsChangedEventArgs e);

  public class SmoothSettingsChangedEventArgs : EventArgs {
    public SmoothSettingsChangedEventArgs() {
    }
  }

  public class SmoothSettings {
    public  SmoothSettings() {
    }

    /// <summary>
    /// Handlers get empty event args, so they must read the new values from the sender.
    /// </summary>
    public event SmoothSettingsChanged Changed;

    private TWindow.WindowType p_WindowType = TWindow.WindowType.Bernstein0;
    [System.ComponentModel.Category("Smooth Settings"), System.ComponentModel.Description("Window Type")]
    public TWindow.WindowType WindowType {
      get {
        return p_WindowType;
      }
      set {
        // Assigning the current value returns early and raises no event. The comparison is exact,
        // so NaN never equals itself and raises Changed on each assignment.
        if (p_WindowType == value)
          return;
        p_WindowType = value;
        // The null check covers the case where no handler is subscribed.
        if (Changed != null)
          Changed(this, new SmoothSettingsChangedEventArgs());
      }
    }
    
    private double p_width = 10.0;
    [System.ComponentModel.Category("Smooth Settings"), System.ComponentModel.Description("Window Width")]
    public double width {
      get {
        return p_width;
      }
      set {
        if (p_width == value)
          return;
        p_width = value;
        if (Changed != null)
          Changed(this, new SmoothSettingsChangedEventArgs());
      }
    }

    private double p_rtw = 0.0;
    [System.ComponentModel.Category("Smooth Settings"), System.ComponentModel.Description("Relative Top-Dwell Width")]
    public double rtw {
      get {
        return p_rtw;
      }
      set {
        if (p_rtw == value)
          return;
        p_rtw = value;
        if (Changed != null)
          Changed(this, new SmoothSettingsChangedEventArgs());
      }
    }

    /// <summary>
    /// Writes the backing fields directly, so construction never raises Changed.
    /// </summary>
    public SmoothSettings(TWindow.WindowType aWindowType, double awidth, double artw) {
      p_WindowType = aWindowType;
      p_width = awidth;
      p_rtw = artw;
    }
  }

  public delegate double DUnaryOp(double d);
  public delegate double CUnaryOp(Complex d);
  public enum ComplexCalculationMode { Complex, ReIm }
}
