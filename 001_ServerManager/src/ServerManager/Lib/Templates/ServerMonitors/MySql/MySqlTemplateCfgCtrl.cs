/*
 * A Windows Forms control that edits the MySQL monitor settings of one or more template
 * configurations at once. The Values and Value setters store the list, pick out the
 * MySqlTemplateCfg base configs into typeCfgs, and refill the text boxes while initialized is
 * false. Each text box handler then copies its edited field into every config in typeCfgs and
 * raises OnValueChanged. The host picker's test click runs a MySqlMonitor against the chosen host
 * using the first stored config, provided no more than one MySQL config is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.MySql;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Templates.ServerMonitors.MySql {
	public class MySqlTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl {
		#region Attributes (1) 

		/// <summary>
		/// Holds the MySQL-specific base configs of the entries in cfgs. Entries whose BaseCfg is
		/// another type are left out, so the edit handlers never touch them. Both setters rebuild
		/// this list.
		/// </summary>
		private List<MySqlTemplateCfg> typeCfgs = new List<MySqlTemplateCfg>();

		#endregion Attributes 

		#region Constructors (1) 

		public MySqlTemplateCfgCtrl() {
			this.InitializeComponent();
			this.selectHostCtrl.AssignClicked += AssignClicked;
			this.selectHostCtrl.ValueChanged += SelectedHostChanged;
		}
		#endregion Constructors 

		#region Overrides (1) 

		/// <summary>
		/// Passes dats to both the base control and the host picker, so the picker has its data
		/// before values are shown.
		/// </summary>
		public override void Initialize(Dat.Dats dats) {
			base.Initialize(dats);
			selectHostCtrl.Initialize(dats);
		}

		#endregion

		#region Properties (2) 

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<TemplateCfg> Values {
			get {
				return cfgs;
			}
			set {
				// A null list becomes an empty one, so the Value getter and the handlers can read
				// cfgs without null checks. For example, three entries of which two are MySQL give
				// typeCfgs a count of two.
				if (value == null) {
					cfgs = new List<TemplateCfg>();
				} else {
					cfgs = value;
				}
				typeCfgs = cfgs.Where(i => i.BaseCfg is MySqlTemplateCfg).Select(i => i.BaseCfg as MySqlTemplateCfg).ToList();
				// Filling the text boxes fires their TextChanged events. With initialized false,
				// the handlers return at once instead of writing the shown text back into the
				// configs and raising OnValueChanged during the load.
				initialized = false; PopulateControls(); initialized = true;
			}
		}
		#endregion

		#region Overrides(1)
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TemplateCfg Value {
			get {
				// Returns the first entry, or null when the list is null or empty.
				if (cfgs != null && cfgs.Count > 0) {
					return cfgs[0];
				} else {
					return null;
				}
			}
			set {
				// A single config is wrapped in a one-item list, and null gives an empty list, so
				// Values and Value share one storage path.
				cfgs = new List<TemplateCfg>();
				if (value != null) { cfgs.Add(value); }
				typeCfgs = cfgs.Where(i => i.BaseCfg is MySqlTemplateCfg).Select(i => i.BaseCfg as MySqlTemplateCfg).ToList();
				initialized = false; PopulateControls(); initialized = true;
			}
		}
		#endregion

		#region Event Handlers (7) 

		private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg) {
			try {
				// Any exception thrown here, in the validation or in the monitor run is caught
				// below and shown in a message box.
				if (typeCfgs.Count > 1) {
					throw new Exception(Properties.Resources.STR_SELECT_SINGLE_TEMPLATE);
				}

				SetWaitCursor();

				TemplateCfg templateCfg = cfgs[0];
				((MySqlTemplateCfg)templateCfg.BaseCfg).ValidateMonitor();
				MonitorResult monitorResult = new MySqlMonitor(hostCfg, templateCfg, DateTime.Now, null).Execute(false, false, false);

				if (monitorResult.MonitorState == MonitorStates.OK) {
					OnTestComplete(monitorResult, templateCfg, hostCfg);
				} else {
					Status(Priority.Alert, monitorResult.Message);
				}
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
			// Placed after the try/catch, so the cursor is restored on both the success path and
			// the error path.
			SetDefaultCursor();
		}

		private void txtDatabase_TextChanged(object sender, EventArgs e) {
			if (!initialized) { return; }
			
			try {
				foreach (MySqlTemplateCfg cfg in typeCfgs) {
					cfg.Database = txtDatabase.Text.Trim();
				}
				this.OnValueChanged(this, e);
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void txtConnectionTimeout_TextChanged(object sender, EventArgs e) {
			if (!initialized) { return; }
			
			try {
				int timeout;
				// Text that is not a whole number, such as "12a" or an empty box, leaves every
				// config unchanged and raises no change event. "30" sets 30 on each config.
				if (int.TryParse(txtConnectionTimeout.Text.Trim(), out timeout)) {
					foreach (MySqlTemplateCfg cfg in typeCfgs) {
						cfg.ConnectionTimeout = timeout;
					}
					this.OnValueChanged(this, e);
				}
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void txtCommandTimeout_TextChanged(object sender, EventArgs e) {
			if (!initialized) { return; }
			
			try {
				int timeout;
				if (int.TryParse(txtCommandTimeout.Text.Trim(), out timeout)) {
					foreach (MySqlTemplateCfg cfg in typeCfgs) {
						cfg.CommandTimeout = timeout;
					}
					this.OnValueChanged(this, e);
				}
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void txtUserName_TextChanged(object sender, EventArgs e) {
			if (!initialized) { return; }
			
			try {
				foreach (MySqlTemplateCfg cfg in typeCfgs) {
					cfg.UserName = txtUserName.Text.Trim();
				}
				this.OnValueChanged(this, e);
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void txtPassword_TextChanged(object sender, EventArgs e) {
			if (!initialized) { return; }
			
			try {
				foreach (MySqlTemplateCfg cfg in typeCfgs) {
					// Unlike the user name and database, the password is stored untrimmed, so
					// leading and trailing spaces are kept. The SQL command below is handled the
					// same way.
					cfg.Password = txtPassword.Text;
				}
				this.OnValueChanged(this, e);
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void txtSqlCommand_TextChanged(object sender, EventArgs e) {
			if (!initialized) { return; }
			
			try {
				foreach (MySqlTemplateCfg cfg in typeCfgs) {
					cfg.SqlCommand = txtSqlCommand.Text;
				}
				this.OnValueChanged(this, e);
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		#endregion Event Handlers 

		#region Methods (1) 

		// Private Methods (1) 

		private void PopulateControls() {
			// Each box is given a list holding one value per MySQL config. The host picker, by
			// contrast, receives the full cfgs list, including entries of other types.
			CBControl.SetTextBox(typeCfgs.Select(i => i.UserName).ToList(), txtUserName);
			CBControl.SetTextBox(typeCfgs.Select(i => i.Password).ToList(), txtPassword);
			CBControl.SetTextBox(typeCfgs.Select(i => i.Database).ToList(), txtDatabase);
			CBControl.SetTextBox(typeCfgs.Select(i => i.ConnectionTimeout.ToString()).ToList(), txtConnectionTimeout);
			CBControl.SetTextBox(typeCfgs.Select(i => i.CommandTimeout.ToString()).ToList(), txtCommandTimeout);
			CBControl.SetTextBox(typeCfgs.Select(i => i.SqlCommand).ToList(), txtSqlCommand);
			selectHostCtrl.SetValue(cfgs);
		}
		#endregion Methods 

        /// <summary>
        /// Releases the designer's component container before the base class disposes the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing){
            if (disposing && (components != null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and attaches the TextChanged and TestClicked handlers. The constructor
        /// calls it before subscribing the host picker's AssignClicked and ValueChanged events.
        /// </summary>
        private void InitializeComponent(){
            this.txtDatabase = new ServerManager.Lib.Forms.CBTextBox();
            this.lblSqlDB = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new ServerManager.Lib.Forms.CBTextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new ServerManager.Lib.Forms.CBTextBox();
            this.lblSqlCommand = new System.Windows.Forms.Label();
            this.txtSqlCommand = new ServerManager.Lib.Forms.CBTextBox();
            this.txtCommandTimeout = new ServerManager.Lib.Forms.CBTextBox();
            this.txtConnectionTimeout = new ServerManager.Lib.Forms.CBTextBox();
            this.lblDBCommandTO2 = new System.Windows.Forms.Label();
            this.lblDBConnectionTO2 = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.lblLogon = new System.Windows.Forms.Label();
            this.lblCommandTO = new System.Windows.Forms.Label();
            this.lblConnectionTO = new System.Windows.Forms.Label();
            this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
            this.SuspendLayout();
            this.txtDatabase.Location = new System.Drawing.Point(352, 88);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(144, 20);
            this.txtDatabase.TabIndex = 8;
            this.txtDatabase.TextChanged += new System.EventHandler(this.txtDatabase_TextChanged);
            this.lblSqlDB.AutoSize = true;
            this.lblSqlDB.Location = new System.Drawing.Point(288, 91);
            this.lblSqlDB.Name = "lblSqlDB";
            this.lblSqlDB.Size = new System.Drawing.Size(56, 13);
            this.lblSqlDB.TabIndex = 7;
            this.lblSqlDB.Text = "&Database:";
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(30, 115);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 4;
            this.lblPassword.Text = "&Password:";
            this.txtPassword.Location = new System.Drawing.Point(88, 112);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(168, 20);
            this.txtPassword.TabIndex = 5;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(28, 91);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(58, 13);
            this.lblUserName.TabIndex = 2;
            this.lblUserName.Text = "&Username:";
            this.txtUserName.Location = new System.Drawing.Point(88, 88);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(168, 20);
            this.txtUserName.TabIndex = 3;
            this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            this.lblSqlCommand.AutoSize = true;
            this.lblSqlCommand.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSqlCommand.Location = new System.Drawing.Point(8, 168);
            this.lblSqlCommand.Name = "lblSqlCommand";
            this.lblSqlCommand.Size = new System.Drawing.Size(147, 14);
            this.lblSqlCommand.TabIndex = 15;
            this.lblSqlCommand.Text = "&SQL Command (optional):";
            this.txtSqlCommand.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtSqlCommand.Location = new System.Drawing.Point(8, 184);
            this.txtSqlCommand.Multiline = true;
            this.txtSqlCommand.Name = "txtSqlCommand";
            this.txtSqlCommand.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtSqlCommand.Size = new System.Drawing.Size(584, 288);
            this.txtSqlCommand.TabIndex = 16;
            this.txtSqlCommand.TextChanged += new System.EventHandler(this.txtSqlCommand_TextChanged);
            this.txtCommandTimeout.Location = new System.Drawing.Point(400, 136);
            this.txtCommandTimeout.Name = "txtCommandTimeout";
            this.txtCommandTimeout.Size = new System.Drawing.Size(48, 20);
            this.txtCommandTimeout.TabIndex = 13;
            this.txtCommandTimeout.TextChanged += new System.EventHandler(this.txtCommandTimeout_TextChanged);
            this.txtConnectionTimeout.Location = new System.Drawing.Point(400, 112);
            this.txtConnectionTimeout.Name = "txtConnectionTimeout";
            this.txtConnectionTimeout.Size = new System.Drawing.Size(48, 20);
            this.txtConnectionTimeout.TabIndex = 10;
            this.txtConnectionTimeout.TextChanged += new System.EventHandler(this.txtConnectionTimeout_TextChanged);
            this.lblDBCommandTO2.AutoSize = true;
            this.lblDBCommandTO2.Location = new System.Drawing.Point(456, 139);
            this.lblDBCommandTO2.Name = "lblDBCommandTO2";
            this.lblDBCommandTO2.Size = new System.Drawing.Size(47, 13);
            this.lblDBCommandTO2.TabIndex = 14;
            this.lblDBCommandTO2.Text = "seconds";
            this.lblDBConnectionTO2.AutoSize = true;
            this.lblDBConnectionTO2.Location = new System.Drawing.Point(456, 115);
            this.lblDBConnectionTO2.Name = "lblDBConnectionTO2";
            this.lblDBConnectionTO2.Size = new System.Drawing.Size(47, 13);
            this.lblDBConnectionTO2.TabIndex = 11;
            this.lblDBConnectionTO2.Text = "seconds";
            this.lblServer.AutoSize = true;
            this.lblServer.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServer.Location = new System.Drawing.Point(8, 64);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(105, 14);
            this.lblServer.TabIndex = 1;
            this.lblServer.Text = "Login Information";
            this.lblLogon.AutoSize = true;
            this.lblLogon.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLogon.Location = new System.Drawing.Point(280, 64);
            this.lblLogon.Name = "lblLogon";
            this.lblLogon.Size = new System.Drawing.Size(132, 14);
            this.lblLogon.TabIndex = 6;
            this.lblLogon.Text = "Connection Properties";
            this.lblCommandTO.AutoSize = true;
            this.lblCommandTO.Location = new System.Drawing.Point(288, 139);
            this.lblCommandTO.Name = "lblCommandTO";
            this.lblCommandTO.Size = new System.Drawing.Size(97, 13);
            this.lblCommandTO.TabIndex = 12;
            this.lblCommandTO.Text = "E&xecution time-out:";
            this.lblConnectionTO.AutoSize = true;
            this.lblConnectionTO.Location = new System.Drawing.Point(288, 115);
            this.lblConnectionTO.Name = "lblConnectionTO";
            this.lblConnectionTO.Size = new System.Drawing.Size(104, 13);
            this.lblConnectionTO.TabIndex = 9;
            this.lblConnectionTO.Text = "Connection &time-out:";
            this.selectHostCtrl.Location = new System.Drawing.Point(8, 8);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
            this.selectHostCtrl.TabIndex = 0;
            this.selectHostCtrl.Text = "&Server name (e.g. MySqlServer):";
            this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
            this.AutoScroll = true;
            this.Controls.Add(this.selectHostCtrl);
            this.Controls.Add(this.lblCommandTO);
            this.Controls.Add(this.lblConnectionTO);
            this.Controls.Add(this.lblLogon);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.txtCommandTimeout);
            this.Controls.Add(this.txtConnectionTimeout);
            this.Controls.Add(this.lblDBCommandTO2);
            this.Controls.Add(this.lblDBConnectionTO2);
            this.Controls.Add(this.lblSqlCommand);
            this.Controls.Add(this.txtSqlCommand);
            this.Controls.Add(this.txtDatabase);
            this.Controls.Add(this.lblSqlDB);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.txtUserName);
            this.Name = "MySqlTemplateCfgCtrl";
            this.Size = new System.Drawing.Size(600, 480);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private ServerManager.Lib.Forms.CBTextBox txtDatabase;
        private System.Windows.Forms.Label lblSqlDB;
        private System.Windows.Forms.Label lblPassword;
        private ServerManager.Lib.Forms.CBTextBox txtPassword;
        private System.Windows.Forms.Label lblUserName;
        private ServerManager.Lib.Forms.CBTextBox txtUserName;
        private System.Windows.Forms.Label lblSqlCommand;
        private ServerManager.Lib.Forms.CBTextBox txtSqlCommand;
        private ServerManager.Lib.Forms.CBTextBox txtCommandTimeout;
        private ServerManager.Lib.Forms.CBTextBox txtConnectionTimeout;
        private System.Windows.Forms.Label lblDBCommandTO2;
        private System.Windows.Forms.Label lblDBConnectionTO2;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.Label lblLogon;
        private System.Windows.Forms.Label lblCommandTO;
        private System.Windows.Forms.Label lblConnectionTO;
        private ServerManager.Lib.Hosts.SelectHostCtrl2 selectHostCtrl;
    }
}
