/*
 * Runs a summary report request through the IPC client and relays its progress, completion and
 * errors to a status form. RunAsync must come first: it stores the form and the status observer
 * and starts the command with this object as its callback observer. Each callback re-posts itself
 * to the form's thread with BeginInvoke before it touches the observer or the form. On completion
 * the command's items are copied into Items. Cancel sets a flag that keeps a following error from
 * being shown to the user.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc.Protocols;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Reports.Summary {
    public class SummaryReportBackgroundWorker : IReportBackgroundStatus, IFunctionObserver {
        private Dats                    dats;
        private ReportCfg               reportCfg;
        private ReportBackgroundStatusForm
                                        owner;
        private IStatus                 observer;
        private bool                    canceled;
        private Command                 cmd;
        public List<SummaryReportItem>  Items;
        
        /// <summary>
        /// Only the config and its Dats are stored here; owner, observer and cmd stay null until
        /// RunAsync sets them.
        /// </summary>
        public SummaryReportBackgroundWorker(ReportCfg reportCfg) {
            this.dats                   = reportCfg.Dats;
            this.reportCfg              = reportCfg;
        }

        /// <summary>
        /// Off the UI thread, the call is queued through BeginInvoke and returns at once, so the
        /// observer only runs on the owner's thread; exceptions are shown in a message box instead
        /// of being thrown back to the caller.
        /// </summary>
        public void Status(Priority pri, string msg) {
            if (owner.InvokeRequired) {
                owner.BeginInvoke(new StatusHandler(Status), new object[] {pri, msg});
                return;
            }
            try {
                observer.Status(pri, msg);
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        public void MessagesReceivied(FunctionLogMessage[] msgs) {
            // Each message goes through Status on its own, so a batch of messages produces one
            // posted call per message.
            foreach (FunctionLogMessage msg in msgs) this.Status(msg.Pri, msg.Msg);
        }
        public void OnComplete() {
            if (owner.InvokeRequired) {
                owner.BeginInvoke(new CompleteHandler(OnComplete));
                return;
            }
            try {
                // The command returned by GetSummaryReport is expected to be a
                // GetBaseSummaryReportCommand; its Items become this worker's result.
                this.Items = ((GetBaseSummaryReportCommand)cmd).Items;
                observer.Status(Priority.Info, "Complete");
                owner.OnComplete();
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }
        public void OnError(Exception ex) {
            if (owner.InvokeRequired) {
                owner.BeginInvoke(new ErrorHandler(OnError), new object[] {ex});
                return;
            }
            try {
                // After Cancel, the error is not shown, but owner.OnError still runs so the form
                // is told the run ended.
                if (!canceled) {
                    observer.Status(Priority.Error, ex.Message);
                    CBMessageBox.Show(ex);
                }
                owner.OnError();
            } catch (Exception newEx) {
                CBMessageBox.Show(newEx);
            }
        }
        public bool Canceled { get { return canceled; } }
        public void RunAsync(ReportBackgroundStatusForm owner, IStatus observer) {
            this.owner                  = owner;
            this.observer               = observer;
            // cmd is assigned only after GetSummaryReport returns, and OnComplete and Cancel both
            // read it.
            this.cmd                    = dats.IpcClient.GetSummaryReport(reportCfg, this);
        }
        public void Cancel() {
            // The flag is set before the IPC cancel, so an OnError that the cancel causes finds it
            // already set.
            this.canceled               = true;
            dats.IpcClient.Cancel(cmd);
        }

        /// <summary>
        /// These delegate types match the callback signatures so that BeginInvoke can re-post each
        /// callback.
        /// </summary>
        private delegate void StatusHandler(Priority pri, String msg);
        private delegate void CompleteHandler();
        private delegate void ErrorHandler(Exception ex);

    }
}
