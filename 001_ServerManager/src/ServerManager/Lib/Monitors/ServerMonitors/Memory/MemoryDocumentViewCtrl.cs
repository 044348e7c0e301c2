/*
 * Windows Forms view for a memory monitor with three tabs: general details, a historical chart
 * loaded on its first selection, and a real-time chart fed by a BackgroundWorker. Selecting the
 * real-time tab starts the worker once. StartThread sets the chart scale and first point, then Run
 * loops on a worker thread, sampling memory either through the IPC client (proxy mode) or directly
 * over WMI, and passes each sample to the UI thread through ReportProgress. The proxy flag,
 * sampling interval and tick baseline are fields shared by the UI thread and the worker. Closing
 * cancels the worker and waits for it to stop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Templates.ServerMonitors.Memory;
using ServerManager.Lib.Threading;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Monitors.ServerMonitors.Memory
{
    public class MemoryDocumentViewCtrl : BaseMonitorDocumentViewCtrl
    {
        /// <summary>
        /// Set once the historical chart has been initialised, so later tab switches don't reload
        /// it; View.Refresh reloads it explicitly.
        /// </summary>
        private bool chartLoaded;

        /// <summary>
        /// Sampling interval in ticks, one second by default, changed by the chart's timer event
        /// and handed by ref to CBThread.Sleep on each worker pass.
        /// </summary>
        private long intervalTicks = TimeSpan.TicksPerSecond;
        /// <summary>
        /// Built in StartThread, but connected there only when proxy mode is off.
        /// </summary>
        private ManagementScope managementScope;
        /// <summary>
        /// Real-time sampler: Run is its DoWork handler and OnRealTimeResultReceived its
        /// ProgressChanged handler, which is raised through the UI synchronization context.
        /// </summary>
        private BackgroundWorker t;
        /// <summary>
        /// Start tick of the current sleep interval, seeded from DateTime.Now in StartThread and
        /// replaced by each CBThread.Sleep return value.
        /// </summary>
        private long baseTicks;
        /// <summary>
        /// Mirrors chkProxy and is read by the worker on every loop pass, so toggling the box
        /// switches the sampling source during a run.
        /// </summary>
        private bool proxy;

        /// <summary>
        /// Stays false while Initialize sets chkProxy from saved preferences, so the CheckedChanged
        /// that this triggers updates proxy but doesn't write the preference back.
        /// </summary>
        private bool initialized;

        public MemoryDocumentViewCtrl()
        {
            InitializeComponent();

            // Both cancellation and progress support are needed: CloseRealTimeMonitor calls
            // CancelAsync and Run reports every sample through ReportProgress.
            this.t = new BackgroundWorker();
            this.t.WorkerReportsProgress = true;
            this.t.WorkerSupportsCancellation = true;
            this.t.DoWork += new DoWorkEventHandler(Run);
            this.t.ProgressChanged += new ProgressChangedEventHandler(OnRealTimeResultReceived);
        }

        public override void Initialize(HostTemplateContainer container)
        {
            base.Initialize(container);

            generalCtrl.Initialize(container, state);

            chkProxy.Checked = UserPreferencesDat.ProxyWmiCalls;

            initialized = true;
        }

        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            // The worker is stopped before the base close runs, so no progress arrives at a
            // closing view.
            CloseRealTimeMonitor();

            base.Close(e);
        }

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

        public override bool MainBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
        {
            switch (e.Command.FullName)
            {
                case "View.Refresh":
                    // Refresh reloads only the historical chart, and only when its tab is
                    // selected; the real-time chart is left as is.
                    RefreshState();
                    return true;
            }

            return false;
        }

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tabCtrl.SelectedTab == tpChart)
                {
                    if (!chartLoaded)
                    {
                        SetWaitCursor();

                        chartCtrl.Initialize(this.container);

                        chartLoaded = true;
                    }
                }
                else if (tabCtrl.SelectedTab == tpRealTime)
                {
                    // The IsBusy check keeps reselection of the tab from starting a second run,
                    // which RunWorkerAsync would reject with an exception.
                    if (!t.IsBusy)
                    {
                        SetWaitCursor();

                        StartThread();
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            // Reached after both the normal path and the catch, so the wait cursor set above is
            // cleared either way.
            SetDefaultCursor();
        }

        private void RefreshState()
        {
            if (tabCtrl.SelectedTab == tpChart)
            {
                this.chartCtrl.Initialize(this.container);
            }
        }

        private void chkProxy_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                proxy = chkProxy.Checked;

                if (!initialized)
                {
                    return;
                }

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
                // seconds is widened to long by the long constant, so there is no int overflow.
                // Example: 5 s gives 50,000,000 ticks.
                this.intervalTicks = seconds * TimeSpan.TicksPerSecond;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void CloseRealTimeMonitor()
        {
            try
            {
                // CancelAsync only sets CancellationPending; Run checks it at the top of its loop.
                t.CancelAsync();

                // The wait dialog is shown with the worker and shown again while it is still busy,
                // so this method doesn't return until Run has exited.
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

        private void Run(object sender, DoWorkEventArgs e)
        {
            try
            {
                while (!t.CancellationPending)
                {
                    List<decimal> values = new List<decimal>();

                    try
                    {
                        if (proxy)
                        {
                            // Plots sizes[0] minus sizes[1], the same value StartThread uses for
                            // the first point, against a maximum of sizes[0].
                            var sizes = dats.IpcClient.GetMemoryLoad(container.HostCfg);

                            values.Add(ConvertKBToGB(sizes[0] - sizes[1]));
                        }
                        else
                        {
                            MemoryLoad load = OperatingSystemHelper.GetMemory(managementScope);

                            values.Add(ConvertKBToGB(load.Consumed));
                        }

                        // Progress value 0 carries a sample list and -1 carries an exception;
                        // OnRealTimeResultReceived tells them apart by the UserState type.
                        t.ReportProgress(0, values);
                    }
                    catch (Exception ex)
                    {
                        // A failed sample doesn't end the loop: the error reaches the UI and
                        // sampling goes on after the next sleep.
                        t.ReportProgress(-1, ex);
                    }

                    // Each sleep continues from the returned baseline instead of from now, with
                    // the current intervalTicks passed by ref.
                    baseTicks = CBThread.Sleep(baseTicks, ref intervalTicks, t);
                }
            }
            catch (Exception)
            {

            }
        }

        protected virtual void StartThread()
        {
            // The scope is built in both modes, yet only the direct branch below connects it; Run
            // reads through it when proxy is off.
            this.managementScope = WmiHelper.GetManagementScope(container.HostCfg);

            if (proxy)
            {
                var sizes = dats.IpcClient.GetMemoryLoad(container.HostCfg);

                var consumed = sizes[0];
                var free = sizes[1];

                // Chart maximum comes from sizes[0] and the first point from sizes[0] minus
                // sizes[1], both converted to GB.
                perfChart.Maximum = ConvertKBToGB(consumed);
                perfChart.Minimum = 0;
                perfChart.AddLine("Used Physical Memory", Color.FromArgb(48, 102, 255));
                perfChart.AddValue(0, ConvertKBToGB(consumed - free));
            }
            else
            {
                this.managementScope.Connect();

                MemoryLoad load = OperatingSystemHelper.GetMemory(managementScope);

                // Direct mode scales the chart to total memory and starts it at consumed memory.
                perfChart.Maximum = ConvertKBToGB(load.Total);
                perfChart.Minimum = 0;
                perfChart.AddLine("Used Physical Memory", Color.FromArgb(48, 102, 255));
                perfChart.AddValue(0, ConvertKBToGB(load.Consumed));
            }

            // Baseline for the first CBThread.Sleep in Run.
            baseTicks = DateTime.Now.Ticks;

            t.RunWorkerAsync();
        }

        protected void OnRealTimeResultReceived(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Reports that arrive after CancelAsync are dropped.
                if (this.t.CancellationPending)
                {
                    return;
                }

                // Rethrown only so the catch below puts its message in lblError; the chart keeps
                // its earlier points.
                if (e.UserState is Exception)
                {
                    // An exception occurred on the thread

                    throw (Exception)e.UserState;
                }

                // A good sample clears any earlier error text.
                lblError.Text = String.Empty;

                List<decimal> values = (List<decimal>)e.UserState;

                // Index i is the chart line index, so values[0] goes to the single Used Physical
                // Memory line.
                for (int i = 0; i < values.Count; i++)
                {
                    perfChart.AddValue(i, values[i]);
                }

                perfChart.RealTime = true;
            }
            catch (Exception ex)
            {
                lblError.Text = ex.Message;
            }
        }

        /// <summary>
        /// Divides by 1024 twice, turning KB into GB, then rounds to two decimals by formatting
        /// with n2 and parsing back, both in the current culture. Example: 1,572,864 KB gives 1536
        /// MB, then 1.50 GB.
        /// </summary>
        private decimal ConvertKBToGB(ulong value)
        {
            decimal d = ((decimal)value / 1024) / 1024;

            return Convert.ToDecimal(String.Format("{0:n2}", d));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three tab pages and wires the tab, checkbox and chart timer events; the
        /// real-time page holds the chart, the proxy checkbox and a red error label.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new ServerManager.Lib.Monitors.MonitorDetailCtrl();
            this.tpChart = new System.Windows.Forms.TabPage();
            this.chartCtrl = new ServerManager.Lib.Monitors.ServerMonitors.ChartCtrl();
            this.tpRealTime = new System.Windows.Forms.TabPage();
            this.lblError = new System.Windows.Forms.Label();
            this.chkProxy = new System.Windows.Forms.CheckBox();
            this.perfChart = new ServerManager.Lib.Monitors.ServerMonitors.PerformanceChartCtrl();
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
            this.lblError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblError.AutoEllipsis = true;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(16, 488);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(760, 16);
            this.lblError.TabIndex = 2;
            // 
            // chkProxy
            // 
            this.chkProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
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
            this.perfChart.Format = "n2";
            this.perfChart.Location = new System.Drawing.Point(3, 3);
            this.perfChart.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.perfChart.Name = "perfChart";
            this.perfChart.Relative = false;
            this.perfChart.Size = new System.Drawing.Size(786, 453);
            this.perfChart.TabIndex = 0;
            this.perfChart.Title = "Memory Load";
            this.perfChart.Units = "GB";
            this.perfChart.TimerChanged += new ServerManager.Lib.Monitors.ServerMonitors.PerformanceChartCtrl.TimerChangedHandler(this.perfChart_TimerChanged);
            // 
            // MemoryDocumentViewCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "MemoryDocumentViewCtrl";
            this.Size = new System.Drawing.Size(800, 600);
            this.Controls.SetChildIndex(this.tabCtrl, 0);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpChart.ResumeLayout(false);
            this.tpRealTime.ResumeLayout(false);
            this.tpRealTime.PerformLayout();
            this.ResumeLayout(false);

        }

        private IContainer components;
        private TabControl tabCtrl;
        private TabPage tpGeneral;
        private TabPage tpChart;
        private TabPage tpRealTime;
        private MonitorDetailCtrl generalCtrl;
        private ChartCtrl chartCtrl;
        private PerformanceChartCtrl perfChart;
        private CheckBox chkProxy;
        private Label lblError;
    }
}
