/*
 * Describes one of a rotor's two excenters by its mass, radius, rotational inertia, initial
 * position in degrees and initial speed, held in pRealParam 0 to 4. Its position, 1 or 2, comes
 * from identity with the rotor's Excenter1 or Excenter2, and that position drives both ordering
 * and output. Excenter 2 is written only when active, and its record is followed by the text of
 * the rotor's Excenter2Actualisation.
 */
using System;

namespace vibSIM
{
  /// <summary>
  /// undocumented
  /// </summary>
  public class TExcenter : TInputBase, System.IComparable
  {
    /// <summary>
    /// undocumented
    /// </summary>
    public TExcenter()
      : base()
    { }
    [System.Flags()]
    public enum TErrors : UInt64
    {
      none = 0,
      PhiRange = 1,
      PhiMinMax = 2,
      PhiMin = 4,
      PhiMax = 8,
      VMinMax = 16,
      VMin = 32,
      VMax = 64,
      OPhiRange = 128,
      OPhiMinRange = 256,
      OPhiMaxRange = 512,
      OPhiMinMaxRange = 1024,
      OPhiMinMax = 2048
    }
    [System.Flags()]
    public enum TWarnings : UInt64
    {
      none = 0,
      PhiMinMax = 2,
      PhiMin = 4,
      PhiMax = 8,
      VMinMax = 16,
      VMin = 32,
      VMax = 64,
      OPhiMinMax = 2048
    }
    /// <summary>
    /// undocumented
    /// </summary>
    override public void CorrectData() { }
    /// <summary>
    /// undocumented
    /// </summary>
    public override void Encode()
    {
      pIntParam[0] = (int)0;
      // Slot 1 holds the rotor's index and slot 2 this excenter's position. For the calculation,
      // ToText later overwrites slot 1.
      pIntParam[1] = (int)Rotor.Index();
      pIntParam[2] = (int)Index();
    }
    public override string ToVIN(bool ForCalculation)
    {
      // Excenter 1 is always written. An inactive excenter 2 yields nothing, so its actualisation
      // text is left out too.
      if (Index() == 1) return (base.ToVIN(ForCalculation));
      if (!Active) return ("");
      if (((TRotor)pHost).Excenter2Actualisation.DataAvailable())
        return (base.ToVIN(ForCalculation) + ((TRotor)pHost).Excenter2Actualisation.ToText(ForCalculation));
      else
        return (base.ToVIN(ForCalculation));
    }
    public override string ToText(bool ForCalculation)
    {
      if (ForCalculation && IsSuspended) return "";
      // The rotor number sent to the solver counts only rotors that are not suspended, so it can
      // differ from Rotor.Index().
      if (ForCalculation) pIntParam[1] = Rotor.IndexOfNotSuspended();
      return (ToVIN(ForCalculation));
    }
    public override int Index()
    {
      // Returns -1 for an excenter that is neither of its rotor's two.
      if (this == Rotor.Excenter1) return (1);
      else if (this == Rotor.Excenter2) return (2);
      return (-1);
    }
    public override TRotor Rotor
    {
      get { return ((TRotor)pHost); }
    }
    public override TProject Project
    {
      get
      {
        return (Rotor.Project);
      }
    }
    public int CompareTo(object C)
    {
      // An actualisation sorts after any excenter, and two excenters sort by position. Equal
      // positions give 1, never 0.
      if (C is TExcenterActualisation) return (-1);
      else if (C is TExcenter)
      {
        TExcenter E = (TExcenter)C;
        if (this.Index() < E.Index()) return (-1);
        else return (1);
      }
      else throw new ArgumentException("Can not compare TExcenter to current argument of CompareTo");
    }
    override public void Check()
    {
      pWarnings = 0;
      pErrors = 0;
      if (IsSuspended) return;
      // No condition is tested, so both flags end as zero for an active excenter as well.
      TErrors E = TErrors.none;
      pErrors = (UInt64)E;
      // Warnings
      TWarnings W = TWarnings.none;
      pWarnings = (UInt64)W;
    }
    public Double Mass
    {
      get { return (pRealParam[0]); }
      set
      {
        // Mass, Radius and RotInert reject negatives, but they call MarkAsChanged even when the
        // value is unchanged.
        if (value < 0.0) return;
        pRealParam[0] = value;
        MarkAsChanged();
      }
    }
    public Double Radius
    {
      get { return (pRealParam[1]); }
      set
      {
        if (value < 0.0) return;
        pRealParam[1] = value;
        MarkAsChanged();
      }
    }
    public Boolean Active
    {
      // Needs a positive mass and a nonzero radius, so a mass of 0.5 with a radius of 0 counts as
      // inactive.
      get { return (this.Mass > 0.0 && this.Radius != 0.0); }
    }
    public Double RotInert
    {
      get { return (pRealParam[2]); }
      set
      {
        if (value < 0.0) return;
        pRealParam[2] = value;
        MarkAsChanged();
      }
    }
    public Double InitPos
    {
      get { return (pRealParam[3]); }
      set
      {
        // InitPos accepts -360 to +360 inclusive, while InitRPM takes any value.
        if (value < -360.0 || value > +360.0) return;
        pRealParam[3] = value;
        MarkAsChanged();
      }
    }
    public Double InitRPM
    {
      get { return (pRealParam[4]); }
      set
      {
        pRealParam[4] = value;
        MarkAsChanged();
      }
    }
  }
}
