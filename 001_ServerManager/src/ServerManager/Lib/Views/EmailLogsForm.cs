/*
 * Lets the user email log viewer entries, either the selected entries or the current page, as an
 * HTML message body or as an attachment in a chosen export format. The constructor reads the kind
 * of ActionData to decide the entry type and the extra file formats offered. When the form is
 * shown, the recipient list is filled from the addresses in configured email actions. Send
 * resolves a template, exports to a temporary file, builds an SmtpMail, sends it and then deletes
 * the file. SMTP progress comes back through the IClientObserverEx callbacks into the status
 * control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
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
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Views.TextLogs;

namespace ServerManager.Lib.Views
{
    public class EmailLogsForm : Form, IClientObserverEx, IStatus
    {
        /// <summary>
        /// Stores dats before InitializeComponent, so the public constructor can chain here and
        /// find every control already created.
        /// </summary>
        private EmailLogsForm(Dats dats)
        {
            this.dats = dats;
            this.InitializeComponent();
        }

        /// <summary>
        /// Four formats are common to all viewers; event logs also get ELF and syslogs get SLF. Any
        /// other ActionData throws, so type is never null after construction, which btnSend_Click
        /// depends on when it picks a default template.
        /// </summary>
        public EmailLogsForm(Dats dats, ActionData actionData, bool selectedEntries) : this(dats)
        {
            this.actionData = actionData;
            this.selectedEntries = selectedEntries;

            this.cbxType.Items.Add(FileTypes.CSV);
            this.cbxType.Items.Add(FileTypes.HTML);
            this.cbxType.Items.Add(FileTypes.PDF);
            this.cbxType.Items.Add(FileTypes.TXT);

            if (this.actionData is EventLogViewerActionData)
            {
                this.cbxType.Items.Add(FileTypes.ELF);
                this.type = typeof(CBEventLogEntry);
            }
            else if (this.actionData is SyslogViewerActionData)
            {
                this.cbxType.Items.Add(FileTypes.SLF);
                this.type = typeof(SyslogEntry);
            }
            else if (this.actionData is TextLogViewerActionData)
            {
                this.type = typeof(TextLogEntry);
            }
            else
            {
                throw new NotSupportedException();
            }

            // On a DropDownList this selects the HTML item, and that runs
            // cbxType_SelectedIndexChanged: the template panel is enabled, the encoding panel is
            // disabled and UTF-8 is checked.
            this.cbxType.Text = FileTypes.HTML.ToString();

            if (selectedEntries)
            {
                this.Text = "Email Selected Entries";
                this.pnlHdr.Text = "Use the controls below to email the selected entries";
            }
            else
            {
                this.Text = "Email Current Page";
                this.pnlHdr.Text = "Use the controls below to email the current page";
            }
        }

        /// <summary>
        /// Only actions whose BaseCfg is an EmailCfg add addresses. Duplicates are dropped
        /// case-insensitively and the first spelling seen is kept, so "Ops@x" followed by "ops@x"
        /// gives the single entry "Ops@x". The survivors are sorted before they fill the combo.
        /// </summary>
        private void EmailForm_Shown(object sender, EventArgs e)
        {
            Dictionary<String, String> addrs = new Dictionary<String, String>();
            foreach (ActionCfg actionCfg in this.dats.ActionsDat.Items)
            {
                EmailCfg cfg = actionCfg.BaseCfg as EmailCfg;

                if (cfg == null)
                {
                    continue;
                }

                foreach (String addr in cfg.Addresses)
                {
                    String key = addr.ToLower();

                    if (!addrs.ContainsKey(key))
                    {
                        addrs.Add(key, addr);
                    }
                }
            }

            IOrderedEnumerable<string> keys = addrs.Values.OrderBy(a => a);
            this.cbxAddrs.Items.AddRange(keys.ToArray());
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(53);
        }

        /// <summary>
        /// Errors from the wizard are shown in a message box and not raised, and the cursor is
        /// reset either way.
        /// </summary>
        private void btnConfigSMTP_Click(object sender, EventArgs e)
        {
            try
            {
                new EmailWizardForm(this.dats).ShowDialog(this);
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>Called when the send button is clicked.</summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            // All validation failures are thrown as exceptions and reported by the catch at the
            // end. The cursor is restored after either success or failure.
            try
            {
                this.Cursor = Cursors.WaitCursor;

                this.Refresh();
                this.statusCtrl.Clear();

                // Only emptiness is checked here; the text goes to SmtpMail.To unchanged, with
                // multiple addresses comma-separated as the form's label says.
                if (this.cbxAddrs.Text.Length == 0)
                {
                    throw new Exception("Sorry no recipients have been specified.");
                }

                if (this.selectedEntries)
                {
                    this.Status(Priority.Info, $"Emailing the selected entries to {this.cbxAddrs.Text}...");
                }
                else
                {
                    this.Status(Priority.Info, $"Emailing the current page to {this.cbxAddrs.Text}...");
                }

                /*
                 * Resolve the HTML template.
                 */
                String templateFile;
                // The template is resolved before either send mode because both can use it. A user
                // override must name an existing file; otherwise the default comes from
                // UserPreferencesDat according to the entry type chosen in the constructor.
                if (this.chkOverrideDefaultHtmlTemplate.Checked)
                {
                    templateFile = this.txtHtmlTemplate.Text.Trim();
                    if (!File.Exists(templateFile))
                    {
                        throw new Exception("Sorry the specified HTML template can not be found.");
                    }
                }
                else if (this.type == typeof(CBEventLogEntry))
                {
                    templateFile = UserPreferencesDat.SaveEventLogViewAsHtmlTemplate;
                }
                else if (this.type == typeof(SyslogEntry))
                {
                    templateFile = UserPreferencesDat.SaveSyslogViewAsHtmlTemplate;
                }
                else if (this.type == typeof(TextLogEntry))
                {
                    templateFile = UserPreferencesDat.SaveTextLogViewAsHtmlTemplate;
                }
                else
                {
                    throw new NotSupportedException();
                }

                /*
                 * Build the SMTP Mail object.
                 */
                SmtpMail smtpMail = new SmtpMail();
                // Registers this form as the observer, so SMTP requests, responses and status
                // reach the status control while sending.
                smtpMail.IClientObserverEx = this;

                smtpMail.Subject = this.txtSubject.Text;
                smtpMail.To = this.cbxAddrs.Text;
                smtpMail.IgnoreHtmlReferences = true;

                // Stays null until a temporary file is created, and the finally below deletes
                // whatever path it holds once sending ends or fails.
                String attachFile = null;
                try
                {
                    if (this.chkAttach.Checked)
                    {
                        /*
                         * Need to create the attachment file.
                         */
                        smtpMail.TextAttachment = new TextAttachment(this.txtMessage.Text);

                        // Both values come from the combo text: "PDF" gives the extension ".pdf"
                        // and the enum value FileTypes.PDF.
                        String extension = "." + this.cbxType.Text.ToLower();
                        FileTypes fileType = (FileTypes) Enum.Parse(typeof(FileTypes), this.cbxType.Text);
                        attachFile = CBFile.GetTempFileName(extension);

                        // CSV receives the encoding choice (true when UTF-8 is checked), HTML and
                        // PDF receive the template, and TXT, ELF and SLF pass null.
                        switch (fileType)
                        {
                            case FileTypes.CSV:
                                FileExportFactory.Export(attachFile, SaveOptions.OVERWRITE, this.actionData, this.rdoUtf8.Checked, this);
                                break;
                            case FileTypes.HTML:
                            case FileTypes.PDF:
                                FileExportFactory.Export(attachFile, SaveOptions.OVERWRITE, this.actionData, templateFile, this);
                                break;
                            default:
                                FileExportFactory.Export(attachFile, SaveOptions.OVERWRITE, this.actionData, null, this);
                                break;
                        }

                        // Compression replaces attachFile with the zip path and switches the
                        // extension, so the attachment is named "LogView.zip".
                        if (this.chkCompress.Checked)
                        {
                            attachFile = CBFile.Compress(attachFile, "LogView" + extension);
                            extension = ".zip";
                        }

                        FileAttachment fileAttachment = new FileAttachment(new FileInfo(attachFile));
                        // The recipient sees a fixed name such as "LogView.csv" rather than the
                        // random temporary name.
                        fileAttachment.FileName = "LogView" + extension;
                        smtpMail.AddMixedAttachment(fileAttachment);
                    }
                    else
                    {
                        /*
                         * Write the message to a file and use that as the body file.
                         */
                        attachFile = CBFile.GetTempFileName(".html");

                        Html html = new Html(this.dats, attachFile, this);
                        html.EnforceMaxEntryCount = true;

                        html.Export(SaveOptions.OVERWRITE, this.actionData, templateFile);

                        smtpMail.Filename = attachFile;
                    }

                    /*
                     * Send it.
                     */
                    smtpMail.SendMail(this.dats);
                }
                finally
                {
                    CBFile.Delete(attachFile);
                }

                // Only reached when SendMail returns without throwing. Cancel is relabelled Close
                // because its DialogResult merely dismisses the form.
                this.Status(Priority.Info, $"========== Emailed {this.cbxAddrs.Text} ==========");
                this.btnCancel.Text = "Close";
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }

            this.Cursor = Cursors.Default;
        }

        private void smtpMail_PacketReceived(String packet)
        {
            this.Status(Priority.Debug, packet);
        }

        private void smtpMail_PacketSent(String packet)
        {
            this.Status(Priority.Debug, packet);
        }

        /// <summary>
        /// With attachments off, the body is always HTML, so the template panel is enabled. With
        /// attachments on, it is enabled when HTML is the selected type.
        /// </summary>
        private void chkAttach_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlAttachment.Enabled = this.chkAttach.Checked;

            if (this.chkAttach.Checked)
            {
                if (this.cbxType.Text == FileTypes.HTML.ToString())
                {
                    this.pnlHtmlTemplate.Enabled = true;
                }
            }
            else
            {
                this.pnlHtmlTemplate.Enabled = true;
            }
        }

        /// <summary>
        /// CSV is the only export that reads the encoding radio buttons, so the encoding panel is
        /// enabled only for CSV, with ASCII as its default. Every other type forces UTF-8.
        /// </summary>
        private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.pnlHtmlTemplate.Enabled = (FileTypes.HTML.ToString() == this.cbxType.Text);

            if (FileTypes.CSV.ToString() == this.cbxType.Text)
            {
                this.pnlEncoding.Enabled = true;
                this.rdoAscii.Checked = true;
            }
            else
            {
                this.pnlEncoding.Enabled = false;
                this.rdoUtf8.Checked = true;
            }
        }
        
        /// <summary>
        /// txtHtmlTemplate is read by btnBrowse_Click's result and by Send only while this box is
        /// checked.
        /// </summary>
        private void chkOverrideDefaultHtmlTemplate_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlOverrideHtmlTemplate.Enabled = this.chkOverrideDefaultHtmlTemplate.Checked;
        }

        /// <summary>
        /// The dialog starts from the current path, and the text box changes only when the user
        /// confirms with OK.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = CBFile.CreateHtmlTemplateDialog(this.txtHtmlTemplate.Text);

                if (DialogResult.OK == ofd.ShowDialog(this))
                {
                    this.txtHtmlTemplate.Text = ofd.FileName;
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        /// <summary>
        /// Every progress message, from this form or from SmtpMail through the callbacks below,
        /// ends up appended to statusCtrl.
        /// </summary>
        public void Status(Priority pri, String msg)
        {
            this.statusCtrl.AppendStatus(pri, msg);
        }
        
        public void ClientStatus(Priority pri, String msg)
        {
            this.Status(pri, msg);
        }

        /// <summary>
        /// Raw SMTP traffic is logged at Debug priority, apart from the Info messages written by
        /// Send.
        /// </summary>
        public void ResponseReceived(String response)
        {
            this.Status(Priority.Debug, response);
        }

        public void RequestSent(String request)
        {
            this.Status(Priority.Debug, request);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The four panels start disabled and are switched on only by the CheckedChanged and
        /// SelectedIndexChanged handlers. AcceptButton makes Enter send, and btnCancel's
        /// DialogResult closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EmailLogsForm));
            this.lbl = new System.Windows.Forms.Label();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConfigSMTP = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkOverrideDefaultHtmlTemplate = new CheckBox();
            this.cbxAddrs = new ComboBox();
            this.chkAttach = new CheckBox();
            this.txtMessage = new TextBox();
            this.lblMessage = new Label();
            this.txtSubject = new TextBox();
            this.lblSubject = new Label();
            this.cbxType = new ComboBox();
            this.lblType = new Label();
            this.pnlAttachment = new Panel();
            this.chkCompress = new CheckBox();
            this.pnlHtmlTemplate = new Panel();
            this.pnlOverrideHtmlTemplate = new Panel();
            this.lblHtmlTemplate = new Label();
            this.label1 = new Label();
            this.txtHtmlTemplate = new CBTextBox();
            this.pnlHdr = new FormHeaderCtrl();
            this.statusCtrl = new StatusCtrl();
            this.lineControl1 = new LineControl();
            this.pnlEncoding = new Panel();
            this.rdoAscii = new RadioButton();
            this.rdoUtf8 = new RadioButton();
            this.pnlAttachment.SuspendLayout();
            this.pnlHtmlTemplate.SuspendLayout();
            this.pnlOverrideHtmlTemplate.SuspendLayout();
            this.pnlEncoding.SuspendLayout();
            this.SuspendLayout();
            //
            // lbl
            //
            this.lbl.AutoSize = true;
            this.lbl.Location = new Point(88, 120);
            this.lbl.Name = "lbl";
            this.lbl.Size = new Size(214, 13);
            this.lbl.TabIndex = 0;
            this.lbl.Text = "* Separate multiple addresses with a comma";
            //
            // btnSend
            //
            this.btnSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSend.Location = new Point(456, 583);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new Size(80, 24);
            this.btnSend.TabIndex = 8;
            this.btnSend.Text = "&Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            //
            // btnCancel
            //
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(544, 583);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 24);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // btnConfigSMTP
            //
            this.btnConfigSMTP.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnConfigSMTP.Image = Resources.configure_email;
            this.btnConfigSMTP.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnConfigSMTP.Location = new Point(8, 583);
            this.btnConfigSMTP.Name = "btnConfigSMTP";
            this.btnConfigSMTP.Size = new Size(120, 24);
            this.btnConfigSMTP.TabIndex = 10;
            this.btnConfigSMTP.Text = "&Configure Email...";
            this.btnConfigSMTP.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnConfigSMTP.Click += new EventHandler(this.btnConfigSMTP_Click);
            //
            // btnBrowse
            //
            this.btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowse.Image = Resources.browse_folder;
            this.btnBrowse.Location = new Point(576, 0);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(24, 24);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            //
            // chkOverrideDefaultHtmlTemplate
            //
            this.chkOverrideDefaultHtmlTemplate.AutoSize = true;
            this.chkOverrideDefaultHtmlTemplate.Location = new Point(64, 0);
            this.chkOverrideDefaultHtmlTemplate.Name = "chkOverrideDefaultHtmlTemplate";
            this.chkOverrideDefaultHtmlTemplate.Size = new Size(195, 17);
            this.chkOverrideDefaultHtmlTemplate.TabIndex = 0;
            this.chkOverrideDefaultHtmlTemplate.Text = "Override the default HTML template";
            this.chkOverrideDefaultHtmlTemplate.UseVisualStyleBackColor = true;
            this.chkOverrideDefaultHtmlTemplate.CheckedChanged += new EventHandler(this.chkOverrideDefaultHtmlTemplate_CheckedChanged);
            //
            // cbxAddrs
            //
            this.cbxAddrs.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.cbxAddrs.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cbxAddrs.Location = new Point(80, 96);
            this.cbxAddrs.Name = "cbxAddrs";
            this.cbxAddrs.Size = new Size(536, 21);
            this.cbxAddrs.TabIndex = 1;
            //
            // chkAttach
            //
            this.chkAttach.AutoSize = true;
            this.chkAttach.Location = new Point(80, 176);
            this.chkAttach.Name = "chkAttach";
            this.chkAttach.Size = new Size(121, 17);
            this.chkAttach.TabIndex = 4;
            this.chkAttach.Text = "Send as attachment";
            this.chkAttach.UseVisualStyleBackColor = true;
            this.chkAttach.CheckedChanged += new EventHandler(this.chkAttach_CheckedChanged);
            //
            // txtMessage
            //
            this.txtMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMessage.Location = new Point(64, 0);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ScrollBars = ScrollBars.Vertical;
            this.txtMessage.Size = new Size(536, 48);
            this.txtMessage.TabIndex = 1;
            this.txtMessage.Text = "Please see the attached log entries.";
            //
            // lblMessage
            //
            this.lblMessage.Location = new Point(0, 3);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(56, 13);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "&Message:";
            this.lblMessage.TextAlign = ContentAlignment.TopRight;
            //
            // txtSubject
            //
            this.txtSubject.Location = new Point(80, 144);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new Size(536, 20);
            this.txtSubject.TabIndex = 3;
            this.txtSubject.Text = "Server Manager Log View";
            //
            // lblSubject
            //
            this.lblSubject.Location = new Point(16, 147);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new Size(56, 13);
            this.lblSubject.TabIndex = 2;
            this.lblSubject.Text = "&Subject:";
            this.lblSubject.TextAlign = ContentAlignment.TopRight;
            //
            // cbxType
            //
            this.cbxType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxType.FormattingEnabled = true;
            this.cbxType.Location = new Point(64, 56);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new Size(64, 21);
            this.cbxType.TabIndex = 3;
            this.cbxType.SelectedIndexChanged += new EventHandler(this.cbxType_SelectedIndexChanged);
            //
            // lblType
            //
            this.lblType.Location = new Point(0, 59);
            this.lblType.Name = "lblType";
            this.lblType.Size = new Size(56, 13);
            this.lblType.TabIndex = 2;
            this.lblType.Text = "&File type:";
            this.lblType.TextAlign = ContentAlignment.TopRight;
            //
            // pnlAttachment
            //
            this.pnlAttachment.Controls.Add(this.pnlEncoding);
            this.pnlAttachment.Controls.Add(this.chkCompress);
            this.pnlAttachment.Controls.Add(this.txtMessage);
            this.pnlAttachment.Controls.Add(this.lblMessage);
            this.pnlAttachment.Controls.Add(this.cbxType);
            this.pnlAttachment.Controls.Add(this.lblType);
            this.pnlAttachment.Enabled = false;
            this.pnlAttachment.Location = new Point(16, 200);
            this.pnlAttachment.Name = "pnlAttachment";
            this.pnlAttachment.Size = new Size(600, 104);
            this.pnlAttachment.TabIndex = 5;
            //
            // chkCompress
            //
            this.chkCompress.AutoSize = true;
            this.chkCompress.Location = new Point(64, 83);
            this.chkCompress.Name = "chkCompress";
            this.chkCompress.Size = new Size(136, 17);
            this.chkCompress.TabIndex = 5;
            this.chkCompress.Text = "Compress to &ZIP format";
            this.chkCompress.UseVisualStyleBackColor = true;
            //
            // pnlHtmlTemplate
            //
            this.pnlHtmlTemplate.Controls.Add(this.pnlOverrideHtmlTemplate);
            this.pnlHtmlTemplate.Controls.Add(this.chkOverrideDefaultHtmlTemplate);
            this.pnlHtmlTemplate.Enabled = false;
            this.pnlHtmlTemplate.Location = new Point(16, 312);
            this.pnlHtmlTemplate.Name = "pnlHtmlTemplate";
            this.pnlHtmlTemplate.Size = new Size(600, 48);
            this.pnlHtmlTemplate.TabIndex = 6;
            //
            // pnlOverrideHtmlTemplate
            //
            this.pnlOverrideHtmlTemplate.Controls.Add(this.txtHtmlTemplate);
            this.pnlOverrideHtmlTemplate.Controls.Add(this.lblHtmlTemplate);
            this.pnlOverrideHtmlTemplate.Controls.Add(this.btnBrowse);
            this.pnlOverrideHtmlTemplate.Enabled = false;
            this.pnlOverrideHtmlTemplate.Location = new Point(0, 24);
            this.pnlOverrideHtmlTemplate.Name = "pnlOverrideHtmlTemplate";
            this.pnlOverrideHtmlTemplate.Size = new Size(600, 24);
            this.pnlOverrideHtmlTemplate.TabIndex = 1;
            //
            // lblHtmlTemplate
            //
            this.lblHtmlTemplate.Location = new Point(0, 5);
            this.lblHtmlTemplate.Name = "lblHtmlTemplate";
            this.lblHtmlTemplate.Size = new Size(56, 13);
            this.lblHtmlTemplate.TabIndex = 0;
            this.lblHtmlTemplate.Text = "&Template:";
            this.lblHtmlTemplate.TextAlign = ContentAlignment.TopRight;
            //
            // label1
            //
            this.label1.Location = new Point(16, 99);
            this.label1.Name = "label1";
            this.label1.Size = new Size(56, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "To:";
            this.label1.TextAlign = ContentAlignment.TopRight;
            //
            // txtHtmlTemplate
            //
            this.txtHtmlTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtHtmlTemplate.Location = new Point(64, 2);
            this.txtHtmlTemplate.Name = "txtHtmlTemplate";
            this.txtHtmlTemplate.Size = new Size(504, 20);
            this.txtHtmlTemplate.TabIndex = 1;
            //
            // pnlHdr
            //
            this.pnlHdr.BackColor = Color.White;
            this.pnlHdr.Detail = "Choose to email entries as embedded content or send as an attachment";
            this.pnlHdr.Dock = DockStyle.Top;
            this.pnlHdr.Location = new Point(0, 0);
            this.pnlHdr.Name = "pnlHdr";
            this.pnlHdr.Size = new Size(634, 64);
            this.pnlHdr.TabIndex = 17;
            this.pnlHdr.Text = "Use this dialog to email log entries to fellow co-workers";
            //
            // statusCtrl
            //
            this.statusCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.statusCtrl.BorderStyle = BorderStyle.Fixed3D;
            this.statusCtrl.Location = new Point(16, 376);
            this.statusCtrl.MessageColumnCaption = "Status";
            this.statusCtrl.Name = "statusCtrl";
            this.statusCtrl.ShowCustomizeSection = false;
            this.statusCtrl.ShowTime = false;
            this.statusCtrl.Size = new Size(600, 192);
            this.statusCtrl.TabIndex = 7;
            //
            // lineControl1
            //
            this.lineControl1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lineControl1.Location = new Point(8, 575);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new Size(616, 2);
            this.lineControl1.TabIndex = 9;
            //
            // pnlEncoding
            //
            this.pnlEncoding.Controls.Add(this.rdoUtf8);
            this.pnlEncoding.Controls.Add(this.rdoAscii);
            this.pnlEncoding.Enabled = false;
            this.pnlEncoding.Location = new Point(144, 59);
            this.pnlEncoding.Name = "pnlEncoding";
            this.pnlEncoding.Size = new Size(112, 17);
            this.pnlEncoding.TabIndex = 4;
            //
            // rdoAscii
            //
            this.rdoAscii.AutoSize = true;
            this.rdoAscii.Location = new Point(0, 0);
            this.rdoAscii.Name = "rdoAscii";
            this.rdoAscii.Size = new Size(52, 17);
            this.rdoAscii.TabIndex = 0;
            this.rdoAscii.TabStop = true;
            this.rdoAscii.Text = "&ASCII";
            this.rdoAscii.UseVisualStyleBackColor = true;
            //
            // rdoUtf8
            //
            this.rdoUtf8.AutoSize = true;
            this.rdoUtf8.Location = new Point(56, 0);
            this.rdoUtf8.Name = "rdoUtf8";
            this.rdoUtf8.Size = new Size(55, 17);
            this.rdoUtf8.TabIndex = 1;
            this.rdoUtf8.TabStop = true;
            this.rdoUtf8.Text = "UTF-8";
            this.rdoUtf8.UseVisualStyleBackColor = true;
            //
            // EmailLogsForm
            //
            this.AcceptButton = this.btnSend;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(634, 615);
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
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon) resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailLogsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Email View";
            this.Shown += new EventHandler(this.EmailForm_Shown);
            this.HelpRequested += new HelpEventHandler(this.Form_HelpRequested);
            this.pnlAttachment.ResumeLayout(false);
            this.pnlAttachment.PerformLayout();
            this.pnlHtmlTemplate.ResumeLayout(false);
            this.pnlHtmlTemplate.PerformLayout();
            this.pnlOverrideHtmlTemplate.ResumeLayout(false);
            this.pnlOverrideHtmlTemplate.PerformLayout();
            this.pnlEncoding.ResumeLayout(false);
            this.pnlEncoding.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;

        /// <summary>
        /// Supplies the action list for recipient suggestions, the SMTP wizard, the Html exporter
        /// and SendMail.
        /// </summary>
        private Dats dats;

        /// <summary>
        /// The viewer data that is exported; its runtime type fixes the offered formats and the
        /// entry type.
        /// </summary>
        private ActionData actionData;

        /// <summary>
        /// Entry class chosen in the constructor, used only to pick the default HTML template.
        /// </summary>
        private Type type;

        /// <summary>
        /// Changes only the captions and status text; which entries are exported comes from
        /// actionData.
        /// </summary>
        private bool selectedEntries;

        private System.Windows.Forms.Label lbl;

        private System.Windows.Forms.Button btnSend;

        private System.Windows.Forms.Button btnCancel;

        private LineControl lineControl1;

        private System.Windows.Forms.Button btnConfigSMTP;

        private System.Windows.Forms.Button btnBrowse;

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
    }
}
