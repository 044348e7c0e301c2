/*
 * First wizard page, where the user names the file to import. Its Cfg is the same object the
 * wizard form holds, so the file name written here is what the form uses to choose the CSV or TXT
 * page.
 */
using System;
using System.IO;
using System.Web;
using System.Net.Sockets;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.SvImporter.HostImporter
{
	public class WelcomeWizardPageCtrl : Forms.CBWizardWelcomePageCtrl
	{
		public BaseImporterCfg Cfg;

		private System.Windows.Forms.Label lbl;
		private System.Windows.Forms.Button btnBrowse;
		private ServerManager.Lib.Forms.CBTextBox txtFileName;
		private System.Windows.Forms.Label lblFile;

		public WelcomeWizardPageCtrl(BaseImporterCfg cfg)
		{
			this.Cfg = cfg;

			InitializeComponent();

			this.lbl.Text = Properties.Resources.STR_HOST_IMPORTER;
		}

		public override void ValidateConfiguration()
		{
			// The text is copied into Cfg before checking, so Cfg.FileName holds the entered value
			// even when validation fails.
			Cfg.FileName = this.txtFileName.Text;

			if (string.IsNullOrEmpty(Cfg.FileName))
			{
				throw new Exception("Please select the file to import.");
			}

			if (!File.Exists(Cfg.FileName))
			{
				throw new Exception(string.Format("File '{0}' not found.", Cfg.FileName));
			}
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			try
			{
				OpenFileDialog dlg = new OpenFileDialog();

				try
				{
					// Prefills the dialog from the current text; FileInfo throws on malformed
					// paths, and the empty catch lets the dialog open without a prefill instead.
					if (!string.IsNullOrEmpty(this.txtFileName.Text))
					{
						FileInfo fileInfo = new FileInfo(this.txtFileName.Text);

						if (fileInfo.Exists)
						{
							// Only an existing file sets the start folder, but its name is offered
							// either way.
							dlg.InitialDirectory = fileInfo.Directory.FullName;
						}

						dlg.FileName = fileInfo.Name;
					}
				}
				catch (Exception)
				{
				}

				// CSV is listed first, so it is the default filter.
				dlg.Filter = "CSV (Comma delimited) (*.csv)|*.csv|Text files (*.txt)|*.txt";

				// The text box changes only when the user confirms with OK.
				if (DialogResult.OK == dlg.ShowDialog())
				{
					this.txtFileName.Text = dlg.FileName;
				}
			}
			catch (Exception ex)
			{
				ServerManager.Lib.Forms.CBMessageBox.Show(ex);
			}
		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components = null;

		#region Designer generated code

		private void InitializeComponent()
		{
			lbl = new System.Windows.Forms.Label();
			btnBrowse = new System.Windows.Forms.Button();
			txtFileName = new ServerManager.Lib.Forms.CBTextBox();
			lblFile = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbl
			// 
			lbl.Location = new System.Drawing.Point(216, 80);
			lbl.Name = "lbl";
			lbl.Size = new System.Drawing.Size(408, 88);
			lbl.TabIndex = 0;
			// 
			// btnBrowse
			// 
			btnBrowse.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			btnBrowse.Image = global::ServerManager.Lib.Properties.Resources.browse_folder;
			btnBrowse.Location = new System.Drawing.Point(592, 198);
			btnBrowse.Name = "btnBrowse";
			btnBrowse.Size = new System.Drawing.Size(24, 24);
			btnBrowse.TabIndex = 9;
			btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
			// 
			// txtFileName
			// 
			txtFileName.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			txtFileName.Location = new System.Drawing.Point(224, 200);
			txtFileName.Name = "txtFileName";
			txtFileName.Size = new System.Drawing.Size(360, 20);
			txtFileName.TabIndex = 8;
			// 
			// lblFile
			// 
			lblFile.AutoEllipsis = true;
			lblFile.AutoSize = true;
			lblFile.BackColor = System.Drawing.Color.Transparent;
			lblFile.Location = new System.Drawing.Point(224, 184);
			lblFile.Name = "lblFile";
			lblFile.Size = new System.Drawing.Size(49, 13);
			lblFile.TabIndex = 7;
			lblFile.Text = "&Filename";
			// 
			// WelcomeWizardPageCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(btnBrowse);
			this.Controls.Add(txtFileName);
			this.Controls.Add(lblFile);
			this.Controls.Add(lbl);
			this.Name = "WelcomeWizardPageCtrl";
			this.Welcome = "Host Importer Wizard";
			this.Controls.SetChildIndex(lbl, 0);
			this.Controls.SetChildIndex(lblFile, 0);
			this.Controls.SetChildIndex(txtFileName, 0);
			this.Controls.SetChildIndex(btnBrowse, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#endregion
	}
}
