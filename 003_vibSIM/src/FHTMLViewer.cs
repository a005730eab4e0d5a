/*
 * Shows help pages in a window that hosts a WebBrowser control, with a File menu for Back, Forward
 * and Close. SetData turns a name into a URL: a string beginning with "http:" is used as it is,
 * and any other string is taken as a file in the help directory beside the executable. Opening the
 * File menu updates whether Back and Forward can be used. When the user closes the window it is
 * only hidden, so the same instance can be shown again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using static vibSIM.vibSIMData;

namespace vibSIM
{
    public class FHTMLViewer : Form
    {
        private System.ComponentModel.IContainer components = null;
        private WebBrowser Browser;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem MIFile;
        private ToolStripMenuItem MIFileBack;
        private ToolStripMenuItem MIFileForward;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MIFileClose;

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
            Browser = new System.Windows.Forms.WebBrowser();
            menuStrip1 = new System.Windows.Forms.MenuStrip();
            MIFile = new System.Windows.Forms.ToolStripMenuItem();
            MIFileBack = new System.Windows.Forms.ToolStripMenuItem();
            MIFileForward = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            MIFileClose = new System.Windows.Forms.ToolStripMenuItem();
            menuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // Browser
            // 
            Browser.AllowWebBrowserDrop = false;
            Browser.Dock = System.Windows.Forms.DockStyle.Fill;
            Browser.Location = new System.Drawing.Point(0, 24);
            Browser.MinimumSize = new System.Drawing.Size(20, 20);
            Browser.Name = "Browser";
            Browser.Size = new System.Drawing.Size(770, 599);
            Browser.TabIndex = 0;
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { MIFile });
            menuStrip1.Location = new System.Drawing.Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new System.Drawing.Size(770, 24);
            menuStrip1.TabIndex = 1;
            menuStrip1.Text = "menuStrip1";
            // 
            // MIFile
            // 
            MIFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { MIFileBack, MIFileForward, toolStripMenuItem1, MIFileClose });
            MIFile.Name = "MIFile";
            MIFile.Size = new System.Drawing.Size(37, 20);
            MIFile.Text = "&File";
            MIFile.Click += new System.EventHandler(MIFile_Click);
            // 
            // MIFileBack
            // 
            MIFileBack.Name = "MIFileBack";
            MIFileBack.Size = new System.Drawing.Size(152, 22);
            MIFileBack.Text = "&Back";
            MIFileBack.Click += new System.EventHandler(MIFileBack_Click);
            // 
            // MIFileForward
            // 
            MIFileForward.Name = "MIFileForward";
            MIFileForward.Size = new System.Drawing.Size(152, 22);
            MIFileForward.Text = "&Forward";
            MIFileForward.Click += new System.EventHandler(MIFileForward_Click);
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            // 
            // MIFileClose
            // 
            MIFileClose.Name = "MIFileClose";
            MIFileClose.Size = new System.Drawing.Size(152, 22);
            MIFileClose.Text = "&Close";
            MIFileClose.Click += new System.EventHandler(MIFileClose_Click);
            // 
            // FHTMLViewer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(770, 623);
            Controls.Add(Browser);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Name = "FHTMLViewer";
            Text = "FHTMLViewer";
            FormClosing += new FormClosingEventHandler(FHTMLViewer_FormClosing);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        public FHTMLViewer()
        {
            InitializeComponent();
        }
        public void SetData(string fn)
        {
            string h;
            // The check is a prefix match at position 0, so only a string beginning exactly with
            // "http:" is used as a URL; every other string, including an absolute path, is joined
            // onto the help directory.
            if (fn.IndexOf("http:") == 0)
            {
                h = fn;
            }
            else
            {
                h = string.Format(@"file://{0}{1}{2}{3}{4}",
                    System.IO.Path.GetDirectoryName(Application.ExecutablePath),
                    System.IO.Path.DirectorySeparatorChar,
                    Resources.HelpDirectoryRelative,
                    System.IO.Path.DirectorySeparatorChar,fn);    
            }
 
            Browser.Url = new Uri(h);
            // The title comes from the last path segment without its extension, so "x.htm" gives
            // the title "x".
            this.Text = System.IO.Path.GetFileNameWithoutExtension(h);
        }

        /// <summary>
        /// Browser history changes as pages are visited, so the two items are re-enabled from
        /// CanGoBack and CanGoForward each time the menu opens.
        /// </summary>
        private void MIFile_Click(object sender, EventArgs e)
        {
            MIFileBack.Enabled = Browser.CanGoBack;
            MIFileForward.Enabled = Browser.CanGoForward;
        }

        private void MIFileBack_Click(object sender, EventArgs e)
        {
            Browser.GoBack();            
        }

        private void MIFileForward_Click(object sender, EventArgs e)
        {
            Browser.GoForward();            
        }

        /// <summary>
        /// Cancelling keeps the form from being disposed, so it can be shown again. Only the
        /// user's closing is cancelled; the end of the program or of Windows is not held up.
        /// </summary>
        private void FHTMLViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            this.Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// Hiding instead of closing keeps the form and its browser history, the same as a close by
        /// the user.
        /// </summary>
        private void MIFileClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }
    }
}
