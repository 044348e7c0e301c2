/*
 * Runs a report job through a subclass's DoWork and passes its progress, completion and errors to
 * a status form and an observer. RunAsync must be called first, because it stores the owner form
 * and observer that every callback uses, then calls DoWork on the caller's thread. Status,
 * OnComplete and OnError may be called from any thread; each re-posts itself to the owner's UI
 * thread with BeginInvoke before touching the form or observer. Cancel sets a flag that OnError
 * checks, then asks the IPC client to cancel the command held in cmd.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Forms;
using System.Threading;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Reports
{
    public abstract class BaseBackgroundWorker : IReportBackgroundStatus, IFunctionObserver
    {
        /// <summary>
        /// These three delegates match Status, OnComplete and OnError, so each method can hand
        /// itself to BeginInvoke with its own arguments.
        /// </summary>
        private delegate void CompleteHandler();

        private delegate void ErrorHandler(Exception ex);

        private delegate void StatusHandler(Priority pri, string msg);

        protected BaseBackgroundWorker(ReportCfg reportCfg)
        {
            // The IPC client used by Cancel and ContinueWaiting comes from this configuration's
            // Dats.
            dats = reportCfg.Dats;
            this.reportCfg = reportCfg;
        }

        #region IReportBackgroundStatus Members

        public void Status(Priority pri, string msg)
        {
            // Off the UI thread the call is queued to the owner's thread and returns at once, so
            // the observer is only ever called on the UI thread.
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(new StatusHandler(Status), pri, msg);
                return;
            }
            try
            {
                observer.Status(pri, msg);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        public void MessagesReceivied(FunctionLogMessage[] msgs)
        {
            // Each message goes through Status on its own, so each one is marshaled separately.
            foreach (FunctionLogMessage msg in msgs)
            {
                Status(msg.Pri, msg.Msg);
            }
        }

        public void OnComplete()
        {
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(new CompleteHandler(OnComplete));
                return;
            }
            try
            {
                observer.Status(Priority.Info, "Complete");
                owner.OnComplete();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        public void OnError(Exception ex)
        {
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(new ErrorHandler(OnError), ex);
                return;
            }
            try
            {
                // After Cancel no message is shown, and the form is only told that the run ended
                // with an error.
                if (!canceled)
                {
                    observer.Status(Priority.Error, ex.Message);

                    if (ex is SMTimeoutException)
                    {
                        SMTimeoutException sme = (SMTimeoutException) ex;
                        // Yes starts the wait again on a new thread and returns before
                        // owner.OnError, so the form stays running. No falls through to
                        // owner.OnError, and the error appears only as the status line.
                        if (DialogResult.Yes == CBMessageBox.AskYesQuestion("Timeout Expired.  Would you like to continue waiting?"))
                        {
                            // start up a thread to request more time.
                            Thread startQueryThread = new Thread(ContinueWaiting);
                            startQueryThread.Start(sme.Command);
                            return;
                        }
                    }
                    else
                    {
                        CBMessageBox.Show(ex);
                    }
                }

                owner.OnError();
            }
            catch (Exception exTmp)
            {
                CBMessageBox.Show(exTmp);
            }
        }

        public bool Canceled
        {
            get { return canceled; }
        }

        #endregion

        protected abstract void DoWork();

        public void RunAsync(ReportBackgroundStatusForm owner, IStatus observer)
        {
            this.owner = owner;
            this.observer = observer;
            // DoWork is called synchronously here, so any work on another thread is up to the
            // subclass.
            DoWork();
        }

        public void Cancel()
        {
            // The flag is set before the IPC call, so an error reported after this point is
            // handled quietly in OnError.
            canceled = true;
            dats.IpcClient.Cancel(cmd);
        }

        private void ContinueWaiting(object userData)
        {
            try
            {
                Command cmd = (Command) userData;
                dats.IpcClient.ContiueWaiting(cmd);
            }
            catch (Exception)
            {
                // It's okay to blow up.  Application is probably shutting down.
            }
        }

        protected Dats dats;
        protected ReportCfg reportCfg;
        private ReportBackgroundStatusForm owner;
        private IStatus observer;
        private bool canceled;
        /// <summary>
        /// Command that Cancel passes to the IPC client. Subclasses set it.
        /// </summary>
        protected Command cmd;
    }
}
