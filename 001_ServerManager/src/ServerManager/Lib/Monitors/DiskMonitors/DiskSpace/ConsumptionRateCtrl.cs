/*
 * Loads disk-space history for one share on a background worker, then fills a consumption-rate
 * list and a chart. Initialize and the Re-Calculate button both go through Execute, which hides
 * the detail panel, shows the waiting control and starts a BackgroundWorker. DoWork fetches
 * history filtered by the date criteria and hands back either the list or the exception through a
 * single ReportProgress call, so ProgressChanged updates the controls on the thread that started
 * the worker. If the chosen range leaves fewer than two records, the whole history is used and the
 * range is reset to the last 90 days with a notice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.History;
using ServerManager.Lib.DateTimeRange;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Monitors.DiskMonitors.DiskSpace
{
    public partial class ConsumptionRateCtrl : CBCtrl
    {
        HostTemplateContainer container;
        string netName;

        DateCriteriaCfg dcCfg;
        BackgroundWorker t;
        /// <summary>
        /// Set by DoWork when it falls back to the unfiltered history, read by ProgressChanged, and
        /// reset by Execute on every run.
        /// </summary>
        bool recalculateDateTimeRangeAndNotifyUser = false;

        /// <summary>
        /// Written on the worker thread before ReportProgress is called, then shown by
        /// ProgressChanged.
        /// </summary>
        string location;

        public ConsumptionRateCtrl()
        {
            InitializeComponent();
            dcCfg = new DateCriteriaCfg();
            // Gives the range control the same criteria object that DoWork later filters by.
            dtRangeCtrl.Value = dcCfg;
        }
        
        public void Initialize(HostTemplateContainer container, string netName)
        {
            this.container = container;
            this.netName = netName;
            Execute();
        }

        /// <summary>
        /// Only errors raised while starting the run reach this message box; errors inside the
        /// worker end up in the waiting control.
        /// </summary>
        void btnExecute_Click(object sender, EventArgs e)
        {
            try
            {
                Execute();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        void Execute()
        {
            // Ignores a second request while a run is still busy, so only one worker at a time
            // touches location, the flag and dcCfg.
            if (t != null &&
                t.IsBusy)
            {
                return;
            }

            pnlDetail.Visible = false;
            waitingCtrl.Wait(true);

            this.recalculateDateTimeRangeAndNotifyUser = false;
            // Recomputes the criteria's times against the current time before the worker reads
            // them.
            dcCfg.UpdateTimes(DateTime.Now);
            t = new BackgroundWorker();
            t.DoWork += new DoWorkEventHandler(DoWork);
            t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            // Must be set, because results come back through ReportProgress, which throws if
            // progress reporting is disabled; RunWorkerCompleted is not handled.
            t.WorkerReportsProgress = true;
            t.RunWorkerAsync();
        }

        void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                location = container.Dats.IpcClient.GetHistoryLocation(container.HostCfg, container.TemplateCfg);

                // Both lookups require at least two records left after informational ones are
                // removed. For example, a range holding one record, or a null list, falls through
                // to the unfiltered request.
                List<BaseCollectionMonitorResultItem> resultItems = container.Dats.IpcClient.GetDiskMonitorHistory(container.HostCfg, container.TemplateCfg, netName, dcCfg);
                resultItems = ZedGraphHelper.RemoveInformationalRecords(resultItems);
                if (resultItems == null ||
                    resultItems.Count < 2)
                {
                    resultItems = container.Dats.IpcClient.GetDiskMonitorHistory(container.HostCfg, container.TemplateCfg, netName);
                    resultItems = ZedGraphHelper.RemoveInformationalRecords(resultItems);
                    if (resultItems == null ||
                        resultItems.Count < 2)
                    {
                        // Caught just below and passed back as the progress payload.
                        throw new Exception(Properties.Resources.STR_NOT_ENOUGH_DATA);
                    }
                    else
                    {
                        this.recalculateDateTimeRangeAndNotifyUser = true;
                    }
                }
                t.ReportProgress(100, resultItems);
            }
            catch (Exception ex)
            {
                // The exception travels as UserState rather than escaping DoWork, because an
                // escaping exception would only reach the unhandled RunWorkerCompleted.
                t.ReportProgress(100, ex);
            }
        }

        void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                txtLocation.Text = location;
                // The payload's type tells success (a list) from failure (an exception).
                List<BaseCollectionMonitorResultItem> resultItems = e.UserState as List<BaseCollectionMonitorResultItem>;
                if (resultItems != null)
                {
                    if (recalculateDateTimeRangeAndNotifyUser)
                    {
                        CBMessageBox.ShowInformation(Properties.Resources.STR_NO_DATA_IN_DATE_RANGE);
                        // The data shown came from the whole history, but the control now shows
                        // the last 90 days, and the next Re-Calculate uses that range.
                        this.dcCfg = new DateCriteriaCfg();
                        this.dcCfg.Value = DateTimeRanges.LAST_90_DAYS;
                        this.dtRangeCtrl.Value = this.dcCfg;
                    }

                    ConsumptionRateHelper crh = new ConsumptionRateHelper(resultItems);
                    crCtrl.SetAttributeValues(crh.AttributeValues);

                    ZedGraphHelper.PopulateDiskSpaceChart(container, this.netName, resultItems, zed);                    
                    
                    pnlDetail.Visible = true;
                    waitingCtrl.Complete();
                }
                else
                {
                    Exception ex = e.UserState as Exception;
                    if (ex != null)
                    {
                        // Rethrown so the shared catch shows the message in the waiting control
                        // while the detail panel stays hidden.
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                waitingCtrl.Complete(ex.Message);
            }
        }
    }
}
