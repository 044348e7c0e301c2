/*
 * A dialog that collects recipients, a subject and a message, then emails the service's log file
 * as a compressed attachment and reports progress in its status list. The Send handler fetches the
 * log entries through the IPC client on the shared Dats object. It writes each entry's text form
 * to a temporary file, compresses that file, attaches it and sends the mail, deleting the
 * temporary file whatever the outcome. The form registers itself as the mail client's observer, so
 * client status lines and raw protocol requests and responses all reach the same status control
 * through Status.
 */
using System;
using System.Windows.Forms;

using ServerManager.Lib.Email;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Net;

namespace ServerManager.Lib.Logging
{
	public class EmailLogForm : CBForm, IClientObserverEx
	{
		/// <summary>
		/// Shared state: its IpcClient supplies the log entries, and it is passed to both the SMTP
		/// wizard and SendMail.
		/// </summary>
		private Dats dats;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lbl;
		private System.Windows.Forms.Button btnSend;
		private System.Windows.Forms.Button btnCancel;
		private ServerManager.Lib.Forms.LineControl lineControl1;
		private System.Windows.Forms.Button btnConfigSMTP;
		private StatusCtrl statusCtrl;
		private ServerManager.Lib.Forms.FormHeaderCtrl pnlHdr;
		private System.Windows.Forms.TextBox txtMessage;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.TextBox txtSubject;
		private System.Windows.Forms.Label lblSubject;
		private System.Windows.Forms.Panel pnlAttachment;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtAddrs;

		public EmailLogForm(Dats dats)
		{
			this.dats = dats;
			this.InitializeComponent();
		}

		private void EmailLogForm_Shown(object sender, EventArgs e)
		{
		}

		private void Form_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(HelpTopics.WINDOWS_SERVICE_LOG_FILE);
		}

		private void btnConfigSMTP_Click(object sender, EventArgs e)
		{
			try
			{
				new EmailWizardForm(dats).ShowDialog(this);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			this.Cursor = Cursors.Default;
		}

		private void btnSend_Click(object sender, EventArgs e)
		{
			try
			{
				SetWaitCursor();

				this.statusCtrl.Clear();
				// Only an empty field is rejected; comma-separated addresses go to SmtpMail.To
				// unchanged.
				if (this.txtAddrs.Text.Length == 0)
				{
					throw new Exception("Sorry no recipients have been specified.");
				}

				Status(Priority.Info,
					String.Format("Emailing the service log file to {0}...",
					this.txtAddrs.Text));

				SmtpMail mail = new SmtpMail();
				mail.IClientObserverEx = this;
				mail.Subject = this.txtSubject.Text;
				mail.To = this.txtAddrs.Text;
				string zipFile = null;
				try
				{
					mail.TextAttachment = new TextAttachment(this.txtMessage.Text);

					zipFile = CBFile.GetTempFileName(".log");
					LogMessage[] lma = this.dats.IpcClient.GetLogFile(
						false, // only pertinent lines?
						null);
					using (System.IO.TextWriter tw = System.IO.File.CreateText(zipFile))
					{
						foreach (LogMessage lm in lma)
						{
							// Each line is LogMessage.ToString, the text form that
							// LogMessage.CreateInstance parses back.
							tw.WriteLine(lm);
						}
					}
					zipFile = CBFile.Compress(zipFile, "cbsmsrv.log");

					FileAttachment fileAttach =
						new FileAttachment(new System.IO.FileInfo(zipFile));
					fileAttach.FileName = "cbsmsrv.zip";
					mail.AddMixedAttachment(fileAttach);

					mail.SendMail(dats);
				}
				finally
				{
					CBFile.Delete(zipFile);
				}

				Status(Priority.Info,
					String.Format("========== Emailed {0} ==========",
					this.txtAddrs.Text));
				// After a successful send, the Cancel button, which closes the dialog through its
				// DialogResult, is relabelled because nothing remains to cancel.
				this.btnCancel.Text = "Close";
			}
			catch (Exception ex)
			{
				// The error goes to the status list as well as a message box, so the trail leading
				// up to it stays visible.
				Status(Priority.Error, ex.Message);
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}

		public void Status(Priority pri, string msg)
		{
			this.statusCtrl.AppendStatus(pri, msg);
		}

		public void ClientStatus(Priority pri, string msg)
		{
			Status(pri, msg);
		}

		public void ResponseReceived(string response)
		{
			Status(Priority.Debug, response);
		}

		public void RequestSent(string request)
		{
			Status(Priority.Debug, request);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(EmailLogForm));
			this.lbl = new System.Windows.Forms.Label();
			this.btnSend = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnConfigSMTP = new System.Windows.Forms.Button();
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.txtSubject = new System.Windows.Forms.TextBox();
			this.lblSubject = new System.Windows.Forms.Label();
			this.pnlAttachment = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.pnlHdr = new ServerManager.Lib.Forms.FormHeaderCtrl();
			this.statusCtrl = new StatusCtrl();
			this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
			this.txtAddrs = new System.Windows.Forms.TextBox();
			this.pnlAttachment.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbl
			// 
			this.lbl.AutoSize = true;
			this.lbl.Location = new System.Drawing.Point(88, 120);
			this.lbl.Name = "lbl";
			this.lbl.Size = new System.Drawing.Size(214, 13);
			this.lbl.TabIndex = 5;
			this.lbl.Text = "* Separate multiple addresses with a comma";
			// 
			// btnSend
			// 
			this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)
				((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSend.Location = new System.Drawing.Point(456, 423);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new System.Drawing.Size(80, 24);
			this.btnSend.TabIndex = 1;
			this.btnSend.Text = "&Send";
			this.btnSend.UseVisualStyleBackColor = true;
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)
				((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(544, 423);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnConfigSMTP
			// 
			this.btnConfigSMTP.Anchor = ((System.Windows.Forms.AnchorStyles)
				((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnConfigSMTP.Image = global::ServerManager.Lib.Properties.Resources.configure_email;
			this.btnConfigSMTP.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnConfigSMTP.Location = new System.Drawing.Point(8, 423);
			this.btnConfigSMTP.Name = "btnConfigSMTP";
			this.btnConfigSMTP.Size = new System.Drawing.Size(120, 24);
			this.btnConfigSMTP.TabIndex = 10;
			this.btnConfigSMTP.Text = "Configure Email...";
			this.btnConfigSMTP.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnConfigSMTP.Click += new System.EventHandler(this.btnConfigSMTP_Click);
			// 
			// txtMessage
			// 
			this.txtMessage.Anchor = ((System.Windows.Forms.AnchorStyles)
				((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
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
			this.txtSubject.TabIndex = 7;
			this.txtSubject.Text = "Server Manager Service Log File Attached";
			// 
			// lblSubject
			// 
			this.lblSubject.Location = new System.Drawing.Point(16, 147);
			this.lblSubject.Name = "lblSubject";
			this.lblSubject.Size = new System.Drawing.Size(56, 16);
			this.lblSubject.TabIndex = 6;
			this.lblSubject.Text = "Subject:";
			this.lblSubject.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// pnlAttachment
			// 
			this.pnlAttachment.Controls.Add(this.txtMessage);
			this.pnlAttachment.Controls.Add(this.lblMessage);
			this.pnlAttachment.Location = new System.Drawing.Point(16, 168);
			this.pnlAttachment.Name = "pnlAttachment";
			this.pnlAttachment.Size = new System.Drawing.Size(600, 48);
			this.pnlAttachment.TabIndex = 8;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 99);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "To:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// pnlHdr
			// 
			this.pnlHdr.BackColor = System.Drawing.Color.White;
			this.pnlHdr.Detail = "Use the message text box to describe your support issue.";
			this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHdr.Location = new System.Drawing.Point(0, 0);
			this.pnlHdr.Name = "pnlHdr";
			this.pnlHdr.Size = new System.Drawing.Size(634, 64);
			this.pnlHdr.Text = "Use this dialog to email the service log file to EvriVio support";
			// 
			// statusCtrl
			// 
			this.statusCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)
						(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
								| System.Windows.Forms.AnchorStyles.Right)));
			this.statusCtrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.statusCtrl.Location = new System.Drawing.Point(16, 232);
			this.statusCtrl.MessageColumnCaption = "Status";
			this.statusCtrl.Name = "statusCtrl";
			this.statusCtrl.SeparatorColor = System.Drawing.Color.Silver;
			this.statusCtrl.ShowCustomizeSection = false;
			this.statusCtrl.ShowTime = false;
			this.statusCtrl.Size = new System.Drawing.Size(600, 176);
			this.statusCtrl.TabIndex = 9;
			// 
			// lineControl1
			// 
			this.lineControl1.Anchor = ((System.Windows.Forms.AnchorStyles)
				((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lineControl1.Location = new System.Drawing.Point(8, 415);
			this.lineControl1.Name = "lineControl1";
			this.lineControl1.Size = new System.Drawing.Size(616, 2);
			this.lineControl1.TabIndex = 9;
			// 
			// txtAddrs
			// 
			this.txtAddrs.Location = new System.Drawing.Point(80, 96);
			this.txtAddrs.Name = "txtAddrs";
			this.txtAddrs.Size = new System.Drawing.Size(536, 20);
			this.txtAddrs.TabIndex = 4;
			this.txtAddrs.Text = "info@vendor-support.example";
			// 
			// EmailLogForm
			// 
			this.AcceptButton = this.btnSend;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(634, 454);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pnlAttachment);
			this.Controls.Add(this.txtSubject);
			this.Controls.Add(this.lblSubject);
			this.Controls.Add(this.pnlHdr);
			this.Controls.Add(this.statusCtrl);
			this.Controls.Add(this.btnConfigSMTP);
			this.Controls.Add(this.lineControl1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSend);
			this.Controls.Add(this.lbl);
			this.Controls.Add(this.txtAddrs);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EmailLogForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Email Service Log File";
			this.Shown += new System.EventHandler(this.EmailLogForm_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.pnlAttachment.ResumeLayout(false);
			this.pnlAttachment.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
