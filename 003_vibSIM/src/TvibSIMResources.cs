/*
 * Collects the program's fixed user texts: open, save and solver-status messages keyed by enum
 * value, tags for item kinds, dialog texts, diagram axis labels, and solver and help locations.
 * The three message collections are filled only by Init, so Init must run before any message
 * lookup. Every entry is a public field, so callers can read or replace it directly.
 */
using System;

namespace vibSIM
{
  public class TvibSIMResources
  {
    public void Init()
    {
      // Each open and save message belongs to one enum value, and the {0} placeholder is meant to
      // take the file name.
      OpenFileMsg.Add(vibSIMErrors.TOpenFileResult.Unspecified,     "unspecified error while reading from file {0}");
      OpenFileMsg.Add(vibSIMErrors.TOpenFileResult.OK,              "file {0} read");
      OpenFileMsg.Add(vibSIMErrors.TOpenFileResult.NotFound,        "file {0} not found");
      OpenFileMsg.Add(vibSIMErrors.TOpenFileResult.ReadError,       "error while reading from file {0}");
      OpenFileMsg.Add(vibSIMErrors.TOpenFileResult.NoData,          "no data in file {0}");
      OpenFileMsg.Add(vibSIMErrors.TOpenFileResult.NoProject,       "no vibSIM project in file {0}");
      OpenFileMsg.Add(vibSIMErrors.TOpenFileResult.AccessDenied,    "access to file {0} denied");
      OpenFileMsg.Add(vibSIMErrors.TOpenFileResult.UserNotAuthorized, "user not authorized to open file {0}");
      OpenFileMsg.Add(vibSIMErrors.TOpenFileResult.IOError,         "IO error while reading file {0}");
      OpenFileMsg.Add(vibSIMErrors.TOpenFileResult.UnknownExtension, "unknown file type (extension) {0}");
      // This message spans three lines through its embedded line breaks and still takes the file
      // name in {0}.
      OpenFileMsg.Add(vibSIMErrors.TOpenFileResult.VersionConflict, "The file version of {0} is different from the program version.\r\nThe file version will be updated, when the file is saved.\r\nMake sure that all variables have appropriate values for calculations.");

      SaveFileMsg.Add(vibSIMErrors.TSaveFileResult.Unspecified,     "unspecified error while saving to file {0}");
      SaveFileMsg.Add(vibSIMErrors.TSaveFileResult.OK,              "file {0} saved");
      SaveFileMsg.Add(vibSIMErrors.TSaveFileResult.FileNameInvalid, "filename {0} is invalid");
      SaveFileMsg.Add(vibSIMErrors.TSaveFileResult.AccessDenied,    "access to file {0} denied");
      SaveFileMsg.Add(vibSIMErrors.TSaveFileResult.UserNotAuthorized, "user not authorized to open file {0}");
      SaveFileMsg.Add(vibSIMErrors.TSaveFileResult.WriteError,      "error while writing to file {0}");
      SaveFileMsg.Add(vibSIMErrors.TSaveFileResult.ProjectEmpty,    "no project date for {0}");
      SaveFileMsg.Add(vibSIMErrors.TSaveFileResult.UnknownExtension, "unknown file type (extension) {0}");

      // Solver status messages take no placeholder.
      SolverStatusMsg.Add(vibSIMErrors.TSolverStatus.Unspecified,         "solver caused an unspecified error");
      SolverStatusMsg.Add(vibSIMErrors.TSolverStatus.OK,                  "solver finished successful");
      SolverStatusMsg.Add(vibSIMErrors.TSolverStatus.Pending,             "solver is running");
      SolverStatusMsg.Add(vibSIMErrors.TSolverStatus.SolverNotRunning,    "solver is not running");
      SolverStatusMsg.Add(vibSIMErrors.TSolverStatus.SolverPathMissing,   "SolverPath to solver could not be found");
      SolverStatusMsg.Add(vibSIMErrors.TSolverStatus.FileWriteError,      "input data could not be saved to a solver control file");
      SolverStatusMsg.Add(vibSIMErrors.TSolverStatus.SolverStartFailed,   "solver start failed (not enough memory? too many instances?)");
      SolverStatusMsg.Add(vibSIMErrors.TSolverStatus.SolverTerminatedByUser, "solver terminated by user");
      SolverStatusMsg.Add(vibSIMErrors.TSolverStatus.AccuracyLimit,       "error: accuracy limit not reached");
      SolverStatusMsg.Add(vibSIMErrors.TSolverStatus.NoConvergence,       "error: no convergence");
    }
    //
    // Fields
    //
    public TEnumStringCollection<vibSIMErrors.TOpenFileResult> OpenFileMsg = new TEnumStringCollection<vibSIMErrors.TOpenFileResult>();
    public TEnumStringCollection<vibSIMErrors.TSaveFileResult> SaveFileMsg = new TEnumStringCollection<vibSIMErrors.TSaveFileResult>();
    public TEnumStringCollection<vibSIMErrors.TSolverStatus> SolverStatusMsg = new TEnumStringCollection<vibSIMErrors.TSolverStatus>();
    /// <summary>
    /// One tag per item kind: project, rotor, bearing, friction and frame.
    /// </summary>
    public String ProjectTag = "Project";
    public String RotorTag = "Rotor";
    public String BearingTag = "Bearing";
    public String FrictionTag = "Friction";
    public String FrameTag = "Frame";
    public String MsgWarningTitle = "Warning";
    public String xReferencedByGroup = "The selected element is referenced in a global optimization group.";
    public String xReferencedByRelation = "The selected element is referenced in a relation.";
    public String DeleteAnyway = "Delete anyway?";
    /// <summary>
    /// These three texts report the error state of the selected item and of the items below it.
    /// </summary>
    public String NoErrors = "No errors in selected item.";
    public String SubErrors = "Errors in subordinate items.";
    public String SubWarnings = "Warnings in subordinate items.";
    /// <summary>
    /// DiagSI texts name the three signals of a frame and of a rotor. The rotor's third signal is
    /// only a dash.
    /// </summary>
    public String DiagSI1Frame = "Horizontal Translation x";
    public String DiagSI2Frame = "Vertical Translation y";
    public String DiagSI3Frame = "Rotation ψ";
    public String DiagSI1Rotor = "Excenter 1 Angle φ";
    public String DiagSI2Rotor = "Excenter 2 Offset Angle α";
    public String DiagSI3Rotor = "-";
    /// <summary>
    /// Each quantity gets three labels: the value and its first and second time derivative,
    /// numbered 0, 1 and 2.
    /// </summary>
    public String DiagD0x = "x";
    public String DiagD1x = "dx/dt";
    public String DiagD2x = "dx/dt²";
    public String DiagD0y = "y";
    public String DiagD1y = "dy/dt";
    public String DiagD2y = "dy/dt²";
    public String DiagD0psi = "ψ";
    public String DiagD1psi = "dψ/dt";
    public String DiagD2psi = "dψ/dt²";
    public String DiagD0phi = "φ";
    public String DiagD1phi = "dφ/dt";
    public String DiagD2phi = "dφ/dt²";
    public String DiagD0alpha = "α";
    public String DiagD1alpha = "dα/dt";
    public String DiagD2alpha = "dα/dt²";    
    public String NoSelection1 = "Select an item in the project tree view.";
    public String NoSelection2 = "Open a project file\r\n\r\nor\r\n\r\nCreate a new project [Edit/New Project]." ;
    /// <summary>
    /// Solver and help locations are given as relative directory names, and callers decide the base
    /// path.
    /// </summary>
    public String SolverDirectoryRelative = "Solver";
    public String SolverExeFile = "vibTAN_e56.exe";
    public String HelpDirectoryRelative = "Documentation";
    /// <summary>
    /// HelpHeadline and HelpFile are parallel arrays of four entries each, so entry i of one
    /// belongs to entry i of the other. They must be changed together.
    /// </summary>
    public String[] HelpHeadline = new string[]
    { "Fundamentals...", "Application...", "Info...", "What's new..." };
    public String[] HelpFile = new string[]
    { "Fundamentals.htm", "Application.htm", "Info.htm", "WhatsNew.htm"};
  }
}
