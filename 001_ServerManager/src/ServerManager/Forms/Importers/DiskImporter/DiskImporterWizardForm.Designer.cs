using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.SvImporter;
using ServerManager.Lib.SvImporter.DiskImporter;
using Ookii.Dialogs;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.SvImporter.DiskImporter
{
	partial class DiskImporterWizardForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiskImporterWizardForm));
            this.SuspendLayout();
            // 
            // DiskImporterWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(634, 454);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DiskImporterWizardForm";
            this.Text = "Disk Importer Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DiskImporterWizardForm_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
