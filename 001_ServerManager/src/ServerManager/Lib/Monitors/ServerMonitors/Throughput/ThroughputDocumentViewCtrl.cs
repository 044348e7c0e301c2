/*
 * Document view for one throughput monitor, with General, Historical Chart and Uptime tabs.
 * General is filled on Initialize and kept current through the state-update and pointer-sync
 * overrides. The chart and uptime tabs load only when first selected. The View.Refresh command
 * reloads whichever tab is showing.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates.ServerMonitors.Throughput;

#endregion

namespace ServerManager.Lib.Monitors.ServerMonitors.Throughput
{
	public class ThroughputDocumentViewCtrl : BaseMonitorDocumentViewCtrl
	{
		/// <summary>
		/// Set when the tab is first loaded, so later selections don't reload it.
		/// </summary>
		bool chartLoaded = false;
		bool uptimeLoaded = false;
		private IContainer components = null;
		private TabControl tabCtrl;
		private TabPage tpGeneral;
		private TabPage tpChart;
		private ServerManager.Lib.Monitors.MonitorDetailCtrl generalCtrl;
		private ChartCtrl chartCtrl;
		private TabPage tpUptime;
		private Button btnRefreshUptime;
		private ServerManager.Lib.Monitors.UpTimeCtrl uptimeCtrl;

		#region Construction

		public ThroughputDocumentViewCtrl() : base()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The base call must run first; it supplies the container and state passed to the General
		/// tab.
		/// </summary>
		public override void Initialize( HostTemplateContainer container )
		{
			base.Initialize( container );
			
			generalCtrl.Initialize( container, state );
		}

		public override void SynchronizePointerObject()
		{
			base.SynchronizePointerObject();

			generalCtrl.SynchronizePointerObject( container );
		}

		public override void OnMonitorStateUpdated( MonitorStateUpdateData data )
		{
			base.OnMonitorStateUpdated( data );

			generalCtrl.OnMonitorStateUpdated( data );
		}

		/// <summary>
		/// Returning true marks View.Refresh as handled; other commands are left for other
		/// handlers.
		/// </summary>
		public override bool MainBarManager_CommandClick( object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e )
		{
			string fullname = e.Command.FullName;

			if( fullname == "View.Refresh" )
			{
				RefreshState();

				return true;
			}

			return false;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The default cursor is restored after the catch, so a load error still clears the wait
		/// cursor. A failed load leaves its flag false, so the next selection retries.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				SetWaitCursor();

				if( tabCtrl.SelectedTab == tpChart )
				{
					if( !chartLoaded )
					{
						SetWaitCursor();

						chartCtrl.Initialize( container );
						chartLoaded = true;
					}
				}
				else if( tabCtrl.SelectedTab == tpUptime )
				{
					if( !uptimeLoaded )
					{
						uptimeCtrl.Initialize( container );
						uptimeLoaded = true;
					}
				}
			}
			catch( Exception exc )
			{
				CBMessageBox.Show( exc );
			}

			SetDefaultCursor();
		}

		/// <summary>
		/// Reloads uptime on every click, unlike tab selection, which loads it only once.
		/// </summary>
		private void btnRefreshUptime_Click( object sender, EventArgs e )
		{
			try
			{
				SetWaitCursor();

				uptimeCtrl.Initialize( container );
			}
			catch( Exception exc )
			{
				CBMessageBox.Show( exc );
			}

			SetDefaultCursor();
		}
		
		/// <summary>
		/// The General tab gets no reload here; it updates through OnMonitorStateUpdated.
		/// </summary>
		private void RefreshState()
		{
			if( tabCtrl.SelectedTab == tpGeneral )
			{
			}
			else if( tabCtrl.SelectedTab == tpChart )
			{
				chartCtrl.Initialize( container );
			}
			else if( tabCtrl.SelectedTab == tpUptime )
			{
				uptimeCtrl.Initialize( container );
			}
		}

		#endregion

		#region IDisposable Members

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.generalCtrl = new ServerManager.Lib.Monitors.MonitorDetailCtrl();
			this.tpChart = new System.Windows.Forms.TabPage();
			this.chartCtrl = new ServerManager.Lib.Monitors.ServerMonitors.ChartCtrl();
			this.tpUptime = new System.Windows.Forms.TabPage();
			this.btnRefreshUptime = new System.Windows.Forms.Button();
			this.uptimeCtrl = new ServerManager.Lib.Monitors.UpTimeCtrl();
			this.tabCtrl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpChart.SuspendLayout();
			this.tpUptime.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabCtrl
			// 
			this.tabCtrl.Controls.Add(this.tpGeneral);
			this.tabCtrl.Controls.Add(this.tpChart);
			this.tabCtrl.Controls.Add(this.tpUptime);
			this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabCtrl.Location = new System.Drawing.Point(0, 64);
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			this.tabCtrl.Size = new System.Drawing.Size(800, 536);
			this.tabCtrl.TabIndex = 0;
			this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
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
			// tpChart
			// 
			this.tpChart.Controls.Add(this.chartCtrl);
			this.tpChart.Location = new System.Drawing.Point(4, 22);
			this.tpChart.Name = "tpChart";
			this.tpChart.Padding = new System.Windows.Forms.Padding(3);
			this.tpChart.Size = new System.Drawing.Size(792, 510);
			this.tpChart.TabIndex = 1;
			this.tpChart.Text = "Historical Chart";
			this.tpChart.UseVisualStyleBackColor = true;
			// 
			// chartCtrl
			// 
			this.chartCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chartCtrl.Location = new System.Drawing.Point(3, 3);
			this.chartCtrl.Name = "chartCtrl";
			this.chartCtrl.Size = new System.Drawing.Size(786, 504);
			this.chartCtrl.TabIndex = 1;
			// 
			// tpUptime
			// 
			this.tpUptime.Controls.Add(this.uptimeCtrl);
			this.tpUptime.Controls.Add(this.btnRefreshUptime);
			this.tpUptime.Location = new System.Drawing.Point(4, 22);
			this.tpUptime.Name = "tpUptime";
			this.tpUptime.Size = new System.Drawing.Size(792, 510);
			this.tpUptime.TabIndex = 4;
			this.tpUptime.Text = "Uptime";
			this.tpUptime.UseVisualStyleBackColor = true;
			// 
			// btnRefreshUptime
			// 
			this.btnRefreshUptime.Image = global::ServerManager.Lib.Properties.Resources.refresh;
			this.btnRefreshUptime.Location = new System.Drawing.Point(24, 224);
			this.btnRefreshUptime.Name = "btnRefreshUptime";
			this.btnRefreshUptime.Size = new System.Drawing.Size(80, 24);
			this.btnRefreshUptime.TabIndex = 1;
			this.btnRefreshUptime.Text = "Refresh";
			this.btnRefreshUptime.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnRefreshUptime.UseVisualStyleBackColor = true;
			this.btnRefreshUptime.Click += new System.EventHandler(this.btnRefreshUptime_Click);
			// 
			// uptimeCtrl
			// 
			this.uptimeCtrl.Location = new System.Drawing.Point(16, 16);
			this.uptimeCtrl.Name = "uptimeCtrl";
			this.uptimeCtrl.Size = new System.Drawing.Size(400, 200);
			this.uptimeCtrl.TabIndex = 0;
			// 
			// ThroughputDocumentViewCtrl
			// 
			this.Controls.Add(this.tabCtrl);
			this.Name = "ThroughputDocumentViewCtrl";
			this.Size = new System.Drawing.Size(800, 600);
			this.Controls.SetChildIndex(this.tabCtrl, 0);
			this.tabCtrl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpChart.ResumeLayout(false);
			this.tpUptime.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
