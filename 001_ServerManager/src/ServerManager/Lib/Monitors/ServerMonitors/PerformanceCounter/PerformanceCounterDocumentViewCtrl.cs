/*
 * A tabbed document view for one performance counter monitor: General details, Historical Chart,
 * Uptime and Real-Time Monitor. Initialize must run before any tab handler, because it sets
 * container and cfg, which every other method reads. The chart and uptime tabs load only on first
 * selection. Opening the real-time tab starts a BackgroundWorker that polls the counter through
 * the IPC client. Each reading goes back through ProgressChanged to the UI thread, where it is
 * drawn on perfChart. intervalTicks is shared: the UI thread writes it when a new interval is set,
 * and the worker reads it between polls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Threading;

namespace ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter
{
    public class PerformanceCounterDocumentViewCtrl : BaseMonitorDocumentViewCtrl
    {
        /// <summary>
        /// Lazy-load flags so each tab's control is initialized only on its first selection; later
        /// reloads go through RefreshState or the uptime Refresh button.
        /// </summary>
        private bool           uptimeLoaded    = false;
        private bool           chartLoaded     = false;
        private BackgroundWorker t       = null;
        /// <summary>
        /// Polling interval in ticks, one second by default; passed by ref to CBThread.Sleep so a
        /// value set on the UI thread is picked up by the running worker.
        /// </summary>
        private long           intervalTicks   = TimeSpan.TicksPerSecond;
        /// <summary>
        /// Carried across polls: StartThread seeds it with the current time and each loop pass
        /// stores what CBThread.Sleep returns.
        /// </summary>
        private long           baseTicks       = 0;
        private PerformanceCounterTemplateCfg cfg;

        public PerformanceCounterDocumentViewCtrl()
        {
            InitializeComponent();
            // Progress reporting carries each reading (or error) to OnRealTimeResultReceived, and
            // cancellation support lets CloseRealTimeMonitor stop the loop.
            t = new BackgroundWorker();
            t.WorkerReportsProgress     = true;
            t.WorkerSupportsCancellation = true;
            t.DoWork                    += Run;
            t.ProgressChanged           += OnRealTimeResultReceived;
        }

        public override void Initialize(HostTemplateContainer container)
        {
            base.Initialize(container);
            generalCtrl.Initialize(container, state);
            // Throws InvalidCastException if the container's template is not a performance counter
            // template.
            cfg = (PerformanceCounterTemplateCfg)container.TemplateCfg.BaseCfg;
            // Example title: "Processor - % Processor Time - _Total".
            perfChart.Title = string.Format("{0} - {1} - {2}", cfg.Category, cfg.Counter, cfg.Instance);
        }

        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            // The worker is stopped before the base close, so it no longer reports into controls
            // that are being torn down.
            CloseRealTimeMonitor();
            base.Close(e);
        }

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            generalCtrl.SynchronizePointerObject(container);
        }

        /// <summary>
        /// Receive server monitor state updates from IPC server.
        /// </summary>
        public override void OnMonitorStateUpdated(Ipc.Protocols.Smp.MonitorStateUpdateData data)
        {
            base.OnMonitorStateUpdated(data);
            generalCtrl.OnMonitorStateUpdated(data);
        }

        /// <summary>
        /// Returns true only for View.Refresh, telling the caller the command was handled here.
        /// </summary>
        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            switch (e.Command.FullName)
            {
                case "View.Refresh":
                    RefreshState();
                    return true;
            }
            return false;
        }

        #region Event Handlers

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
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
                    // Checking IsBusy keeps the running worker when the tab is reselected;
                    // RunWorkerAsync would throw InvalidOperationException on a busy worker.
                    if (!t.IsBusy)
                        StartThread();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // Reached after success or a shown error alike, so a wait cursor set by the chart load
            // is always cleared.
            SetDefaultCursor();
        }

        private void btnRefreshUptime_Click(object sender, EventArgs e)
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

        #endregion

        /// <summary>
        /// Only the chart and uptime tabs reload; General and Real-Time have nothing to reload
        /// here.
        /// </summary>
        private void RefreshState()
        {
            if (tabCtrl.SelectedTab == tpGeneral)
                return;
            else if (tabCtrl.SelectedTab == tpChart)
                chartCtrl.Initialize(container);
            else if (tabCtrl.SelectedTab == tpUptime)
                uptimeCtrl.Initialize(container);
            else if (tabCtrl.SelectedTab == tpRealTime)
                return;
        }

        #region Real-Time Monitor

        private void btnRtSet_Click(object sender, EventArgs e)
        {
            RealTimeIntervalChanged();
        }

        private void txtRtInterval_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                RealTimeIntervalChanged();
            }
        }

        private void RealTimeIntervalChanged()
        {
            try
            {
                int seconds;
                // Text that does not parse as an integer, or a number outside 1-1000
                // (lblRtSeconds), is ignored, and the current interval stays.
                if (int.TryParse(txtRtInterval.Text.Trim(), out seconds) && (seconds > 0) && (seconds <= 1000))
                {
                    // Example: 5 seconds gives 50,000,000 ticks for the worker and a chart
                    // interval of 5000 ms.
                    intervalTicks = seconds * TimeSpan.TicksPerSecond;
                    perfChart.Interval = seconds * 1000;
                }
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
                // CancelAsync only raises CancellationPending; the loop then shows a modal
                // WaitForm tied to the worker until it reports no longer busy.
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

        /// <summary>
        /// Runs on the worker thread and touches no controls. Readings go out with progress 0 and
        /// exceptions with progress -1, both as UserState, so one failed poll does not end the
        /// loop.
        /// </summary>
        private void Run(object sender, DoWorkEventArgs e)
        {
            try
            {
                while (!t.CancellationPending)
                {
                    try
                    {
                        float value = dats.IpcClient.GetPerformanceCounterValue(container.HostCfg, cfg.Category, cfg.Instance, cfg.Counter);
                        t.ReportProgress(0, value);
                    }
                    catch (Exception ex)
                    {
                        t.ReportProgress(-1, ex);
                    }
                    
                    // Waits out the interval through CBThread with the worker, and stores the
                    // returned base for the next pass.
                    baseTicks = CBThread.Sleep(baseTicks, ref intervalTicks, t);
                }
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Runs on the UI thread. The first reading is fetched synchronously, so an IPC failure
        /// throws into the tab handler's catch and the worker is never started.
        /// </summary>
        protected virtual void StartThread()
        {
            float value = dats.IpcClient.GetPerformanceCounterValue(container.HostCfg, cfg.Category, cfg.Instance, cfg.Counter);
            perfChart.AddLine("Value", Color.Red);
            // Convert.ToInt32 rounds to the nearest integer, halves to even: 13.7 becomes 14 and
            // 12.5 becomes 12.
            int iValue = Convert.ToInt32(value);
            perfChart.AddValue(0, iValue);
            baseTicks = DateTime.Now.Ticks;
            t.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the UI thread because the worker was started from a UI handler.
        /// </summary>
        protected void OnRealTimeResultReceived(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Readings that arrive after cancellation was requested are discarded.
                if (t.CancellationPending)
                    return;
                else if (e.UserState is Exception)
                    throw (Exception)e.UserState;
                
                lblError.Text = string.Empty;
                int iValue = Convert.ToInt32((float)e.UserState);
                perfChart.AddValue(0, iValue);
                perfChart.RealTime = true;
            }
            catch (Exception ex)
            {
                lblError.Text = ex.Message;
            }
        }

        #endregion

        #region Component Designer generated code

        private IContainer components = null;
        private TabControl tabCtrl;
        private TabPage tpGeneral;
        private TabPage tpChart;
        private TabPage tpUptime;
        private MonitorDetailCtrl generalCtrl;
        private Button btnRefreshUptime;
        private TabPage tpRealTime;
        private ChartCtrl chartCtrl;
        private PerformanceChartCtrl perfChart;
        private CBTextBox txtRtInterval;
        private Label lblRtSeconds;
        private Label lblRtTimerInterval;
        private Button btnRtSet;
        private Label lblError;
        private UpTimeCtrl uptimeCtrl;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tab layout and wires the SelectedIndexChanged, button Click and Enter-key
        /// handlers used above; txtRtInterval starts at "1", which matches the one-second default
        /// of intervalTicks.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabCtrl = new TabControl();
            this.tpGeneral = new TabPage();
            this.generalCtrl = new MonitorDetailCtrl();
            this.tpChart = new TabPage();
            this.chartCtrl = new ChartCtrl();
            this.tpUptime = new TabPage();
            this.uptimeCtrl = new UpTimeCtrl();
            this.btnRefreshUptime = new Button();
            this.tpRealTime = new TabPage();
            this.lblError = new Label();
            this.btnRtSet = new Button();
            this.txtRtInterval = new CBTextBox();
            this.lblRtSeconds = new Label();
            this.lblRtTimerInterval = new Label();
            this.perfChart = new PerformanceChartCtrl();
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
            this.tabCtrl.Dock = DockStyle.Fill;
            this.tabCtrl.Location = new Point(0, 64);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new Size(800, 536);
            this.tabCtrl.TabIndex = 0;
            this.tabCtrl.SelectedIndexChanged += new EventHandler(this.tabCtrl_SelectedIndexChanged);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.generalCtrl);
            this.tpGeneral.Location = new Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new Padding(3);
            this.tpGeneral.Size = new Size(792, 510);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // generalCtrl
            // 
            this.generalCtrl.Dock = DockStyle.Fill;
            this.generalCtrl.Location = new Point(3, 3);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new Size(786, 504);
            this.generalCtrl.TabIndex = 0;
            // 
            // tpChart
            // 
            this.tpChart.Controls.Add(this.chartCtrl);
            this.tpChart.Location = new Point(4, 22);
            this.tpChart.Name = "tpChart";
            this.tpChart.Padding = new Padding(3);
            this.tpChart.Size = new Size(792, 510);
            this.tpChart.TabIndex = 1;
            this.tpChart.Text = "Historical Chart";
            this.tpChart.UseVisualStyleBackColor = true;
            // 
            // chartCtrl
            // 
            this.chartCtrl.Dock = DockStyle.Fill;
            this.chartCtrl.Location = new Point(3, 3);
            this.chartCtrl.Name = "chartCtrl";
            this.chartCtrl.Size = new Size(786, 504);
            this.chartCtrl.TabIndex = 1;
            // 
            // tpUptime
            // 
            this.tpUptime.Controls.Add(this.uptimeCtrl);
            this.tpUptime.Controls.Add(this.btnRefreshUptime);
            this.tpUptime.Location = new Point(4, 22);
            this.tpUptime.Name = "tpUptime";
            this.tpUptime.Size = new Size(792, 510);
            this.tpUptime.TabIndex = 3;
            this.tpUptime.Text = "Uptime";
            this.tpUptime.UseVisualStyleBackColor = true;
            // 
            // uptimeCtrl
            // 
            this.uptimeCtrl.Location = new Point(16, 16);
            this.uptimeCtrl.Name = "uptimeCtrl";
            this.uptimeCtrl.Size = new Size(400, 200);
            this.uptimeCtrl.TabIndex = 0;
            // 
            // btnRefreshUptime
            // 
            this.btnRefreshUptime.Image = Resources.refresh;
            this.btnRefreshUptime.Location = new Point(24, 224);
            this.btnRefreshUptime.Name = "btnRefreshUptime";
            this.btnRefreshUptime.Size = new Size(80, 24);
            this.btnRefreshUptime.TabIndex = 1;
            this.btnRefreshUptime.Text = "Refresh";
            this.btnRefreshUptime.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRefreshUptime.UseVisualStyleBackColor = true;
            this.btnRefreshUptime.Click += new EventHandler(this.btnRefreshUptime_Click);
            // 
            // tpRealTime
            // 
            this.tpRealTime.Controls.Add(this.lblError);
            this.tpRealTime.Controls.Add(this.btnRtSet);
            this.tpRealTime.Controls.Add(this.txtRtInterval);
            this.tpRealTime.Controls.Add(this.lblRtSeconds);
            this.tpRealTime.Controls.Add(this.lblRtTimerInterval);
            this.tpRealTime.Controls.Add(this.perfChart);
            this.tpRealTime.Location = new Point(4, 22);
            this.tpRealTime.Name = "tpRealTime";
            this.tpRealTime.Padding = new Padding(3);
            this.tpRealTime.Size = new Size(792, 510);
            this.tpRealTime.TabIndex = 4;
            this.tpRealTime.Text = "Real-Time Monitor";
            this.tpRealTime.UseVisualStyleBackColor = true;
            // 
            // lblError
            // 
            this.lblError.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblError.AutoEllipsis = true;
            this.lblError.ForeColor = Color.Red;
            this.lblError.Location = new Point(8, 488);
            this.lblError.Name = "lblError";
            this.lblError.Size = new Size(768, 16);
            this.lblError.TabIndex = 4;
            // 
            // btnRtSet
            // 
            this.btnRtSet.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnRtSet.Location = new Point(320, 456);
            this.btnRtSet.Name = "btnRtSet";
            this.btnRtSet.Size = new Size(56, 24);
            this.btnRtSet.TabIndex = 3;
            this.btnRtSet.Text = "Set";
            this.btnRtSet.UseVisualStyleBackColor = true;
            this.btnRtSet.Click += new EventHandler(this.btnRtSet_Click);
            // 
            // txtRtInterval
            // 
            this.txtRtInterval.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.txtRtInterval.Location = new Point(88, 457);
            this.txtRtInterval.Name = "txtRtInterval";
            this.txtRtInterval.Size = new Size(56, 20);
            this.txtRtInterval.TabIndex = 1;
            this.txtRtInterval.Text = "1";
            this.txtRtInterval.KeyPress += new KeyPressEventHandler(this.txtRtInterval_KeyPress);
            // 
            // lblRtSeconds
            // 
            this.lblRtSeconds.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblRtSeconds.AutoSize = true;
            this.lblRtSeconds.Location = new Point(152, 460);
            this.lblRtSeconds.Name = "lblRtSeconds";
            this.lblRtSeconds.Size = new Size(151, 13);
            this.lblRtSeconds.TabIndex = 2;
            this.lblRtSeconds.Text = "seconds (value range: 1-1000)";
            // 
            // lblRtTimerInterval
            // 
            this.lblRtTimerInterval.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblRtTimerInterval.AutoSize = true;
            this.lblRtTimerInterval.Location = new Point(8, 460);
            this.lblRtTimerInterval.Name = "lblRtTimerInterval";
            this.lblRtTimerInterval.Size = new Size(77, 13);
            this.lblRtTimerInterval.TabIndex = 0;
            this.lblRtTimerInterval.Text = "&Update speed:";
            // 
            // perfChart
            // 
            this.perfChart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.perfChart.Format = "#";
            this.perfChart.Location = new Point(8, 8);
            this.perfChart.Name = "perfChart";
            this.perfChart.ShowTimerInterval = false;
            this.perfChart.Size = new Size(776, 440);
            this.perfChart.TabIndex = 3;
            this.perfChart.Title = "Performance Counter";
            this.perfChart.Units = "";
            // 
            // PerformanceCounterDocumentViewCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "PerformanceCounterDocumentViewCtrl";
            this.Size = new Size(800, 600);
            this.Controls.SetChildIndex(this.tabCtrl, 0);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpChart.ResumeLayout(false);
            this.tpUptime.ResumeLayout(false);
            this.tpRealTime.ResumeLayout(false);
            this.tpRealTime.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
