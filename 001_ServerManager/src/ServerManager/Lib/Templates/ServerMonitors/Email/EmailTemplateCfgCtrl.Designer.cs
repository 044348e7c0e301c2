namespace ServerManager.Lib.Templates.ServerMonitors.Email
{
    partial class EmailTemplateCfgCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbxSecurityType = new System.Windows.Forms.ComboBox();
            this.lblSecurityType = new System.Windows.Forms.Label();
            this.txtTestEmail = new ServerManager.Lib.Forms.CBTextBox();
            this.txtFromEmail = new ServerManager.Lib.Forms.CBTextBox();
            this.txtFromName = new ServerManager.Lib.Forms.CBTextBox();
            this.lblFromEmail = new System.Windows.Forms.Label();
            this.lblFromName = new System.Windows.Forms.Label();
            this.lblHdrFrom = new System.Windows.Forms.Label();
            this.lblHdrLogon = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new ServerManager.Lib.Forms.CBTextBox();
            this.lblUsername = new System.Windows.Forms.Label();
            this.txtUserName = new ServerManager.Lib.Forms.CBTextBox();
            this.lblHdrTest = new System.Windows.Forms.Label();
            this.lblTestEmail = new System.Windows.Forms.Label();
            this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtPort = new ServerManager.Lib.Forms.CBTextBox();
            this.lblRecvType = new System.Windows.Forms.Label();
            this.cbxRecvType = new System.Windows.Forms.ComboBox();
            this.lblRecvHdr1 = new System.Windows.Forms.Label();
            this.chkRecvUseSsl = new System.Windows.Forms.CheckBox();
            this.lblRecvPort = new System.Windows.Forms.Label();
            this.txtRecvPort = new ServerManager.Lib.Forms.CBTextBox();
            this.lblRecvHdr2 = new System.Windows.Forms.Label();
            this.lblRecvPswd = new System.Windows.Forms.Label();
            this.txtRecvPswd = new ServerManager.Lib.Forms.CBTextBox();
            this.lblRecvUser = new System.Windows.Forms.Label();
            this.txtRecvUser = new ServerManager.Lib.Forms.CBTextBox();
            this.grpOutgoing = new System.Windows.Forms.GroupBox();
            this.grpIncoming = new System.Windows.Forms.GroupBox();
            this.lblRecvServer = new System.Windows.Forms.Label();
            this.txtRecvServer = new ServerManager.Lib.Forms.CBTextBox();
            this.lblCommandTO2 = new System.Windows.Forms.Label();
            this.txtTimeout = new ServerManager.Lib.Forms.CBTextBox();
            this.lblCommandTO = new System.Windows.Forms.Label();
            this.grpOutgoing.SuspendLayout();
            this.grpIncoming.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxSecurityType
            // 
            this.cbxSecurityType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSecurityType.FormattingEnabled = true;
            this.cbxSecurityType.Items.AddRange(new object[] {
            "None",
            "SSL/TLS",
            "STARTTLS"});
            this.cbxSecurityType.Location = new System.Drawing.Point(88, 48);
            this.cbxSecurityType.Name = "cbxSecurityType";
            this.cbxSecurityType.Size = new System.Drawing.Size(144, 21);
            this.cbxSecurityType.TabIndex = 2;
            this.cbxSecurityType.SelectedIndexChanged += new System.EventHandler(this.cbxSecurityType_SelectedIndexChanged);
            // 
            // lblSecurityType
            // 
            this.lblSecurityType.AutoSize = true;
            this.lblSecurityType.Location = new System.Drawing.Point(36, 51);
            this.lblSecurityType.Name = "lblSecurityType";
            this.lblSecurityType.Size = new System.Drawing.Size(48, 13);
            this.lblSecurityType.TabIndex = 1;
            this.lblSecurityType.Text = "Security:";
            // 
            // txtTestEmail
            // 
            this.txtTestEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTestEmail.Location = new System.Drawing.Point(160, 400);
            this.txtTestEmail.Name = "txtTestEmail";
            this.txtTestEmail.Size = new System.Drawing.Size(456, 20);
            this.txtTestEmail.TabIndex = 5;
            this.txtTestEmail.TextChanged += new System.EventHandler(this.txtTestEmail_TextChanged);
            // 
            // txtFromEmail
            // 
            this.txtFromEmail.Location = new System.Drawing.Point(88, 248);
            this.txtFromEmail.Name = "txtFromEmail";
            this.txtFromEmail.Size = new System.Drawing.Size(208, 20);
            this.txtFromEmail.TabIndex = 0;
            this.txtFromEmail.TextChanged += new System.EventHandler(this.txtFromEmail_TextChanged);
            // 
            // txtFromName
            // 
            this.txtFromName.Location = new System.Drawing.Point(88, 224);
            this.txtFromName.Name = "txtFromName";
            this.txtFromName.Size = new System.Drawing.Size(208, 20);
            this.txtFromName.TabIndex = 13;
            this.txtFromName.TextChanged += new System.EventHandler(this.txtFromName_TextChanged);
            // 
            // lblFromEmail
            // 
            this.lblFromEmail.AutoSize = true;
            this.lblFromEmail.Location = new System.Drawing.Point(49, 251);
            this.lblFromEmail.Name = "lblFromEmail";
            this.lblFromEmail.Size = new System.Drawing.Size(35, 13);
            this.lblFromEmail.TabIndex = 14;
            this.lblFromEmail.Text = "Email:";
            // 
            // lblFromName
            // 
            this.lblFromName.AutoSize = true;
            this.lblFromName.Location = new System.Drawing.Point(46, 227);
            this.lblFromName.Name = "lblFromName";
            this.lblFromName.Size = new System.Drawing.Size(38, 13);
            this.lblFromName.TabIndex = 11;
            this.lblFromName.Text = "Name:";
            // 
            // lblHdrFrom
            // 
            this.lblHdrFrom.AutoSize = true;
            this.lblHdrFrom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHdrFrom.Location = new System.Drawing.Point(16, 200);
            this.lblHdrFrom.Name = "lblHdrFrom";
            this.lblHdrFrom.Size = new System.Drawing.Size(103, 14);
            this.lblHdrFrom.TabIndex = 10;
            this.lblHdrFrom.Text = "From Information";
            // 
            // lblHdrLogon
            // 
            this.lblHdrLogon.AutoSize = true;
            this.lblHdrLogon.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHdrLogon.Location = new System.Drawing.Point(16, 104);
            this.lblHdrLogon.Name = "lblHdrLogon";
            this.lblHdrLogon.Size = new System.Drawing.Size(105, 14);
            this.lblHdrLogon.TabIndex = 5;
            this.lblHdrLogon.Text = "Login Information";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(28, 163);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 8;
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(88, 160);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(208, 20);
            this.txtPassword.TabIndex = 9;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(26, 139);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(58, 13);
            this.lblUsername.TabIndex = 6;
            this.lblUsername.Text = "Username:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(88, 136);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(208, 20);
            this.txtUserName.TabIndex = 7;
            this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            // 
            // lblHdrTest
            // 
            this.lblHdrTest.AutoSize = true;
            this.lblHdrTest.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblHdrTest.Location = new System.Drawing.Point(24, 373);
            this.lblHdrTest.Name = "lblHdrTest";
            this.lblHdrTest.Size = new System.Drawing.Size(50, 14);
            this.lblHdrTest.TabIndex = 3;
            this.lblHdrTest.Text = "Options";
            // 
            // lblTestEmail
            // 
            this.lblTestEmail.AutoSize = true;
            this.lblTestEmail.Location = new System.Drawing.Point(57, 403);
            this.lblTestEmail.Name = "lblTestEmail";
            this.lblTestEmail.Size = new System.Drawing.Size(94, 13);
            this.lblTestEmail.TabIndex = 4;
            this.lblTestEmail.Text = "Send test email to:";
            // 
            // selectHostCtrl
            // 
            this.selectHostCtrl.Location = new System.Drawing.Point(8, 8);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
            this.selectHostCtrl.TabIndex = 0;
            this.selectHostCtrl.Text = "SMTP Server name (e.g. smtp.yourdomain.com):";
            this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
            // 
            // lblInfo1
            // 
            this.lblInfo1.AutoSize = true;
            this.lblInfo1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo1.Location = new System.Drawing.Point(16, 24);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Size = new System.Drawing.Size(137, 14);
            this.lblInfo1.TabIndex = 0;
            this.lblInfo1.Text = "Connection Information";
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(55, 75);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(29, 13);
            this.lblPort.TabIndex = 3;
            this.lblPort.Text = "Port:";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(88, 72);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(40, 20);
            this.txtPort.TabIndex = 4;
            this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
            // 
            // lblRecvType
            // 
            this.lblRecvType.AutoSize = true;
            this.lblRecvType.Location = new System.Drawing.Point(50, 51);
            this.lblRecvType.Name = "lblRecvType";
            this.lblRecvType.Size = new System.Drawing.Size(34, 13);
            this.lblRecvType.TabIndex = 1;
            this.lblRecvType.Text = "Type:";
            // 
            // cbxRecvType
            // 
            this.cbxRecvType.FormattingEnabled = true;
            this.cbxRecvType.Items.AddRange(new object[] {
            "POP3",
            "IMAP"});
            this.cbxRecvType.Location = new System.Drawing.Point(88, 48);
            this.cbxRecvType.Name = "cbxRecvType";
            this.cbxRecvType.Size = new System.Drawing.Size(120, 21);
            this.cbxRecvType.TabIndex = 2;
            this.cbxRecvType.SelectedIndexChanged += new System.EventHandler(this.cbxRecvType_SelectedIndexChanged);
            // 
            // lblRecvHdr1
            // 
            this.lblRecvHdr1.AutoSize = true;
            this.lblRecvHdr1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRecvHdr1.Location = new System.Drawing.Point(16, 24);
            this.lblRecvHdr1.Name = "lblRecvHdr1";
            this.lblRecvHdr1.Size = new System.Drawing.Size(137, 14);
            this.lblRecvHdr1.TabIndex = 0;
            this.lblRecvHdr1.Text = "Connection Information";
            // 
            // chkRecvUseSsl
            // 
            this.chkRecvUseSsl.AutoSize = true;
            this.chkRecvUseSsl.Location = new System.Drawing.Point(88, 96);
            this.chkRecvUseSsl.Name = "chkRecvUseSsl";
            this.chkRecvUseSsl.Size = new System.Drawing.Size(177, 17);
            this.chkRecvUseSsl.TabIndex = 5;
            this.chkRecvUseSsl.Text = "Use Secure Socket Layer (SSL)";
            this.chkRecvUseSsl.UseVisualStyleBackColor = true;
            this.chkRecvUseSsl.CheckStateChanged += new System.EventHandler(this.chkRecvUseSsl_CheckStateChanged);
            // 
            // lblRecvPort
            // 
            this.lblRecvPort.AutoSize = true;
            this.lblRecvPort.Location = new System.Drawing.Point(55, 123);
            this.lblRecvPort.Name = "lblRecvPort";
            this.lblRecvPort.Size = new System.Drawing.Size(29, 13);
            this.lblRecvPort.TabIndex = 6;
            this.lblRecvPort.Text = "Port:";
            // 
            // txtRecvPort
            // 
            this.txtRecvPort.Location = new System.Drawing.Point(88, 120);
            this.txtRecvPort.Name = "txtRecvPort";
            this.txtRecvPort.Size = new System.Drawing.Size(40, 20);
            this.txtRecvPort.TabIndex = 7;
            this.txtRecvPort.TextChanged += new System.EventHandler(this.txtRecvPort_TextChanged);
            // 
            // lblRecvHdr2
            // 
            this.lblRecvHdr2.AutoSize = true;
            this.lblRecvHdr2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRecvHdr2.Location = new System.Drawing.Point(16, 152);
            this.lblRecvHdr2.Name = "lblRecvHdr2";
            this.lblRecvHdr2.Size = new System.Drawing.Size(105, 14);
            this.lblRecvHdr2.TabIndex = 8;
            this.lblRecvHdr2.Text = "Login Information";
            // 
            // lblRecvPswd
            // 
            this.lblRecvPswd.AutoSize = true;
            this.lblRecvPswd.Location = new System.Drawing.Point(28, 203);
            this.lblRecvPswd.Name = "lblRecvPswd";
            this.lblRecvPswd.Size = new System.Drawing.Size(56, 13);
            this.lblRecvPswd.TabIndex = 11;
            this.lblRecvPswd.Text = "Password:";
            // 
            // txtRecvPswd
            // 
            this.txtRecvPswd.Location = new System.Drawing.Point(88, 200);
            this.txtRecvPswd.Name = "txtRecvPswd";
            this.txtRecvPswd.PasswordChar = '*';
            this.txtRecvPswd.Size = new System.Drawing.Size(208, 20);
            this.txtRecvPswd.TabIndex = 12;
            this.txtRecvPswd.TextChanged += new System.EventHandler(this.txtRecvPswd_TextChanged);
            // 
            // lblRecvUser
            // 
            this.lblRecvUser.AutoSize = true;
            this.lblRecvUser.Location = new System.Drawing.Point(26, 179);
            this.lblRecvUser.Name = "lblRecvUser";
            this.lblRecvUser.Size = new System.Drawing.Size(58, 13);
            this.lblRecvUser.TabIndex = 9;
            this.lblRecvUser.Text = "Username:";
            // 
            // txtRecvUser
            // 
            this.txtRecvUser.Location = new System.Drawing.Point(88, 176);
            this.txtRecvUser.Name = "txtRecvUser";
            this.txtRecvUser.Size = new System.Drawing.Size(208, 20);
            this.txtRecvUser.TabIndex = 10;
            this.txtRecvUser.TextChanged += new System.EventHandler(this.txtRecvUser_TextChanged);
            // 
            // grpOutgoing
            // 
            this.grpOutgoing.Controls.Add(this.lblInfo1);
            this.grpOutgoing.Controls.Add(this.lblPort);
            this.grpOutgoing.Controls.Add(this.txtPort);
            this.grpOutgoing.Controls.Add(this.cbxSecurityType);
            this.grpOutgoing.Controls.Add(this.lblSecurityType);
            this.grpOutgoing.Controls.Add(this.txtFromEmail);
            this.grpOutgoing.Controls.Add(this.txtFromName);
            this.grpOutgoing.Controls.Add(this.lblFromEmail);
            this.grpOutgoing.Controls.Add(this.lblFromName);
            this.grpOutgoing.Controls.Add(this.lblHdrFrom);
            this.grpOutgoing.Controls.Add(this.lblHdrLogon);
            this.grpOutgoing.Controls.Add(this.lblPassword);
            this.grpOutgoing.Controls.Add(this.txtPassword);
            this.grpOutgoing.Controls.Add(this.lblUsername);
            this.grpOutgoing.Controls.Add(this.txtUserName);
            this.grpOutgoing.Location = new System.Drawing.Point(8, 64);
            this.grpOutgoing.Name = "grpOutgoing";
            this.grpOutgoing.Size = new System.Drawing.Size(304, 296);
            this.grpOutgoing.TabIndex = 1;
            this.grpOutgoing.TabStop = false;
            this.grpOutgoing.Text = "SMTP Settings";
            // 
            // grpIncoming
            // 
            this.grpIncoming.Controls.Add(this.lblRecvServer);
            this.grpIncoming.Controls.Add(this.txtRecvServer);
            this.grpIncoming.Controls.Add(this.lblRecvHdr1);
            this.grpIncoming.Controls.Add(this.chkRecvUseSsl);
            this.grpIncoming.Controls.Add(this.lblRecvPort);
            this.grpIncoming.Controls.Add(this.txtRecvPort);
            this.grpIncoming.Controls.Add(this.lblRecvHdr2);
            this.grpIncoming.Controls.Add(this.lblRecvPswd);
            this.grpIncoming.Controls.Add(this.txtRecvPswd);
            this.grpIncoming.Controls.Add(this.lblRecvUser);
            this.grpIncoming.Controls.Add(this.txtRecvUser);
            this.grpIncoming.Controls.Add(this.cbxRecvType);
            this.grpIncoming.Controls.Add(this.lblRecvType);
            this.grpIncoming.Location = new System.Drawing.Point(320, 64);
            this.grpIncoming.Name = "grpIncoming";
            this.grpIncoming.Size = new System.Drawing.Size(304, 296);
            this.grpIncoming.TabIndex = 2;
            this.grpIncoming.TabStop = false;
            this.grpIncoming.Text = "POP and IMAP Settings";
            // 
            // lblRecvServer
            // 
            this.lblRecvServer.AutoSize = true;
            this.lblRecvServer.Location = new System.Drawing.Point(43, 75);
            this.lblRecvServer.Name = "lblRecvServer";
            this.lblRecvServer.Size = new System.Drawing.Size(41, 13);
            this.lblRecvServer.TabIndex = 3;
            this.lblRecvServer.Text = "Server:";
            // 
            // txtRecvServer
            // 
            this.txtRecvServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRecvServer.Location = new System.Drawing.Point(88, 72);
            this.txtRecvServer.Name = "txtRecvServer";
            this.txtRecvServer.Size = new System.Drawing.Size(208, 20);
            this.txtRecvServer.TabIndex = 4;
            this.txtRecvServer.TextChanged += new System.EventHandler(this.txtRecvServer_TextChanged);
            // 
            // lblCommandTO2
            // 
            this.lblCommandTO2.AutoSize = true;
            this.lblCommandTO2.Location = new System.Drawing.Point(216, 427);
            this.lblCommandTO2.Name = "lblCommandTO2";
            this.lblCommandTO2.Size = new System.Drawing.Size(47, 13);
            this.lblCommandTO2.TabIndex = 8;
            this.lblCommandTO2.Text = "seconds";
            // 
            // txtTimeout
            // 
            this.txtTimeout.Location = new System.Drawing.Point(160, 424);
            this.txtTimeout.Name = "txtTimeout";
            this.txtTimeout.Size = new System.Drawing.Size(48, 20);
            this.txtTimeout.TabIndex = 7;
            this.txtTimeout.TextChanged += new System.EventHandler(this.txtTimeout_TextChanged);
            // 
            // lblCommandTO
            // 
            this.lblCommandTO.AutoSize = true;
            this.lblCommandTO.Location = new System.Drawing.Point(57, 427);
            this.lblCommandTO.Name = "lblCommandTO";
            this.lblCommandTO.Size = new System.Drawing.Size(97, 13);
            this.lblCommandTO.TabIndex = 6;
            this.lblCommandTO.Text = "Execution time-out:";
            // 
            // EmailTemplateCfgCtrl
            // 
            this.Controls.Add(this.lblCommandTO2);
            this.Controls.Add(this.txtTimeout);
            this.Controls.Add(this.lblCommandTO);
            this.Controls.Add(this.grpIncoming);
            this.Controls.Add(this.grpOutgoing);
            this.Controls.Add(this.selectHostCtrl);
            this.Controls.Add(this.lblTestEmail);
            this.Controls.Add(this.lblHdrTest);
            this.Controls.Add(this.txtTestEmail);
            this.Name = "EmailTemplateCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.grpOutgoing.ResumeLayout(false);
            this.grpOutgoing.PerformLayout();
            this.grpIncoming.ResumeLayout(false);
            this.grpIncoming.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cbxSecurityType;
        private System.Windows.Forms.Label lblSecurityType;
        private ServerManager.Lib.Forms.CBTextBox txtTestEmail;
        private ServerManager.Lib.Forms.CBTextBox txtFromEmail;
        private ServerManager.Lib.Forms.CBTextBox txtFromName;
        private System.Windows.Forms.Label lblFromEmail;
        private System.Windows.Forms.Label lblFromName;
        private System.Windows.Forms.Label lblHdrFrom;
        private System.Windows.Forms.Label lblHdrLogon;
        private System.Windows.Forms.Label lblPassword;
        private ServerManager.Lib.Forms.CBTextBox txtPassword;
        private System.Windows.Forms.Label lblUsername;
        private ServerManager.Lib.Forms.CBTextBox txtUserName;
        private System.Windows.Forms.Label lblHdrTest;
        private System.Windows.Forms.Label lblTestEmail;
        private ServerManager.Lib.Hosts.SelectHostCtrl2 selectHostCtrl;
        private System.Windows.Forms.Label lblInfo1;
        private System.Windows.Forms.Label lblPort;
        private ServerManager.Lib.Forms.CBTextBox txtPort;
        private System.Windows.Forms.Label lblRecvType;
        private System.Windows.Forms.ComboBox cbxRecvType;
        private System.Windows.Forms.Label lblRecvHdr1;
        private System.Windows.Forms.CheckBox chkRecvUseSsl;
        private System.Windows.Forms.Label lblRecvPort;
        private ServerManager.Lib.Forms.CBTextBox txtRecvPort;
        private System.Windows.Forms.Label lblRecvHdr2;
        private System.Windows.Forms.Label lblRecvPswd;
        private ServerManager.Lib.Forms.CBTextBox txtRecvPswd;
        private System.Windows.Forms.Label lblRecvUser;
        private ServerManager.Lib.Forms.CBTextBox txtRecvUser;
        private System.Windows.Forms.GroupBox grpOutgoing;
        private System.Windows.Forms.GroupBox grpIncoming;
        private System.Windows.Forms.Label lblRecvServer;
        private ServerManager.Lib.Forms.CBTextBox txtRecvServer;
        private System.Windows.Forms.Label lblCommandTO2;
        private ServerManager.Lib.Forms.CBTextBox txtTimeout;
        private System.Windows.Forms.Label lblCommandTO;
    }
}
