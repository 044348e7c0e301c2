/*
 * A dialog that emails the current report, either as the HTML message body or as an exported CSV,
 * HTML, PDF or TXT attachment, which can be zipped. The constructor restores the subject, message
 * and attachment name saved by an earlier successful send. When the form is first shown, it fills
 * the recipient list from the addresses found in email action configurations. Send builds an
 * SmtpMail, exports the report to a temp file, sends it, deletes the temp file, and then saves the
 * three text fields. The form is both the status sink and the SMTP observer, so export and
 * protocol messages all appear in statusCtrl.
 */
namespace ServerManager.Lib.Reports
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.IO;
    using System.Linq;
	using ServerManager.Lib.Actions;
	using ServerManager.Lib.Actions.Email;
	using ServerManager.Lib.Dat;
	using ServerManager.Lib.Email;
	using ServerManager.Lib.Export;
	using ServerManager.Lib.Forms;
	using ServerManager.Lib.IO;
	using ActiproSoftware.WinUICore;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Net;

	/// <summary>
	/// Use this dialog to email this report.
	/// </summary>
	public class EmailForm : CBForm, IStatus, IClientObserverEx
	{
		/// <summary>
        /// Required designer variable.
		/// </summary>
		private IContainer components;
        Dats dats;
        ServerManager.Lib.Actions.ActionData actionData;
        string htmlTemplate;
        /// <summary>
        /// Replaced by the LoadSettings result in the constructor, which may be null. Rebuilt from
        /// the text boxes after each successful send.
        /// </summary>
        Dictionary<string, string> settings = new Dictionary<string, string>();
        /// <summary>
        /// Name under which the settings dictionary is stored. SUBJECT, MESSAGE and ATTACHMENT_NAME
        /// are the keys inside it.
        /// </summary>
        const string SETTINGS = "settings";
        const string SUBJECT = "subject";
        const string MESSAGE = "message";
        const string ATTACHMENT_NAME = "attachmentName";

        /// <summary/>
        private EmailForm(Dats dats)
        {
            this.dats = dats;
            // Controls must exist before the public constructor fills the type list and text
            // boxes, which is why that constructor chains here first.
            InitializeComponent();
        }

        /// <summary/>
        public EmailForm(Dats dats, ServerManager.Lib.Actions.ActionData actionData, string htmlTemplate) : this(dats)
        {
            this.actionData = actionData; 
            this.htmlTemplate = htmlTemplate;
            cbxType.Items.Add(FileTypes.CSV);
            cbxType.Items.Add(FileTypes.HTML);
            cbxType.Items.Add(FileTypes.PDF);
            cbxType.Items.Add(FileTypes.TXT);
            // With a DropDownList combo, assigning Text selects the matching item.
            // cbxType_SelectedIndexChanged then sets up the template and encoding panels for HTML.
            cbxType.Text = FileTypes.HTML.ToString();

            // Each key is applied only if it was saved. Missing keys keep the designer defaults,
            // such as "{NAME}" for the attachment name.
            settings = LoadSettings(SETTINGS);
            if(settings != null)
            {
                if(settings.ContainsKey(SUBJECT)) { txtSubject.Text = settings[SUBJECT]; }
                if(settings.ContainsKey(MESSAGE)) { txtMessage.Text = settings[MESSAGE]; }
                if(settings.ContainsKey(ATTACHMENT_NAME)) { txtAttachmentName.Text = settings[ATTACHMENT_NAME]; }
            }
        }

		private void EmailForm_Shown(object sender, EventArgs e)
		{
            Dictionary<string, string> emailAddrs = new Dictionary<string, string>();
            foreach(ActionCfg actionCfg in dats.ActionsDat.Items)
            {
                // Only actions whose BaseCfg is an EmailCfg contribute addresses. Other action
                // types are skipped.
                EmailCfg emailCfg = actionCfg.BaseCfg as EmailCfg;
                if (emailCfg != null)
                {
                    foreach (string addr in emailCfg.Addresses)
                    {
                        string key = addr.ToLower();
                        if(!emailAddrs.ContainsKey(key)) { emailAddrs.Add(key, addr); }
                    }
                }
            }
            var values = from i in emailAddrs.Values
                         orderby i
                         select i;
            // The combo offers these sorted addresses as suggestions. The user can still type any
            // comma-separated list.
            cbxAddrs.Items.AddRange(values.ToArray());
		}

		/// <summary>
		/// The user has requested help.
		/// </summary>
		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
            CBHelpNavigator.Show(HelpTopics.EMAIL_LOGS);
		}

	    private void btnConfigSMTP_Click(object sender, EventArgs e)
	    {
		    try
		    {
			    EmailWizardForm form = new EmailWizardForm(dats);
			    form.ShowDialog(this);
		    }
		    catch(Exception x)
		    {
                CBMessageBox.Show(x);
		    }

		    // Restores the cursor whether or not the wizard threw.
		    Cursor = Cursors.Default;
	    }

		private void btnSend_Click(object sender, EventArgs e)
		{
            try
            {
                Cursor = Cursors.WaitCursor;
                // Repaints so the wait cursor and the cleared status box show before the blocking
                // export and send.
                this.Refresh();
                statusCtrl.Clear();

                // Only emptiness is checked here. The text goes to mail.To unchanged.
                if(cbxAddrs.Text.Length == 0) { throw new Exception("Sorry no recipients have been specified."); }
            
                Status(Priority.Info, string.Format("Emailing the report to {0}...", cbxAddrs.Text));

                // The caller's template is used unless the override box is ticked. In that case,
                // the typed path must name an existing file.
                string htmlTemplateToUse = htmlTemplate;
                if(chkOverrideDefaultHtmlTemplate.Checked)
                {
                    htmlTemplateToUse = txtHtmlTemplate.Text.Trim();
                    if(!File.Exists(htmlTemplateToUse)) { throw new Exception("Sorry the specified HTML template can not be found."); }
                }

                SmtpMail mail = new SmtpMail();
                mail.IClientObserverEx = this;
                // Tags such as {NAME} in the subject are expanded from the report data.
                mail.Subject = actionData.ReplaceTags(txtSubject.Text);
                mail.To = cbxAddrs.Text;

                // Starts as null so the finally block can always hand CBFile.Delete whatever temp
                // file was created, even if an export step throws.
                string fileName = null;
                try
                {
                    // Email as attachment?
                    if(chkAttach.Checked)
                    {
                        // The name is checked only after tag replacement, so a template that
                        // expands to nothing is rejected too.
                        string attachmentName = FileNameReplacementTag.ReplaceTags(actionData, txtAttachmentName.Text);
                        if(string.IsNullOrEmpty(attachmentName)) { throw new Exception("Please specify the attachment name."); }

                        string message = actionData.ReplaceTags(txtMessage.Text);
                        // When attaching, the message box becomes the plain-text part of the mail.
                        mail.TextAttachment = new TextAttachment(message);

						// Select attachment format
						string ext = "." + cbxType.Text.ToLower();
						// The combo text is the enum name, so "PDF" parses to FileTypes.PDF and
						// gives the extension ".pdf".
						FileTypes fileType = (FileTypes) Enum.Parse(typeof(FileTypes), cbxType.Text);

						// Export the file
						fileName = CBFile.GetTempFileName(ext);
						// Set only for HTML exports. Other types pass null to Compress.
						Dictionary<string, FileInfo> images = null;
						switch(fileType)
						{
							case FileTypes.CSV:
	                            // Only the CSV export takes the encoding choice. rdoUtf8 is forced
	                            // on for every other type.
	                            FileExportFactory.Export(fileName, SaveOptions.FileOnly, actionData, rdoUtf8.Checked, this);
								break;

							case FileTypes.HTML:
	                            // Images referenced by the HTML export are collected. Unzipped,
	                            // each one becomes its own attachment named by its dictionary key.
	                            // Zipped, they go into the archive with the report.
	                            images = HtmlImageHelper.GetImages(FileExportFactory.Export(fileName, SaveOptions.FileOnly, actionData, htmlTemplateToUse, this));
								if (!chkCompress.Checked)
								{
									foreach (KeyValuePair<string, FileInfo> i in images)
									{
										FileAttachment file = new FileAttachment(i.Value);
										file.FileName = i.Key;

										mail.AddMixedAttachment(file);
									}
								}
								break;

							case FileTypes.PDF:
	                            FileExportFactory.Export(fileName, SaveOptions.FileOnly, actionData, htmlTemplateToUse, this);
								break;

							default:
								// TXT falls through to this generic export, which gets no
								// template.
								FileExportFactory.Export(fileName, SaveOptions.FileOnly, actionData, null, this);
								break;
						}

						// Compress the file?
						if(chkCompress.Checked)
						{
							// Compress returns the zip path, which replaces fileName so the
							// finally block deletes the zip. The entry inside is named
							// attachmentName plus the original extension. For example, "Daily"
							// with PDF gives "Daily.pdf" inside "Daily.zip".
							fileName = CBFile.Compress(fileName, attachmentName + ext, images);
							ext = ".zip";
						}

	                    FileAttachment attachment = new FileAttachment(new FileInfo(fileName));
	                    // The recipient sees the tag-expanded name plus the extension, not the
	                    // temp file name.
	                    attachment.FileName = attachmentName + ext;

						mail.AddMixedAttachment(attachment);
                    }

                    // Embed in message body...
                    else
                    {
						// Body mode always renders HTML, whatever file type is selected.
						fileName = CBFile.GetTempFileName(".html");

                        Html htmlExport = new Html(dats, fileName, this);
                        // Limits the number of entries exported, keeping the body size bounded.
                        htmlExport.EnforceMaxEntryCount = true;
	                    htmlExport.Export(SaveOptions.FileOnly, actionData, htmlTemplateToUse);

                        // SmtpMail reads this file as the message body.
                        mail.Filename = fileName;
                    }

                    mail.SendMail(dats);
                }
                finally
                {
                    // Runs on both success and failure, so no temp export outlives the send.
                    CBFile.Delete(fileName);
                }

				Status(Priority.Info, string.Format("========== Emailed {0} ==========", cbxAddrs.Text));

                // Save settings...
                settings = new Dictionary<string, string>();
                settings.Add(SUBJECT, txtSubject.Text);
                settings.Add(MESSAGE, txtMessage.Text);
                settings.Add(ATTACHMENT_NAME, txtAttachmentName.Text);
                SaveSettings(SETTINGS, settings);

                // Once something has been sent, the cancel button only closes the dialog.
                btnCancel.Text = "Close";
            }
            catch(Exception x)
            {
                // Errors are logged to the status box and also shown in a message box.
                Status(Priority.Error, x.Message);
                CBMessageBox.Show(x);
            }

            Cursor = Cursors.Default;
        }

        private void chkAttach_CheckedChanged(object sender, System.EventArgs e)
        {
            // Attachment options are usable only in attachment mode.
            pnlAttachment.Enabled = chkAttach.Checked;
            // In attachment mode, the template panel is enabled only for HTML. In body mode it is
            // always enabled, because the body is rendered from an HTML template.
            if(chkAttach.Checked) { if(cbxType.Text == FileTypes.HTML.ToString()) { pnlHtmlTemplate.Enabled = true; } }
            else { pnlHtmlTemplate.Enabled = true; }
        }

        private void cbxType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The template panel is usable only for the HTML type.
            pnlHtmlTemplate.Enabled = (FileTypes.HTML.ToString() == cbxType.Text);
            if(FileTypes.CSV.ToString() == cbxType.Text) 
            { 
                // Encoding applies only to CSV, which defaults to ASCII. Other types reset to
                // UTF-8.
                pnlEncoding.Enabled = true; 
                rdoAscii.Checked = true; 
            }
            else 
            { 
                pnlEncoding.Enabled = false; 
                rdoUtf8.Checked = true; 
            }
	   }

	   private void chkOverrideDefaultHtmlTemplate_CheckedChanged(object sender, System.EventArgs e)
	   {
		   pnlOverrideHtmlTemplate.Enabled = chkOverrideDefaultHtmlTemplate.Checked;
	   }

	   private void btnBrowse_Click(object sender, System.EventArgs e)
	   {
		   try
		   {
					// The dialog opens at the current template path.
					OpenFileDialog dlg = CBFile.CreateHtmlTemplateDialog(txtHtmlTemplate.Text);
			   if(DialogResult.OK == (dlg.ShowDialog(this)))
			   {
				   txtHtmlTemplate.Text = dlg.FileName;
			   }
		   }
		   catch(Exception x)
		   {
                CBMessageBox.Show(x);
		   }
	   }

		#region IStatus
		/// <summary>
		/// Adds a message to the status box.
		/// </summary>
		public void Status(Priority pri, string msg)
		{
			// Also the sink for export progress, because the form passes itself as IStatus to the
			// exporters.
			statusCtrl.AppendStatus(pri, msg);
		}

		#endregion
		#region IClientObserverEx
		/// <summary>
		/// Identified the response text associated with an event.
		/// </summary>
		/// <param name="response">Response text (can be null).</param>
		public void ResponseReceived(string response)
		{
			// Raw SMTP traffic is logged at Debug priority.
			Status(Priority.Debug, response);
		}

		/// <summary>
		/// Identified the request text associated with an event.
		/// </summary>
		/// <param name="request">Request text (can be null).</param>
		public void RequestSent(string request)
		{
			Status(Priority.Debug, request);
		}

		/// <summary>
		/// Client status messages keep the priority given by the mail client.
		/// </summary>
		public void ClientStatus(Priority pri, string msg)
		{
			Status(pri, msg);
		}
		#endregion
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing)
            {
                if(components != null)
                {
                    // Releases the designer components container, if one was created.
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
        #region InitializeComponent
        /// <summary>
        /// Designer layout. The attachment, encoding and template panels start disabled, and the
        /// event handlers above are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailForm));
            this.lbl = new System.Windows.Forms.Label();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConfigSMTP = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkOverrideDefaultHtmlTemplate = new System.Windows.Forms.CheckBox();
            this.cbxAddrs = new System.Windows.Forms.ComboBox();
            this.chkAttach = new System.Windows.Forms.CheckBox();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.cbxType = new System.Windows.Forms.ComboBox();
            this.lblType = new System.Windows.Forms.Label();
            this.pnlAttachment = new System.Windows.Forms.Panel();
            this.lblAttachmentName2 = new System.Windows.Forms.Label();
            this.txtAttachmentName = new ServerManager.Lib.Forms.CBTextBox();
            this.lblAttachmentName = new System.Windows.Forms.Label();
            this.pnlEncoding = new System.Windows.Forms.Panel();
            this.rdoUtf8 = new System.Windows.Forms.RadioButton();
            this.rdoAscii = new System.Windows.Forms.RadioButton();
            this.chkCompress = new System.Windows.Forms.CheckBox();
            this.pnlHtmlTemplate = new System.Windows.Forms.Panel();
            this.pnlOverrideHtmlTemplate = new System.Windows.Forms.Panel();
            this.txtHtmlTemplate = new ServerManager.Lib.Forms.CBTextBox();
            this.lblHtmlTemplate = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlHdr = new ServerManager.Lib.Forms.FormHeaderCtrl();
            this.statusCtrl = new ServerManager.Lib.Logging.StatusCtrl();
            this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
            this.pnlAttachment.SuspendLayout();
            this.pnlEncoding.SuspendLayout();
            this.pnlHtmlTemplate.SuspendLayout();
            this.pnlOverrideHtmlTemplate.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Location = new System.Drawing.Point(88, 120);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(214, 13);
            this.lbl.TabIndex = 0;
            this.lbl.Text = "* Separate multiple addresses with a comma";
            // 
            // btnSend
            // 
            this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSend.Location = new System.Drawing.Point(456, 583);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(80, 24);
            this.btnSend.TabIndex = 8;
            this.btnSend.Text = "&Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(544, 583);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnConfigSMTP
            // 
            this.btnConfigSMTP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnConfigSMTP.Image = global::ServerManager.Lib.Properties.Resources.configure_email;
            this.btnConfigSMTP.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnConfigSMTP.Location = new System.Drawing.Point(8, 583);
            this.btnConfigSMTP.Name = "btnConfigSMTP";
            this.btnConfigSMTP.Size = new System.Drawing.Size(120, 24);
            this.btnConfigSMTP.TabIndex = 10;
            this.btnConfigSMTP.Text = "Configure Email...";
            this.btnConfigSMTP.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnConfigSMTP.Click += new System.EventHandler(this.btnConfigSMTP_Click);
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
            this.chkOverrideDefaultHtmlTemplate.CheckedChanged += new System.EventHandler(this.chkOverrideDefaultHtmlTemplate_CheckedChanged);
            // 
            // cbxAddrs
            // 
            this.cbxAddrs.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxAddrs.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxAddrs.Location = new System.Drawing.Point(80, 96);
            this.cbxAddrs.Name = "cbxAddrs";
            this.cbxAddrs.Size = new System.Drawing.Size(536, 21);
            this.cbxAddrs.TabIndex = 1;
            // 
            // chkAttach
            // 
            this.chkAttach.AutoSize = true;
            this.chkAttach.Location = new System.Drawing.Point(80, 176);
            this.chkAttach.Name = "chkAttach";
            this.chkAttach.Size = new System.Drawing.Size(121, 17);
            this.chkAttach.TabIndex = 4;
            this.chkAttach.Text = "Send as attachment";
            this.chkAttach.UseVisualStyleBackColor = true;
            this.chkAttach.CheckedChanged += new System.EventHandler(this.chkAttach_CheckedChanged);
            // 
            // txtMessage
            // 
            this.txtMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMessage.Location = new System.Drawing.Point(64, 0);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMessage.Size = new System.Drawing.Size(536, 48);
            this.txtMessage.TabIndex = 1;
            this.txtMessage.Text = "Please see the attached document.";
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(0, 3);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(56, 16);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Message:";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(80, 144);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(536, 20);
            this.txtSubject.TabIndex = 3;
            this.txtSubject.Text = "Server Manager {NAME} Report";
            // 
            // lblSubject
            // 
            this.lblSubject.Location = new System.Drawing.Point(16, 147);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(56, 16);
            this.lblSubject.TabIndex = 2;
            this.lblSubject.Text = "Subject:";
            this.lblSubject.TextAlign = System.Drawing.ContentAlignment.TopRight;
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
            this.lblType.Text = "File type:";
            this.lblType.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pnlAttachment
            // 
            this.pnlAttachment.Controls.Add(this.lblAttachmentName2);
            this.pnlAttachment.Controls.Add(this.txtAttachmentName);
            this.pnlAttachment.Controls.Add(this.lblAttachmentName);
            this.pnlAttachment.Controls.Add(this.pnlEncoding);
            this.pnlAttachment.Controls.Add(this.chkCompress);
            this.pnlAttachment.Controls.Add(this.txtMessage);
            this.pnlAttachment.Controls.Add(this.lblMessage);
            this.pnlAttachment.Controls.Add(this.cbxType);
            this.pnlAttachment.Controls.Add(this.lblType);
            this.pnlAttachment.Enabled = false;
            this.pnlAttachment.Location = new System.Drawing.Point(16, 200);
            this.pnlAttachment.Name = "pnlAttachment";
            this.pnlAttachment.Size = new System.Drawing.Size(600, 136);
            this.pnlAttachment.TabIndex = 5;
            // 
            // lblAttachmentName2
            // 
            this.lblAttachmentName2.AutoSize = true;
            this.lblAttachmentName2.Location = new System.Drawing.Point(448, 115);
            this.lblAttachmentName2.Name = "lblAttachmentName2";
            this.lblAttachmentName2.Size = new System.Drawing.Size(147, 13);
            this.lblAttachmentName2.TabIndex = 8;
            this.lblAttachmentName2.Text = "* Do not include file extension";
            // 
            // txtAttachmentName
            // 
            this.txtAttachmentName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAttachmentName.Location = new System.Drawing.Point(112, 112);
            this.txtAttachmentName.Name = "txtAttachmentName";
            this.txtAttachmentName.Size = new System.Drawing.Size(328, 20);
            this.txtAttachmentName.TabIndex = 7;
            this.txtAttachmentName.Text = "{NAME}";
            // 
            // lblAttachmentName
            // 
            this.lblAttachmentName.AutoSize = true;
            this.lblAttachmentName.Location = new System.Drawing.Point(8, 115);
            this.lblAttachmentName.Name = "lblAttachmentName";
            this.lblAttachmentName.Size = new System.Drawing.Size(93, 13);
            this.lblAttachmentName.TabIndex = 6;
            this.lblAttachmentName.Text = "Attachment name:";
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
            this.chkCompress.Location = new System.Drawing.Point(64, 83);
            this.chkCompress.Name = "chkCompress";
            this.chkCompress.Size = new System.Drawing.Size(136, 17);
            this.chkCompress.TabIndex = 5;
            this.chkCompress.Text = "Compress to &ZIP format";
            this.chkCompress.UseVisualStyleBackColor = true;
            // 
            // pnlHtmlTemplate
            // 
            this.pnlHtmlTemplate.Controls.Add(this.pnlOverrideHtmlTemplate);
            this.pnlHtmlTemplate.Controls.Add(this.chkOverrideDefaultHtmlTemplate);
            this.pnlHtmlTemplate.Enabled = false;
            this.pnlHtmlTemplate.Location = new System.Drawing.Point(16, 344);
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
            this.lblHtmlTemplate.Text = "Template:";
            this.lblHtmlTemplate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 99);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 16);
            this.label1.TabIndex = 18;
            this.label1.Text = "To:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pnlHdr
            // 
            this.pnlHdr.BackColor = System.Drawing.Color.White;
            this.pnlHdr.Detail = "Choose to email this report as embedded content or send as an attachment.";
            this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHdr.Location = new System.Drawing.Point(0, 0);
            this.pnlHdr.Name = "pnlHdr";
            this.pnlHdr.Size = new System.Drawing.Size(634, 64);
            this.pnlHdr.TabStop = true;
            this.pnlHdr.Text = "Use this dialog to email this report to fellow co-workers";
            // 
            // statusCtrl
            // 
            this.statusCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusCtrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.statusCtrl.Location = new System.Drawing.Point(16, 408);
            this.statusCtrl.MessageColumnCaption = "Status";
            this.statusCtrl.Name = "statusCtrl";
            this.statusCtrl.SeparatorColor = System.Drawing.Color.Silver;
            this.statusCtrl.ShowCustomizeSection = false;
            this.statusCtrl.ShowTime = false;
            this.statusCtrl.Size = new System.Drawing.Size(600, 160);
            this.statusCtrl.TabIndex = 7;
            // 
            // lineControl1
            // 
            this.lineControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lineControl1.Location = new System.Drawing.Point(8, 575);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new System.Drawing.Size(616, 2);
            this.lineControl1.TabIndex = 9;
            // 
            // EmailForm
            // 
            this.AcceptButton = this.btnSend;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(634, 615);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pnlHtmlTemplate);
            this.Controls.Add(this.pnlAttachment);
            this.Controls.Add(this.txtSubject);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.chkAttach);
            this.Controls.Add(this.pnlHdr);
            this.Controls.Add(this.statusCtrl);
            this.Controls.Add(this.cbxAddrs);
            this.Controls.Add(this.btnConfigSMTP);
            this.Controls.Add(this.lineControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.lbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Email Report";
            this.Shown += new System.EventHandler(this.EmailForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.pnlAttachment.ResumeLayout(false);
            this.pnlAttachment.PerformLayout();
            this.pnlEncoding.ResumeLayout(false);
            this.pnlEncoding.PerformLayout();
            this.pnlHtmlTemplate.ResumeLayout(false);
            this.pnlHtmlTemplate.PerformLayout();
            this.pnlOverrideHtmlTemplate.ResumeLayout(false);
            this.pnlOverrideHtmlTemplate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// Controls created and placed by InitializeComponent.
        /// </summary>
        private Label lbl;
        private Button btnSend;
        private Button btnCancel;
        private LineControl lineControl1;
        private Button btnConfigSMTP;
        private Button btnBrowse;
        private CBTextBox txtHtmlTemplate;
        private CheckBox chkOverrideDefaultHtmlTemplate;
        private ComboBox cbxAddrs;
        private StatusCtrl statusCtrl;
        private FormHeaderCtrl pnlHdr;
        private CheckBox chkAttach;
        private TextBox txtMessage;
        private Label lblMessage;
        private TextBox txtSubject;
        private Label lblSubject;
        private ComboBox cbxType;
        private Label lblType;
        private Panel pnlAttachment;
        private Panel pnlHtmlTemplate;
        private Panel pnlOverrideHtmlTemplate;
        private Label lblHtmlTemplate;
        private Label label1;
        private CheckBox chkCompress;
        private Panel pnlEncoding;
        private RadioButton rdoUtf8;
        private RadioButton rdoAscii;
        private Label lblAttachmentName2;
        private CBTextBox txtAttachmentName;
        private Label lblAttachmentName;
    }
}
