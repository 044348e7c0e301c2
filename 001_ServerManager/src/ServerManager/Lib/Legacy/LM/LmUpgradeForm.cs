/*
 * A two-stage wizard: the options panel comes first, and the first OK click switches to the output
 * panel and runs each checked step in order: license import, configuration import, then Log
 * Manager uninstall. Each step catches its own exceptions, so a failure writes a warning and sets
 * the errors flag while later steps still run. The form passes itself to the IPC client and the
 * importer, and their messages reach the status list through Status and the observer methods.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.ServiceProcess;

namespace ServerManager.Lib.Legacy.LM
{
	/// <summary>
	/// Wizard to upgrade from Log Manager
	/// </summary>
	public partial class LmUpgradeForm : CBForm, IStatus, IFunctionObserver
	{
		/// <summary>
		/// The OK button's text doubles as state: once it reads this value, a click closes the form
		/// instead of running the upgrade.
		/// </summary>
		private const string CLOSE = "&Close";
		private Dat.Dats dats;

		/// <summary>
		/// Constructor
		/// </summary>
		public LmUpgradeForm(Dat.Dats dats)
		{
			this.dats = dats;
			InitializeComponent();

			this.titleCtrl.DetailText = Resources.STR_UPGRADE_LM_DETAIL;
			this.titleCtrl.HelpTopic = HelpTopics.UPGRADE_FROM_LOG_MANAGER;

			RtfHelper.LoadRtfCtrlFromResource(this.rtf, Resources.RTF_UPGRADE_LM);
			// The checkbox is the inverse of the preference. If the preference is off, this
			// assignment raises CheckedChanged and saves the same value again.
			this.chkDontAskAgain.Checked = !Dat.UserPreferencesDat.PromptForLMUpdate;
		}

		private void LmUpgradeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(HelpTopics.UPGRADE_FROM_LOG_MANAGER);
		}

		private void chkDontAskAgain_CheckedChanged(object sender, EventArgs e)
		{
			// Saved on every toggle, so the choice persists even if the user cancels.
			Dat.UserPreferencesDat.PromptForLMUpdate = !this.chkDontAskAgain.Checked;
			Dat.UserPreferencesDat.Instance.Save();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			bool errors = false;
			if (this.btnOK.Text == CLOSE)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
				return;
			}

			try
			{
				// Thrown before the panels switch, so the outer catch shows a message box and the
				// options stay editable.
				if (!this.chkImportLicense.Checked && !this.chkImportCfgs.Checked && !this.chkUninstall.Checked)
					throw new Exception(Resources.STR_UPGRADE_SELECT_OPTION);

				this.pnlOptions.Visible = false;
				this.pnlExecute.Visible = true;
				this.btnCancel.Visible = false;
				this.btnOK.Text        = CLOSE;
				this.SetWaitCursor();

				if (this.chkImportLicense.Checked)
				{
					try
					{
						this.dats.IpcClient.ImportLmLicense(this);
					}
					catch (Exception ex)
					{
						this.Status(Priority.Warning, ex.Message);
						errors = true;
					}
				}

				if (this.chkImportCfgs.Checked)
				{
					try
					{
						LmImporter importer = new LmImporter(this.dats, this);
						importer.Execute();
					}
					catch (Exception ex)
					{
						this.Status(Priority.Warning, ex.Message);
						errors = true;
					}
				}

				if (this.chkUninstall.Checked)
				{
					try
					{
						this.Status(Priority.Info, "Uninstalling Log Manager...");
						// The process gets 120000 ms, two minutes. A timeout only logs a warning
						// and does not set errors.
						bool exited = Process.Start("MsiExec.exe", "/X{95CB7B79-ECD0-46C7-A9D1-8270A4174DE5}").WaitForExit(120000);
						if (!exited)
						{
							this.Status(Priority.Warning, "The timeout expired prior to the uninstallation completing.");
						}
						else
						{
							this.Status(Priority.Info, "The uninstallation completed.");
						}
					}
					catch (Exception ex)
					{
						this.Status(Priority.Warning, ex.Message);
						errors = true;
					}

					// Check if service is still installed
					if (ServiceUtil.IsServiceInstalled(ServiceHelper.LM))
						errors = true;

				}

				// Errors is also set when the service is still installed after the uninstall step,
				// even if MsiExec finished.
				if (errors)
					this.Status(Priority.Warning, "Completed with errors.");
				else
					this.Status(Priority.Info, "Completed");

				// Shown whether or not errors occurred.
				CBMessageBox.ShowInformation(Resources.STR_UPGRADE_COMPLETE);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			// Also runs after a validation failure, where no wait cursor was set.
			this.SetDefaultCursor();
		}

		#region IStatus Members

		/// <summary>
		/// IStatus.Status: adds a status message to the output list
		/// </summary>
		/// <param name="pri">Priority to use.</param>
		/// <param name="msg">The status message text.</param>
		public void Status(Priority pri, string msg)
		{
			this.lst.AppendStatus(pri, msg);
		}

		#endregion

		#region IFunctionObserver Members

		/// <summary>
		/// IFunctionObserver.MessagesReceivied
		/// </summary>
		/// <param name="msgs">Messages from the IFunction object being watched</param>
		public void MessagesReceivied(FunctionLogMessage[] msgs)
		{
			// Each message keeps its own priority.
			foreach (FunctionLogMessage m in msgs)
				this.Status(m.Pri, m.Msg);
		}

		/// <summary>
		/// IFunctionObserver.OnComplete
		/// Called when the IFunction is completed
		/// </summary>
		public void OnComplete()
		{
		}

		/// <summary>
		/// IFunctionObserver.OnError
		/// Called when there is an exception
		/// </summary>
		/// <param name="ex">Exception that happened</param>
		public void OnError(Exception ex)
		{
			// Logged at Error priority, but this does not set the errors flag in btnOK_Click.
			this.Status(Priority.Error, ex.Message);
		}

		#endregion

	}
}
