/*
 * Runs syslog reads on a BackgroundWorker so the caller's thread stays free. PostCommand queues a
 * SyslogInputData under a lock and signals an AutoResetEvent, and the worker loop drains the
 * queue, passing each READ command to ReadPage. ReadPage opens each repository for one page-sized
 * window of whole days and filters entries by priority, excluded times and an optional filter. It
 * sends results back through ReportProgress, whose handler forwards them or status strings to the
 * owner control. Close cancels the worker and wakes it, and on exit the worker closes every
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Management;
using System.Windows.Forms;
using System.Threading;
using ServerManager.Lib.Filters;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Syslogs.Entries;

namespace ServerManager.Lib.Views.Syslogs {
  public class Reader {
    /// <summary>
    /// Ten million ticks per second times 86,400 seconds; page windows are stepped in whole days of
    /// this size.
    /// </summary>
    private const long TICKS_PER_DAY = 864000000000;
    private System.ComponentModel.BackgroundWorker t;
    private ISyslogReaderCtrl owner;
    private List<IRepositorySyslog> repLogs;
    private bool autoRefreshMessageBoxIsVisible = false;

    /// <summary>
    /// Auto-reset, so several Set calls made before the worker waits count as one wake-up; that is
    /// why the worker drains the whole queue on each signal.
    /// </summary>
    private AutoResetEvent threadEvent = new AutoResetEvent(false);
    /// <summary>
    /// Shared by the posting thread and the worker; every access is made under a lock on this
    /// queue.
    /// </summary>
    private Queue<SyslogInputData> pendingCmds = new Queue<SyslogInputData>();

    /// <summary>
    /// Wraps the single repository in a list so the rest of the class handles one or many
    /// repositories alike.
    /// </summary>
    public Reader(ISyslogReaderCtrl owner, IRepositorySyslog repLog) {
      this.owner = owner;
      this.repLogs = new List<IRepositorySyslog>();
      this.repLogs.Add(repLog);
      Initialize();
    }

    public Reader(ISyslogReaderCtrl owner, List<IRepositorySyslog> repLogs) {
      this.owner = owner;
      this.repLogs = repLogs;
      Initialize();
    }

    /// <summary>
    /// Starts the worker at once, so commands can be posted right after construction; progress
    /// reporting carries results back, and cancellation support lets Close stop the loop.
    /// </summary>
    private void Initialize() {
      t = new System.ComponentModel.BackgroundWorker();
      t.WorkerReportsProgress = true;
      t.WorkerSupportsCancellation = true;
      t.DoWork += new System.ComponentModel.DoWorkEventHandler(LogReaderThread);
      t.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(LogReaderThreadCommandComplete);
      t.RunWorkerAsync();
    }

    /// <summary>
    /// Does nothing once the worker has ended. The Set after CancelAsync is needed: without it, a
    /// worker blocked in WaitOne would never see the cancellation.
    /// </summary>
    public void Close() {
      if (!t.IsBusy) {
        return;
      }

      string s = "Closing reader thread...";
      owner.Status(Priority.Debug, s);
      t.CancelAsync();
      threadEvent.Set();
    }

    /// <summary>
    /// Can be called while a read is running; the command waits in the queue until the worker
    /// finishes the current one.
    /// </summary>
    public void PostCommand(SyslogInputData d) {
      lock (pendingCmds) {
        pendingCmds.Enqueue(d);
        threadEvent.Set();
      }
    }

    private void LogReaderThread(object sender, System.ComponentModel.DoWorkEventArgs e) {
      try {
        while (!t.CancellationPending) {
          threadEvent.WaitOne();

          while (!t.CancellationPending) {
            SyslogInputData d;

            // The lock is held only for the dequeue, so PostCommand is not blocked while ReadPage
            // runs; an empty queue sends the worker back to wait.
            lock (pendingCmds) {
              if (pendingCmds.Count == 0) {
                break;
              }

              d = pendingCmds.Dequeue();
            }

            // Commands other than READ are dequeued and dropped.
            switch (d.Cmd) {
              case Cmds.READ:
                ReadPage(d);
                break;
            }
          }
        }
      } catch (Exception ex) {
        owner.Status(Priority.Error, "Reader thread failed.  " + ex.Message);
      } finally {
        foreach (IRepositorySyslog repLog in repLogs) {
          repLog.Close();
        }

        repLogs = null;
      }
    }

    /// <summary>
    /// BackgroundWorker raises ProgressChanged on the thread that started it when that thread has a
    /// synchronization context, such as a WinForms UI thread. UserState is either a
    /// SyslogOutputData result or a status string; any other value is ignored.
    /// </summary>
    private void LogReaderThreadCommandComplete(object sender,
            System.ComponentModel.ProgressChangedEventArgs e) {
      try {
        if (e.UserState is SyslogOutputData) {
          SyslogOutputData d = e.UserState as SyslogOutputData;

          switch (d.CmdResponse) {
            case Cmds.READ_COMPLETE:
            case Cmds.READ_STATUS:
            case Cmds.ERROR:
              owner.ReadStatus(d);
              break;
          }
        } else {
          string s = e.UserState as string;
          if (s != null) {
            owner.UpdateStatus(s);
          }
        }
      } catch (Exception ex) {
        // Only one message box is shown at a time; while it is open, further failures in this
        // handler are not displayed.
        if (!autoRefreshMessageBoxIsVisible) {
          autoRefreshMessageBoxIsVisible = true;
          Forms.CBMessageBox.Show(ex);
          autoRefreshMessageBoxIsVisible = false;
        }
      }
    }

    /// <summary>
    /// Day 0 is today at midnight. With DaysPerPage = 7 and MoveToPage = 1, to is the last tick of
    /// today and from is midnight six days earlier, giving seven whole days; MoveToPage = 3 shifts
    /// both back by 14 days.
    /// </summary>
    private void ReadPage(SyslogInputData d) {
      try {
          DateTime now = DateTime.Now;
          now = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
          long to = now.Ticks + TICKS_PER_DAY - 1;
          long from = to + 1 - d.DaysPerPage * TICKS_PER_DAY;

          for (int i = 1; i < d.MoveToPage; i++) {
            from = from - d.DaysPerPage * TICKS_PER_DAY;
            to = to - d.DaysPerPage * TICKS_PER_DAY;
          }

          DateTime dtTo = new DateTime(to);
          DateTime dtFrom = new DateTime(from);

          List<MyListItem> entries = new List<MyListItem>();
          bool firstStatus = true;
          int totalEntries = 0;
          int pageCount = 0;
          int countRegs = 0;

          // Entries from all repositories go into one list, each tagged with its repository;
          // countRegs counts every entry read, whether or not it is kept.
          foreach (IRepositorySyslog repLog in repLogs) {
            try {
              t.ReportProgress(0, string.Format("Opening repository: {0}...", repLog.GetConnectionInformation()));
              repLog.Open(dtFrom, dtTo);
              t.ReportProgress(0, string.Format("Retrieving and filtering entries between {0} and {1}...", dtFrom.ToString(), dtTo.ToString()));
              SyslogEntry e = repLog.GetNext();
              while (e != null) {
                countRegs++;
                // ShowInfo admits Debug and Info, ShowCritical admits Error, Critical, Alert and
                // Emergency, and ShowWarning admits Notice and Warning.
                if ((d.ShowInfo && (e.Priority == Priority.Debug || e.Priority == Priority.Info))
                  || (d.ShowCritical && (e.Priority == Priority.Alert || e.Priority == Priority.Critical
                    || e.Priority == Priority.Emergency || e.Priority == Priority.Error))
                  || (d.ShowWarning && (e.Priority == Priority.Notice || e.Priority == Priority.Warning))) {
                  // Entries whose time matches DayTimeXCfg are excluded; with no FilterCfg, every
                  // remaining entry is kept.
                  if (d.DayTimeXCfg == null || !d.DayTimeXCfg.IsMatch(e.DateTime)) {
                    if (d.FilterCfg == null) {
                      entries.Add(new MyListItem(e, repLog));
                    } else if (d.FilterCfg.BaseCfg.IsMatch(e)) {
                      entries.Add(new MyListItem(e, repLog));
                    }
                  }

                  // Every 10,000 kept entries, a READ_STATUS batch goes out with page count -1 and
                  // a fresh list is started. firstStatus is true only on the first message of a
                  // read, which is READ_COMPLETE itself when no batch was sent.
                  if (entries.Count == 10000) {
                    t.ReportProgress(0, new SyslogOutputData(null, Cmds.READ_STATUS,
                      to, from, d.MoveToPage, -1,
                      firstStatus, d.AutoAdvance, countRegs,
                      entries));
                    firstStatus = false;
                    entries = new List<MyListItem>();
                  }
                }

                e = repLog.GetNext();
              }

              // A zero-tick oldest time gives one page. Otherwise, the whole days from the oldest
              // entry to the end of today, plus one, are divided by DaysPerPage and rounded up.
              // For example, an entry at noon nine days ago gives 9 + 1 = 10, and 10 / 7 is 1
              // remainder 3, so 2 pages. The result is never below MoveToPage.
              int pagesPerRepo = 1;
              DateTime oldestEntry = repLog.GetOldestDateTime();
              if (oldestEntry.Ticks == 0) {
                pagesPerRepo = 1;
              } else {
                now = DateTime.Now;
                now = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
                long toMid = now.Ticks + TICKS_PER_DAY - 1;
                TimeSpan sp2 = new TimeSpan(toMid - oldestEntry.Ticks);
                int mod;
                pagesPerRepo = Math.DivRem(sp2.Days + 1, d.DaysPerPage, out mod) +
                  (mod == 0 ? 0 : 1);
                pagesPerRepo = Math.Max(d.MoveToPage, pagesPerRepo);
              }

              pageCount = Math.Max(pageCount, pagesPerRepo);
            } catch (Exception ex) {
              t.ReportProgress(0, string.Format("Unable to read consolidated log.  Error: {0}", ex.Message));
            } finally {
              repLog.Close();
            }
          }

          // Clamps the requested page when a zero oldest time limited the count to 1, or when
          // every repository failed and pageCount stayed 0.
          if (d.MoveToPage > pageCount) {
            d.MoveToPage = pageCount > 0 ? pageCount : 1;
          }

          t.ReportProgress(0, new SyslogOutputData(null, Cmds.READ_COMPLETE,
            to, from, d.MoveToPage, pageCount,
            firstStatus, d.AutoAdvance, countRegs,
            entries));
      } catch (Exception ex) {
        // Failures outside the per-repository handling go back as an error result.
        t.ReportProgress(0, new SyslogOutputData(ex));
      }
    }
  }
}
