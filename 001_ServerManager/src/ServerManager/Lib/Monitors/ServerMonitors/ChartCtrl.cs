/*
 * Shows a chart of one host template's stored history and lets the user re-run the query for a
 * chosen date/time range. Execute hides the detail panel, shows the waiting control and starts a
 * BackgroundWorker. DoWork fetches the history location and results over the container's IPC
 * client, then passes either the results or an exception to ProgressChanged. ProgressChanged runs
 * on the UI thread, picks the chart builder by template type, and either reveals the panel or
 * shows the error in the waiting control. The location field and the fallback flag are written by
 * DoWork before it reports and are read afterwards in ProgressChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ZedGraph;

using ServerManager.Lib;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.History;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Monitors.ServerMonitors
{
    public partial class ChartCtrl : CBCtrl
    {
        /// <summary>
        /// Set only by Initialize, which also starts the first load; DoWork and ProgressChanged
        /// both dereference it.
        /// </summary>
        private HostTemplateContainer container;
        /// <summary>
        /// Range criteria shared with dtRangeCtrl; its times are refreshed on each Execute, and it
        /// is replaced by a 90-day range after a fallback query.
        /// </summary>
        private DateCriteriaCfg dcCfg;
        private BackgroundWorker t;
        /// <summary>
        /// Set by DoWork when the ranged query gave fewer than two usable records and the query
        /// without date criteria was used instead; cleared at the start of each Execute.
        /// </summary>
        private bool recalculateDateTimeRangeAndNotifyUser;
        private string location;

        public ChartCtrl()
        {
            this.InitializeComponent();
            this.dcCfg = new DateCriteriaCfg();
            this.dtRangeCtrl.Value = dcCfg;
        }

        #region Methods
        public void Initialize(HostTemplateContainer container)
        {
            this.container = container;
            this.Execute();
        }
        #endregion

        #region EventHandlers

        private void btnExecute_Click(object sender, EventArgs e)
        {
            try
            {
                this.Execute();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void Execute()
        {
            // While a run is still in progress, further calls return at once, so clicks during
            // loading start no second worker.
            if (this.t != null)
            {
                if (t.IsBusy == true) return;
            }
            this.pnlDetail.Visible = false;
            this.waitingCtrl.Wait(true);
            this.recalculateDateTimeRangeAndNotifyUser = false;
            // Recompute the range's times against the current moment before the worker reads
            // dcCfg.
            dcCfg.UpdateTimes(DateTime.Now);
            this.t = new BackgroundWorker();
            this.t.DoWork += new DoWorkEventHandler(DoWork);
            this.t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            this.t.WorkerReportsProgress = true;
            // Results come back through ReportProgress rather than RunWorkerCompleted, so
            // WorkerReportsProgress must be true.
            this.t.RunWorkerAsync();
        }
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread and touches no controls; everything goes back to the
                // UI through ReportProgress, including exceptions from the catch below.
                location = container.Dats.IpcClient.GetHistoryLocation(container.HostCfg, container.TemplateCfg);
                List<BaseResult> results = container.Dats.IpcClient.GetHistory(container.HostCfg, container.TemplateCfg, dcCfg);
                results = ZedGraphHelper.RemoveInformationalRecords(results);
                // A chart needs at least two points. For example, one record in range triggers a
                // second query with no date criteria, and if that also has fewer than two records,
                // the not-enough-data error is reported.
                if (results == null || results.Count < 2)
                {
                    results = container.Dats.IpcClient.GetHistory(container.HostCfg, container.TemplateCfg);
                    results = ZedGraphHelper.RemoveInformationalRecords(results);
                    if (results == null || results.Count < 2)
                    {
                        throw new Exception(Lib.Properties.Resources.STR_NOT_ENOUGH_DATA);
                    }
                    recalculateDateTimeRangeAndNotifyUser = true;
                }
                this.t.ReportProgress(100, results);
            }
            catch (Exception ex)
            {
                this.t.ReportProgress(100, ex);
            }
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                this.txtLocation.Text = location;
                // UserState is either the result list or the exception reported by DoWork.
                List<BaseResult> results = e.UserState as List<BaseResult>;
                if (results != null)
                {
                    if (recalculateDateTimeRangeAndNotifyUser == true)
                    {
                        CBMessageBox.ShowInformation(Lib.Properties.Resources.STR_NO_DATA_IN_DATE_RANGE);
                        // After a fallback, a new criteria set to the last 90 days is pushed into
                        // the range control.
                        this.dcCfg = new DateCriteriaCfg();
                        this.dcCfg.Value = DateTimeRange.DateTimeRanges.LAST_90_DAYS;
                        this.dtRangeCtrl.Value = dcCfg;
                    }

                    // A template type without a case leaves the chart as it was, yet the panel is
                    // still shown.
                    switch (container.TemplateCfg.BaseCfg.Type)
                    {
                        case TemplateTypes.Cpu:
                            ZedGraphHelper.PopulateCpuChart(container, results, this.zed);
                            break;
                        case TemplateTypes.Memory:
                            ZedGraphHelper.PopulateMemoryChart(container, results, this.zed);
                            break;
                        case TemplateTypes.Ping:
                            ZedGraphHelper.PopulatePingChart(container, results, this.zed);
                            break;
                        case TemplateTypes.Throughput:
                            ZedGraphHelper.PopulateThroughputChart(container, results, this.zed);
                            break;
                        case TemplateTypes.SnmpGet:
                            ZedGraphHelper.PopulateSnmpGetChart(container, results, this.zed);
                            break;
                        case TemplateTypes.PerformanceCounter:
                            ZedGraphHelper.PopulatePerformanceCounterChart(container, results, this.zed);
                            break;
                    }
                    this.pnlDetail.Visible = true;
                    this.waitingCtrl.Complete();
                }
                else
                {
                    Exception ex = e.UserState as Exception;
                    if (ex != null)
                    {
                        // Rethrown so the catch below routes its message to the waiting control.
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                this.waitingCtrl.Complete(ex.Message);
            }
        }
        #endregion
    }
}
