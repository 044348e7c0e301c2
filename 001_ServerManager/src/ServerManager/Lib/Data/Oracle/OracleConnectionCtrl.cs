/*
 * Provides an editor control for Oracle connection settings, kept in step with an
 * OracleDataProviderCfg object. Assigning Value stores the config and calls PopulateControls to
 * copy its fields into the controls, while the initialized flag is held false. After that, each
 * control's change handler writes its own field back into the same config and calls
 * OnValueChanged. The connection type chooses which of two overlapping panels is shown, and the
 * authentication choice enables or disables the credential boxes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Data.Oracle
{
	public class OracleConnectionCtrl : BaseDataProviderCfgCtrl
	{
		/// <summary>
		/// The object being edited. Handlers write into it directly, so callers see edits without
		/// reading Value again.
		/// </summary>
		private OracleDataProviderCfg cfg;
		#region UI
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblCommandTO2;
		private CBTextBox numCommandTO;
		private System.Windows.Forms.Label lblCommandTO;
		private CBTextBox txtServiceName;
		private System.Windows.Forms.Label lblServiceName;
		private CBTextBox txtHost;
		private System.Windows.Forms.ColumnHeader clmDBStatus;
		private System.Windows.Forms.Label lblPswd;
		private CBTextBox txtPswd;
		private System.Windows.Forms.Label lblUser;
		private CBTextBox txtUser;
		private System.Windows.Forms.Label lblHost;
		private System.Windows.Forms.PictureBox picHost;
		private System.Windows.Forms.ComboBox cbxAuthentication;
		private System.Windows.Forms.Label lblAuthentication;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ComboBox cbxConnectionType;
		private System.Windows.Forms.Panel pnlTNS;
		private CBTextBox txtTNSName;
		private System.Windows.Forms.Label lblTNSName;
		private System.Windows.Forms.Panel pnlEZConnect;
		private System.Windows.Forms.Panel pnlCredentials;
		private System.Windows.Forms.Label lblEncoding;
		private System.Windows.Forms.ComboBox cbxEncoding;
		#endregion
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.Label lblLogon;
		public OracleConnectionCtrl()
		{
			InitializeComponent();

			this.cbxConnectionType.DataSource = Enum.GetValues(typeof(ConnectionTypes));
			this.cbxEncoding.Items.Add("ASCII (VARCHAR2)");
			this.cbxEncoding.Items.Add("UTF-16 (NVARCHAR2)");
		}
		#region Properties
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden), System.ComponentModel.Browsable(false)]
		public override BaseDataProviderCfg Value
		{
			set
			{
				// Clearing initialized first stops the change events raised by PopulateControls
				// from writing back into cfg or raising OnValueChanged.
				base.Value = value;
				cfg = (OracleDataProviderCfg)value;
				initialized = false;
				PopulateControls();
				initialized = true;
			}
			get
			{
				return cfg;
			}
		}
		#endregion
		#region UI Events
		private void cbxConnectionType_SelectedIndexChanged(object sender, EventArgs e)
		{
		// Panel visibility is set before the initialized check, so the right panel also appears
		// while PopulateControls is selecting the stored type.
		ConnectionTypes type = (ConnectionTypes)cbxConnectionType.SelectedItem;
			switch(type)
			{
				case ConnectionTypes.EZCONNECT:
					pnlTNS.Visible = false;
					pnlEZConnect.Visible = true;
					break;
				case ConnectionTypes.TNS:
					pnlEZConnect.Visible = false;
					pnlTNS.Visible = true;
					break;
				default:
					pnlTNS.Visible = false;
					pnlEZConnect.Visible = false;
					break;
			}
			if(!initialized)
				return;
			// Comparing with the stored type means that selecting the value cfg already holds
			// raises no OnValueChanged.
			if(cfg != null && cfg.ConnectionType != type)
			{
				cfg.ConnectionType = type;
				OnValueChanged();
			}
		}
		private void txtTNSName_TextChanged(object sender, EventArgs e)
		{
			if(!initialized)
				return;
			if(cfg != null)
			{
				// The TNS name and the EZCONNECT service name (txtServiceName_TextChanged) both
				// write to cfg.Database; PopulateControls loads Database into the box for the
				// current type.
				cfg.Database = txtTNSName.Text;
				OnValueChanged();
			}
		}

		private void txtHost_TextChanged(object sender, EventArgs e)
		{
			if(!initialized)
				return;
			if(cfg != null)
			{
				cfg.Host = txtHost.Text;
				OnValueChanged();
			}
		}

		private void txtServiceName_TextChanged(object sender, EventArgs e)
		{
			if(!initialized)
				return;
			if(cfg != null)
			{
				cfg.Database = txtServiceName.Text;
				OnValueChanged();
			}
		}

		private void cbxAuthentication_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is "Windows Authentication" in the item order set in InitializeComponent. It
			// sets IntegratedSecurity to true and disables the user and password boxes.
			bool authentication = cbxAuthentication.SelectedIndex == 0;
			this.pnlCredentials.Enabled = !authentication;
			if(!initialized)
				return;
			if(cfg != null)
			{
				cfg.IntegratedSecurity = authentication;
				OnValueChanged();
			}
		}

		private void txtUser_TextChanged(object sender, EventArgs e)
		{
			if(!initialized)
				return;
			if(cfg != null)
			{
				cfg.User = txtUser.Text;
				OnValueChanged();
			}
		}

		private void txtPswd_TextChanged(object sender, EventArgs e)
		{
			if(!initialized)
				return;
			if(cfg != null)
			{
				cfg.Pswd = txtPswd.Text;
				OnValueChanged();
			}
		}

		private void numCommandTO_TextChanged(object sender, EventArgs e)
		{
			if(!initialized)
				return;
			try
			{
				int value;
				// Text that fails to parse, such as "abc", is ignored with no message. "-5"
				// throws, and the catch shows the error in a message box. "30" sets CommandTimeout
				// to 30.
				if(cfg != null && int.TryParse(numCommandTO.Text, out value))
				{
					if(value < 0)
						throw new Exception("Value must be greater than 0.");
					cfg.CommandTimeout = value;
					OnValueChanged();
				}
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void cbxEncoding_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!initialized)
				return;
			if(cfg != null)
			{
				// Follows the item order added in the constructor: index 1 (UTF-16) sets Unicode
				// to true and index 0 (ASCII) sets it to false.
				cfg.Unicode = cbxEncoding.SelectedIndex == 1;
				OnValueChanged();
			}
		}
		private void picHost_Click(object sender, EventArgs e)
		{
			Help.ShowPopup(this, BaseOracleResources.ORACLE_HOST_HELP, Cursor.Position);
		}
		#endregion
		#region Functions
		protected override void PopulateControls()
		{
			if(cfg == null)
				return;
			// Setting the type here fires its handler, which shows the matching panel. Only that
			// panel's text boxes are filled from Host and Database.
			cbxConnectionType.SelectedItem = cfg.ConnectionType;
			switch(cfg.ConnectionType)
			{
				case ConnectionTypes.EZCONNECT:
					txtHost.Text = cfg.Host;
					txtServiceName.Text = cfg.Database;
					break;
				case ConnectionTypes.TNS:
					txtTNSName.Text = cfg.Database;
					break;
			}
			// This is the reverse of the handler mapping: true selects index 0, which disables the
			// credential panel. User and password are still loaded into it.
			cbxAuthentication.SelectedIndex = cfg.IntegratedSecurity ? 0 : 1;
			txtUser.Text = cfg.User;
			txtPswd.Text = cfg.Pswd;
			numCommandTO.Text = cfg.CommandTimeout.ToString();
			this.cbxEncoding.SelectedIndex = cfg.Unicode ? 1 : 0;
		}
		#endregion
		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region UI Code
		/// <summary>
		/// pnlTNS and pnlEZConnect share location (24,48) and both start hidden, so only the one
		/// picked by the connection type is visible. Equal minimum and maximum sizes fix the
		/// control at 512x172.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OracleConnectionCtrl));
			this.lblCommandTO2 = new System.Windows.Forms.Label();
			this.numCommandTO = new ServerManager.Lib.Forms.CBTextBox();
			this.lblCommandTO = new System.Windows.Forms.Label();
			this.txtServiceName = new ServerManager.Lib.Forms.CBTextBox();
			this.lblServiceName = new System.Windows.Forms.Label();
			this.txtHost = new ServerManager.Lib.Forms.CBTextBox();
			this.clmDBStatus = new System.Windows.Forms.ColumnHeader();
			this.lblPswd = new System.Windows.Forms.Label();
			this.txtPswd = new ServerManager.Lib.Forms.CBTextBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.txtUser = new ServerManager.Lib.Forms.CBTextBox();
			this.lblHost = new System.Windows.Forms.Label();
			this.picHost = new System.Windows.Forms.PictureBox();
			this.cbxAuthentication = new System.Windows.Forms.ComboBox();
			this.lblAuthentication = new System.Windows.Forms.Label();
			this.lblType = new System.Windows.Forms.Label();
			this.cbxConnectionType = new System.Windows.Forms.ComboBox();
			this.pnlTNS = new System.Windows.Forms.Panel();
			this.txtTNSName = new ServerManager.Lib.Forms.CBTextBox();
			this.lblTNSName = new System.Windows.Forms.Label();
			this.pnlEZConnect = new System.Windows.Forms.Panel();
			this.pnlCredentials = new System.Windows.Forms.Panel();
			this.lblEncoding = new System.Windows.Forms.Label();
			this.cbxEncoding = new System.Windows.Forms.ComboBox();
			this.lblServer = new System.Windows.Forms.Label();
			this.lblLogon = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.picHost)).BeginInit();
			this.pnlTNS.SuspendLayout();
			this.pnlEZConnect.SuspendLayout();
			this.pnlCredentials.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblCommandTO2
			// 
			this.lblCommandTO2.AutoSize = true;
			this.lblCommandTO2.Location = new System.Drawing.Point(464, 27);
			this.lblCommandTO2.Name = "lblCommandTO2";
			this.lblCommandTO2.Size = new System.Drawing.Size(47, 13);
			this.lblCommandTO2.TabIndex = 10;
			this.lblCommandTO2.Text = "seconds";
			// 
			// numCommandTO
			// 
			this.numCommandTO.Location = new System.Drawing.Point(408, 24);
			this.numCommandTO.Name = "numCommandTO";
			this.numCommandTO.Size = new System.Drawing.Size(48, 20);
			this.numCommandTO.TabIndex = 9;
			this.numCommandTO.TextChanged += new System.EventHandler(this.numCommandTO_TextChanged);
			// 
			// lblCommandTO
			// 
			this.lblCommandTO.AutoSize = true;
			this.lblCommandTO.Location = new System.Drawing.Point(296, 27);
			this.lblCommandTO.Name = "lblCommandTO";
			this.lblCommandTO.Size = new System.Drawing.Size(97, 13);
			this.lblCommandTO.TabIndex = 8;
			this.lblCommandTO.Text = "E&xecution time-out:";
			// 
			// txtServiceName
			// 
			this.txtServiceName.Location = new System.Drawing.Point(64, 24);
			this.txtServiceName.Name = "txtServiceName";
			this.txtServiceName.Size = new System.Drawing.Size(168, 20);
			this.txtServiceName.TabIndex = 3;
			this.txtServiceName.TextChanged += new System.EventHandler(this.txtServiceName_TextChanged);
			// 
			// lblServiceName
			// 
			this.lblServiceName.AutoSize = true;
			this.lblServiceName.Location = new System.Drawing.Point(15, 27);
			this.lblServiceName.Name = "lblServiceName";
			this.lblServiceName.Size = new System.Drawing.Size(46, 13);
			this.lblServiceName.TabIndex = 2;
			this.lblServiceName.Text = "&Service:";
			// 
			// txtHost
			// 
			this.txtHost.Location = new System.Drawing.Point(64, 0);
			this.txtHost.Name = "txtHost";
			this.txtHost.Size = new System.Drawing.Size(168, 20);
			this.txtHost.TabIndex = 1;
			this.txtHost.TextChanged += new System.EventHandler(this.txtHost_TextChanged);
			// 
			// clmDBStatus
			// 
			this.clmDBStatus.Text = "Status";
			this.clmDBStatus.Width = 564;
			// 
			// lblPswd
			// 
			this.lblPswd.AutoSize = true;
			this.lblPswd.Location = new System.Drawing.Point(5, 27);
			this.lblPswd.Name = "lblPswd";
			this.lblPswd.Size = new System.Drawing.Size(56, 13);
			this.lblPswd.TabIndex = 8;
			this.lblPswd.Text = "&Password:";
			// 
			// txtPswd
			// 
			this.txtPswd.Location = new System.Drawing.Point(64, 24);
			this.txtPswd.Name = "txtPswd";
			this.txtPswd.PasswordChar = '*';
			this.txtPswd.Size = new System.Drawing.Size(168, 20);
			this.txtPswd.TabIndex = 9;
			this.txtPswd.TextChanged += new System.EventHandler(this.txtPswd_TextChanged);
			// 
			// lblUser
			// 
			this.lblUser.AutoSize = true;
			this.lblUser.Location = new System.Drawing.Point(0, 3);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(61, 13);
			this.lblUser.TabIndex = 6;
			this.lblUser.Text = "&User name:";
			// 
			// txtUser
			// 
			this.txtUser.Location = new System.Drawing.Point(64, 0);
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size(168, 20);
			this.txtUser.TabIndex = 7;
			this.txtUser.TextChanged += new System.EventHandler(this.txtUser_TextChanged);
			// 
			// lblHost
			// 
			this.lblHost.AutoSize = true;
			this.lblHost.Location = new System.Drawing.Point(29, 3);
			this.lblHost.Name = "lblHost";
			this.lblHost.Size = new System.Drawing.Size(32, 13);
			this.lblHost.TabIndex = 0;
			this.lblHost.Text = "&Host:";
			// 
			// picHost
			// 
			this.picHost.BackColor = System.Drawing.Color.Transparent;
			this.picHost.Image = ((System.Drawing.Image)(resources.GetObject("picHost.Image")));
			this.picHost.Location = new System.Drawing.Point(232, 3);
			this.picHost.Name = "picHost";
			this.picHost.Size = new System.Drawing.Size(16, 16);
			this.picHost.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picHost.TabIndex = 89;
			this.picHost.TabStop = false;
			this.picHost.Click += new System.EventHandler(this.picHost_Click);
			// 
			// cbxAuthentication
			// 
			this.cbxAuthentication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxAuthentication.FormattingEnabled = true;
			this.cbxAuthentication.Items.AddRange(new object[] {
            "Windows Authentication",
            "Oracle Authentication"});
			this.cbxAuthentication.Location = new System.Drawing.Point(88, 96);
			this.cbxAuthentication.Name = "cbxAuthentication";
			this.cbxAuthentication.Size = new System.Drawing.Size(168, 21);
			this.cbxAuthentication.TabIndex = 5;
			this.cbxAuthentication.SelectedIndexChanged += new System.EventHandler(this.cbxAuthentication_SelectedIndexChanged);
			// 
			// lblAuthentication
			// 
			this.lblAuthentication.AutoSize = true;
			this.lblAuthentication.Location = new System.Drawing.Point(7, 99);
			this.lblAuthentication.Name = "lblAuthentication";
			this.lblAuthentication.Size = new System.Drawing.Size(78, 13);
			this.lblAuthentication.TabIndex = 4;
			this.lblAuthentication.Text = "&Authentication:";
			// 
			// lblType
			// 
			this.lblType.AutoSize = true;
			this.lblType.Location = new System.Drawing.Point(51, 27);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(34, 13);
			this.lblType.TabIndex = 1;
			this.lblType.Text = "&Type:";
			// 
			// cbxConnectionType
			// 
			this.cbxConnectionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxConnectionType.FormattingEnabled = true;
			this.cbxConnectionType.Items.AddRange(new object[] {
            "Windows Authentication",
            "SQL Server Authentication"});
			this.cbxConnectionType.Location = new System.Drawing.Point(88, 24);
			this.cbxConnectionType.Name = "cbxConnectionType";
			this.cbxConnectionType.Size = new System.Drawing.Size(168, 21);
			this.cbxConnectionType.TabIndex = 2;
			this.cbxConnectionType.SelectedIndexChanged += new System.EventHandler(this.cbxConnectionType_SelectedIndexChanged);
			// 
			// pnlTNS
			// 
			this.pnlTNS.Controls.Add(this.txtTNSName);
			this.pnlTNS.Controls.Add(this.lblTNSName);
			this.pnlTNS.Location = new System.Drawing.Point(24, 48);
			this.pnlTNS.Name = "pnlTNS";
			this.pnlTNS.Size = new System.Drawing.Size(248, 48);
			this.pnlTNS.TabIndex = 2;
			this.pnlTNS.Visible = false;
			// 
			// txtTNSName
			// 
			this.txtTNSName.Location = new System.Drawing.Point(64, 0);
			this.txtTNSName.Name = "txtTNSName";
			this.txtTNSName.Size = new System.Drawing.Size(168, 20);
			this.txtTNSName.TabIndex = 1;
			this.txtTNSName.TextChanged += new System.EventHandler(this.txtTNSName_TextChanged);
			// 
			// lblTNSName
			// 
			this.lblTNSName.AutoSize = true;
			this.lblTNSName.Location = new System.Drawing.Point(0, 3);
			this.lblTNSName.Name = "lblTNSName";
			this.lblTNSName.Size = new System.Drawing.Size(61, 13);
			this.lblTNSName.TabIndex = 0;
			this.lblTNSName.Text = "&TNS name:";
			// 
			// pnlEZConnect
			// 
			this.pnlEZConnect.Controls.Add(this.lblHost);
			this.pnlEZConnect.Controls.Add(this.txtHost);
			this.pnlEZConnect.Controls.Add(this.picHost);
			this.pnlEZConnect.Controls.Add(this.txtServiceName);
			this.pnlEZConnect.Controls.Add(this.lblServiceName);
			this.pnlEZConnect.Location = new System.Drawing.Point(24, 48);
			this.pnlEZConnect.Name = "pnlEZConnect";
			this.pnlEZConnect.Size = new System.Drawing.Size(248, 48);
			this.pnlEZConnect.TabIndex = 3;
			this.pnlEZConnect.Visible = false;
			// 
			// pnlCredentials
			// 
			this.pnlCredentials.Controls.Add(this.lblPswd);
			this.pnlCredentials.Controls.Add(this.txtPswd);
			this.pnlCredentials.Controls.Add(this.lblUser);
			this.pnlCredentials.Controls.Add(this.txtUser);
			this.pnlCredentials.Location = new System.Drawing.Point(24, 120);
			this.pnlCredentials.Name = "pnlCredentials";
			this.pnlCredentials.Size = new System.Drawing.Size(232, 48);
			this.pnlCredentials.TabIndex = 6;
			// 
			// lblEncoding
			// 
			this.lblEncoding.AutoSize = true;
			this.lblEncoding.Location = new System.Drawing.Point(296, 51);
			this.lblEncoding.Name = "lblEncoding";
			this.lblEncoding.Size = new System.Drawing.Size(55, 13);
			this.lblEncoding.TabIndex = 11;
			this.lblEncoding.Text = "&Encoding:";
			// 
			// cbxEncoding
			// 
			this.cbxEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxEncoding.FormattingEnabled = true;
			this.cbxEncoding.Location = new System.Drawing.Point(360, 48);
			this.cbxEncoding.Name = "cbxEncoding";
			this.cbxEncoding.Size = new System.Drawing.Size(144, 21);
			this.cbxEncoding.TabIndex = 12;
			this.cbxEncoding.SelectedIndexChanged += new System.EventHandler(this.cbxEncoding_SelectedIndexChanged);
			// 
			// lblServer
			// 
			this.lblServer.AutoSize = true;
			this.lblServer.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblServer.Location = new System.Drawing.Point(0, 0);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(78, 14);
			this.lblServer.TabIndex = 0;
			this.lblServer.Text = "Server Login";
			// 
			// lblLogon
			// 
			this.lblLogon.AutoSize = true;
			this.lblLogon.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLogon.Location = new System.Drawing.Point(288, 0);
			this.lblLogon.Name = "lblLogon";
			this.lblLogon.Size = new System.Drawing.Size(132, 14);
			this.lblLogon.TabIndex = 7;
			this.lblLogon.Text = "Connection Properties";
			// 
			// OracleConnectionCtrl
			// 
			this.Controls.Add(this.lblLogon);
			this.Controls.Add(this.lblServer);
			this.Controls.Add(this.lblEncoding);
			this.Controls.Add(this.cbxEncoding);
			this.Controls.Add(this.pnlCredentials);
			this.Controls.Add(this.cbxConnectionType);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.lblAuthentication);
			this.Controls.Add(this.cbxAuthentication);
			this.Controls.Add(this.lblCommandTO2);
			this.Controls.Add(this.numCommandTO);
			this.Controls.Add(this.lblCommandTO);
			this.Controls.Add(this.pnlEZConnect);
			this.Controls.Add(this.pnlTNS);
			this.MaximumSize = new System.Drawing.Size(512, 172);
			this.MinimumSize = new System.Drawing.Size(512, 172);
			this.Name = "OracleConnectionCtrl";
			this.Size = new System.Drawing.Size(512, 172);
			((System.ComponentModel.ISupportInitialize)(this.picHost)).EndInit();
			this.pnlTNS.ResumeLayout(false);
			this.pnlTNS.PerformLayout();
			this.pnlEZConnect.ResumeLayout(false);
			this.pnlEZConnect.PerformLayout();
			this.pnlCredentials.ResumeLayout(false);
			this.pnlCredentials.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
