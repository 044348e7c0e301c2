using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using ServerManager.Lib.Filters;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries;

namespace ServerManager.Lib.Views.EventLogs
{
  /// <summary>
  /// This is the reader thread, where the reads from the file and putting into the buffer happen
  /// </summary>
  public class ReaderMaxRows
  {
    #region Private Member Properties
    private BackgroundWorker t;
    private AutoResetEvent threadEvent = new AutoResetEvent(false);
    private Queue<EventLogInputData> pendingCmds = new Queue<EventLogInputData>();
    private IEventLogReaderCtrl owner;
    #endregion
    IRepositoryEventLog repLog;

    public ReaderMaxRows(IEventLogReaderCtrl owner,IRepositoryEventLog repLog)
    {
      this.owner = owner;
      this.repLog = repLog;
      Initialize();
    }

    void Initialize()
    {
      this.t = new BackgroundWorker();
      this.t.WorkerReportsProgress = true;
      this.t.WorkerSupportsCancellation = true;

      t.DoWork += LogReaderThread;
      this.t.ProgressChanged += LogReaderThreadCommandComplete;

      t.RunWorkerAsync();
    }
    #region Close
    /// <summary>
    /// Terminate the thread
    /// </summary>
    public void Close()
    {
      if(t.IsBusy)
      {
        string status = String.Format("Closing reader thread...");
        this.owner.Status(ServerManager.Lib.Logging.Priority.Debug, status);

        // CancelAsync only sets a flag. The Set below wakes a worker blocked in WaitOne so it can
        // see the flag and exit.
        t.CancelAsync();

        threadEvent.Set();
      }
    }
    #endregion

    #region PostCommand
    /// <summary>
    /// Post a command to this thread for processing 
    /// </summary>
    /// <param name="d"></param>
    public void PostCommand(EventLogInputData d)
    {
      // An AutoResetEvent holds a single signal, so several enqueues may wake the worker only
      // once. The inner loop therefore drains the queue until it is empty.
      lock (pendingCmds)
      {
        pendingCmds.Enqueue(d);
        threadEvent.Set();
      }
    }
    #endregion

    #region LogThread
    /// <summary>
    /// This is the reader thread.  There is one for each live log (including file system OR repository)
    /// </summary>
    private void LogReaderThread(object sender, DoWorkEventArgs e)
    {
      try
      {
        while (!t.CancellationPending)
        {
          // wait to be woken by another thread
          this.threadEvent.WaitOne();

          // we've been woken, but we don't know why
          while (!t.CancellationPending)
          {
            EventLogInputData d = null;

            lock (pendingCmds)
            {
              // by waking up, we don't necessarily have a command to process
              if (pendingCmds.Count == 0)
              {
                break;
              }

              // remove a command for processing
              d = pendingCmds.Dequeue();
            }

            // Only READ is handled; other commands are dequeued and dropped.
            switch (d.Cmd)
            {
              case Cmds.READ:
                this.ReadPage(d);
                break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        this.owner.Status(Priority.Error,"Reader thread failed.  " + ex.Message);
      }
      finally
      {
        // After the worker ends, repLog is null, and commands posted later are never processed.
        if (this.repLog != null)
        {
          this.repLog.Close();
        }
        this.repLog = null;
      }
    }
    #endregion

    #region LogReaderThreadCommandComplete
    /// <summary>
    /// Keeps a second failure from opening another message box while one is already showing.
    /// </summary>
    bool autoRefreshMessageBoxIsVisible = false;
    /// <summary>
    /// Invoked when a command completes
    /// </summary>
    private void LogReaderThreadCommandComplete(object sender,ProgressChangedEventArgs e)
    {
      try
      {
        EventLogOutputMaxRowData d = e.UserState as EventLogOutputMaxRowData;
        if (d != null)
        {
          Cmds cmd = d.CmdResponse;
          // Other response codes are ignored. A plain string UserState is treated as a status
          // line.
          switch (cmd)
          {
            case Cmds.READ_STATUS:
            case Cmds.READ_COMPLETE:
            case Cmds.ERROR:
              this.owner.ReadStatus(d);
              break;
          }
          return;
        }
        string status = e.UserState as String;
        if (status != null)
        {
          this.owner.UpdateStatus(status);
        }
      }
      catch (Exception ex)
      {
        if (!this.autoRefreshMessageBoxIsVisible)
        {
          this.autoRefreshMessageBoxIsVisible = true;
          ServerManager.Lib.Forms.CBMessageBox.Show(ex);
          this.autoRefreshMessageBoxIsVisible = false;
        }
      }
    }
    #endregion

    #region ReadPage
    /// <summary>
    /// Read a page
    /// </summary>
    /// <param name="d">The read command</param>
    private void ReadPage(EventLogInputData d)
    {

      try
      {
        int entriesInRange = 0;
        // Stays 1 if opening or reading fails before a range is chosen.
        int startIndex = 1;
        List<MyListItem> items = new List<MyListItem>();
        bool initialPage = true;
        int totalRecords = 0;

        try
        {
          this.t.ReportProgress(0,String.Format("Opening repository: {0}...",this.repLog.GetConnectionInformation()));

          this.repLog.Open();

          List<CBEventLogEntry> entries;
          if (d.StartDateTime.Ticks > 0)
          {
            // 863999999999 ticks is one day minus one tick (864,000,000,000 ticks = 24 h), so
            // endRange is the last tick of the start day.
            DateTime endRange = d.StartDateTime.AddTicks(863999999999);
            t.ReportProgress(0,String.Format("Retrieving and filtering entries from {0}...",d.StartDateTime.ToString()));
            entries = this.repLog.GetRange(endRange,d.DaysPerPage,out startIndex,out totalRecords);
          }
          else
          {
            startIndex = d.MoveToPage;
            t.ReportProgress(0,String.Format("Retrieving and filtering entries {0} - {1}...",startIndex,startIndex + d.DaysPerPage - 1));
            entries = this.repLog.GetRange(d.MoveToPage,d.DaysPerPage,out totalRecords);
          }
          foreach (CBEventLogEntry e in entries)
          {
            if (t.CancellationPending)
            {
              break;
            }
            // this does the filtering
            if ((d.ShowError && e.Level == EventLogEntryType.Error)
              || (d.ShowWarning && e.Level == EventLogEntryType.Warning)
              || (d.ShowFailureAudit && e.Level == EventLogEntryType.FailureAudit)
              || (d.ShowSuccessAudit && e.Level == EventLogEntryType.SuccessAudit)
              || (d.ShowInfo && e.Level == EventLogEntryType.Information))
            {
              // Entries whose time matches DayTimeXCfg are left out; with no DayTimeXCfg, nothing
              // is excluded for time.
              if (d.DayTimeXCfg == null || !d.DayTimeXCfg.IsMatch(e.DateTime))
              {
                if (d.FilterCfg == null)
                {
                  items.Add(new MyListItem(e,this.repLog));
                }
                else
                {
                  if (d.FilterCfg.BaseCfg.IsMatch(e))
                  {
                    items.Add(new MyListItem(e,this.repLog));
                  }
                }
              }
              // Hands over each full batch of 10000 as READ_STATUS so the list fills while reading
              // goes on. Only the first batch carries initialPage = true.
              if (items.Count == 10000)
              {
                t.ReportProgress(0,new EventLogOutputMaxRowData(null,Cmds.READ_STATUS,startIndex,startIndex + entriesInRange,initialPage,d.AutoAdvance,totalRecords,items));
                initialPage = false;
                items = new List<MyListItem>();
              }
            }
            entriesInRange++;
          }

        }
        catch (Exception ex)
        {
          // A log of which nothing could be read (an .evtx file, say, which cannot be read here) goes to the
          // owner as the error; a read that fails part way keeps what it read.
          if (entriesInRange == 0)
          {
            throw;
          }
          t.ReportProgress(0,String.Format("Unable to read log.  {0}",ex.Message));
        }
        finally
        {
          // The repository is opened and closed for each page, not kept open between commands.
          this.repLog.Close();
        }

        // Turns the count into the offset of the last entry. For example, 50 entries read from
        // startIndex 1 report an end of 50, not 51.
        if (entriesInRange > 0)
        {
          entriesInRange--;
        }

        // Sent after a read that failed part way too, with whatever items remain, so the owner sees
        // the page finish.
        this.t.ReportProgress(0,new EventLogOutputMaxRowData(null,Cmds.READ_COMPLETE,startIndex,startIndex + entriesInRange,initialPage,d.AutoAdvance,totalRecords,items));
      }
      catch (Exception ex)
      {
        this.t.ReportProgress(0,new EventLogOutputMaxRowData(ex));
      }
    }
    #endregion
  }
}
