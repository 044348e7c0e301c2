/*
 * A monitor document view with a General tab and an Uptime tab. Initialization, pointer sync and
 * monitor state updates go to the base view first and then to the general detail control. Uptime
 * data loads lazily: the first time its tab is selected, again on the Refresh button, and on the
 * View.Refresh command while that tab is showing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.Monitors.ServerMonitors
{
	/// <summary>
	/// A logical monitor for server state
	/// </summary>
	public class ServerMonitorDocumentViewCtrl : BaseMonitorDocumentViewCtrl
	{
		/// <summary>
		/// Set after the first successful load on tab selection so returning to the tab does not
		/// reload; the button and the refresh command bypass it.
		/// </summary>
		private bool uptimeLoaded;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tpGeneral;
		private MonitorDetailCtrl generalCtrl;
		private System.Windows.Forms.TabPage tpUptime;
		private System.Windows.Forms.Button btnRefreshUptime;
		private ServerManager.Lib.Monitors.UpTimeCtrl uptimeCtrl;

		public ServerMonitorDocumentViewCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public override void Initialize(HostTemplateContainer container)
		{
			base.Initialize(container);

			// The general tab gets the same container plus the inherited state, while the uptime
			// control is left untouched until its tab is shown.
			generalCtrl.Initialize(container, state);
		}

		public override void SynchronizePointerObject()
		{
			base.SynchronizePointerObject();

			generalCtrl.SynchronizePointerObject(container);
		}

		#region Events

		public override void OnMonitorStateUpdated(ServerManager.Lib.Ipc.Protocols.Smp.MonitorStateUpdateData data)
		{
			base.OnMonitorStateUpdated(data);

			generalCtrl.OnMonitorStateUpdated(data);
		}

		#region Forms overrides

		/// <summary>
		/// Handles only View.Refresh and returns true to report it consumed; any other command
		/// returns false, leaving it unhandled.
		/// </summary>
		public override bool MainBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			string commandId = e.Command.FullName;

			if (commandId == "View.Refresh")
			{
				RefreshState();

				return true;
			}

			return false;
		}

		#endregion

		#region Internal events

		private void btnRefreshUptime_Click(object sender, EventArgs e)
		{
			try
			{
				SetWaitCursor();

				PopulateUptime();
			}
			catch (Exception err)
			{
				Forms.CBMessageBox.Show(err);
			}

			// Runs whether or not loading failed, because the error is shown first and the cursor
			// restored afterwards.
			SetDefaultCursor();
		}

		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (tabControl.SelectedTab == tpUptime)
				{
					if (!uptimeLoaded)
					{
						SetWaitCursor();

						PopulateUptime();

						// Reached only when PopulateUptime succeeds, so a failed load is retried
						// the next time the tab is selected.
						uptimeLoaded = true;
					}
				}
			}
			catch (Exception err)
			{
				Forms.CBMessageBox.Show(err);
			}

			// Also runs when other tabs are selected, where no wait cursor was set.
			SetDefaultCursor();
		}

		#endregion

		#region Commands

		private void RefreshState()
		{
			// Refresh does nothing while the General tab is shown.
			if (tabControl.SelectedTab == tpUptime)
			{
				PopulateUptime();
			}
		}

		#endregion

		#region Private methods

		private void PopulateUptime()
		{
			// Loading uptime means re-initializing the uptime control with the shared container.
			uptimeCtrl.Initialize(container);
		}

		#endregion

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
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
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.generalCtrl = new ServerManager.Lib.Monitors.MonitorDetailCtrl();
			this.tpUptime = new System.Windows.Forms.TabPage();
			this.btnRefreshUptime = new System.Windows.Forms.Button();
			this.uptimeCtrl = new ServerManager.Lib.Monitors.UpTimeCtrl();
			this.tabControl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpUptime.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tpGeneral);
			this.tabControl.Controls.Add(this.tpUptime);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 64);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(800, 536);
			this.tabControl.TabIndex = 0;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.Add(this.generalCtrl);
			this.tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tpGeneral.Size = new System.Drawing.Size(792, 510);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			this.tpGeneral.UseVisualStyleBackColor = true;
			// 
			// generalCtrl
			// 
			this.generalCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalCtrl.Location = new System.Drawing.Point(3, 3);
			this.generalCtrl.Name = "generalCtrl";
			this.generalCtrl.Size = new System.Drawing.Size(786, 504);
			this.generalCtrl.TabIndex = 0;
			// 
			// tpUptime
			// 
			this.tpUptime.Controls.Add(this.btnRefreshUptime);
			this.tpUptime.Controls.Add(this.uptimeCtrl);
			this.tpUptime.Location = new System.Drawing.Point(4, 22);
			this.tpUptime.Name = "tpUptime";
			this.tpUptime.Size = new System.Drawing.Size(792, 510);
			this.tpUptime.TabIndex = 4;
			this.tpUptime.Text = "Uptime";
			this.tpUptime.UseVisualStyleBackColor = true;
			// 
			// btnRefreshUptime
			// 
			this.btnRefreshUptime.Image = ((System.Drawing.Image)(global::ServerManager.Lib.Properties.Resources.refresh));
			this.btnRefreshUptime.Location = new System.Drawing.Point(24, 224);
			this.btnRefreshUptime.Name = "btnRefreshUptime";
			this.btnRefreshUptime.Size = new System.Drawing.Size(80, 24);
			this.btnRefreshUptime.TabIndex = 3;
			this.btnRefreshUptime.Text = "Refresh";
			this.btnRefreshUptime.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnRefreshUptime.UseVisualStyleBackColor = true;
			this.btnRefreshUptime.Click += new System.EventHandler(this.btnRefreshUptime_Click);
			// 
			// uptimeCtrl
			// 
			this.uptimeCtrl.Location = new System.Drawing.Point(16, 16);
			this.uptimeCtrl.Name = "uptimeCtrl";
			this.uptimeCtrl.Size = new System.Drawing.Size(400, 196);
			this.uptimeCtrl.TabIndex = 0;
			// 
			// ServerMonitorDocumentViewCtrl
			// 
			this.Controls.Add(this.tabControl);
			this.Name = "ServerMonitorDocumentViewCtrl";
			this.Size = new System.Drawing.Size(800, 600);
			this.Controls.SetChildIndex(this.tabControl, 0);
			this.tabControl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpUptime.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
