/*
 * Holds and maintains the per-log results of event-log consolidation, and runs timed "less than"
 * filter rules against those results. EventLogConsolidationResultItem carries one log's counters.
 * It is read from a binary stream or a data row, written back to binary, and rendered as a
 * message, text-table row or CSV line. EventLogConsolidationActionData wraps a whole result for
 * CSV and HTML export. StateDat keeps one LogCfgFilterImpls per configured log, and each of those
 * holds one FilterImpl per filter id. StateDat resynchronizes that list with the stored host and
 * template before every timer run, then saves state, history and subscription events whenever a
 * log's state is or becomes non-OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Export;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation;

namespace ServerManager.Lib
{
  namespace Monitors.LogMonitors.EventLog.Consolidation
  {
    /// <summary>
    /// One log's consolidation outcome, keyed by log name. The counters are shown only when the
    /// base data is valid.
    /// </summary>
    public class EventLogConsolidationResultItem : BaseCollectionMonitorResultItem
    {
      public uint NumberOfEntriesDownloaded;
      public uint NumberOfDuplicateEntriesDownloaded;
      public uint NumberOfEntriesWritten;
      public uint NumberOfEntriesFiltered;
      public DateTime DownloadFromDT;
      /// <summary>
      /// Kept only in memory. The binary stream and data-row forms do not carry it. It is filled by
      /// AddToLatestEntryList.
      /// </summary>
      public List<CBEventLogEntry> LastEntries;

      public EventLogConsolidationResultItem()
      {
      }

      public EventLogConsolidationResultItem(string logName) : base(logName)
      {
      }

      public EventLogConsolidationResultItem(string logName, Exception ex) : base(logName, ex)
      {
      }

      public EventLogConsolidationResultItem(string logName, MonitorStates monitorState, string message) : base(logName, monitorState, message)
      {
      }

      /// <summary>
      /// Reads the fields in the same order SerializeOut writes them: downloaded, duplicate,
      /// written, filtered, then the download-from time as ticks.
      /// </summary>
      public EventLogConsolidationResultItem(BinaryReader br) : base(br)
      {
        NumberOfEntriesDownloaded = br.ReadUInt32();
        NumberOfDuplicateEntriesDownloaded = br.ReadUInt32();
        NumberOfEntriesWritten = br.ReadUInt32();
        NumberOfEntriesFiltered = br.ReadUInt32();
        DownloadFromDT = new DateTime(br.ReadInt64());
      }

      /// <summary>
      /// Columns 6 to 10 hold downloaded, duplicate, filtered, written, then the download-from
      /// time. Filtered and written sit in the opposite order to the binary stream, so each pair of
      /// readers and writers must be changed together.
      /// </summary>
      public EventLogConsolidationResultItem(DataRow dr) : base(dr)
      {
        int i = 6;
        NumberOfEntriesDownloaded = DBBase.GetUInt(dr, i++);
        NumberOfDuplicateEntriesDownloaded = DBBase.GetUInt(dr, i++);
        NumberOfEntriesFiltered = DBBase.GetUInt(dr, i++);
        NumberOfEntriesWritten = DBBase.GetUInt(dr, i++);
        DownloadFromDT = DBBase.GetDateTime(dr, i++);
      }

      public EventLogConsolidationResultItem(EventLogConsolidationResultItem itemResult) : base(itemResult)
      {
        NumberOfEntriesDownloaded = itemResult.NumberOfEntriesDownloaded;
        NumberOfDuplicateEntriesDownloaded = itemResult.NumberOfDuplicateEntriesDownloaded;
        NumberOfEntriesWritten = itemResult.NumberOfEntriesWritten;
        NumberOfEntriesFiltered = itemResult.NumberOfEntriesFiltered;
        DownloadFromDT = itemResult.DownloadFromDT;
      }

      public EventLogConsolidationResultItem(BaseCollectionMonitorResult result) : base(result)
      {
      }

      /// <summary>
      /// Uses the copy constructor, which copies the four counters and DownloadFromDT but not
      /// LastEntries.
      /// </summary>
      public override MonitorResult CreateCopy()
      {
        return new EventLogConsolidationResultItem(this);
      }

      public override ResultTypes Type => ResultTypes.EventLogConsolidationItem;


      /// <summary>
      /// Base fields come first so that the BinaryReader constructor can hand the stream to
      /// base(br) before reading these five values.
      /// </summary>
      public override void SerializeOut(BinaryWriter bw)
      {
        base.SerializeOut(bw);

        // Write version 1 of class item.
        bw.Write(NumberOfEntriesDownloaded);
        bw.Write(NumberOfDuplicateEntriesDownloaded);
        bw.Write(NumberOfEntriesWritten);
        bw.Write(NumberOfEntriesFiltered);
        bw.Write(DownloadFromDT.Ticks);
      }

      /// <summary>
      /// In OK state this builds a summary in the current culture. For example, downloaded 1200,
      /// duplicate 3, filtered 0 and written 1197 gives "Downloaded: 1,200  Duplicate: 3  Saved:
      /// 1,197  From: &lt;time&gt;". Any other state returns the stored message.
      /// </summary>
      public override string Message
      {
        get
        {
          if (MonitorState == MonitorStates.OK)
          {
            var sb = new StringBuilder();
            sb.Append("Downloaded: " + NumberOfEntriesDownloadedString);
            if (NumberOfDuplicateEntriesDownloaded > 0)
              sb.Append("  Duplicate: " + NumberOfDuplicateEntriesDownloadedString);
            if (NumberOfEntriesFiltered > 0)
              sb.Append("  Filtered: " + NumberOfEntriesFilteredString);
            // Saved depends on the downloaded count, not the written count, so "Saved: 0" still
            // appears when entries were downloaded but none were written.
            if (NumberOfEntriesDownloaded > 0)
              sb.Append("  Saved: " + NumberOfEntriesWrittenString);
            sb.Append("  From: " + DownloadFromDTString);
            return sb.ToString();
          }

          return message;
        }
      }

      public string NumberOfEntriesDownloadedString
      {
        get
        {
          if (!IsDataValid)
            return string.Empty;
          return string.Format("{0:n0}", NumberOfEntriesDownloaded);
        }
      }

      public string NumberOfDuplicateEntriesDownloadedString
      {
        get
        {
          if (!IsDataValid)
            return string.Empty;
          return string.Format("{0:n0}", NumberOfDuplicateEntriesDownloaded);
        }
      }

      public string NumberOfEntriesFilteredString
      {
        get
        {
          if (!IsDataValid)
            return string.Empty;
          return string.Format("{0:n0}", NumberOfEntriesFiltered);
        }
      }

      public string NumberOfEntriesWrittenString
      {
        get
        {
          if (!IsDataValid)
            return string.Empty;
          return string.Format("{0:n0}", NumberOfEntriesWritten);
        }
      }

      public string DownloadFromDTString
      {
        get
        {
          if (!IsDataValid)
            return string.Empty;
          return DownloadFromDT.ToString();
        }
      }

      /// <summary>
      /// Only host grouping has a consolidation-specific layout of ten columns. Every other
      /// grouping falls back to the base table row.
      /// </summary>
      public override void ToTxt(HostCfg hostCfg, AsciiTable tbl, GroupBys groupBy)
      {
        switch (groupBy)
        {
          case GroupBys.Host:
            tbl.AddRow(new string[] { MonitorState.ToString(), hostCfg.LongDisplay, Key, NumberOfEntriesDownloadedString, NumberOfDuplicateEntriesDownloadedString, NumberOfEntriesFilteredString, NumberOfEntriesWrittenString, DownloadFromDTString, TriggerMessage, StartTimeString });
            break;
          default:
            ToTxt(hostCfg, tbl);
            break;
        }
      }

      /// <summary>
      /// Keeps only the entries that share the newest TimeGenerated seen so far. Given entries at
      /// 10:00, 10:05, 10:05 and 10:03, the list ends with the two 10:05 entries. A newer time
      /// replaces the list, an equal time extends it, and an older time is ignored.
      /// </summary>
      public void AddToLatestEntryList(CBEventLogEntry entry)
      {
        if (LastEntries == null)
          LastEntries = new List<CBEventLogEntry>();

        if (LastEntries.Count == 0)
        {
          LastEntries.Add(entry);
          return;
        }

        if (entry.TimeGenerated > LastEntries[0].TimeGenerated)
        {
          LastEntries.Clear();
          LastEntries.Add(entry);
          return;
        }

        if (entry.TimeGenerated == LastEntries[0].TimeGenerated)
          LastEntries.Add(entry);
      }
    }

    /// <summary>
    /// Carries a finished consolidation result into actions. It captures the state and short
    /// message at construction, so later changes to the result's state do not alter them.
    /// </summary>
    public class EventLogConsolidationActionData : MonitorActionData
    {
      public EventLogConsolidationResult Result;
      public EventLogConsolidationActionData(HostTemplateContainer container, EventLogConsolidationResult result) : base(container)
      {
        Result = result;
        MonitorState = result.MonitorState;
        shortMessage = result.Message;
      }

      public override string Message => Result.LongMessage(Container);

      /// <summary>
      /// The header is written when the file did not exist before this call, or whenever the mode
      /// is not APPEND. Each data row is stamped with the export time.
      /// </summary>
      public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
      {
        var now = DateTime.Now;
        // Existence is checked before the writer is opened, so the test reflects the file as it
        // was before this export.
        var appendHeader = (!File.Exists(csv.FileName));
        using (var sw = csv.GetStreamWriter(unicode, saveOptions))
        {
          if (appendHeader || saveOptions != SaveOptions.APPEND)
          {
            // Write out header
            sw.WriteLine("Date,Time,Status,Host,Template,Message,Log,Downloaded,Duplicate,Filtered,Saved,From");
          }

          // A result with no items still yields one six-field row, so the run shows up in the
          // file. The trailing log and counter columns are left absent.
          if (Result.Items.Count == 0)
          {
            sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5}",
              CsvHelper.Escape(now.ToShortDateString()),
              CsvHelper.Escape(now.ToShortTimeString()),
              MonitorState,
              CsvHelper.Escape(Container.HostCfg.Host),
              CsvHelper.Escape(Container.TemplateCfg.Name),
              CsvHelper.Escape(shortMessage)));
            return;
          }

          // One twelve-field row per log, matching the header. The counters are written unescaped
          // because a plain uint format produces digits only.
          foreach (EventLogConsolidationResultItem item in Result.Items)
            sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
              CsvHelper.Escape(now.ToShortDateString()),
              CsvHelper.Escape(now.ToShortTimeString()),
              item.MonitorState,
              CsvHelper.Escape(Container.HostCfg.Host),
              CsvHelper.Escape(Container.TemplateCfg.Name),
              CsvHelper.Escape(item.Message),
              CsvHelper.Escape(item.Key),
              item.NumberOfEntriesDownloaded,
              item.NumberOfDuplicateEntriesDownloaded,
              item.NumberOfEntriesFiltered,
              item.NumberOfEntriesWritten,
              item.DownloadFromDTString));
        }
      }

      public override string ReplaceTags(string buf)
      {
        var textMessageParser = new TextMessageParser(buf);
        return textMessageParser.ReplaceTags(this);
      }

      public override void Export(Html html)
      {
        html.Export(this);
      }
    }

    /// <summary>
    /// Persistent state for one host and template pair. It also owns the in-memory filter
    /// implementations that the timer drives. The logCfgFilterImplss list is the lock object for
    /// every method that touches that list.
    /// </summary>
    public class StateDat : BaseLockStateDat, ITimerCallback
    {
      const byte VERSION_1 = 1;

      List<LogCfgFilterImpls> logCfgFilterImplss = new List<LogCfgFilterImpls>();

      public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg)
      {
      }

      public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br)
      {
      }

      protected override void Initialize()
      {
        result = new EventLogConsolidationResult();
      }

      /// <summary>
      /// A null log name makes the overload below clear every log in Warning or worse.
      /// </summary>
      public override void ClearMonitorState(DateTime now, string message, IStatus observer)
      {
        ClearMonitorState(now, null, message, observer);
      }

      /// <summary>
      /// Rebuilds the result from copies of the current items. It resets to Clear each item at
      /// Warning or worse whose key matches logName, or every such item when logName is null or
      /// empty. If OpenForWrite fails, nothing changes and the existing result is returned.
      /// </summary>
      public override MonitorResult ClearMonitorState(DateTime now, string logName, string message, IStatus observer)
      {
        List<EventLogConsolidationResultItem> clearedItems = new List<EventLogConsolidationResultItem>();
        EventLogConsolidationResult result = new EventLogConsolidationResult(now);
        result.EndTime = now;

        if (OpenForWrite())
        {
          lastTimeStateCleared = now.Ticks;
          dropNextRecoveryAction = false;

          // Items are copied rather than edited in place, so the old result object is left
          // untouched while the new one is assembled.
          EventLogConsolidationResult diskR = (EventLogConsolidationResult)this.result;
          List<EventLogConsolidationResultItem> itemList = new List<EventLogConsolidationResultItem>();

          foreach (EventLogConsolidationResultItem itemR in diskR.Items)
          {
            EventLogConsolidationResultItem item = new EventLogConsolidationResultItem(itemR);
            itemList.Add(item);

            // Is this one we need to reset?
            if (item.MonitorState >= MonitorStates.Warning)
            {
              if (string.IsNullOrEmpty(logName) || item.Key == logName)
              {
                item.StartTime = now;
                item.EndTime = now;
                item.MonitorState = MonitorStates.Clear;
                item.Message = message;
                clearedItems.Add(item);
              }
            }

            result.Add(item);
          }

          // The overall state is recomputed from the items after the cleared ones have changed.
          // The new result is assigned before Close is called.
          result.SetMonitorState();
          this.result = result;
          Close();

          // History entries are written only for items that were actually cleared, and only after
          // the state file is closed.
          var collectionHistory = HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);
          foreach (EventLogConsolidationResultItem item in clearedItems)
            collectionHistory.Log(item.Key, MonitorStates.Clear, message);

          MonitorCompleteSubscriptions.Fire(this);
        }

        return this.result;
      }

      protected override byte Version => VERSION_1;

      public override DatFileTypes FileType => DatFileTypes.EventLogMonitorStateDat;

      protected override MonitorResult ReadResult(BinaryReader br)
      {
        return new EventLogConsolidationResult(br);
      }

      /// <summary>
      /// Linear search by log name only, under the list lock. Returns null when no log with that
      /// name is held.
      /// </summary>
      public LogCfgFilterImpls GetLogCfgFilterImpls(LogCfg logCfg)
      {
        lock (logCfgFilterImplss)
        {
          LogCfgFilterImpls e_logCfgFilterImpls = null;
          foreach (LogCfgFilterImpls logCfgFilterImpls in logCfgFilterImplss)
          {
            if (logCfgFilterImpls.LogCfg.Name == logCfg.Name)
            {
              e_logCfgFilterImpls = logCfgFilterImpls;
              break;
            }
          }
          return e_logCfgFilterImpls;
        }
      }

      /// <summary>
      /// Called by the timer. If the lock cannot be taken, this run is dropped rather than waiting.
      /// UnLock sits in the finally, so it runs only on paths where Lock succeeded.
      /// </summary>
      public void OnTimerCallback(DateTime dt, IStatus observer)
      {
        if (!Lock(false))
        {
          Status(Priority.Debug, "Download/Monitor in progress...Less than rule execution dropped.");
          return;
        }

        try
        {
          lock (logCfgFilterImplss)
          {
            // Pointers are refreshed first so the enable checks below see the stored host and
            // template. This call also empties the list when either one has been deleted.
            SynchronizeObjectPointer(observer);

            // Has the host been disabled or template removed?
            if (!hostCfg.EnableDisableCfg.Enabled || hostCfg.EnableDisableCfg.Disabled)
              return;

            if (!templateCfg.EnableDisableCfg.Enabled || templateCfg.EnableDisableCfg.Disabled)
              return;

            // Stops when the template is no longer in the host's assigned template tree.
            bool found = false;
            foreach (TemplateCfg evalTemplateCfg in hostCfg.GetAssignedTemplateTree())
            {
              if (evalTemplateCfg.Id == templateCfg.Id)
              {
                found = true;
                break;
              }
            }

            if (!found)
              return;

            foreach (LogCfgFilterImpls logCfgFilterImpls in logCfgFilterImplss)
            {
              DateTime startMonitoringDT = DateTime.Now;
              // A null status means none of this log's filters had anything to report.
              MonitorStatus monitorStatus = logCfgFilterImpls.ExecuteLessThanRules(dt, observer);
              if (monitorStatus != null)
              {
                // Changes go into a copy of the current result. The live result object is not
                // edited directly; the copy is passed to SaveState.
                EventLogConsolidationResult latestResult = (EventLogConsolidationResult)result;
                if (latestResult == null)
                  latestResult = new EventLogConsolidationResult();
                else
                  latestResult = new EventLogConsolidationResult(latestResult);

                EventLogConsolidationResultItem logCfgResult = (EventLogConsolidationResultItem)latestResult.GetResult(logCfgFilterImpls.LogCfg.Name);

                // Work is skipped only when both the stored item and the new status are OK, so a
                // log that stays OK causes no save, history entry or event.
                if (logCfgResult.MonitorState != MonitorStates.OK || monitorStatus.MonitorState != MonitorStates.OK)
                {
                  // Have we not started monitoring yet?  If so remove record and create a new one
                  if (logCfgResult.MonitorState == MonitorStates.Initialized)
                  {
                    latestResult.RemoveItem(logCfgFilterImpls.LogCfg.Name);
                    logCfgResult = new EventLogConsolidationResultItem(logCfgFilterImpls.LogCfg.Name);
                    latestResult.Add(logCfgResult);
                  }

                  logCfgResult.MonitorState = monitorStatus.MonitorState;
                  logCfgResult.Message = monitorStatus.Message;
                  logCfgResult.EndTime = logCfgResult.StartTime = DateTime.Now;

                  // Clearing the message lets SetMonitorState and the message getters derive them
                  // again from the items.
                  latestResult.Message = null;
                  latestResult.SetMonitorState();
                  latestResult.EndTime = latestResult.StartTime = DateTime.Now;

                  // A history failure is reported but does not stop the state from being saved or
                  // the events from firing.
                  try
                  {
                    if (templateCfg.BaseCfg.RetainHistory)
                    {
                      HistoryFactory.Create(hostCfg, templateCfg, this).Append(logCfgResult);
                    }
                  }
                  catch (Exception ex)
                  {
                    Status(Priority.Error, string.Format(Lib.Properties.Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
                  }

                  SaveState(startMonitoringDT, latestResult, true);

                  MonitorStateSubscriptions.Fire(new MonitorStateUpdateData(hostCfg.GetMonitorState(), templateCfg.Id, latestResult.MonitorState, latestResult.ShortMessage));
                  MonitorCompleteSubscriptions.Fire(this);
                }
              }
            }
          }
        }
        finally
        {
          UnLock();
        }
      }

      public void ResetCallbackVariables()
      {
        lock (logCfgFilterImplss)
        {
          foreach (LogCfgFilterImpls logCfgFilterImpls in logCfgFilterImplss)
            logCfgFilterImpls.ResetCallbackVariables();
        }
      }

      /// <summary>
      /// Reloads the host and template by id. It drops the cached log list when either has been
      /// deleted. It then prunes logs no longer in the template and updates or adds one
      /// LogCfgFilterImpls per configured log. A disabled template returns early and leaves the
      /// list as it is.
      /// </summary>
      public void SynchronizeObjectPointer(IStatus observer)
      {
        lock (logCfgFilterImplss)
        {
          // See if host has been removed.
          HostCfg loadedHostCfg = dats.HostsDat.GetItem(hostCfg.Id);

          if (loadedHostCfg == null)
          {
            logCfgFilterImplss.Clear();
            return;
          }
          else
            hostCfg = loadedHostCfg;

          // See if template has been removed.
          TemplateCfg loadedTemplateCfg = dats.TemplatesDat.GetItem(templateCfg.Id);
          if (loadedTemplateCfg == null)
          {
            logCfgFilterImplss.Clear();
            return;
          }
          else
            templateCfg = loadedTemplateCfg;

          if (!templateCfg.EnableDisableCfg.Enabled || templateCfg.EnableDisableCfg.Disabled)
            return;

          // Find/Cache templates+ObjectCfg.
          EventLogConsolidationTemplateCfg diskTemplateCfg = (EventLogConsolidationTemplateCfg)templateCfg.BaseCfg;

          // Obsolete entries are collected first and removed afterwards, because removing from a
          // List while enumerating it throws InvalidOperationException.
          List<LogCfgFilterImpls> obsolete = null;

          // Check for obsoleted Logs
          foreach (LogCfgFilterImpls logCfgFilterImpls in logCfgFilterImplss)
          {
            if (!diskTemplateCfg.ContainsLog(logCfgFilterImpls.LogCfg.Name))
            {
              if (obsolete == null)
                obsolete = new List<LogCfgFilterImpls>();
              obsolete.Add(logCfgFilterImpls);
            }
          }

          if (obsolete != null)
          {
            foreach (LogCfgFilterImpls logCfgFilterImpls in obsolete)
              logCfgFilterImplss.Remove(logCfgFilterImpls);
          }

          // An existing entry is matched on both IsMsAppLog and Name. GetLogCfgFilterImpls matches
          // on Name alone.
          foreach (LogCfg logCfg in diskTemplateCfg.LogCfgs)
          {
            // Search for object in memory
            bool found = false;

            foreach (LogCfgFilterImpls logCfgFilterImpls in logCfgFilterImplss)
            {
              if (logCfgFilterImpls.LogCfg.IsMsAppLog == logCfg.IsMsAppLog &&
                  logCfgFilterImpls.LogCfg.Name == logCfg.Name)
              {
                logCfgFilterImpls.SynchronizeObjectPointer(hostCfg, templateCfg, logCfg, this);
                found = true;
                break;
              }
            }

            if (!found)
              logCfgFilterImplss.Add(new LogCfgFilterImpls(dats, hostCfg, templateCfg, logCfg, this));
          }
        }
      }
    }

    /// <summary>
    /// The filter implementations for one log, keyed by FilterCfg.Id. SynchronizeObjectPointer
    /// keeps this dictionary in step with the log's filter/action assignments.
    /// </summary>
    public class LogCfgFilterImpls
    {
      HostCfg hostCfg;
      LogCfg logCfg;
      Dictionary<uint, FilterImpl> filterImpls = new Dictionary<uint, FilterImpl>();
      Dats dats;

      public LogCfgFilterImpls(Dats dats, HostCfg hostCfg, TemplateCfg templateCfg, LogCfg logCfg, IStatus observer)
      {
        // dats must be set before the first synchronization, because that call builds new
        // FilterImpl objects from it.
        this.dats = dats;
        SynchronizeObjectPointer(hostCfg, templateCfg, logCfg, observer);
      }

      // LogCfg
      public LogCfg LogCfg => logCfg;

      // SortEntries
      public bool SortEntries
      {
        set
        {
          foreach (FilterImpl filterImpl in filterImpls.Values)
            filterImpl.SortEntries = value;
        }
      }

      /// <summary>
      /// Returns the highest state reported by any filter, or null when none reported. For example,
      /// Warning followed by Error yields Error. When two states are equal, the first one seen is
      /// kept.
      /// </summary>
      public MonitorStatus ExecuteLessThanRules(DateTime dt, IStatus observer)
      {
        MonitorStatus monitorStatus = null;

        foreach (FilterImpl filterImpl in filterImpls.Values)
        {
          MonitorStatus e_monitorStatus = filterImpl.ExecuteLessThanRules(dt, observer);
          if (e_monitorStatus != null)
          {
            if (monitorStatus == null || e_monitorStatus.MonitorState > monitorStatus.MonitorState)
              monitorStatus = e_monitorStatus;
          }
        }

        return monitorStatus;
      }

      public void ResetCallbackVariables()
      {
        foreach (FilterImpl filterImpl in filterImpls.Values)
          filterImpl.ResetCallbackVariables();
      }

      /// <summary>
      /// Works in three passes. It drops filters that no longer have assignments, and prunes or
      /// refreshes the assignments of those that remain. It removes the dropped filters by id. It
      /// then adds filters and assignments that are new in the configuration.
      /// </summary>
      public void SynchronizeObjectPointer(HostCfg hostCfg, TemplateCfg templateCfg, LogCfg logCfg, IStatus observer)
      {
        // logCfg is assigned before any Status call, because Status prefixes each message with
        // logCfg.Name.
        this.hostCfg = hostCfg;
        this.logCfg = logCfg;

        // Prepare list
        List<FilterImpl> removedFilterImpls = null;

        foreach (FilterImpl filterImpl in filterImpls.Values)
        {
          // Removed
          List<EventLogFilterActionAssignmentCfg> assignmentCfgs = logCfg.GetFilterActionAssignmentCfgs(filterImpl.FilterCfg);
          if (assignmentCfgs == null || assignmentCfgs.Count == 0)
          {
            // Remove this object
            if (removedFilterImpls == null)
              removedFilterImpls = new List<FilterImpl>();
            removedFilterImpls.Add(filterImpl);
          }
          else
          {
            // Update this object
            List<EventLogFilterActionAssignmentCfg> removedAssignmentCfgs = null;
            foreach (EventLogFilterActionAssignmentCfg evalAssignmentCfg in filterImpl.FilterActionAssignmentCfgs)
            {
              // Bad assignment?
              if (evalAssignmentCfg.ActionCfgs.Count == 0 && !evalAssignmentCfg.SetMonitorState)
              {
                if (removedAssignmentCfgs == null)
                  removedAssignmentCfgs = new List<EventLogFilterActionAssignmentCfg>();
                removedAssignmentCfgs.Add(evalAssignmentCfg);
                continue;
              }

              // The stored assignment is looked up by filter and action ids. A missing one is
              // removed. A changed filter or assignment, or a changed host or template, makes the
              // filter re-point to the stored configuration.
              EventLogFilterActionAssignmentCfg diskAssignmentCfg = logCfg.GetFilterActionAssignmentCfg(filterImpl.FilterCfg, evalAssignmentCfg.ActionIdsCfg);
              if (diskAssignmentCfg == null)
              {
                if (removedAssignmentCfgs == null)
                  removedAssignmentCfgs = new List<EventLogFilterActionAssignmentCfg>();
                removedAssignmentCfgs.Add(evalAssignmentCfg);
                continue;
              }
              else if (!evalAssignmentCfg.Equals(diskAssignmentCfg) || !filterImpl.FilterCfg.Equals(diskAssignmentCfg.FilterCfg))
              {
                filterImpl.SynchronizeObjectPointer(new HostTemplateContainer(hostCfg, templateCfg), logCfg, diskAssignmentCfg);
                Status(observer, Priority.Debug, "Updated filter/action configuration.  " + string.Format("Filter: '{0}'  Action(s): '{1}'", filterImpl.FilterCfg, diskAssignmentCfg.ActionNames));
              }
              else if (!filterImpl.Container.TemplateCfg.Equals(templateCfg) || !filterImpl.Container.HostCfg.Equals(hostCfg))
              {
                filterImpl.SynchronizeObjectPointer(new HostTemplateContainer(hostCfg, templateCfg), logCfg, diskAssignmentCfg);
                Status(observer, Priority.Debug, "Updated filter/action template pointer.  " + string.Format("Filter: '{0}'  Action(s): '{1}'", filterImpl.FilterCfg, diskAssignmentCfg.ActionNames));
              }
            }

            // Remove obsolete collection cfgs.
            if (removedAssignmentCfgs != null)
            {
              foreach (EventLogFilterActionAssignmentCfg assignmentCfg in removedAssignmentCfgs)
              {
                filterImpl.RemoveFilterActionAssignmentCfg(assignmentCfg);
                Status(observer, Priority.Debug, "Removed filter/action from list.  " + string.Format("Filter: '{0}'  Action(s): '{1}'", assignmentCfg.FilterCfg, assignmentCfg.ActionNames));
              }
            }
          }
        }

        // Remove obsolete rules
        if (removedFilterImpls != null)
        {
          foreach (FilterImpl filterImpl in removedFilterImpls)
          {
            filterImpls.Remove(filterImpl.FilterCfg.Id);
            Status(observer, Priority.Info, "Removed filter from list.  " + string.Format("Filter: '{0}'  Filter Count: '{1}'", filterImpl, filterImpls.Count));
          }
        }

        // Add new rules
        foreach (EventLogFilterActionAssignmentCfg assignmentCfg in logCfg.FilterActionAssignmentCfgCollection.Items)
        {
          FilterCfg filterCfg = assignmentCfg.FilterCfg;

          if (filterCfg != null)
          {
            FilterImpl filterImpl = null;
            if (!filterImpls.ContainsKey(filterCfg.Id))
            {
              filterImpl = new FilterImpl(dats, new HostTemplateContainer(hostCfg, templateCfg), logCfg, filterCfg, observer);
              filterImpls.Add(filterCfg.Id, filterImpl);
            }
            else
              filterImpl = filterImpls[filterCfg.Id];

            // Assignment already in place?
            if (!filterImpl.ContainsFilterActionAssignmentCfg(assignmentCfg))
            {
              try
              {
                filterImpl.AddFilterActionAssignmentCfg(assignmentCfg);
                Status(observer, Priority.Info, "Added filter/action to list.  " + string.Format("Filter: '{0}'  Action(s): '{1}'  Filter Count: '{2}'", assignmentCfg.FilterCfg, assignmentCfg.ActionNames, filterImpls.Count));
              }
              catch (Exception ex)
              {
                Status(observer, Priority.Error, "Unable to add filter/action to list.  " + string.Format("Filter: '{0}'  Filter Count: '{1}'  Error: {2}", filterImpl.FilterCfg, filterImpls.Count, ex.Message));
              }
            }
          }
        }
      }

      /// <summary>
      /// Returns a snapshot array, so callers can enumerate it while the dictionary is being
      /// changed.
      /// </summary>
      public FilterImpl[] FilterImpls => new List<FilterImpl>(filterImpls.Values).ToArray();

      void Status(IStatus observer, Priority pri, string msg)
      {
        observer.Status(pri, string.Format("'{0}': {1}", logCfg.Name, msg));
      }
    }
  }
}
