using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors;
using ServerManager.Lib.Templates.ServerMonitors.ProcessResources;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Threading;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Monitors.ServerMonitors.ProcessResources
{
	/// <summary>
	/// This control displays the definition of a <see cref="ProcessResourcesMonitor"/> host monitor.
	/// </summary>
	public class ProcessResourcesDocumentViewCtrl : BaseMonitorDocumentViewCtrl
	{
		/// <summary>
		/// Indicates whether the uptime tab control 
		/// has been initialized.
		/// </summary>
		private bool uptimeLoaded;

		/// <summary>
		/// Indicates whether the chart tab control 
		/// has been initialized.
		/// </summary>
		private bool chartLoaded;

		/// <summary>
		/// Retrieves performance counters from host.
		/// </summary>
		private BackgroundWorker worker;

		/// <summary>
		/// The base time used for timing calculations.
		/// </summary>
		private long baseTicks;

		/// <summary>
		/// The interval between retrievals.
		/// </summary>
		private long intervalTicks = 10 * TimeSpan.TicksPerSecond;

		/// <summary>
		/// This is the last know size of the thresholds passed from the server.
		/// </summary>
		private SizeThresholdUnits lastKnownMemoryUnits;

		#region Designer generated code

		private System.Windows.Forms.TabControl tabCtrl;
		private System.Windows.Forms.TabPage tpGeneral;
		private System.Windows.Forms.TabPage tpChart;
		private System.Windows.Forms.TabPage tpUptime;
		private MonitorDetailCtrl generalCtrl;
		private System.Windows.Forms.Button btnRefreshUptime;
		private System.Windows.Forms.TabPage tpRealTime;
		private ChartCtrl chartCtrl;
		private PerformanceChartCtrl perfChartHandles;
		private PerformanceChartCtrl perfChartThreads;
		private PerformanceChartCtrl perfChartMemory;
		private PerformanceChartCtrl perfChartCpu;
		private CBTextBox txtRtInterval;
		private System.Windows.Forms.Label lblRtSeconds;
		private System.Windows.Forms.Label lblRtTimerInterval;
		private System.Windows.Forms.Button btnRtSet;
		private System.Windows.Forms.Label lblError;
		private UpTimeCtrl uptimeCtrl;

		private System.ComponentModel.IContainer components;
		#endregion

		/// <summary>
		/// Constructs a ProcessResources document view control.
		/// </summary>
		public ProcessResourcesDocumentViewCtrl()
		{
			InitializeComponent();

			// The worker polls the host in the background. ReportProgress raises ProgressChanged
			// on the UI thread that created the worker, so the charts are updated in
			// OnRealTimeResultReceived and not in Run.
			worker = new BackgroundWorker();
			worker.WorkerReportsProgress = true;
			worker.WorkerSupportsCancellation = true;
			worker.DoWork += new DoWorkEventHandler(Run);
			worker.ProgressChanged += new ProgressChangedEventHandler(OnRealTimeResultReceived);
		}

		/// <summary>
		/// Initializes the document.
		/// </summary>
		/// <param name="container">Host template container (contains information about the template and host).</param>
		public override void Initialize(HostTemplateContainer container)
		{
			base.Initialize(container);

			// Initialize child controls.
			generalCtrl.Initialize(container, state);
		}

		/// <summary>
		/// Called when the document is being asked to close. 
		/// </summary>
		/// <param name="e">Close event arguments.</param>
		public override void Close(ActiproSoftware.UIStudio.Dock.TabbedMdiWindowClosingEventArgs e)
		{
			CloseRealTimeMonitor();

			base.Close(e);
		}

		/// <summary>
		/// This is called when the monitor is being saved and the monitor's pointer object needs
		/// to be updated.
		/// </summary>
		public override void SynchronizePointerObject()
		{
			base.SynchronizePointerObject();
			generalCtrl.SynchronizePointerObject(container);
		}

		/// <summary>
		/// This method is called when the monitor state is updated.
		/// </summary>
		/// <param name="data">Monitor state update data.</param>
		public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
		{
			base.OnMonitorStateUpdated(data);
			generalCtrl.OnMonitorStateUpdated(data);
		}

		/// <summary>
		/// This method is called before the bar wrapper passes off the command
		/// to the MainBarManager to handle a command click event.
		/// </summary>
		/// <param name="sender">Command sender.</param>
		/// <param name="e">Event arguments.</param>
		/// <returns>True if this method handled the command click; otherwise, false.</returns>
		public override bool MainBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			// Only View.Refresh is handled here. Returning false for any other command lets
			// MainBarManager process it.
			string commandFullName = e.Command.FullName;
			switch (commandFullName)
			{
				case "View.Refresh":
					RefreshState();
					return true;
			}

			return false;
		}

		/// <summary>
		/// This is called when a tab control tab is selected.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void tabCtrl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The chart and uptime tabs load only on their first selection; later reloads go
				// through Refresh. Selecting the real-time tab starts polling once and does
				// nothing while the worker is busy.
				SetWaitCursor();

				if (tabCtrl.SelectedTab == tpChart)
				{
					if (!chartLoaded)
					{
						SetWaitCursor();

						chartCtrl.Initialize(container);
						chartLoaded = true;
					}
				}
				else if (tabCtrl.SelectedTab == tpUptime)
				{
					if (!uptimeLoaded)
					{
						uptimeCtrl.Initialize(container);
						uptimeLoaded = true;
					}
				}
				else if (tabCtrl.SelectedTab == tpRealTime)
				{
					if (!worker.IsBusy)
					{
						StartThread();
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			// This runs after the catch, so the cursor is restored even when loading fails.
			SetDefaultCursor();
		}

		/// <summary>
		/// This is called when the refresh uptime button is clicked.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void btnRefreshUptime_Click(object sender, System.EventArgs e)
		{
			try
			{
				SetWaitCursor();
				uptimeCtrl.Initialize(container);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			SetDefaultCursor();
		}

		/// <summary>
		/// Refresh the current display.
		/// </summary>
		private void RefreshState()
		{
			// The General and real-time tabs have nothing to reload here.
			if (tabCtrl.SelectedTab == tpGeneral)
			{
			}
			else if (tabCtrl.SelectedTab == tpChart)
			{
				chartCtrl.Initialize(container);
			}
			else if (tabCtrl.SelectedTab == tpUptime)
			{
				uptimeCtrl.Initialize(container);
			}
		}

		/// <summary>
		/// This is called when the user is done resizing the page.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void tpRealTime_Resize(object sender, EventArgs e)
		{
			try
			{
				// This lays the four charts out as a 2x2 grid above the interval controls, with
				// 8-pixel gaps. With a 792-pixel client width and the label at 460, each chart is
				// (792 - 24) / 2 = 384 wide and (460 - 24) / 2 = 218 high.
				int height = lblRtTimerInterval.Top;
				int width = (tpRealTime.ClientSize.Width - 24) / 2;
				int subHeight = (height - 24) / 2;

				perfChartCpu.Width = width;
				perfChartCpu.Height = subHeight;

				perfChartMemory.Left = perfChartCpu.Right + 8;
				perfChartMemory.Width = width;
				perfChartMemory.Height = subHeight;

				perfChartThreads.Top = perfChartCpu.Bottom + 8;
				perfChartThreads.Width = width;
				perfChartThreads.Height = subHeight;

				perfChartHandles.Left = perfChartMemory.Left;
				perfChartHandles.Top = perfChartThreads.Top;
				perfChartHandles.Width = width;
				perfChartHandles.Height = subHeight;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// This is called when the set button is clicked.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void btnRtSet_Click(object sender, System.EventArgs e)
		{
			RealTimeIntervalChanged();
		}

		/// <summary>
		/// This is called when the user is typing in the interval text box.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void txtRtInterval_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				RealTimeIntervalChanged();
			}
		}

		/// <summary>
		/// This is called when the real time interval has been changed.
		/// </summary>
		private void RealTimeIntervalChanged()
		{
			try
			{
				// Validate the entered number.
				int interval;
				// Text that does not parse, or a number outside 1-1000 (lblRtSeconds), leaves the
				// interval and the charts unchanged. The sleep in Run gets the interval in ticks,
				// every chart in milliseconds (5 becomes 5000).
				if (int.TryParse(txtRtInterval.Text.Trim(), out interval) && (interval > 0) && (interval <= 1000))
				{
					intervalTicks = interval * TimeSpan.TicksPerSecond;
					perfChartCpu.Interval = interval * 1000;
					perfChartMemory.Interval = interval * 1000;
					perfChartThreads.Interval = interval * 1000;
					perfChartHandles.Interval = interval * 1000;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Detach all chart pointers, stop the data population 
		/// thread and clear all field information.
		/// </summary>
		private void CloseRealTimeMonitor()
		{
			try
			{
				// CancelAsync only sets CancellationPending. The loop keeps showing the wait
				// dialog for as long as the worker reports busy, so closing does not go on while
				// Run may still report progress.
				worker.CancelAsync();
				
				while (worker.IsBusy)
				{
					WaitForm _waitForm = new WaitForm();
					_waitForm.ShowDialog(this, worker, "Closing real-time monitor...");
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// This method runs while the thread is running.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void Run(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Cancellation is only noticed at the top of each pass, after the current
				// retrieval and sleep have finished.
				while (!worker.CancellationPending)
				{
					try
					{
						ProcessResourcesTemplateCfg templateCfg = (ProcessResourcesTemplateCfg)container.TemplateCfg.BaseCfg;
						object[] data = dats.IpcClient.GetProcessResources(container.HostCfg, templateCfg.FileName);
						worker.ReportProgress(0, data);
					}
					catch (Exception ex)
					{
						// A failed retrieval is reported with progress -1 and the exception as
						// UserState, and polling goes on. The handler tests the type of UserState,
						// not the percentage.
						worker.ReportProgress(-1, ex);
					}

					// Put to sleep until the specified data interval.
					baseTicks = CBThread.Sleep(baseTicks, ref intervalTicks, worker);
				}
			}
			catch (Exception)
			{
				// Do nothing.
			}
		}

		/// <summary>
		/// Start the thread for retrieving statistics.
		/// </summary>
		protected virtual void StartThread()
		{
			// The first retrieval runs synchronously on the UI thread. If it throws, the caller
			// shows the error and the worker is not started, so a later selection of the tab calls
			// this method again. The unboxing casts require the host to return a byte, a ulong, a
			// uint and a uint at indexes 0 to 3.
			ProcessResourcesTemplateCfg templateCfg = (ProcessResourcesTemplateCfg)container.TemplateCfg.BaseCfg;
			object[] data = dats.IpcClient.GetProcessResources(container.HostCfg, templateCfg.FileName);

			// Create series'.
			perfChartCpu.AddLine("CPU", Color.Red);

			// Add memory units.
			ulong memory = (ulong) data[1];
			// Format takes memory by ref, but only the returned units are used here.
			lastKnownMemoryUnits = BinarySize.Format(ref memory);
			perfChartMemory.Units = lastKnownMemoryUnits.ToString();
			perfChartMemory.AddLine("Memory", Color.Lime);

			switch (lastKnownMemoryUnits)
			{
				case SizeThresholdUnits.KB:
				case SizeThresholdUnits.MB:
				case SizeThresholdUnits.GB:
					// KB, MB and GB are shown with two decimals. Any other unit keeps the
					// designer's "#" format.
					perfChartMemory.Format = "n2";
					break;
			}

			perfChartThreads.AddLine("Threads", Color.RoyalBlue);
			perfChartHandles.AddLine("Handles", Color.Yellow);

			// Populate data.
			PopulateRealTimeCharts(data);

			// This is taken just before the worker starts, so the first sleep is measured from
			// this moment.
			baseTicks = DateTime.Now.Ticks;
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// This populates the real-time charts with the specified values.
		/// </summary>
		/// <param name="values">Data values (retrieved from the host).</param>
		private void PopulateRealTimeCharts(object[] values)
		{
			// Add CPU.
			perfChartCpu.AddValue(0, (byte) values[0]);

			// Add Memory.
			decimal memory = (ulong)values[1];
			SizeThresholdUnits units = BinarySize.Format(ref memory);
			
			// If the units have changed, recreate the chart.
			if (units != lastKnownMemoryUnits)
			{
				// When the scaled memory moves into another unit, the memory line is removed and
				// added again under the new units. The new line uses a different color from the
				// one added in StartThread.
				lastKnownMemoryUnits = units;

				perfChartMemory.RemoveLine();
				perfChartMemory.Units = units.ToString();
				perfChartMemory.AddLine("Memory", Color.FromArgb(48, 102, 255));
			}

			perfChartMemory.AddValue(0, memory);

			// Add Threads.
			perfChartThreads.AddValue(0, (uint) values[2]);

			// Add Handles.
			perfChartHandles.AddValue(0, (uint) values[3]);
		}

		/// <summary>
		/// This method is called when a period of time has expired and new
		/// performance data has been retrieved.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected void OnRealTimeResultReceived(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				// Results that arrive after CancelAsync are dropped, so the charts are not touched
				// while the view is closing.
				if (worker.CancellationPending)
				{
					return;
				}

				// If there is a caught user exception, propagate it so that it can be shown.
				if (e.UserState is Exception)
				{
					// Rethrowing sends the error to the catch below, which shows its message in
					// lblError. A good result clears that label.
					throw (Exception)e.UserState;
				}

				lblError.Text = string.Empty;
				PopulateRealTimeCharts((object[])e.UserState);

				// Update current time in the charts.
				perfChartCpu.RealTime = true;
				perfChartMemory.RealTime = true;
				perfChartThreads.RealTime = true;
				perfChartHandles.RealTime = true;
			}
			catch (Exception ex)
			{
				lblError.Text = ex.Message;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{	
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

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
			this.tpUptime = new System.Windows.Forms.TabPage();
			this.btnRefreshUptime = new System.Windows.Forms.Button();
			this.tpRealTime = new System.Windows.Forms.TabPage();
			this.lblError = new System.Windows.Forms.Label();
			this.btnRtSet = new System.Windows.Forms.Button();
			this.txtRtInterval = new CBTextBox();
			this.lblRtSeconds = new System.Windows.Forms.Label();
			this.lblRtTimerInterval = new System.Windows.Forms.Label();
			this.perfChartHandles = new PerformanceChartCtrl();
			this.perfChartThreads = new PerformanceChartCtrl();
			this.perfChartMemory = new PerformanceChartCtrl();
			this.perfChartCpu = new PerformanceChartCtrl();
			this.uptimeCtrl = new UpTimeCtrl();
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
			this.chartCtrl.TabIndex = 1;

			// 
			// tpUptime
			// 
			this.tpUptime.Controls.Add(this.uptimeCtrl);
			this.tpUptime.Controls.Add(this.btnRefreshUptime);
			this.tpUptime.Location = new System.Drawing.Point(4, 22);
			this.tpUptime.Name = "tpUptime";
			this.tpUptime.Size = new System.Drawing.Size(792, 510);
			this.tpUptime.TabIndex = 3;
			this.tpUptime.Text = "Uptime";
			this.tpUptime.UseVisualStyleBackColor = true;
			
			// 
			// uptimeCtrl
			// 
			this.uptimeCtrl.Location = new System.Drawing.Point(16, 16);
			this.uptimeCtrl.Name = "uptimeCtrl";
			this.uptimeCtrl.Size = new System.Drawing.Size(400, 200);
			this.uptimeCtrl.TabIndex = 0;
			
			// 
			// btnRefreshUptime
			// 
			this.btnRefreshUptime.Image = Resources.refresh;
			this.btnRefreshUptime.Location = new System.Drawing.Point(24, 224);
			this.btnRefreshUptime.Name = "btnRefreshUptime";
			this.btnRefreshUptime.Size = new System.Drawing.Size(80, 24);
			this.btnRefreshUptime.TabIndex = 1;
			this.btnRefreshUptime.Text = "Refresh";
			this.btnRefreshUptime.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnRefreshUptime.UseVisualStyleBackColor = true;
			this.btnRefreshUptime.Click += new System.EventHandler(this.btnRefreshUptime_Click);
			
			// 
			// tpRealTime
			// 
			this.tpRealTime.Controls.Add(this.lblError);
			this.tpRealTime.Controls.Add(this.btnRtSet);
			this.tpRealTime.Controls.Add(this.txtRtInterval);
			this.tpRealTime.Controls.Add(this.lblRtSeconds);
			this.tpRealTime.Controls.Add(this.lblRtTimerInterval);
			this.tpRealTime.Controls.Add(this.perfChartHandles);
			this.tpRealTime.Controls.Add(this.perfChartThreads);
			this.tpRealTime.Controls.Add(this.perfChartMemory);
			this.tpRealTime.Controls.Add(this.perfChartCpu);
			this.tpRealTime.Location = new System.Drawing.Point(4, 22);
			this.tpRealTime.Name = "tpRealTime";
			this.tpRealTime.Padding = new System.Windows.Forms.Padding(3);
			this.tpRealTime.Size = new System.Drawing.Size(792, 510);
			this.tpRealTime.TabIndex = 4;
			this.tpRealTime.Text = "Real-Time Monitor";
			this.tpRealTime.UseVisualStyleBackColor = true;
			this.tpRealTime.Resize += new System.EventHandler(this.tpRealTime_Resize);
			
			// 
			// lblError
			// 
			this.lblError.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.lblError.ForeColor = Color.Red;
			this.lblError.Location = new System.Drawing.Point(8, 488);
			this.lblError.Name = "lblError";
			this.lblError.Size = new System.Drawing.Size(768, 16);
			this.lblError.TabIndex = 4;
			this.lblError.AutoEllipsis = true;
			
			// 
			// btnRtSet
			// 
			this.btnRtSet.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnRtSet.Location = new System.Drawing.Point(320, 456);
			this.btnRtSet.Name = "btnRtSet";
			this.btnRtSet.Size = new System.Drawing.Size(56, 24);
			this.btnRtSet.TabIndex = 3;
			this.btnRtSet.Text = "Set";
			this.btnRtSet.UseVisualStyleBackColor = true;
			this.btnRtSet.Click += new System.EventHandler(this.btnRtSet_Click);
			
			// 
			// txtRtInterval
			// 
			this.txtRtInterval.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.txtRtInterval.Location = new System.Drawing.Point(88, 457);
			this.txtRtInterval.Name = "txtRtInterval";
			this.txtRtInterval.Size = new System.Drawing.Size(56, 20);
			this.txtRtInterval.TabIndex = 1;
			this.txtRtInterval.Text = "1";
			this.txtRtInterval.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRtInterval_KeyPress);
			
			// 
			// lblRtSeconds
			// 
			this.lblRtSeconds.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblRtSeconds.AutoSize = true;
			this.lblRtSeconds.Location = new System.Drawing.Point(152, 460);
			this.lblRtSeconds.Name = "lblRtSeconds";
			this.lblRtSeconds.Size = new System.Drawing.Size(151, 13);
			this.lblRtSeconds.TabIndex = 2;
			this.lblRtSeconds.Text = "seconds (value range: 1-1000)";
			
			// 
			// lblRtTimerInterval
			// 
			this.lblRtTimerInterval.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblRtTimerInterval.AutoSize = true;
			this.lblRtTimerInterval.Location = new System.Drawing.Point(8, 460);
			this.lblRtTimerInterval.Name = "lblRtTimerInterval";
			this.lblRtTimerInterval.Size = new System.Drawing.Size(77, 13);
			this.lblRtTimerInterval.TabIndex = 0;
			this.lblRtTimerInterval.Text = "&Update speed:";
			
			// 
			// perfChartHandles
			// 
			this.perfChartHandles.Format = "#";
			this.perfChartHandles.Location = new System.Drawing.Point(312, 232);
			this.perfChartHandles.Name = "perfChartHandles";
			this.perfChartHandles.ShowTimerInterval = false;
			this.perfChartHandles.Size = new System.Drawing.Size(301, 216);
			this.perfChartHandles.TabIndex = 3;
			this.perfChartHandles.Title = "Handles";
			this.perfChartHandles.Units = "";
			
			// 
			// perfChartThreads
			// 
			this.perfChartThreads.Format = "#";
			this.perfChartThreads.Location = new System.Drawing.Point(8, 232);
			this.perfChartThreads.Name = "perfChartThreads";
			this.perfChartThreads.ShowTimerInterval = false;
			this.perfChartThreads.Size = new System.Drawing.Size(301, 216);
			this.perfChartThreads.TabIndex = 2;
			this.perfChartThreads.Title = "Threads";
			this.perfChartThreads.Units = "";
			
			// 
			// perfChartMemory
			// 
			this.perfChartMemory.Format = "#";
			this.perfChartMemory.Location = new System.Drawing.Point(312, 8);
			this.perfChartMemory.Name = "perfChartMemory";
			this.perfChartMemory.ShowTimerInterval = false;
			this.perfChartMemory.Size = new System.Drawing.Size(301, 216);
			this.perfChartMemory.TabIndex = 1;
			this.perfChartMemory.Title = "Memory";
			this.perfChartMemory.Units = "MB";
			
			// 
			// perfChartCpu
			// 
			this.perfChartCpu.Format = "#";
			this.perfChartCpu.Location = new System.Drawing.Point(8, 8);
			this.perfChartCpu.Name = "perfChartCpu";
			this.perfChartCpu.ShowTimerInterval = false;
			this.perfChartCpu.Size = new System.Drawing.Size(301, 216);
			this.perfChartCpu.TabIndex = 0;
			this.perfChartCpu.Title = "CPU";

			// 
			// ProcessResourcesDocumentViewCtrl
			// 
			this.Controls.Add(this.tabCtrl);
			this.Name = "ProcessResourcesDocumentViewCtrl";
			this.Size = new System.Drawing.Size(800, 600);
			this.Controls.SetChildIndex(this.tabCtrl, 0);
			this.tabCtrl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpChart.ResumeLayout(false);
			this.tpUptime.ResumeLayout(false);
			this.tpRealTime.ResumeLayout(false);
			this.tpRealTime.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
