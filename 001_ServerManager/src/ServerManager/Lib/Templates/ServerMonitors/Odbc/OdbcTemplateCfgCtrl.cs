/*
 * Editor panel for the ODBC monitor settings of one or more selected templates. Setting Values or
 * Value stores the templates, collects their ODBC configs into typeCfgs, and fills the text boxes
 * while initialized is off. Once filled, each text change writes the same value into every
 * collected config and raises OnValueChanged once. The Test button runs a one-off OdbcMonitor for
 * a single template on the local machine and reports the result as a status message.
 */
#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors.ServerMonitors.Odbc;

#endregion

namespace ServerManager.Lib.Templates.ServerMonitors.Odbc
{
	#region OdbcTemplateCfgCtrl
	public class OdbcTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
	{
		#region Fields
		System.ComponentModel.IContainer components;
		private ServerManager.Lib.Forms.CBTextBox txtConnectionString;
		private System.Windows.Forms.Label lblSqlCommand;
		private ServerManager.Lib.Forms.CBTextBox txtSqlCommand;
		private ServerManager.Lib.Forms.CBTextBox txtCommandTimeout;
		private ServerManager.Lib.Forms.CBTextBox txtConnectionTimeout;
		private System.Windows.Forms.Label lblDBCommandTO2;
		private System.Windows.Forms.Label lblDBConnectionTO2;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Label lblLogon;
		private System.Windows.Forms.Label lblCommandTO;
		private System.Windows.Forms.Label lblConnectionTO;
		private System.Windows.Forms.Label lblConnectionString;
		private System.Windows.Forms.Label lblHelp;
		/// <summary>
		/// Entries whose BaseCfg is not an OdbcTemplateCfg are left out, so edits never reach them.
		/// </summary>
		private List<OdbcTemplateCfg> typeCfgs = new List<OdbcTemplateCfg>();
		#endregion

		#region Construction
		public OdbcTemplateCfgCtrl()
		{
			InitializeComponent();
		}
		#endregion

		#region Properties

		#region Values
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<TemplateCfg> Values
		{
			get { return cfgs; }
			set
			{
				// A null list becomes an empty one, so later code can iterate without a null
				// check.
				if (value == null)
					cfgs = new List<TemplateCfg>();
				else
					cfgs = value;

				// Set local copies
				typeCfgs = cfgs
					.Where(i => i.BaseCfg is OdbcTemplateCfg)
					.Select(i => i.BaseCfg as OdbcTemplateCfg)
					.ToList();

				// While initialized is false the TextChanged handlers return at once, so filling
				// the boxes cannot write back into the configs.
				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}
		#endregion

		#region Value
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TemplateCfg Value
		{
			get
			{
				return (cfgs != null && cfgs.Count > 0) ? cfgs[0] : null;
			}
			set
			{
				// Set local copies
				cfgs = new List<TemplateCfg>();
				// A null value leaves both lists empty, so edits change nothing.
				if (value != null)
					cfgs.Add(value);
				typeCfgs = cfgs
					.Where(i => i.BaseCfg is OdbcTemplateCfg)
					.Select(i => i.BaseCfg as OdbcTemplateCfg)
					.ToList();

				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}
		#endregion

		#endregion

		#region Event Handlers

		private void txtConnectionString_TextChanged(object sender, EventArgs e)
		{
			if (initialized == false) return;

			try
			{
				// The trimmed connection string goes into each config, and one change event
				// follows the loop.
				foreach (var cfg in typeCfgs)
					cfg.ConnectionString = txtConnectionString.Text.Trim();
				OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		private void txtConnectionTimeout_TextChanged(object sender, EventArgs e)
		{
			if (initialized == false) return;

			try
			{
				int connectionTimeout;
				// Non-numeric text is ignored: "45" sets 45 on every config and raises the event,
				// while "" or "4x" changes nothing and raises nothing.
				if (Int32.TryParse(txtConnectionTimeout.Text.Trim(), out connectionTimeout) == true)
				{
					foreach (var cfg in typeCfgs)
						cfg.ConnectionTimeout = connectionTimeout;
					OnValueChanged(this, e);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void txtCommandTimeout_TextChanged(object sender, EventArgs e)
		{
			if (initialized == false) return;

			try
			{
				int commandTimeout;
				if (Int32.TryParse(txtCommandTimeout.Text.Trim(), out commandTimeout) == true)
				{
					foreach (var cfg in typeCfgs)
						cfg.CommandTimeout = commandTimeout;
					OnValueChanged(this, e);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void txtSqlCommand_TextChanged(object sender, EventArgs e)
		{
			if (initialized == false) return;

			try
			{
				// The command is stored untrimmed, which keeps the line breaks typed into the
				// multiline box.
				foreach (var cfg in typeCfgs)
					cfg.SqlCommand = txtSqlCommand.Text;
				OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		private void btnTest_Click(object sender, EventArgs e)
		{
			try
			{
				// With no template, cfgs[0] or the cast below throws, and the catch shows that
				// error.
				if (typeCfgs.Count > 1) throw new Exception("Please select a single template to test.");

				SetWaitCursor();
				ServerManager.Lib.Hosts.HostCfg hostCfg = new ServerManager.Lib.Hosts.HostCfg(dats, Environment.MachineName);
				TemplateCfg cfg = cfgs[0];
				((OdbcTemplateCfg)cfg.BaseCfg).ValidateMonitor();
				// No observer is passed, so the result is reported only through Status: OK maps to
				// Info, and any other state maps to Alert.
				OdbcMonitor monitor = new OdbcMonitor(hostCfg, cfg, DateTime.Now, null);
				ServerManager.Lib.Monitors.MonitorResult monitorResult = monitor.Execute(false, false, false);
				if (monitorResult.MonitorState == ServerManager.Lib.Monitors.MonitorStates.OK)
					Status(ServerManager.Lib.Logging.Priority.Info, monitorResult.Message);
				else
					Status(ServerManager.Lib.Logging.Priority.Alert, monitorResult.Message);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			// This sits after the try and catch, so the default cursor comes back on success and
			// on failure.
			SetDefaultCursor();
		}

		#endregion

		#region PopulateControls
		private void PopulateControls()
		{
			// Each box receives the values from all collected configs; CBControl.SetTextBox
			// decides how differing values appear.
			CBControl.SetTextBox(typeCfgs.Select(i => i.ConnectionString).ToList(), txtConnectionString);
			CBControl.SetTextBox(typeCfgs.Select(i => i.ConnectionTimeout.ToString()).ToList(), txtConnectionTimeout);
			CBControl.SetTextBox(typeCfgs.Select(i => i.CommandTimeout.ToString()).ToList(), txtCommandTimeout);
			CBControl.SetTextBox(typeCfgs.Select(i => i.SqlCommand).ToList(), txtSqlCommand);
		}
		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.txtConnectionString = new ServerManager.Lib.Forms.CBTextBox();
			this.lblSqlCommand = new System.Windows.Forms.Label();
			this.txtSqlCommand = new ServerManager.Lib.Forms.CBTextBox();
			this.txtCommandTimeout = new ServerManager.Lib.Forms.CBTextBox();
			this.txtConnectionTimeout = new ServerManager.Lib.Forms.CBTextBox();
			this.lblDBCommandTO2 = new System.Windows.Forms.Label();
			this.lblDBConnectionTO2 = new System.Windows.Forms.Label();
			this.btnTest = new System.Windows.Forms.Button();
			this.lblLogon = new System.Windows.Forms.Label();
			this.lblCommandTO = new System.Windows.Forms.Label();
			this.lblConnectionTO = new System.Windows.Forms.Label();
			this.lblConnectionString = new System.Windows.Forms.Label();
			this.lblHelp = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtConnectionString
			// 
			this.txtConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtConnectionString.Location = new System.Drawing.Point(16, 40);
			this.txtConnectionString.Name = "txtConnectionString";
			this.txtConnectionString.Size = new System.Drawing.Size(488, 20);
			this.txtConnectionString.TabIndex = 1;
			this.txtConnectionString.TextChanged += new System.EventHandler(this.txtConnectionString_TextChanged);
			// 
			// lblSqlCommand
			// 
			this.lblSqlCommand.AutoSize = true;
			this.lblSqlCommand.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblSqlCommand.Location = new System.Drawing.Point(8, 184);
			this.lblSqlCommand.Name = "lblSqlCommand";
			this.lblSqlCommand.Size = new System.Drawing.Size(147, 14);
			this.lblSqlCommand.TabIndex = 11;
			this.lblSqlCommand.Text = "&SQL Command (optional):";
			// 
			// txtSqlCommand
			// 
			this.txtSqlCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSqlCommand.Location = new System.Drawing.Point(8, 200);
			this.txtSqlCommand.Multiline = true;
			this.txtSqlCommand.Name = "txtSqlCommand";
			this.txtSqlCommand.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtSqlCommand.Size = new System.Drawing.Size(584, 272);
			this.txtSqlCommand.TabIndex = 12;
			this.txtSqlCommand.TextChanged += new System.EventHandler(this.txtSqlCommand_TextChanged);
			// 
			// txtCommandTimeout
			// 
			this.txtCommandTimeout.Location = new System.Drawing.Point(128, 149);
			this.txtCommandTimeout.Name = "txtCommandTimeout";
			this.txtCommandTimeout.Size = new System.Drawing.Size(48, 20);
			this.txtCommandTimeout.TabIndex = 9;
			this.txtCommandTimeout.TextChanged += new System.EventHandler(this.txtCommandTimeout_TextChanged);
			// 
			// txtConnectionTimeout
			// 
			this.txtConnectionTimeout.Location = new System.Drawing.Point(128, 125);
			this.txtConnectionTimeout.Name = "txtConnectionTimeout";
			this.txtConnectionTimeout.Size = new System.Drawing.Size(48, 20);
			this.txtConnectionTimeout.TabIndex = 6;
			this.txtConnectionTimeout.TextChanged += new System.EventHandler(this.txtConnectionTimeout_TextChanged);
			// 
			// lblDBCommandTO2
			// 
			this.lblDBCommandTO2.AutoSize = true;
			this.lblDBCommandTO2.Location = new System.Drawing.Point(184, 152);
			this.lblDBCommandTO2.Name = "lblDBCommandTO2";
			this.lblDBCommandTO2.Size = new System.Drawing.Size(47, 13);
			this.lblDBCommandTO2.TabIndex = 10;
			this.lblDBCommandTO2.Text = "seconds";
			// 
			// lblDBConnectionTO2
			// 
			this.lblDBConnectionTO2.AutoSize = true;
			this.lblDBConnectionTO2.Location = new System.Drawing.Point(184, 128);
			this.lblDBConnectionTO2.Name = "lblDBConnectionTO2";
			this.lblDBConnectionTO2.Size = new System.Drawing.Size(47, 13);
			this.lblDBConnectionTO2.TabIndex = 7;
			this.lblDBConnectionTO2.Text = "seconds";
			// 
			// btnTest
			// 
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTest.Image = global::ServerManager.Lib.Properties.Resources.test;
			this.btnTest.Location = new System.Drawing.Point(512, 38);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(80, 24);
			this.btnTest.TabIndex = 2;
			this.btnTest.Text = "&Test";
			this.btnTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// lblLogon
			// 
			this.lblLogon.AutoSize = true;
			this.lblLogon.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLogon.Location = new System.Drawing.Point(8, 104);
			this.lblLogon.Name = "lblLogon";
			this.lblLogon.Size = new System.Drawing.Size(132, 14);
			this.lblLogon.TabIndex = 4;
			this.lblLogon.Text = "Connection Properties";
			// 
			// lblCommandTO
			// 
			this.lblCommandTO.AutoSize = true;
			this.lblCommandTO.Location = new System.Drawing.Point(16, 152);
			this.lblCommandTO.Name = "lblCommandTO";
			this.lblCommandTO.Size = new System.Drawing.Size(97, 13);
			this.lblCommandTO.TabIndex = 8;
			this.lblCommandTO.Text = "E&xecution time-out:";
			// 
			// lblConnectionTO
			// 
			this.lblConnectionTO.AutoSize = true;
			this.lblConnectionTO.Location = new System.Drawing.Point(16, 128);
			this.lblConnectionTO.Name = "lblConnectionTO";
			this.lblConnectionTO.Size = new System.Drawing.Size(104, 13);
			this.lblConnectionTO.TabIndex = 5;
			this.lblConnectionTO.Text = "Connection &time-out:";
			// 
			// lblConnectionString
			// 
			this.lblConnectionString.AutoSize = true;
			this.lblConnectionString.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblConnectionString.Location = new System.Drawing.Point(8, 16);
			this.lblConnectionString.Name = "lblConnectionString";
			this.lblConnectionString.Size = new System.Drawing.Size(106, 14);
			this.lblConnectionString.TabIndex = 0;
			this.lblConnectionString.Text = "Connection String";
			// 
			// lblHelp
			// 
			this.lblHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblHelp.AutoEllipsis = true;
			this.lblHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblHelp.Location = new System.Drawing.Point(24, 64);
			this.lblHelp.Name = "lblHelp";
			this.lblHelp.Size = new System.Drawing.Size(568, 32);
			this.lblHelp.TabIndex = 3;
			this.lblHelp.Text = "(e.g. Driver={SQL Server Native Client 10.0};Server=myServerAddress;Database=myD" +
				"ataBase;Uid=myUsername;Pwd=myPassword;)";
			// 
			// OdbcTemplateCfgCtrl
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.lblHelp);
			this.Controls.Add(this.lblConnectionString);
			this.Controls.Add(this.lblCommandTO);
			this.Controls.Add(this.lblConnectionTO);
			this.Controls.Add(this.lblLogon);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.txtCommandTimeout);
			this.Controls.Add(this.txtConnectionTimeout);
			this.Controls.Add(this.lblDBCommandTO2);
			this.Controls.Add(this.lblDBConnectionTO2);
			this.Controls.Add(this.lblSqlCommand);
			this.Controls.Add(this.txtSqlCommand);
			this.Controls.Add(this.txtConnectionString);
			this.Name = "OdbcTemplateCfgCtrl";
			this.Size = new System.Drawing.Size(600, 480);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion
	}
	#endregion
}
