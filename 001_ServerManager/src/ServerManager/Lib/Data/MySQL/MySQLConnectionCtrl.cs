/*
 * Edits a MySQLDataProviderCfg: host, database, user name, password, and the connection and
 * execution time-outs. Value stores the config and fills the boxes while initialized is false, so
 * the TextChanged handlers skip those programmatic writes. Later, each handler copies its box into
 * the matching config property and calls OnValueChanged. The two time-out handlers parse their
 * text and report a negative number in a message box instead of storing it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Forms;

using IOException=System.IO.IOException;

namespace ServerManager.Lib.Data.MySQL
{
	public class MySQLConnectionCtrl : BaseDataProviderCfgCtrl
	{
		private MySQLDataProviderCfg cfg;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblCommandTO2;
		private System.Windows.Forms.Label lblConnectionTO2;
		private ServerManager.Lib.Forms.CBTextBox numCommandTO;
		private ServerManager.Lib.Forms.CBTextBox numConnectionTO;
		private System.Windows.Forms.Label lblCommandTO;
		private System.Windows.Forms.Label lblConnectionTO;
		private ServerManager.Lib.Forms.CBTextBox txtDatabase;
		private System.Windows.Forms.Label lblDatabase;
		private ServerManager.Lib.Forms.CBTextBox txtHost;
		private System.Windows.Forms.ColumnHeader clmDBStatus;
		private System.Windows.Forms.Label lblPswd;
		private ServerManager.Lib.Forms.CBTextBox txtPswd;
		private System.Windows.Forms.Label lblUser;
		private ServerManager.Lib.Forms.CBTextBox txtUser;
		private System.Windows.Forms.Label lblHost;
		private System.Windows.Forms.Label lblLogon;
		private System.Windows.Forms.Label lblServer;

		public MySQLConnectionCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#region Properties (8)

		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseDataProviderCfg Value
		{
			get
			{
				return cfg;
			}
			set
			{
				base.Value = value;
				cfg = (MySQLDataProviderCfg)value;
				// Cleared around PopulateControls so that filling the six boxes does not push
				// values back into cfg or raise OnValueChanged once per box.
				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}
		#endregion Properties

		#region Methods (5)

		// Public Methods (1) 

		public override void OnRoleChanged()
		{
			// Refreshes only the database box, the one field that the config resets by role in
			// OnRoleUpdated. cfg must already be set.
			txtDatabase.Text = cfg.Database;
		}
		// Private Methods (4) 

		private void txtHost_TextChanged(object sender, EventArgs e)
		{
			if (!initialized)
				return;

			if (cfg != null)
			{
				cfg.Host = txtHost.Text;
				OnValueChanged();
			}
		}

		private void txtDatabase_TextChanged(object sender, EventArgs e)
		{
			if (!initialized)
				return;

			if (cfg != null)
			{
				cfg.Database = txtDatabase.Text;
				OnValueChanged();
			}
		}

		private void txtUser_TextChanged(object sender, EventArgs e)
		{
			if (!initialized)
				return;

			if (cfg != null)
			{
				cfg.User = txtUser.Text;
				OnValueChanged();
			}
		}

		private void txtPswd_TextChanged(object sender, EventArgs e)
		{
			if (!initialized)
				return;

			if (cfg != null)
			{
				// The password goes into the config as typed; the config encrypts it only when it
				// is serialized.
				cfg.Pswd = txtPswd.Text;
				OnValueChanged();
			}
		}
		private void numConnectionTO_TextChanged(object sender, System.EventArgs e)
		{
			if (!initialized)
				return;

			try
			{
				int val;
				// Text that is not a whole number, such as an empty box or "3a", fails TryParse
				// and is ignored, so the config keeps its previous time-out.
				if (cfg != null && int.TryParse(numConnectionTO.Text, out val))
				{
					// Zero passes this check. "-5" throws, the catch below shows the message, and
					// ConnectionTimeout is left unchanged.
					if (val < 0)
						throw new Exception("Value must be greater than 0.");

					cfg.ConnectionTimeout = val;
					OnValueChanged();
				}
			}
			catch(Exception ex)
			{
				ServerManager.Lib.Forms.CBMessageBox.Show(ex);
			}
		}

		private void numCommandTO_TextChanged(object sender, System.EventArgs e)
		{
			if (!initialized)
				return;
			
			try
			{
				int val;
				// Same rules as the connection time-out: unparsable text is ignored, and a
				// negative value is reported rather than stored.
				if (cfg != null && int.TryParse(numCommandTO.Text, out val))
				{
					if (val < 0)
						throw new Exception("Value must be greater than 0.");

					cfg.CommandTimeout = val;
					OnValueChanged();
				}
			}
			catch(Exception ex)
			{
				ServerManager.Lib.Forms.CBMessageBox.Show(ex);
			}
		}
		protected override void PopulateControls()
		{
			if (cfg == null)
				return;
	
			// General
			txtHost.Text = cfg.Host;
			txtDatabase.Text = cfg.Database;
			txtUser.Text = cfg.User;
			txtPswd.Text = cfg.Pswd;

			// Advanced
			numConnectionTO.Text = cfg.ConnectionTimeout.ToString();;
			// Both time-outs are shown as plain integers, which the control labels as seconds.
			numCommandTO.Text = cfg.CommandTimeout.ToString();;
		}
		#endregion Methods

		#region System Generated Code (3)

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblCommandTO2 = new System.Windows.Forms.Label();
			this.lblConnectionTO2 = new System.Windows.Forms.Label();
			this.numCommandTO = new ServerManager.Lib.Forms.CBTextBox();
			this.numConnectionTO = new ServerManager.Lib.Forms.CBTextBox();
			this.lblCommandTO = new System.Windows.Forms.Label();
			this.lblConnectionTO = new System.Windows.Forms.Label();
			this.txtDatabase = new ServerManager.Lib.Forms.CBTextBox();
			this.lblDatabase = new System.Windows.Forms.Label();
			this.txtHost = new ServerManager.Lib.Forms.CBTextBox();
			this.clmDBStatus = new System.Windows.Forms.ColumnHeader();
			this.lblPswd = new System.Windows.Forms.Label();
			this.txtPswd = new ServerManager.Lib.Forms.CBTextBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.txtUser = new ServerManager.Lib.Forms.CBTextBox();
			this.lblHost = new System.Windows.Forms.Label();
			this.lblLogon = new System.Windows.Forms.Label();
			this.lblServer = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblCommandTO2
			// 
			this.lblCommandTO2.AutoSize = true;
			this.lblCommandTO2.Location = new System.Drawing.Point(464, 75);
			this.lblCommandTO2.Name = "lblCommandTO2";
			this.lblCommandTO2.Size = new System.Drawing.Size(47, 13);
			this.lblCommandTO2.TabIndex = 17;
			this.lblCommandTO2.Text = "seconds";
			// 
			// lblConnectionTO2
			// 
			this.lblConnectionTO2.AutoSize = true;
			this.lblConnectionTO2.Location = new System.Drawing.Point(464, 51);
			this.lblConnectionTO2.Name = "lblConnectionTO2";
			this.lblConnectionTO2.Size = new System.Drawing.Size(47, 13);
			this.lblConnectionTO2.TabIndex = 14;
			this.lblConnectionTO2.Text = "seconds";
			// 
			// numCommandTO
			// 
			this.numCommandTO.Location = new System.Drawing.Point(408, 73);
			this.numCommandTO.Name = "numCommandTO";
			this.numCommandTO.Size = new System.Drawing.Size(48, 20);
			this.numCommandTO.TabIndex = 16;
			this.numCommandTO.TextChanged += new System.EventHandler(this.numCommandTO_TextChanged);
			// 
			// numConnectionTO
			// 
			this.numConnectionTO.Location = new System.Drawing.Point(408, 49);
			this.numConnectionTO.Name = "numConnectionTO";
			this.numConnectionTO.Size = new System.Drawing.Size(48, 20);
			this.numConnectionTO.TabIndex = 13;
			this.numConnectionTO.TextChanged += new System.EventHandler(this.numConnectionTO_TextChanged);
			// 
			// lblCommandTO
			// 
			this.lblCommandTO.AutoSize = true;
			this.lblCommandTO.Location = new System.Drawing.Point(296, 75);
			this.lblCommandTO.Name = "lblCommandTO";
			this.lblCommandTO.Size = new System.Drawing.Size(97, 13);
			this.lblCommandTO.TabIndex = 15;
			this.lblCommandTO.Text = "E&xecution time-out:";
			// 
			// lblConnectionTO
			// 
			this.lblConnectionTO.AutoSize = true;
			this.lblConnectionTO.Location = new System.Drawing.Point(296, 51);
			this.lblConnectionTO.Name = "lblConnectionTO";
			this.lblConnectionTO.Size = new System.Drawing.Size(104, 13);
			this.lblConnectionTO.TabIndex = 12;
			this.lblConnectionTO.Text = "Connection &time-out:";
			// 
			// txtDatabase
			// 
			this.txtDatabase.Location = new System.Drawing.Point(360, 24);
			this.txtDatabase.Name = "txtDatabase";
			this.txtDatabase.Size = new System.Drawing.Size(144, 20);
			this.txtDatabase.TabIndex = 11;
			this.txtDatabase.TextChanged += new System.EventHandler(this.txtDatabase_TextChanged);
			// 
			// lblDatabase
			// 
			this.lblDatabase.AutoSize = true;
			this.lblDatabase.Location = new System.Drawing.Point(296, 27);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(56, 13);
			this.lblDatabase.TabIndex = 10;
			this.lblDatabase.Text = "&Database:";
			// 
			// txtHost
			// 
			this.txtHost.Location = new System.Drawing.Point(88, 24);
			this.txtHost.Name = "txtHost";
			this.txtHost.Size = new System.Drawing.Size(168, 20);
			this.txtHost.TabIndex = 2;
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
			this.lblPswd.Location = new System.Drawing.Point(29, 75);
			this.lblPswd.Name = "lblPswd";
			this.lblPswd.Size = new System.Drawing.Size(56, 13);
			this.lblPswd.TabIndex = 7;
			this.lblPswd.Text = "&Password:";
			// 
			// txtPswd
			// 
			this.txtPswd.Location = new System.Drawing.Point(88, 72);
			this.txtPswd.Name = "txtPswd";
			this.txtPswd.PasswordChar = '*';
			this.txtPswd.Size = new System.Drawing.Size(168, 20);
			this.txtPswd.TabIndex = 8;
			this.txtPswd.TextChanged += new System.EventHandler(this.txtPswd_TextChanged);
			// 
			// lblUser
			// 
			this.lblUser.AutoSize = true;
			this.lblUser.Location = new System.Drawing.Point(24, 51);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(61, 13);
			this.lblUser.TabIndex = 5;
			this.lblUser.Text = "&User name:";
			// 
			// txtUser
			// 
			this.txtUser.Location = new System.Drawing.Point(88, 48);
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size(168, 20);
			this.txtUser.TabIndex = 6;
			this.txtUser.TextChanged += new System.EventHandler(this.txtUser_TextChanged);
			// 
			// lblHost
			// 
			this.lblHost.AutoSize = true;
			this.lblHost.Location = new System.Drawing.Point(15, 27);
			this.lblHost.Name = "lblHost";
			this.lblHost.Size = new System.Drawing.Size(70, 13);
			this.lblHost.TabIndex = 1;
			this.lblHost.Text = "&Server name:";
			// 
			// lblLogon
			// 
			this.lblLogon.AutoSize = true;
			this.lblLogon.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLogon.Location = new System.Drawing.Point(288, 0);
			this.lblLogon.Name = "lblLogon";
			this.lblLogon.Size = new System.Drawing.Size(132, 14);
			this.lblLogon.TabIndex = 9;
			this.lblLogon.Text = "Connection Properties";
			// 
			// lblServer
			// 
			this.lblServer.AutoSize = true;
			this.lblServer.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblServer.Location = new System.Drawing.Point(0, 0);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(78, 14);
			this.lblServer.TabIndex = 0;
			this.lblServer.Text = "Server Login";
			// 
			// MySQLConnectionCtrl
			// 
			this.Controls.Add(this.lblCommandTO2);
			this.Controls.Add(this.lblConnectionTO2);
			this.Controls.Add(this.numCommandTO);
			this.Controls.Add(this.numConnectionTO);
			this.Controls.Add(this.lblCommandTO);
			this.Controls.Add(this.lblConnectionTO);
			this.Controls.Add(this.txtDatabase);
			this.Controls.Add(this.lblDatabase);
			this.Controls.Add(this.txtHost);
			this.Controls.Add(this.lblLogon);
			this.Controls.Add(this.lblServer);
			this.Controls.Add(this.lblPswd);
			this.Controls.Add(this.txtPswd);
			this.Controls.Add(this.lblUser);
			this.Controls.Add(this.txtUser);
			this.Controls.Add(this.lblHost);
			this.MaximumSize = new System.Drawing.Size(512, 112);
			this.MinimumSize = new System.Drawing.Size(512, 112);
			this.Name = "MySQLConnectionCtrl";
			this.Size = new System.Drawing.Size(512, 112);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#endregion
	}
}
