namespace vibSIM
{
    partial class FSolverProgress
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FSolverProgress));
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.LProjectH = new System.Windows.Forms.Label();
            this.LProject = new System.Windows.Forms.Label();
            this.LResultH = new System.Windows.Forms.Label();
            this.LTimeH = new System.Windows.Forms.Label();
            this.LTime = new System.Windows.Forms.Label();
            this.LResult = new System.Windows.Forms.Label();
            this.BClose = new System.Windows.Forms.Button();
            this.BTerminate = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ProgressBar
            // 
            resources.ApplyResources(this.ProgressBar, "ProgressBar");
            this.ProgressBar.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.ProgressBar.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // LProjectH
            // 
            resources.ApplyResources(this.LProjectH, "LProjectH");
            this.LProjectH.Name = "LProjectH";
            // 
            // LProject
            // 
            resources.ApplyResources(this.LProject, "LProject");
            this.LProject.Name = "LProject";
            // 
            // LResultH
            // 
            resources.ApplyResources(this.LResultH, "LResultH");
            this.LResultH.Name = "LResultH";
            // 
            // LTimeH
            // 
            resources.ApplyResources(this.LTimeH, "LTimeH");
            this.LTimeH.Name = "LTimeH";
            // 
            // LTime
            // 
            resources.ApplyResources(this.LTime, "LTime");
            this.LTime.BackColor = System.Drawing.SystemColors.Control;
            this.LTime.Name = "LTime";
            // 
            // LResult
            // 
            resources.ApplyResources(this.LResult, "LResult");
            this.LResult.BackColor = System.Drawing.SystemColors.Control;
            this.LResult.Name = "LResult";
            // 
            // BClose
            // 
            resources.ApplyResources(this.BClose, "BClose");
            this.BClose.Name = "BClose";
            this.BClose.UseVisualStyleBackColor = true;
            this.BClose.Click += new System.EventHandler(this.BClose_Click);
            // 
            // BTerminate
            // 
            resources.ApplyResources(this.BTerminate, "BTerminate");
            this.BTerminate.Name = "BTerminate";
            this.BTerminate.UseVisualStyleBackColor = true;
            this.BTerminate.Click += new System.EventHandler(this.BTerminate_Click);
            // 
            // FSolverProgress
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BTerminate);
            this.Controls.Add(this.BClose);
            this.Controls.Add(this.LResult);
            this.Controls.Add(this.LTime);
            this.Controls.Add(this.LTimeH);
            this.Controls.Add(this.LResultH);
            this.Controls.Add(this.LProject);
            this.Controls.Add(this.LProjectH);
            this.Controls.Add(this.ProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FSolverProgress";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.Label LProjectH;
        private System.Windows.Forms.Label LProject;
        private System.Windows.Forms.Label LResultH;
        private System.Windows.Forms.Label LTimeH;
        private System.Windows.Forms.Label LTime;
        private System.Windows.Forms.Label LResult;
        private System.Windows.Forms.Button BClose;
        private System.Windows.Forms.Button BTerminate;
    }
}
