namespace ServerManager.Lib.Ipc
{
    partial class ConfigXmlCfgCtrl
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
            this.txtKey = new ServerManager.Lib.Forms.CBTextBox();
            this.lblKey = new System.Windows.Forms.Label();
            this.chkEncrypt = new System.Windows.Forms.CheckBox();
            this.lblBindAddressDefault = new System.Windows.Forms.Label();
            this.txtBindAddress = new ServerManager.Lib.Forms.CBTextBox();
            this.lblBindAddress = new System.Windows.Forms.Label();
            this.lblPortDefault = new System.Windows.Forms.Label();
            this.txtPort = new ServerManager.Lib.Forms.CBTextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtKey
            // 
            this.txtKey.Enabled = false;
            this.txtKey.Location = new System.Drawing.Point(88, 80);
            this.txtKey.Name = "txtKey";
            this.txtKey.PasswordChar = '*';
            this.txtKey.Size = new System.Drawing.Size(208, 20);
            this.txtKey.TabIndex = 17;
            this.txtKey.TextChanged += new System.EventHandler(this.txtKey_TextChanged);
            // 
            // lblKey
            // 
            this.lblKey.AutoSize = true;
            this.lblKey.Enabled = false;
            this.lblKey.Location = new System.Drawing.Point(51, 83);
            this.lblKey.Name = "lblKey";
            this.lblKey.Size = new System.Drawing.Size(28, 13);
            this.lblKey.TabIndex = 16;
            this.lblKey.Text = "Key:";
            // 
            // chkEncrypt
            // 
            this.chkEncrypt.AutoSize = true;
            this.chkEncrypt.Location = new System.Drawing.Point(88, 56);
            this.chkEncrypt.Name = "chkEncrypt";
            this.chkEncrypt.Size = new System.Drawing.Size(103, 17);
            this.chkEncrypt.TabIndex = 15;
            this.chkEncrypt.Text = "&Encrypt packets";
            this.chkEncrypt.UseVisualStyleBackColor = true;
            this.chkEncrypt.CheckedChanged += new System.EventHandler(this.chkEncrypt_CheckedChanged);
            // 
            // lblBindAddressDefault
            // 
            this.lblBindAddressDefault.AutoSize = true;
            this.lblBindAddressDefault.Location = new System.Drawing.Point(216, 27);
            this.lblBindAddressDefault.Name = "lblBindAddressDefault";
            this.lblBindAddressDefault.Size = new System.Drawing.Size(84, 13);
            this.lblBindAddressDefault.TabIndex = 14;
            this.lblBindAddressDefault.Text = "(default: 0.0.0.0)";
            // 
            // txtBindAddress
            // 
            this.txtBindAddress.Location = new System.Drawing.Point(88, 24);
            this.txtBindAddress.Name = "txtBindAddress";
            this.txtBindAddress.Size = new System.Drawing.Size(112, 20);
            this.txtBindAddress.TabIndex = 13;
            this.txtBindAddress.TextChanged += new System.EventHandler(this.txtBindAddress_TextChanged);
            // 
            // lblBindAddress
            // 
            this.lblBindAddress.AutoSize = true;
            this.lblBindAddress.Location = new System.Drawing.Point(8, 27);
            this.lblBindAddress.Name = "lblBindAddress";
            this.lblBindAddress.Size = new System.Drawing.Size(71, 13);
            this.lblBindAddress.TabIndex = 12;
            this.lblBindAddress.Text = "&Bind address:";
            // 
            // lblPortDefault
            // 
            this.lblPortDefault.AutoSize = true;
            this.lblPortDefault.Location = new System.Drawing.Point(216, 3);
            this.lblPortDefault.Name = "lblPortDefault";
            this.lblPortDefault.Size = new System.Drawing.Size(75, 13);
            this.lblPortDefault.TabIndex = 11;
            this.lblPortDefault.Text = "(default: 6766)";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(88, 0);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(112, 20);
            this.txtPort.TabIndex = 10;
            this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(26, 3);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(53, 13);
            this.lblPort.TabIndex = 9;
            this.lblPort.Text = "TCP &Port:";
            // 
            // ConfigXmlCfgCtrl
            // 
            this.Controls.Add(this.txtKey);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.chkEncrypt);
            this.Controls.Add(this.lblBindAddressDefault);
            this.Controls.Add(this.txtBindAddress);
            this.Controls.Add(this.lblBindAddress);
            this.Controls.Add(this.lblPortDefault);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.lblPort);
            this.Name = "ConfigXmlCfgCtrl";
            this.Size = new System.Drawing.Size(312, 104);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private ServerManager.Lib.Forms.CBTextBox txtKey;
        private System.Windows.Forms.Label lblKey;
        private System.Windows.Forms.CheckBox chkEncrypt;
        private System.Windows.Forms.Label lblBindAddressDefault;
        private ServerManager.Lib.Forms.CBTextBox txtBindAddress;
        private System.Windows.Forms.Label lblBindAddress;
        private System.Windows.Forms.Label lblPortDefault;
        private ServerManager.Lib.Forms.CBTextBox txtPort;
        private System.Windows.Forms.Label lblPort;
    }
}
