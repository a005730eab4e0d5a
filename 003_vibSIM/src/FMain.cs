/*
 * Main window for editing and running simulation projects. A tree view lists every loaded project
 * with its frame, rotors, bearing and friction nodes. Beside it, one editor panel shows the
 * selected node, along with a comment box and a coloured info box for change flags, errors and
 * warnings. Selecting a node sets ActiveNode and calls ShowData, which copies model values into
 * the matching panel; each editor's handler writes its value back into the selected model object
 * and calls ShowData again, so the info box follows every edit. Menus open, save, create and
 * remove projects and rotors, start calculations and open log, diagram and help windows, all
 * through the shared vibSIMData state (project list, window lists, resources). The flags
 * TVSelection and DataShowing stop programmatic selection and control filling from re-entering the
 * handlers.
 */
using DataHandling;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DalraRex;

namespace vibSIM
{
  /// <summary>
  /// Keeps only UI state in its fields; the model objects live in vibSIMData and are hung on the
  /// Tag of each tree node, so every lookup between tree and model goes through that Tag.
  /// </summary>
  public class FMain : Form
  {
    #region TMOptGroupListItem
    /// <summary>
    /// Pairs a friction object with a display text; ToString returns the text, so a list or combo
    /// box shows it while the item still carries the object.
    /// </summary>
    internal struct TMDOptGroupListItem
    {
      internal TFriction Group;
      private string Tag;

      internal TMDOptGroupListItem(TFriction Group, string Tag)
      {
        this.Group = Group;
        this.Tag = Tag;
      }

      #region Public methods

      public override string ToString()
      {
        return this.Tag;
      }

      #endregion
    };
    #endregion

    #region TDemandListItem
    /// <summary>
    /// Same pattern as the friction item, carrying an excenter object and its display text.
    /// </summary>
    internal struct TDemandListItem
    {
      internal TExcenter Demand;
      private string Tag;

      internal TDemandListItem(TExcenter Demand, string Tag)
      {
        this.Demand = Demand;
        this.Tag = Tag;
      }

      #region Public methods

      public override string ToString()
      {
        return this.Tag;
      }

      #endregion
    };
    #endregion

    #region TRDMotionListItem
    /// <summary>
    /// Same pattern again, carrying a rotor object and its display text.
    /// </summary>
    internal struct TRDMotionListItem
    {
      internal TRotor Motion;

      private string Tag;

      internal TRDMotionListItem(TRotor Motion, string Tag)
      {
        this.Motion = Motion;
        this.Tag = Tag;
      }

      #region Public methods

      public override string ToString()
      {
        return this.Tag;
      }

      #endregion
    };
    #endregion

    /// <summary>
    /// Node whose Tag is being edited. Every edit handler casts its Tag to the type of the visible
    /// panel, which holds because ShowData chose that panel from the same Tag. While TVSelection is
    /// set, this node can differ from TV.SelectedNode.
    /// </summary>
    private XTreeNode ActiveNode;
    /// <summary>
    /// Depth counter shared by UpdateNodes and SortNodes. Only at depth 0 do they suspend layout,
    /// remember the active object and reselect it afterwards.
    /// </summary>
    private int NodesHandlingRecursion;
    /// <summary>
    /// Set while code changes TV.SelectedNode itself. TV_AfterSelect then leaves ActiveNode and the
    /// panels untouched.
    /// </summary>
    private bool TVSelection;
    /// <summary>
    /// Set while ShowData copies model values into the controls. The edit handlers return at once
    /// while it is set, so filling a control neither writes the value back nor calls ShowData
    /// again.
    /// </summary>
    private bool DataShowing;

    #region InitializeComponent

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.OpenFileDialog OFD;
    private System.Windows.Forms.SaveFileDialog SFD;
    private ToolStripSeparator toolStripMenuItem1;
    private DalraRex.XTreeView TV;
    private Panel PComment;
    private TextBox TBComment;
    private Label label2;
    private Panel PInfo;
    private Label label3;
    private ToolStripMenuItem MIFile;
    private ToolStripMenuItem MIFileOpen;
    private ToolStripMenuItem MIFileSave;
    private ToolStripMenuItem MIFileSaveAs;
    private ToolStripMenuItem MIEdit;
    private ToolStripMenuItem MIEditAddRotor;
    private ToolStripSeparator toolStripMenuItem2;
    private ToolStripMenuItem MIFileExit;
    private ToolStripMenuItem MIEditNewProject;
    private ToolStripMenuItem MIEditRemove;
    private ToolStripSeparator toolStripSeparator1;
    private RichTextBox TBInfo;
    private OpenFileDialog OFDAlpha;
    private ToolStripMenuItem MICalculate;
    private ToolStripMenuItem MICalculateStart;
    private ToolStripMenuItem MICalculateLog;
    private ToolStripMenuItem MIResults;
    private ToolStripMenuItem MIResultsNewDiag;
    private Panel PEdit;
    private Panel XPRotor;
    private TabControl TabRotor;
    private TabPage TPRotor;
    private TabPage TPEx1;
    private TabPage TPEx2;
    private Panel XPControl;
    private TabControl TabControl;
    private TabPage TPControlStd;
    private DalraRex.EdDouble EdTIncr;
    private DalraRex.EdDouble EdTEnd;
    private DalraRex.EdDouble EdTStart;
    private TabPage TPControlExt;
    private Button BDefault;
    private Label label9;
    private NumericUpDown NUDCheckInterval;
    private ComboBox CBEqn;
    private ComboBox CBIntegration;
    private Label label8;
    private Label label7;
    private DalraRex.EdDouble EdEps;
    private DalraRex.EdDouble EdTol;
    private DalraRex.EdDouble EdInitdt;
    private TextBox TBProjectWarning;
    private Panel XPFrame;
    private CheckBox CBGravity;
    private DalraRex.EdDouble EdFrameRotInert;
    private DalraRex.EdDouble EdFrameMass;
    private Label label1;
    private Panel XPNoSelection;
    private Label LNoSelection;
    private Panel XPFriction;
    private Label label12;
    private DalraRex.EdDouble EdMpsi;
    private DalraRex.EdDouble Edmypsi;
    private DalraRex.EdDouble EdFy;
    private DalraRex.EdDouble Edmyy;
    private DalraRex.EdDouble EdFx;
    private DalraRex.EdDouble Edmyx;
    private Panel XPBearing;
    private Label label11;
    private DalraRex.EdDouble Edbpsi;
    private DalraRex.EdDouble Edcpsi;
    private DalraRex.EdDouble Edby;
    private DalraRex.EdDouble Edcy;
    private DalraRex.EdDouble Edbx;
    private DalraRex.EdDouble Edcx;
    private CheckBox CBSuspendRotor;
    private Panel PRotor;
    private ComboBox CBDriveRotDir;
    private Label label6;
    private DalraRex.EdDouble EdMaxRPM;
    private DalraRex.EdDouble EdDrivePressure;
    private DalraRex.EdDouble EdDriveVol;
    private Label label5;
    private DalraRex.EdDouble EdRotEta;
    private DalraRex.EdDouble EdRotXi;
    private Label label4;
    private Panel PEx1;
    private DalraRex.EdDouble EdEx1InitRPM;
    private DalraRex.EdDouble EdEx1InitPos;
    private DalraRex.EdDouble EdEx1RotInert;
    private DalraRex.EdDouble EdEx1Rad;
    private DalraRex.EdDouble EdEx1Mass;
    private Panel PEx2;
    private Button BImportAlpha;
    private Label LEx2MotionDescription;
    private Label label10;
    private DalraRex.EdDouble EdEx2InitPos;
    private DalraRex.EdDouble EdEx2RotInert;
    private DalraRex.EdDouble EdEx2Rad;
    private DalraRex.EdDouble EdEx2Mass;
    private ToolStripMenuItem MIHelp;
    private Button BClearAlpha;
    private Button BExportAlpha;
    private SaveFileDialog SFDAlpha;
    private DalraRex.EdDouble EdTorqueLoad;

    /// <summary>
    /// Builds all controls and stacks the six editor panels inside PEdit, so ShowPanel can show one
    /// at a time. Wires each editor's Changed, click or selection event to the handlers below, and
    /// applies localized texts and layout from the form resources. Both open dialogs allow multiple
    /// selection. CBGravity is wired to Click rather than CheckedChanged, and Panel2 of the split
    /// container keeps a fixed size when the form is resized.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FMain));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.TV = new DalraRex.XTreeView();
      this.PInfo = new System.Windows.Forms.Panel();
      this.TBInfo = new System.Windows.Forms.RichTextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.PComment = new System.Windows.Forms.Panel();
      this.TBComment = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.PEdit = new System.Windows.Forms.Panel();
      this.XPRotor = new System.Windows.Forms.Panel();
      this.TabRotor = new System.Windows.Forms.TabControl();
      this.TPRotor = new System.Windows.Forms.TabPage();
      this.PRotor = new System.Windows.Forms.Panel();
      this.EdTorqueLoad = new DalraRex.EdDouble();
      this.CBDriveRotDir = new System.Windows.Forms.ComboBox();
      this.label6 = new System.Windows.Forms.Label();
      this.EdMaxRPM = new DalraRex.EdDouble();
      this.EdDrivePressure = new DalraRex.EdDouble();
      this.EdDriveVol = new DalraRex.EdDouble();
      this.label5 = new System.Windows.Forms.Label();
      this.EdRotEta = new DalraRex.EdDouble();
      this.EdRotXi = new DalraRex.EdDouble();
      this.label4 = new System.Windows.Forms.Label();
      this.CBSuspendRotor = new System.Windows.Forms.CheckBox();
      this.TPEx1 = new System.Windows.Forms.TabPage();
      this.PEx1 = new System.Windows.Forms.Panel();
      this.EdEx1InitRPM = new DalraRex.EdDouble();
      this.EdEx1InitPos = new DalraRex.EdDouble();
      this.EdEx1RotInert = new DalraRex.EdDouble();
      this.EdEx1Rad = new DalraRex.EdDouble();
      this.EdEx1Mass = new DalraRex.EdDouble();
      this.TPEx2 = new System.Windows.Forms.TabPage();
      this.PEx2 = new System.Windows.Forms.Panel();
      this.BExportAlpha = new System.Windows.Forms.Button();
      this.BClearAlpha = new System.Windows.Forms.Button();
      this.BImportAlpha = new System.Windows.Forms.Button();
      this.LEx2MotionDescription = new System.Windows.Forms.Label();
      this.label10 = new System.Windows.Forms.Label();
      this.EdEx2InitPos = new DalraRex.EdDouble();
      this.EdEx2RotInert = new DalraRex.EdDouble();
      this.EdEx2Rad = new DalraRex.EdDouble();
      this.EdEx2Mass = new DalraRex.EdDouble();
      this.XPNoSelection = new System.Windows.Forms.Panel();
      this.LNoSelection = new System.Windows.Forms.Label();
      this.XPBearing = new System.Windows.Forms.Panel();
      this.label11 = new System.Windows.Forms.Label();
      this.Edbpsi = new DalraRex.EdDouble();
      this.Edcpsi = new DalraRex.EdDouble();
      this.Edby = new DalraRex.EdDouble();
      this.Edcy = new DalraRex.EdDouble();
      this.Edbx = new DalraRex.EdDouble();
      this.Edcx = new DalraRex.EdDouble();
      this.XPFriction = new System.Windows.Forms.Panel();
      this.label12 = new System.Windows.Forms.Label();
      this.EdMpsi = new DalraRex.EdDouble();
      this.Edmypsi = new DalraRex.EdDouble();
      this.EdFy = new DalraRex.EdDouble();
      this.Edmyy = new DalraRex.EdDouble();
      this.EdFx = new DalraRex.EdDouble();
      this.Edmyx = new DalraRex.EdDouble();
      this.XPFrame = new System.Windows.Forms.Panel();
      this.CBGravity = new System.Windows.Forms.CheckBox();
      this.EdFrameRotInert = new DalraRex.EdDouble();
      this.EdFrameMass = new DalraRex.EdDouble();
      this.label1 = new System.Windows.Forms.Label();
      this.XPControl = new System.Windows.Forms.Panel();
      this.TabControl = new System.Windows.Forms.TabControl();
      this.TPControlStd = new System.Windows.Forms.TabPage();
      this.EdTIncr = new DalraRex.EdDouble();
      this.EdTEnd = new DalraRex.EdDouble();
      this.EdTStart = new DalraRex.EdDouble();
      this.TPControlExt = new System.Windows.Forms.TabPage();
      this.BDefault = new System.Windows.Forms.Button();
      this.label9 = new System.Windows.Forms.Label();
      this.NUDCheckInterval = new System.Windows.Forms.NumericUpDown();
      this.CBEqn = new System.Windows.Forms.ComboBox();
      this.CBIntegration = new System.Windows.Forms.ComboBox();
      this.label8 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.TBProjectWarning = new System.Windows.Forms.TextBox();
      this.EdEps = new DalraRex.EdDouble();
      this.EdTol = new DalraRex.EdDouble();
      this.EdInitdt = new DalraRex.EdDouble();
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.MIFile = new System.Windows.Forms.ToolStripMenuItem();
      this.MIFileOpen = new System.Windows.Forms.ToolStripMenuItem();
      this.MIFileSave = new System.Windows.Forms.ToolStripMenuItem();
      this.MIFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.MIFileExit = new System.Windows.Forms.ToolStripMenuItem();
      this.MIEdit = new System.Windows.Forms.ToolStripMenuItem();
      this.MIEditNewProject = new System.Windows.Forms.ToolStripMenuItem();
      this.MIEditAddRotor = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.MIEditRemove = new System.Windows.Forms.ToolStripMenuItem();
      this.MICalculate = new System.Windows.Forms.ToolStripMenuItem();
      this.MICalculateStart = new System.Windows.Forms.ToolStripMenuItem();
      this.MICalculateLog = new System.Windows.Forms.ToolStripMenuItem();
      this.MIResults = new System.Windows.Forms.ToolStripMenuItem();
      this.MIResultsNewDiag = new System.Windows.Forms.ToolStripMenuItem();
      this.MIHelp = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.OFD = new System.Windows.Forms.OpenFileDialog();
      this.SFD = new System.Windows.Forms.SaveFileDialog();
      this.OFDAlpha = new System.Windows.Forms.OpenFileDialog();
      this.SFDAlpha = new System.Windows.Forms.SaveFileDialog();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.PInfo.SuspendLayout();
      this.PComment.SuspendLayout();
      this.PEdit.SuspendLayout();
      this.XPRotor.SuspendLayout();
      this.TabRotor.SuspendLayout();
      this.TPRotor.SuspendLayout();
      this.PRotor.SuspendLayout();
      this.TPEx1.SuspendLayout();
      this.PEx1.SuspendLayout();
      this.TPEx2.SuspendLayout();
      this.PEx2.SuspendLayout();
      this.XPNoSelection.SuspendLayout();
      this.XPBearing.SuspendLayout();
      this.XPFriction.SuspendLayout();
      this.XPFrame.SuspendLayout();
      this.XPControl.SuspendLayout();
      this.TabControl.SuspendLayout();
      this.TPControlStd.SuspendLayout();
      this.TPControlExt.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUDCheckInterval)).BeginInit();
      this.menuStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.TV);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.PInfo);
      this.splitContainer1.Panel2.Controls.Add(this.PComment);
      this.splitContainer1.Panel2.Controls.Add(this.PEdit);
      // 
      // TV
      // 
      resources.ApplyResources(this.TV, "TV");
      this.TV.HideSelection = false;
      this.TV.Name = "TV";
      this.TV.ReadOnly = true;
      this.TV.ShowNodeToolTips = true;
      this.TV.ShowRootLines = false;
      this.TV.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TV_AfterSelect);
      // 
      // PInfo
      // 
      this.PInfo.Controls.Add(this.TBInfo);
      this.PInfo.Controls.Add(this.label3);
      resources.ApplyResources(this.PInfo, "PInfo");
      this.PInfo.Name = "PInfo";
      // 
      // TBInfo
      // 
      this.TBInfo.BackColor = System.Drawing.SystemColors.Window;
      resources.ApplyResources(this.TBInfo, "TBInfo");
      this.TBInfo.Name = "TBInfo";
      this.TBInfo.ReadOnly = true;
      this.TBInfo.TabStop = false;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // PComment
      // 
      this.PComment.Controls.Add(this.TBComment);
      this.PComment.Controls.Add(this.label2);
      resources.ApplyResources(this.PComment, "PComment");
      this.PComment.Name = "PComment";
      // 
      // TBComment
      // 
      resources.ApplyResources(this.TBComment, "TBComment");
      this.TBComment.Name = "TBComment";
      this.TBComment.TextChanged += new System.EventHandler(this.TBComment_TextChanged);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // PEdit
      // 
      this.PEdit.Controls.Add(this.XPRotor);
      this.PEdit.Controls.Add(this.XPNoSelection);
      this.PEdit.Controls.Add(this.XPBearing);
      this.PEdit.Controls.Add(this.XPFriction);
      this.PEdit.Controls.Add(this.XPFrame);
      this.PEdit.Controls.Add(this.XPControl);
      resources.ApplyResources(this.PEdit, "PEdit");
      this.PEdit.Name = "PEdit";
      // 
      // XPRotor
      // 
      this.XPRotor.Controls.Add(this.TabRotor);
      resources.ApplyResources(this.XPRotor, "XPRotor");
      this.XPRotor.Name = "XPRotor";
      // 
      // TabRotor
      // 
      this.TabRotor.Controls.Add(this.TPRotor);
      this.TabRotor.Controls.Add(this.TPEx1);
      this.TabRotor.Controls.Add(this.TPEx2);
      resources.ApplyResources(this.TabRotor, "TabRotor");
      this.TabRotor.Name = "TabRotor";
      this.TabRotor.SelectedIndex = 0;
      // 
      // TPRotor
      // 
      this.TPRotor.BackColor = System.Drawing.SystemColors.Control;
      this.TPRotor.Controls.Add(this.PRotor);
      this.TPRotor.Controls.Add(this.CBSuspendRotor);
      resources.ApplyResources(this.TPRotor, "TPRotor");
      this.TPRotor.Name = "TPRotor";
      // 
      // PRotor
      // 
      this.PRotor.Controls.Add(this.EdTorqueLoad);
      this.PRotor.Controls.Add(this.CBDriveRotDir);
      this.PRotor.Controls.Add(this.label6);
      this.PRotor.Controls.Add(this.EdMaxRPM);
      this.PRotor.Controls.Add(this.EdDrivePressure);
      this.PRotor.Controls.Add(this.EdDriveVol);
      this.PRotor.Controls.Add(this.label5);
      this.PRotor.Controls.Add(this.EdRotEta);
      this.PRotor.Controls.Add(this.EdRotXi);
      this.PRotor.Controls.Add(this.label4);
      resources.ApplyResources(this.PRotor, "PRotor");
      this.PRotor.Name = "PRotor";
      // 
      // EdTorqueLoad
      // 
      this.EdTorqueLoad.Digits = 5;
      this.EdTorqueLoad.HideValue = false;
      resources.ApplyResources(this.EdTorqueLoad, "EdTorqueLoad");
      this.EdTorqueLoad.Name = "EdTorqueLoad";
      this.EdTorqueLoad.TextName = "Torque Load Coeff. b_µ=";
      this.EdTorqueLoad.TextUnit = "kgm²";
      this.EdTorqueLoad.Value = 0;
      this.EdTorqueLoad.WName = 135;
      this.EdTorqueLoad.WUnit = 40;
      this.EdTorqueLoad.Changed += new DalraRex.EdDoubleChanged(this.EdTorqueLoad_Changed);
      // 
      // CBDriveRotDir
      // 
      this.CBDriveRotDir.FormattingEnabled = true;
      this.CBDriveRotDir.Items.AddRange(new object[] {
            resources.GetString("CBDriveRotDir.Items"),
            resources.GetString("CBDriveRotDir.Items1"),
            resources.GetString("CBDriveRotDir.Items2")});
      resources.ApplyResources(this.CBDriveRotDir, "CBDriveRotDir");
      this.CBDriveRotDir.Name = "CBDriveRotDir";
      this.CBDriveRotDir.SelectedIndexChanged += new System.EventHandler(this.CBDriveRotDir_SelectedIndexChanged);
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // EdMaxRPM
      // 
      this.EdMaxRPM.Digits = 5;
      this.EdMaxRPM.HideValue = false;
      resources.ApplyResources(this.EdMaxRPM, "EdMaxRPM");
      this.EdMaxRPM.Name = "EdMaxRPM";
      this.EdMaxRPM.TextName = "Syn. Rot. Speed n_syn=";
      this.EdMaxRPM.TextUnit = "1/min";
      this.EdMaxRPM.Value = 0;
      this.EdMaxRPM.WName = 135;
      this.EdMaxRPM.WUnit = 40;
      this.EdMaxRPM.Changed += new DalraRex.EdDoubleChanged(this.EdMaxRPM_Changed);
      // 
      // EdDrivePressure
      // 
      this.EdDrivePressure.Digits = 5;
      this.EdDrivePressure.HideValue = false;
      resources.ApplyResources(this.EdDrivePressure, "EdDrivePressure");
      this.EdDrivePressure.Name = "EdDrivePressure";
      this.EdDrivePressure.TextName = "Turn. slip=";
      this.EdDrivePressure.TextUnit = "   ";
      this.EdDrivePressure.Value = 0;
      this.EdDrivePressure.WName = 135;
      this.EdDrivePressure.WUnit = 40;
      this.EdDrivePressure.Changed += new DalraRex.EdDoubleChanged(this.EdDrivePressure_Changed);
      // 
      // EdDriveVol
      // 
      this.EdDriveVol.Digits = 5;
      this.EdDriveVol.HideValue = false;
      resources.ApplyResources(this.EdDriveVol, "EdDriveVol");
      this.EdDriveVol.Name = "EdDriveVol";
      this.EdDriveVol.TextName = "Turnig momet M-kipp=  ";
      this.EdDriveVol.TextUnit = "N*m  ";
      this.EdDriveVol.Value = 0;
      this.EdDriveVol.WName = 135;
      this.EdDriveVol.WUnit = 40;
      this.EdDriveVol.Changed += new DalraRex.EdDoubleChanged(this.EdDriveVol_Changed);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // EdRotEta
      // 
      this.EdRotEta.Digits = 5;
      this.EdRotEta.HideValue = false;
      resources.ApplyResources(this.EdRotEta, "EdRotEta");
      this.EdRotEta.Name = "EdRotEta";
      this.EdRotEta.TextName = "η=";
      this.EdRotEta.TextUnit = "m";
      this.EdRotEta.Value = 0;
      this.EdRotEta.WName = 135;
      this.EdRotEta.WUnit = 40;
      this.EdRotEta.Changed += new DalraRex.EdDoubleChanged(this.EdRotEta_Changed);
      // 
      // EdRotXi
      // 
      this.EdRotXi.Digits = 5;
      this.EdRotXi.HideValue = false;
      resources.ApplyResources(this.EdRotXi, "EdRotXi");
      this.EdRotXi.Name = "EdRotXi";
      this.EdRotXi.TextName = "ξ=";
      this.EdRotXi.TextUnit = "m";
      this.EdRotXi.Value = 0;
      this.EdRotXi.WName = 135;
      this.EdRotXi.WUnit = 40;
      this.EdRotXi.Changed += new DalraRex.EdDoubleChanged(this.EdRotXi_Changed);
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // CBSuspendRotor
      // 
      resources.ApplyResources(this.CBSuspendRotor, "CBSuspendRotor");
      this.CBSuspendRotor.Name = "CBSuspendRotor";
      this.CBSuspendRotor.UseVisualStyleBackColor = true;
      this.CBSuspendRotor.CheckedChanged += new System.EventHandler(this.CBSuspendRotor_CheckedChanged);
      // 
      // TPEx1
      // 
      this.TPEx1.BackColor = System.Drawing.SystemColors.Control;
      this.TPEx1.Controls.Add(this.PEx1);
      resources.ApplyResources(this.TPEx1, "TPEx1");
      this.TPEx1.Name = "TPEx1";
      // 
      // PEx1
      // 
      this.PEx1.Controls.Add(this.EdEx1InitRPM);
      this.PEx1.Controls.Add(this.EdEx1InitPos);
      this.PEx1.Controls.Add(this.EdEx1RotInert);
      this.PEx1.Controls.Add(this.EdEx1Rad);
      this.PEx1.Controls.Add(this.EdEx1Mass);
      resources.ApplyResources(this.PEx1, "PEx1");
      this.PEx1.Name = "PEx1";
      // 
      // EdEx1InitRPM
      // 
      this.EdEx1InitRPM.Digits = 5;
      this.EdEx1InitRPM.HideValue = false;
      resources.ApplyResources(this.EdEx1InitRPM, "EdEx1InitRPM");
      this.EdEx1InitRPM.Name = "EdEx1InitRPM";
      this.EdEx1InitRPM.TextName = "Initial RPM n=";
      this.EdEx1InitRPM.TextUnit = "1/min";
      this.EdEx1InitRPM.Value = 0;
      this.EdEx1InitRPM.WName = 105;
      this.EdEx1InitRPM.WUnit = 40;
      this.EdEx1InitRPM.Changed += new DalraRex.EdDoubleChanged(this.EdEx1InitRPM_Changed);
      // 
      // EdEx1InitPos
      // 
      this.EdEx1InitPos.Digits = 5;
      this.EdEx1InitPos.HideValue = false;
      resources.ApplyResources(this.EdEx1InitPos, "EdEx1InitPos");
      this.EdEx1InitPos.Name = "EdEx1InitPos";
      this.EdEx1InitPos.TextName = "Initial Position φ_0=";
      this.EdEx1InitPos.TextUnit = "°";
      this.EdEx1InitPos.Value = 0;
      this.EdEx1InitPos.WName = 105;
      this.EdEx1InitPos.WUnit = 40;
      this.EdEx1InitPos.Changed += new DalraRex.EdDoubleChanged(this.EdEx1InitPos_Changed);
      // 
      // EdEx1RotInert
      // 
      this.EdEx1RotInert.Digits = 5;
      this.EdEx1RotInert.HideValue = false;
      resources.ApplyResources(this.EdEx1RotInert, "EdEx1RotInert");
      this.EdEx1RotInert.Name = "EdEx1RotInert";
      this.EdEx1RotInert.TextName = "Rot. Inertia J=";
      this.EdEx1RotInert.TextUnit = "kgm²";
      this.EdEx1RotInert.Value = 0;
      this.EdEx1RotInert.WName = 105;
      this.EdEx1RotInert.WUnit = 40;
      this.EdEx1RotInert.Changed += new DalraRex.EdDoubleChanged(this.EdEx1RotInert_Changed);
      // 
      // EdEx1Rad
      // 
      this.EdEx1Rad.Digits = 5;
      this.EdEx1Rad.HideValue = false;
      resources.ApplyResources(this.EdEx1Rad, "EdEx1Rad");
      this.EdEx1Rad.Name = "EdEx1Rad";
      this.EdEx1Rad.TextName = "Radius r=";
      this.EdEx1Rad.TextUnit = "m";
      this.EdEx1Rad.Value = 0;
      this.EdEx1Rad.WName = 105;
      this.EdEx1Rad.WUnit = 40;
      this.EdEx1Rad.Changed += new DalraRex.EdDoubleChanged(this.EdEx1Rad_Changed);
      // 
      // EdEx1Mass
      // 
      this.EdEx1Mass.Digits = 5;
      this.EdEx1Mass.HideValue = false;
      resources.ApplyResources(this.EdEx1Mass, "EdEx1Mass");
      this.EdEx1Mass.Name = "EdEx1Mass";
      this.EdEx1Mass.TextName = "Mass m=";
      this.EdEx1Mass.TextUnit = "kg";
      this.EdEx1Mass.Value = 0;
      this.EdEx1Mass.WName = 105;
      this.EdEx1Mass.WUnit = 40;
      this.EdEx1Mass.Changed += new DalraRex.EdDoubleChanged(this.EdEx1Mass_Changed);
      // 
      // TPEx2
      // 
      this.TPEx2.BackColor = System.Drawing.SystemColors.Control;
      this.TPEx2.Controls.Add(this.PEx2);
      resources.ApplyResources(this.TPEx2, "TPEx2");
      this.TPEx2.Name = "TPEx2";
      // 
      // PEx2
      // 
      this.PEx2.Controls.Add(this.BExportAlpha);
      this.PEx2.Controls.Add(this.BClearAlpha);
      this.PEx2.Controls.Add(this.BImportAlpha);
      this.PEx2.Controls.Add(this.LEx2MotionDescription);
      this.PEx2.Controls.Add(this.label10);
      this.PEx2.Controls.Add(this.EdEx2InitPos);
      this.PEx2.Controls.Add(this.EdEx2RotInert);
      this.PEx2.Controls.Add(this.EdEx2Rad);
      this.PEx2.Controls.Add(this.EdEx2Mass);
      resources.ApplyResources(this.PEx2, "PEx2");
      this.PEx2.Name = "PEx2";
      // 
      // BExportAlpha
      // 
      resources.ApplyResources(this.BExportAlpha, "BExportAlpha");
      this.BExportAlpha.Name = "BExportAlpha";
      this.BExportAlpha.UseVisualStyleBackColor = true;
      this.BExportAlpha.Click += new System.EventHandler(this.BExportAlpha_Click);
      // 
      // BClearAlpha
      // 
      resources.ApplyResources(this.BClearAlpha, "BClearAlpha");
      this.BClearAlpha.Name = "BClearAlpha";
      this.BClearAlpha.UseVisualStyleBackColor = true;
      this.BClearAlpha.Click += new System.EventHandler(this.BClearAlpha_Click);
      // 
      // BImportAlpha
      // 
      resources.ApplyResources(this.BImportAlpha, "BImportAlpha");
      this.BImportAlpha.Name = "BImportAlpha";
      this.BImportAlpha.UseVisualStyleBackColor = true;
      this.BImportAlpha.Click += new System.EventHandler(this.BImportAlpha_Click);
      // 
      // LEx2MotionDescription
      // 
      this.LEx2MotionDescription.AutoEllipsis = true;
      this.LEx2MotionDescription.BackColor = System.Drawing.SystemColors.Window;
      resources.ApplyResources(this.LEx2MotionDescription, "LEx2MotionDescription");
      this.LEx2MotionDescription.Name = "LEx2MotionDescription";
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // EdEx2InitPos
      // 
      this.EdEx2InitPos.Digits = 5;
      this.EdEx2InitPos.HideValue = false;
      resources.ApplyResources(this.EdEx2InitPos, "EdEx2InitPos");
      this.EdEx2InitPos.Name = "EdEx2InitPos";
      this.EdEx2InitPos.TextName = "Initial Position φ_0=";
      this.EdEx2InitPos.TextUnit = "°";
      this.EdEx2InitPos.Value = 0;
      this.EdEx2InitPos.WName = 105;
      this.EdEx2InitPos.WUnit = 40;
      this.EdEx2InitPos.Changed += new DalraRex.EdDoubleChanged(this.EdEx2InitPos_Changed);
      // 
      // EdEx2RotInert
      // 
      this.EdEx2RotInert.Digits = 5;
      this.EdEx2RotInert.HideValue = false;
      resources.ApplyResources(this.EdEx2RotInert, "EdEx2RotInert");
      this.EdEx2RotInert.Name = "EdEx2RotInert";
      this.EdEx2RotInert.TextName = "Rot. Inertia J=";
      this.EdEx2RotInert.TextUnit = "kgm²";
      this.EdEx2RotInert.Value = 0;
      this.EdEx2RotInert.WName = 105;
      this.EdEx2RotInert.WUnit = 40;
      this.EdEx2RotInert.Changed += new DalraRex.EdDoubleChanged(this.EdEx2RotInert_Changed);
      // 
      // EdEx2Rad
      // 
      this.EdEx2Rad.Digits = 5;
      this.EdEx2Rad.HideValue = false;
      resources.ApplyResources(this.EdEx2Rad, "EdEx2Rad");
      this.EdEx2Rad.Name = "EdEx2Rad";
      this.EdEx2Rad.TextName = "Radius r=";
      this.EdEx2Rad.TextUnit = "m";
      this.EdEx2Rad.Value = 0;
      this.EdEx2Rad.WName = 105;
      this.EdEx2Rad.WUnit = 40;
      this.EdEx2Rad.Changed += new DalraRex.EdDoubleChanged(this.EdEx2Rad_Changed);
      // 
      // EdEx2Mass
      // 
      this.EdEx2Mass.Digits = 5;
      this.EdEx2Mass.HideValue = false;
      resources.ApplyResources(this.EdEx2Mass, "EdEx2Mass");
      this.EdEx2Mass.Name = "EdEx2Mass";
      this.EdEx2Mass.TextName = "Mass m=";
      this.EdEx2Mass.TextUnit = "kg";
      this.EdEx2Mass.Value = 0;
      this.EdEx2Mass.WName = 105;
      this.EdEx2Mass.WUnit = 40;
      this.EdEx2Mass.Changed += new DalraRex.EdDoubleChanged(this.EdEx2Mass_Changed);
      // 
      // XPNoSelection
      // 
      this.XPNoSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.XPNoSelection.Controls.Add(this.LNoSelection);
      resources.ApplyResources(this.XPNoSelection, "XPNoSelection");
      this.XPNoSelection.Name = "XPNoSelection";
      // 
      // LNoSelection
      // 
      resources.ApplyResources(this.LNoSelection, "LNoSelection");
      this.LNoSelection.Name = "LNoSelection";
      // 
      // XPBearing
      // 
      this.XPBearing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.XPBearing.Controls.Add(this.label11);
      this.XPBearing.Controls.Add(this.Edbpsi);
      this.XPBearing.Controls.Add(this.Edcpsi);
      this.XPBearing.Controls.Add(this.Edby);
      this.XPBearing.Controls.Add(this.Edcy);
      this.XPBearing.Controls.Add(this.Edbx);
      this.XPBearing.Controls.Add(this.Edcx);
      resources.ApplyResources(this.XPBearing, "XPBearing");
      this.XPBearing.Name = "XPBearing";
      // 
      // label11
      // 
      resources.ApplyResources(this.label11, "label11");
      this.label11.Name = "label11";
      // 
      // Edbpsi
      // 
      this.Edbpsi.Digits = 5;
      this.Edbpsi.HideValue = false;
      resources.ApplyResources(this.Edbpsi, "Edbpsi");
      this.Edbpsi.Name = "Edbpsi";
      this.Edbpsi.TextName = "b_ψ =";
      this.Edbpsi.TextUnit = "Nsm";
      this.Edbpsi.Value = 0;
      this.Edbpsi.WName = 50;
      this.Edbpsi.WUnit = 50;
      this.Edbpsi.Changed += new DalraRex.EdDoubleChanged(this.Edbpsi_Changed);
      // 
      // Edcpsi
      // 
      this.Edcpsi.Digits = 5;
      this.Edcpsi.HideValue = false;
      resources.ApplyResources(this.Edcpsi, "Edcpsi");
      this.Edcpsi.Name = "Edcpsi";
      this.Edcpsi.TextName = "c_ψ =";
      this.Edcpsi.TextUnit = "Nm";
      this.Edcpsi.Value = 0;
      this.Edcpsi.WName = 50;
      this.Edcpsi.WUnit = 50;
      this.Edcpsi.Changed += new DalraRex.EdDoubleChanged(this.Edcpsi_Changed);
      // 
      // Edby
      // 
      this.Edby.Digits = 5;
      this.Edby.HideValue = false;
      resources.ApplyResources(this.Edby, "Edby");
      this.Edby.Name = "Edby";
      this.Edby.TextName = "b_y =";
      this.Edby.TextUnit = "Ns/m";
      this.Edby.Value = 0;
      this.Edby.WName = 50;
      this.Edby.WUnit = 50;
      this.Edby.Changed += new DalraRex.EdDoubleChanged(this.Edby_Changed);
      // 
      // Edcy
      // 
      this.Edcy.Digits = 5;
      this.Edcy.HideValue = false;
      resources.ApplyResources(this.Edcy, "Edcy");
      this.Edcy.Name = "Edcy";
      this.Edcy.TextName = "c_y =";
      this.Edcy.TextUnit = "N/m";
      this.Edcy.Value = 0;
      this.Edcy.WName = 50;
      this.Edcy.WUnit = 50;
      this.Edcy.Changed += new DalraRex.EdDoubleChanged(this.Edcy_Changed);
      // 
      // Edbx
      // 
      this.Edbx.Digits = 5;
      this.Edbx.HideValue = false;
      resources.ApplyResources(this.Edbx, "Edbx");
      this.Edbx.Name = "Edbx";
      this.Edbx.TextName = "b_x =";
      this.Edbx.TextUnit = "Ns/m";
      this.Edbx.Value = 0;
      this.Edbx.WName = 50;
      this.Edbx.WUnit = 50;
      this.Edbx.Changed += new DalraRex.EdDoubleChanged(this.Edbx_Changed);
      // 
      // Edcx
      // 
      this.Edcx.Digits = 5;
      this.Edcx.HideValue = false;
      resources.ApplyResources(this.Edcx, "Edcx");
      this.Edcx.Name = "Edcx";
      this.Edcx.TextName = "c_x =";
      this.Edcx.TextUnit = "N/m";
      this.Edcx.Value = 0;
      this.Edcx.WName = 50;
      this.Edcx.WUnit = 50;
      this.Edcx.Changed += new DalraRex.EdDoubleChanged(this.Edcx_Changed);
      // 
      // XPFriction
      // 
      this.XPFriction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.XPFriction.Controls.Add(this.label12);
      this.XPFriction.Controls.Add(this.EdMpsi);
      this.XPFriction.Controls.Add(this.Edmypsi);
      this.XPFriction.Controls.Add(this.EdFy);
      this.XPFriction.Controls.Add(this.Edmyy);
      this.XPFriction.Controls.Add(this.EdFx);
      this.XPFriction.Controls.Add(this.Edmyx);
      resources.ApplyResources(this.XPFriction, "XPFriction");
      this.XPFriction.Name = "XPFriction";
      // 
      // label12
      // 
      resources.ApplyResources(this.label12, "label12");
      this.label12.Name = "label12";
      // 
      // EdMpsi
      // 
      this.EdMpsi.Digits = 5;
      this.EdMpsi.HideValue = false;
      resources.ApplyResources(this.EdMpsi, "EdMpsi");
      this.EdMpsi.Name = "EdMpsi";
      this.EdMpsi.TextName = "M_ψ =";
      this.EdMpsi.TextUnit = "Nm";
      this.EdMpsi.Value = 0;
      this.EdMpsi.WName = 50;
      this.EdMpsi.WUnit = 50;
      this.EdMpsi.Changed += new DalraRex.EdDoubleChanged(this.EdMpsi_Changed);
      // 
      // Edmypsi
      // 
      this.Edmypsi.Digits = 5;
      this.Edmypsi.HideValue = false;
      resources.ApplyResources(this.Edmypsi, "Edmypsi");
      this.Edmypsi.Name = "Edmypsi";
      this.Edmypsi.TextName = "µ_ψ =";
      this.Edmypsi.TextUnit = "";
      this.Edmypsi.Value = 0;
      this.Edmypsi.WName = 50;
      this.Edmypsi.WUnit = 50;
      this.Edmypsi.Changed += new DalraRex.EdDoubleChanged(this.Edmypsi_Changed);
      // 
      // EdFy
      // 
      this.EdFy.Digits = 5;
      this.EdFy.HideValue = false;
      resources.ApplyResources(this.EdFy, "EdFy");
      this.EdFy.Name = "EdFy";
      this.EdFy.TextName = "F_y =";
      this.EdFy.TextUnit = "N";
      this.EdFy.Value = 0;
      this.EdFy.WName = 50;
      this.EdFy.WUnit = 50;
      this.EdFy.Changed += new DalraRex.EdDoubleChanged(this.EdFy_Changed);
      // 
      // Edmyy
      // 
      this.Edmyy.Digits = 5;
      this.Edmyy.HideValue = false;
      resources.ApplyResources(this.Edmyy, "Edmyy");
      this.Edmyy.Name = "Edmyy";
      this.Edmyy.TextName = "µ_y =";
      this.Edmyy.TextUnit = "";
      this.Edmyy.Value = 0;
      this.Edmyy.WName = 50;
      this.Edmyy.WUnit = 50;
      this.Edmyy.Changed += new DalraRex.EdDoubleChanged(this.Edmyy_Changed);
      // 
      // EdFx
      // 
      this.EdFx.Digits = 5;
      this.EdFx.HideValue = false;
      resources.ApplyResources(this.EdFx, "EdFx");
      this.EdFx.Name = "EdFx";
      this.EdFx.TextName = "F_x =";
      this.EdFx.TextUnit = "N";
      this.EdFx.Value = 0;
      this.EdFx.WName = 50;
      this.EdFx.WUnit = 50;
      this.EdFx.Changed += new DalraRex.EdDoubleChanged(this.EdFx_Changed);
      // 
      // Edmyx
      // 
      this.Edmyx.Digits = 5;
      this.Edmyx.HideValue = false;
      resources.ApplyResources(this.Edmyx, "Edmyx");
      this.Edmyx.Name = "Edmyx";
      this.Edmyx.TextName = "µ_x =";
      this.Edmyx.TextUnit = "";
      this.Edmyx.Value = 0;
      this.Edmyx.WName = 50;
      this.Edmyx.WUnit = 50;
      this.Edmyx.Changed += new DalraRex.EdDoubleChanged(this.Edmyx_Changed);
      // 
      // XPFrame
      // 
      this.XPFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.XPFrame.Controls.Add(this.CBGravity);
      this.XPFrame.Controls.Add(this.EdFrameRotInert);
      this.XPFrame.Controls.Add(this.EdFrameMass);
      this.XPFrame.Controls.Add(this.label1);
      resources.ApplyResources(this.XPFrame, "XPFrame");
      this.XPFrame.Name = "XPFrame";
      // 
      // CBGravity
      // 
      resources.ApplyResources(this.CBGravity, "CBGravity");
      this.CBGravity.Name = "CBGravity";
      this.CBGravity.UseVisualStyleBackColor = true;
      this.CBGravity.Click += new System.EventHandler(this.CBGravity_CheckedChanged);
      // 
      // EdFrameRotInert
      // 
      this.EdFrameRotInert.Digits = 5;
      this.EdFrameRotInert.HideValue = false;
      resources.ApplyResources(this.EdFrameRotInert, "EdFrameRotInert");
      this.EdFrameRotInert.Name = "EdFrameRotInert";
      this.EdFrameRotInert.TextName = "Rot. Inertia J=";
      this.EdFrameRotInert.TextUnit = "kgm²";
      this.EdFrameRotInert.Value = 0;
      this.EdFrameRotInert.WName = 85;
      this.EdFrameRotInert.WUnit = 40;
      this.EdFrameRotInert.Changed += new DalraRex.EdDoubleChanged(this.EdFrameRotInert_Changed);
      // 
      // EdFrameMass
      // 
      this.EdFrameMass.Digits = 5;
      this.EdFrameMass.HideValue = false;
      resources.ApplyResources(this.EdFrameMass, "EdFrameMass");
      this.EdFrameMass.Name = "EdFrameMass";
      this.EdFrameMass.TextName = "Mass m=";
      this.EdFrameMass.TextUnit = "kg";
      this.EdFrameMass.Value = 0;
      this.EdFrameMass.WName = 85;
      this.EdFrameMass.WUnit = 40;
      this.EdFrameMass.Changed += new DalraRex.EdDoubleChanged(this.EdFrameMass_Changed);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // XPControl
      // 
      this.XPControl.Controls.Add(this.TabControl);
      resources.ApplyResources(this.XPControl, "XPControl");
      this.XPControl.Name = "XPControl";
      // 
      // TabControl
      // 
      this.TabControl.Controls.Add(this.TPControlStd);
      this.TabControl.Controls.Add(this.TPControlExt);
      resources.ApplyResources(this.TabControl, "TabControl");
      this.TabControl.Name = "TabControl";
      this.TabControl.SelectedIndex = 0;
      // 
      // TPControlStd
      // 
      this.TPControlStd.BackColor = System.Drawing.SystemColors.Control;
      this.TPControlStd.Controls.Add(this.EdTIncr);
      this.TPControlStd.Controls.Add(this.EdTEnd);
      this.TPControlStd.Controls.Add(this.EdTStart);
      resources.ApplyResources(this.TPControlStd, "TPControlStd");
      this.TPControlStd.Name = "TPControlStd";
      // 
      // EdTIncr
      // 
      this.EdTIncr.Digits = 5;
      this.EdTIncr.HideValue = false;
      resources.ApplyResources(this.EdTIncr, "EdTIncr");
      this.EdTIncr.Name = "EdTIncr";
      this.EdTIncr.TextName = "Time Increment Δt=";
      this.EdTIncr.TextUnit = "s";
      this.EdTIncr.Value = 0;
      this.EdTIncr.WName = 100;
      this.EdTIncr.WUnit = 40;
      this.EdTIncr.Changed += new DalraRex.EdDoubleChanged(this.EdTIncr_Changed);
      // 
      // EdTEnd
      // 
      this.EdTEnd.Digits = 5;
      this.EdTEnd.HideValue = false;
      resources.ApplyResources(this.EdTEnd, "EdTEnd");
      this.EdTEnd.Name = "EdTEnd";
      this.EdTEnd.TextName = "End Time t_E=";
      this.EdTEnd.TextUnit = "s";
      this.EdTEnd.Value = 0;
      this.EdTEnd.WName = 100;
      this.EdTEnd.WUnit = 40;
      this.EdTEnd.Changed += new DalraRex.EdDoubleChanged(this.EdTEnd_Changed);
      // 
      // EdTStart
      // 
      this.EdTStart.Digits = 5;
      this.EdTStart.HideValue = false;
      resources.ApplyResources(this.EdTStart, "EdTStart");
      this.EdTStart.Name = "EdTStart";
      this.EdTStart.TextName = "Start Time t_S=";
      this.EdTStart.TextUnit = "s";
      this.EdTStart.Value = 0;
      this.EdTStart.WName = 100;
      this.EdTStart.WUnit = 40;
      this.EdTStart.Changed += new DalraRex.EdDoubleChanged(this.EdTStart_Changed);
      // 
      // TPControlExt
      // 
      this.TPControlExt.BackColor = System.Drawing.SystemColors.Control;
      this.TPControlExt.Controls.Add(this.BDefault);
      this.TPControlExt.Controls.Add(this.label9);
      this.TPControlExt.Controls.Add(this.NUDCheckInterval);
      this.TPControlExt.Controls.Add(this.CBEqn);
      this.TPControlExt.Controls.Add(this.CBIntegration);
      this.TPControlExt.Controls.Add(this.label8);
      this.TPControlExt.Controls.Add(this.label7);
      this.TPControlExt.Controls.Add(this.TBProjectWarning);
      this.TPControlExt.Controls.Add(this.EdEps);
      this.TPControlExt.Controls.Add(this.EdTol);
      this.TPControlExt.Controls.Add(this.EdInitdt);
      resources.ApplyResources(this.TPControlExt, "TPControlExt");
      this.TPControlExt.Name = "TPControlExt";
      // 
      // BDefault
      // 
      resources.ApplyResources(this.BDefault, "BDefault");
      this.BDefault.Name = "BDefault";
      this.BDefault.UseVisualStyleBackColor = true;
      this.BDefault.Click += new System.EventHandler(this.BDefault_Click);
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // NUDCheckInterval
      // 
      resources.ApplyResources(this.NUDCheckInterval, "NUDCheckInterval");
      this.NUDCheckInterval.Name = "NUDCheckInterval";
      this.NUDCheckInterval.ValueChanged += new System.EventHandler(this.NUDCheckInterval_ValueChanged);
      // 
      // CBEqn
      // 
      this.CBEqn.FormattingEnabled = true;
      this.CBEqn.Items.AddRange(new object[] {
            resources.GetString("CBEqn.Items"),
            resources.GetString("CBEqn.Items1")});
      resources.ApplyResources(this.CBEqn, "CBEqn");
      this.CBEqn.Name = "CBEqn";
      this.CBEqn.SelectedIndexChanged += new System.EventHandler(this.CBEqn_SelectedIndexChanged);
      // 
      // CBIntegration
      // 
      this.CBIntegration.FormattingEnabled = true;
      this.CBIntegration.Items.AddRange(new object[] {
            resources.GetString("CBIntegration.Items"),
            resources.GetString("CBIntegration.Items1"),
            resources.GetString("CBIntegration.Items2"),
            resources.GetString("CBIntegration.Items3")});
      resources.ApplyResources(this.CBIntegration, "CBIntegration");
      this.CBIntegration.Name = "CBIntegration";
      this.CBIntegration.SelectedIndexChanged += new System.EventHandler(this.CBIntegration_SelectedIndexChanged);
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // TBProjectWarning
      // 
      this.TBProjectWarning.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
      this.TBProjectWarning.BorderStyle = System.Windows.Forms.BorderStyle.None;
      resources.ApplyResources(this.TBProjectWarning, "TBProjectWarning");
      this.TBProjectWarning.Name = "TBProjectWarning";
      this.TBProjectWarning.ReadOnly = true;
      // 
      // EdEps
      // 
      this.EdEps.Digits = 5;
      this.EdEps.HideValue = false;
      resources.ApplyResources(this.EdEps, "EdEps");
      this.EdEps.Name = "EdEps";
      this.EdEps.TextName = "Convergence Limit eps=";
      this.EdEps.TextUnit = "";
      this.EdEps.Value = 0;
      this.EdEps.WName = 130;
      this.EdEps.WUnit = 40;
      this.EdEps.Changed += new DalraRex.EdDoubleChanged(this.EdEps_Changed);
      // 
      // EdTol
      // 
      this.EdTol.Digits = 5;
      this.EdTol.HideValue = false;
      resources.ApplyResources(this.EdTol, "EdTol");
      this.EdTol.Name = "EdTol";
      this.EdTol.TextName = "Accuracy tol=";
      this.EdTol.TextUnit = "";
      this.EdTol.Value = 0;
      this.EdTol.WName = 130;
      this.EdTol.WUnit = 40;
      this.EdTol.Changed += new DalraRex.EdDoubleChanged(this.EdTol_Changed);
      // 
      // EdInitdt
      // 
      this.EdInitdt.Digits = 5;
      this.EdInitdt.HideValue = false;
      resources.ApplyResources(this.EdInitdt, "EdInitdt");
      this.EdInitdt.Name = "EdInitdt";
      this.EdInitdt.TextName = "Initial Step Width Δt_0=";
      this.EdInitdt.TextUnit = "s";
      this.EdInitdt.Value = 0;
      this.EdInitdt.WName = 130;
      this.EdInitdt.WUnit = 40;
      this.EdInitdt.Changed += new DalraRex.EdDoubleChanged(this.EdInitdt_Changed);
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MIFile,
            this.MIEdit,
            this.MICalculate,
            this.MIResults,
            this.MIHelp});
      resources.ApplyResources(this.menuStrip1, "menuStrip1");
      this.menuStrip1.Name = "menuStrip1";
      // 
      // MIFile
      // 
      this.MIFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MIFileOpen,
            this.MIFileSave,
            this.MIFileSaveAs,
            this.toolStripMenuItem2,
            this.MIFileExit});
      this.MIFile.Name = "MIFile";
      resources.ApplyResources(this.MIFile, "MIFile");
      this.MIFile.DropDownOpening += new System.EventHandler(this.MIFile_DropDownOpening);
      // 
      // MIFileOpen
      // 
      this.MIFileOpen.Name = "MIFileOpen";
      resources.ApplyResources(this.MIFileOpen, "MIFileOpen");
      this.MIFileOpen.Click += new System.EventHandler(this.MIFileOpen_Click);
      // 
      // MIFileSave
      // 
      this.MIFileSave.Name = "MIFileSave";
      resources.ApplyResources(this.MIFileSave, "MIFileSave");
      this.MIFileSave.Click += new System.EventHandler(this.MIFileSave_Click);
      // 
      // MIFileSaveAs
      // 
      this.MIFileSaveAs.Name = "MIFileSaveAs";
      resources.ApplyResources(this.MIFileSaveAs, "MIFileSaveAs");
      this.MIFileSaveAs.Click += new System.EventHandler(this.MIFileSaveAs_Click);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
      // 
      // MIFileExit
      // 
      this.MIFileExit.Name = "MIFileExit";
      resources.ApplyResources(this.MIFileExit, "MIFileExit");
      this.MIFileExit.Click += new System.EventHandler(this.MIFileExit_Click);
      // 
      // MIEdit
      // 
      this.MIEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MIEditNewProject,
            this.MIEditAddRotor,
            this.toolStripSeparator1,
            this.MIEditRemove});
      this.MIEdit.Name = "MIEdit";
      resources.ApplyResources(this.MIEdit, "MIEdit");
      this.MIEdit.DropDownOpening += new System.EventHandler(this.MIEdit_DropDownOpening);
      // 
      // MIEditNewProject
      // 
      this.MIEditNewProject.Name = "MIEditNewProject";
      resources.ApplyResources(this.MIEditNewProject, "MIEditNewProject");
      this.MIEditNewProject.Click += new System.EventHandler(this.MIEditNewProject_Click);
      // 
      // MIEditAddRotor
      // 
      this.MIEditAddRotor.Name = "MIEditAddRotor";
      resources.ApplyResources(this.MIEditAddRotor, "MIEditAddRotor");
      this.MIEditAddRotor.Click += new System.EventHandler(this.MIEditAddRotor_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // MIEditRemove
      // 
      this.MIEditRemove.Name = "MIEditRemove";
      resources.ApplyResources(this.MIEditRemove, "MIEditRemove");
      this.MIEditRemove.Click += new System.EventHandler(this.MIEditRemove_Click);
      // 
      // MICalculate
      // 
      this.MICalculate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MICalculateStart,
            this.MICalculateLog});
      this.MICalculate.Name = "MICalculate";
      resources.ApplyResources(this.MICalculate, "MICalculate");
      this.MICalculate.DropDownOpening += new System.EventHandler(this.MICalculate_DropDownOpening);
      // 
      // MICalculateStart
      // 
      this.MICalculateStart.Name = "MICalculateStart";
      resources.ApplyResources(this.MICalculateStart, "MICalculateStart");
      this.MICalculateStart.Click += new System.EventHandler(this.MICalculateStart_Click);
      // 
      // MICalculateLog
      // 
      this.MICalculateLog.Name = "MICalculateLog";
      resources.ApplyResources(this.MICalculateLog, "MICalculateLog");
      this.MICalculateLog.Click += new System.EventHandler(this.MICalculateLog_Click);
      // 
      // MIResults
      // 
      this.MIResults.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MIResultsNewDiag});
      this.MIResults.Name = "MIResults";
      resources.ApplyResources(this.MIResults, "MIResults");
      this.MIResults.DropDownOpening += new System.EventHandler(this.MIResults_DropDownOpening);
      // 
      // MIResultsNewDiag
      // 
      this.MIResultsNewDiag.Name = "MIResultsNewDiag";
      resources.ApplyResources(this.MIResultsNewDiag, "MIResultsNewDiag");
      this.MIResultsNewDiag.Click += new System.EventHandler(this.MIResultsNewDiag_Click);
      // 
      // MIHelp
      // 
      this.MIHelp.Name = "MIHelp";
      resources.ApplyResources(this.MIHelp, "MIHelp");
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
      // 
      // OFD
      // 
      this.OFD.AddExtension = false;
      resources.ApplyResources(this.OFD, "OFD");
      this.OFD.Multiselect = true;
      this.OFD.RestoreDirectory = true;
      // 
      // SFD
      // 
      resources.ApplyResources(this.SFD, "SFD");
      this.SFD.RestoreDirectory = true;
      // 
      // OFDAlpha
      // 
      this.OFDAlpha.AddExtension = false;
      resources.ApplyResources(this.OFDAlpha, "OFDAlpha");
      this.OFDAlpha.Multiselect = true;
      this.OFDAlpha.RestoreDirectory = true;
      // 
      // SFDAlpha
      // 
      resources.ApplyResources(this.SFDAlpha, "SFDAlpha");
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer1);
      this.Controls.Add(this.menuStrip1);
      this.MainMenuStrip = this.menuStrip1;
      this.Name = "FMain";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FMain_FormClosing);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.PInfo.ResumeLayout(false);
      this.PInfo.PerformLayout();
      this.PComment.ResumeLayout(false);
      this.PComment.PerformLayout();
      this.PEdit.ResumeLayout(false);
      this.XPRotor.ResumeLayout(false);
      this.TabRotor.ResumeLayout(false);
      this.TPRotor.ResumeLayout(false);
      this.TPRotor.PerformLayout();
      this.PRotor.ResumeLayout(false);
      this.PRotor.PerformLayout();
      this.TPEx1.ResumeLayout(false);
      this.PEx1.ResumeLayout(false);
      this.TPEx2.ResumeLayout(false);
      this.PEx2.ResumeLayout(false);
      this.PEx2.PerformLayout();
      this.XPNoSelection.ResumeLayout(false);
      this.XPBearing.ResumeLayout(false);
      this.XPBearing.PerformLayout();
      this.XPFriction.ResumeLayout(false);
      this.XPFriction.PerformLayout();
      this.XPFrame.ResumeLayout(false);
      this.XPFrame.PerformLayout();
      this.XPControl.ResumeLayout(false);
      this.TabControl.ResumeLayout(false);
      this.TPControlStd.ResumeLayout(false);
      this.TPControlExt.ResumeLayout(false);
      this.TPControlExt.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUDCheckInterval)).EndInit();
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Disposes the component container, if any, when disposing, then lets the base form release
    /// its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    #endregion
    #region Constructors
    /// <summary>
    /// InitializeComponent must run first so the controls exist. NoSelection then shows the empty
    /// panel, and InitHelp appends the help topics to the Help menu.
    /// </summary>
    public FMain()
    {
      this.InitializeComponent();
      this.NoSelection();
      this.InitHelp();
    }
    #endregion
    #region InitHelp
    /// <summary>
    /// Adds one Help menu item per pair HelpHeadline[i] and HelpFile[i], keeping the file string in
    /// Tag for MIHelpTopic_Click.
    /// </summary>
    private void InitHelp()
    {
      // Count is the shorter of the two array lengths, so extra entries are ignored: 5 headlines
      // and 4 files give 4 menu items.
      int Count = (vibSIMData.Resources.HelpHeadline.Length < vibSIMData.Resources.HelpFile.Length) ? vibSIMData.Resources.HelpHeadline.Length : vibSIMData.Resources.HelpFile.Length;
      for (int i = 0; i < Count; i++)
      {
        System.Windows.Forms.ToolStripMenuItem tsmi = new System.Windows.Forms.ToolStripMenuItem(vibSIMData.Resources.HelpHeadline[i]);
        tsmi.Tag = vibSIMData.Resources.HelpFile[i];
        tsmi.Click += new System.EventHandler(MIHelpTopic_Click);
        this.MIHelp.DropDownItems.Add(tsmi);
      } // for
    } // InitHelp
    #endregion

    #region General stuff

    #region GetNodeText
    /// <summary>
    /// Text callback handed to every XTreeNode, so UpdateText recomputes a label from the node's
    /// Tag. A null node or Tag gives an empty string, and a non-TInputBase Tag gives a fixed
    /// fallback text. TProject is tested before the other types.
    /// </summary>
    private string GetNodeText(XTreeNode tn)
    {
      if (tn == null)
        return "";
      if (tn.Tag == null)
        return "";
      if (!(tn.Tag is TInputBase))
        return "no TInputBase";

      if (tn.Tag is TProject)
      {
        TProject P = (TProject)tn.Tag;
        return P.ToString();
      } // if (tn.Tag is TProject)
      if (tn.Tag is TFrame)
        return vibSIMData.Resources.FrameTag;
      if (tn.Tag is TRotor)
      {
        TRotor R = (TRotor)tn.Tag;
        if (((TInputBase)tn.Tag).IsSuspended)
          return string.Format("/* {0} {1} */", vibSIMData.Resources.RotorTag, R.Index());
        return string.Format("{0} {1}", vibSIMData.Resources.RotorTag, R.Index());
      } // if (tn.Tag is TRotor)
      if (tn.Tag is TBearing)
        return vibSIMData.Resources.BearingTag;
      if (tn.Tag is TFriction)
        return vibSIMData.Resources.FrictionTag;

      return "Unknown TInputBase Descendant";
    } // GetNodeText
    #endregion
    #region FindNode
    /// <summary>
    /// Depth-first search below TN for the node whose Tag is the very same object as TO (reference
    /// comparison). Each child is checked before its own subtree is searched. Returns null when TO
    /// is null, is not a TInputBase, or is not found.
    /// </summary>
    private XTreeNode FindNode(TreeNode TN, object TO)
    {
      XTreeNode Node = null;
      if (TO == null)
        return Node;
      if (!(TO is TInputBase))
        return Node;

      for (int j = 0; j < TN.Nodes.Count; j++)
      {
        if (TN.Nodes[j].Tag == TO)
          return (XTreeNode)TN.Nodes[j];
        Node = this.FindNode(TN.Nodes[j], TO);
        if (Node != null)
          return Node;
      } // for j
      return Node;
    } // FindNode

    /// <summary>
    /// Entry point over the whole tree: tries each root node and then its subtree, returning the
    /// first match or null.
    /// </summary>
    public XTreeNode FindNode(object TO)
    {
      XTreeNode Node = null;
      if (TO == null)
        return Node;
      if (!(TO is TInputBase))
        return Node;

      for (int i = 0; i < this.TV.Nodes.Count; i++)
      { // for i
        if (this.TV.Nodes[i].Tag == TO)
          return (XTreeNode)this.TV.Nodes[i];
        Node = this.FindNode(this.TV.Nodes[i], TO);
        if (Node != null)
          return Node;
      } // for i
      return Node;
    } // FindNode
    #endregion
    #region UpdateNodes
    /// <summary>
    /// Flags are tested as (NTH &amp; X) == X. ThisNode is 0 and matches no test, so only the node
    /// itself is handled. ChildrensChildren is 3, the bits of Siblings and DirectChildren together,
    /// so passing it also runs both of those steps: 3 &amp; 1 == 1 and 3 &amp; 2 == 2.
    /// </summary>
    [Flags]
    private enum NodesToHandle
    {
      ThisNode = 0,
      Siblings = 1,
      DirectChildren = 2,
      ChildrensChildren = 3
    } // NodesToHandle

    /// <summary>
    /// Refreshes node labels through UpdateText. The outermost call suspends tree layout and
    /// remembers the active object. At the end it reselects that object's node with TVSelection
    /// set, so the selection does not rebuild the panel.
    /// </summary>
    private void UpdateNodes(XTreeNode tn, NodesToHandle NTH)
    {
      if (tn == null)
        return;
      object ActiveObject = null;

      // If it is not a recursion...
      if (this.NodesHandlingRecursion < 1)
      {
        // Stop drawing...
        this.TV.SuspendLayout();
        // Remember the Active...
        if (this.ActiveNode != null)
          ActiveObject = this.ActiveNode.Tag;
      } // if not recursion

      // Update the selected node
      tn.UpdateText();

      // Siblings are all nodes of the parent, tn included; a root node has no parent, so this step
      // is skipped for it.
      if ((NTH & NodesToHandle.Siblings) == NodesToHandle.Siblings)
        if (tn.Parent != null)
          foreach (XTreeNode xtn in tn.Parent.Nodes)
            xtn.UpdateText();

      if ((NTH & NodesToHandle.DirectChildren) == NodesToHandle.DirectChildren)
        foreach (XTreeNode xtn in tn.Nodes)
          xtn.UpdateText();

      // Raises the depth so the nested calls skip the suspend and reselect steps. Each child is
      // then handled with the same flag value, which also refreshes that child's siblings and
      // children.
      if ((NTH & NodesToHandle.ChildrensChildren) == NodesToHandle.ChildrensChildren)
      {
        this.NodesHandlingRecursion++;
        foreach (XTreeNode xtn in tn.Nodes)
          xtn.UpdateText();
        foreach (XTreeNode xtn in tn.Nodes)
          this.UpdateNodes(xtn, NodesToHandle.ChildrensChildren);
        this.NodesHandlingRecursion--;
      } // if all children

      // if not in recursion
      if (this.NodesHandlingRecursion < 1)
      {
        // Select the remembered...
        if (ActiveObject != null)
        {
          // The node is looked up again by its Tag object, so it is found even if it moved or was
          // recreated.
          TreeNode Node = this.FindNode(ActiveObject);
          if (Node != null)
          {
            this.TVSelection = true;
            this.TV.SelectedNode = Node;
            this.TVSelection = false;
          } // if found
        } // if not null
        // Start drawing...
        this.TV.ResumeLayout();
      } // if not recursion
    } // UpdateNodes

    /// <summary>
    /// Reorders nodes by their Tags with XTreeView.SortByTag, using the same flags and depth
    /// counter as UpdateNodes. The outermost call keeps TVSelection set for the whole run, so
    /// selection changes caused by moving nodes are ignored. It then reselects the remembered
    /// object's node.
    /// </summary>
    private void SortNodes(XTreeNode tn, NodesToHandle NTH)
    {
      if (tn == null)
        return;
      object ActiveObject = null;

      // If it is not a recursion...
      if (this.NodesHandlingRecursion < 1)
      {
        // Stop drawing...
        this.TV.SuspendLayout();
        // Remember the Active...
        if (this.ActiveNode != null)
          ActiveObject = this.ActiveNode.Tag;
        // Moving the nodes can select another node; TV_AfterSelect ignores that while
        // TVSelection is set, so ActiveNode is kept.
        this.TVSelection = true;
      } // if not recursion

      if ((NTH & NodesToHandle.Siblings) == NodesToHandle.Siblings)
        if (tn.Parent != null)
          DalraRex.XTreeView.SortByTag(tn.Parent.Nodes);

      if ((NTH & NodesToHandle.DirectChildren) == NodesToHandle.DirectChildren)
        DalraRex.XTreeView.SortByTag(tn.Nodes);

      // Sorts this level and recurses into each child. Because the value 3 also matches the two
      // tests above, tn's siblings and direct children have already been sorted once before this
      // block.
      if ((NTH & NodesToHandle.ChildrensChildren) == NodesToHandle.ChildrensChildren)
      {
        this.NodesHandlingRecursion++;
        DalraRex.XTreeView.SortByTag(tn.Nodes);
        foreach (XTreeNode xtn in tn.Nodes)
          this.SortNodes(xtn, NodesToHandle.ChildrensChildren);
        this.NodesHandlingRecursion--;
      } // if all children

      // if not in recursion
      if (this.NodesHandlingRecursion < 1)
      {
        // Select the remembered...
        if (ActiveObject != null)
        {
          TreeNode Node = this.FindNode(ActiveObject);
          if (Node != null)
          {
            this.TVSelection = true;
            this.TV.SelectedNode = Node;
            this.TVSelection = false;
          } // if found
        } // if not null
        // Cleared here as well as after reselecting, so the flag is reset even when no object was
        // remembered or its node was not found.
        this.TVSelection = false;
        // Start drawing...
        this.TV.ResumeLayout();
      } // if not recursion
    } // SortNodes
    #endregion
    #endregion

    #region Treeview handling

    #region UpdateTreeView
    /// <summary>
    /// Rebuilds the whole tree. Every node is dropped and each project in vibSIMData.Projects gets
    /// fresh nodes. Afterwards, old node references such as ActiveNode no longer belong to the
    /// tree, so callers reset them.
    /// </summary>
    public void UpdateTreeView()
    {
      this.TV.SuspendLayout();

      this.TV.Nodes.Clear();
      for (int i = 0; i < vibSIMData.Projects.Count; i++)
        this.UpdateTreeView(vibSIMData.Projects[i]);

      this.TV.ResumeLayout();
    } // UpdateTreeView
    #endregion
    #region UpdateTreeView for controls

    /// <summary>
    /// Finds or creates the headline node for P, then finds or creates the frame, rotor, bearing
    /// and friction nodes beneath it. The project node must be in the tree before the child
    /// overloads run, because each one looks up its parent through FindNode.
    /// </summary>
    public void UpdateTreeView(TProject P)
    {
      XTreeNode PN = this.FindNode(P);
      if (PN == null)
      {
        PN = new XTreeNode(new DalraRex.GetNodeText(this.GetNodeText));
        PN.Tag = P;
        PN.Style = XTreeNodeStyle.Headline;
        this.TV.Nodes.Add(PN);
      } 
      PN.UpdateText();

      // Frame first, then rotors in list order, then bearing and friction. The final SortByTag
      // sets the displayed order, whatever the insertion order was.
      this.UpdateTreeView(P.Frame);
      for (int j = 0; j < P.Rotors.Count; j++)
        this.UpdateTreeView(P.Rotors[j]);
      this.UpdateTreeView(P.Bearing);
      this.UpdateTreeView(P.Friction);

      // Sort the children actively by their Tags:
      DalraRex.XTreeView.SortByTag(PN.Nodes);
      // Let the children update their text:
      foreach (XTreeNode CN in PN.Nodes)
        CN.UpdateText();

    } // UpdateTreeView(TProject)

    /// <summary>
    /// The parent is found through F.Project and is used without a null test, so the project node
    /// must already exist. An existing frame node is kept and only its text is refreshed.
    /// </summary>
    public void UpdateTreeView(TFrame F)
    {
      XTreeNode PN = this.FindNode(F.Project);
      XTreeNode FN = this.FindNode(F);
      if (FN == null)
      {
        FN = new XTreeNode(new DalraRex.GetNodeText(this.GetNodeText));
        FN.Tag = F;
        PN.Nodes.Add(FN);
      }
      FN.UpdateText();
    } // UpdateTreeView(TFrame)

    /// <summary>
    /// Same find-or-create step for the bearing under its project's node.
    /// </summary>
    public void UpdateTreeView(TBearing B)
    {
      XTreeNode PN = this.FindNode(B.Project);
      XTreeNode BN = this.FindNode(B);
      if (BN == null)
      {
        BN = new XTreeNode(new DalraRex.GetNodeText(this.GetNodeText));
        BN.Tag = B;
        PN.Nodes.Add(BN);
      }
      BN.UpdateText();
    } // UpdateTreeView(TBearing)

    /// <summary>
    /// Same find-or-create step for the friction object under its project's node.
    /// </summary>
    public void UpdateTreeView(TFriction F)
    {
      XTreeNode PN = this.FindNode(F.Project);
      XTreeNode FN = this.FindNode(F);
      if (FN == null)
      {
        FN = new XTreeNode(new DalraRex.GetNodeText(this.GetNodeText));
        FN.Tag = F;
        PN.Nodes.Add(FN);
      }
      FN.UpdateText();
    } // UpdateTreeView(TFriction)

    /// <summary>
    /// The parent is looked up through R.Host. A newly inserted node causes its siblings to be
    /// re-sorted by Tag. The rotor's own text and the texts of its children are refreshed in either
    /// case.
    /// </summary>
    public void UpdateTreeView(TRotor R)
    {
      XTreeNode PN = this.FindNode(R.Host);
      XTreeNode RN = this.FindNode(R);
      if (RN == null)
      {
        RN = new XTreeNode(new DalraRex.GetNodeText(this.GetNodeText));
        RN.Tag = R;
        PN.Nodes.Add(RN);
        // Re-sort the children, because a new node was added:
        DalraRex.XTreeView.SortByTag(PN.Nodes);
      } // if not already in the tree
      // Update text for the changed node
      RN.UpdateText();
      // Update children texts:
      foreach (XTreeNode CN in RN.Nodes)
        CN.UpdateText();

    } // UpdateTreeView(TRotor)

    /// <summary>
    /// The parent is the excenter's rotor node, which must already be in the tree; the siblings are
    /// re-sorted only when a node is added.
    /// </summary>
    public void UpdateTreeView(TExcenter E)
    {
      XTreeNode PN = this.FindNode(E.Rotor);
      XTreeNode EN = this.FindNode(E);
      if (EN == null)
      {
        EN = new XTreeNode(new DalraRex.GetNodeText(this.GetNodeText));
        EN.Tag = E;
        PN.Nodes.Add(EN);
        // Re-sort the children, because a new node was added:
        DalraRex.XTreeView.SortByTag(PN.Nodes);
      } // if not already in the tree
      // Update text for the changed node
      EN.UpdateText();
    } // UpdateTreeView(TExcenter)
    /// <summary>
    /// Same find-or-create step for the actualisation object under its rotor's node.
    /// </summary>
    public void UpdateTreeView(TExcenterActualisation EA)
    {
      XTreeNode PN = this.FindNode(EA.Rotor);
      XTreeNode EAN = this.FindNode(EA);
      if (EAN == null)
      {
        EAN = new XTreeNode(new DalraRex.GetNodeText(this.GetNodeText));
        EAN.Tag = EA;
        PN.Nodes.Add(EAN);
        // Re-sort the children, because a new node was added:
        DalraRex.XTreeView.SortByTag(PN.Nodes);
      } // if not already in the tree
      // Update text for the changed node
      EAN.UpdateText();
    } // UpdateTreeView(TExcenterActualisation)
    #endregion

    #region TV_AfterSelect
    /// <summary>
    /// Ignored while TVSelection is set; otherwise the new selection becomes ActiveNode and the
    /// panel is rebuilt for it.
    /// </summary>
    private void TV_AfterSelect(object sender, TreeViewEventArgs e)
    {
      if (this.TVSelection)
        return;
      this.ActiveNode = (XTreeNode)this.TV.SelectedNode;
      this.ShowData();
    } // TV_AfterSelect
    #endregion

    #endregion

    #region File handling

    /// <summary>
    /// Opens each file chosen in OFD. A failed file shows the resource message for its result, with
    /// the file name filled in, and the loop goes on with the next file.
    /// </summary>
    private void MIFileOpen_Click(object sender, EventArgs e)
    {
      if (this.OFD.ShowDialog() != DialogResult.OK)
        return;
      TProject P = null;
      for (int i = 0; i < this.OFD.FileNames.Length; i++)
      {
        // A project counts as loaded only when OpenTextFile returns an object and OpenFileResult
        // is OK. It is then added to the list and given tree nodes, and every diagram window
        // re-checks its data.
        P = vibSIMData.OpenTextFile(this.OFD.FileNames[i]);
        if ((P != null) && (vibSIMData.OpenFileResult == vibSIMErrors.TOpenFileResult.OK))
        {
          vibSIMData.Projects.Add(P);
          this.UpdateTreeView(P);

          // Notify the diagram windows:
          for (int k = 0; k < vibSIMData.DiagWindows.Count; k++)
            vibSIMData.DiagWindows[k].CheckData();
        } // if ok
        else
        {
          string Msg = vibSIMData.Resources.OpenFileMsg.FindMsg(vibSIMData.OpenFileResult);
          if (Msg == "") Msg = "error";
          // The message resource takes the name of the failed file as {0}. An empty lookup
          // falls back to "error".
          MessageBox.Show(string.Format(Msg, Path.GetFileName(this.OFD.FileNames[i])));
        } // else of ok
      } // for i
      // P holds the result of the last file only. Selecting its node triggers TV_AfterSelect, so
      // that project opens in the editor.
      if (P != null)
      {
        this.TV.SelectedNode = (TreeNode)this.FindNode(P);
        // Any project version other than 1 is reported with the version conflict message, but the
        // project stays loaded.
        if (P.Version != 1)
        {
          string Msg = vibSIMData.Resources.OpenFileMsg.FindMsg(vibSIMErrors.TOpenFileResult.VersionConflict);
          if (Msg == "") Msg = "error";
          MessageBox.Show(string.Format(Msg, Path.GetFileName(P.FileName)));
        } // if version 2
      } // if not null
    } // MIFileOpen_Click

    #region MIFileSave_Click
    /// <summary>
    /// Walks every open project and shows the save dialog for each, prefilled with its file name;
    /// cancelling skips that project. Retry stays 0, so the loop body runs once per project. No
    /// extension test is made here, unlike Save As.
    /// </summary>
    private void MIFileSave_Click(object sender, System.EventArgs e)
    {
      for (int i = 0; i < vibSIMData.Projects.Count; i++)
      {
        this.SFD.FileName = vibSIMData.Projects[i].FileName;
        int Retry = 0;
        do
        {
          if (this.SFD.ShowDialog() == DialogResult.OK)
          {
            vibSIMData.SaveTextFile(vibSIMData.Projects[i], this.SFD.FileName);
            if (vibSIMData.SaveFileResult != vibSIMErrors.TSaveFileResult.OK)
            {
              string Msg = vibSIMData.Resources.SaveFileMsg.FindMsg(vibSIMData.SaveFileResult);
              if (Msg == "") Msg = "error";
              MessageBox.Show(string.Format(Msg, Path.GetFileName(this.SFD.FileName)));
            } // if not ok
          } // if OK
          else
            Retry = 0;
        } while (Retry != 0);
      } // for i
    } // MIFileSave_Click
    #endregion

    #region MIFile_DropDownOpening

    /// <summary>
    /// Save As is enabled only when the selected node carries a model object that belongs to a
    /// project. The Tag is cast to TInputBase without a type test.
    /// </summary>
    private void MIFile_DropDownOpening(object sender, System.EventArgs e)
    {
      if (this.TV.SelectedNode == null)
      {
        this.MIFileSaveAs.Enabled = false;
        return;
      } // if null
      if (this.TV.SelectedNode.Tag == null)
      {
        this.MIFileSaveAs.Enabled = false;
        return;
      } // if null
      if (((TInputBase)this.TV.SelectedNode.Tag).Project == null)
      {
        this.MIFileSaveAs.Enabled = false;
        return;
      } // if null
      this.MIFileSaveAs.Enabled = true;
    } // MIFile_DropDownOpening
    #endregion
    #region MIFileSaveAs_Click
    /// <summary>
    /// Repeats the enable checks, because the click can arrive without the menu having just been
    /// opened. It then saves the project of the selected node.
    /// </summary>
    private void MIFileSaveAs_Click(object sender, System.EventArgs e)
    {
      if (this.TV.SelectedNode == null)
      {
        this.MIFileSaveAs.Enabled = false;
        return;
      } // if null
      if (this.TV.SelectedNode.Tag == null)
      {
        this.MIFileSaveAs.Enabled = false;
        return;
      } // if null
      if (((TInputBase)this.TV.SelectedNode.Tag).Project == null)
      {
        this.MIFileSaveAs.Enabled = false;
        return;
      } // if null

      this.SFD.FileName = ((TInputBase)this.TV.SelectedNode.Tag).Project.FileName;
      if (this.SFD.ShowDialog() != DialogResult.OK)
        return;

      // The extension is upper-cased, so "model.Vsp" and "model.vsp" both compare equal to ".VSP".
      string Ext = Path.GetExtension(this.SFD.FileName).ToUpper();
      // Only the .vsp extension, in any letter case, is saved. Any other extension saves nothing
      // and shows the unknown-extension message.
      if (Ext == ".VSP")
      {
        // On success only the project node's text is refreshed (ThisNode), and ShowData redraws
        // the change flags; on failure the message for SaveFileResult is shown.
        if (vibSIMData.SaveTextFile(((TInputBase)this.TV.SelectedNode.Tag).Project, this.SFD.FileName))
        {
          this.UpdateNodes(this.FindNode(((TInputBase)this.TV.SelectedNode.Tag).Project), NodesToHandle.ThisNode);
          this.ShowData();
          return;
        } // if ok
        string Msg = vibSIMData.Resources.SaveFileMsg.FindMsg(vibSIMData.SaveFileResult);
        if (Msg == "") Msg = "error";
        MessageBox.Show(string.Format(Msg, Path.GetFileName(this.SFD.FileName)));
        return;
      } // if VSP
      string Msg2 = vibSIMData.Resources.SaveFileMsg.FindMsg(vibSIMErrors.TSaveFileResult.UnknownExtension);
      if (Msg2 == "") Msg2 = "error";
      MessageBox.Show(string.Format(Msg2, Path.GetFileName(this.SFD.FileName)));
    } // MIFileSaveAs_Click
    #endregion
    #endregion

    #region Edit handling

    #region MIEdit_DropDownOpening

    /// <summary>
    /// Remove and Add Rotor both stay disabled without an active model object, without a project,
    /// or while the project is calculating.
    /// </summary>
    private void MIEdit_DropDownOpening(object sender, System.EventArgs e)
    {
      bool Show = (this.ActiveNode != null);
      if (Show)
        Show = (this.ActiveNode.Tag != null);
      if (Show)
        Show = (this.ActiveNode.Tag is TInputBase);
      if (!Show)
      {
        this.MIEditRemove.Enabled = false;
        this.MIEditAddRotor.Enabled = false;
        return;
      } // if null or not descendant

      TProject P = ((TInputBase)this.ActiveNode.Tag).Project;
      if (P == null)
      {
        this.MIEditRemove.Enabled = false;
        this.MIEditAddRotor.Enabled = false;
        return;
      }
      if (P.Calculating)
      {
        this.MIEditRemove.Enabled = false;
        this.MIEditAddRotor.Enabled = false;
        return;
      }

      // At most 8 rotors per project: a count of 7 leaves Add Rotor enabled, and 8 disables it.
      this.MIEditAddRotor.Enabled = (P.Rotors.Count < 8);

      if (this.ActiveNode.Tag is TProject)
      {
        this.MIEditRemove.Enabled = true;
        return;
      }
      if (this.ActiveNode.Tag is TRotor)
      {
        this.MIEditRemove.Enabled = true;
        return;
      }
      this.MIEditRemove.Enabled = false;
    } // MIEdit_DropDownOpening
    #endregion

    #region MINewProject_Click
    /// <summary>
    /// Builds a project with the parameterless TProject constructor and adds its nodes. Unlike
    /// MIEditNewProject_Click, it neither selects the project nor notifies diagram windows.
    /// </summary>
    private void MINewProject_Click(object sender, System.EventArgs e)
    {
      TProject P = new TProject();
      vibSIMData.Projects.Add(P);
      this.UpdateTreeView(P);
    } // MINewProject_Click
    #endregion
    #region MIEditNewProject_Click
    /// <summary>
    /// The project comes from vibSIMData.NewProject. Selecting its node runs TV_AfterSelect, so it
    /// opens in the editor, and the diagram windows re-check their data because the project list
    /// grew.
    /// </summary>
    private void MIEditNewProject_Click(object sender, System.EventArgs e)
    {
      TProject P = vibSIMData.NewProject();
      vibSIMData.Projects.Add(P);
      this.UpdateTreeView(P);
      this.TV.SelectedNode = (TreeNode)this.FindNode(P);
      for (int k = 0; k < vibSIMData.DiagWindows.Count; k++)
        vibSIMData.DiagWindows[k].CheckData();
    } // MIEditNewProject_Click
    #endregion
    #region MIEditAddRotor_Click
    /// <summary>
    /// Adds a rotor to the project of the active object and rebuilds that project's nodes, so the
    /// rotor gets one; selecting it opens the rotor panel.
    /// </summary>
    private void MIEditAddRotor_Click(object sender, System.EventArgs e)
    {
      if (this.ActiveNode == null)
        return;
      if (!(this.ActiveNode.Tag is TInputBase))
        return;
      TProject P = ((TInputBase)this.ActiveNode.Tag).Project;
      if (P == null)
        return;
      TRotor R = new TRotor();
      P.AddRotor(R);
      this.UpdateTreeView(P);
      this.TV.SelectedNode = (TreeNode)this.FindNode(R);
      for (int k = 0; k < vibSIMData.DiagWindows.Count; k++)
        vibSIMData.DiagWindows[k].CheckData();
    } // MIEditAddRotor_Click
    #endregion

    #region MIEditRemove_Click
    /// <summary>
    /// Removes the project, rebuilds the whole tree and notifies the diagram windows.
    /// </summary>
    private void RemoveProject(TProject Project)
    {
      vibSIMData.Projects.Remove(Project);
      this.UpdateTreeView();
      // Update the diagram windows:
      for (int k = 0; k < vibSIMData.DiagWindows.Count; k++)
        vibSIMData.DiagWindows[k].CheckData();
      // The old node was dropped with the tree, so ActiveNode is cleared and ShowData falls back
      // to the no-selection panel.
      this.ActiveNode = null;
      this.ShowData();
    } // RemoveProject

    /// <summary>
    /// After the tree rebuild, the project node becomes active and selected; the selection itself
    /// also runs TV_AfterSelect. The node is expanded so the remaining rotors stay visible.
    /// </summary>
    private void RemoveRotor(TRotor Rotor)
    {
      // The project is read before RemoveRotor, because it is needed afterwards to find the node
      // to select.
      TProject P = Rotor.Project;
      P.RemoveRotor(Rotor);
      this.UpdateTreeView();
      // Update the diagram windows:
      for (int k = 0; k < vibSIMData.DiagWindows.Count; k++)
        vibSIMData.DiagWindows[k].CheckData();

      this.ActiveNode = this.FindNode(P);
      this.TV.SelectedNode = this.ActiveNode;
      this.ActiveNode.Expand();
      this.ShowData();
    } // RemoveRotor

    /// <summary>
    /// Only project and rotor nodes can be removed; any other Tag does nothing.
    /// </summary>
    private void MIEditRemove_Click(object sender, System.EventArgs e)
    {
      if (this.ActiveNode == null)
        return;
      if (this.ActiveNode.Tag == null)
        return;
      if (this.ActiveNode.Tag is TProject)
      {
        this.RemoveProject((TProject)this.ActiveNode.Tag);
        return;
      }
      if (this.ActiveNode.Tag is TRotor)
      {
        this.RemoveRotor((TRotor)this.ActiveNode.Tag);
        return;
      }
    } // MIEditRemove_Click
    #endregion
    #endregion

    #region Actions and their handling

    #region MICalculate_DropDownOpening

    /// <summary>
    /// Start and Log are enabled together, and only for an active model object whose project exists
    /// and is not calculating.
    /// </summary>
    private void MICalculate_DropDownOpening(object sender, System.EventArgs e)
    {
      bool Show = (this.ActiveNode != null);
      if (Show)
        Show = (this.ActiveNode.Tag != null);
      if (Show)
        Show = (this.ActiveNode.Tag is TInputBase);
      if (!Show)
      {
        this.MICalculateStart.Enabled = false;
        this.MICalculateLog.Enabled = false;
        return;
      } // if null or not descendant

      TProject P = ((TInputBase)this.ActiveNode.Tag).Project;
      if (P == null)
      {
        this.MICalculateStart.Enabled = false;
        this.MICalculateLog.Enabled = false;
        return;
      }
      if (P.Calculating)
      {
        this.MICalculateStart.Enabled = false;
        this.MICalculateLog.Enabled = false;
        return;
      }

      this.MICalculateStart.Enabled = true;
      this.MICalculateLog.Enabled = true;

    } // MICalculate_DropDownOpening
    #endregion
    #region MICalculateStart_Click
    /// <summary>
    /// Finds the project through TV.SelectedNode rather than ActiveNode. Its Tag is cast to
    /// TInputBase without a type test.
    /// </summary>
    private void MICalculateStart_Click(object sender, System.EventArgs e)
    {
      if (this.TV.SelectedNode == null)
        return;
      TProject P = ((TInputBase)this.TV.SelectedNode.Tag).Project;
      if (P.Calculating)
        return;

      // The progress window is constructed for P before the run starts. The project node is
      // collapsed and disabled so nothing inside it can be selected or edited while solving.
      FSolverProgress SFP = new FSolverProgress(P);
      XTreeNode ProjectNode = this.FindNode(P);
      ProjectNode.Collapse();
      ProjectNode.Enabled = false;
      P.SolverFinished += new TProject.TSolverFinished(this.OnSolverFinished);
      P.Calculate();
      this.ActiveNode = ProjectNode;
      this.ShowData();
    } // MICalculateStart_Click

    /// <summary>
    /// Handler for the project's SolverFinished event, attached in MICalculateStart_Click before
    /// Calculate is called, so the finish is not missed.
    /// </summary>
    public void OnSolverFinished(TProject sender, TSolverEventArgs e)
    {
      // Find the project node and make it selectable again:
      XTreeNode tn = this.FindNode(sender);
      // Reached through FindNode, so the project node must still be in the tree when the solver
      // finishes.
      tn.Enabled = true;
      // Show data again to disable the StartCalculation (start) menu item
      // and to enable the CalculationLog menu item
      this.ShowData();
    } // OnSolveFinished
    #endregion
    #region MICalculateLog_Click
    /// <summary>
    /// Keeps one log window per project. An open window for P is brought to the front; otherwise a
    /// new FLog is added to vibSIMData.LogWindows and shown for P.
    /// </summary>
    private void MICalculateLog_Click(object sender, System.EventArgs e)
    {
      if (this.ActiveNode == null)
        return;
      if (!(this.ActiveNode.Tag is TInputBase))
        return;
      TProject P = ((TInputBase)this.ActiveNode.Tag).Project;
      if (P == null)
        return;
      for (int i = 0; i < vibSIMData.LogWindows.Count; i++)
        if (vibSIMData.LogWindows[i].Project == P)
        {
          vibSIMData.LogWindows[i].BringToFront();
          return;
        }
      FLog LW = new FLog();
      vibSIMData.LogWindows.Add(LW);
      LW.Show(P);
    } // MICalculateLog_Click
    #endregion

    #endregion

    #region Data definition

    #region ShowData
    #region ShowPanel
    /// <summary>
    /// Shows exactly one of the six editor panels, docked to fill PEdit. A panel that is already
    /// visible is only re-docked; otherwise every other panel is hidden first.
    /// </summary>
    private void ShowPanel(Panel P)
    {
      if (P.Visible)
      {
        P.Dock = DockStyle.Fill;
        return;
      } // if already visible
      if (P != this.XPNoSelection)
        this.XPNoSelection.Visible = false;
      if (P != this.XPControl)
        this.XPControl.Visible = false;
      if (P != this.XPRotor)
        this.XPRotor.Visible = false;
      if (P != this.XPFrame)
        this.XPFrame.Visible = false;
      if (P != this.XPFriction)
        this.XPFriction.Visible = false;
      if (P != this.XPBearing)
        this.XPBearing.Visible = false;
      P.Dock = DockStyle.Fill;
      P.Visible = true;
    } // ShowPanel
    #endregion
    #region ShowData(position)
    /// <summary>
    /// Lets ShowData re-invoke itself on the UI thread.
    /// </summary>
    private delegate void ShowDataCallback();

    /// <summary>
    /// Shows the empty panel, with one label text for an empty tree and another when nodes exist
    /// but none is usable. Comment and info boxes are emptied and disabled.
    /// </summary>
    public void NoSelection()
    {
      if (this.TV.Nodes.Count < 1)
        this.LNoSelection.Text = vibSIMData.Resources.NoSelection2;
      else
        this.LNoSelection.Text = vibSIMData.Resources.NoSelection1;
      this.ShowPanel(this.XPNoSelection);
      this.TBComment.Text = "";
      this.TBInfo.Text = "";
      this.PComment.Enabled = false;
      this.PInfo.Enabled = false;
    } // NoSelection

    /// <summary>
    /// Central refresh, called after every selection and edit. Off the UI thread it re-runs itself
    /// through Invoke and returns. Without an active TInputBase it shows the no-selection panel.
    /// </summary>
    private void ShowData()
    {
      if (this.TV.InvokeRequired)
      {
        FMain.ShowDataCallback sdc = new ShowDataCallback(this.ShowData);
        this.Invoke(sdc);
        return;
      } // if (this.TV.InvokeRequired)

      if (this.ActiveNode == null)
      {
        this.NoSelection();
        return;
      } // if ActiveNode == null
      if (this.ActiveNode.Tag == null)
      {
        this.NoSelection();
        return;
      } // if Tag == null
      if (!(this.ActiveNode.Tag is TInputBase))
      {
        this.NoSelection();
        return;
      } // if not TInputBase
      TInputBase Item = (TInputBase)this.ActiveNode.Tag;
      this.PComment.Enabled = true;
      this.PInfo.Enabled = true;

      // DataShowing is set before any control is written, so the Changed events raised while
      // filling are ignored. Layout is suspended until the end.
      this.DataShowing = true;
      this.SuspendLayout();

      this.TBInfo.Clear();
      // Check runs before the change, error and warning flags are read. In each flag pair, the
      // item's own change outranks a child change, so at most one line per pair is shown.
      Item.Check();
      if (Item.ItemChangedSinceSave)
        this.AppendInfo("Item ChangedSinceSave", Color.Blue);
      else if (Item.ChildChangedSinceSave)
        this.AppendInfo("Child ChangedSinceSave", Color.SkyBlue);
      if (Item.ItemChangedSinceCalc)
        this.AppendInfo("Item ChangedSinceCalc", Color.Blue);
      else if (Item.ChildChangedSinceCalc)
        this.AppendInfo("Child ChangedSinceCalc", Color.SkyBlue);

      // The type-specific overload fills its panel and appends errors and warnings. A tag of any
      // other TInputBase type fills no panel, only the info lines above.
      if (Item is TProject)
        this.ShowData((TProject)Item);
      else if (Item is TRotor)
        this.ShowData((TRotor)Item);
      else if (Item is TFrame)
        this.ShowData((TFrame)Item);
      else if (Item is TBearing)
        this.ShowData((TBearing)Item);
      else if (Item is TFriction)
        this.ShowData((TFriction)Item);

      this.DataShowing = false;
      this.ResumeLayout();
    } // ShowData
    #endregion
    #region ShowData(Rich Textbox)
    // used to display some detailed information
    private void TBInfoColouredText(string Text, Color Color)
    {
      // The colour set on SelectionColor at the end of the text applies to the next appended text.
      // It is set back to ForeColor afterwards, so later text is not coloured.
      Color RestoreColor = this.TBInfo.ForeColor;
      this.TBInfo.SelectionColor = Color;
      this.TBInfo.AppendText(Text);
      this.TBInfo.SelectionColor = RestoreColor;
    } // TBInfoColouredText

    /// <summary>
    /// Appends one line in the current colour, ending in CR LF.
    /// </summary>
    private void AppendInfo(string Text)
    {
      this.TBInfo.AppendText(string.Format("{0}\r\n", Text));
    } // AppendInfo - normal colour

    /// <summary>
    /// Only the bullet takes the colour; the message text follows in the restored colour.
    /// </summary>
    private void AppendInfo(string Text, Color Color)
    {
      this.TBInfoColouredText("● ", Color);
      this.TBInfo.AppendText(string.Format("{0}\r\n", Text));
    } // AppendInfo - special colour
    #endregion
    #region ShowData(TProject)
    /// <summary>
    /// Fills the control panel from P.Control and disables editing while P is calculating. The
    /// comment array is cloned, so editing the box never changes P.Comment in place.
    /// </summary>
    private void ShowData(TProject P)
    {
      this.ShowPanel(this.XPControl);
      this.XPControl.Enabled = !P.Calculating;
      this.TabControl.Enabled = !P.Calculating;
      this.PComment.Enabled = !P.Calculating;
      this.PInfo.Enabled = !P.Calculating;
      this.TBComment.Lines = (string[])P.Comment.Clone();

      this.EdTStart.Value = P.Control.TStart;
      this.EdTEnd.Value = P.Control.TEnd;
      this.EdTIncr.Value = P.Control.TIncrement;

      this.EdInitdt.Value = P.Control.InitialTIncrement;
      this.EdTol.Value = P.Control.tol;
      this.EdEps.Value = P.Control.eps;

      // The enum value is used directly as the combo index, so the combo items must be in the same
      // order as the enum values.
      this.CBIntegration.SelectedIndex = (int)P.Control.Integration;
      this.CBEqn.SelectedIndex = (int)P.Control.Eqn;

      this.NUDCheckInterval.Value = P.Control.CheckInterval;

      // This later assignment decides XPControl.Enabled, so the panel ends up enabled whenever P
      // is not suspended; TabControl keeps the Calculating gate.
      this.XPControl.Enabled = (!P.ItemIsSuspended);

      // For each flag enum, every nonzero member whose bits are all set becomes one line. Flags
      // value 5 with members 1, 2 and 4 lists the names of 1 and 4.
      if (P.ItemHasErrors)
        foreach (UInt64 Error in Enum.GetValues(typeof(TProject.TErrors)))
          if ((Error != 0) && ((P.Errors & Error) == Error))
            this.AppendInfo(((TProject.TErrors)Error).ToString(), Color.Red);

      if (P.Control.ItemHasErrors)
        foreach (UInt64 Error in Enum.GetValues(typeof(TControl.TErrors)))
          if ((Error != 0) && ((P.Control.Errors & Error) == Error))
            this.AppendInfo(((TControl.TErrors)Error).ToString(), Color.Red);

      if (P.ItemHasWarnings)
        foreach (UInt64 Warning in Enum.GetValues(typeof(TProject.TWarnings)))
          if ((Warning != 0) && ((P.Warnings & Warning) == Warning))
            this.AppendInfo(((TProject.TWarnings)Warning).ToString(), Color.Yellow);

      if (P.Control.ItemHasWarnings)
        foreach (UInt64 Warning in Enum.GetValues(typeof(TControl.TWarnings)))
          if ((Warning != 0) && ((P.Control.Warnings & Warning) == Warning))
            this.AppendInfo(((TControl.TWarnings)Warning).ToString(), Color.Yellow);

      // Child problems are summarised as a single line, added at the first child of one of the
      // listed types.
      TInputBase[] ChildError;
      if (P.ChildHasErrors(out ChildError))
        for (int i = 0; i < ChildError.Length; i++)
          if ((ChildError[i] is TRotor) ||
              (ChildError[i] is TBearing) ||
              (ChildError[i] is TFriction) ||
              (ChildError[i] is TFrame) ||
              (ChildError[i] is TExcenter) ||
              (ChildError[i] is TExcenterActualisation))
          {
            this.AppendInfo(vibSIMData.Resources.SubErrors, Color.Orange);
            break;
          }

      TInputBase[] ChildWarning;
      if (P.ChildHasWarnings(out ChildWarning))
        for (int i = 0; i < ChildWarning.Length; i++)
          if ((ChildWarning[i] is TRotor) ||
              (ChildWarning[i] is TBearing) ||
              (ChildWarning[i] is TFriction) ||
              (ChildWarning[i] is TFrame) ||
              (ChildWarning[i] is TExcenter) ||
              (ChildWarning[i] is TExcenterActualisation))
          {
            this.AppendInfo(vibSIMData.Resources.SubWarnings, Color.Wheat);
            break;
          }
    } // ShowData(Project)
    #endregion

    #region ShowData(TFrame)
    /// <summary>
    /// Fills the frame panel; the comment lines are cloned, as for the project.
    /// </summary>
    private void ShowData(TFrame F)
    {
      this.ShowPanel(this.XPFrame);
      this.PComment.Enabled = true;
      this.TBComment.Lines = (string[])F.Comment.Clone();

      this.EdFrameMass.Value = F.Mass;
      this.EdFrameRotInert.Value = F.RotInert;
      // The gravity box shows the project's Control.ConsiderGravity, not a value of the frame
      // itself.
      this.CBGravity.Checked = F.Project.Control.ConsiderGravity;
      this.XPFrame.Enabled = (!F.ItemIsSuspended);

      if (F.ItemHasErrors)
        foreach (UInt64 Error in Enum.GetValues(typeof(TFrame.TErrors)))
          if ((Error != 0) && ((F.Errors & Error) == Error))
            this.AppendInfo(((TFrame.TErrors)Error).ToString(), Color.Red);

      if (F.ItemHasWarnings)
        foreach (UInt64 Warning in Enum.GetValues(typeof(TFrame.TWarnings)))
          if ((Warning != 0) && ((F.Warnings & Warning) == Warning))
            this.AppendInfo(((TFrame.TWarnings)Warning).ToString(), Color.Yellow);
    } // ShowData(TFrame)
    #endregion
    #region ShowData(TFriction)
    /// <summary>
    /// Copies the six friction values, then lists error names in red and warning names in yellow,
    /// in the same way as for the project.
    /// </summary>
    private void ShowData(TFriction F)
    {
      this.ShowPanel(this.XPFriction);
      this.PComment.Enabled = true;
      this.TBComment.Lines = (string[])F.Comment.Clone();

      this.Edmyx.Value = F.myx;
      this.EdFx.Value = F.Fx;
      this.Edmyy.Value = F.myy;
      this.EdFy.Value = F.Fy;
      this.Edmypsi.Value = F.mypsi;
      this.EdMpsi.Value = F.Mpsi;

      this.XPFriction.Enabled = (!F.ItemIsSuspended);

      if (F.ItemHasErrors)
        foreach (UInt64 Error in Enum.GetValues(typeof(TFriction.TErrors)))
          if ((Error != 0) && ((F.Errors & Error) == Error))
            this.AppendInfo(((TFriction.TErrors)Error).ToString(), Color.Red);

      if (F.ItemHasWarnings)
        foreach (UInt64 Warning in Enum.GetValues(typeof(TFriction.TWarnings)))
          if ((Warning != 0) && ((F.Warnings & Warning) == Warning))
            this.AppendInfo(((TFriction.TWarnings)Warning).ToString(), Color.Yellow);
    } // ShowData(TFriction)
    #endregion

    #region ShowData(TBearing)
    /// <summary>
    /// Copies the six bearing values, then lists error and warning names in the same way.
    /// </summary>
    private void ShowData(TBearing B)
    {
      this.ShowPanel(this.XPBearing);
      this.PComment.Enabled = true;
      this.TBComment.Lines = (string[])B.Comment.Clone();

      this.Edcx.Value = B.cx;
      this.Edbx.Value = B.bx;
      this.Edcy.Value = B.cy;
      this.Edby.Value = B.by;
      this.Edcpsi.Value = B.cpsi;
      this.Edbpsi.Value = B.bpsi;

      this.XPBearing.Enabled = (!B.ItemIsSuspended);

      if (B.ItemHasErrors)
        foreach (UInt64 Error in Enum.GetValues(typeof(TBearing.TErrors)))
          if ((Error != 0) && ((B.Errors & Error) == Error))
            this.AppendInfo(((TBearing.TErrors)Error).ToString(), Color.Red);

      if (B.ItemHasWarnings)
        foreach (UInt64 Warning in Enum.GetValues(typeof(TBearing.TWarnings)))
          if ((Warning != 0) && ((B.Warnings & Warning) == Warning))
            this.AppendInfo(((TBearing.TWarnings)Warning).ToString(), Color.Yellow);
    } // ShowData(TBearing)
    #endregion

    #region ShowData(TRotor)
    /// <summary>
    /// The suspend box is checked when either the rotor or its host is suspended. It is disabled
    /// when the host is suspended, so a rotor cannot be resumed from here while its host stays
    /// suspended.
    /// </summary>
    private void ShowData(TRotor R)
    {
      this.ShowPanel(this.XPRotor);
      this.CBSuspendRotor.Checked = ((R.ItemIsSuspended) || (R.HostIsSuspended));
      this.CBSuspendRotor.Enabled = !R.HostIsSuspended;
      this.PComment.Enabled = true;
      this.TBComment.Lines = (string[])R.Comment.Clone();

      this.EdRotXi.Value = R.PosXi;
      this.EdRotEta.Value = R.PosEta;
      this.EdDriveVol.Value = R.DriveVol;
      this.EdDrivePressure.Value = R.DrivePressure;
      this.EdMaxRPM.Value = R.DriveMaxRPM;
      this.EdTorqueLoad.Value = R.DriveLoadTorque;
      // The direction enum is shifted by one into the three-item combo: -1, 0 and 1 map to indexes
      // 0, 1 and 2.
      this.CBDriveRotDir.SelectedIndex = (int)R.DriveRotDir + 1;

      this.EdEx1Mass.Value = R.Excenter1.Mass;
      this.EdEx1Rad.Value = R.Excenter1.Radius;
      this.EdEx1RotInert.Value = R.Excenter1.RotInert;
      this.EdEx1InitPos.Value = R.Excenter1.InitPos;
      this.EdEx1InitRPM.Value = R.Excenter1.InitRPM;

      this.EdEx2Mass.Value = R.Excenter2.Mass;
      this.EdEx2Rad.Value = R.Excenter2.Radius;
      this.EdEx2RotInert.Value = R.Excenter2.RotInert;
      this.EdEx2InitPos.Value = R.Excenter2.InitPos;
      // The second excenter has no initial speed editor; its motion file name is shown instead.
      this.LEx2MotionDescription.Text = R.Excenter2Actualisation.FileName;

      this.PRotor.Enabled = ((!R.ItemIsSuspended) && (!R.HostIsSuspended));
      this.PEx1.Enabled = ((!R.ItemIsSuspended) && (!R.HostIsSuspended));
      this.PEx2.Enabled = ((!R.ItemIsSuspended) && (!R.HostIsSuspended));

      // Export and Clear are enabled only while the actualisation reports that data is available.
      this.BExportAlpha.Enabled = ((TRotor)this.ActiveNode.Tag).Excenter2Actualisation.DataAvailable();
      this.BClearAlpha.Enabled = ((TRotor)this.ActiveNode.Tag).Excenter2Actualisation.DataAvailable();

      if (R.ItemHasErrors)
        foreach (UInt64 Error in Enum.GetValues(typeof(TRotor.TErrors)))
          if ((Error != 0) && ((R.Errors & Error) == Error))
            this.AppendInfo(((TRotor.TErrors)Error).ToString(), Color.Red);
      if (R.Excenter1.ItemHasErrors)
        foreach (UInt64 Error in Enum.GetValues(typeof(TExcenter.TErrors)))
          if ((Error != 0) && ((R.Excenter1.Errors & Error) == Error))
            this.AppendInfo(((TExcenter.TErrors)Error).ToString(), Color.Red);
      if (R.Excenter2.ItemHasErrors)
        foreach (UInt64 Error in Enum.GetValues(typeof(TExcenter.TErrors)))
          if ((Error != 0) && ((R.Excenter2.Errors & Error) == Error))
            this.AppendInfo(((TExcenter.TErrors)Error).ToString(),Color.Red);
      if (R.Excenter2Actualisation.ItemHasErrors)
        foreach (UInt64 Error in Enum.GetValues(typeof(TExcenterActualisation.TErrors)))
          if ((Error != 0) && ((R.Excenter2Actualisation.Errors & Error) == Error))
            this.AppendInfo(((TExcenterActualisation.TErrors)Error).ToString(), Color.Red);

      if (R.ItemHasWarnings)
        foreach (UInt64 Warning in Enum.GetValues(typeof(TRotor.TWarnings)))
          if ((Warning != 0) && ((R.Warnings & Warning) == Warning))
            this.AppendInfo(((TRotor.TWarnings)Warning).ToString(), Color.Yellow);
      if (R.Excenter1.ItemHasWarnings)
        foreach (UInt64 Warning in Enum.GetValues(typeof(TExcenter.TWarnings)))
          if ((Warning != 0) && ((R.Excenter1.Warnings & Warning) == Warning))
            this.AppendInfo(((TExcenter.TWarnings)Warning).ToString(), Color.Yellow);
      if (R.Excenter2.ItemHasWarnings)
        foreach (UInt64 Warning in Enum.GetValues(typeof(TExcenter.TWarnings)))
          if ((Warning != 0) && ((R.Excenter2.Warnings & Warning) == Warning))
            this.AppendInfo(((TExcenter.TWarnings)Warning).ToString(), Color.Yellow);
      if (R.Excenter2Actualisation.ItemHasWarnings)
        foreach (UInt64 Warning in Enum.GetValues(typeof(TExcenterActualisation.TWarnings)))
          if ((Warning != 0) && ((R.Excenter2Actualisation.Warnings & Warning) == Warning))
            this.AppendInfo(((TExcenterActualisation.TWarnings)Warning).ToString(), Color.Yellow);

    } // ShowData(TRotor)
    #endregion
    #endregion

    #region EventHandling for Data edits - Project

    #region TBComment_TextChanged
    /// <summary>
    /// Any TInputBase Tag takes a cloned copy of the lines, so the model never shares the box's
    /// array.
    /// </summary>
    private void TBComment_TextChanged(object sender, EventArgs e)
    {
      if (this.DataShowing) return;
      if (this.ActiveNode == null)
        return;
      ((TInputBase)this.ActiveNode.Tag).Comment = (string[])this.TBComment.Lines.Clone();
    } // TBComment_TextChanged
    #endregion
    #region EdTStart_Changed
    /// <summary>
    /// Project editor handlers cast ActiveNode.Tag to TProject, which holds because XPControl is
    /// shown only for project nodes. Each writes one Control value and calls ShowData, so errors
    /// and warnings are re-evaluated.
    /// </summary>
    private void EdTStart_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TProject)this.ActiveNode.Tag).Control.TStart = this.EdTStart.Value;
      this.ShowData();
    } // EdTStart_Changed
    #endregion
    #region EdTEnd_Changed
    /// <summary>
    /// Same write-then-refresh step for the end time; a changed time range shows its new errors or
    /// warnings at once.
    /// </summary>
    private void EdTEnd_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TProject)this.ActiveNode.Tag).Control.TEnd = this.EdTEnd.Value;
      this.ShowData();
    } // EdTEnd_Changed
    #endregion
    #region EdTIncr_Changed
    private void EdTIncr_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TProject)this.ActiveNode.Tag).Control.TIncrement = this.EdTIncr.Value;
      this.ShowData();
    } // EdTIncr_Changed
    #endregion
    #region CBGravity_CheckedChanged
    /// <summary>
    /// Wired to Click, which fires only on user action. The new state goes to the frame's project,
    /// and no ShowData follows.
    /// </summary>
    private void CBGravity_CheckedChanged(object sender, EventArgs e)
    {
      if (this.DataShowing) return;
      ((TFrame)this.ActiveNode.Tag).Project.Control.ConsiderGravity = this.CBGravity.Checked;
    } // CBGravity_CheckedChanged
    #endregion
    #region EdInitdt_Changed
    private void EdInitdt_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TProject)this.ActiveNode.Tag).Control.InitialTIncrement = this.EdInitdt.Value;
      this.ShowData();
    } // EdInitdt_Changed
    #endregion
    #region EdTol_Changed
    private void EdTol_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TProject)this.ActiveNode.Tag).Control.tol = this.EdTol.Value;
      this.ShowData();
    } // EdTol_Changed
    #endregion
    #region EdEps_Changed
    private void EdEps_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TProject)this.ActiveNode.Tag).Control.eps = this.EdEps.Value;
      this.ShowData();
    } // EdEps_Changed
    #endregion
    #region CBIntegration_SelectedIndexChanged
    /// <summary>
    /// The index is cast straight back to TIntegration, mirroring ShowData; no refresh follows.
    /// </summary>
    private void CBIntegration_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.DataShowing) return;
      ((TProject)this.ActiveNode.Tag).Control.Integration = (TIntegration)this.CBIntegration.SelectedIndex;
    } // CBIntegration_SelectedIndexChanged
    #endregion
    #region CBEqn_SelectedIndexChanged
    /// <summary>
    /// The index is cast straight back to TEqn; no refresh follows.
    /// </summary>
    private void CBEqn_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.DataShowing) return;
      ((TProject)this.ActiveNode.Tag).Control.Eqn = (TEqn)this.CBEqn.SelectedIndex;
    } // CBEqn_SelectedIndexChanged
    #endregion
    #region NUDCheckInterval_ValueChanged
    /// <summary>
    /// The decimal value is cast to int, so a fraction is cut off: 2.9 becomes 2.
    /// </summary>
    private void NUDCheckInterval_ValueChanged(object sender, EventArgs e)
    {
      if (this.DataShowing) return;
      ((TProject)this.ActiveNode.Tag).Control.CheckInterval = (int)this.NUDCheckInterval.Value;
      this.ShowData();
    } // NUDCheckInterval_ValueChanged
    #endregion
    #region BDefault_Click
    /// <summary>
    /// Has no DataShowing guard, since it is a button. Resets every Control value, and ShowData
    /// then copies the defaults back into the editors.
    /// </summary>
    private void BDefault_Click(object sender, EventArgs e)
    {
      ((TProject)this.ActiveNode.Tag).Control.SetDefaultValues();
      this.ShowData();
    } // BDefault_Click
    #endregion

    #endregion
    #region EventHandling for Data edits - Frame

    #region EdFrameMass_Changed
    /// <summary>
    /// Frame handlers write mass or rotational inertia to the selected TFrame and refresh.
    /// </summary>
    private void EdFrameMass_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TFrame)this.ActiveNode.Tag).Mass = this.EdFrameMass.Value;
      this.ShowData();
    } // EdFrameMass_Changed
    #endregion
    #region EdFrameRotInert_Changed
    private void EdFrameRotInert_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TFrame)this.ActiveNode.Tag).RotInert = this.EdFrameRotInert.Value;
      this.ShowData();
    } // EdFrameRotInert_Changed
    #endregion

    #endregion
    #region EventHandling for Data edits - Rotor

    #region EdRotXi_Changed
    /// <summary>
    /// Rotor handlers each write one value to the selected TRotor, which holds because XPRotor is
    /// shown only for rotor nodes, and then refresh the info box.
    /// </summary>
    private void EdRotXi_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).PosXi = this.EdRotXi.Value;
      this.ShowData();
    } // EdRotXi_Changed
    #endregion
    #region EdRotEta_Changed
    private void EdRotEta_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).PosEta = this.EdRotEta.Value;
      this.ShowData();
    } // EdRotEta_Changed
    #endregion
    #region EdDriveVol_Changed
    private void EdDriveVol_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).DriveVol = this.EdDriveVol.Value;
      this.ShowData();
    } // EdDriveVol_Changed
    #endregion
    #region EdDrivePressure_Changed
    private void EdDrivePressure_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).DrivePressure = this.EdDrivePressure.Value;
      this.ShowData();
    } // EdDrivePressure_Changed
    #endregion
    #region EdMaxRPM_Changed
    private void EdMaxRPM_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).DriveMaxRPM = this.EdMaxRPM.Value;
      this.ShowData();
    } // EdMaxRPM_Changed
    #endregion
    #region EdTorqueLoad_Changed
    private void EdTorqueLoad_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).DriveLoadTorque = this.EdTorqueLoad.Value;
      this.ShowData();
    } // EdTorqueLoad_Changed
    #endregion
    #region CBDriveRotDir_SelectedIndexChanged
    /// <summary>
    /// Inverse of ShowData's +1 shift: index 0 becomes -1, and index 2 becomes 1.
    /// </summary>
    private void CBDriveRotDir_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).DriveRotDir = (TRotDir)(this.CBDriveRotDir.SelectedIndex - 1);
      this.ShowData();
    } // CBDriveRotDir_SelectedIndexChanged
    #endregion
    #region CBSuspendRotor_CheckedChanged
    /// <summary>
    /// Suspension changes how GetNodeText labels this rotor, so after the flag is written the tree
    /// is reordered and relabelled before the panel is redrawn.
    /// </summary>
    private void CBSuspendRotor_CheckedChanged(object sender, EventArgs e)
    {
      if (this.DataShowing) return;

      ((TRotor)this.ActiveNode.Tag).ItemIsSuspended = this.CBSuspendRotor.Checked;
      
      this.SortNodes(this.ActiveNode, NodesToHandle.Siblings);                          // sortiere die eigenen Geschwister
      this.UpdateNodes(this.ActiveNode, NodesToHandle.ChildrensChildren);    // Update Texte rekursiv
      this.ShowData();                                                  // Zeige Daten neu (wie suspend geändert?)
    } // CBSuspendRotor_CheckedChanged
    #endregion

    #region Exzenter 1
    #region EdEx1Mass_Changed
    /// <summary>
    /// Excenter 1 handlers write one value to R.Excenter1 and refresh.
    /// </summary>
    private void EdEx1Mass_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).Excenter1.Mass = this.EdEx1Mass.Value;
      this.ShowData();
    } // EdEx1Mass_Changed
    #endregion
    #region EdEx1Rad_Changed
    private void EdEx1Rad_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).Excenter1.Radius = this.EdEx1Rad.Value;
      this.ShowData();
    } // EdEx1Rad_Changed
    #endregion
    #region EdEx1RotInert_Changed
    private void EdEx1RotInert_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).Excenter1.RotInert = this.EdEx1RotInert.Value;
      this.ShowData();
    } // EdEx1RotInert_Changed
    #endregion
    #region EdEx1InitPos_Changed
    private void EdEx1InitPos_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).Excenter1.InitPos = this.EdEx1InitPos.Value;
      this.ShowData();
    } // EdEx1InitPos_Changed
    #endregion
    #region EdEx1InitRPM_Changed
    private void EdEx1InitRPM_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).Excenter1.InitRPM = this.EdEx1InitRPM.Value;
      this.ShowData();
    } // EdEx1InitRPM_Changed
    #endregion
    #endregion
    #region Exzenter 2
    #region EdEx2Mass_Changed
    /// <summary>
    /// Excenter 2 handlers write one value to R.Excenter2 and refresh.
    /// </summary>
    private void EdEx2Mass_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).Excenter2.Mass = this.EdEx2Mass.Value;
      this.ShowData();
    } // EdEx2Mass_Changed
    #endregion
    #region EdEx2Rad_Changed
    private void EdEx2Rad_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).Excenter2.Radius = this.EdEx2Rad.Value;
      this.ShowData();
    } // EdEx2Rad_Changed
    #endregion
    #region EdEx2RotInert_Changed
    private void EdEx2RotInert_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).Excenter2.RotInert = this.EdEx2RotInert.Value;
      this.ShowData();
    } // EdEx2RotInert_Changed
    #endregion
    #region EdEx2InitPos_Changed
    private void EdEx2InitPos_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).Excenter2.InitPos = this.EdEx2InitPos.Value;
      this.ShowData();
    } // EdEx2InitPos_Changed
    #endregion
    #region BImportAlpha_Click
    /// <summary>
    /// Preselects the current motion file only if it still exists on disk; otherwise the dialog
    /// starts blank. FileName is changed only on OK, but ShowData runs either way, so the label and
    /// the Export and Clear buttons follow the model.
    /// </summary>
    private void BImportAlpha_Click(object sender, System.EventArgs e)
    {
      if (File.Exists(((TRotor)this.ActiveNode.Tag).Excenter2Actualisation.FileName))
        this.OFDAlpha.FileName = ((TRotor)this.ActiveNode.Tag).Excenter2Actualisation.FileName;
      else
        this.OFDAlpha.FileName = "";
      if (this.OFDAlpha.ShowDialog() == DialogResult.OK)
        ((TRotor)this.ActiveNode.Tag).Excenter2Actualisation.FileName = this.OFDAlpha.FileName;
      this.ShowData();
    } // BImportAlpha_Click
    #endregion
    #region BClearAlpha_Click
    /// <summary>
    /// Empties the actualisation's file name and refreshes, which updates the label and the Export
    /// and Clear buttons.
    /// </summary>
    private void BClearAlpha_Click(object sender, System.EventArgs e)
    {
      if (this.DataShowing) return;
      ((TRotor)this.ActiveNode.Tag).Excenter2Actualisation.FileName = "";
      this.ShowData();
    } // BClearAlpha_Click
    #endregion
    #endregion

    #endregion
    #region EventHandling for Data edits - Bearing
    #region Edcx - Independent
    /// <summary>
    /// Bearing handlers write one value to the selected TBearing and refresh.
    /// </summary>
    private void Edcx_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TBearing)this.ActiveNode.Tag).cx = this.Edcx.Value;
      this.ShowData();
    } // Edcx_Changed
    #endregion
    #region Edbx - Damping
    private void Edbx_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TBearing)this.ActiveNode.Tag).bx = this.Edbx.Value;
      this.ShowData();
    } // Edbx_Changed
    #endregion
    #region Edcy - Independent
    private void Edcy_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TBearing)this.ActiveNode.Tag).cy = this.Edcy.Value;
      this.ShowData();
    } // Edcy_Changed
    #endregion
    #region Edby - Damping
    private void Edby_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TBearing)this.ActiveNode.Tag).by = this.Edby.Value;
      this.ShowData();
    } // Edby_Changed
    #endregion
    #region Edcpsi - Independent
    private void Edcpsi_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TBearing)this.ActiveNode.Tag).cpsi = this.Edcpsi.Value;
      this.ShowData();
    } // Edcpsi_Changed
    #endregion
    #region Edbpsi - Damping
    private void Edbpsi_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TBearing)this.ActiveNode.Tag).bpsi = this.Edbpsi.Value;
      this.ShowData();
    } // Edbpsi_Changed
    #endregion
    #endregion
    #region EventHandling for Data edits - Friction

    #region Edmyx
    /// <summary>
    /// Friction handlers write one value to the selected TFriction and refresh.
    /// </summary>
    private void Edmyx_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TFriction)this.ActiveNode.Tag).myx = this.Edmyx.Value;
      this.ShowData();
    } // Edmyx_Changed
    #endregion
    #region EdFx
    private void EdFx_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TFriction)this.ActiveNode.Tag).Fx = this.EdFx.Value;
      this.ShowData();
    } // EdFx_Changed
    #endregion
    #region Edmyy
    private void Edmyy_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TFriction)this.ActiveNode.Tag).myy = this.Edmyy.Value;
      this.ShowData();
    } // Edmyy_Changed
    #endregion
    #region EdFy
    private void EdFy_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TFriction)this.ActiveNode.Tag).Fy = this.EdFy.Value;
      this.ShowData();
    } // EdFy_Changed
    #endregion
    #region Edmypsi
    private void Edmypsi_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TFriction)this.ActiveNode.Tag).mypsi = this.Edmypsi.Value;
      this.ShowData();
    } // Edmypsi_Changed
    #endregion
    #region EdMpsi
    private void EdMpsi_Changed(object sender, EdDoubleChangedEventArgs e)
    {
      if (this.DataShowing) return;
      ((TFriction)this.ActiveNode.Tag).Mpsi = this.EdMpsi.Value;
      this.ShowData();
    } // EdMpsi_Changed
    #endregion

    #endregion
    #endregion

    #region Help system
    /// <summary>
    /// The Tag holds the help file string set by InitHelp; the shared HTML viewer receives it and
    /// is then shown.
    /// </summary>
    private void MIHelpTopic_Click(object sender, EventArgs e)
    {
      // Assumes that the sender is a ToolStripMenuItem:
      ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
      vibSIMData.HTMLViewer.SetData((string)tsmi.Tag);
      vibSIMData.HTMLViewer.Show();
    } // MIHelpTopic_Click
    #endregion

    /// <summary>
    /// Close raises FormClosing, where unsaved projects can stop the exit.
    /// </summary>
    private void MIFileExit_Click(object sender, EventArgs e)
    {
      this.Close();
    }
    /// <summary>
    /// Opens a new diagram window with its default state.
    /// </summary>
    private void MIResultsNewDiag_Click(object sender, EventArgs e)
    {
      FDiagram NewDiag = new FDiagram();
      NewDiag.Show();
    } // MIResultsNewDiag_Click

    /// <summary>
    /// Brings back the diagram window stored in the item's Tag; a minimized window is first
    /// restored to Normal, then activated. Senders without an FDiagram Tag are ignored.
    /// </summary>
    private void MIDiagName_Click(object sender, EventArgs e)
    {
      if(!(sender is ToolStripMenuItem))
        return;
      ToolStripMenuItem mi = (ToolStripMenuItem)sender;
      if(mi.Tag == null)
        return;
      if(!(mi.Tag is FDiagram))
        return;
      if(((FDiagram)mi.Tag).WindowState == FormWindowState.Minimized)
        ((FDiagram)mi.Tag).WindowState = FormWindowState.Normal;
      ((FDiagram)mi.Tag).Activate();
    } // MIDiagName_Click

    /// <summary>
    /// Rebuilds the Results menu each time it opens. With no diagram windows, only the first item
    /// remains.
    /// </summary>
    private void MIResults_DropDownOpening(object sender, EventArgs e)
    {
      // Everything after the first item is removed, then a separator and one item per diagram
      // window are added, each titled with the window text.
      while (this.MIResults.DropDownItems.Count > 1)
        this.MIResults.DropDownItems.RemoveAt(this.MIResults.DropDownItems.Count - 1);
      if (vibSIMData.DiagWindows.Count > 0)
        this.MIResults.DropDownItems.Add("-");
      for (int i = 0; i < vibSIMData.DiagWindows.Count; i++)
      {
        // Add an item that can bring the FDiagram window IN FRONT again or de-minimize it
        ToolStripMenuItem NewItem = new ToolStripMenuItem(vibSIMData.DiagWindows[i].Text, null, this.MIDiagName_Click);
        NewItem.Tag = vibSIMData.DiagWindows[i];
        this.MIResults.DropDownItems.Add(NewItem);
      } // for
    } // MIResults_DropDownOpening

    /// <summary>
    /// Counts projects with unsaved changes; with none, the form closes. Otherwise a Yes/No box
    /// shows the count, for example "2 file(s) were changed…", and No cancels the close.
    /// </summary>
    private void FMain_FormClosing(object sender, FormClosingEventArgs e)
    {
      Collection<TProject> Ps = new Collection<TProject>();
      for (int i = 0; i < vibSIMData.Projects.Count; i++)
        if (vibSIMData.Projects[i].ChangedSinceSave)
          Ps.Add(vibSIMData.Projects[i]);
      if (Ps.Count < 1)
        return;
      e.Cancel = (MessageBox.Show(string.Format("{0} file(s) were changed - close application anyway?", Ps.Count),
                                  "Close Application?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No);
    } // FMain_FormClosing

    /// <summary>
    /// Exports only when data exists and the dialog is accepted. A failed export shows a message
    /// box, and the panel is refreshed after an accepted dialog.
    /// </summary>
    private void BExportAlpha_Click(object sender, EventArgs e)
    {
      if (!((TRotor)ActiveNode.Tag).Excenter2Actualisation.DataAvailable())
        return;

      this.SFDAlpha.FileName = ((TRotor)ActiveNode.Tag).Excenter2Actualisation.FileName;
      if (this.SFDAlpha.ShowDialog() != DialogResult.OK)
        return;

      // Only the .alp extension, in any letter case, is exported; any other extension writes
      // nothing and shows no message.
      string Ext = Path.GetExtension(this.SFDAlpha.FileName).ToUpper();
      if (Ext == ".ALP")
        if (!((TRotor)ActiveNode.Tag).Excenter2Actualisation.ExportData(this.SFDAlpha.FileName))
          MessageBox.Show("Export failed");
      this.ShowData();
    } // BExportAlpha_Click
  } // class FMain
} // vibSIM
