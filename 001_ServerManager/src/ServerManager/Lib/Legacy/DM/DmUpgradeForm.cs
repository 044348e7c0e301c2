using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Dat;
using ServerManager.Lib.ServiceProcess;

namespace ServerManager.Lib.Legacy.DM
{
	/// <summary>
	/// Dialog that offers to import the Disk Monitor license and configurations and to uninstall
	/// it, then reports each step's progress in its own status list.
	/// </summary>
	public class DmUpgradeForm : CBForm, IStatus, IFunctionObserver
	{
		/// <summary>
		/// Text of the OK button once the upgrade has run; btnOK_Click compares against it to tell
		/// a second click (close the dialog) from the first (run the upgrade).
		/// </summary>
		private const string CLOSE = "&Close";

		private Dats dats;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox chkImportLicense;
		private System.Windows.Forms.CheckBox chkImportCfgs;
		private System.Windows.Forms.CheckBox chkUninstall;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private StatusCtrl lst;
		private System.Windows.Forms.PictureBox pic;
		private System.Windows.Forms.Label lblStatus;
		private TitleCtrl titleCtrl;
		private System.Windows.Forms.RichTextBox rtf;
		private System.Windows.Forms.Panel pnlExecute;
		private System.Windows.Forms.Panel pnlOptions;
		private LineControl line;
		private CheckBox chkDontAskAgain;

		public DmUpgradeForm( Dats dats )
		{
			this.dats = dats;

			InitializeComponent();

			titleCtrl.DetailText = Resources.STR_UPGRADE_DM_DETAIL;
			titleCtrl.HelpTopic = HelpTopics.UPGRADE_FROM_DISK_MONITOR;

			RtfHelper.LoadRtfCtrlFromResource( rtf, Resources.RTF_UPGRADE_DM );

			// The checkbox shows the inverse of the stored preference; setting it here can raise
			// CheckedChanged, which only writes the same value back.
			chkDontAskAgain.Checked = !UserPreferencesDat.PromptForDMUpdate;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DmUpgradeForm));
			this.chkImportLicense = new System.Windows.Forms.CheckBox();
			this.chkImportCfgs = new System.Windows.Forms.CheckBox();
			this.chkUninstall = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lst = new ServerManager.Lib.Logging.StatusCtrl();
			this.pic = new System.Windows.Forms.PictureBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.titleCtrl = new ServerManager.Lib.Forms.TitleCtrl();
			this.rtf = new System.Windows.Forms.RichTextBox();
			this.pnlExecute = new System.Windows.Forms.Panel();
			this.pnlOptions = new System.Windows.Forms.Panel();
			this.chkDontAskAgain = new System.Windows.Forms.CheckBox();
			this.line = new ServerManager.Lib.Forms.LineControl();
			((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
			this.pnlExecute.SuspendLayout();
			this.pnlOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkImportLicense
			// 
			this.chkImportLicense.AutoSize = true;
			this.chkImportLicense.Checked = true;
			this.chkImportLicense.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkImportLicense.Location = new System.Drawing.Point(64, 136);
			this.chkImportLicense.Name = "chkImportLicense";
			this.chkImportLicense.Size = new System.Drawing.Size(91, 17);
			this.chkImportLicense.TabIndex = 0;
			this.chkImportLicense.Text = "Import &license";
			this.chkImportLicense.UseVisualStyleBackColor = true;
			// 
			// chkImportCfgs
			// 
			this.chkImportCfgs.AutoSize = true;
			this.chkImportCfgs.Checked = true;
			this.chkImportCfgs.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkImportCfgs.Location = new System.Drawing.Point(64, 160);
			this.chkImportCfgs.Name = "chkImportCfgs";
			this.chkImportCfgs.Size = new System.Drawing.Size(124, 17);
			this.chkImportCfgs.TabIndex = 1;
			this.chkImportCfgs.Text = "Import &configurations";
			this.chkImportCfgs.UseVisualStyleBackColor = true;
			// 
			// chkUninstall
			// 
			this.chkUninstall.AutoSize = true;
			this.chkUninstall.Checked = true;
			this.chkUninstall.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkUninstall.Location = new System.Drawing.Point(64, 184);
			this.chkUninstall.Name = "chkUninstall";
			this.chkUninstall.Size = new System.Drawing.Size(128, 17);
			this.chkUninstall.TabIndex = 2;
			this.chkUninstall.Text = "&Uninstall Disk Monitor";
			this.chkUninstall.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(248, 336);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(136, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "&Upgrade Now";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(392, 336);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(144, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "&No Thanks, Maybe Later";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// lst
			// 
			this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lst.Location = new System.Drawing.Point(8, 32);
			this.lst.MessageColumnCaption = "Status";
			this.lst.Name = "lst";
			this.lst.SeparatorColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.lst.ShowCustomizeSection = false;
			this.lst.ShowHeaderSection = false;
			this.lst.ShowTime = false;
			this.lst.Size = new System.Drawing.Size(424, 200);
			this.lst.TabIndex = 6;
			// 
			// pic
			// 
			this.pic.Image = global::ServerManager.Lib.Properties.Resources.wizard;
			this.pic.Location = new System.Drawing.Point(8, 8);
			this.pic.Name = "pic";
			this.pic.Size = new System.Drawing.Size(164, 312);
			this.pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pic.TabIndex = 44;
			this.pic.TabStop = false;
			// 
			// lblStatus
			// 
			this.lblStatus.AutoSize = true;
			this.lblStatus.Location = new System.Drawing.Point(8, 16);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(83, 13);
			this.lblStatus.TabIndex = 5;
			this.lblStatus.Text = "Upgrade Output";
			// 
			// titleCtrl
			// 
			this.titleCtrl.AlignTexts = true;
			this.titleCtrl.DetailText = "";
			this.titleCtrl.Image = global::ServerManager.Lib.Properties.Resources.dm_32;
			this.titleCtrl.Location = new System.Drawing.Point(184, 8);
			this.titleCtrl.Margin = new System.Windows.Forms.Padding(8);
			this.titleCtrl.Name = "titleCtrl";
			this.titleCtrl.Size = new System.Drawing.Size(440, 72);
			this.titleCtrl.TabStop = true;
			this.titleCtrl.Text = "Disk Monitor Upgrade Wizard";
			this.titleCtrl.TitleFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.titleCtrl.WrapText = true;
			// 
			// rtf
			// 
			this.rtf.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtf.Location = new System.Drawing.Point(8, 8);
			this.rtf.Name = "rtf";
			this.rtf.ReadOnly = true;
			this.rtf.Size = new System.Drawing.Size(424, 128);
			this.rtf.TabIndex = 7;
			this.rtf.TabStop = false;
			this.rtf.Text = "";
			// 
			// pnlExecute
			// 
			this.pnlExecute.Controls.Add(this.lblStatus);
			this.pnlExecute.Controls.Add(this.lst);
			this.pnlExecute.Location = new System.Drawing.Point(184, 80);
			this.pnlExecute.Name = "pnlExecute";
			this.pnlExecute.Size = new System.Drawing.Size(440, 240);
			this.pnlExecute.TabIndex = 48;
			this.pnlExecute.Visible = false;
			// 
			// pnlOptions
			// 
			this.pnlOptions.Controls.Add(this.chkImportLicense);
			this.pnlOptions.Controls.Add(this.chkDontAskAgain);
			this.pnlOptions.Controls.Add(this.rtf);
			this.pnlOptions.Controls.Add(this.chkUninstall);
			this.pnlOptions.Controls.Add(this.chkImportCfgs);
			this.pnlOptions.Location = new System.Drawing.Point(184, 80);
			this.pnlOptions.Name = "pnlOptions";
			this.pnlOptions.Size = new System.Drawing.Size(440, 240);
			this.pnlOptions.TabIndex = 49;
			// 
			// chkDontAskAgain
			// 
			this.chkDontAskAgain.AutoSize = true;
			this.chkDontAskAgain.Location = new System.Drawing.Point(64, 208);
			this.chkDontAskAgain.Name = "chkDontAskAgain";
			this.chkDontAskAgain.Size = new System.Drawing.Size(100, 17);
			this.chkDontAskAgain.TabIndex = 51;
			this.chkDontAskAgain.Text = "&Don\'t ask again";
			this.chkDontAskAgain.UseVisualStyleBackColor = true;
			this.chkDontAskAgain.CheckedChanged += new System.EventHandler(this.chkDontAskAgain_CheckedChanged);
			// 
			// line
			// 
			this.line.Location = new System.Drawing.Point(8, 328);
			this.line.Name = "line";
			this.line.Size = new System.Drawing.Size(616, 2);
			this.line.TabIndex = 50;
			// 
			// DmUpgradeForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(636, 369);
			this.Controls.Add(this.pnlOptions);
			this.Controls.Add(this.line);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.titleCtrl);
			this.Controls.Add(this.pic);
			this.Controls.Add(this.pnlExecute);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DmUpgradeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Upgrade Disk Monitor";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DmUpgradeForm_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
			this.pnlExecute.ResumeLayout(false);
			this.pnlExecute.PerformLayout();
			this.pnlOptions.ResumeLayout(false);
			this.pnlOptions.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void DmUpgradeForm_HelpRequested( object sender, HelpEventArgs hlpevent )
		{
			CBHelpNavigator.Show( HelpTopics.UPGRADE_FROM_DISK_MONITOR );
		}

		private void chkDontAskAgain_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecked means keep prompting, so the preference stores the negation, and it is
			// saved at once rather than when the dialog closes.
			UserPreferencesDat.PromptForDMUpdate = !chkDontAskAgain.Checked;
			UserPreferencesDat.Instance.Save();
		}

		private void btnOK_Click( object sender, System.EventArgs e )
		{
			bool errors = false;

			// After a run the same button serves as Close and returns OK to the caller.
			if( btnOK.Text == CLOSE )
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
				return;
			}

			try
			{
				// Check for include option
				if( !chkImportLicense.Checked && !chkImportCfgs.Checked && !chkUninstall.Checked )
				{
					// This is thrown before the panels switch, so the outer catch shows it and the
					// options stay visible for another try.
					throw new Exception( Resources.STR_UPGRADE_SELECT_OPTION );
				}

				// Show execution status
				this.pnlOptions.Visible = false;
				this.pnlExecute.Visible = true;
				this.btnCancel.Visible = false;
				this.btnOK.Text = CLOSE;
				this.SetWaitCursor();

				// license import
				if( this.chkImportLicense.Checked )
				{
					try
					{
						// The form passes itself as the receiver for progress and errors, so the
						// callee's messages land in lst.
						dats.IpcClient.ImportDmLicense( this );
					}
					catch( Exception ex )
					{
						// Each step catches its own failure, marks errors and lets the later steps
						// still run.
						this.Status( Priority.Warning, ex.Message );
						errors = true;
					}
				}

				// dat import
				if( this.chkImportCfgs.Checked )
				{
					try
					{
						DmImporter importer = new DmImporter( this.dats, this );
						importer.Execute();
					}
					catch( Exception ex )
					{
						this.Status( Priority.Warning, ex.Message );
						errors = true;
					}
				}

				// uninstall
				if( this.chkUninstall.Checked )
				{
					try
					{
						this.Status( Priority.Info, "Uninstalling Disk Monitor..." );
						System.Diagnostics.Process p;
						p = System.Diagnostics.Process.Start( "MsiExec.exe", "/X{F419AABF-5BFB-4E40-B3AA-6D9D2763C1DA}" );
						// Waits up to 120 * 1000 = 120000 ms; a timeout is only reported and does
						// not set errors by itself.
						if( !p.WaitForExit( 120 * 1000 ) )
						{
							this.Status( Priority.Warning, "The timeout expired prior to the uninstallation completing." );
						}
						else
						{
							this.Status( Priority.Info, "The uninstallation completed." );
						}
					}
					catch( Exception ex )
					{
						this.Status( Priority.Warning, ex.Message );
						errors = true;
					}

					// check if it is still installed
					if( ServiceUtil.IsServiceInstalled( ServiceHelper.DM ) )
					{
						errors = true;
					}
				}

				// finish
				if( errors )
				{
					this.Status( Priority.Warning, "Completed with errors." );
				}
				else
				{
					this.Status( Priority.Info, "Completed" );
				}
				// Shown on every run that gets past the option check, with or without errors.
				CBMessageBox.ShowInformation( Resources.STR_UPGRADE_COMPLETE );
			}
			catch( Exception ex )
			{
				CBMessageBox.Show( ex );
			}
			// Runs on both paths, including the early validation failure where the wait cursor was
			// never set.
			this.SetDefaultCursor();
		}

		#region IStatus Members

		public void Status( Priority pri, string msg )
		{
			this.lst.AppendStatus( pri, msg );
		}

		#endregion

		#region IFunctionObserver Members

		/// <summary>
		/// Forwards each message of a batch to the status list with its own priority.
		/// </summary>
		public void MessagesReceivied( FunctionLogMessage[] msgs )
		{
			foreach( FunctionLogMessage msg in msgs )
			{
				this.Status( msg.Pri, msg.Msg );
			}
		}

		public void OnComplete()
		{
		}

		/// <summary>
		/// Errors from observed functions go into the same list at Error priority instead of a
		/// message box.
		/// </summary>
		public void OnError( Exception ex )
		{
			this.Status( Priority.Error, ex.Message );
		}

		#endregion
	}
}
