using ServerManager.Lib.Properties;
using System;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Snmp
{
public partial class SnmpClientCfgCtrl:CBCtrl
{
   	private System.ComponentModel.IContainer components=null;
   	
   	private Panel pnl;
   	private Button btnTest;
   	private Panel pnlV3;
   	private Panel pnlAuth;
   	private CBTextBox txtAuth;
   	private Label lbl2Auth;
   	private Label lbl2Privcy;
   	private Label lblPrivacy;
   	private CBTextBox txtPrivacy;
   	private ComboBox cbxPrivacy;
   	private CBTextBox txtUserName;
   	private Label lblAuth;
   	private Label lblUserName;
   	private ComboBox cbxAuth;
   	private Label lblInfoSecurity;
   	private Label lblSet;
   	private Label lblInfo2;
   	private Label lblGet;
   	private ComboBox cbxVersion;
   	private CBTextBox txtSet;
   	private CBTextBox txtGet;
   	private Label lblInfo1;
   	private CBTextBox txtPort;
   	private Label lblVersion;
   	private Label lblPort;
   	private CheckBox chkEnabled;
   	private CBTextBox txtTimeout;
   	private Label lblTimeout;
   	private Button btnDefault;
   	
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	
	private void InitializeComponent()
	{
		this.pnl=new System.Windows.Forms.Panel();
		this.btnDefault=new System.Windows.Forms.Button();
		this.txtTimeout=new ServerManager.Lib.Forms.CBTextBox();
		this.lblTimeout=new System.Windows.Forms.Label();
		this.btnTest=new System.Windows.Forms.Button();
		this.pnlV3=new System.Windows.Forms.Panel();
		this.pnlAuth=new System.Windows.Forms.Panel();
		this.txtAuth=new ServerManager.Lib.Forms.CBTextBox();
		this.lbl2Auth=new System.Windows.Forms.Label();
		this.lbl2Privcy=new System.Windows.Forms.Label();
		this.lblPrivacy=new System.Windows.Forms.Label();
		this.txtPrivacy=new ServerManager.Lib.Forms.CBTextBox();
		this.cbxPrivacy=new System.Windows.Forms.ComboBox();
		this.txtUserName=new ServerManager.Lib.Forms.CBTextBox();
		this.lblAuth=new System.Windows.Forms.Label();
		this.lblUserName=new System.Windows.Forms.Label();
		this.cbxAuth=new System.Windows.Forms.ComboBox();
		this.lblInfoSecurity=new System.Windows.Forms.Label();
		this.lblSet=new System.Windows.Forms.Label();
		this.lblInfo2=new System.Windows.Forms.Label();
		this.lblGet=new System.Windows.Forms.Label();
		this.cbxVersion=new System.Windows.Forms.ComboBox();
		this.txtSet=new ServerManager.Lib.Forms.CBTextBox();
		this.txtGet=new ServerManager.Lib.Forms.CBTextBox();
		this.lblInfo1=new System.Windows.Forms.Label();
		this.txtPort=new ServerManager.Lib.Forms.CBTextBox();
		this.lblVersion=new System.Windows.Forms.Label();
		this.lblPort=new System.Windows.Forms.Label();
		this.chkEnabled=new System.Windows.Forms.CheckBox();
		this.pnl.SuspendLayout();
		this.pnlV3.SuspendLayout();
		this.pnlAuth.SuspendLayout();
		this.SuspendLayout();
		// 
		// pnlSnmp
		// 
		this.pnl.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left)|System.Windows.Forms.AnchorStyles.Right)));
		this.pnl.Controls.Add(this.btnDefault);
		this.pnl.Controls.Add(this.txtTimeout);
		this.pnl.Controls.Add(this.lblTimeout);
		this.pnl.Controls.Add(this.btnTest);
		this.pnl.Controls.Add(this.pnlV3);
		this.pnl.Controls.Add(this.lblInfoSecurity);
		this.pnl.Controls.Add(this.lblSet);
		this.pnl.Controls.Add(this.lblInfo2);
		this.pnl.Controls.Add(this.lblGet);
		this.pnl.Controls.Add(this.cbxVersion);
		this.pnl.Controls.Add(this.txtSet);
		this.pnl.Controls.Add(this.txtGet);
		this.pnl.Controls.Add(this.lblInfo1);
		this.pnl.Controls.Add(this.txtPort);
		this.pnl.Controls.Add(this.lblVersion);
		this.pnl.Controls.Add(this.lblPort);
		this.pnl.Enabled=false;
		this.pnl.Location=new System.Drawing.Point(0,24);
		this.pnl.Name="pnlSnmp";
		this.pnl.Size=new System.Drawing.Size(448,208);
		this.pnl.TabIndex=1;
		// 
		// btnDefault
		// 
		this.btnDefault.Location=new System.Drawing.Point(312,184);
		this.btnDefault.Name="btnDefault";
		this.btnDefault.Size=new System.Drawing.Size(80,24);
		this.btnDefault.TabIndex=31;
		this.btnDefault.Text="&Reset";
		this.btnDefault.UseVisualStyleBackColor=true;
		this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
		// 
		// txtTimeout
		// 
		this.txtTimeout.Location=new System.Drawing.Point(288,24);
		this.txtTimeout.Name="txtTimeout";
		this.txtTimeout.Size=new System.Drawing.Size(56,20);
		this.txtTimeout.TabIndex=7;
		this.txtTimeout.TextChanged += new System.EventHandler(this.txtTimeout_TextChanged);
		// 
		// lblTimeout
		// 
		this.lblTimeout.AutoSize=true;
		this.lblTimeout.Location=new System.Drawing.Point(240,27);
		this.lblTimeout.Name="lblTimeout";
		this.lblTimeout.Size=new System.Drawing.Size(48,13);
		this.lblTimeout.TabIndex=6;
		this.lblTimeout.Text="&Timeout:";
		// 
		// btnTest
		// 
		this.btnTest.Image=global::ServerManager.Lib.Properties.Resources.test;
		this.btnTest.Location=new System.Drawing.Point(312,152);
		this.btnTest.Name="btnTest";
		this.btnTest.Size=new System.Drawing.Size(80,24);
		this.btnTest.TabIndex=30;
		this.btnTest.Text="&Test";
		this.btnTest.TextImageRelation=System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.btnTest.UseVisualStyleBackColor=true;
		this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
		// 
		// pnlV3
		// 
		this.pnlV3.Controls.Add(this.pnlAuth);
		this.pnlV3.Controls.Add(this.txtUserName);
		this.pnlV3.Controls.Add(this.lblAuth);
		this.pnlV3.Controls.Add(this.lblUserName);
		this.pnlV3.Controls.Add(this.cbxAuth);
		this.pnlV3.Enabled=false;
		this.pnlV3.Location=new System.Drawing.Point(8,88);
		this.pnlV3.Name="pnlV3";
		this.pnlV3.Size=new System.Drawing.Size(248,120);
		this.pnlV3.TabIndex=10;
		// 
		// pnlAuth
		// 
		this.pnlAuth.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left)|System.Windows.Forms.AnchorStyles.Right)));
		this.pnlAuth.Controls.Add(this.txtAuth);
		this.pnlAuth.Controls.Add(this.lbl2Auth);
		this.pnlAuth.Controls.Add(this.lbl2Privcy);
		this.pnlAuth.Controls.Add(this.lblPrivacy);
		this.pnlAuth.Controls.Add(this.txtPrivacy);
		this.pnlAuth.Controls.Add(this.cbxPrivacy);
		this.pnlAuth.Enabled=false;
		this.pnlAuth.Location=new System.Drawing.Point(0,48);
		this.pnlAuth.Name="pnlAuth";
		this.pnlAuth.Size=new System.Drawing.Size(248,72);
		this.pnlAuth.TabIndex=9;
		// 
		// txtAuth
		// 
		this.txtAuth.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left)|System.Windows.Forms.AnchorStyles.Right)));
		this.txtAuth.Location=new System.Drawing.Point(104,0);
		this.txtAuth.Name="txtAuth";
		this.txtAuth.Size=new System.Drawing.Size(144,20);
		this.txtAuth.TabIndex=1;
		this.txtAuth.TextChanged += new System.EventHandler(this.txtAuth_TextChanged);
		// 
		// lbl2Auth
		// 
		this.lbl2Auth.AutoSize=true;
		this.lbl2Auth.Location=new System.Drawing.Point(21,3);
		this.lbl2Auth.Name="lbl2Auth";
		this.lbl2Auth.Size=new System.Drawing.Size(80,13);
		this.lbl2Auth.TabIndex=4;
		this.lbl2Auth.Text="Auth pass&word:";
		// 
		// lbl2Privcy
		// 
		this.lbl2Privcy.AutoSize=true;
		this.lbl2Privcy.Enabled=false;
		this.lbl2Privcy.Location=new System.Drawing.Point(8,51);
		this.lbl2Privcy.Name="lbl2Privcy";
		this.lbl2Privcy.Size=new System.Drawing.Size(93,13);
		this.lbl2Privcy.TabIndex=5;
		this.lbl2Privcy.Text="Privacy pass&word:";
		// 
		// lblPrivacy
		// 
		this.lblPrivacy.AutoSize=true;
		this.lblPrivacy.Location=new System.Drawing.Point(56,27);
		this.lblPrivacy.Name="lblPrivacy";
		this.lblPrivacy.Size=new System.Drawing.Size(45,13);
		this.lblPrivacy.TabIndex=1;
		this.lblPrivacy.Text="Pri&vacy:";
		// 
		// txtPrivacy
		// 
		this.txtPrivacy.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left)|System.Windows.Forms.AnchorStyles.Right)));
		this.txtPrivacy.Enabled=false;
		this.txtPrivacy.Location=new System.Drawing.Point(104,48);
		this.txtPrivacy.Name="txtPrivacy";
		this.txtPrivacy.Size=new System.Drawing.Size(144,20);
		this.txtPrivacy.TabIndex=3;
		this.txtPrivacy.TextChanged += new System.EventHandler(this.txtPrivacy_TextChanged);
		// 
		// cbxPrivacy
		// 
		this.cbxPrivacy.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left)|System.Windows.Forms.AnchorStyles.Right)));
		this.cbxPrivacy.DropDownStyle=System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbxPrivacy.FormattingEnabled=true;
		this.cbxPrivacy.Location=new System.Drawing.Point(104,24);
		this.cbxPrivacy.Name="cbxPrivacy";
		this.cbxPrivacy.Size=new System.Drawing.Size(144,21);
		this.cbxPrivacy.TabIndex=2;
		this.cbxPrivacy.SelectedIndexChanged += new System.EventHandler(this.cbxPrivacy_SelectedIndexChanged);
		// 
		// txtUserName
		// 
		this.txtUserName.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left)|System.Windows.Forms.AnchorStyles.Right)));
		this.txtUserName.Location=new System.Drawing.Point(104,0);
		this.txtUserName.Name="txtUserName";
		this.txtUserName.Size=new System.Drawing.Size(144,20);
		this.txtUserName.TabIndex=1;
		this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
		// 
		// lblAuth
		// 
		this.lblAuth.AutoSize=true;
		this.lblAuth.Location=new System.Drawing.Point(23,27);
		this.lblAuth.Name="lblAuth";
		this.lblAuth.Size=new System.Drawing.Size(78,13);
		this.lblAuth.TabIndex=2;
		this.lblAuth.Text="&Authentication:";
		// 
		// lblUserName
		// 
		this.lblUserName.AutoSize=true;
		this.lblUserName.Location=new System.Drawing.Point(40,3);
		this.lblUserName.Name="lblUserName";
		this.lblUserName.Size=new System.Drawing.Size(61,13);
		this.lblUserName.TabIndex=0;
		this.lblUserName.Text="&User name:";
		// 
		// cbxAuth
		// 
		this.cbxAuth.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left)|System.Windows.Forms.AnchorStyles.Right)));
		this.cbxAuth.DropDownStyle=System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbxAuth.FormattingEnabled=true;
		this.cbxAuth.Location=new System.Drawing.Point(104,24);
		this.cbxAuth.Name="cbxAuth";
		this.cbxAuth.Size=new System.Drawing.Size(144,21);
		this.cbxAuth.TabIndex=3;
		this.cbxAuth.SelectedIndexChanged += new System.EventHandler(this.cbxAuth_SelectedIndexChanged);
		// 
		// lblInfoSecurity
		// 
		this.lblInfoSecurity.AutoSize=true;
		this.lblInfoSecurity.Font=new System.Drawing.Font("Arial",8.25F,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,((byte)(0)));
		this.lblInfoSecurity.Location=new System.Drawing.Point(0,64);
		this.lblInfoSecurity.Name="lblInfoSecurity";
		this.lblInfoSecurity.Size=new System.Drawing.Size(94,14);
		this.lblInfoSecurity.TabIndex=9;
		this.lblInfoSecurity.Text="Security/Privacy";
		// 
		// lblSet
		// 
		this.lblSet.AutoSize=true;
		this.lblSet.Location=new System.Drawing.Point(278,115);
		this.lblSet.Name="lblSet";
		this.lblSet.Size=new System.Drawing.Size(31,13);
		this.lblSet.TabIndex=14;
		this.lblSet.Text="&SET:";
		// 
		// lblInfo2
		// 
		this.lblInfo2.AutoSize=true;
		this.lblInfo2.Font=new System.Drawing.Font("Arial",8.25F,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,((byte)(0)));
		this.lblInfo2.Location=new System.Drawing.Point(272,64);
		this.lblInfo2.Name="lblInfo2";
		this.lblInfo2.Size=new System.Drawing.Size(112,14);
		this.lblInfo2.TabIndex=11;
		this.lblInfo2.Text="Community Names";
		// 
		// lblGet
		// 
		this.lblGet.AutoSize=true;
		this.lblGet.Location=new System.Drawing.Point(277,91);
		this.lblGet.Name="lblGet";
		this.lblGet.Size=new System.Drawing.Size(32,13);
		this.lblGet.TabIndex=12;
		this.lblGet.Text="&GET:";
		// 
		// cbxVersion
		// 
		this.cbxVersion.DropDownStyle=System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbxVersion.FormattingEnabled=true;
		this.cbxVersion.Location=new System.Drawing.Point(56,24);
		this.cbxVersion.Name="cbxVersion";
		this.cbxVersion.Size=new System.Drawing.Size(56,21);
		this.cbxVersion.TabIndex=2;
		this.cbxVersion.SelectedIndexChanged += new System.EventHandler(this.cbxVersion_SelectedIndexChanged);
		// 
		// txtSet
		// 
		this.txtSet.Location=new System.Drawing.Point(312,112);
		this.txtSet.Name="txtSet";
		this.txtSet.Size=new System.Drawing.Size(120,20);
		this.txtSet.TabIndex=15;
		this.txtSet.TextChanged += new System.EventHandler(this.txtSet_TextChanged);
		// 
		// txtGet
		// 
		this.txtGet.Location=new System.Drawing.Point(312,88);
		this.txtGet.Name="txtGet";
		this.txtGet.Size=new System.Drawing.Size(120,20);
		this.txtGet.TabIndex=13;
		this.txtGet.TextChanged += new System.EventHandler(this.txtGet_TextChanged);
		// 
		// lblInfo1
		// 
		this.lblInfo1.AutoSize=true;
		this.lblInfo1.Font=new System.Drawing.Font("Arial",8.25F,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,((byte)(0)));
		this.lblInfo1.Location=new System.Drawing.Point(0,2);
		this.lblInfo1.Name="lblInfo1";
		this.lblInfo1.Size=new System.Drawing.Size(137,14);
		this.lblInfo1.TabIndex=0;
		this.lblInfo1.Text="Connection Information";
		// 
		// txtPort
		// 
		this.txtPort.Location=new System.Drawing.Point(160,24);
		this.txtPort.Name="txtPort";
		this.txtPort.Size=new System.Drawing.Size(56,20);
		this.txtPort.TabIndex=4;
		this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
		// 
		// lblVersion
		// 
		this.lblVersion.AutoSize=true;
		this.lblVersion.Location=new System.Drawing.Point(8,27);
		this.lblVersion.Name="lblVersion";
		this.lblVersion.Size=new System.Drawing.Size(45,13);
		this.lblVersion.TabIndex=1;
		this.lblVersion.Text="&Version:";
		// 
		// lblPort
		// 
		this.lblPort.AutoSize=true;
		this.lblPort.Location=new System.Drawing.Point(128,27);
		this.lblPort.Name="lblPort";
		this.lblPort.Size=new System.Drawing.Size(29,13);
		this.lblPort.TabIndex=3;
		this.lblPort.Text="&Port:";
		// 
		// chkEnabled
		// 
		this.chkEnabled.AutoSize=true;
		this.chkEnabled.Location=new System.Drawing.Point(0,0);
		this.chkEnabled.Name="chkEnabled";
		this.chkEnabled.Size=new System.Drawing.Size(59,17);
		this.chkEnabled.TabIndex=0;
		this.chkEnabled.Text="&Enable";
		this.chkEnabled.UseVisualStyleBackColor=true;
		this.chkEnabled.CheckStateChanged += new System.EventHandler(this.chkEnabled_CheckStateChanged);
		// 
		// SnmpClientCfgCtrl
		// 
		this.Controls.Add(this.pnl);
		this.Controls.Add(this.chkEnabled);
		this.Name="SnmpClientCfgCtrl";
		this.Size=new System.Drawing.Size(448,232);
		this.pnl.ResumeLayout(false);
		this.pnl.PerformLayout();
		this.pnlV3.ResumeLayout(false);
		this.pnlV3.PerformLayout();
		this.pnlAuth.ResumeLayout(false);
		this.pnlAuth.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
}
