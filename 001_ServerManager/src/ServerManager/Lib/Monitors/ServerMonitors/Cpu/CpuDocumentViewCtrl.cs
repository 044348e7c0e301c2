/*
 * Shows a monitor as three tabs: general details, a historical chart that loads on first
 * selection, and a real-time CPU load chart fed by a BackgroundWorker. Selecting the real-time tab
 * calls StartThread, which adds one chart line per processor and then starts Run. Run polls loads
 * in a loop and passes each list or exception through ReportProgress to OnRealTimeResultReceived,
 * sleeping between polls by way of baseTicks and intervalTicks. The proxy flag, taken from the
 * checkbox, picks the IPC call or direct WMI for both steps, and Close cancels the worker and
 * waits until it stops.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Management;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Threading;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Logging;


namespace ServerManager.Lib.Monitors.ServerMonitors.Cpu
{
	public class CpuDocumentViewCtrl : BaseMonitorDocumentViewCtrl
	{
		/// <summary>
		/// Set after the first chart load so later tab switches do not reload it; only View.Refresh
		/// reloads it after that.
		/// </summary>
		private bool chartLoaded;

        private ManagementScope managementScope;

        /// <summary>
        /// Created once in the constructor and reused; IsBusy tells whether polling is already
        /// running.
        /// </summary>
        BackgroundWorker t = null;
        /// <summary>
        /// Reference time for the poll sleep, set just before the worker starts and replaced by
        /// each CBThread.Sleep return value.
        /// </summary>
        long baseTicks = 0;
        /// <summary>
        /// Poll interval in ticks, ten seconds by default, changed through the chart's timer event.
        /// </summary>
        long intervalTicks = 10 * TimeSpan.TicksPerSecond;
        /// <summary>
        /// Read on the worker thread by Run and on the UI thread by StartThread to choose the data
        /// source.
        /// </summary>
        bool proxy = false;
        /// <summary>
        /// Stays false while Initialize sets the checkbox, so that programmatic change updates
        /// proxy without saving the preference again.
        /// </summary>
        bool initialized = false;
        private System.ComponentModel.IContainer components = null;
        private TabControl tabCtrl;
        private TabPage tpGeneral;
        private TabPage tpChart;
        private TabPage tpRealTime;
        private MonitorDetailCtrl generalCtrl;
        private ChartCtrl chartCtrl;
        private PerformanceChartCtrl perfChart;
        private CheckBox chkProxy;
        private Label lblError;

		#region Constructor

		/// <summary>
		/// ProgressChanged is wired to OnRealTimeResultReceived so chart updates come through the
		/// worker's progress reports, while Run only collects data.
		/// </summary>
		public CpuDocumentViewCtrl()
		{
            InitializeComponent();

            t = new BackgroundWorker();
            t.WorkerReportsProgress = true;
            t.WorkerSupportsCancellation = true;
            t.DoWork += new DoWorkEventHandler(Run);
            t.ProgressChanged += new ProgressChangedEventHandler(OnRealTimeResultReceived);
		}

		#endregion
		#region IDocumentViewCtrl

        public override void Initialize( HostTemplateContainer container )
		{
            base.Initialize(container);

            generalCtrl.Initialize(container, state);

            // Setting Checked here raises chkProxy_CheckedChanged before initialized is true,
            // which copies the saved preference into proxy.
            chkProxy.Checked = UserPreferencesDat.ProxyWmiCalls;

            initialized = true;
        }

        /// <summary>
        /// The worker is cancelled and awaited before the base close so it does not report into a
        /// closing control.
        /// </summary>
        public override void Close(ActiproSoftware.UIStudio.Dock.TabbedMdiWindowClosingEventArgs e)
        {
            CloseRealTimeMonitor();
            base.Close(e);
        }

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            generalCtrl.SynchronizePointerObject( container );
        }

        public override void OnMonitorStateUpdated( MonitorStateUpdateData data )
		{
            base.OnMonitorStateUpdated(data);
            generalCtrl.OnMonitorStateUpdated( data );
		}

        /// <summary>
        /// Returns true only for View.Refresh; any other command returns false so the caller can
        /// handle it.
        /// </summary>
        public override bool MainBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
        {
            string name = e.Command.FullName;
            switch (name)
            {
                case "View.Refresh":
                    RefreshState();
                    return true;
            }
            return false;
        }

		#endregion
		#region UI Events

		private void tabCtrl_SelectedIndexChanged( object sender, EventArgs e )
		{
			try
			{
                if (tabCtrl.SelectedTab == this.tpChart)
                {
                    if (!this.chartLoaded)
                    {
                        SetWaitCursor();

                        this.chartCtrl.Initialize(base.container);
                        this.chartLoaded = true;
                    }
                }
                else if (tabCtrl.SelectedTab == this.tpRealTime)
                {
                    // RunWorkerAsync throws if the worker is already running, so returning to this
                    // tab leaves the existing polling in place.
                    if (!t.IsBusy)
                    {
                        SetWaitCursor();
                        StartThread();
                    }
                }

			}
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
            }

            // Runs after the catch as well, so the wait cursor is cleared even when loading fails.
            SetDefaultCursor();
		}
        
        /// <summary>
        /// Only the historical chart reloads; on the other tabs a refresh does nothing.
        /// </summary>
        private void RefreshState()
        {
            if (tabCtrl.SelectedTab == tpChart)
            {
                chartCtrl.Initialize(container);
            }
        }

        private void chkProxy_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                proxy = chkProxy.Checked;
                if (!initialized)
                    return;

                UserPreferencesDat.ProxyWmiCalls = chkProxy.Checked;
                UserPreferencesDat.Instance.Save();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        protected void perfChart_TimerChanged(object sender, int seconds)
        {
            try
            {
                // For example 5 seconds gives 50,000,000 ticks; Run passes this field to
                // CBThread.Sleep on each pass, so the change applies from the next sleep.
                intervalTicks = seconds * TimeSpan.TicksPerSecond;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion
        #region CloseRealTimeMonitor

        /// <summary>
        /// CancelAsync only asks Run to stop, so the loop keeps a modal WaitForm open on the worker
        /// until IsBusy clears; if the worker never started, the loop is skipped.
        /// </summary>
        private void CloseRealTimeMonitor()
        {
            try
            {
                t.CancelAsync();
                while (t.IsBusy)
                {
                    WaitForm wf = new WaitForm();
                    wf.ShowDialog(this, t, "Closing real-time monitor...");
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion
        #region Run & OnRealTimeResultReceived & StartThread

        /// <summary>
        /// Runs on the worker thread and builds a new list on each pass, so the list handed to
        /// ReportProgress is never reused.
        /// </summary>
        private void Run(object sender, DoWorkEventArgs e)
        {
            try
            {
                while (!t.CancellationPending)
                {
                    List<int> result = new List<int>();
                    try
                    {
                        if (proxy)
                        {
                            foreach (object[] item in dats.IpcClient.GetCpuLoad(container.HostCfg))
                            {
                                // The third element of each proxy row is unboxed as ushort, the
                                // same position StartThread reads.
                                result.Add( (ushort)item[2] );
                            }
                        }
                        else
                        {
                            foreach (CpuItemResult item in ServerManager.Lib.Wmi.CpuHelper.Get(managementScope))
                            {
                                result.Add( item.LoadPercentage );
                            }
                        }
                        t.ReportProgress( 0, result );
                    }
                    catch (Exception ex)
                    {
                        // A failed poll is reported with percent -1 and the exception as state,
                        // and the loop goes on to the next interval.
                        t.ReportProgress(-1, ex);
                    }
                    baseTicks = CBThread.Sleep(baseTicks, ref intervalTicks, t);
                }
            }
            catch (Exception ex)
            {
                // Only errors outside the per-poll handler reach here; they are logged and the
                // worker ends.
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread before the worker starts, adding one chart line per processor with
        /// its first load value at index count.
        /// </summary>
        protected virtual void StartThread()
        {
            System.Drawing.Color[] colors = new Color[]
            {
                Color.Lime,
                Color.FromArgb(48, 102, 255 ),
                Color.Red,
                Color.Yellow,
                Color.Purple,
                Color.Orange,
                Color.Cyan,
                Color.Fuchsia,
            };
            // Colour index; it goes back to 0 when j + 1 equals the array length, so with eight
            // colours the lines cycle through the first seven.
            int j = 0;

            int count = 0;

            // The scope is built on both paths but connected only on the direct WMI path, which
            // uses it in Run as well.
            this.managementScope = ServerManager.Lib.Wmi.WmiHelper.GetManagementScope(this.container.HostCfg);

            if (proxy)
            {
                foreach (object[] item in dats.IpcClient.GetCpuLoad(container.HostCfg))
                {
                    this.perfChart.AddLine(String.Format("{0} - {1}", item[0], ((string)item[1]).Trim()), colors[j++]);
                    this.perfChart.AddValue(count++, (ushort)item[2]);
                    if (j + 1 == colors.Length)
                        j = 0;
                }
            }
            else
            {
                this.managementScope.Connect();
                foreach (object[] item in ServerManager.Lib.Wmi.CpuHelper.GetEx(this.managementScope))
                {
                    this.perfChart.AddLine(String.Format("{0} - {1}", item[0], ((string)item[1]).Trim()), colors[j++]);
                    this.perfChart.AddValue(count++, (ushort)item[2]);
                    if (j + 1 == colors.Length)
                        j = 0;
                }
            }

            // Set immediately before starting so the first sleep is measured from now.
            baseTicks = DateTime.Now.Ticks;
            t.RunWorkerAsync();
        }

        /// <summary>
        /// Raised through the worker's progress reports; returns early once cancellation is
        /// pending, so data arriving during close is ignored.
        /// </summary>
        protected void OnRealTimeResultReceived(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                if (t.CancellationPending)
                    return;

                // An exception from Run is rethrown so the catch below shows its message in
                // lblError.
                if (e.UserState is Exception)
                    throw (Exception)e.UserState;

                lblError.Text = string.Empty;
                List<int> result = (List<int>)e.UserState;
                // Value i goes to chart line i, which relies on the data source returning
                // processors in the same order StartThread used to add the lines.
                for (int i = 0; i < result.Count; ++i)
                {
                    perfChart.AddValue(i, result[i]);
                }
                this.perfChart.RealTime = true;
            }
            catch (Exception ex)
            {
                lblError.Text = ex.Message;
            }
        }

        #endregion

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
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
            this.generalCtrl = new MonitorDetailCtrl();
            this.tpChart = new System.Windows.Forms.TabPage();
            this.chartCtrl = new ChartCtrl();
            this.tpRealTime = new System.Windows.Forms.TabPage();
            this.lblError = new System.Windows.Forms.Label();
            this.chkProxy = new System.Windows.Forms.CheckBox();
            this.perfChart = new PerformanceChartCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpChart.SuspendLayout();
            this.tpRealTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpChart);
            this.tabCtrl.Controls.Add(this.tpRealTime);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 64);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(800, 536);
            this.tabCtrl.TabIndex = 0;
            this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_SelectedIndexChanged);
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
            this.chartCtrl.TabIndex = 0;
            // 
            // tpRealTime
            // 
            this.tpRealTime.Controls.Add(this.lblError);
            this.tpRealTime.Controls.Add(this.chkProxy);
            this.tpRealTime.Controls.Add(this.perfChart);
            this.tpRealTime.Location = new System.Drawing.Point(4, 22);
            this.tpRealTime.Name = "tpRealTime";
            this.tpRealTime.Padding = new System.Windows.Forms.Padding(3);
            this.tpRealTime.Size = new System.Drawing.Size(792, 510);
            this.tpRealTime.TabIndex = 2;
            this.tpRealTime.Text = "Real-Time Monitor";
            this.tpRealTime.UseVisualStyleBackColor = true;
            // 
            // lblError
            // 
            this.lblError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblError.AutoEllipsis = true;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(16, 488);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(760, 16);
            this.lblError.TabIndex = 3;
            // 
            // chkProxy
            // 
            this.chkProxy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkProxy.AutoSize = true;
            this.chkProxy.Location = new System.Drawing.Point(16, 464);
            this.chkProxy.Name = "chkProxy";
            this.chkProxy.Size = new System.Drawing.Size(580, 17);
            this.chkProxy.TabIndex = 1;
            this.chkProxy.Text = "&Proxy WMI calls through the Server Manager service (may be required when remotel" +
                "y connecting to Server Manager).";
            this.chkProxy.UseVisualStyleBackColor = true;
            this.chkProxy.CheckedChanged += new System.EventHandler(this.chkProxy_CheckedChanged);
            // 
            // perfChart
            // 
            this.perfChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.perfChart.Location = new System.Drawing.Point(3, 3);
            this.perfChart.Name = "perfChart";
            this.perfChart.Relative = false;
            this.perfChart.Size = new System.Drawing.Size(786, 453);
            this.perfChart.TabIndex = 0;
            this.perfChart.Title = "CPU Load";
            this.perfChart.TimerChanged += new PerformanceChartCtrl.TimerChangedHandler(this.perfChart_TimerChanged);
            // 
            // CpuDocumentViewCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "CpuDocumentViewCtrl";
            this.Size = new System.Drawing.Size(800, 600);
            this.Controls.SetChildIndex(this.tabCtrl, 0);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpChart.ResumeLayout(false);
            this.tpRealTime.ResumeLayout(false);
            this.tpRealTime.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

	}
}
