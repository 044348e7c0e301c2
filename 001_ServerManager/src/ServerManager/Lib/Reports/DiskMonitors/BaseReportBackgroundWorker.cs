/*
 * Runs a directory scan on a BackgroundWorker for a DiskMonitorBackgroundStatusForm and relays
 * progress text to the observer on the starting thread. RunAsync records the owner, the observer
 * and the caller's SynchronizationContext, then starts DoWork, which subclasses implement. Status
 * sends each message through that context. RunWorkerCompleted turns the outcome into OnComplete or
 * OnError on the owner. Cancel asks the worker to stop and also sets the configuration's stop
 * signal.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.DiskMonitors
{
  public abstract class BaseReportBackgroundWorker : IBackgroundStatus, IStatus
  {
    protected BaseDirectoriesReportCfg cfg;
    protected DiskMonitorBackgroundStatusForm owner;
    protected BackgroundWorker t;
    protected IStatus observer;
    protected Exception lastError;
    private SynchronizationContext context;

    public abstract void DoWork(object sender, DoWorkEventArgs e);

    protected BaseReportBackgroundWorker(BaseDirectoriesReportCfg cfg)
    {
      this.cfg = cfg;
    }

    public void Status(Priority pri, string msg)
    {
      // The observer is called on the thread that started the worker, and each message waits for it:
      // posted ahead (ReportProgress), a scan faster than the window queued its messages in front of
      // the dialog's paints and its Cancel.
      context.Send(delegate { ProgressChanged(this, new ProgressChangedEventArgs(0, new LogMessage(pri, msg))); }, null);
    }

    /// <summary>
    /// A progress state that is not a LogMessage is kept as lastError. RunWorkerCompleted rethrows
    /// it, so the scan ends through the error path even when DoWork returned normally.
    /// </summary>
    private void ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      try
      {
        LogMessage l = e.UserState as LogMessage;
        if (l != null)
        {
          observer.Status(l.Priority, l.Message);
        }
        else
        {
          lastError = e.UserState as Exception;
        }
      }
      catch (Exception exp)
      {
        CBMessageBox.Show(exp);
      }
    }

    private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        if (lastError != null)
        {
          throw (lastError);
        }

        observer.Status(Priority.Info, "Complete");
        owner.OnComplete();
      }
      catch (Exception exp)
      {
        try
        {
          // After a cancel the error is neither logged nor shown, but the owner still gets OnError
          // rather than OnComplete.
          if (!(cfg.Canceled))
          {
            observer.Status(Priority.Error, exp.Message);
            CBMessageBox.Show(exp);
          }
          owner.OnError();
        }
        catch (Exception exp2)
        {
          CBMessageBox.Show(exp2);
        }
      }
    }

    #region IBackgroundStatus
    public Icon Icon
    {
      get { return (Resources.recurse); }
    }

    public string InitialMessage
    {
      get { return ("Scanning..."); }
    }

    public bool Canceled
    {
      get { return (cfg.Canceled); }
    }

    public void RunAsync(DiskMonitorBackgroundStatusForm owner, IStatus observer)
    {
      // Each instance runs only one scan at a time. A finished worker is replaced with a new one.
      if (t != null && t.IsBusy)
      {
        throw (new Exception("Scan already in progress."));
      }

      this.owner = owner;
      this.observer = observer;
      // Call this on a thread with a SynchronizationContext, such as the UI thread, because Status
      // sends every message through it.
      this.context = SynchronizationContext.Current;

      // Cleared so that an error from an earlier run does not fail this one.
      lastError = null;

      t = new BackgroundWorker();
      t.DoWork += new DoWorkEventHandler(DoWork);
      t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
      t.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
      t.WorkerSupportsCancellation = true;
      t.WorkerReportsProgress = true;
      t.RunWorkerAsync();
    }

    public void Cancel()
    {
      if (t != null && t.IsBusy)
      {
        t.CancelAsync();
      }
      cfg.SignalStop();
    }
    #endregion
  }
}
