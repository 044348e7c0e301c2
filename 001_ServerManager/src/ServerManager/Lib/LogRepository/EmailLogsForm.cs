/*
 * Exports a chosen set of repository logs to temporary files in one user-picked format and emails
 * them as attachments. The three typed constructors pass one list and two nulls to the general
 * constructor, which fills the file-type choices, and then list the logs for display. When the
 * form is shown, the recipient box is filled from the addresses of the configured email actions.
 * Send reads the form into fields, runs Export per log to build tempFiles and the success and
 * error counts, attaches the files or one zip of them, sends, and deletes the temporary files in a
 * finally block. Progress from the form, the exporter and the SMTP exchange is routed to
 * statusCtrl.
 */
namespace ServerManager.Lib.LogRepository {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;

	using ServerManager.Lib.Actions;
	using ServerManager.Lib.Actions.Email;
	using ServerManager.Lib.Dat;
	using ServerManager.Lib.Email;
	using ServerManager.Lib.Export;
	using ServerManager.Lib.Forms;
	using ServerManager.Lib.IO;
	using ServerManager.Lib.Logging;

	/// <summary>
	/// Implements IClientObserverEx and IStatus so the form itself can be handed to SmtpMail and
	/// FileExportFactory as the sink for their progress messages.
	/// </summary>
	public class EmailLogsForm : Form, IClientObserverEx, IStatus {
		class MyListItem : ListViewItem {
			public MyListItem(IRepositoryLog item) {
				// Prefixes the provider name only when one is set, so provider "P" with full name
				// "L" shows as "P\L".
				if (string.IsNullOrEmpty(item.DataProviderName)) {
					this.Text = item.FullName;
				} else {
					this.Text = item.DataProviderName + @"\" + item.FullName;
				}
				this.ImageIndex = (int) TreeNodes.ImageIndexes.LOG;
			}
		}

		private Dats dats;
		/// <summary>
		/// Which of the three lists is non-null picks the default HTML template and the extra file
		/// types offered.
		/// </summary>
		private List<IRepositoryEventLog> evtRepLogs;
		private List<IRepositorySyslog> sysRepLogs;
		private List<IRepositoryTextLog> txtRepLogs;
		/// <summary>
		/// The counters are reset at the start of each Send and reported in the closing summary
		/// line.
		/// </summary>
		private int successCount;
		private int errorCount;
		/// <summary>
		/// Holds the exports of the current Send; Export fills it and the finally block in
		/// btnSend_Click deletes every file in it.
		/// </summary>
		private List<FileAttachment> tempFiles = new List<FileAttachment>();
		/// <summary>
		/// fileType and htmlTemplate are set by btnSend_Click before any Export call, and Export
		/// reads them, so that order must be kept.
		/// </summary>
		private FileTypes fileType;
		private string htmlTemplate;
		private IContainer components;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel pnlHtmlTemplate;
		private System.Windows.Forms.Panel pnlOverrideHtmlTemplate;
		private CBTextBox txtHtmlTemplate;
		private System.Windows.Forms.Label lblHtmlTemplate;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.CheckBox chkOverrideDefaultHtmlTemplate;
		private System.Windows.Forms.Panel pnlAttachment;
		private System.Windows.Forms.TextBox txtMessage;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.ComboBox cbxType;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.TextBox txtSubject;
		private System.Windows.Forms.Label lblSubject;
		private FormHeaderCtrl pnlHdr;
		private StatusCtrl statusCtrl;
		private System.Windows.Forms.ComboBox cbxAddrs;
		private System.Windows.Forms.Button btnConfigSMTP;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSend;
		private LineControl lineControl1;
		private System.Windows.Forms.Label lbl;
		private System.Windows.Forms.CheckBox chkCompress;
		private System.Windows.Forms.Label lblWmiNote;
		private System.Windows.Forms.Panel pnlEncoding;
		private System.Windows.Forms.RadioButton rdoUtf8;
		private System.Windows.Forms.RadioButton rdoAscii;
		private System.Windows.Forms.Label lblSelectedLogs;
		private System.Windows.Forms.ListView lvwLogs;
		private System.Windows.Forms.ColumnHeader clm;

		/// <summary>
		/// Chains to the general constructor first, so lvwLogs already exists when the items are
		/// added.
		/// </summary>
		public EmailLogsForm(Dats dats, List<IRepositoryEventLog> evtRepLogs)
			: this(dats, evtRepLogs, null, null) {
			MyListItem[] items = new MyListItem[evtRepLogs.Count];

			for (int i = 0; i < items.Length; i++) {
				items[i] = new MyListItem(evtRepLogs[i]);
			}

			this.lvwLogs.Items.AddRange(items);
		}

		public EmailLogsForm(Dats dats, List<IRepositorySyslog> sysRepLogs)
			: this(dats, null, sysRepLogs, null) {
			MyListItem[] items = new MyListItem[sysRepLogs.Count];

			for (int i = 0; i < items.Length; i++) {
				items[i] = new MyListItem(sysRepLogs[i]);
			}

			this.lvwLogs.Items.AddRange(items);
		}

		public EmailLogsForm(Dats dats, List<IRepositoryTextLog> txtRepLogs)
			: this(dats, null, null, txtRepLogs) {
			MyListItem[] items = new MyListItem[txtRepLogs.Count];

			for (int i = 0; i < items.Length; i++) {
				items[i] = new MyListItem(txtRepLogs[i]);
			}

			this.lvwLogs.Items.AddRange(items);
		}

		/// <summary>
		/// Constructor for email logs widget
		/// </summary>
		public EmailLogsForm(Dats dats, List<IRepositoryEventLog> evtRepLogs, List<IRepositorySyslog> sysRepLogs, List<IRepositoryTextLog> txtRepLogs) {
			this.dats = dats;
			this.evtRepLogs = evtRepLogs;
			this.sysRepLogs = sysRepLogs;
			this.txtRepLogs = txtRepLogs;

			// Must run before cbxType is filled, because it creates the combo box.
			InitializeComponent();

			//
			// file types
			//

			this.cbxType.Items.Add(FileTypes.CSV);
			this.cbxType.Items.Add(FileTypes.HTML);
			this.cbxType.Items.Add(FileTypes.PDF);
			this.cbxType.Items.Add(FileTypes.TXT);
			// ELF is offered only for event logs and SLF only for syslogs; text logs get just the
			// four common types.
			if (evtRepLogs != null && evtRepLogs.Count > 0) {
				this.cbxType.Items.Add(FileTypes.ELF);
			}
			if (sysRepLogs != null && sysRepLogs.Count > 0) {
				this.cbxType.Items.Add(FileTypes.SLF);
			}
			// Moving from no selection to index 0 raises cbxType_SelectedIndexChanged, so CSV
			// starts with the encoding panel enabled and ASCII checked.
			this.cbxType.SelectedIndex = 0;
		}

		private void EmailForm_Shown(object sender, EventArgs e) {
			Dictionary<string,string> set = new Dictionary<string,string>();
			foreach (ActionCfg actionCfg in this.dats.ActionsDat.Items) {
				EmailCfg emailActionCfg = actionCfg.BaseCfg as EmailCfg;
				if (emailActionCfg != null) {
					foreach (string addr in emailActionCfg.Addresses) {
						string key = addr.ToLower();
						if (!set.ContainsKey(key)) {
							set.Add(key, addr);
						}
					}
				}
			}
			var collRet = (from i in set.Values orderby i select i);

			this.cbxAddrs.Items.AddRange(collRet.ToArray<string>());
		}

		#region Form event handlers
		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent) {
			CBHelpNavigator.Show(HelpTopics.EMAIL_LOGS);
		}
		#endregion

		private void btnConfigSMTP_Click(object sender, EventArgs e) {
			try {
				EmailWizardForm dlg = new EmailWizardForm(this.dats);
				dlg.ShowDialog(this);
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnSend_Click(object sender, EventArgs e) {
			try {
				this.Cursor = Cursors.WaitCursor;
				this.Refresh();

				this.statusCtrl.Clear();
				// Clearing the previous run keeps a second Send from attaching or deleting old
				// files and from adding to old counts.
				this.tempFiles.Clear();
				this.successCount = 0;
				this.errorCount = 0;
				this.htmlTemplate = null;

				// Works because the combo items are FileTypes values whose displayed text is their
				// enum name.
				this.fileType = (FileTypes) Enum.Parse(typeof(FileTypes), this.cbxType.Text);

				// Only emptiness is checked; the whole text, which may hold comma-separated
				// addresses, goes to smtpMail.To unchanged.
				if (this.cbxAddrs.Text.Length == 0) {
					throw new Exception("Sorry no recipients have been specified.");
				}
				if (this.chkOverrideDefaultHtmlTemplate.Checked) {
					this.htmlTemplate = this.txtHtmlTemplate.Text.Trim();
					if (!File.Exists(this.htmlTemplate)) {
						throw new Exception("Sorry the specified HTML template can not be found.");
					}
				} else {
					// Without an override, the first non-null list in the order event, syslog,
					// text picks the default template; it is resolved for every type, but Export
					// uses it only for HTML and PDF.
					if (this.evtRepLogs != null) {
						this.htmlTemplate = UserPreferencesDat.SaveEventLogAsHtmlTemplate;
					} else if (this.sysRepLogs != null) {
						this.htmlTemplate = UserPreferencesDat.SaveSyslogAsHtmlTemplate;
					} else if (this.txtRepLogs != null) {
						this.htmlTemplate = UserPreferencesDat.SaveTextLogAsHtmlTemplate;
					} else {
						throw new NotImplementedException();
					}
				}

				SmtpMail smtpMail = new SmtpMail();
				// Lets the SMTP request and response traffic reach the status list through
				// ResponseReceived and RequestSent.
				smtpMail.IClientObserverEx = this;
				smtpMail.Subject = this.txtSubject.Text;
				smtpMail.To = this.cbxAddrs.Text;
				smtpMail.IgnoreHtmlReferences = true;
				smtpMail.TextAttachment = new TextAttachment(this.txtMessage.Text);

				// Export catches its own exceptions, so one failing log is counted and the loop
				// goes on with the rest.
				if (this.evtRepLogs != null) {
					foreach (IRepositoryEventLog repEvtLog in this.evtRepLogs) {
						Export(repEvtLog);
					}
				}
				if (this.sysRepLogs != null) {
					foreach (IRepositorySyslog repSysLog in this.sysRepLogs) {
						Export(repSysLog);
					}
				}
				if (this.txtRepLogs != null) {
					foreach (IRepositoryTextLog repTxtLog in this.txtRepLogs) {
						Export(repTxtLog);
					}
				}
				if (this.chkCompress.Checked) {
					// The zip is named Logs.zip in the mail, and the individual exports stay in
					// tempFiles, so the finally block still deletes them.
					FileAttachment zipped = new FileAttachment(new FileInfo(CBFile.Compress(this.tempFiles, null)));
					zipped.FileName = "Logs.zip";
					smtpMail.AddMixedAttachment(zipped);
				} else {
					foreach (FileAttachment mixedAttachment in this.tempFiles) {
						smtpMail.AddMixedAttachment(mixedAttachment);
					}
				}

				smtpMail.SendMail(this.dats);
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			} finally {
				// Runs on success and on any failure; if validation threw before any export,
				// tempFiles is already empty.
				foreach (FileAttachment attachment in this.tempFiles) {
					CBFile.Delete(attachment.FileInfo.FullName);
				}

				this.Status(Priority.Info, string.Format("========== Email complete: {0} succeeded, {1} failed ==========", this.successCount, this.errorCount));
				// Renames Cancel to Close after any attempt, success or failure.
				this.btnCancel.Text = "Close";
			}

			this.Cursor = Cursors.Default;
		}

		private void smtpMail_PacketReceived(String packet) {
			this.Status(Priority.Debug, packet);
		}

		private void smtpMail_PacketSent(String packet) {
			this.Status(Priority.Debug, packet);
		}

		private void cbxType_SelectedIndexChanged(object sender, EventArgs e) {
			// The template panel is enabled only for HTML. CSV defaults to ASCII, and other types
			// force UTF-8, although Export reads the encoding flag only for CSV.
			this.pnlHtmlTemplate.Enabled = (FileTypes.HTML.ToString() == this.cbxType.Text);

			if (FileTypes.CSV.ToString() == this.cbxType.Text) {
				pnlEncoding.Enabled = true;
				rdoAscii.Checked = true;
			} else {
				pnlEncoding.Enabled = false;
				rdoUtf8.Checked = true;
			}
		}

		private void chkOverrideDefaultHtmlTemplate_CheckedChanged(object sender, EventArgs e) {
			this.pnlOverrideHtmlTemplate.Enabled = this.chkOverrideDefaultHtmlTemplate.Checked;
		}

		private void btnBrowse_Click(object sender, EventArgs e) {
			try {
				OpenFileDialog dlg = CBFile.CreateHtmlTemplateDialog(this.txtHtmlTemplate.Text);
				if (DialogResult.OK == dlg.ShowDialog(this)) {
					this.txtHtmlTemplate.Text = dlg.FileName;
				}
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		#region Private methods
		private void Export(IRepositoryLog repLog) {
			try {
				if (string.IsNullOrEmpty(repLog.DataProviderName)) {
					this.Status(Priority.Info, string.Format("Exporting {0} to {1}...", repLog.FullName, this.fileType.ToString()));
				} else {
					this.Status(Priority.Info, string.Format("Exporting {0}\\{1} to {2}...", repLog.DataProviderName, repLog.FullName, this.fileType.ToString()));
				}
				// The extension is the lowercased type name, e.g. PDF gives ".pdf".
				string fileExtension = @"." + this.fileType.ToString().ToLower();
				string filePath = CBFile.GetTempFileName(fileExtension);
				string exportedPath;
				switch (this.fileType) {
					case FileTypes.CSV:
						// CSV exports get the encoding flag, HTML and PDF get the resolved
						// template path, and TXT, ELF and SLF get null.
						exportedPath = FileExportFactory.Export(this.dats, filePath, repLog, this.rdoUtf8.Checked, this);
						break;
					case FileTypes.HTML:
					case FileTypes.PDF:
						exportedPath = FileExportFactory.Export(this.dats, filePath, repLog, this.htmlTemplate, this);
						break;
					default:
						exportedPath = FileExportFactory.Export(this.dats, filePath, repLog, null, this);
						break;
				}

				// The attachment points to the path FileExportFactory returns, which is not
				// assumed to equal filePath.
				FileAttachment attachment = new FileAttachment(new FileInfo(exportedPath));
				// Logs from the primary data provider are named "Host_Log.ext"; others get the
				// provider name in front, e.g. "P_Host_Log.pdf".
				if (repLog.DataProviderCfg.Id == this.dats.DataProvidersDat.PrimaryDataProviderCfg.Id) {
					attachment.FileName = string.Format("{0}_{1}{2}", repLog.Host, repLog.Log, fileExtension);
				} else {
					attachment.FileName = string.Format("{0}_{1}_{2}{3}", repLog.DataProviderCfg.Name, repLog.Host, repLog.Log, fileExtension);
				}
				// Added only after a successful export, so failed logs leave no file to attach or
				// delete.
				this.tempFiles.Add(attachment);

				this.successCount++;
				if (string.IsNullOrEmpty(repLog.DataProviderName)) {
					this.Status(Priority.Debug, string.Format("Successully exported {0} to {1}", repLog.FullName, exportedPath));
				} else {
					this.Status(Priority.Debug, string.Format("Successully exported {0}\\{1} to {2}", repLog.DataProviderName, repLog.FullName, exportedPath));
				}
			} catch (Exception ex) {
				// Shows only the message text at Error priority and does not rethrow, so
				// btnSend_Click keeps going.
				this.Status(Priority.Error, ex.Message);
				this.errorCount++;
			}
		}
		#endregion

		#region IStatus implementation
		/// <summary>
		/// Every status path in this form ends here, in statusCtrl.
		/// </summary>
		public void Status(Priority pri, String msg) {
			this.statusCtrl.AppendStatus(pri, msg);
		}

		/// <summary>
		/// Forwards messages passed to ClientStatus unchanged to the status list.
		/// </summary>
		public void ClientStatus(Priority pri, String msg) {
			this.Status(pri, msg);
		}
		#endregion

		#region IClientObserverEx implementation
		public void ResponseReceived(String response) {
			this.Status(Priority.Debug, response);
		}

		public void RequestSent(String request) {
			this.Status(Priority.Debug, request);
		}
		#endregion

		#region Form generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The compress box starts checked and the encoding and override panels start disabled
		/// until the handlers enable them.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailLogsForm));
			this.label1 = new System.Windows.Forms.Label();
			this.pnlHtmlTemplate = new System.Windows.Forms.Panel();
			this.pnlOverrideHtmlTemplate = new System.Windows.Forms.Panel();
			this.txtHtmlTemplate = new ServerManager.Lib.Forms.CBTextBox();
			this.lblHtmlTemplate = new System.Windows.Forms.Label();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.chkOverrideDefaultHtmlTemplate = new System.Windows.Forms.CheckBox();
			this.pnlAttachment = new System.Windows.Forms.Panel();
			this.pnlEncoding = new System.Windows.Forms.Panel();
			this.rdoUtf8 = new System.Windows.Forms.RadioButton();
			this.rdoAscii = new System.Windows.Forms.RadioButton();
			this.chkCompress = new System.Windows.Forms.CheckBox();
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.cbxType = new System.Windows.Forms.ComboBox();
			this.lblType = new System.Windows.Forms.Label();
			this.txtSubject = new System.Windows.Forms.TextBox();
			this.lblSubject = new System.Windows.Forms.Label();
			this.cbxAddrs = new System.Windows.Forms.ComboBox();
			this.btnConfigSMTP = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSend = new System.Windows.Forms.Button();
			this.lbl = new System.Windows.Forms.Label();
			this.pnlHdr = new ServerManager.Lib.Forms.FormHeaderCtrl();
			this.statusCtrl = new ServerManager.Lib.Logging.StatusCtrl();
			this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
			this.lblWmiNote = new System.Windows.Forms.Label();
			this.lblSelectedLogs = new System.Windows.Forms.Label();
			this.lvwLogs = new System.Windows.Forms.ListView();
			this.clm = new System.Windows.Forms.ColumnHeader();
			this.pnlHtmlTemplate.SuspendLayout();
			this.pnlOverrideHtmlTemplate.SuspendLayout();
			this.pnlAttachment.SuspendLayout();
			this.pnlEncoding.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 184);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "To:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// pnlHtmlTemplate
			// 
			this.pnlHtmlTemplate.Controls.Add(this.pnlOverrideHtmlTemplate);
			this.pnlHtmlTemplate.Controls.Add(this.chkOverrideDefaultHtmlTemplate);
			this.pnlHtmlTemplate.Location = new System.Drawing.Point(16, 373);
			this.pnlHtmlTemplate.Name = "pnlHtmlTemplate";
			this.pnlHtmlTemplate.Size = new System.Drawing.Size(600, 48);
			this.pnlHtmlTemplate.TabIndex = 6;
			// 
			// pnlOverrideHtmlTemplate
			// 
			this.pnlOverrideHtmlTemplate.Controls.Add(this.txtHtmlTemplate);
			this.pnlOverrideHtmlTemplate.Controls.Add(this.lblHtmlTemplate);
			this.pnlOverrideHtmlTemplate.Controls.Add(this.btnBrowse);
			this.pnlOverrideHtmlTemplate.Enabled = false;
			this.pnlOverrideHtmlTemplate.Location = new System.Drawing.Point(0, 24);
			this.pnlOverrideHtmlTemplate.Name = "pnlOverrideHtmlTemplate";
			this.pnlOverrideHtmlTemplate.Size = new System.Drawing.Size(600, 24);
			this.pnlOverrideHtmlTemplate.TabIndex = 1;
			// 
			// txtHtmlTemplate
			// 
			this.txtHtmlTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtHtmlTemplate.Location = new System.Drawing.Point(64, 2);
			this.txtHtmlTemplate.Name = "txtHtmlTemplate";
			this.txtHtmlTemplate.Size = new System.Drawing.Size(504, 20);
			this.txtHtmlTemplate.TabIndex = 1;
			// 
			// lblHtmlTemplate
			// 
			this.lblHtmlTemplate.Location = new System.Drawing.Point(0, 5);
			this.lblHtmlTemplate.Name = "lblHtmlTemplate";
			this.lblHtmlTemplate.Size = new System.Drawing.Size(56, 16);
			this.lblHtmlTemplate.TabIndex = 0;
			this.lblHtmlTemplate.Text = "&Template:";
			this.lblHtmlTemplate.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowse.Image = global::ServerManager.Lib.Properties.Resources.browse_folder;
			this.btnBrowse.Location = new System.Drawing.Point(576, 0);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(24, 24);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// chkOverrideDefaultHtmlTemplate
			// 
			this.chkOverrideDefaultHtmlTemplate.AutoSize = true;
			this.chkOverrideDefaultHtmlTemplate.Location = new System.Drawing.Point(64, 0);
			this.chkOverrideDefaultHtmlTemplate.Name = "chkOverrideDefaultHtmlTemplate";
			this.chkOverrideDefaultHtmlTemplate.Size = new System.Drawing.Size(195, 17);
			this.chkOverrideDefaultHtmlTemplate.TabIndex = 0;
			this.chkOverrideDefaultHtmlTemplate.Text = "Override the default HTML template";
			this.chkOverrideDefaultHtmlTemplate.UseVisualStyleBackColor = true;
			this.chkOverrideDefaultHtmlTemplate.Click += new System.EventHandler(this.chkOverrideDefaultHtmlTemplate_CheckedChanged);
			// 
			// pnlAttachment
			// 
			this.pnlAttachment.Controls.Add(this.pnlEncoding);
			this.pnlAttachment.Controls.Add(this.chkCompress);
			this.pnlAttachment.Controls.Add(this.txtMessage);
			this.pnlAttachment.Controls.Add(this.lblMessage);
			this.pnlAttachment.Controls.Add(this.cbxType);
			this.pnlAttachment.Controls.Add(this.lblType);
			this.pnlAttachment.Location = new System.Drawing.Point(16, 257);
			this.pnlAttachment.Name = "pnlAttachment";
			this.pnlAttachment.Size = new System.Drawing.Size(600, 108);
			this.pnlAttachment.TabIndex = 5;
			// 
			// pnlEncoding
			// 
			this.pnlEncoding.Controls.Add(this.rdoUtf8);
			this.pnlEncoding.Controls.Add(this.rdoAscii);
			this.pnlEncoding.Enabled = false;
			this.pnlEncoding.Location = new System.Drawing.Point(144, 59);
			this.pnlEncoding.Name = "pnlEncoding";
			this.pnlEncoding.Size = new System.Drawing.Size(112, 17);
			this.pnlEncoding.TabIndex = 4;
			// 
			// rdoUtf8
			// 
			this.rdoUtf8.AutoSize = true;
			this.rdoUtf8.Location = new System.Drawing.Point(56, 0);
			this.rdoUtf8.Name = "rdoUtf8";
			this.rdoUtf8.Size = new System.Drawing.Size(55, 17);
			this.rdoUtf8.TabIndex = 1;
			this.rdoUtf8.TabStop = true;
			this.rdoUtf8.Text = "UTF-8";
			this.rdoUtf8.UseVisualStyleBackColor = true;
			// 
			// rdoAscii
			// 
			this.rdoAscii.AutoSize = true;
			this.rdoAscii.Location = new System.Drawing.Point(0, 0);
			this.rdoAscii.Name = "rdoAscii";
			this.rdoAscii.Size = new System.Drawing.Size(52, 17);
			this.rdoAscii.TabIndex = 0;
			this.rdoAscii.TabStop = true;
			this.rdoAscii.Text = "&ASCII";
			this.rdoAscii.UseVisualStyleBackColor = true;
			// 
			// chkCompress
			// 
			this.chkCompress.AutoSize = true;
			this.chkCompress.Checked = true;
			this.chkCompress.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCompress.Location = new System.Drawing.Point(64, 83);
			this.chkCompress.Name = "chkCompress";
			this.chkCompress.Size = new System.Drawing.Size(136, 17);
			this.chkCompress.TabIndex = 4;
			this.chkCompress.Text = "Compress to &ZIP format";
			this.chkCompress.UseVisualStyleBackColor = true;
			// 
			// txtMessage
			// 
			this.txtMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtMessage.Location = new System.Drawing.Point(64, 0);
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.Size = new System.Drawing.Size(536, 48);
			this.txtMessage.TabIndex = 1;
			this.txtMessage.Text = "Please see the attached logs.";
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(0, 3);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(56, 16);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "&Message:";
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cbxType
			// 
			this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxType.FormattingEnabled = true;
			this.cbxType.Location = new System.Drawing.Point(64, 56);
			this.cbxType.Name = "cbxType";
			this.cbxType.Size = new System.Drawing.Size(64, 21);
			this.cbxType.TabIndex = 3;
			this.cbxType.SelectedIndexChanged += new System.EventHandler(this.cbxType_SelectedIndexChanged);
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(0, 59);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(56, 16);
			this.lblType.TabIndex = 2;
			this.lblType.Text = "&File type:";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txtSubject
			// 
			this.txtSubject.Location = new System.Drawing.Point(80, 229);
			this.txtSubject.Name = "txtSubject";
			this.txtSubject.Size = new System.Drawing.Size(536, 20);
			this.txtSubject.TabIndex = 4;
			this.txtSubject.Text = "Server Manager Consolidated Logs";
			// 
			// lblSubject
			// 
			this.lblSubject.Location = new System.Drawing.Point(16, 232);
			this.lblSubject.Name = "lblSubject";
			this.lblSubject.Size = new System.Drawing.Size(56, 16);
			this.lblSubject.TabIndex = 3;
			this.lblSubject.Text = "&Subject:";
			this.lblSubject.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cbxAddrs
			// 
			this.cbxAddrs.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.cbxAddrs.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cbxAddrs.Location = new System.Drawing.Point(80, 181);
			this.cbxAddrs.Name = "cbxAddrs";
			this.cbxAddrs.Size = new System.Drawing.Size(536, 21);
			this.cbxAddrs.TabIndex = 1;
			// 
			// btnConfigSMTP
			// 
			this.btnConfigSMTP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnConfigSMTP.Image = global::ServerManager.Lib.Properties.Resources.configure_email;
			this.btnConfigSMTP.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnConfigSMTP.Location = new System.Drawing.Point(8, 584);
			this.btnConfigSMTP.Name = "btnConfigSMTP";
			this.btnConfigSMTP.Size = new System.Drawing.Size(120, 24);
			this.btnConfigSMTP.TabIndex = 11;
			this.btnConfigSMTP.Text = "&Configure Email...";
			this.btnConfigSMTP.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnConfigSMTP.Click += new System.EventHandler(this.btnConfigSMTP_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(544, 584);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnSend
			// 
			this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSend.Location = new System.Drawing.Point(456, 584);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new System.Drawing.Size(80, 24);
			this.btnSend.TabIndex = 9;
			this.btnSend.Text = "&Send";
			this.btnSend.UseVisualStyleBackColor = true;
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
			// 
			// lbl
			// 
			this.lbl.AutoSize = true;
			this.lbl.Location = new System.Drawing.Point(88, 205);
			this.lbl.Name = "lbl";
			this.lbl.Size = new System.Drawing.Size(214, 13);
			this.lbl.TabIndex = 2;
			this.lbl.Text = "* Separate multiple addresses with a comma";
			// 
			// pnlHdr
			// 
			this.pnlHdr.BackColor = System.Drawing.Color.White;
			this.pnlHdr.Detail = "Choose the file type and output options";
			this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHdr.Location = new System.Drawing.Point(0, 0);
			this.pnlHdr.Name = "pnlHdr";
			this.pnlHdr.Size = new System.Drawing.Size(634, 64);
			this.pnlHdr.Text = "Use this dialog to email consolidated logs to fellow co-workers";
			// 
			// statusCtrl
			// 
			this.statusCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.statusCtrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.statusCtrl.Location = new System.Drawing.Point(16, 432);
			this.statusCtrl.MessageColumnCaption = "Status";
			this.statusCtrl.Name = "statusCtrl";
			this.statusCtrl.SeparatorColor = System.Drawing.Color.Silver;
			this.statusCtrl.ShowCustomizeSection = false;
			this.statusCtrl.ShowTime = false;
			this.statusCtrl.Size = new System.Drawing.Size(600, 112);
			this.statusCtrl.TabIndex = 7;
			// 
			// lineControl1
			// 
			this.lineControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lineControl1.Location = new System.Drawing.Point(8, 576);
			this.lineControl1.Name = "lineControl1";
			this.lineControl1.Size = new System.Drawing.Size(616, 2);
			this.lineControl1.TabIndex = 29;
			// 
			// lblWmiNote
			// 
			this.lblWmiNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblWmiNote.AutoSize = true;
			this.lblWmiNote.Location = new System.Drawing.Point(16, 552);
			this.lblWmiNote.Name = "lblWmiNote";
			this.lblWmiNote.Size = new System.Drawing.Size(336, 13);
			this.lblWmiNote.TabIndex = 8;
			this.lblWmiNote.Text = "NOTE:  This function requires a direct connection to the log repository";
			// 
			// lblSelectedLogs
			// 
			this.lblSelectedLogs.Location = new System.Drawing.Point(16, 80);
			this.lblSelectedLogs.Name = "lblSelectedLogs";
			this.lblSelectedLogs.Size = new System.Drawing.Size(56, 32);
			this.lblSelectedLogs.TabIndex = 12;
			this.lblSelectedLogs.Text = "Selected Logs:";
			this.lblSelectedLogs.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lvwLogs
			// 
			this.lvwLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lvwLogs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clm});
			this.lvwLogs.FullRowSelect = true;
			this.lvwLogs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvwLogs.Location = new System.Drawing.Point(80, 80);
			this.lvwLogs.Name = "lvwLogs";
			this.lvwLogs.Size = new System.Drawing.Size(536, 88);
			this.lvwLogs.TabIndex = 13;
			this.lvwLogs.UseCompatibleStateImageBehavior = false;
			this.lvwLogs.View = System.Windows.Forms.View.SmallIcon;
			// 
			// clm
			// 
			this.clm.Text = "Selected Logs";
			this.clm.Width = 300;
			// 
			// EmailLogsForm
			// 
			this.AcceptButton = this.btnSend;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(634, 615);
			this.Controls.Add(this.lvwLogs);
			this.Controls.Add(this.lblSelectedLogs);
			this.Controls.Add(this.lblWmiNote);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pnlHtmlTemplate);
			this.Controls.Add(this.pnlAttachment);
			this.Controls.Add(this.txtSubject);
			this.Controls.Add(this.lblSubject);
			this.Controls.Add(this.pnlHdr);
			this.Controls.Add(this.statusCtrl);
			this.Controls.Add(this.cbxAddrs);
			this.Controls.Add(this.btnConfigSMTP);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSend);
			this.Controls.Add(this.lineControl1);
			this.Controls.Add(this.lbl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EmailLogsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Email Consolidated Logs";
			this.Shown += new System.EventHandler(this.EmailForm_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.pnlHtmlTemplate.ResumeLayout(false);
			this.pnlHtmlTemplate.PerformLayout();
			this.pnlOverrideHtmlTemplate.ResumeLayout(false);
			this.pnlOverrideHtmlTemplate.PerformLayout();
			this.pnlAttachment.ResumeLayout(false);
			this.pnlAttachment.PerformLayout();
			this.pnlEncoding.ResumeLayout(false);
			this.pnlEncoding.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
