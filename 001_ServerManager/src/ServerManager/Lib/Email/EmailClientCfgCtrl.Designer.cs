namespace ServerManager.Lib.Email
{
    partial class EmailClientCfgCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailClientCfgCtrl));
            this.lblMailFromAddress = new System.Windows.Forms.Label();
            this.lblMailFromName = new System.Windows.Forms.Label();
            this.lblInfo0 = new System.Windows.Forms.Label();
            this.lblInfo4 = new System.Windows.Forms.Label();
            this.lblInfo3 = new System.Windows.Forms.Label();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lblSmtpServer = new System.Windows.Forms.Label();
            this.lblTest1 = new System.Windows.Forms.Label();
            this.chkThrottle = new System.Windows.Forms.CheckBox();
            this.lblThrottleHDr = new System.Windows.Forms.Label();
            this.lblThrottle = new System.Windows.Forms.Label();
            this.cbxThrottle = new System.Windows.Forms.ComboBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.lblSecurityType = new System.Windows.Forms.Label();
            this.cbxSecurityType = new System.Windows.Forms.ComboBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblPortDefault = new System.Windows.Forms.Label();
            this.txtPort = new ServerManager.Lib.Forms.CBTextBox();
            this.txtThrottlePeriod = new ServerManager.Lib.Forms.CBTextBox();
            this.txtThrottleCount = new ServerManager.Lib.Forms.CBTextBox();
            this.txtTestEmail = new ServerManager.Lib.Forms.CBTextBox();
            this.txtMailFromAddress = new ServerManager.Lib.Forms.CBTextBox();
            this.txtMailFromName = new ServerManager.Lib.Forms.CBTextBox();
            this.txtMailHost = new ServerManager.Lib.Forms.CBTextBox();
            this.txtMailPswd = new ServerManager.Lib.Forms.CBTextBox();
            this.txtMailUser = new ServerManager.Lib.Forms.CBTextBox();
            this.hlpLogin = new EvriVio.Forms.CBPopupHelpCtrl();
            this.SuspendLayout();
            // 
            // lblMailFromAddress
            // 
            this.lblMailFromAddress.AutoSize = true;
            this.lblMailFromAddress.Location = new System.Drawing.Point(35, 211);
            this.lblMailFromAddress.Name = "lblMailFromAddress";
            this.lblMailFromAddress.Size = new System.Drawing.Size(35, 13);
            this.lblMailFromAddress.TabIndex = 16;
            this.lblMailFromAddress.Text = "&Email:";
            // 
            // lblMailFromName
            // 
            this.lblMailFromName.AutoSize = true;
            this.lblMailFromName.Location = new System.Drawing.Point(32, 187);
            this.lblMailFromName.Name = "lblMailFromName";
            this.lblMailFromName.Size = new System.Drawing.Size(38, 13);
            this.lblMailFromName.TabIndex = 14;
            this.lblMailFromName.Text = "&Name:";
            // 
            // lblInfo0
            // 
            this.lblInfo0.AutoSize = true;
            this.lblInfo0.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo0.Location = new System.Drawing.Point(0, 168);
            this.lblInfo0.Name = "lblInfo0";
            this.lblInfo0.Size = new System.Drawing.Size(103, 14);
            this.lblInfo0.TabIndex = 13;
            this.lblInfo0.Text = "From Information";
            // 
            // lblInfo4
            // 
            this.lblInfo4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo4.Location = new System.Drawing.Point(312, 19);
            this.lblInfo4.Name = "lblInfo4";
            this.lblInfo4.Size = new System.Drawing.Size(320, 45);
            this.lblInfo4.TabIndex = 31;
            this.lblInfo4.Text = "After filling out the information on this screen, we recommend you send a test email to verify the connection and credentials.";
            // 
            // lblInfo3
            // 
            this.lblInfo3.AutoSize = true;
            this.lblInfo3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo3.Location = new System.Drawing.Point(304, 0);
            this.lblInfo3.Name = "lblInfo3";
            this.lblInfo3.Size = new System.Drawing.Size(58, 14);
            this.lblInfo3.TabIndex = 30;
            this.lblInfo3.Text = "Test Now";
            // 
            // lblInfo2
            // 
            this.lblInfo2.AutoSize = true;
            this.lblInfo2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo2.Location = new System.Drawing.Point(0, 96);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(105, 14);
            this.lblInfo2.TabIndex = 88;
            this.lblInfo2.Text = "Login Information";
            // 
            // lblInfo1
            // 
            this.lblInfo1.AutoSize = true;
            this.lblInfo1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo1.Location = new System.Drawing.Point(0, 0);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Size = new System.Drawing.Size(111, 14);
            this.lblInfo1.TabIndex = 0;
            this.lblInfo1.Text = "Server Information";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(14, 139);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 11;
            this.lblPassword.Text = "&Password:";
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(12, 115);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(58, 13);
            this.lblUsername.TabIndex = 9;
            this.lblUsername.Text = "&Username:";
            // 
            // lblSmtpServer
            // 
            this.lblSmtpServer.AutoSize = true;
            this.lblSmtpServer.Location = new System.Drawing.Point(3, 19);
            this.lblSmtpServer.Name = "lblSmtpServer";
            this.lblSmtpServer.Size = new System.Drawing.Size(67, 13);
            this.lblSmtpServer.TabIndex = 1;
            this.lblSmtpServer.Text = "&Servername:";
            // 
            // lblTest1
            // 
            this.lblTest1.AutoSize = true;
            this.lblTest1.Location = new System.Drawing.Point(312, 70);
            this.lblTest1.Name = "lblTest1";
            this.lblTest1.Size = new System.Drawing.Size(94, 13);
            this.lblTest1.TabIndex = 32;
            this.lblTest1.Text = "Send &test email to:";
            // 
            // chkThrottle
            // 
            this.chkThrottle.AutoSize = true;
            this.chkThrottle.Location = new System.Drawing.Point(8, 257);
            this.chkThrottle.Name = "chkThrottle";
            this.chkThrottle.Size = new System.Drawing.Size(91, 17);
            this.chkThrottle.TabIndex = 19;
            this.chkThrottle.Text = "&Limit emails to";
            this.chkThrottle.UseVisualStyleBackColor = true;
            this.chkThrottle.CheckedChanged += new System.EventHandler(this.chkThrottle_CheckedChanged);
            // 
            // lblThrottleHDr
            // 
            this.lblThrottleHDr.AutoSize = true;
            this.lblThrottleHDr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblThrottleHDr.Location = new System.Drawing.Point(0, 240);
            this.lblThrottleHDr.Name = "lblThrottleHDr";
            this.lblThrottleHDr.Size = new System.Drawing.Size(165, 14);
            this.lblThrottleHDr.TabIndex = 18;
            this.lblThrottleHDr.Text = "Email Limiter (Spam Control)";
            // 
            // lblThrottle
            // 
            this.lblThrottle.AutoSize = true;
            this.lblThrottle.Location = new System.Drawing.Point(152, 259);
            this.lblThrottle.Name = "lblThrottle";
            this.lblThrottle.Size = new System.Drawing.Size(22, 13);
            this.lblThrottle.TabIndex = 21;
            this.lblThrottle.Text = "per";
            // 
            // cbxThrottle
            // 
            this.cbxThrottle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxThrottle.FormattingEnabled = true;
            this.cbxThrottle.Location = new System.Drawing.Point(224, 256);
            this.cbxThrottle.Name = "cbxThrottle";
            this.cbxThrottle.Size = new System.Drawing.Size(72, 21);
            this.cbxThrottle.TabIndex = 23;
            this.cbxThrottle.SelectedIndexChanged += new System.EventHandler(this.cbxThrottle_SelectedIndexChanged);
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.Image = global::ServerManager.Lib.Properties.Resources.test;
            this.btnTest.Location = new System.Drawing.Point(576, 86);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(56, 24);
            this.btnTest.TabIndex = 34;
            this.btnTest.Text = "&Test";
            this.btnTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lst
            // 
            this.lst.AllowSorting = false;
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.IndentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.lst.Location = new System.Drawing.Point(312, 112);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(164)))), ((int)(((byte)(224)))));
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(320, 168);
            this.lst.TabIndex = 35;
            this.lst.SizeChanged += new System.EventHandler(this.lst_SizeChanged);
            // 
            // lblSecurityType
            // 
            this.lblSecurityType.AutoSize = true;
            this.lblSecurityType.Location = new System.Drawing.Point(22, 67);
            this.lblSecurityType.Name = "lblSecurityType";
            this.lblSecurityType.Size = new System.Drawing.Size(48, 13);
            this.lblSecurityType.TabIndex = 6;
            this.lblSecurityType.Text = "Sec&urity:";
            // 
            // cbxSecurityType
            // 
            this.cbxSecurityType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSecurityType.FormattingEnabled = true;
            this.cbxSecurityType.Items.AddRange(new object[] {
            "None",
            "SSL/TLS",
            "STARTTLS"});
            this.cbxSecurityType.Location = new System.Drawing.Point(72, 64);
            this.cbxSecurityType.Name = "cbxSecurityType";
            this.cbxSecurityType.Size = new System.Drawing.Size(224, 21);
            this.cbxSecurityType.TabIndex = 7;
            this.cbxSecurityType.SelectedIndexChanged += new System.EventHandler(this.cbxSecurityType_SelectedIndexChanged);
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(17, 43);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(53, 13);
            this.lblPort.TabIndex = 3;
            this.lblPort.Text = "TCP &Port:";
            // 
            // lblPortDefault
            // 
            this.lblPortDefault.AutoSize = true;
            this.lblPortDefault.Location = new System.Drawing.Point(128, 43);
            this.lblPortDefault.Name = "lblPortDefault";
            this.lblPortDefault.Size = new System.Drawing.Size(63, 13);
            this.lblPortDefault.TabIndex = 5;
            this.lblPortDefault.Text = "(default: 25)";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(72, 40);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(48, 20);
            this.txtPort.TabIndex = 4;
            this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
            // 
            // txtThrottlePeriod
            // 
            this.txtThrottlePeriod.Location = new System.Drawing.Point(176, 256);
            this.txtThrottlePeriod.Name = "txtThrottlePeriod";
            this.txtThrottlePeriod.Size = new System.Drawing.Size(40, 20);
            this.txtThrottlePeriod.TabIndex = 22;
            this.txtThrottlePeriod.TextChanged += new System.EventHandler(this.txtThrottlePeriod_TextChanged);
            // 
            // txtThrottleCount
            // 
            this.txtThrottleCount.Location = new System.Drawing.Point(104, 256);
            this.txtThrottleCount.Name = "txtThrottleCount";
            this.txtThrottleCount.Size = new System.Drawing.Size(40, 20);
            this.txtThrottleCount.TabIndex = 20;
            this.txtThrottleCount.TextChanged += new System.EventHandler(this.txtThrottleCount_TextChanged);
            // 
            // txtTestEmail
            // 
            this.txtTestEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTestEmail.Location = new System.Drawing.Point(312, 88);
            this.txtTestEmail.Name = "txtTestEmail";
            this.txtTestEmail.Size = new System.Drawing.Size(264, 20);
            this.txtTestEmail.TabIndex = 33;
            this.txtTestEmail.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTestEmail_KeyPress);
            // 
            // txtMailFromAddress
            // 
            this.txtMailFromAddress.Location = new System.Drawing.Point(72, 208);
            this.txtMailFromAddress.Name = "txtMailFromAddress";
            this.txtMailFromAddress.Size = new System.Drawing.Size(224, 20);
            this.txtMailFromAddress.TabIndex = 17;
            this.txtMailFromAddress.TextChanged += new System.EventHandler(this.txtMailFromAddress_TextChanged);
            // 
            // txtMailFromName
            // 
            this.txtMailFromName.Location = new System.Drawing.Point(72, 184);
            this.txtMailFromName.Name = "txtMailFromName";
            this.txtMailFromName.Size = new System.Drawing.Size(224, 20);
            this.txtMailFromName.TabIndex = 15;
            this.txtMailFromName.TextChanged += new System.EventHandler(this.txtMailFromName_TextChanged);
            // 
            // txtMailHost
            // 
            this.txtMailHost.Location = new System.Drawing.Point(72, 16);
            this.txtMailHost.Name = "txtMailHost";
            this.txtMailHost.Size = new System.Drawing.Size(224, 20);
            this.txtMailHost.TabIndex = 2;
            this.txtMailHost.TextChanged += new System.EventHandler(this.txtMailHost_TextChanged);
            // 
            // txtMailPswd
            // 
            this.txtMailPswd.Location = new System.Drawing.Point(72, 136);
            this.txtMailPswd.Name = "txtMailPswd";
            this.txtMailPswd.PasswordChar = '*';
            this.txtMailPswd.Size = new System.Drawing.Size(224, 20);
            this.txtMailPswd.TabIndex = 12;
            this.txtMailPswd.TextChanged += new System.EventHandler(this.txtMailPswd_TextChanged);
            // 
            // txtMailUser
            // 
            this.txtMailUser.Location = new System.Drawing.Point(72, 112);
            this.txtMailUser.Name = "txtMailUser";
            this.txtMailUser.Size = new System.Drawing.Size(224, 20);
            this.txtMailUser.TabIndex = 10;
            this.txtMailUser.TextChanged += new System.EventHandler(this.txtMailUser_TextChanged);
            // 
            // hlpLogin
            // 
            this.hlpLogin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("hlpLogin.BackgroundImage")));
            this.hlpLogin.Location = new System.Drawing.Point(280, 96);
            this.hlpLogin.Name = "hlpLogin";
            this.hlpLogin.Size = new System.Drawing.Size(16, 16);
            this.hlpLogin.TabIndex = 89;
            // 
            // EmailClientCfgCtrl
            // 
            this.Controls.Add(this.hlpLogin);
            this.Controls.Add(this.lblPortDefault);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.cbxSecurityType);
            this.Controls.Add(this.lblSecurityType);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.txtThrottlePeriod);
            this.Controls.Add(this.cbxThrottle);
            this.Controls.Add(this.lblThrottle);
            this.Controls.Add(this.txtThrottleCount);
            this.Controls.Add(this.lblThrottleHDr);
            this.Controls.Add(this.chkThrottle);
            this.Controls.Add(this.txtTestEmail);
            this.Controls.Add(this.lblTest1);
            this.Controls.Add(this.txtMailFromAddress);
            this.Controls.Add(this.txtMailFromName);
            this.Controls.Add(this.lblMailFromAddress);
            this.Controls.Add(this.lblMailFromName);
            this.Controls.Add(this.lblInfo0);
            this.Controls.Add(this.txtMailHost);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.lblInfo4);
            this.Controls.Add(this.lblInfo3);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.lblInfo1);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtMailPswd);
            this.Controls.Add(this.lblUsername);
            this.Controls.Add(this.txtMailUser);
            this.Controls.Add(this.lblSmtpServer);
            this.Name = "EmailClientCfgCtrl";
            this.Size = new System.Drawing.Size(632, 280);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ServerManager.Lib.Forms.CBTextBox txtMailFromAddress;
        private ServerManager.Lib.Forms.CBTextBox txtMailFromName;
        private System.Windows.Forms.Label lblMailFromAddress;
        private System.Windows.Forms.Label lblMailFromName;
        private System.Windows.Forms.Label lblInfo0;
        private ServerManager.Lib.Forms.CBTextBox txtMailHost;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label lblInfo4;
        private System.Windows.Forms.Label lblInfo3;
        private System.Windows.Forms.Label lblInfo2;
        private System.Windows.Forms.Label lblInfo1;
        private System.Windows.Forms.Label lblPassword;
        private ServerManager.Lib.Forms.CBTextBox txtMailPswd;
        private System.Windows.Forms.Label lblUsername;
        private ServerManager.Lib.Forms.CBTextBox txtMailUser;
        private System.Windows.Forms.Label lblSmtpServer;
        private System.Windows.Forms.Label lblTest1;
        private ServerManager.Lib.Forms.CBTextBox txtTestEmail;
        private System.Windows.Forms.CheckBox chkThrottle;
        private System.Windows.Forms.Label lblThrottleHDr;
        private ServerManager.Lib.Forms.CBTextBox txtThrottleCount;
        private System.Windows.Forms.Label lblThrottle;
        private System.Windows.Forms.ComboBox cbxThrottle;
        private ServerManager.Lib.Forms.CBTextBox txtThrottlePeriod;
        private BinaryComponents.SuperList.ListControl lst;
        private System.Windows.Forms.Label lblSecurityType;
        private System.Windows.Forms.ComboBox cbxSecurityType;
        private ServerManager.Lib.Forms.CBTextBox txtPort;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblPortDefault;
        private EvriVio.Forms.CBPopupHelpCtrl hlpLogin;
    }
}
