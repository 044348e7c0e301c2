using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Threading
{
    /// <summary>
    /// A job shown in a BackgroundStatusForm: DoWork runs on a BackgroundWorker and reports
    /// messages as ReportProgress(0, LogMessage) and a fatal error as ReportProgress(-1,
    /// exception), so the observer and the form are only touched on the thread that started it.
    /// </summary>
    public abstract class BaseBackgroundWorker : IBackgroundStatus
    {
        protected BackgroundStatusForm owner;
        protected IStatus observer;
        protected BackgroundWorker t;
        protected Exception lastError;
        protected bool canceled;

        public abstract Icon Icon { get; }

        public abstract string InitialMessage { get; }

        public virtual bool DisplayViewButton
        {
            get { return false; }
        }

        public bool Canceled
        {
            get { return canceled; }
        }

        protected abstract void DoWork(object sender, DoWorkEventArgs e);

        public void RunAsync(BackgroundStatusForm owner, IStatus observer)
        {
            // A second start is refused while the worker is busy.
            if ((t != null) && (t.IsBusy))
            {
                throw new Exception("The job is still running.");
            }

            this.owner = owner;
            this.observer = observer;
            lastError = null;
            canceled = false;
            t = new BackgroundWorker();
            t.DoWork += new DoWorkEventHandler(DoWork);
            t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            t.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            t.WorkerSupportsCancellation = true;
            t.WorkerReportsProgress = true;
            t.RunWorkerAsync();
        }

        /// <summary>
        /// Sets the flag DoWork checks; the work stops at its next check.
        /// </summary>
        public void Cancel()
        {
            if ((t != null) && (t.IsBusy))
            {
                t.CancelAsync();
            }
            canceled = true;
        }

        protected virtual void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                LogMessage msg = e.UserState as LogMessage;
                if (msg != null)
                {
                    observer.Status(msg.Priority, msg.Message);
                }
                else
                {
                    lastError = e.UserState as Exception;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// An error reported by DoWork makes the form show the error; otherwise it completes.
        /// </summary>
        protected virtual void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (lastError != null)
                {
                    throw lastError;
                }
                observer.Status(Priority.Info, "Complete.");
                owner.OnComplete(DialogResult.OK);
            }
            catch (Exception ex)
            {
                try
                {
                    observer.Status(Priority.Error, ex.Message);
                    CBMessageBox.Show(ex);
                    owner.OnError();
                }
                catch (Exception ex2)
                {
                    CBMessageBox.Show(ex2);
                }
            }
        }
    }
}
