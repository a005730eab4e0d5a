/*
 * Shows a project's solver log as read-only text in a window. Show(TProject) stores the project,
 * clears the text and sets the title from the project file name. It writes a single message if the
 * project is still calculating or has no log lines, and otherwise writes the log lines. When the
 * form is closed it removes itself from the shared LogWindows collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using static vibSIM.vibSIMData;

namespace vibSIM
{
public class FLog : System.Windows.Forms.Form
{
    #region designer

    System.ComponentModel.IContainer components = null;
    private RichTextBox RTB;
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
            this.RTB = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // RTB
            // 
            this.RTB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RTB.Location = new System.Drawing.Point(0, 0);
            this.RTB.Name = "RTB";
            this.RTB.ReadOnly = true;
            this.RTB.Size = new System.Drawing.Size(548, 268);
            this.RTB.TabIndex = 0;
            this.RTB.Text = "";
            this.RTB.WordWrap = false;
            // 
            // FLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(548, 268);
            this.Controls.Add(this.RTB);
            this.Name = "FLog";
            this.Text = "Log";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FLog_FormClosed);
            this.ResumeLayout(false);

    }

    #endregion

    public FLog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Holds the project from the last Show call with a non-null argument, and stays null until
    /// there has been one.
    /// </summary>
    TProject pProject;
    public TProject Project { get { return pProject; } }

    public void Show(TProject P)
    {
        // A null project returns before anything is cleared or shown.
        if (P == null) { return; }
        pProject = P;
        RTB.Clear();
        this.Text = string.Format("Log [{0}]", System.IO.Path.GetFileNameWithoutExtension(P.FileName));
        if (P.Calculating)
        {
            RTB.AppendText("calculation is in progress");
            base.Show();
            return;
        }
        if (P.SolverLog.Count < 1)
        {
            RTB.AppendText("no log data available for this project");
            base.Show();
            return;
        }
        
        // The first line is written with no separator and each later line is prefixed with CRLF,
        // so there is no trailing newline: the lines "a" and "b" give "a\r\nb".
        RTB.AppendText(P.SolverLog[0]);
        for (int i = 1; i < P.SolverLog.Count; i++)
        {
            RTB.AppendText(string.Format("\r\n{0}", P.SolverLog[i]));
        }

        base.Show();

    }

    /// <summary>
    /// This form really closes rather than hiding, so it is dropped from the shared list.
    /// </summary>
    private void FLog_FormClosed(object sender, FormClosedEventArgs e)
    {
        LogWindows.Remove(this);
    }
}

}
