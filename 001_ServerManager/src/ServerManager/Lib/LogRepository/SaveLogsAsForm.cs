using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.LogRepository
{
	/// <summary>
	/// A dialog form that is used to save log(s) as a different file type.
	/// </summary>
	public partial class SaveLogsAsForm : Form, IStatus
	{
		private List<IRepositoryEventLog> evtRepLogs;
		private List<IRepositorySyslog> sysRepLogs;
		private List<IRepositoryTextLog> txtRepLogs;

		private int successCount;
		private int errorCount;

		private FileTypes fileType;
		private string htmlTemplate;

		private Dats dats;

		#region Constructors

		/// <summary>
		/// Constructs the save event logs as form with the specified event logs.
		/// </summary>
		/// <param name="dats">The dataset containing the network settings.</param>
		/// <param name="evtRepLogs">The event log entries to save as file.</param>
		public SaveLogsAsForm(Dats dats, List<IRepositoryEventLog> evtRepLogs)
			: this(dats, evtRepLogs, null, null)
		{
			// The chained constructor has already built the controls. The list must be non-null
			// because its Count is read.
			MyListItem[] items = new MyListItem[evtRepLogs.Count];
			for (int i = 0; i < items.Length; i++) {
				items[i] = new MyListItem(evtRepLogs[i]);
			}
			lvwLogs.Items.AddRange(items);
		}

		/// <summary>
		/// Constructs the save event logs as form with the specified syslog logs.
		/// </summary>
		/// <param name="dats">The dataset containing the network settings.</param>
		/// <param name="sysRepLogs">The syslog entries to save as file.</param>
		public SaveLogsAsForm(Dats dats, List<IRepositorySyslog> sysRepLogs)
			: this(dats, null, sysRepLogs, null)
		{
			MyListItem[] items = new MyListItem[sysRepLogs.Count];
			for (int i = 0; i < items.Length; i++) {
				items[i] = new MyListItem(sysRepLogs[i]);
			}
			lvwLogs.Items.AddRange(items);
		}

		/// <summary>
		/// Constructs the save event logs as form with the specified text log entries.
		/// </summary>
		/// <param name="dats">The dataset containing the network settings.</param>
		/// <param name="txtRepLogs">The text log entries to save as file.</param>
		public SaveLogsAsForm(Dats dats, List<IRepositoryTextLog> txtRepLogs)
			: this(dats, null, null, txtRepLogs)
		{
			MyListItem[] items = new MyListItem[txtRepLogs.Count];
			for (int i = 0; i < items.Length; i++) {
				items[i] = new MyListItem(txtRepLogs[i]);
			}
			lvwLogs.Items.AddRange(items);
		}

		/// <summary>
		/// Gets one entry per successful export, and duplicates are kept.
		/// </summary>
		private List<string> outputDirectories = new List<string>();
		/// <summary>
		/// Constructs the save event logs as form with the specified logs.
		/// </summary>
		/// <param name="dats">The dataset containing the network settings.</param>
		/// <param name="evtRepLogs">The event log entries to save as file.</param>
		/// <param name="sysRepLogs">The syslog entries to save as file.</param>
		/// <param name="txtRepLogs">The text log entries to save as file.</param>
		public SaveLogsAsForm(Dats dats, List<IRepositoryEventLog> evtRepLogs, List<IRepositorySyslog> sysRepLogs, List<IRepositoryTextLog> txtRepLogs)
		{
			this.dats = dats;
			this.evtRepLogs = evtRepLogs;
			this.sysRepLogs = sysRepLogs;
			this.txtRepLogs = txtRepLogs;

			InitializeComponent();

			cbxType.Items.Add(FileTypes.CSV);
			cbxType.Items.Add(FileTypes.HTML);
			cbxType.Items.Add(FileTypes.PDF);
			cbxType.Items.Add(FileTypes.TXT);
			// The native formats are offered only when a non-empty list of the matching kind was
			// given.
			if (null != evtRepLogs && 0 < evtRepLogs.Count) { // evt logs.
				cbxType.Items.Add(FileTypes.ELF);
			}
			if (null != sysRepLogs && 0 < sysRepLogs.Count) { // syslogs.
				cbxType.Items.Add(FileTypes.SLF);
			}
			// Selecting the first item fires cbxType_SelectedIndexChanged, which sets the panels
			// for CSV. The handler is attached in InitializeComponent, so this line must stay
			// after it.
			cbxType.SelectedIndex = 0;
			txtPath.Text = UserPreferencesDat.SaveLogAsPath;
		}

		private void SaveLogsAsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(HelpTopics.EXPORT_LOGS);
		}

		#endregion // Constructors

		#region Event Handlers

		private void btnVarPath_Click(object sender, EventArgs e)
		{
			CBControl.InsertTag(this, txtPath, new LogRepositorySaveAsFileNameReplacementTag());
		}

		private void btnPath_Click(object sender, EventArgs e)
		{
			try {
				FileSystemHelper.SelectFolder(txtPath);
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
		{
			pnlHtmlTemplate.Enabled = (FileTypes.HTML.ToString() == cbxType.Text || FileTypes.PDF.ToString() == cbxType.Text);
			// CSV defaults to ASCII and lets the user choose. Every other type is forced to UTF-8,
			// and only CSV export reads this choice.
			if (FileTypes.CSV.ToString() == cbxType.Text) {
				pnlEncoding.Enabled = true;
				rdoAscii.Checked = true;
			}
			else {
				pnlEncoding.Enabled = false;
				rdoUtf8.Checked = true;
			}
		}

		private void chkOverrideHtmlTemplate_CheckedChanged(object sender, EventArgs e)
		{
			pnlOverrideHtmlTemplate.Enabled = chkOverrideDefaultHtmlTemplate.Checked;
		}

		private void btnBrowseHtmlTemplate_Click(object sender, EventArgs e)
		{
			try {
				OpenFileDialog ofd = CBFile.CreateHtmlTemplateDialog(txtHtmlTemplate.Text);
				if (System.Windows.Forms.DialogResult.OK == ofd.ShowDialog(this)) {
					txtHtmlTemplate.Text = ofd.FileName;
				}
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void chkEncrypt_CheckedChanged(object sender, EventArgs e)
		{
			pnlEncrypt.Enabled = chkEncrypt.Checked;
		}

		private void chkSign_CheckedChanged(object sender, EventArgs e)
		{
			pnlSign.Enabled = chkSign.Checked;
		}

		private void btnBrowseCert_Click(object sender, EventArgs e)
		{
			try {
				OpenFileDialog ofd = CBFile.CreateCertificateDialog(txtSignCertificate.Text);
				if (System.Windows.Forms.DialogResult.OK == ofd.ShowDialog(this)) {
					FileInfo fi = new FileInfo(ofd.FileName);
					// Remembers the certificate's folder for the next browse.
					UserPreferencesDat.CertificatePath = fi.DirectoryName;
					txtSignCertificate.Text = ofd.FileName;
				}
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnDefault_Click(object sender, EventArgs e)
		{
			txtPath.Text = UserPreferencesDat.SaveLogAsPath;
			chkOverrideDefaultHtmlTemplate.Checked = false;
		}

		private void btnExplore_Click(object sender, EventArgs e)
		{
			try {
				// Opens the actual output directory only when exactly one file was exported.
				// Otherwise it opens the typed path.
				FileSystemHelper.Explore(1 == outputDirectories.Count ? outputDirectories[0] : txtPath.Text);
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			try {
				Cursor = Cursors.WaitCursor;
				Refresh();
				statusCtrl.Clear();
				// Reset on every run, so the counts and the Explore target reflect only this run.
				outputDirectories.Clear();
				successCount = 0;
				errorCount = 0;
				htmlTemplate = null;
				// Parsing the combo text works because the items are FileTypes values whose text
				// matches the enum names.
				fileType = (FileTypes)Enum.Parse(typeof(FileTypes), cbxType.Text);
				if (chkEncrypt.Checked && string.IsNullOrEmpty(txtEncryptKey.Text)) throw new Exception("Please specify an encryption key or clear the encrypt option.");
				// An override template must exist, or the whole save aborts before any log is
				// exported. Otherwise the first non-null list picks the default template: event
				// logs, then syslogs, then text logs.
				if (chkOverrideDefaultHtmlTemplate.Checked) {
					htmlTemplate = txtHtmlTemplate.Text.Trim();
					if (!File.Exists(htmlTemplate)) throw new Exception("Sorry the specified HTML template can not be found.");
				}
				else if (null != evtRepLogs) { // Event Log.
					htmlTemplate = UserPreferencesDat.SaveEventLogAsHtmlTemplate;
				}
				else if (null != sysRepLogs) { // Syslog.
					htmlTemplate = UserPreferencesDat.SaveSyslogAsHtmlTemplate;
				}
				else if (null != txtRepLogs) { // Text Log.
					htmlTemplate = UserPreferencesDat.SaveTextLogAsHtmlTemplate;
				}
				else {
					// Reached only when all three lists are null.
					throw new NotSupportedException();
				}
				if (null != evtRepLogs) {
					foreach (IRepositoryEventLog repLog in evtRepLogs) {
						Export(repLog);
					}
				}
				if (null != sysRepLogs) {
					foreach (IRepositoryLog l in sysRepLogs) {
						Export(l);
					}
				}
				if (null != txtRepLogs) {
					foreach (IRepositoryLog l in txtRepLogs) {
						Export(l);
					}
				}
				// The path is remembered only after the export loop finishes, not when the save
				// aborts early.
				UserPreferencesDat.SaveLogAsPath = txtPath.Text;
				Status(Priority.Info, string.Format("========== Export complete: {0} succeeded, {1} failed ==========", successCount, errorCount));
				this.btnCancel.Text = "Close";
			}
			catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
			// Sits outside the try, so the cursor is restored even after an error is shown.
			Cursor = Cursors.Default;
		}

		private void Export(IRepositoryLog repLog)
		{
			try {
				if (string.IsNullOrEmpty(repLog.DataProviderName)) {
					Status(Priority.Info, string.Format("Exporting {0} to {1}...", repLog.FullName, fileType.ToString()));
				}
				else {
					Status(Priority.Info, string.Format("Exporting {0}\\{1} to {2}...", repLog.DataProviderName, repLog.FullName, fileType.ToString()));
				}
				// Every log uses the same base path with the lowercased type appended, e.g.
				// "C:\Logs\app" with CSV gives "C:\Logs\app.csv". The path the exporter returns is
				// the one carried forward.
				string expFileName = txtPath.Text + "." + fileType.ToString().ToLower();
				// We need to build and export then encrypt then sign as a final step
				string saveFile;
				switch (fileType) {
					case FileTypes.CSV:
						saveFile = FileExportFactory.Export(dats, expFileName, repLog, rdoUtf8.Checked, this);
						break;
					case FileTypes.HTML:
					case FileTypes.PDF:
						saveFile = FileExportFactory.Export(dats, expFileName, repLog, htmlTemplate, this);
						break;
					default:
						saveFile = FileExportFactory.Export(dats, expFileName, repLog, null, this);
						break;
				}
				// Compression.
				if (chkCompress.Checked) {
					saveFile = CBFile.Compress(saveFile);
				}
				// Encryption.
				if (chkEncrypt.Checked && !string.IsNullOrEmpty(txtEncryptKey.Text)) {
					string encryptedFileName = CryptographyHelper.Encrypt(saveFile, txtEncryptKey.Text);
					CBFile.Delete(saveFile);
					saveFile = encryptedFileName;
				}
				// Signing.
				if (chkSign.Checked && !string.IsNullOrEmpty(txtSignCertificate.Text)) {
					try {
						string signedFileName = SignFileHelper.Sign(txtSignCertificate.Text, txtSignCertificatePassword.Text, saveFile);
						CBFile.Delete(saveFile);
						saveFile = signedFileName;
					}
					catch (Exception ex) {
						// Rewraps the error so the status line names signing. The outer catch
						// counts it as a failure for this log only.
						throw new Exception(string.Format("Unable to sign file. {0}", ex.Message));
					}
				}
				FileInfo fi = new FileInfo(saveFile);
				outputDirectories.Add(fi.DirectoryName);
				++successCount;
				if (string.IsNullOrEmpty(repLog.DataProviderName)) {
					Status(Priority.Info, string.Format("Successully exported {0} to {1}", repLog.FullName, saveFile));
				}
				else {
					Status(Priority.Info, string.Format("Successully exported {0}\\{1} to {2}", repLog.DataProviderName, repLog.FullName, saveFile));
				}
			}
			catch (Exception ex) {
				Status(Priority.Error, ex.Message);
				++errorCount;
			}
		}

		#endregion // Event Handlers

		#region Methods

		/// <summary>
		/// Sets a specified status with the specified priority.
		/// </summary>
		/// <param name="pri">The priority of the status.</param>
		/// <param name="msg">The message for the status.</param>
		public void Status(Priority pri, string msg)
		{
			statusCtrl.AppendStatus(pri, msg);
		}

		#endregion // Methods

		#region Dispose

		/// <summary>
		/// Releases all resources used by this <see cref="SaveLogsAsForm"/> object.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion // Dispose

		private class MyListItem : ListViewItem
		{
			/// <summary>
			/// Shows "provider\name" when a data provider is set, or the bare name otherwise.
			/// </summary>
			public MyListItem(IRepositoryLog item)
			{
				if (string.IsNullOrEmpty(item.DataProviderName)) {
					this.Text = item.FullName;
				}
				else {
					this.Text = item.DataProviderName + "\\" + item.FullName;
				}
				ImageIndex = (int)TreeNodes.ImageIndexes.LOG;
			}
		}
	}
}
