/*
 * Loads, stores and writes a table of value pairs for the rotor's second excenter, kept in the two
 * parallel rows of Data. Setting FileName imports the file and keeps the name only when the import
 * succeeds. For the solver, ToVIN writes the table to a separate file and puts that file's name in
 * its record, and TExcenter appends this output after excenter 2's own. Check compares the
 * remembered file name with what is on disk.
 */
using System;
using System.Text;

namespace vibSIM
{
  /// <summary>
  /// undocumented
  /// </summary>
  public class TExcenterActualisation : TInputBase, System.IComparable
  {
    /// <summary>
    /// undocumented
    /// </summary>
    public Double[][] Data = new double[2][];
    /// <summary>
    /// undocumented
    /// </summary>
    public TExcenterActualisation()
      : base()
    {
      // Both rows start empty, so DataAvailable and Check work before any import.
      Data[0] = new double[0];
      Data[1] = new double[0];
    }
    [System.Flags()]
    public enum TErrors : UInt64
    {
      none = 0,
      InvalidFile = 1
    }
    [System.Flags()]
    public enum TWarnings : UInt64
    {
      none = 0,
      InvalidFile = 1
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
      pIntParam[1] = (int)Rotor.Index();
      // Fills the same three slots as TExcenter.Encode, with a fixed 3 where an excenter writes
      // its position 1 or 2.
      pIntParam[2] = (int)3;
    }
    public override string ToVIN(bool ForCalculation)
    {
      // A suspended item or one with no file name gives no record at all.
      if (ItemIsSuspended || FileName == "") return ("");
      System.Text.StringBuilder SB = new StringBuilder();
      if (!ForCalculation)
        for (int i = 0; i < Comment.Length; i++) SB.AppendFormat("C {0}\r\n", Comment[i]);
      SB.AppendFormat("{0}", pIntParam[0]);
      for (int i = 1; i < 5; i++) SB.AppendFormat(" {0}", pIntParam[i]);
      SB.Append("\r\n");
      if (ForCalculation)
      {
        // The table is written only when excenter 2 has mass and data exists. Otherwise the record
        // ends with an empty line.
        if (((TRotor)pHost).Excenter2.Mass > 0.0 && DataAvailable())
        {
          System.IO.StreamWriter SW;
          // The side file is named from the project's solver file and the rotor's own index and is
          // written in SolverPath. For example, a solver file "run" with rotor 2 gives "run2.alp".
          string FileName = string.Format("{0}{1}.alp", Project.SolverFile, Rotor.Index());
          // Any failure while writing puts an error text in the record where the file name would
          // go, and nothing is thrown.
          try
          {
            SW = new System.IO.StreamWriter(Project.SolverPath + System.IO.Path.DirectorySeparatorChar + FileName);
            for (int i = 0; i < Data[0].Length; i++)
            {
              // Commas become dots so the numbers read the same whatever culture formatted them.
              SW.WriteLine("{0} {1}", Data[0][i].ToString().Replace(",", "."), Data[1][i].ToString().Replace(",", "."));
            }
            SW.Close();
            SB.Append(FileName);
          }
          catch { SB.Append("ERROR generating alpha file"); }
        }
        else SB.Append("");
      }
      else SB.Append(FileName);
      SB.AppendFormat("\r\n");
      return (SB.ToString());
    }
    public override string ToText(bool ForCalculation)
    {
      if (ForCalculation && IsSuspended) return ("");
      // For the solver the rotor number counts only rotors that are not suspended, as the rotor
      // and excenter records do; the side file keeps the rotor's own index.
      if (ForCalculation) pIntParam[1] = Rotor.IndexOfNotSuspended();
      return (ToVIN(ForCalculation));
    }
    public override int Index()
    {
      return (-2);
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
      if (C is TExcenter) // excenter actualisation shoud always be located after excenter
        return (+1);
      else if (C is TExcenterActualisation)
        return (0);
      else throw new ArgumentException("Can not compare TSpectDemand to current argument of CompareTo");
    }
    override public void Check()
    {
      // NoFile means a name is remembered but the file no longer exists. With data still loaded
      // this is only a warning, and with no data it is an error. Unlike the other Check methods,
      // suspension is not tested here.
      Boolean NoFile = (pAdjustFileName != "" && !System.IO.File.Exists(pAdjustFileName));
      TWarnings W = TWarnings.none;
      if (NoFile && Data[0].Length > 0) W |= TWarnings.InvalidFile;
      pWarnings = (UInt64)W;
      TErrors E = TErrors.none;
      if (NoFile && Data[0].Length == 0) E |= TErrors.InvalidFile;
      pErrors = (UInt64)E;
    }
    internal Boolean ImportData(string fn)
    {
      // An empty name clears the table and counts as success, which lets the FileName setter reset
      // everything.
      if (fn == "")
      {
        Data[0] = new double[0];
        Data[1] = new double[0];
        return (true);
      }
      // A number is an optional sign, then digits, an optional dot or comma fraction and an
      // optional exponent.
      System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[\+\-]?\d+([\.|,]\d*)?([e|E][\+\-]?\d+)?");
      try
      {
        string Line;
        using System.IO.StreamReader SR = new System.IO.StreamReader(fn);
        // Bestimme die anzahl Datenzeilen
        int Index = 0;
        // The first pass counts lines holding at least two numbers so the arrays can be sized.
        // Lines with one number or none, such as headers, are skipped in both passes.
        while ((Line = SR.ReadLine()) != null)
        {
          System.Text.RegularExpressions.MatchCollection Matches = regex.Matches(Line);
          if (Matches.Count > 1) Index++;
        }
        // Dimensioniere Zwischenarray
        Data[0] = new double[Index];
        Data[1] = new double[Index];
        // lese die Werte
        SR.BaseStream.Position = 0;
        Index = 0;
        while ((Line = SR.ReadLine()) != null)
        {
          System.Text.RegularExpressions.MatchCollection Matches = regex.Matches(Line);
          // Only the first two numbers of a line are used, so "0.5 1,2e3 7" gives 0.5 and 1200.
          if (Matches.Count > 1)
          {
            // A comma is read as the decimal separator, as a dot is, whatever the culture.
            Data[0][Index] = Double.Parse(Matches[0].Value.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            Data[1][Index] = Double.Parse(Matches[1].Value.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            Index++;
          }
        }
        SR.Close();
      }
      catch
      {
        // Any failure leaves both rows empty rather than partly filled.
        Data[0] = new double[0];
        Data[1] = new double[0];
        return (false);
      }
      return (true);
    }
    public Boolean ExportData(string fn)
    {
      if (!DataAvailable()) return (false);
      try
      {
        System.IO.StreamWriter SW = new System.IO.StreamWriter(fn);
        for (int i = 0; i < Data[0].Length; i++)
        {
          // Writes with default number formatting. On success it adopts fn as FileName without
          // calling MarkAsChanged.
          SW.WriteLine("{0} {1}", Data[0][i], Data[1][i]);
        }
        SW.Close();
        pAdjustFileName = fn;
      }
      catch
      {
        return (false);
      }
      return (true);
    }
    public string FileName
    {
      get { return (pAdjustFileName); }
      set
      {
        if (ImportData(value))
          pAdjustFileName = value;
        else pAdjustFileName = "";
        // MarkAsChanged runs whether or not the import worked.
        MarkAsChanged();
      }
    }
    public Boolean FileNameIsValid()
    {
      return (System.IO.File.Exists(pAdjustFileName));
    }
    public Boolean DataAvailable()
    {
      // Checks only Data[0], since ImportData always sizes both rows alike.
      return (Data[0].Length > 0);
    }
    
  }
}
