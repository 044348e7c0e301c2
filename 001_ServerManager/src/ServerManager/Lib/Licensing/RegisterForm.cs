/*
 * Dialog that collects an email address and a serial number and registers them through
 * dats.IpcClient. The constructor fills in the email from any previous license. Submit stores the
 * returned License in the public field and closes the dialog with OK. The proxy button opens
 * WebProxyForm so proxy settings can be edited before submitting.
 */
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Web;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Licensing
{
	/// <summary>
	/// RegisterForm is the form used to register license keys.
	/// </summary>
	public class RegisterForm : System.Windows.Forms.Form
	{
		private Dats dats;
		private License previousLicense;
		/// <summary>
		/// This is set only after a successful registration; callers read it once the dialog
		/// returns OK.
		/// </summary>
		public License License;
		#region Windows Forms Designer generated code

		private ServerManager.Lib.Forms.CBTextBox txtKey;
		private System.Windows.Forms.Button btnSet;
		private System.Windows.Forms.Button btnCancel;
		private ServerManager.Lib.Forms.LineControl lineControl1;
		private System.Windows.Forms.Label lblLicense;
		private System.Windows.Forms.Label lblEmail;
		private ServerManager.Lib.Forms.CBTextBox txtEmail;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox pic;
		private ServerManager.Lib.Forms.CBWebBrowserCtrl htmlViewer;
		private System.Windows.Forms.Button btnWebProxy;

		public RegisterForm(Dats dats, License previousLicense)
		{
			this.dats=dats;
			this.previousLicense=previousLicense;
			InitializeComponent();

			htmlViewer.SetDocumentText(Resources.embedded_registration_help);

			if(previousLicense!=null)
			{
				txtEmail.Text=previousLicense.Email;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegisterForm));
            this.btnSet = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblLicense = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.btnWebProxy = new System.Windows.Forms.Button();
            this.pic = new System.Windows.Forms.PictureBox();
            this.txtEmail = new ServerManager.Lib.Forms.CBTextBox();
            this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
            this.txtKey = new ServerManager.Lib.Forms.CBTextBox();
            this.htmlViewer = new ServerManager.Lib.Forms.CBWebBrowserCtrl();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSet
            // 
            this.btnSet.Location = new System.Drawing.Point(416, 344);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(72, 24);
            this.btnSet.TabIndex = 4;
            this.btnSet.Text = "&Submit";
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(496, 344);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 24);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // lblLicense
            // 
            this.lblLicense.AutoSize = true;
            this.lblLicense.Location = new System.Drawing.Point(208, 299);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new System.Drawing.Size(76, 13);
            this.lblLicense.TabIndex = 1;
            this.lblLicense.Text = "Serial Number:";
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(249, 275);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(35, 13);
            this.lblEmail.TabIndex = 10;
            this.lblEmail.Text = "&Email:";
            // 
            // btnWebProxy
            // 
            this.btnWebProxy.Image = global::ServerManager.Lib.Properties.Resources.web_proxy;
            this.btnWebProxy.Location = new System.Drawing.Point(256, 344);
            this.btnWebProxy.Name = "btnWebProxy";
            this.btnWebProxy.Size = new System.Drawing.Size(152, 24);
            this.btnWebProxy.TabIndex = 3;
            this.btnWebProxy.Text = "Configure &Web Proxy...";
            this.btnWebProxy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnWebProxy.UseVisualStyleBackColor = true;
            this.btnWebProxy.Click += new System.EventHandler(this.btnWebProxy_Click);
            // 
            // pic
            // 
            this.pic.Image = global::ServerManager.Lib.Properties.Resources.wizard;
            this.pic.Location = new System.Drawing.Point(8, 8);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(164, 312);
            this.pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic.TabIndex = 39;
            this.pic.TabStop = false;
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(288, 272);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(280, 20);
            this.txtEmail.TabIndex = 0;
            // 
            // lineControl1
            // 
            this.lineControl1.Location = new System.Drawing.Point(8, 336);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new System.Drawing.Size(560, 2);
            this.lineControl1.TabIndex = 10;
            // 
            // txtKey
            // 
            this.txtKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtKey.Location = new System.Drawing.Point(288, 296);
            this.txtKey.MaxLength = 32;
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new System.Drawing.Size(278, 20);
            this.txtKey.TabIndex = 2;
            // 
            // htmlViewer
            // 
            this.htmlViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.htmlViewer.Location = new System.Drawing.Point(176, 8);
            this.htmlViewer.MinimumSize = new System.Drawing.Size(20, 20);
            this.htmlViewer.Name = "htmlViewer";
            this.htmlViewer.ScrollBarsEnabled = false;
            this.htmlViewer.Size = new System.Drawing.Size(397, 248);
            this.htmlViewer.TabIndex = 6;
            this.htmlViewer.TabStop = false;
            // 
            // RegisterForm
            // 
            this.AcceptButton = this.btnSet;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(578, 375);
            this.Controls.Add(this.htmlViewer);
            this.Controls.Add(this.pic);
            this.Controls.Add(this.btnWebProxy);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.lineControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.txtKey);
            this.Controls.Add(this.lblLicense);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegisterForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Register License";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void btnWebProxy_Click(object sender, System.EventArgs e)
		{
			try
			{
				WebProxyForm f=new WebProxyForm(dats);
				f.ShowDialog(this);
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnSet_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Cursor=Cursors.WaitCursor;
				// Refresh repaints now so the wait cursor shows before the blocking registration
				// call.
				this.Refresh();

				// Dashes are stripped, so ABCD-EFGH becomes ABCDEFGH; the box already upper-cases
				// input and caps it at 32 characters, dashes included.
				string key=txtKey.Text.Trim().Replace("-","");
				this.License=dats.IpcClient.RegisterLicense(key, txtEmail.Text.Trim());

				CBMessageBox.ShowInformation("Successfully registered.\r\n\r\nThank you for your purchase.");

				// Setting DialogResult closes the modal form; on any exception the form stays open
				// so the user can correct the input.
				this.DialogResult=DialogResult.OK;
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			// This runs after success and failure alike, so the cursor is always restored.
			this.Cursor=Cursors.Default;
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(82);
		}
	}
}
