/*
 * Dashboard control that shows download and upload throughput on two gauges for the first enabled
 * throughput template and host. RefreshView picks that pair, subscribes to its monitor-complete
 * events, and reads the cached state. It shows that state or asks the server to run the monitor.
 * Finished runs come back through IpcClient_OnServerMonitorComplete, which marshals to the UI
 * thread and calls PopulateResult to set the gauges. When no pair exists it shows a button that
 * creates a throughput template. Initialize must be called first, because every path uses dats.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Templates;

#endregion

namespace ServerManager.Lib.Monitors.ServerMonitors.Throughput
{
	public class ThroughputCtrl : CBCtrl
	{
		#region Private Member Variables

		/// <summary>
		/// Set by Initialize; the IPC client and template list are reached through it.
		/// </summary>
		private Dat.Dats dats = null;
		/// <summary>
		/// The host and template pair on display, or null when none is configured.
		/// </summary>
		private HostTemplateContainer container = null;
		/// <summary>
		/// Non-null exactly while the handler is attached, so it also marks whether a subscription
		/// is active.
		/// </summary>
		private IpcClient.OnServerMonitorCompleteHandler onServerMonitorComplete = null;
		private System.ComponentModel.IContainer components = null;
		private Panel pnlDetail;
		private Label lblThroughputUp;
		private Label lblThroughputDown;
		private AquaControls.AquaGauge downloadThroughputCtrl;
		private AquaControls.AquaGauge uploadThroughputCtrl;
		private Button btnConfigureThroughput;
		private WaitingCtrl waitingCtrl;

		#endregion

		#region Construction

		public ThroughputCtrl()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Methods

		public void Initialize( Dat.Dats dats )
		{
			this.dats = dats;

			RefreshView( false );
		}

		/// <summary>
		/// Unsubscribes the current pair and detaches the handler; the null checks let it run when
		/// nothing is attached.
		/// </summary>
		public override void Close()
		{
			if( container != null )
			{
				dats.IpcClient.UnSubscribeFromMonitorComplete( container.HostCfg.Id, container.TemplateCfg.Id );
			}

			if( onServerMonitorComplete != null )
			{
				dats.IpcClient.OnServerMonitorComplete -= onServerMonitorComplete;

				onServerMonitorComplete = null;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Creates a new throughput template under the next free name and opens its editor. It then
		/// forces a refresh whatever the dialog returned.
		/// </summary>
		private void btnConfigureThroughput_Click( object sender, EventArgs e )
		{
			try
			{
				TemplateCfg templateCfg = new TemplateCfg( dats );
				Templates.ServerMonitors.Throughput.ThroughputTemplateCfg cfg = new Templates.ServerMonitors.Throughput.ThroughputTemplateCfg( templateCfg );
				templateCfg.BaseCfg = cfg;
				templateCfg.Name = dats.TemplatesDat.GetNextAvailableName( templateCfg.BaseCfg.Definition.Name );

				Templates.TemplateCfgForm frm = new Templates.TemplateCfgForm( dats, templateCfg );
				frm.ShowDialog( this );

				RefreshView( true );
			}
			catch( Exception exc )
			{
				CBMessageBox.Show( exc );
			}
		}
		/// <summary>
		/// Refreshes with a forced run only when this control has focus and the command is
		/// View.Refresh. It returns false in every case.
		/// </summary>
		public bool CommandClick( ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e )
		{
			if( CBControl.IsFocused( this ) )
			{
				string fullname = e.Command.FullName;

				if( fullname == "View.Refresh" )
				{
					RefreshView( true );
					return false;
				}
			}

			return false;
		}

		private void IpcClient_OnServerMonitorComplete( object sender, BaseMonitorStateDat updatedState, MonitorResult result )
		{
			// Events for other host or template pairs are ignored, and so are events after the
			// display is cleared.
			if( container != null && updatedState.HostCfg.Id == container.HostCfg.Id && updatedState.TemplateCfg.Id == container.TemplateCfg.Id )
			{
				if( this.InvokeRequired )
				{
					// Re-enters this handler on the UI thread asynchronously, because the gauges
					// can only be touched there.
					this.BeginInvoke( new IpcClient.OnServerMonitorCompleteHandler( IpcClient_OnServerMonitorComplete ), new object[] { sender, updatedState, result } );
					return;
				}

				try
				{
					PopulateResult( ( ThroughputResult )updatedState.Result );
				}
				catch( Exception exc )
				{
					CBMessageBox.Show( exc );
				}
			}
		}

		private void RefreshView( bool forceExecution )
		{
			// Kept to detect a switch to a different host or template pair.
			HostTemplateContainer previousContainer = container;

			container = GetHostTemplateContainer();

			if( container == null )
			{
				// container is already null here, so Close only detaches the event handler.
				Close();

				waitingCtrl.Visible = false;
				pnlDetail.Visible = false;
				btnConfigureThroughput.Visible = true;

				return;
			}

			btnConfigureThroughput.Visible = false;

			if( previousContainer != null )
			{
				// if the ids are different

				if( previousContainer.HostCfg.Id != container.HostCfg.Id || previousContainer.TemplateCfg.Id != container.TemplateCfg.Id )
				{
					// Close clears onServerMonitorComplete, so the next block attaches and
					// subscribes again.
					Close();
				}
			}

			if( onServerMonitorComplete == null )
			{
				onServerMonitorComplete = new IpcClient.OnServerMonitorCompleteHandler( IpcClient_OnServerMonitorComplete );
				dats.IpcClient.OnServerMonitorComplete += onServerMonitorComplete;
				dats.IpcClient.SubscribeToMonitorComplete( container.HostCfg, container.TemplateCfg );
			}

			// The cast assumes the server returns throughput state for a throughput template.
			StateDat state = ( StateDat )dats.IpcClient.GetMonitorStateDat( container.HostCfg, container.TemplateCfg );
			MonitorStates monitorState = state.MonitorState;

			// if there is not state available in the state file, then execute the monitor

			if( monitorState == MonitorStates.Initialized || monitorState == MonitorStates.Clear )
			{
				// Initialized or Clear means no stored result exists yet. The run's outcome
				// arrives later through the monitor-complete event.
				Execute();
			}
			else
			{
				if( forceExecution )
				{
					// Execute the monitor again
					Execute();
				}
				else
				{
					PopulateResult( ( ThroughputResult )state.Result );
				}
			}
		}

		/// <summary>
		/// Sends the run request and returns at once; the waiting control stays up until
		/// PopulateResult or the catch block completes it.
		/// </summary>
		private void Execute()
		{
			pnlDetail.Visible = false;
			waitingCtrl.Wait( true );

			try
			{
				dats.IpcClient.Execute( container );
			}
			catch( Exception exc )
			{
				waitingCtrl.Complete( exc.Message );
				CBMessageBox.Show( exc );
			}
		}

		/// <summary>
		/// Returns the first enabled, not disabled host in the first enabled, not disabled
		/// throughput template, in list order. It returns null if there is none.
		/// </summary>
		private HostTemplateContainer GetHostTemplateContainer()
		{
			Templates.TemplateCfg[] templates = dats.TemplatesDat.GetItems( Templates.TemplateTypes.Throughput ).ToArray();

			foreach( Templates.TemplateCfg templateCfg in templates )
			{
				if( templateCfg.EnableDisableCfg.Enabled && !templateCfg.EnableDisableCfg.Disabled )
				{
					HostCfg[] hostTree = templateCfg.GetAssignedHostTree().ToArray();

					foreach( HostCfg hostCfg in hostTree )
					{
						if( hostCfg.EnableDisableCfg.Enabled && !hostCfg.EnableDisableCfg.Disabled )
						{
							return new HostTemplateContainer( hostCfg, templateCfg );
						}
					}
				}
			}

			return null;
		}

		private void PopulateResult( ThroughputResult result )
		{
			MonitorStates state = result.MonitorState;

			// Initialized and Error results carry no usable rates, so only the message is shown.
			if( state == MonitorStates.Initialized || state == MonitorStates.Error )
			{
				pnlDetail.Visible = false;
				waitingCtrl.Complete( string.Format( "{0} {1}", container, result.Message ) );
				return;
			}

			lblThroughputDown.Text = "Down: " + result.DownloadThroughputString;
			lblThroughputUp.Text = "Up: " + result.UploadThroughputString;

			Templates.ServerMonitors.Throughput.ThroughputTemplateCfg templateCfg = ( Templates.ServerMonitors.Throughput.ThroughputTemplateCfg )container.TemplateCfg.BaseCfg;

			// The gauge puts the minimum at its midpoint (50). For example, with a 10 Mbit/s
			// minimum, 5 Mbit/s gives 25 on a red dial, 10 gives 50 and 30 gives 150 capped to
			// 100, both on green. A zero minimum shows 100 on a green dial.
			if( result.DownloadBitsPerSecond < templateCfg.MinimumDownloadBitsPerSecond )
			{
				// calculate as a percent of 50%

				decimal percent = 50m * decimal.Divide( result.DownloadBitsPerSecond, templateCfg.MinimumDownloadBitsPerSecond );

				downloadThroughputCtrl.Value = ( float )percent;
				downloadThroughputCtrl.DialColor = System.Drawing.Color.Red;
			}
			else
			{
				decimal percent = templateCfg.MinimumDownloadBitsPerSecond == 0 ? 2m : decimal.Divide( result.DownloadBitsPerSecond, templateCfg.MinimumDownloadBitsPerSecond );
				percent = 100m * decimal.Divide( percent, 2m );
				percent = Math.Min( percent, 100 );

				downloadThroughputCtrl.Value = ( float )percent;
				downloadThroughputCtrl.DialColor = System.Drawing.Color.Green;
			}

			// Upload uses the same midpoint mapping as download, with the upload minimum.
			if( result.UploadBitsPerSecond < templateCfg.MinimumUploadBitsPerSecond )
			{
				// calculate as a percent of 50%

				decimal percent = 50m * decimal.Divide( result.UploadBitsPerSecond, templateCfg.MinimumUploadBitsPerSecond );

				uploadThroughputCtrl.Value = ( float )percent;
				uploadThroughputCtrl.DialColor = System.Drawing.Color.Red;
			}
			else
			{
				decimal percent = templateCfg.MinimumUploadBitsPerSecond == 0 ? 2m : decimal.Divide( result.UploadBitsPerSecond, templateCfg.MinimumUploadBitsPerSecond );
				percent = 100m * decimal.Divide( percent, 2m );
				percent = Math.Min( percent, 100 );

				uploadThroughputCtrl.Value = ( float )percent;
				uploadThroughputCtrl.DialColor = System.Drawing.Color.Green;
			}

			// don't include the message in the complete message, since the monitor's value will be displayed

			waitingCtrl.Complete();
			pnlDetail.Visible = true;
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
			this.pnlDetail = new System.Windows.Forms.Panel();
			this.lblThroughputUp = new System.Windows.Forms.Label();
			this.lblThroughputDown = new System.Windows.Forms.Label();
			this.downloadThroughputCtrl = new AquaControls.AquaGauge();
			this.uploadThroughputCtrl = new AquaControls.AquaGauge();
			this.btnConfigureThroughput = new System.Windows.Forms.Button();
			this.waitingCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
			this.pnlDetail.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlDetail
			// 
			this.pnlDetail.Controls.Add(this.lblThroughputUp);
			this.pnlDetail.Controls.Add(this.lblThroughputDown);
			this.pnlDetail.Controls.Add(this.downloadThroughputCtrl);
			this.pnlDetail.Controls.Add(this.uploadThroughputCtrl);
			this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDetail.Location = new System.Drawing.Point(0, 0);
			this.pnlDetail.Name = "pnlDetail";
			this.pnlDetail.Size = new System.Drawing.Size(200, 88);
			this.pnlDetail.TabIndex = 10;
			this.pnlDetail.Visible = false;
			// 
			// lblThroughputUp
			// 
			this.lblThroughputUp.AutoEllipsis = true;
			this.lblThroughputUp.Location = new System.Drawing.Point(100, 72);
			this.lblThroughputUp.Name = "lblThroughputUp";
			this.lblThroughputUp.Size = new System.Drawing.Size(100, 13);
			this.lblThroughputUp.TabIndex = 20;
			this.lblThroughputUp.Text = "Up:";
			this.lblThroughputUp.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblThroughputDown
			// 
			this.lblThroughputDown.AutoEllipsis = true;
			this.lblThroughputDown.Location = new System.Drawing.Point(0, 72);
			this.lblThroughputDown.Name = "lblThroughputDown";
			this.lblThroughputDown.Size = new System.Drawing.Size(100, 13);
			this.lblThroughputDown.TabIndex = 19;
			this.lblThroughputDown.Text = "Down:";
			this.lblThroughputDown.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// downloadThroughputCtrl
			// 
			this.downloadThroughputCtrl.DialColor = System.Drawing.Color.Green;
			this.downloadThroughputCtrl.DialText = null;
			this.downloadThroughputCtrl.Glossiness = 100F;
			this.downloadThroughputCtrl.Location = new System.Drawing.Point(16, 0);
			this.downloadThroughputCtrl.MaxValue = 100F;
			this.downloadThroughputCtrl.MinValue = 0F;
			this.downloadThroughputCtrl.Name = "downloadThroughputCtrl";
			this.downloadThroughputCtrl.RecommendedValue = 0F;
			this.downloadThroughputCtrl.Size = new System.Drawing.Size(72, 72);
			this.downloadThroughputCtrl.TabIndex = 18;
			this.downloadThroughputCtrl.TabStop = true;
			this.downloadThroughputCtrl.ThresholdPercent = 0F;
			this.downloadThroughputCtrl.Value = 0F;
			// 
			// uploadThroughputCtrl
			// 
			this.uploadThroughputCtrl.DialColor = System.Drawing.Color.Green;
			this.uploadThroughputCtrl.DialText = null;
			this.uploadThroughputCtrl.Glossiness = 100F;
			this.uploadThroughputCtrl.Location = new System.Drawing.Point(112, 0);
			this.uploadThroughputCtrl.MaxValue = 100F;
			this.uploadThroughputCtrl.MinValue = 0F;
			this.uploadThroughputCtrl.Name = "uploadThroughputCtrl";
			this.uploadThroughputCtrl.RecommendedValue = 0F;
			this.uploadThroughputCtrl.Size = new System.Drawing.Size(72, 72);
			this.uploadThroughputCtrl.TabIndex = 17;
			this.uploadThroughputCtrl.TabStop = true;
			this.uploadThroughputCtrl.ThresholdPercent = 0F;
			this.uploadThroughputCtrl.Value = 0F;
			// 
			// btnConfigureThroughput
			// 
			this.btnConfigureThroughput.Location = new System.Drawing.Point(52, 16);
			this.btnConfigureThroughput.Name = "btnConfigureThroughput";
			this.btnConfigureThroughput.Size = new System.Drawing.Size(96, 48);
			this.btnConfigureThroughput.TabIndex = 21;
			this.btnConfigureThroughput.Text = "Configure Throughput Monitor";
			this.btnConfigureThroughput.UseVisualStyleBackColor = true;
			this.btnConfigureThroughput.Visible = false;
			this.btnConfigureThroughput.Click += new System.EventHandler(this.btnConfigureThroughput_Click);
			// 
			// waitingCtrl
			// 
			this.waitingCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.waitingCtrl.Location = new System.Drawing.Point(0, 0);
			this.waitingCtrl.Name = "waitingCtrl";
			this.waitingCtrl.Size = new System.Drawing.Size(200, 88);
			this.waitingCtrl.TabIndex = 22;
			this.waitingCtrl.Visible = false;
			// 
			// ThroughputCtrl
			// 
			this.Controls.Add(this.btnConfigureThroughput);
			this.Controls.Add(this.waitingCtrl);
			this.Controls.Add(this.pnlDetail);
			this.Name = "ThroughputCtrl";
			this.Size = new System.Drawing.Size(200, 88);
			this.pnlDetail.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
