/*
 * Serves client requests for text log views and security event log reports, sending every reply
 * through plp. ReadPage reads a day-aligned page from one or more text log repositories, filters
 * entries with All, Any or None rules and frequency-rule caches, and streams them back. The
 * top-of-log path (GetConsolidatedTextLogTop, then ReadMaxRowPage) reads a range of records from a
 * single repository. Both paths flush in batches of 10000 entries, marked READ_STATUS and then
 * READ_COMPLETE, through the two SendConsolidatedTextLog overloads. Request handlers parse their
 * arguments from br and capture command and commandId, then hand the work to the thread pool.
 * Report workers register their ReportCfg in executingReports for the duration of the run.
 */
using ServerManager.Lib;
using ServerManager.Lib.Ipc.Protocols;
using ServerManager.Lib.Ipc.Protocols.Plp;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.TextLogs.Entries;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Views.TextLogs;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Views;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Reports.LogMonitors.FailedLogons;
using ServerManager.Lib.Reports.LogMonitors.SuccessLogons;
using ServerManager.Lib.Reports.LogMonitors.AccountLockout;

namespace ServerManager.Service.Ipc
{
    public partial class SmpImpl : BaseSmp, IClientObserver, IStatus, IClientObserverEx
    {
        /// <summary>
        /// Builds a day-aligned time window for the requested page, reads every repository in
        /// repLogIds within it, filters the entries and streams them back, then reports the highest
        /// page any repository can reach. Page 1 ends at the last tick of today, and each later
        /// page steps back DaysPerPage days.
        /// </summary>
        private void ReadPage(ushort commandId, List<RepositoryTextLogId> repLogIds, TextLogReportInputData d)
        {
            try
            {
                DateTime dt;
                dt = DateTime.Now;
                // Truncating to midnight puts every page boundary on a day edge. With DaysPerPage
                // 7 and today's midnight T, endTicks is one tick before T plus a day and
                // startTicks is T minus six days, so page 1 spans today and the six days before
                // it.
                dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
                long endTicks = dt.Ticks + TimeSpan.TicksPerDay - 1;
                long startTicks = endTicks + 1 - d.DaysPerPage * TimeSpan.TicksPerDay;

                // Each page after the first shifts both ends back by DaysPerPage days. For
                // MoveToPage 3 and DaysPerPage 7 the loop runs twice, giving the days from T minus
                // 20 days through T minus 14 days; a MoveToPage of 1 or less leaves page 1.
                for (int x = 1; x < d.MoveToPage; x++)
                {
                    startTicks -= d.DaysPerPage * TimeSpan.TicksPerDay;
                    endTicks -= d.DaysPerPage * TimeSpan.TicksPerDay;
                }

                DateTime endTime = new DateTime(endTicks);
                DateTime startTime = new DateTime(startTicks);
                List<MyListItem> textLogEntriesList = new List<MyListItem>();
                bool first = true;
                int maxMoveToPage = 0;
                int itemsRead = 0;

                // Every filter item with an enabled frequency rule gets a fresh FrequencyRuleCache
                // before reading starts; the cache lives across the entries of one repository and
                // is replaced after each repository below.
                foreach (ReportFilterItemCfg i in d.FilterItemCfgs)
                {
                    if (i.FrequencyRuleCfg.Enabled)
                    {
                        i.cache = new FrequencyRuleCache(i.FrequencyRuleCfg);
                    }
                }

                foreach (RepositoryTextLogId repLogId in repLogIds)
                {
                    IRepositoryTextLog t = null;
                    try
                    {
                        // A repository is created per id and opened only for the page window; the
                        // finally block closes it even when reading throws.
                        t = TextLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
                        ClientStatus(commandId, String.Format("Opening repository: {0}...", t.GetConnectionInformation()));
                        t.Open(startTime, endTime);
                        ClientStatus(commandId, String.Format("Retrieving and filtering entries between {0} and {1}...", startTime.ToString(), endTime.ToString()));

                        TextLogEntry tle = t.GetNext();
                        while (tle != null)
                        {
                            itemsRead++;
                            // Entries whose timestamp matches DayTimeXCfg are skipped, yet they
                            // still count in itemsRead; with no DayTimeXCfg every entry proceeds.
                            if (d.DayTimeXCfg == null || !d.DayTimeXCfg.IsMatch(tle.DateTime))
                            {
                                // Without filter items every entry in the window is kept, wrapped
                                // without the repository reference that the filtered branches pass
                                // along.
                                if (d.FilterItemCfgs == null || d.FilterItemCfgs.Count == 0)
                                {
                                    textLogEntriesList.Add(new MyListItem(tle));
                                }
                                else
                                {
                                    switch (d.FilterOption)
                                    {
                                        // All: the entry is kept only if every item matches, where
                                        // a null filterCfg counts as a match, and every enabled
                                        // frequency rule passes it. The first failing item sets
                                        // Filtered false and ends the loop.
                                        case FilterOptionTypes.All:
                                            {
                                                foreach (ReportFilterItemCfg rfi in d.FilterItemCfgs)
                                                {
                                                    if (rfi.filterCfg == null || rfi.filterCfg.BaseCfg.IsMatch(tle))
                                                    {
                                                        if (!rfi.FrequencyRuleCfg.Enabled)
                                                        {
                                                            tle.Filtered = true;
                                                        }
                                                        else
                                                        {
                                                            // Only a TextLogEntry result counts as passing the
                                                            // frequency rule; even then the entry listed below
                                                            // is tle, not the one the cache returned.
                                                            if (rfi.cache.HandleEntry(tle) is TextLogEntry)
                                                            {
                                                                tle.Filtered = true;
                                                            }
                                                            else
                                                            {
                                                                tle.Filtered = false;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        tle.Filtered = false;
                                                        break;
                                                    }
                                                }
                                                // The filter list is known to be non-empty here, and
                                                // each pass of the loop sets Filtered, so this test
                                                // reflects the last item checked.
                                                if (tle.Filtered)
                                                {
                                                    textLogEntriesList.Add(new MyListItem(tle, t));
                                                }
                                                break;
                                            }
                                        // Any: each matching item may add an entry, and the
                                        // Filtered flag on the entry being added keeps it from
                                        // being listed twice, whether it matched directly or came
                                        // back from a cache.
                                        case FilterOptionTypes.Any:
                                            {
                                                foreach (ReportFilterItemCfg rfi in d.FilterItemCfgs)
                                                {
                                                    if (rfi.filterCfg == null || rfi.filterCfg.BaseCfg.IsMatch(tle))
                                                    {
                                                        if (!rfi.FrequencyRuleCfg.Enabled)
                                                        {
                                                            if (!tle.Filtered)
                                                            {
                                                                textLogEntriesList.Add(new MyListItem(tle, t));
                                                                tle.Filtered = true;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // The cache can hand back a different entry than the
                                                            // one just read. Filtered is set on the returned
                                                            // entry, and that entry is what goes into the list.
                                                            TextLogEntry tle2 = rfi.cache.HandleEntry(tle) as TextLogEntry;
                                                            if (tle2 != null)
                                                            {
                                                                if (!tle2.Filtered)
                                                                {
                                                                    textLogEntriesList.Add(new MyListItem(tle2, t));
                                                                    tle2.Filtered = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            }
                                        // None: the entry is listed only when no item with a
                                        // non-null filterCfg matches. Unlike All and Any, items
                                        // with a null filterCfg are ignored here, and frequency
                                        // rules play no part.
                                        case FilterOptionTypes.None:
                                            {
                                                foreach (ReportFilterItemCfg rfi in d.FilterItemCfgs)
                                                {
                                                    if (rfi.filterCfg != null && rfi.filterCfg.BaseCfg.IsMatch(tle))
                                                    {
                                                        tle.Filtered = true;
                                                        break;
                                                    }
                                                }
                                                if (!tle.Filtered)
                                                {
                                                    textLogEntriesList.Add(new MyListItem(tle, t));
                                                }
                                                break;
                                            }
                                        // Any other FilterOption value keeps the entry without
                                        // filtering.
                                        default:
                                            {
                                                textLogEntriesList.Add(new MyListItem(tle, t));
                                                break;
                                            }
                                    }
                                }
                            }
                            // A batch is flushed when the list reaches 10000. These interim
                            // messages carry READ_STATUS and -1 for the page count, which is only
                            // known after the repository has been read to the end.
                            if (textLogEntriesList.Count == 10000)
                            {
                                SendConsolidatedTextLog(commandId, new TextLogOutputData(repLogId, Cmds.READ_STATUS, endTicks, startTicks, d.MoveToPage, -1, first, d.AutoAdvance, itemsRead, textLogEntriesList));
                                first = false;
                                textLogEntriesList = new List<MyListItem>();
                            }
                            tle = t.GetNext();
                        }
                        // The reachable page count for this repository spans its oldest entry
                        // through the end of today, rounded up to whole pages and never below the
                        // requested page. An oldest time of zero ticks yields 1.
                        int mp = 1;
                        DateTime oldestDateTime = t.GetOldestDateTime();
                        if (oldestDateTime.Ticks == 0)
                        {
                            mp = 1;
                        }
                        else
                        {
                            dt = DateTime.Now;
                            dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
                            long endOfTodayTicks = dt.Ticks + TimeSpan.TicksPerDay - 1;
                            TimeSpan ts = new TimeSpan(endOfTodayTicks - oldestDateTime.Ticks);
                            int remainder;
                            // Example: an oldest entry at midnight nine days ago gives a span of
                            // ten days less one tick, so ts.Days is 9. Adding one gives 10 days,
                            // DivRem(10, 7) is 1 with remainder 3, and mp becomes 2.
                            mp = Math.DivRem(ts.Days + 1, d.DaysPerPage, out remainder);
                            mp += (remainder == 0 ? 0 : 1);
                            mp = Math.Max(d.MoveToPage, mp);
                        }
                        // maxMoveToPage keeps the largest page count across the repositories read
                        // so far.
                        maxMoveToPage = Math.Max(maxMoveToPage, mp);
                    }
                    catch (Exception ex)
                    {
                        // With a single repository the error propagates to the outer catch, which
                        // replaces all output with one error response. With several, the failure
                        // is reported as status and the next repository is read.
                        if (repLogIds.Count == 1)
                        {
                            throw;
                        }
                        else
                        {
                            ClientStatus(commandId, String.Format("Unable to read log.  {0}", ex.Message));
                        }
                    }
                    finally
                    {
                        if (t != null)
                        {
                            t.Close();
                        }
                    }

                    // After each repository, every cache's last held entry is added to the list
                    // and marked Filtered. The cache is then replaced so no state carries into the
                    // next repository. This also runs after a failure that was only reported as
                    // status.
                    foreach (ReportFilterItemCfg rfi in d.FilterItemCfgs)
                    {
                        if (rfi.cache != null)
                        {
                            TextLogEntry tle2 = rfi.cache.GetLast() as TextLogEntry;
                            if (tle2 != null)
                            {
                                textLogEntriesList.Add(new MyListItem(tle2));
                                tle2.Filtered = true;
                            }
                            rfi.cache = new FrequencyRuleCache(rfi.FrequencyRuleCfg);
                        }
                    }

                    // The remainder for this repository goes out as READ_STATUS with the page
                    // count known so far, and the list starts empty for the next repository.
                    if (textLogEntriesList.Count > 0)
                    {
                        SendConsolidatedTextLog(commandId, new TextLogOutputData(repLogId, Cmds.READ_STATUS, endTicks, startTicks, d.MoveToPage, maxMoveToPage, first, d.AutoAdvance, itemsRead, textLogEntriesList));
                        first = false;
                        textLogEntriesList = new List<MyListItem>();
                    }
                }
                // A requested page beyond every repository's last page is pulled back to that
                // page. It is set to 1 when no count was computed, for instance when the id list
                // was empty or every repository failed.
                if (d.MoveToPage > maxMoveToPage)
                {
                    d.MoveToPage = maxMoveToPage > 0 ? maxMoveToPage : 1;
                }
                // The closing READ_COMPLETE message has no repository id. Because each
                // repository's remainder was already sent, its entry list is empty, and first is
                // still true only if nothing at all was sent before it.
                SendConsolidatedTextLog(commandId, new TextLogOutputData(null, Cmds.READ_COMPLETE, endTicks, startTicks, d.MoveToPage, maxMoveToPage, first, d.AutoAdvance, itemsRead, textLogEntriesList));
            }
            catch (Exception ex)
            {
                // Any error outside the per-repository handling, including a rethrown
                // single-repository failure, becomes an exception-carrying output object sent
                // under the same commandId.
                SendConsolidatedTextLog(commandId, new TextLogOutputData(ex));
            }
        }

        /// <summary>
        /// This overload frames its reply under GET_EVENT_LOG, while the TextLogOutputMaxRowData
        /// overload uses GET_EVENT_LOG_TOP, so the argument type picks the reply code. The writer's
        /// base stream is cast back to MemoryStream for sending.
        /// </summary>
        private void SendConsolidatedTextLog(ushort commandId, TextLogOutputData outputData)
        {
            BinaryWriter bw = GetBinaryWriter(ConsolidatedTextLogConstants.GET_EVENT_LOG, commandId);
            outputData.SerializeOut(bw);
            plp.Send((MemoryStream)bw.BaseStream);
        }

        private void GetConsolidatedTextLogTop()
        {
            if (Logger.LogDebug)
            {
                Status(Priority.Debug, "GetConsolidatedTextLogTop");
            }
            // Both values are parsed from br and commandId is captured here on the calling thread,
            // so the pool worker uses its own copies rather than the shared reader and field.
            RepositoryTextLogId repLogId = new RepositoryTextLogId(IpcServer.Dats, br);
            TextLogInputData d = new TextLogInputData(IpcServer.Dats, br);
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetConsolidatedTextLogTop), new object[] { commandId, repLogId, d });
        }

        /// <summary>
        /// Unpacks the array built by the parameterless overload in the same order. The inner catch
        /// sends failures to the client under commandId, and the outer catch only logs, covering
        /// failures such as a bad cast before commandId is known.
        /// </summary>
        private void GetConsolidatedTextLogTop(object userData)
        {
            try
            {
                object[] o = (object[])userData;
                ushort commandId = (ushort)o[0];
                try
                {
                    RepositoryTextLogId repLogId = (RepositoryTextLogId)o[1];
                    TextLogInputData d = (TextLogInputData)o[2];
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
        /// Reads one range of records from a single repository, starting either from a date or from
        /// a record position, filters it with one optional filter and streams it back under
        /// GET_EVENT_LOG_TOP. The reported range runs from currentPage to currentPage plus the
        /// number of records walked, minus one.
        /// </summary>
        private void ReadMaxRowPage(ushort commandId, RepositoryTextLogId repLogId, TextLogInputData d)
        {
            try
            {
                int totalRecords = 0;
                int currentPage = 1;
                List<MyListItem> textLogEntriesList = new List<MyListItem>();
                bool first = true;
                int mostRecentRecord = 0;
                IRepositoryTextLog t = null;
                try
                {
                    t = TextLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
                    ClientStatus(commandId, String.Format("Opening repository: {0}...", t.GetConnectionInformation()));
                    t.Open();
                    List<TextLogEntry> tles;
                    // A positive StartDateTime selects date mode: the lookup time moves to the
                    // last tick of that day, and the repository returns the starting position in
                    // currentPage. Otherwise the range starts at MoveToPage, and the status text
                    // treats DaysPerPage as a count of entries.
                    if (d.StartDateTime.Ticks > 0)
                    {
                        DateTime time = d.StartDateTime.AddTicks(TimeSpan.TicksPerDay - 1);
                        ClientStatus(commandId, String.Format("Retrieving and filtering entries from {0}...", d.StartDateTime.ToString()));
                        tles = t.GetRange(time, d.DaysPerPage, out currentPage, out mostRecentRecord);
                    }
                    else
                    {
                        currentPage = d.MoveToPage;
                        ClientStatus(commandId, String.Format("Retrieving and filtering entries {0} - {1}...", currentPage, currentPage+d.DaysPerPage-1));
                        tles = t.GetRange(d.MoveToPage, d.DaysPerPage, out mostRecentRecord);
                    }
                    foreach (TextLogEntry tle in tles)
                    {
                        // As in ReadPage, entries matching DayTimeXCfg are dropped; the rest are
                        // kept when there is no FilterCfg or when it matches.
                        if (d.DayTimeXCfg == null || !d.DayTimeXCfg.IsMatch(tle.DateTime))
                        {
                            if (d.FilterCfg == null)
                            {
                                textLogEntriesList.Add(new MyListItem(tle, t));
                            }
                            else if (d.FilterCfg.BaseCfg.IsMatch(tle))
                            {
                                textLogEntriesList.Add(new MyListItem(tle, t));
                            }
                        }
                        // At a flush, currentPage + totalRecords has not yet counted this record,
                        // so it equals the position of the current record.
                        if (textLogEntriesList.Count == 10000)
                        {
                            SendConsolidatedTextLog(commandId, new TextLogOutputMaxRowData(repLogId, Cmds.READ_STATUS, currentPage, currentPage + totalRecords, first, d.AutoAdvance, mostRecentRecord, textLogEntriesList));
                            first = false;
                            textLogEntriesList = new List<MyListItem>();
                        }
                        // totalRecords counts every record returned by GetRange, including those
                        // the filters dropped, so the reported range follows repository positions
                        // rather than the number of entries sent.
                        totalRecords++;
                    }
                    // This turns the count into an inclusive end offset: 3 records from position
                    // 50 report 50 to 52, and no records report currentPage to currentPage.
                    if (totalRecords > 0)
                    {
                        totalRecords--;
                    }
                    // The last message goes out as READ_COMPLETE, carrying whatever is left in the
                    // list, which may be empty.
                    SendConsolidatedTextLog(commandId, new TextLogOutputMaxRowData(repLogId, Cmds.READ_COMPLETE, currentPage, currentPage + totalRecords, first, d.AutoAdvance, mostRecentRecord, textLogEntriesList));
                    first = false;
                    textLogEntriesList = new List<MyListItem>();
                }
                finally
                {
                    // The repository is closed here before the catch below sends any error, so a
                    // failed read does not leave it open.
                    if (t != null)
                    {
                        t.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from creating, opening or reading the repository reach the client as an
                // exception-carrying max-row output object.
                SendConsolidatedTextLog(commandId, new TextLogOutputMaxRowData(ex));
            }
        }

        private void SendConsolidatedTextLog(ushort commandId, TextLogOutputMaxRowData outputData)
        {
            BinaryWriter bw = GetBinaryWriter(ConsolidatedTextLogConstants.GET_EVENT_LOG_TOP, commandId);
            outputData.SerializeOut(bw);
            plp.Send((MemoryStream)bw.BaseStream);
        }

        /// <summary>
        /// Runs on the calling thread. It reads the repository id, a format version byte, the entry
        /// id and then an entry body in that version's format from br, so the client must write
        /// them in this order. The id is assigned after construction because it travels separately,
        /// and the reply from GetMemoryStream acknowledges the call.
        /// </summary>
        private void SetTextLogEntryFlag()
        {
            if (Logger.LogDebug)
            {
                Status(Priority.Debug, "SetTextLogEntryFlag");
            }
            RepositoryTextLogId repLogId = new RepositoryTextLogId(IpcServer.Dats, br);
            byte version = br.ReadByte();
            int id = br.ReadInt32();
            TextLogEntry tle = new TextLogEntry((TLFVersion)version, br);
            tle.Id = id;
            IRepositoryTextLog t = TextLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
            t.SetFlag(tle);
            plp.Send(GetMemoryStream());
        }

        /// <summary>
        /// Uses the same wire layout and flow as SetTextLogEntryFlag, but hands the entry to
        /// SetNotes instead of SetFlag.
        /// </summary>
        private void SetTextLogEntryNotes()
        {
            if (Logger.LogDebug)
            {
                Status(Priority.Debug, "SetTextLogEntryNotes");
            }
            RepositoryTextLogId repLogId = new RepositoryTextLogId(IpcServer.Dats, br);
            byte version = br.ReadByte();
            int id = br.ReadInt32();
            TextLogEntry tle = new TextLogEntry((TLFVersion)version, br);
            tle.Id = id;
            IRepositoryTextLog t = TextLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
            t.SetNotes(tle);
            plp.Send(GetMemoryStream());
        }

        /// <summary>
        /// Parses the report configuration and queues the worker with the current command and
        /// commandId, so the reply goes out under the same codes the request arrived with.
        /// </summary>
        private void GetSecurityEventLogUsers()
        {
            if (Logger.LogDebug)
            {
                Status(Priority.Debug, "GetSecurityEventLogUsers");
            }
            ReportCfg rc = new ReportCfg(IpcServer.Dats, br);
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetSecurityEventLogUsers), new object[] { rc, command, commandId });
        }

        private void GetSecurityEventLogUsers(object userData)
        {
            try
            {
                // Both start at zero so SendError has a value even when unpacking fails before
                // they are assigned; such an error is sent with commandId 0.
                ushort command = 0;
                ushort commandId = 0;
                try
                {
                    object[] os = (object[])userData;
                    ReportCfg rc = (ReportCfg)os[0];
                    command = (ushort)os[1];
                    commandId = (ushort)os[2];
                    // While the report runs it is registered in executingReports under commandId.
                    // The lock matters because several pool workers may add and remove entries at
                    // once, and the finally block removes the entry even when the report fails.
                    lock (executingReports)
                    {
                        executingReports.Add(commandId, rc);
                    }
                    try
                    {
                        // Initialize receives this service and commandId before the users are
                        // read.
                        rc.BaseCfg.Initialize(this, commandId);
                        // A report whose BaseCfg is not a security event log report leaves this
                        // array empty, so the reply still goes out with a count of 0.
                        string[] users = new string[] { };

                        BaseSecurityEventLogReportCfg bse = rc.BaseCfg as BaseSecurityEventLogReportCfg;
                        if (bse != null)
                        {
                            users = bse.GetUsers();
                        }

                        // The reply is an int32 user count followed by each name as a
                        // length-prefixed BinaryWriter string.
                        BinaryWriter bw = GetBinaryWriter(command, commandId);
                        bw.Write(users.Length);
                        foreach (string u in users)
                        {
                            bw.Write(u);
                        }
                        plp.Send((MemoryStream)bw.BaseStream);
                    }
                    finally
                    {
                        lock (executingReports)
                        {
                            executingReports.Remove(commandId);
                        }
                    }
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
        /// Like the other report requests, this parses the ReportCfg from br and queues the worker
        /// with the current command and commandId.
        /// </summary>
        private void GetFailedLogons()
        {
            ReportCfg rc = new ReportCfg(IpcServer.Dats, br);
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetFailedLogons), new object[] { rc, command, commandId });
        }

        private void GetFailedLogons(object userData)
        {
            try
            {
                ushort command = 0;
                ushort commandId = 0;
                try
                {
                    object[] os = (object[])userData;
                    ReportCfg rc = (ReportCfg)os[0];
                    command = (ushort)os[1];
                    commandId = (ushort)os[2];

                    // Logs the report name and the connected userName at Info before the run
                    // starts.
                    Status(Priority.Info, String.Format("Executing report (verbose).  Report: {0}  User: {1}", rc.Name, userName));

                    lock (executingReports)
                    {
                        executingReports.Add(commandId, rc);
                    }
                    try
                    {
                        // The direct cast throws if BaseCfg is not a failed-logons report. That
                        // error reaches the client through SendError, and the finally block still
                        // unregisters the report.
                        FailedLogonsReportCfg fl = (FailedLogonsReportCfg)rc.BaseCfg;
                        fl.Initialize(this, commandId);
                        // Initialize must come before GetDataTables; SerializeOut writes the
                        // resulting tables under the request's command and commandId.
                        List<DataTable> tables = fl.GetDataTables();

                        SerializeOut(tables, command, commandId);
                    }
                    finally
                    {
                        lock (executingReports)
                        {
                            executingReports.Remove(commandId);
                        }
                    }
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

        private void GetSuccessLogons()
        {
            ReportCfg rc = new ReportCfg(IpcServer.Dats, br);
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetSuccessLogons), new object[] { rc, command, commandId });
        }

        /// <summary>
        /// Follows the same flow as GetFailedLogons, with the base configuration cast to
        /// SuccessLogonsReportCfg.
        /// </summary>
        private void GetSuccessLogons(object userData)
        {
            try
            {
                ushort command = 0;
                ushort commandId = 0;
                try
                {
                    object[] os = (object[])userData;
                    ReportCfg rc = (ReportCfg)os[0];
                    command = (ushort)os[1];
                    commandId = (ushort)os[2];

                    Status(Priority.Info, String.Format("Executing report (verbose).  Report: {0}  User: {1}", rc.Name, userName));

                    lock (executingReports)
                    {
                        executingReports.Add(commandId, rc);
                    }
                    try
                    {
                        SuccessLogonsReportCfg sl = (SuccessLogonsReportCfg)rc.BaseCfg;
                        sl.Initialize(this, commandId);
                        List<DataTable> tables = sl.GetDataTables();

                        SerializeOut(tables, command, commandId);
                    }
                    finally
                    {
                        lock (executingReports)
                        {
                            executingReports.Remove(commandId);
                        }
                    }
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

        private void GetAccountLockoutEntries()
        {
            ReportCfg rc = new ReportCfg(IpcServer.Dats, br);
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetAccountLockoutEntries), new object[] { rc, command, commandId });
        }

        /// <summary>
        /// Uses the same registration and error handling as the other report workers, but builds
        /// the reply directly from AccountLockoutEntry objects instead of data tables.
        /// </summary>
        private void GetAccountLockoutEntries(object userData)
        {
            try
            {
                ushort command = 0;
                ushort commandId = 0;
                try
                {
                    object[] os = (object[])userData;
                    ReportCfg rc = (ReportCfg)os[0];
                    command = (ushort)os[1];
                    commandId = (ushort)os[2];

                    Status(Priority.Info, String.Format("Executing report (verbose).  Report: {0}  User: {1}", rc.Name, userName));

                    lock (executingReports)
                    {
                        executingReports.Add(commandId, rc);
                    }
                    try
                    {
                        // The cast throws for any other report type, which ends in SendError after
                        // the report is unregistered.
                        AccountLockoutReportCfg ale = (AccountLockoutReportCfg)rc.BaseCfg;
                        ale.Initialize(this, commandId);
                        AccountLockoutEntry[] ales = ale.GetEntries();

                        // The entry version and the .elf version of the entries' event log
                        // records come first, then a count and the serialized entries, as the
                        // client's RecvAccountLockoutReport reads them.
                        BinaryWriter bw = GetBinaryWriter(command, commandId);
                        bw.Write(SmpConstants.AccountLockoutEntryVersion);
                        bw.Write((byte)ServerManager.Lib.LogRepository.FileSystem.ELFVersion.Version_6);
                        bw.Write(ales.Length);
                        // Each entry writes itself with SerializeOut; an empty result still sends
                        // the two version values and a count of 0.
                        foreach (AccountLockoutEntry alee in ales)
                        {
                            alee.SerializeOut(bw);
                        }
                        plp.Send((MemoryStream)bw.BaseStream);
                    }
                    finally
                    {
                        lock (executingReports)
                        {
                            executingReports.Remove(commandId);
                        }
                    }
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
        /// Parses the ReportCfg from br and queues the object overload of the same name with the
        /// report, command and commandId, matching the other report requests.
        /// </summary>
        private void GetAccountManagementEntries()
        {
            ReportCfg rc = new ReportCfg(IpcServer.Dats, br);
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetAccountManagementEntries), new object[] { rc, command, commandId });
        }
    }
}
