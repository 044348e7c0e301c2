/*
 * Edits one or more Active Directory templates at once in a Windows Forms panel. Setting Values or
 * Value keeps the full list in cfgs, filters the Active Directory configs into typeCfgs, and fills
 * the controls with initialized cleared so the change handlers stay quiet. Afterwards each edit is
 * written to every config in typeCfgs and raised through OnValueChanged. The read-only connection
 * string is rebuilt from the selected host and each path, and the host selector's test runs a live
 * ActiveDirectoryMonitor against one template.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Linq;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.ActiveDirectory;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.DirectoryServices;


namespace ServerManager.Lib.Templates.ServerMonitors.ActiveDirectory
{
	public class ActiveDirectoryTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
	{
		private IContainer components;
        /// <summary>
        /// The Active Directory subset of cfgs that the edit handlers write to; other config types
        /// stay in cfgs but are never changed here.
        /// </summary>
        private List<ActiveDirectoryTemplateCfg> typeCfgs = new List<ActiveDirectoryTemplateCfg>();
		private CBComboBox cbxDomain;
		private Label lblDomain;
		private CBTextBox txtConnectionString;
		private Label lblConnectionString;
		private CBTextBox txtPath;
		private Label lblPath;
		private CheckBox chkAuthenticate;
		private CBTextBox txtPassword;
		private Label lblPassword;
		private CBTextBox txtUserName;
		private Label lblUserName;
		private Panel pnlAuthenticate;
		private SelectHostCtrl2 selectHostCtrl;
        
		public ActiveDirectoryTemplateCfgCtrl()
		{
			this.InitializeComponent();

			// These subscriptions come in addition to the ones InitializeComponent attaches, so
			// ValueChanged ends up with two handlers.
			this.selectHostCtrl.AssignClicked += new SelectHostCtrl2.AssignClickedDelegate(this.AssignClicked);
            this.selectHostCtrl.ValueChanged += new SelectHostCtrl2.ValueChangedDelegate(this.SelectedHostChanged);
		}
		
		public override void Initialize(ServerManager.Lib.Dat.Dats dats)
		{
			base.Initialize(dats);
			this.selectHostCtrl.Initialize(dats);
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<TemplateCfg> Values
		{
			get
			{
				return this.cfgs;
			}
			set
			{
				// A null list becomes an empty one, so the Linq filter below always has a list to
				// run on.
				if (value == null)
					this.cfgs = new List<TemplateCfg>();
				else
					this.cfgs = value;

				this.typeCfgs = cfgs.Where(i => (i.BaseCfg is ActiveDirectoryTemplateCfg)).Select(i => (i.BaseCfg as ActiveDirectoryTemplateCfg)).ToList();
				
				// Filling controls raises their TextChanged and CheckedChanged events; with
				// initialized false the handlers skip writing back into the configs and raising
				// OnValueChanged.
				this.initialized = false;
				this.PopulateControls();
				this.initialized = true;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            get
            {
                // The first entry stands for the selection; with no configs the value is null.
                if ((this.cfgs != null) && (this.cfgs.Count > 0))
                    return this.cfgs[0];

                return null;
            }
            set
            {
				this.cfgs = new List<TemplateCfg>();
				if (value != null)
					this.cfgs.Add(value);

				this.typeCfgs = cfgs.Where(i => (i.BaseCfg is ActiveDirectoryTemplateCfg)).Select(i => (i.BaseCfg as ActiveDirectoryTemplateCfg)).ToList();
			    
                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }
        

        private void selectHostCtrl_ValueChanged(object sender, HostCfg hostCfg)
        {
            try
            {
				this.PopulateConnectionString();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
        {
            try
            {
				// A test runs against one template only, cfgs[0], so a selection of several Active
				// Directory templates is refused with a message.
				if (typeCfgs.Count > 1)
					throw new Exception(ServerManager.Lib.Properties.Resources.STR_SELECT_SINGLE_TEMPLATE);

                this.SetWaitCursor();
				
				TemplateCfg templateCfg = this.cfgs[0];
				
				ActiveDirectoryMonitor monitor = new ActiveDirectoryMonitor(hostCfg, templateCfg, DateTime.Now, null);
				
				// An OK result goes to OnTestComplete; any other state is reported as an alert
				// status carrying the monitor's message.
				MonitorResult monitorResult = monitor.Execute(false, false, false);
				if (monitorResult.MonitorState == MonitorStates.OK)
					this.OnTestComplete(monitorResult, templateCfg, hostCfg);
				else
					this.Status(Priority.Alert, monitorResult.Message);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            // Sits after the try block so the cursor is restored whether the test passed, failed
            // or threw.
            this.SetDefaultCursor();
        }

        private void txtPath_TextChanged(object sender, EventArgs e)
        {
			if (!this.initialized)
				return;

			try
			{
				// The path is trimmed before it is stored; the username, password and domain
				// handlers store the text as typed.
				foreach (ActiveDirectoryTemplateCfg templateCfg in typeCfgs)
					templateCfg.Path = this.txtPath.Text.Trim();
                
				this.OnValueChanged(this, e);

				string host;
				// Any failure reading the selected host's name puts a SERVERNAME placeholder into
				// the preview instead.
				try
				{
					HostCfg hostCfg = this.selectHostCtrl.Value;
					host = hostCfg.Host;
				}
				catch (Exception)
				{
					host = "SERVERNAME";
				}
				
				CBControl.SetTextBox(typeCfgs.Select(i => DirectoryServiceCfg.GetConnectionString(host, i.Path)).ToList(), txtConnectionString);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void chkAuthenticate_CheckedChanged(object sender, EventArgs e)
		{
			// The panel follows the checkbox before the initialized check, so it is also enabled
			// or disabled while controls are being filled.
			this.pnlAuthenticate.Enabled = this.chkAuthenticate.Checked;
            
			if (!this.initialized)
				return;
			
			try
			{
				foreach (ActiveDirectoryTemplateCfg templateCfg in typeCfgs)
					templateCfg.Authenticate = this.chkAuthenticate.Checked;

				this.OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
        
		private void txtUserName_TextChanged(object sender, EventArgs e)
		{
			if (!this.initialized)
				return;
			
			try
			{
				foreach (ActiveDirectoryTemplateCfg templateCfg in typeCfgs)
					templateCfg.UserName = this.txtUserName.Text;

				this.OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void txtPassword_TextChanged(object sender, EventArgs e)
		{
			if (!this.initialized)
				return;

			try
			{
				foreach (ActiveDirectoryTemplateCfg templateCfg in typeCfgs)
					templateCfg.Password = this.txtPassword.Text;

				this.OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		
		private void cbxDomain_TextChanged(object sender, EventArgs e)
		{
			if (!this.initialized)
				return;

			try
			{
				foreach (ActiveDirectoryTemplateCfg templateCfg in typeCfgs)
					templateCfg.Domain = this.cbxDomain.Text;

				this.OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void PopulateControls()
		{
			CBControl.SetTextBox(typeCfgs.Select(i => i.Path).ToList(), txtPath);
			PopulateConnectionString();
			
			CBControl.SetCheckBox(typeCfgs.Select(i => i.Authenticate).ToList(), chkAuthenticate);
			CBControl.SetTextBox(typeCfgs.Select(i => i.UserName).ToList(), txtUserName);
			CBControl.SetTextBox(typeCfgs.Select(i => i.Password).ToList(), txtPassword);
			CBControl.SetComboBox(typeCfgs.Select(i => i.Domain).ToList(), cbxDomain);
            
			// The host selector gets the full cfgs list, not just the Active Directory subset.
			this.selectHostCtrl.SetValue(this.cfgs);
		}
        
		/// <summary>
		/// Called when filling controls and when the selected host changes; it only refreshes the
		/// preview and does not touch the configs.
		/// </summary>
		private void PopulateConnectionString()
		{
			string host;
			try
			{
				HostCfg hostCfg = this.selectHostCtrl.Value;
				host = hostCfg.Host;
			}
			catch (Exception)
			{
				host = "SERVERNAME";
			}
            
			CBControl.SetTextBox(typeCfgs.Select(i => DirectoryServiceCfg.GetConnectionString(host, i.Path)).ToList(), txtConnectionString);
		}
        

		#region Component Designer Generated Code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// The authentication panel starts disabled and is switched by
		/// chkAuthenticate_CheckedChanged; the connection string box is read-only.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblDomain = new System.Windows.Forms.Label();
			this.txtConnectionString = new ServerManager.Lib.Forms.CBTextBox();
			this.lblConnectionString = new System.Windows.Forms.Label();
			this.txtPath = new ServerManager.Lib.Forms.CBTextBox();
			this.lblPath = new System.Windows.Forms.Label();
			this.chkAuthenticate = new System.Windows.Forms.CheckBox();
			this.txtPassword = new ServerManager.Lib.Forms.CBTextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtUserName = new ServerManager.Lib.Forms.CBTextBox();
			this.lblUserName = new System.Windows.Forms.Label();
			this.pnlAuthenticate = new System.Windows.Forms.Panel();
			this.cbxDomain = new ServerManager.Lib.Forms.CBComboBox();
			this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
			this.pnlAuthenticate.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDomain
			// 
			this.lblDomain.AutoSize = true;
			this.lblDomain.Location = new System.Drawing.Point(0, 51);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(46, 13);
			this.lblDomain.TabIndex = 4;
			this.lblDomain.Text = "&Domain:";
			// 
			// txtConnectionString
			// 
			this.txtConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtConnectionString.Location = new System.Drawing.Point(8, 96);
			this.txtConnectionString.Name = "txtConnectionString";
			this.txtConnectionString.ReadOnly = true;
			this.txtConnectionString.Size = new System.Drawing.Size(456, 20);
			this.txtConnectionString.TabIndex = 6;
			// 
			// lblConnectionString
			// 
			this.lblConnectionString.AutoSize = true;
			this.lblConnectionString.Location = new System.Drawing.Point(8, 80);
			this.lblConnectionString.Name = "lblConnectionString";
			this.lblConnectionString.Size = new System.Drawing.Size(92, 13);
			this.lblConnectionString.TabIndex = 5;
			this.lblConnectionString.Text = "&Connection string:";
			// 
			// txtPath
			// 
			this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtPath.Location = new System.Drawing.Point(80, 56);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(384, 20);
			this.txtPath.TabIndex = 4;
			this.txtPath.TextChanged += new System.EventHandler(this.txtPath_TextChanged);
			// 
			// lblPath
			// 
			this.lblPath.AutoSize = true;
			this.lblPath.Location = new System.Drawing.Point(8, 59);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(32, 13);
			this.lblPath.TabIndex = 3;
			this.lblPath.Text = "&Path:";
			// 
			// chkAuthenticate
			// 
			this.chkAuthenticate.AutoSize = true;
			this.chkAuthenticate.Location = new System.Drawing.Point(8, 128);
			this.chkAuthenticate.Name = "chkAuthenticate";
			this.chkAuthenticate.Size = new System.Drawing.Size(86, 17);
			this.chkAuthenticate.TabIndex = 7;
			this.chkAuthenticate.Text = "&Authenticate";
			this.chkAuthenticate.UseVisualStyleBackColor = true;
			this.chkAuthenticate.CheckedChanged += new System.EventHandler(this.chkAuthenticate_CheckedChanged);
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(64, 24);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(116, 20);
			this.txtPassword.TabIndex = 3;
			this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.lblPassword.Location = new System.Drawing.Point(0, 27);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(56, 13);
			this.lblPassword.TabIndex = 2;
			this.lblPassword.Text = "&Password:";
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(64, 0);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(116, 20);
			this.txtUserName.TabIndex = 1;
			this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
			// 
			// lblUserName
			// 
			this.lblUserName.AutoSize = true;
			this.lblUserName.Location = new System.Drawing.Point(0, 3);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(58, 13);
			this.lblUserName.TabIndex = 0;
			this.lblUserName.Text = "&Username:";
			// 
			// pnlAuthenticate
			// 
			this.pnlAuthenticate.Controls.Add(this.cbxDomain);
			this.pnlAuthenticate.Controls.Add(this.lblDomain);
			this.pnlAuthenticate.Controls.Add(this.txtPassword);
			this.pnlAuthenticate.Controls.Add(this.lblPassword);
			this.pnlAuthenticate.Controls.Add(this.txtUserName);
			this.pnlAuthenticate.Controls.Add(this.lblUserName);
			this.pnlAuthenticate.Enabled = false;
			this.pnlAuthenticate.Location = new System.Drawing.Point(24, 152);
			this.pnlAuthenticate.Name = "pnlAuthenticate";
			this.pnlAuthenticate.Size = new System.Drawing.Size(264, 72);
			this.pnlAuthenticate.TabIndex = 8;
			// 
			// cbxDomain
			// 
			this.cbxDomain.FormattingEnabled = true;
			this.cbxDomain.Location = new System.Drawing.Point(64, 48);
			this.cbxDomain.Name = "cbxDomain";
			this.cbxDomain.Size = new System.Drawing.Size(192, 21);
			this.cbxDomain.TabIndex = 5;
			this.cbxDomain.TextChanged += new System.EventHandler(this.cbxDomain_TextChanged);
			// 
			// selectHostCtrl
			// 
			this.selectHostCtrl.Location = new System.Drawing.Point(8, 8);
			this.selectHostCtrl.Name = "selectHostCtrl";
			this.selectHostCtrl.ShowTest = false;
			this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
			this.selectHostCtrl.TabIndex = 0;
			this.selectHostCtrl.Text = "&Server name:";
			this.selectHostCtrl.ValueChanged += new ServerManager.Lib.Hosts.SelectHostCtrl2.ValueChangedDelegate(this.selectHostCtrl_ValueChanged);
			this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
			// 
			// ActiveDirectoryTemplateCfgCtrl
			// 
			this.Controls.Add(this.selectHostCtrl);
			this.Controls.Add(this.pnlAuthenticate);
			this.Controls.Add(this.txtConnectionString);
			this.Controls.Add(this.lblConnectionString);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.chkAuthenticate);
			this.Controls.Add(this.lblPath);
			this.Name = "ActiveDirectoryTemplateCfgCtrl";
			this.Size = new System.Drawing.Size(480, 237);
			this.pnlAuthenticate.ResumeLayout(false);
			this.pnlAuthenticate.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
