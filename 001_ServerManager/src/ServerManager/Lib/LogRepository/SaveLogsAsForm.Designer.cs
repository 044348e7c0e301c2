using System;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.LogRepository
{
	public partial class SaveLogsAsForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ComboBox cbxType;
		private System.Windows.Forms.Label lblPath;
		private CBTextBox txtPath;
		private FormHeaderCtrl pnlHdr;
		private Button btnCancel;
		private LineControl lineControl1;
		private Button btnSave;
		private Button btnDefault;
		private StatusCtrl statusCtrl;
		private Button btnPath;
		private Label lblWmiNote;
		private Button btnExplore;
		private Button btnVarPath;
		private CheckBox chkSign;
		private CheckBox chkEncrypt;
		private Panel pnlEncrypt;
		private CBTextBox txtEncryptKey;
		private Label lblPassword;
		private Panel pnlSign;
		private CBTextBox txtSignCertificatePassword;
		private Label lblSignCertificatePassword;
		private Button btnBrowseCert;
		private CBTextBox txtSignCertificate;
		private Label lblCert;
		private CheckBox chkCompress;
		private Panel pnlHtmlTemplate;
		private Panel pnlOverrideHtmlTemplate;
		private CBTextBox txtHtmlTemplate;
		private Label lblHtmlTemplate;
		private Button btnBrowseHtmlTemplate;
		private CheckBox chkOverrideDefaultHtmlTemplate;
		private Panel pnlEncoding;
		private RadioButton rdoUtf8;
		private RadioButton rdoAscii;
		private ListView lvwLogs;
		private ColumnHeader clm;
		private Label lblSelectedLogs;

		/// <summary>
		/// Initializes the form's components.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveLogsAsForm));
			this.lblType = new System.Windows.Forms.Label();
			this.cbxType = new System.Windows.Forms.ComboBox();
			this.lblPath = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnDefault = new System.Windows.Forms.Button();
			this.btnPath = new System.Windows.Forms.Button();
			this.lblWmiNote = new System.Windows.Forms.Label();
			this.btnExplore = new System.Windows.Forms.Button();
			this.btnVarPath = new System.Windows.Forms.Button();
			this.chkSign = new System.Windows.Forms.CheckBox();
			this.chkEncrypt = new System.Windows.Forms.CheckBox();
			this.pnlEncrypt = new System.Windows.Forms.Panel();
			this.txtEncryptKey = new ServerManager.Lib.Forms.CBTextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.pnlSign = new System.Windows.Forms.Panel();
			this.txtSignCertificatePassword = new ServerManager.Lib.Forms.CBTextBox();
			this.lblSignCertificatePassword = new System.Windows.Forms.Label();
			this.btnBrowseCert = new System.Windows.Forms.Button();
			this.txtSignCertificate = new ServerManager.Lib.Forms.CBTextBox();
			this.lblCert = new System.Windows.Forms.Label();
			this.chkCompress = new System.Windows.Forms.CheckBox();
			this.pnlHtmlTemplate = new System.Windows.Forms.Panel();
			this.pnlOverrideHtmlTemplate = new System.Windows.Forms.Panel();
			this.txtHtmlTemplate = new ServerManager.Lib.Forms.CBTextBox();
			this.lblHtmlTemplate = new System.Windows.Forms.Label();
			this.btnBrowseHtmlTemplate = new System.Windows.Forms.Button();
			this.chkOverrideDefaultHtmlTemplate = new System.Windows.Forms.CheckBox();
			this.statusCtrl = new ServerManager.Lib.Logging.StatusCtrl();
			this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
			this.txtPath = new ServerManager.Lib.Forms.CBTextBox();
			this.pnlHdr = new ServerManager.Lib.Forms.FormHeaderCtrl();
			this.pnlEncoding = new System.Windows.Forms.Panel();
			this.rdoUtf8 = new System.Windows.Forms.RadioButton();
			this.rdoAscii = new System.Windows.Forms.RadioButton();
			this.lvwLogs = new System.Windows.Forms.ListView();
			this.clm = new System.Windows.Forms.ColumnHeader();
			this.lblSelectedLogs = new System.Windows.Forms.Label();
			this.pnlEncrypt.SuspendLayout();
			this.pnlSign.SuspendLayout();
			this.pnlHtmlTemplate.SuspendLayout();
			this.pnlOverrideHtmlTemplate.SuspendLayout();
			this.pnlEncoding.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(16, 232);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(56, 16);
			this.lblType.TabIndex = 4;
			this.lblType.Text = "&File type:";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cbxType
			// 
			this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxType.FormattingEnabled = true;
			this.cbxType.Location = new System.Drawing.Point(80, 229);
			this.cbxType.Name = "cbxType";
			this.cbxType.Size = new System.Drawing.Size(64, 21);
			this.cbxType.TabIndex = 5;
			this.cbxType.SelectedIndexChanged += new System.EventHandler(this.cbxType_SelectedIndexChanged);
			// 
			// lblPath
			// 
			this.lblPath.AutoSize = true;
			this.lblPath.Location = new System.Drawing.Point(16, 181);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(250, 13);
			this.lblPath.TabIndex = 0;
			this.lblPath.Text = "&Target path and filename (do not include extention):";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(552, 584);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 17;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSave.Image = global::ServerManager.Lib.Properties.Resources.save;
			this.btnSave.Location = new System.Drawing.Point(472, 584);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(72, 24);
			this.btnSave.TabIndex = 16;
			this.btnSave.Text = "&Save";
			this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnDefault
			// 
			this.btnDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDefault.Location = new System.Drawing.Point(8, 584);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.Size = new System.Drawing.Size(72, 24);
			this.btnDefault.TabIndex = 18;
			this.btnDefault.Text = "&Default";
			this.btnDefault.UseVisualStyleBackColor = true;
			this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
			// 
			// btnPath
			// 
			this.btnPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPath.Image = global::ServerManager.Lib.Properties.Resources.browse_folder;
			this.btnPath.Location = new System.Drawing.Point(592, 195);
			this.btnPath.Name = "btnPath";
			this.btnPath.Size = new System.Drawing.Size(24, 24);
			this.btnPath.TabIndex = 3;
			this.btnPath.Click += new System.EventHandler(this.btnPath_Click);
			// 
			// lblWmiNote
			// 
			this.lblWmiNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblWmiNote.AutoSize = true;
			this.lblWmiNote.Location = new System.Drawing.Point(16, 552);
			this.lblWmiNote.Name = "lblWmiNote";
			this.lblWmiNote.Size = new System.Drawing.Size(336, 13);
			this.lblWmiNote.TabIndex = 14;
			this.lblWmiNote.Text = "NOTE:  This function requires a direct connection to the log repository";
			// 
			// btnExplore
			// 
			this.btnExplore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExplore.Location = new System.Drawing.Point(328, 584);
			this.btnExplore.Name = "btnExplore";
			this.btnExplore.Size = new System.Drawing.Size(136, 24);
			this.btnExplore.TabIndex = 15;
			this.btnExplore.Text = "&Browse Target Directory";
			this.btnExplore.UseVisualStyleBackColor = true;
			this.btnExplore.Click += new System.EventHandler(this.btnExplore_Click);
			// 
			// btnVarPath
			// 
			this.btnVarPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnVarPath.Location = new System.Drawing.Point(520, 195);
			this.btnVarPath.Name = "btnVarPath";
			this.btnVarPath.Size = new System.Drawing.Size(72, 24);
			this.btnVarPath.TabIndex = 2;
			this.btnVarPath.Text = "<Var>";
			this.btnVarPath.UseVisualStyleBackColor = true;
			this.btnVarPath.Click += new System.EventHandler(this.btnVarPath_Click);
			// 
			// chkSign
			// 
			this.chkSign.AutoSize = true;
			this.chkSign.Location = new System.Drawing.Point(80, 389);
			this.chkSign.Name = "chkSign";
			this.chkSign.Size = new System.Drawing.Size(84, 17);
			this.chkSign.TabIndex = 11;
			this.chkSign.Text = "Digitally &sign";
			this.chkSign.UseVisualStyleBackColor = true;
			this.chkSign.CheckedChanged += new System.EventHandler(this.chkSign_CheckedChanged);
			// 
			// chkEncrypt
			// 
			this.chkEncrypt.AutoSize = true;
			this.chkEncrypt.Location = new System.Drawing.Point(80, 341);
			this.chkEncrypt.Name = "chkEncrypt";
			this.chkEncrypt.Size = new System.Drawing.Size(167, 17);
			this.chkEncrypt.TabIndex = 9;
			this.chkEncrypt.Text = "&Encrypt and password protect";
			this.chkEncrypt.UseVisualStyleBackColor = true;
			this.chkEncrypt.CheckedChanged += new System.EventHandler(this.chkEncrypt_CheckedChanged);
			// 
			// pnlEncrypt
			// 
			this.pnlEncrypt.Controls.Add(this.txtEncryptKey);
			this.pnlEncrypt.Controls.Add(this.lblPassword);
			this.pnlEncrypt.Enabled = false;
			this.pnlEncrypt.Location = new System.Drawing.Point(96, 357);
			this.pnlEncrypt.Name = "pnlEncrypt";
			this.pnlEncrypt.Size = new System.Drawing.Size(224, 24);
			this.pnlEncrypt.TabIndex = 10;
			// 
			// txtEncryptKey
			// 
			this.txtEncryptKey.Location = new System.Drawing.Point(72, 2);
			this.txtEncryptKey.Name = "txtEncryptKey";
			this.txtEncryptKey.PasswordChar = '*';
			this.txtEncryptKey.Size = new System.Drawing.Size(144, 20);
			this.txtEncryptKey.TabIndex = 1;
			// 
			// lblPassword
			// 
			this.lblPassword.AutoEllipsis = true;
			this.lblPassword.AutoSize = true;
			this.lblPassword.BackColor = System.Drawing.Color.Transparent;
			this.lblPassword.Location = new System.Drawing.Point(9, 5);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(56, 13);
			this.lblPassword.TabIndex = 0;
			this.lblPassword.Text = "&Password:";
			// 
			// pnlSign
			// 
			this.pnlSign.Controls.Add(this.txtSignCertificatePassword);
			this.pnlSign.Controls.Add(this.lblSignCertificatePassword);
			this.pnlSign.Controls.Add(this.btnBrowseCert);
			this.pnlSign.Controls.Add(this.txtSignCertificate);
			this.pnlSign.Controls.Add(this.lblCert);
			this.pnlSign.Enabled = false;
			this.pnlSign.Location = new System.Drawing.Point(96, 405);
			this.pnlSign.Name = "pnlSign";
			this.pnlSign.Size = new System.Drawing.Size(520, 48);
			this.pnlSign.TabIndex = 12;
			// 
			// txtSignCertificatePassword
			// 
			this.txtSignCertificatePassword.Location = new System.Drawing.Point(71, 26);
			this.txtSignCertificatePassword.Name = "txtSignCertificatePassword";
			this.txtSignCertificatePassword.PasswordChar = '*';
			this.txtSignCertificatePassword.Size = new System.Drawing.Size(144, 20);
			this.txtSignCertificatePassword.TabIndex = 4;
			// 
			// lblSignCertificatePassword
			// 
			this.lblSignCertificatePassword.AutoEllipsis = true;
			this.lblSignCertificatePassword.AutoSize = true;
			this.lblSignCertificatePassword.BackColor = System.Drawing.Color.Transparent;
			this.lblSignCertificatePassword.Location = new System.Drawing.Point(8, 29);
			this.lblSignCertificatePassword.Name = "lblSignCertificatePassword";
			this.lblSignCertificatePassword.Size = new System.Drawing.Size(56, 13);
			this.lblSignCertificatePassword.TabIndex = 3;
			this.lblSignCertificatePassword.Text = "&Password:";
			// 
			// btnBrowseCert
			// 
			this.btnBrowseCert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowseCert.Image = global::ServerManager.Lib.Properties.Resources.browse_folder;
			this.btnBrowseCert.Location = new System.Drawing.Point(496, 0);
			this.btnBrowseCert.Name = "btnBrowseCert";
			this.btnBrowseCert.Size = new System.Drawing.Size(24, 24);
			this.btnBrowseCert.TabIndex = 2;
			this.btnBrowseCert.Click += new System.EventHandler(this.btnBrowseCert_Click);
			// 
			// txtSignCertificate
			// 
			this.txtSignCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSignCertificate.Location = new System.Drawing.Point(72, 2);
			this.txtSignCertificate.Name = "txtSignCertificate";
			this.txtSignCertificate.Size = new System.Drawing.Size(416, 20);
			this.txtSignCertificate.TabIndex = 1;
			// 
			// lblCert
			// 
			this.lblCert.AutoEllipsis = true;
			this.lblCert.AutoSize = true;
			this.lblCert.BackColor = System.Drawing.Color.Transparent;
			this.lblCert.Location = new System.Drawing.Point(8, 5);
			this.lblCert.Name = "lblCert";
			this.lblCert.Size = new System.Drawing.Size(57, 13);
			this.lblCert.TabIndex = 0;
			this.lblCert.Text = "&Certificate:";
			// 
			// chkCompress
			// 
			this.chkCompress.AutoSize = true;
			this.chkCompress.Location = new System.Drawing.Point(80, 317);
			this.chkCompress.Name = "chkCompress";
			this.chkCompress.Size = new System.Drawing.Size(136, 17);
			this.chkCompress.TabIndex = 8;
			this.chkCompress.Text = "Compress to &ZIP format";
			this.chkCompress.UseVisualStyleBackColor = true;
			// 
			// pnlHtmlTemplate
			// 
			this.pnlHtmlTemplate.Controls.Add(this.pnlOverrideHtmlTemplate);
			this.pnlHtmlTemplate.Controls.Add(this.chkOverrideDefaultHtmlTemplate);
			this.pnlHtmlTemplate.Enabled = false;
			this.pnlHtmlTemplate.Location = new System.Drawing.Point(16, 261);
			this.pnlHtmlTemplate.Name = "pnlHtmlTemplate";
			this.pnlHtmlTemplate.Size = new System.Drawing.Size(600, 48);
			this.pnlHtmlTemplate.TabIndex = 7;
			// 
			// pnlOverrideHtmlTemplate
			// 
			this.pnlOverrideHtmlTemplate.Controls.Add(this.txtHtmlTemplate);
			this.pnlOverrideHtmlTemplate.Controls.Add(this.lblHtmlTemplate);
			this.pnlOverrideHtmlTemplate.Controls.Add(this.btnBrowseHtmlTemplate);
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
			// btnBrowseHtmlTemplate
			// 
			this.btnBrowseHtmlTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowseHtmlTemplate.Image = global::ServerManager.Lib.Properties.Resources.browse_folder;
			this.btnBrowseHtmlTemplate.Location = new System.Drawing.Point(576, 0);
			this.btnBrowseHtmlTemplate.Name = "btnBrowseHtmlTemplate";
			this.btnBrowseHtmlTemplate.Size = new System.Drawing.Size(24, 24);
			this.btnBrowseHtmlTemplate.TabIndex = 2;
			this.btnBrowseHtmlTemplate.UseVisualStyleBackColor = true;
			this.btnBrowseHtmlTemplate.Click += new System.EventHandler(this.btnBrowseHtmlTemplate_Click);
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
			this.chkOverrideDefaultHtmlTemplate.CheckedChanged += new System.EventHandler(this.chkOverrideHtmlTemplate_CheckedChanged);
			// 
			// statusCtrl
			// 
			this.statusCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.statusCtrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.statusCtrl.Location = new System.Drawing.Point(16, 464);
			this.statusCtrl.MessageColumnCaption = "Status";
			this.statusCtrl.Name = "statusCtrl";
			this.statusCtrl.SeparatorColor = System.Drawing.Color.Silver;
			this.statusCtrl.ShowCustomizeSection = false;
			this.statusCtrl.ShowTime = false;
			this.statusCtrl.Size = new System.Drawing.Size(600, 80);
			this.statusCtrl.TabIndex = 13;
			// 
			// lineControl1
			// 
			this.lineControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lineControl1.Location = new System.Drawing.Point(8, 576);
			this.lineControl1.Name = "lineControl1";
			this.lineControl1.Size = new System.Drawing.Size(616, 2);
			this.lineControl1.TabIndex = 9;
			// 
			// txtPath
			// 
			this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtPath.Location = new System.Drawing.Point(16, 197);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(496, 20);
			this.txtPath.TabIndex = 1;
			// 
			// pnlHdr
			// 
			this.pnlHdr.BackColor = System.Drawing.Color.White;
			this.pnlHdr.Detail = "Choose the target path, filename, file type and output options";
			this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHdr.Location = new System.Drawing.Point(0, 0);
			this.pnlHdr.Name = "pnlHdr";
			this.pnlHdr.Size = new System.Drawing.Size(632, 64);
			this.pnlHdr.Text = "Use this dialog to export consolidated log entries to a flat file";
			// 
			// pnlEncoding
			// 
			this.pnlEncoding.Controls.Add(this.rdoUtf8);
			this.pnlEncoding.Controls.Add(this.rdoAscii);
			this.pnlEncoding.Enabled = false;
			this.pnlEncoding.Location = new System.Drawing.Point(160, 232);
			this.pnlEncoding.Name = "pnlEncoding";
			this.pnlEncoding.Size = new System.Drawing.Size(112, 17);
			this.pnlEncoding.TabIndex = 7;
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
			// lvwLogs
			// 
			this.lvwLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lvwLogs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clm});
			this.lvwLogs.FullRowSelect = true;
			this.lvwLogs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvwLogs.Location = new System.Drawing.Point(72, 80);
			this.lvwLogs.Name = "lvwLogs";
			this.lvwLogs.Size = new System.Drawing.Size(536, 88);
			this.lvwLogs.TabIndex = 20;
			this.lvwLogs.UseCompatibleStateImageBehavior = false;
			this.lvwLogs.View = System.Windows.Forms.View.SmallIcon;
			// 
			// clm
			// 
			this.clm.Text = "Selected Logs";
			this.clm.Width = 300;
			// 
			// lblSelectedLogs
			// 
			this.lblSelectedLogs.Location = new System.Drawing.Point(8, 80);
			this.lblSelectedLogs.Name = "lblSelectedLogs";
			this.lblSelectedLogs.Size = new System.Drawing.Size(56, 32);
			this.lblSelectedLogs.TabIndex = 19;
			this.lblSelectedLogs.Text = "Selected Logs:";
			this.lblSelectedLogs.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// SaveLogsAsForm
			// 
			this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(632, 613);
			this.Controls.Add(this.lvwLogs);
			this.Controls.Add(this.lblSelectedLogs);
			this.Controls.Add(this.pnlEncoding);
			this.Controls.Add(this.pnlHtmlTemplate);
			this.Controls.Add(this.chkSign);
			this.Controls.Add(this.chkEncrypt);
			this.Controls.Add(this.pnlEncrypt);
			this.Controls.Add(this.pnlSign);
			this.Controls.Add(this.chkCompress);
			this.Controls.Add(this.btnVarPath);
			this.Controls.Add(this.btnExplore);
			this.Controls.Add(this.lblWmiNote);
			this.Controls.Add(this.btnPath);
			this.Controls.Add(this.statusCtrl);
			this.Controls.Add(this.btnDefault);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.lineControl1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.cbxType);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.pnlHdr);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(500, 440);
			this.Name = "SaveLogsAsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Save Logs As";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SaveLogsAsForm_HelpRequested);
			this.pnlEncrypt.ResumeLayout(false);
			this.pnlEncrypt.PerformLayout();
			this.pnlSign.ResumeLayout(false);
			this.pnlSign.PerformLayout();
			this.pnlHtmlTemplate.ResumeLayout(false);
			this.pnlHtmlTemplate.PerformLayout();
			this.pnlOverrideHtmlTemplate.ResumeLayout(false);
			this.pnlOverrideHtmlTemplate.PerformLayout();
			this.pnlEncoding.ResumeLayout(false);
			this.pnlEncoding.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
