/*
 * Runs a refresh of the error report over the IPC client and passes its progress to a status form.
 * RunAsync stores the form and the status observer and starts the command. It must come before any
 * callback, because each callback reads owner. Status, OnComplete and OnError may arrive off the
 * UI thread; each one re-posts itself with BeginInvoke on the form and does its work there. On
 * completion the refreshed items are copied into Items before the form is told.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Reports.Summary {
    public class RefreshErrorReportBackgroundWorker : IReportBackgroundStatus, IFunctionObserver {
        Dats dats;
        private ReportBackgroundStatusForm owner;
        private IStatus observer;
        private bool canceled;
        private Command cmd;
        public List<SummaryReportItem> Items;
        public RefreshErrorReportBackgroundWorker(Dats dats) {
            this.dats = dats;
        }

        private delegate void StatusHandler(Priority pri, string msg);
        public void Status(Priority pri, string msg) {
            if (this.owner.InvokeRequired) {
                this.owner.BeginInvoke(new StatusHandler(this.Status), pri, msg);
                return;
            }

            // Exceptions from the observer are shown in a message box instead of escaping the UI
            // thread callback.
            try {
                this.observer.Status(pri, msg);
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        public void MessagesReceivied(FunctionLogMessage[] msgs) {
            foreach (FunctionLogMessage msg in msgs) {
                this.Status(msg.Pri, msg.Msg);
            }
        }
        
        #region Callback
        private delegate void CompleteHandler();
        public void OnComplete() {
            if (this.owner.InvokeRequired) {
                this.owner.BeginInvoke(new CompleteHandler(this.OnComplete));
                return;
            }

            try {
                // cmd must be the RefreshErrorReportCommand started in RunAsync. Items is assigned
                // from it here.
                this.Items = ((RefreshErrorReportCommand)this.cmd).Items;
                this.observer.Status(Priority.Info, "Complete");
                this.owner.OnComplete();
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        private delegate void ErrorHandler(Exception ex);
        public void OnError(Exception ex) {
            if (this.owner.InvokeRequired) {
                this.owner.BeginInvoke(new ErrorHandler(this.OnError), ex);
                return;
            }

            try {
                // After Cancel, the error is not shown to the user, but the form's OnError still
                // runs.
                if (!this.canceled) {
                    this.observer.Status(Priority.Error, ex.Message);
                    CBMessageBox.Show(ex);
                }
                this.owner.OnError();
            } catch (Exception e) {
                CBMessageBox.Show(e);
            }
        }
        #endregion

        #region IReportBackgroundStatus Members
        public bool Canceled {
            get { return this.canceled; }
        }

        public void RunAsync(ReportBackgroundStatusForm owner, IStatus observer) {
            this.owner = owner;
            this.observer = observer;
            this.cmd = this.dats.IpcClient.RefreshErrorReport(this);
        }

        public void Cancel() {
            // The flag is set before the IPC cancel, so an error raised by the cancellation is
            // treated as canceled in OnError.
            this.canceled = true;
            this.dats.IpcClient.Cancel(this.cmd);
        }
        #endregion
	}
}
