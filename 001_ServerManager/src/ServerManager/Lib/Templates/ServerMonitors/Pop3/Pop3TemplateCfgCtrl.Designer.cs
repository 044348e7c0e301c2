namespace ServerManager.Lib.Templates.ServerMonitors.Pop3 {
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using ServerManager.Lib.Forms;
  using ServerManager.Lib.Hosts;

  partial class Pop3TemplateCfgCtrl {

    IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    void InitializeComponent() {
      this.txtPort = new CBTextBox();
      this.lblHdrLogon = new Label();
      this.lblPassword = new Label();
      this.txtPassword = new CBTextBox();
      this.lblUsername = new Label();
      this.txtUserName = new CBTextBox();
      this.lblPort = new Label();
      this.chkUseSsl = new CheckBox();
      this.lblInfo1 = new Label();
      this.selectHostCtrl = new SelectHostCtrl2();
      this.SuspendLayout();
      // 
      // txtPort
      // 
      this.txtPort.Location = new Point(80, 88);
      this.txtPort.Name = "txtPort";
      this.txtPort.Size = new Size(40, 20);
      this.txtPort.TabIndex = 3;
      this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
      // 
      // lblHdrLogon
      // 
      this.lblHdrLogon.AutoSize = true;
      this.lblHdrLogon.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      this.lblHdrLogon.Location = new Point(8, 144);
      this.lblHdrLogon.Name = "lblHdrLogon";
      this.lblHdrLogon.Size = new Size(105, 14);
      this.lblHdrLogon.TabIndex = 5;
      this.lblHdrLogon.Text = "Login Information";
      // 
      // lblPassword
      // 
      this.lblPassword.AutoSize = true;
      this.lblPassword.Location = new Point(21, 195);
      this.lblPassword.Name = "lblPassword";
      this.lblPassword.Size = new Size(56, 13);
      this.lblPassword.TabIndex = 8;
      this.lblPassword.Text = "&Password:";
      // 
      // txtPassword
      // 
      this.txtPassword.Location = new Point(80, 192);
      this.txtPassword.Name = "txtPassword";
      this.txtPassword.PasswordChar = '*';
      this.txtPassword.Size = new Size(183, 20);
      this.txtPassword.TabIndex = 9;
      this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
      // 
      // lblUsername
      // 
      this.lblUsername.AutoSize = true;
      this.lblUsername.Location = new Point(19, 171);
      this.lblUsername.Name = "lblUsername";
      this.lblUsername.Size = new Size(58, 13);
      this.lblUsername.TabIndex = 6;
      this.lblUsername.Text = "&Username:";
      // 
      // txtUserName
      // 
      this.txtUserName.Location = new Point(80, 168);
      this.txtUserName.Name = "txtUserName";
      this.txtUserName.Size = new Size(183, 20);
      this.txtUserName.TabIndex = 7;
      this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
      // 
      // lblPort
      // 
      this.lblPort.AutoSize = true;
      this.lblPort.Location = new Point(48, 91);
      this.lblPort.Name = "lblPort";
      this.lblPort.Size = new Size(29, 13);
      this.lblPort.TabIndex = 2;
      this.lblPort.Text = "&Port:";
      // 
      // chkUseSsl
      // 
      this.chkUseSsl.AutoSize = true;
      this.chkUseSsl.Location = new Point(80, 112);
      this.chkUseSsl.Name = "chkUseSsl";
      this.chkUseSsl.Size = new Size(177, 17);
      this.chkUseSsl.TabIndex = 4;
      this.chkUseSsl.Text = "Use Secure Socket Layer (SSL)";
      this.chkUseSsl.UseVisualStyleBackColor = true;
      this.chkUseSsl.CheckStateChanged += new System.EventHandler(this.chkUseSsl_CheckStateChanged);
      // 
      // lblInfo1
      // 
      this.lblInfo1.AutoSize = true;
      this.lblInfo1.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      this.lblInfo1.Location = new Point(8, 64);
      this.lblInfo1.Name = "lblInfo1";
      this.lblInfo1.Size = new Size(137, 14);
      this.lblInfo1.TabIndex = 1;
      this.lblInfo1.Text = "Connection Information";
      // 
      // selectHostCtrl
      // 
      this.selectHostCtrl.Location = new Point(8, 8);
      this.selectHostCtrl.Name = "selectHostCtrl";
      this.selectHostCtrl.Size = new Size(448, 40);
      this.selectHostCtrl.TabIndex = 0;
      this.selectHostCtrl.Text = "&Server name (e.g. mail.yourdomain.com):";
      this.selectHostCtrl.TestClicked += new SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
      // 
      // Pop3TemplateCfgCtrl
      // 
      this.Controls.Add(this.selectHostCtrl);
      this.Controls.Add(this.lblInfo1);
      this.Controls.Add(this.chkUseSsl);
      this.Controls.Add(this.lblPort);
      this.Controls.Add(this.txtPort);
      this.Controls.Add(this.lblHdrLogon);
      this.Controls.Add(this.lblPassword);
      this.Controls.Add(this.txtPassword);
      this.Controls.Add(this.lblUsername);
      this.Controls.Add(this.txtUserName);
      this.Name = "Pop3TemplateCfgCtrl";
      this.Size = new Size(640, 480);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    CBTextBox txtPort;
    Label lblHdrLogon;
    Label lblPassword;
    CBTextBox txtPassword;
    Label lblUsername;
    CBTextBox txtUserName;
    Label lblPort;
    CheckBox chkUseSsl;
    Label lblInfo1;
    SelectHostCtrl2 selectHostCtrl;
  }
}
