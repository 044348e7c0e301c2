/*
 * Serves the event-log and syslog view requests of this IPC service. Each request handler reads
 * its parameters from the shared reader br on the receiving thread. It then queues a thread-pool
 * worker, which opens each requested repository, reads the entries for a window of whole days or a
 * row range, and keeps those that pass the level, time-of-day and filter checks. Matches are
 * streamed back in messages of at most 10000 items, marked READ_STATUS, and then one READ_COMPLETE
 * message or an error message is sent. Setting an entry's flag or notes runs synchronously and
 * answers with a confirmation packet.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using ServerManager.Lib;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Ipc.Protocols.Plp;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Views;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Reports.LogMonitors;
using EventLogListItem = ServerManager.Lib.Views.EventLogs.MyListItem;
using SyslogListItem = ServerManager.Lib.Views.Syslogs.MyListItem;

namespace ServerManager.Service.Ipc
{
    public partial class SmpImpl : BaseSmp, IClientObserver, IStatus, IClientObserverEx
    {
        /// <summary>
        /// Builds one page of a consolidated event log across several repositories and streams it
        /// to the client. Page 1 ends at the last tick of today and spans DaysPerPage whole days.
        /// Each further page moves the window back by the same span. Every message carries the
        /// window ticks, the requested page and a running row count. All failures end in a single
        /// error message built from the exception.
        /// </summary>
        private void ReadPage(ushort commandId, List<RepositoryEventLogId> repLogIds, EventLogReportInputData d)
        {
            try
            {
                DateTime dtNow = DateTime.Now;
                dtNow = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 0, 0, 0); // set to today at midnight
                // Subtracting one tick keeps the window closed at both ends, so the end value
                // still falls on today's date.
                long nTicksEOD = dtNow.Ticks + TimeSpan.TicksPerDay - 1L;  // end of today
                // For example, with DaysPerPage = 7 the window starts at midnight six days ago, so
                // page 1 covers today plus the six previous days.
                long nTicksBOD = nTicksEOD + 1L - (d.DaysPerPage * TimeSpan.TicksPerDay); // beginning of range (intervals include date)
                // Shifts both ends back one span per page past the first. For example, with
                // DaysPerPage = 7 and MoveToPage = 3, the window runs from midnight 20 days ago to
                // the last tick of the day 14 days ago. A MoveToPage of 1 or less leaves page 1.
                for (int i = 1; i < d.MoveToPage; i++)
                {
                    nTicksBOD -= (d.DaysPerPage * TimeSpan.TicksPerDay);
                    nTicksEOD -= (d.DaysPerPage * TimeSpan.TicksPerDay);
                }
                DateTime endDateTime = new DateTime(nTicksEOD);
                DateTime startDateTime = new DateTime(nTicksBOD);

                // add entries - also to do filtering and count totalPages
                var myEntries = new List<EventLogListItem>();
                // Passed as true in the first message sent for this request and as false in every
                // later one.
                bool bFirst = true;
                int numPages = 0;
                // Counts every entry read from every repository, before any level or filter check,
                // so it is not the number of items returned.
                int totalRows = 0;

                // do requested filter rules
                foreach (var fic in d.FilterItemCfgs)
                {
                    // Each enabled frequency rule gets a fresh cache for this request. The cache
                    // holds state across entries and is checked, flushed and reset per repository
                    // further down.
                    if (fic.FrequencyRuleCfg.Enabled)
                        fic.cache = new FrequencyRuleCache(fic.FrequencyRuleCfg);
                }

                // Repositories are read one after another into the same pending list. numPages
                // ends up as the largest page count found among them.
                foreach (var repLogId in repLogIds)
                {
                    IRepositoryEventLog repLog = null;
                    try
                    {
                        repLog = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
                        ClientStatus(commandId, string.Format("Opening repository: {0}...", repLog.GetConnectionInformation()));
                        // The repository is opened on the computed window, so GetNext only yields
                        // entries for this page.
                        repLog.Open(startDateTime, endDateTime);
                        ClientStatus(commandId, string.Format("Retrieving and filtering entries between {0} and {1}...", startDateTime.ToString(), endDateTime.ToString()));
                        CBEventLogEntry entry = repLog.GetNext();
                        while (entry != null)
                        {
                            totalRows++;

                            // An entry passes when the Show flag for its level is set. A level
                            // that none of the five checks covers is never shown.
                            if ((d.ShowError && entry.Level == EventLogEntryType.Error) ||
                                (d.ShowWarning && entry.Level == EventLogEntryType.Warning) ||
                                (d.ShowFailureAudit && entry.Level == EventLogEntryType.FailureAudit) ||
                                (d.ShowSuccessAudit && entry.Level == EventLogEntryType.SuccessAudit) ||
                                (d.ShowInfo && entry.Level == EventLogEntryType.Information))
                            {
                                // A day/time configuration acts as an exclusion: entries whose
                                // time matches it are dropped, and with no configuration nothing
                                // is dropped.
                                if (d.DayTimeXCfg == null || !d.DayTimeXCfg.IsMatch(entry.DateTime))
                                {
                                    // With no filter items, every entry that passed the level and
                                    // time checks is kept as it is.
                                    if (d.FilterItemCfgs == null || d.FilterItemCfgs.Count == 0)
                                    {
                                        myEntries.Add(new EventLogListItem(entry));
                                    }
                                    else
                                    {
                                        switch (d.FilterOption)
                                        {
                                            // All: the entry is kept only if every filter item
                                            // accepts it. A null filterCfg counts as a match. A
                                            // match without a frequency rule sets Filtered, and a
                                            // frequency rule must also return the entry from its
                                            // cache. The first failure clears Filtered and stops
                                            // the loop.
                                            case FilterOptionTypes.All:
                                                foreach (var fic in d.FilterItemCfgs)
                                                {
                                                    if (fic.filterCfg == null || (fic.filterCfg.BaseCfg.IsMatch(entry)))
                                                    {
                                                        if (!fic.FrequencyRuleCfg.Enabled)
                                                        {
                                                            entry.Filtered = true;
                                                        }
                                                        else
                                                        {
                                                            // The frequency cache decides whether the entry gets
                                                            // through now; a null result means the rule holds it
                                                            // back, which fails the All check.
                                                            CBEventLogEntry efEntry = fic.cache.HandleEntry(entry) as CBEventLogEntry;
                                                            if (efEntry != null)
                                                                entry.Filtered = true;
                                                            else
                                                            {
                                                                entry.Filtered = false;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        entry.Filtered = false;
                                                        break;
                                                    }
                                                }
                                                // Filtered doubles as the keep flag here: it is true
                                                // only if the loop finished without a failing item.
                                                if (entry.Filtered)
                                                    myEntries.Add(new EventLogListItem(entry));
                                                break;
                                            // Any: the entry is added once, by the first matching
                                            // item without a frequency rule. The Filtered flag
                                            // stops the same entry from being added again by later
                                            // matching items.
                                            case FilterOptionTypes.Any:
                                                foreach (var fic in d.FilterItemCfgs)
                                                {
                                                    if (fic.filterCfg == null || (fic.filterCfg.BaseCfg.IsMatch(entry)))
                                                    {
                                                        if (!fic.FrequencyRuleCfg.Enabled)
                                                        {
                                                            if (!entry.Filtered)
                                                            {
                                                                myEntries.Add(new EventLogListItem(entry));
                                                                entry.Filtered = true;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A frequency rule may hand back an entry other than
                                                            // the current one from its cache. That returned
                                                            // entry is added and marked, unless an earlier step
                                                            // already marked it.
                                                            CBEventLogEntry efEntry = fic.cache.HandleEntry(entry) as CBEventLogEntry;
                                                            if (efEntry != null)
                                                            {
                                                                if (!efEntry.Filtered)
                                                                {
                                                                    myEntries.Add(new EventLogListItem(efEntry));
                                                                    efEntry.Filtered = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            // None: the entry is kept only if no filter item with
                                            // a filterCfg matches it. Items with a null filterCfg
                                            // are ignored here, unlike in All and Any.
                                            case FilterOptionTypes.None:
                                                foreach (var fic in d.FilterItemCfgs)
                                                {
                                                    if (fic.filterCfg != null && (fic.filterCfg.BaseCfg.IsMatch(entry)))
                                                    {
                                                        entry.Filtered = true;
                                                        break;
                                                    }
                                                }
                                                if (!entry.Filtered)
                                                    myEntries.Add(new EventLogListItem(entry));
                                                break;
                                            // Any other filter option keeps the entry without
                                            // checking the filter items.
                                            default:
                                                myEntries.Add(new EventLogListItem(entry));
                                                break;
                                        }
                                    }
                                }

                                // send list of maximum number of entries
                                if (myEntries.Count == 10000) // num items limit - to prevent response message larger than internal recv buffer size
                                {
                                    // The page count is sent as -1 because this repository's count
                                    // is not known until its oldest date has been read.
                                    SendConsolidatedEventLog(commandId,
                                        new EventLogOutputData(repLogId, Cmds.READ_STATUS, nTicksEOD, nTicksBOD,
                                        d.MoveToPage, -1, bFirst, d.AutoAdvance, totalRows, myEntries));
                                    bFirst = false;
                                    myEntries = new List<EventLogListItem>();
                                }
                            }
                            entry = repLog.GetNext();
                        }

                        // get total page count
                        int logPageCount = 1;
                        // A zero-tick result is treated as an empty repository, which counts as
                        // one page.
                        DateTime dtTemp = repLog.GetOldestDateTime(); // database query
                        if (dtTemp.Ticks == 0)
                            logPageCount = 1;
                        else
                        {
                            DateTime today = DateTime.Now;
                            today = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0); // set to today at midnight
                            long endOfTodayTicks = today.Ticks + TimeSpan.TicksPerDay - 1L;  // end of today
                            // Measures from the oldest entry to the last tick of today, so a
                            // partial oldest day still counts as one day.
                            var ts = new TimeSpan(endOfTodayTicks - dtTemp.Ticks); // tick range
                            int rem;
                            // Rounds up to whole pages. For example, an oldest entry at noon ten
                            // days ago gives ts.Days = 10, so 11 days. With DaysPerPage = 7 that
                            // is 1 remainder 4, giving 2 pages.
                            logPageCount = Math.DivRem(ts.Days + 1, d.DaysPerPage, out rem) + (rem == 0 ? 0 : 1);
                            // A requested page past the computed count raises the count to that
                            // page, so the reply never reports fewer pages than the one asked for.
                            if (d.MoveToPage > logPageCount)
                                logPageCount = d.MoveToPage;
                        }
                        numPages = Math.Max(numPages, logPageCount);
                    }
                    catch (Exception ex)
                    {
                        // With a single repository the failure goes to the outer catch and becomes
                        // the error reply. With several, it becomes a status message and the next
                        // repository is still read.
                        if (repLogIds.Count == 1)
                            throw;
                        ClientStatus(commandId, string.Format("Unable to read log.  {0}", ex.Message));
                    }
                    finally
                    {
                        // repLog stays null when the factory call throws, so Close only runs for a
                        // repository that was created.
                        repLog?.Close();
                    }

                    // last entry in previous log
                    foreach (var fic in d.FilterItemCfgs)
                    {
                        // Flushing after each repository keeps a frequency rule's held-back entry
                        // from being lost. The last entry each cache holds is added and marked.
                        // The cache is then replaced so the next repository starts from an empty
                        // state.
                        if (fic.cache != null)
                        {
                            var entry = fic.cache.GetLast() as CBEventLogEntry;
                            if (entry != null)
                            {
                                myEntries.Add(new EventLogListItem(entry));
                                entry.Filtered = true;
                            }
                            fic.cache = new FrequencyRuleCache(fic.FrequencyRuleCfg);
                        }
                    }
                    // Whatever is pending for this repository, including flushed cache entries, is
                    // sent as READ_STATUS together with the page count collected so far. This also
                    // runs when the repository failed and was skipped.
                    if (myEntries.Count > 0)
                    {
                        SendConsolidatedEventLog(commandId,
                            new EventLogOutputData(repLogId, Cmds.READ_STATUS, nTicksEOD, nTicksBOD,
                            d.MoveToPage, numPages, bFirst, d.AutoAdvance, totalRows, myEntries));
                        bFirst = false;
                        myEntries = new List<EventLogListItem>();
                    }
                }
                // Clamps the reported page to the pages found, and uses 1 when no repository
                // produced a count. The window ticks in the final message are not recomputed.
                if (d.MoveToPage > numPages)
                    d.MoveToPage = (numPages > 0 ? numPages : 1);

                // send status to client - sends empty list
                SendConsolidatedEventLog(commandId,
                    new EventLogOutputData(null, Cmds.READ_COMPLETE, nTicksEOD, nTicksBOD,
                    d.MoveToPage, numPages, bFirst, d.AutoAdvance, totalRows, myEntries));
            }
            catch (Exception ex)
            {
                // The error reply goes out under the same command id. Entries already sent in
                // READ_STATUS messages are not taken back.
                SendConsolidatedEventLog(commandId, new EventLogOutputData(ex));
            }
        }
        /// <summary>
        /// Every event-log page reply is framed with the GET_EVENT_LOG code and the request's
        /// command id. The serialized data is then sent as one stream.
        /// </summary>
        private void SendConsolidatedEventLog(ushort commandId, EventLogOutputData outputData)
        {
            BinaryWriter ms = GetBinaryWriter(ConsolidatedEventLogConstants.GET_EVENT_LOG, commandId);
            outputData.SerializeOut(ms);
            this.plp.Send((MemoryStream)ms.BaseStream);
        }
        /// <summary>
        /// Reads the repository id and input data from br while still on the receiving thread. The
        /// worker only gets copies packed into the args array, and commandId is boxed by value at
        /// queue time.
        /// </summary>
        private void GetConsolidatedEventLogTop()
        {
            if (Logger.LogDebug)
                Status(Priority.Debug, "GetConsolidatedEventLogTop");

            RepositoryEventLogId rid = new RepositoryEventLogId(IpcServer.Dats, br);
            EventLogInputData d = new EventLogInputData(IpcServer.Dats, br);
            // start on thread
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(GetConsolidatedEventLogTop), new object[] { commandId, rid, d });
        }
        /// <summary>
        /// Thread-pool entry point. The inner catch reports a failure to the client under the
        /// unpacked command id. The outer catch only logs, for failures that happen before that id
        /// is known or inside SendError itself.
        /// </summary>
        private void GetConsolidatedEventLogTop(object userData)
        {
            try
            {
                object[] args = (object[])userData;
                ushort commandId = (ushort)args[0];
                try
                {
                    RepositoryEventLogId repLogId = (RepositoryEventLogId)args[1];
                    EventLogInputData d = (EventLogInputData)args[2];
                    ReadMaxRowPage(commandId, repLogId, d);
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Reads one range of a single event-log repository. The range is located either by a start
        /// date or by the requested page. Each message reports page and page plus the zero-based
        /// index of the last entry read so far.
        /// </summary>
        private void ReadMaxRowPage(ushort commandId, RepositoryEventLogId repLogId, EventLogInputData d)
        {
            try
            {
                // process report
                Int32 maxRow = 0;
                // Replaced by the repository's answer when a start date is given. Otherwise it is
                // set to MoveToPage.
                int page = 1;
                var myEntries = new List<EventLogListItem>();
                bool first = true;
                int totalRows = 0;

                IRepositoryEventLog repLog = null;
                try
                {
                    repLog = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
                    ClientStatus(commandId, string.Format("Opening repository: {0}...", repLog.GetConnectionInformation()));
                    // Opened without a window, because GetRange selects the entries below.
                    repLog.Open();

                    List<CBEventLogEntry> entries;
                    // A zero StartDateTime means no start date was given, and the range is chosen
                    // by MoveToPage instead.
                    if (d.StartDateTime.Ticks > 0)
                    {
                        // Moves to the last tick of the start date, so entries from anywhere on
                        // that date are included.
                        DateTime dt = d.StartDateTime.AddTicks(TimeSpan.TicksPerDay - 1); // include all entries for date
                        ClientStatus(commandId, string.Format("Retrieving and filtering entries from {0}...", d.StartDateTime.ToString()));
                        entries = repLog.GetRange(dt, d.DaysPerPage, out page, out totalRows);
                    }
                    else
                    {
                        page = d.MoveToPage;
                        ClientStatus(commandId, string.Format("Retrieving and filtering entries {0} - {1}...", page, (page + d.DaysPerPage - 1)));
                        entries = repLog.GetRange(d.MoveToPage, d.DaysPerPage, out totalRows);
                    }

                    // Unlike ReadPage, only one filter configuration is applied, and no frequency
                    // rules.
                    foreach (CBEventLogEntry entry in entries)
                    {
                        if ((d.ShowError && entry.Level == EventLogEntryType.Error) ||
                            (d.ShowWarning && entry.Level == EventLogEntryType.Warning) ||
                            (d.ShowFailureAudit && entry.Level == EventLogEntryType.FailureAudit) ||
                            (d.ShowSuccessAudit && entry.Level == EventLogEntryType.SuccessAudit) ||
                            (d.ShowInfo && entry.Level == EventLogEntryType.Information))
                        {
                            if (d.DayTimeXCfg == null || !d.DayTimeXCfg.IsMatch(entry.DateTime))
                            {
                                if (d.FilterCfg == null)
                                {
                                    myEntries.Add(new EventLogListItem(entry, repLog));
                                }
                                else if (d.FilterCfg.BaseCfg.IsMatch(entry))
                                {
                                    myEntries.Add(new EventLogListItem(entry, repLog));
                                }
                            }
                            // send list of maximum number of entries
                            if (myEntries.Count == 10000) // num items limit - to prevent response message larger than internal recv buffer size
                            {
                                // maxRow has not yet been increased for the current entry, so page
                                // + maxRow is the position of the entry that filled the list.
                                SendConsolidatedEventLog(commandId,
                                    new EventLogOutputMaxRowData(repLogId, Cmds.READ_STATUS, page, page + maxRow,
                                        first, d.AutoAdvance, totalRows, myEntries));
                                first = false;
                                myEntries = new List<EventLogListItem>();
                            }
                        }
                        // Increased for every entry returned by GetRange, including those rejected
                        // by the checks, so positions follow the repository and not the filtered
                        // list.
                        maxRow++;
                    }
                    // compensate off-by-one                
                    if (maxRow > 0)
                        maxRow--;

                    // After the off-by-one step, page + maxRow is the last entry read. For
                    // example, page 101 with 50 entries gives 101 to 150. An empty range reports
                    // page to page.
                    SendConsolidatedEventLog(commandId,
                        new EventLogOutputMaxRowData(repLogId, Cmds.READ_COMPLETE, page, page + maxRow,
                            first, d.AutoAdvance, totalRows, myEntries));
                    first = false;
                    myEntries = new List<EventLogListItem>();
                }
                finally
                {
                    // Runs before the outer catch, so the repository is closed even when the error
                    // reply is sent.
                    repLog?.Close();
                }
            }
            catch (Exception ex)
            {
                SendConsolidatedEventLog(commandId,
                    new EventLogOutputMaxRowData(ex));
            }
        }
        /// <summary>
        /// Ranged replies use the GET_EVENT_LOG_TOP code, so the client can tell them apart from
        /// day-window pages.
        /// </summary>
        private void SendConsolidatedEventLog(ushort commandId, EventLogOutputMaxRowData outputData)
        {
            BinaryWriter ms = GetBinaryWriter(ConsolidatedEventLogConstants.GET_EVENT_LOG_TOP, commandId);
            outputData.SerializeOut(ms);
            this.plp.Send((MemoryStream)ms.BaseStream);
        }
        /// <summary>
        /// Runs on the receiving thread with no catch. A read or SetFlag failure leaves before the
        /// confirmation is sent.
        /// </summary>
        private void SetEventLogEntryFlag()
        {
            if (Logger.LogDebug)
                Status(Priority.Debug, "SetEventLogEntryFlag");

            var repLogId = new RepositoryEventLogId(IpcServer.Dats, br);
            // The version byte comes before the record number and the entry body, and it selects
            // how the CBEventLogEntry constructor reads the body from br.
            ELFVersion version = (ELFVersion)br.ReadByte();
            int recordNumber = br.ReadInt32();
            CBEventLogEntry entry = new CBEventLogEntry(repLogId.Log, version, br);
            // The record number is assigned after construction, so the repository sees the number
            // sent ahead of the entry body.
            entry.Id = recordNumber;
            // The repository is created without Open before SetFlag is called on it.
            IRepositoryEventLog rep = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
            rep.SetFlag(entry);

            // send packet back as confirmation
            plp.Send(GetMemoryStream());
        }
        /// <summary>
        /// Follows the same read order as SetEventLogEntryFlag but stores notes instead of the
        /// flag, again synchronously and without a catch.
        /// </summary>
        private void SetEventLogEntryNotes()
        {
            if (Logger.LogDebug)
                Status(Priority.Debug, "SetEventLogEntryNotes");

            var repLogId = new RepositoryEventLogId(IpcServer.Dats, br);
            ELFVersion version = (ELFVersion)br.ReadByte();
            int recordNumber = br.ReadInt32();
            CBEventLogEntry entry = new CBEventLogEntry(repLogId.Log, version, br);
            entry.Id = recordNumber;

            IRepositoryEventLog rep = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
            rep.SetNotes(entry);

            // send packet back as confirmation
            plp.Send(GetMemoryStream());
        }
        /// <summary>
        /// Parses a syslog page request on the receiving thread and queues the read on the thread
        /// pool.
        /// </summary>
        private void GetConsolidatedSyslog()
        {
            if (Logger.LogDebug)
                Status(Priority.Debug, "GetConsolidatedSyslog");

            // A count of zero leaves the id list empty. ReadPage then reads no repository and
            // sends only READ_COMPLETE with zero pages and page 1.
            ushort nLogs = br.ReadUInt16();
            List<RepositorySyslogId> repLogIds = new List<RepositorySyslogId>();
            for (int i = 0; i < nLogs; i++)
            {
                repLogIds.Add(new RepositorySyslogId(IpcServer.Dats, br));
            }
            SyslogInputData d = new SyslogInputData(IpcServer.Dats, br);

            // start on thread
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetConsolidatedSyslog), new object[] { commandId, repLogIds, d });
        }
        /// <summary>
        /// Thread-pool entry point for syslog pages, with the same two layers of error handling as
        /// the event-log workers.
        /// </summary>
        private void GetConsolidatedSyslog(object userData)
        {
            try
            {
                object[] args = (object[])userData;
                ushort commandId = (ushort)args[0];
                try
                {
                    List<RepositorySyslogId> repLogIds = (List<RepositorySyslogId>)args[1];
                    SyslogInputData d = (SyslogInputData)args[2];
                    ReadPage(commandId, repLogIds, d);
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Syslog counterpart of the event-log ReadPage. It uses the same day window, 10000-item
        /// chunks, page counting and per-repository failure handling. It applies one filter
        /// configuration and no frequency rules, so no caches need flushing between repositories.
        /// </summary>
        private void ReadPage(ushort commandId, List<RepositorySyslogId> repLogIds, SyslogInputData d)
        {
            try
            {
                DateTime dtNow = DateTime.Now;
                dtNow = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 0, 0, 0); // set to today at midnight
                long nTicksEOD = dtNow.Ticks + TimeSpan.TicksPerDay - 1L;  // end of today
                // Same window as for event logs. For example, DaysPerPage = 7 on page 1 covers
                // today and the six days before it.
                long nTicksBOD = nTicksEOD + 1L - (d.DaysPerPage * TimeSpan.TicksPerDay); // beginning of range (intervals include date)
                for (int i = 1; i < d.MoveToPage; i++)
                {
                    nTicksBOD -= (d.DaysPerPage * TimeSpan.TicksPerDay);
                    nTicksEOD -= (d.DaysPerPage * TimeSpan.TicksPerDay);
                }
                DateTime endDateTime = new DateTime(nTicksEOD);
                DateTime startDateTime = new DateTime(nTicksBOD);

                // add entries - also to do filtering and count totalPages
                var myEntries = new List<SyslogListItem>();
                bool first = true;
                int numPages = 0;
                int totalRows = 0;

                // Each syslog repository is created from its host and data provider only. No log
                // name is passed.
                foreach (var repLogId in repLogIds)
                {
                    IRepositorySyslog rep = null;
                    try
                    {
                        rep = SyslogRepositoryFactory.Create(repLogId.Host, repLogId.DataProviderCfg);
                        ClientStatus(commandId, string.Format("Opening repository: {0}...", rep.GetConnectionInformation()));
                        rep.Open(startDateTime, endDateTime);
                        ClientStatus(commandId, string.Format("Retrieving and filtering entries between {0} and {1}...", startDateTime.ToString(), endDateTime.ToString()));
                        SyslogEntry entry = rep.GetNext();
                        while (entry != null)
                        {
                            totalRows++;

                            // The eight priorities are grouped into three Show flags: Debug and
                            // Info, then Emergency, Alert, Critical and Error, then Warning and
                            // Notice.
                            if ((d.ShowInfo && (entry.Priority == Priority.Debug || entry.Priority == Priority.Info)) ||
                                (d.ShowCritical && (entry.Priority == Priority.Critical || entry.Priority == Priority.Emergency || entry.Priority == Priority.Alert || entry.Priority == Priority.Error)) ||
                                (d.ShowWarning && (entry.Priority == Priority.Warning || entry.Priority == Priority.Notice)))
                            {
                                // filter dayview
                                if (d.DayTimeXCfg == null || !d.DayTimeXCfg.IsMatch(entry.DateTime))
                                {
                                    // A null filter keeps every entry that passed the level and
                                    // time checks. Otherwise the entry must match the filter.
                                    if (d.FilterCfg == null)
                                    {
                                        myEntries.Add(new SyslogListItem(entry, rep));
                                    }
                                    else if (d.FilterCfg.BaseCfg.IsMatch(entry))
                                    {
                                        myEntries.Add(new SyslogListItem(entry, rep));
                                    }
                                }

                                // send list of maximum number of entries
                                if (myEntries.Count == 10000) // num items limit - to prevent response message larger than internal recv buffer size
                                {
                                    // As with event logs, -1 marks the page count as not yet known
                                    // while the repository is still being read.
                                    SendConsolidatedSyslog(commandId,
                                        new SyslogOutputData(repLogId, Cmds.READ_STATUS, nTicksEOD, nTicksBOD,
                                        d.MoveToPage, -1, first, d.AutoAdvance, totalRows, myEntries));
                                    first = false;
                                    myEntries = new List<SyslogListItem>();
                                }
                            }
                            entry = rep.GetNext();
                        }

                        // get total page count
                        int logPageCount = 1;
                        // The same round-up page count as for event logs. For example, entries
                        // going back 11 days at 7 days per page give 2 pages.
                        DateTime dtTemp = rep.GetOldestDateTime(); // database query
                        if (dtTemp.Ticks == 0)
                            logPageCount = 1;
                        else
                        {
                            DateTime today = DateTime.Now;
                            today = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0); // set to today at midnight
                            long endOfTodayTicks = today.Ticks + TimeSpan.TicksPerDay - 1L;  // end of today
                            var ts = new TimeSpan(endOfTodayTicks - dtTemp.Ticks); // tick range
                            int rem;
                            // With DaysPerPage = 0 this division throws, and the exception takes
                            // the same path as a repository failure.
                            logPageCount = Math.DivRem(ts.Days + 1, d.DaysPerPage, out rem) + (rem == 0 ? 0 : 1);
                            if (d.MoveToPage > logPageCount)
                                logPageCount = d.MoveToPage;
                        }
                        numPages = Math.Max(numPages, logPageCount);
                    }
                    catch (Exception ex)
                    {
                        // A lone repository's failure becomes the error reply. With several
                        // repositories, it only produces a status message.
                        if (repLogIds.Count == 1)
                            throw;
                        ClientStatus(commandId, string.Format("Unable to read log.  {0}", ex.Message));
                    }
                    finally
                    {
                        rep?.Close();
                    }

                    // Pending entries are sent before the next repository is opened, so no message
                    // mixes entries from two repositories.
                    if (myEntries.Count > 0)
                    {
                        SendConsolidatedSyslog(commandId,
                            new SyslogOutputData(repLogId, Cmds.READ_STATUS, nTicksEOD, nTicksBOD,
                            d.MoveToPage, numPages, first, d.AutoAdvance, totalRows, myEntries));
                        first = false;
                        myEntries = new List<SyslogListItem>();
                    }
                }
                // Same clamp as for event logs. A request with no readable repository reports page
                // 1.
                if (d.MoveToPage > numPages)
                    d.MoveToPage = (numPages > 0 ? numPages : 1);

                // send status to client - sends empty list
                SendConsolidatedSyslog(commandId,
                    new SyslogOutputData(null, Cmds.READ_COMPLETE, nTicksEOD, nTicksBOD,
                    d.MoveToPage, numPages, first, d.AutoAdvance, totalRows, myEntries));
            }
            catch (Exception ex)
            {
                // The error reply is sent under the syslog reply code, with the same command id as
                // the READ_STATUS messages sent before.
                SendConsolidatedSyslog(commandId, new SyslogOutputData(ex));
            }
        }
        /// <summary>
        /// Reads the same id list layout as GetConsolidatedSyslog, followed by report input data
        /// instead of page input data.
        /// </summary>
        private void GetSyslogReport()
        {
            if (Logger.LogDebug)
                Status(Priority.Debug, "GetSyslogReport");

            // parameters
            ushort nLogs = br.ReadUInt16();
            List<RepositorySyslogId> repLogIds = new List<RepositorySyslogId>();
            for (int i = 0; i < nLogs; i++)
            {
                repLogIds.Add(new RepositorySyslogId(IpcServer.Dats, br));
            }
            SyslogReportInputData d = new SyslogReportInputData(IpcServer.Dats, br);

            // start on thread
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetSyslogReport), new object[] { commandId, repLogIds, d });
        }
        /// <summary>
        /// Unpacks the report request and hands it to the ReadPage overload chosen by the syslog id
        /// list and report data types. The same two layers of error handling apply.
        /// </summary>
        private void GetSyslogReport(object userData)
        {
            try
            {
                object[] args = (object[])userData;
                ushort commandId = (ushort)args[0];
                try
                {
                    List<RepositorySyslogId> repLogIds = (List<RepositorySyslogId>)args[1];
                    SyslogReportInputData d = (SyslogReportInputData)args[2];
                    ReadPage(commandId, repLogIds, d);
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }
    }
}
