/*
 * Shows one event log's properties for a host, lets the user change its maximum size and what
 * happens when it is full, and offers backup and clear. Initialize fills the controls from an
 * EventLogProperties object and then sets the initialized flag. After that, the size spinner and
 * the radio buttons write straight into that object and enable Apply. Nothing is sent to the host
 * until Apply calls Save. Backup and Clear act on the remote log at once, through a management
 * scope built from the host configuration.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using System.Management;
using System.Windows.Forms;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Logs.EventLogs {
	public partial class EventLogProperties2008Ctrl : CBCtrl
	{
		#region Fields (2)

		/// <summary>
		/// The change handlers edit this object in place, and calling Save on it is what sends
		/// those edits to the host.
		/// </summary>
		private EventLogProperties props;
		/// <summary>
		/// Stays false while Initialize fills the controls. Setting the spinner value and checking
		/// a radio button raise the same events a user edit does, so without this flag loading
		/// would write back into the object and enable Apply.
		/// </summary>
		private bool initialized;

		#endregion Fields

		#region Constructors (1)

		public EventLogProperties2008Ctrl() {
			InitializeComponent();
		}

		#endregion Constructors

		#region Methods (8)

		// Public Methods (1) 

		public void Initialize(EventLogProperties props) {
			this.props = props;
			txtName.Text = props.Log;
			txtFileName.Text = props.LogFilePath;
			lblRecordCountVal.Text = props.RecordCount.ToString();
			lblSizeVal.Text = BinarySize.Format((ulong)props.FileSize);
			lblCreatedVal.Text = props.CreationTime.ToString("F");
			lblModifiedVal.Text = props.LastWriteTime.ToString("F");
			lblAccessedVal.Text = props.LastAccessTime.ToString("F");
			// The value must lie within the spinner's range of 64 to 4194240, or NumericUpDown
			// throws.
			numMaxLogSize.Value = props.MaximumKilobytes;
			// A mode other than these three leaves no radio button checked.
			switch (props.LogMode) {
				case EventLogMode.AutoBackup:
					rdoArchive.Checked = true;
					break;
				case EventLogMode.Circular:
					rdoOverwrite.Checked = true;
					break;
				case EventLogMode.Retain:
					rdoDoNotOverwrite.Checked = true;
					break;
			}
			initialized = true;
		}

		private void btnApply_Click(object sender, EventArgs e) {
			try {
				SetWaitCursor();
				props.Save();
				btnApply.Enabled = false;
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}

		private void btnBackup_Click(object sender, EventArgs e) {
			try {
				string backupFilename = CBFile.GetEventLogBackupFilename(props.HostCfg.Host, props.Log, txtFileName.Text, ServerManager.Lib.Dat.UserPreferencesDat.EvtPath,
				                                     this);
				// A null or empty name means no file was chosen, so nothing is backed up.
				if (!String.IsNullOrEmpty(backupFilename)) {
					SetWaitCursor();
					ManagementScope mgmtScope = WmiHelper.GetManagementScope(props.HostCfg);
					RemoteEventLogManager.BackUpViaEventLogSession(mgmtScope, props.HostCfg, props.Log, backupFilename);
				}
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}

		private void btnClear_Click(object sender, EventArgs e) {
			try {
				DialogResult dialogResult = CBMessageBox.AskQuestion(
					String.Format(
						"Are you sure you want to " + "permanently clear the '{1}' log file on '{0}'?",
						props.HostCfg, props.Log));

				if (dialogResult == DialogResult.Yes) {
					string backupFilename = null;

					// Offer to backup the events file before clearing.
					dialogResult = CBMessageBox.AskQuestion("Do you want to save the log before clearing it?");
					// Cancel abandons the clear. No goes on with a null backup name. Yes asks for
					// a file and abandons the clear if none is chosen.
					if (dialogResult == DialogResult.Cancel)
						return;
					if (dialogResult == DialogResult.Yes) {
						SetWaitCursor();
						backupFilename =
							CBFile.GetEventLogBackupFilename(props.HostCfg.Host, props.Log, txtFileName.Text, ServerManager.Lib.Dat.UserPreferencesDat.EvtPath,
							                                 this);
						if (String.IsNullOrEmpty(backupFilename))
							return;
					}

					SetWaitCursor();
					ManagementScope mgmtScope = WmiHelper.GetManagementScope(props.HostCfg);
					RemoteEventLogManager.ClearViaEventLogSession(mgmtScope, props.HostCfg, props.Log, backupFilename);
				}
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
			finally {
				// This is in finally so that the early returns above also reset the cursor.
				SetDefaultCursor();
			}
		}

		private void MaxSizeChanged() {
			if (!initialized) return;
			try {
				props.MaximumKilobytes = (uint)numMaxLogSize.Value;
				btnApply.Enabled = true;
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void numMaxLogSize_KeyPress(object sender, KeyPressEventArgs e) {
			MaxSizeChanged();
		}

		private void numMaxLogSize_ValueChanged(object sender, EventArgs e) {
			MaxSizeChanged();
		}

		/// <summary>
		/// All three radio buttons are wired to this handler, so it reads whichever one is now
		/// checked rather than the sender.
		/// </summary>
		private void OverwriteActionChanged(object sender, EventArgs e) {
			if (!initialized) return;
			try {
				if (rdoOverwrite.Checked) {
					props.LogMode = EventLogMode.Circular;
				}
				else if (rdoArchive.Checked) {
					props.LogMode = EventLogMode.AutoBackup;
				}
				else if (rdoDoNotOverwrite.Checked) {
					props.LogMode = EventLogMode.Retain;
				}
				btnApply.Enabled = true;
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		#endregion Methods
	}
}
