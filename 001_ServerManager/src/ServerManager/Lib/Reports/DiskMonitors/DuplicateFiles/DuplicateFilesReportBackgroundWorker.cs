/*
 * Runs a duplicate-file scan on a BackgroundWorker and relays its progress and outcome to a status
 * form. RunAsync stores the owner form, the observer and the caller's SynchronizationContext, then
 * starts a new worker. The worker's DoWork passes this object to the cfg as its status sink and
 * keeps the scan result in Items. Status messages from the scan are sent to the starting thread
 * and forwarded to the observer. An exception in the scan travels as a -1 progress report into
 * lastError, and RunWorkerCompleted then either tells the owner the scan completed or reports the
 * error and calls OnError.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles
{
    public class DuplicateFilesReportBackgroundWorker : IBackgroundStatus, IStatus
    {
        private DuplicateFilesReportCfg duplicateFilesReportCfg;
        private DiskMonitorBackgroundStatusForm owner;
        /// <summary>
        /// Replaced on every RunAsync; while the current one is busy, RunAsync refuses to start
        /// another.
        /// </summary>
        private BackgroundWorker t;
        private IStatus observer;
        /// <summary>
        /// Written only by ProgressChanged and cleared at the start of each run, so a failure from
        /// an earlier run cannot leak into the next.
        /// </summary>
        private Exception lastError;
        private SynchronizationContext context;

        /// <summary>
        /// Assigned only when ExecuteFromUI returns; RunAsync does not reset it, so after a failed
        /// scan it keeps its earlier value, or null if no scan has succeeded.
        /// </summary>
        public List<DuplicateFilesReportItem> Items;

        public DuplicateFilesReportBackgroundWorker(DuplicateFilesReportCfg duplicateFilesReportCfg)
        {
            this.duplicateFilesReportCfg = duplicateFilesReportCfg;
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Passing this routes the cfg's status calls through Status and so to the observer.
                this.duplicateFilesReportCfg.Initialize(this);
                this.Items = this.duplicateFilesReportCfg.ExecuteFromUI();
            }
            catch (Exception ex)
            {
                // The exception is caught here, so the worker completes without an error of its
                // own; the -1 report carries it to ProgressChanged instead.
                this.t.ReportProgress(- 1, ex);
            }
        }

        public void Status(Priority pri, string msg)
        {
            // The observer is called on the thread that started the scan, and each message waits
            // for it: posted ahead (ReportProgress), a scan faster than the window queued its
            // messages in front of the dialog's paints and its Cancel.
            this.context.Send(delegate { ProgressChanged(this, new ProgressChangedEventArgs(0, new LogMessage(pri, msg))); }, null);
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                LogMessage m = e.UserState as LogMessage;
                if (m != null)
                {
                    this.observer.Status(m.Priority, m.Message);
                    return;
                }

                // Any user state that is not a LogMessage ends up here: an Exception is kept for
                // RunWorkerCompleted, and any other value sets lastError to null.
                this.lastError = e.UserState as Exception;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (this.lastError != null)
                {
                    throw this.lastError;
                }

                this.observer.Status(Priority.Info, "Complete");

                this.owner.OnComplete();
            }
            catch (Exception ex)
            {
                try
                {
                    // After a cancel, the failure is neither logged nor shown, but the owner still
                    // gets OnError.
                    if (!this.duplicateFilesReportCfg.Canceled)
                    {
                        this.observer.Status(Priority.Error, ex.Message);
                        CBMessageBox.Show(ex);
                    }

                    this.owner.OnError();
                }
                catch (Exception ex2)
                {
                    CBMessageBox.Show(ex2);
                }
            }
        }

        public Icon Icon
        {
            get
            {
                return Resources.duplicate_files_ico;
            }
        }

        public string InitialMessage
        {
            get
            {
                return "Scanning for duplicate files...";
            }
        }

        public bool Canceled
        {
            get
            {
                return this.duplicateFilesReportCfg.Canceled;
            }
        }

        public void RunAsync(DiskMonitorBackgroundStatusForm owner, IStatus observer)
        {
            if (this.t != null && this.t.IsBusy)
            {
                throw new Exception("Scan already in progress.");
            }

            this.owner = owner;
            this.observer = observer;
            // Captured before the worker starts; Status sends to this context, so RunAsync must be
            // called from the thread that should receive status messages.
            this.context = SynchronizationContext.Current;
            this.lastError = null;

            this.t = new BackgroundWorker();
            this.t.DoWork += new DoWorkEventHandler(DoWork);
            this.t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            this.t.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            this.t.WorkerSupportsCancellation = true;
            this.t.WorkerReportsProgress = true;
            this.t.RunWorkerAsync();
        }

        public void Cancel()
        {
            if (this.t != null && this.t.IsBusy)
            {
                // DoWork never reads CancellationPending; the scan itself is stopped by SignalStop
                // on the cfg below.
                this.t.CancelAsync();
            }

            // Called even when no worker is running, so the cfg is always told to stop.
            this.duplicateFilesReportCfg.SignalStop();
        }
    }
}
