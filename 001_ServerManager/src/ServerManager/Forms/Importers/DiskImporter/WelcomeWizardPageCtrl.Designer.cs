using System;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using System.Drawing;
using ServerManager.Lib.SvImporter;
using ServerManager.Lib.SvImporter.DiskImporter;
using Ookii.Dialogs;
using ServerManager.Lib.Logging;
using ServerManager.Lib.IO;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.SvImporter.DiskImporter
{
	partial class WelcomeWizardPageCtrl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lbl = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtFileName = new ServerManager.Lib.Forms.CBTextBox();
            this.lblFile = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbl
            // 
            this.lbl.Location = new System.Drawing.Point(216, 80);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(408, 88);
            this.lbl.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Image = global::ServerManager.Lib.Properties.Resources.browse_folder;
            this.btnBrowse.Location = new System.Drawing.Point(592, 198);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(24, 24);
            this.btnBrowse.TabIndex = 9;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtFileName
            // 
            this.txtFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFileName.Location = new System.Drawing.Point(224, 200);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(360, 20);
            this.txtFileName.TabIndex = 8;
            // 
            // lblFile
            // 
            this.lblFile.AutoEllipsis = true;
            this.lblFile.AutoSize = true;
            this.lblFile.BackColor = System.Drawing.Color.Transparent;
            this.lblFile.Location = new System.Drawing.Point(224, 184);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(49, 13);
            this.lblFile.TabIndex = 7;
            this.lblFile.Text = "&Filename";
            // 
            // WelcomeWizardPageCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.lbl);
            this.Name = "WelcomeWizardPageCtrl";
            this.Welcome = "Disk Importer Wizard";
            this.Controls.SetChildIndex(this.lbl, 0);
            this.Controls.SetChildIndex(this.lblFile, 0);
            this.Controls.SetChildIndex(this.txtFileName, 0);
            this.Controls.SetChildIndex(this.btnBrowse, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		private System.Windows.Forms.Label lbl;
		private System.Windows.Forms.Button btnBrowse;
		private CBTextBox txtFileName;
		private System.Windows.Forms.Label lblFile;
	}
}
