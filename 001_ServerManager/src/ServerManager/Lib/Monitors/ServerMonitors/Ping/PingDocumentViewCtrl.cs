/*
 * Shows one ping monitor as a tabbed document: a general detail tab, a historical chart, an uptime
 * view and a real-time chart fed by a background worker that pings the host. The chart and uptime
 * tabs load their controls the first time they are selected, and the refresh command or the uptime
 * button reloads them later. Selecting the real-time tab starts the worker, which pings once per
 * interval and passes each round-trip time through ProgressChanged to the chart. The chart's timer
 * setting changes that shared interval while the worker runs, and closing the document cancels the
 * worker and waits for it to stop.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors;
using ServerManager.Lib.Templates.ServerMonitors.Ping;

namespace ServerManager.Lib.Monitors.ServerMonitors.Ping
{
    #region PingDocumentViewCtrl
	public class PingDocumentViewCtrl : BaseMonitorDocumentViewCtrl
	{
		/// <summary>
		/// Equals TimeSpan.TicksPerSecond: a tick is 100 ns, so 10,000,000 ticks make one second.
		/// </summary>
		private const int TICKS_PER_SECOND = 10000000; // do not modify this

		/// <summary>
		/// Set after the chart or uptime control is first initialized, so selecting its tab again
		/// does not reload it.
		/// </summary>
		private bool chartLoaded;
		private bool uptimeLoaded;
		private BackgroundWorker t;
		/// <summary>
		/// Tick at which the current wait started; seeded by StartThread, then written by the
		/// worker thread each cycle.
		/// </summary>
		private long baseTicks;
		/// <summary>
		/// Written on the UI thread by perfChart_TimerChanged and read by the worker in CBSleep.
		/// </summary>
		private long intervalTicks = TimeSpan.TicksPerSecond; /* 1 second */

		#region Controls
		private System.Windows.Forms.TabControl tabCtrl;
		private System.Windows.Forms.TabPage tpGeneral;
		private System.Windows.Forms.TabPage tpChart;
		private System.Windows.Forms.TabPage tpRealTime;
        private System.Windows.Forms.TabPage tpUptime;
		private MonitorDetailCtrl generalCtrl;
        private ChartCtrl chartCtrl;
        private UpTimeCtrl uptimeCtrl;
        private System.Windows.Forms.Button btnRefreshUptime;
        private PerformanceChartCtrl perfChart;
		private System.ComponentModel.IContainer components = null;
		#endregion // Controls

		#region Constructor
		public PingDocumentViewCtrl()
		{
			InitializeComponent();
			// Progress reports carry each ping result to the UI thread, and cancellation lets
			// Close stop the loop.
			t = new BackgroundWorker();
			t.WorkerReportsProgress = true;
			t.WorkerSupportsCancellation = true;
			t.DoWork += new DoWorkEventHandler(Run);
			t.ProgressChanged += new ProgressChangedEventHandler(OnRealTimeResultReceived);
		}
		#endregion

		#region BaseDocumentViewCtrl Overrides
		public override void Initialize(HostTemplateContainer container)
		{
			// This method must be called first.
			base.Initialize(container);
			generalCtrl.Initialize(container, state);
            // Adds the chart line that OnRealTimeResultReceived feeds, labelled with the host's
            // long display name.
            perfChart.AddLine(container.HostCfg.LongDisplay, Color.FromArgb(48, 102, 255));
		}
        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            // Cancels the ping worker and waits for it before the base class closes the document.
            CloseRealTimeMonitor();
            base.Close(e);
        }
        #endregion

		#region BaseMonitorDocumentViewCtrl Overrides
        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            generalCtrl.SynchronizePointerObject(container);
        }
		public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
		{
			base.OnMonitorStateUpdated(data);
			generalCtrl.OnMonitorStateUpdated(data);
		}
        /// <summary>
        /// Only View.Refresh is acted on here and returns true; every other command returns false.
        /// </summary>
        public override Boolean MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            string itemPath = e.Command.FullName;
            // Selected tab specific commands
            switch (itemPath)
            {
                case "View.Refresh":
                    RefreshState();
                    return true;
            }
            return false;
        }
        #endregion

		#region Events
		/// <summary>
		/// Leaving the Real-Time tab does not stop the worker; it keeps running until Close. Any
		/// exception is shown in a message box, and the default cursor is restored either way.
		/// </summary>
		private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				SetWaitCursor();
                // Historical Chart
				if (tabCtrl.SelectedTab == tpChart)
                {
					if (!chartLoaded)
					{
                        SetWaitCursor();
						chartCtrl.Initialize(container);
						chartLoaded = true;
					}
				}
                // Uptime
                if (tabCtrl.SelectedTab == tpUptime)
                {
                    if (!uptimeLoaded)
                    {
                        uptimeCtrl.Initialize(container);
                        uptimeLoaded = true;
                    }
                }
                // Real-Time Monitor
				else if (tabCtrl.SelectedTab == tpRealTime)
				{
					// RunWorkerAsync throws if the worker is already running, which would happen
					// when the tab is selected again.
					if (!t.IsBusy)
						StartThread();
				}
			}
			catch (Exception ex)	{ CBMessageBox.Show(ex);}
			SetDefaultCursor();
		}
        private void btnRefreshUptime_Click(object sender, EventArgs e)
        {
			try
			{
				SetWaitCursor();
                // Reloads the uptime figures every time, unlike the one-time load on tab
                // selection.
                uptimeCtrl.Initialize(container);
			}
			catch (Exception ex)	{ CBMessageBox.Show(ex);}
			SetDefaultCursor();
        }
		#endregion

        #region Private Methods
        /// <summary>
        /// Reloads the chart or uptime control, whichever tab is selected, even if it was never
        /// loaded; the General and Real-Time tabs have nothing to refresh here.
        /// </summary>
        private void RefreshState()
        {
			if (tabCtrl.SelectedTab == tpGeneral) { }
			// Refresh Historical Chart
			else if (tabCtrl.SelectedTab == tpChart)
                chartCtrl.Initialize(container);
			// Refresh Uptime
			else if (tabCtrl.SelectedTab == tpUptime)
                uptimeCtrl.Initialize(container);
			// Refresh Real-Time Monitor
			else if (tabCtrl.SelectedTab == tpRealTime) { }
        }
		private void CloseRealTimeMonitor()
		{
			try
			{
				// CancelAsync only sets CancellationPending, so the worker can take up to about
				// one ping timeout plus 100 ms to exit; the modal wait form is shown again for as
				// long as IsBusy stays true.
				t.CancelAsync();
				while (t.IsBusy)
				{
					WaitForm form = new WaitForm();
					form.ShowDialog(this, t, "Closing real-time monitor...");
				}
			}
			catch (Exception ex)	{ CBMessageBox.Show(ex);}
		}
		protected void perfChart_TimerChanged(object sender, Int32 seconds)
		{
			try
			{
				// E.g. 5 seconds gives 50,000,000 ticks. CBSleep rereads this field every 100 ms,
				// so the change applies to the wait already in progress.
				intervalTicks = seconds * TICKS_PER_SECOND;
			}
			catch (Exception ex)	{ CBMessageBox.Show(ex);}
		}
		/// <summary>
		/// Each cycle pings with the template's timeout and buffer size, reports the round trip in
		/// milliseconds, then waits for the next tick. A thrown or unsuccessful ping is reported as
		/// 0.
		/// </summary>
		private void Run(object sender, DoWorkEventArgs e)
		{
			System.Net.NetworkInformation.Ping p;
			int responseTime;

			try
			{
				while (!t.CancellationPending)
				{
					p = new System.Net.NetworkInformation.Ping();
					responseTime = 0;
					try
					{
						PingTemplateCfg cfg = (PingTemplateCfg)container.TemplateCfg.BaseCfg;
						PingReply reply = p.Send(container.HostCfg.Host, (int)cfg.Timeout, new byte[cfg.BufferLength]);
						if (reply.Status == IPStatus.Success)
							responseTime = Convert.ToInt32(reply.RoundtripTime);
					}
					catch (Exception) { }
					// The percent argument is always 0; the value travels in UserState.
					t.ReportProgress(0, responseTime);
					// Feeding the returned deadline back in as the next base keeps pings on a
					// fixed schedule instead of drifting by each ping's duration.
					baseTicks = CBSleep(baseTicks);
				}
			}
			catch (Exception) {	}
		}
		/// <summary>
		/// Example: start at T with a 1 s interval after a 300 ms ping, so it sleeps about 700 ms
		/// in 100 ms steps and returns T+1 s. If the ping took longer than the interval, the
		/// deadline has already passed and it returns at once.
		/// </summary>
		private long CBSleep(long startTicks)
		{
			long nextTicks = startTicks + intervalTicks;
			while (!t.CancellationPending && DateTime.Now.Ticks < nextTicks)
			{
				System.Threading.Thread.Sleep(100);
				nextTicks = startTicks + intervalTicks;
			}
			return nextTicks;
		}
		protected virtual void StartThread()
		{
			// The first deadline falls one interval after the worker starts.
			baseTicks = DateTime.Now.Ticks;
			t.RunWorkerAsync();
		}
		protected void OnRealTimeResultReceived(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				// Drops results that arrive after cancellation was requested, e.g. while closing.
				if (t.CancellationPending)
					return;
				// Run always reports an int in UserState, so this unboxing cast matches.
				Int32 value = (Int32)e.UserState;
				perfChart.AddValue(value);
				perfChart.RealTime = true;
			}
			catch (Exception ex)	{ CBMessageBox.Show(ex);}
		}
		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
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
            this.tpRealTime = new System.Windows.Forms.TabPage();
            this.perfChart = new ServerManager.Lib.Monitors.ServerMonitors.PerformanceChartCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpChart.SuspendLayout();
            this.tpUptime.SuspendLayout();
            this.tpRealTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpChart);
            this.tabCtrl.Controls.Add(this.tpUptime);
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
            // tpUptime
            // 
            this.tpUptime.Controls.Add(this.btnRefreshUptime);
            this.tpUptime.Controls.Add(this.uptimeCtrl);
            this.tpUptime.Location = new System.Drawing.Point(4, 22);
            this.tpUptime.Name = "tpUptime";
            this.tpUptime.Size = new System.Drawing.Size(792, 510);
            this.tpUptime.TabIndex = 3;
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
            // tpRealTime
            // 
            this.tpRealTime.Controls.Add(this.perfChart);
            this.tpRealTime.Location = new System.Drawing.Point(4, 22);
            this.tpRealTime.Name = "tpRealTime";
            this.tpRealTime.Padding = new System.Windows.Forms.Padding(3);
            this.tpRealTime.Size = new System.Drawing.Size(792, 510);
            this.tpRealTime.TabIndex = 2;
            this.tpRealTime.Text = "Real-Time Monitor";
            this.tpRealTime.UseVisualStyleBackColor = true;
            // 
            // perfChart
            // 
            this.perfChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.perfChart.Format = "#";
            this.perfChart.Location = new System.Drawing.Point(3, 3);
            this.perfChart.Name = "perfChart";
            this.perfChart.ShowTimerInterval = false;
            this.perfChart.Size = new System.Drawing.Size(786, 504);
            this.perfChart.TabIndex = 1;
            this.perfChart.Title = "Ping Response Time in Milliseconds";
            this.perfChart.Units = "ms";
            this.perfChart.TimerChanged += new ServerManager.Lib.Monitors.ServerMonitors.PerformanceChartCtrl.TimerChangedHandler(this.perfChart_TimerChanged);
            // 
            // PingDocumentViewCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "PingDocumentViewCtrl";
            this.Size = new System.Drawing.Size(800, 600);
            this.Controls.SetChildIndex(this.tabCtrl, 0);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpChart.ResumeLayout(false);
            this.tpUptime.ResumeLayout(false);
            this.tpRealTime.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
    #endregion // PingDocumentViewCtrl
}
