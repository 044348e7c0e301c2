/*
 * Downloads each configured Windows event log of a host and writes the entries not yet saved into
 * a log repository. Logs flagged IsMsAppLog are read through an XPath query on an EventLogReader,
 * and all other logs through a WMI Win32_NTLogEvent query. Execute runs every configured log in
 * turn, while ExecuteCollectionItem runs one log and merges its item into the previous result. For
 * each log, DownloadLog works out where to resume and calls InitializeEntryIteration, which leaves
 * the reader, the WMI enumerator or a sorted row enumerator ready. It then pulls entries through
 * GetNextEntry, deduplicates, filters and writes them, and can clear the remote log and run
 * filters. The per-log fields are shared by these methods, and both entry points hold typeState's
 * lock while they run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Diagnostics;
using System.Threading;
using System.Resources;
using System.Data;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Export;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;
using ILogCfg = ServerManager.Lib.Templates.LogMonitors.EventLog.ILogCfg;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation
{
    public class EventLogConsolidationMonitor : BaseFunctionMonitor, IStatus
    {
        /// <summary>
        /// Template settings cast from templateCfg.BaseCfg in Initialize; Execute reads its LogCfgs
        /// list.
        /// </summary>
        private EventLogConsolidationTemplateCfg typeCfg;
        // Typed by its interface: a field of the reader's own type keeps the class from loading where
        // the runtime has no System.Diagnostics.Eventing.Reader (Mono).
        private IDisposable reader;
        /// <summary>
        /// WMI scope for the host, set by InitializeEntryIteration for WMI logs and set back to
        /// null once sorted entries have been buffered.
        /// </summary>
        private ManagementScope ms;
        /// <summary>
        /// Live WMI result enumerator. GetNextEntry reads it directly only in unsorted WMI mode,
        /// because sorted mode drains it into a table and nulls it.
        /// </summary>
        private ManagementObjectCollection.ManagementObjectEnumerator mgmtObjEnumerator;
        /// <summary>
        /// Enumerator over the buffered DataRows, newest first. It is the source GetNextEntry uses
        /// whenever entries are sorted.
        /// </summary>
        private IEnumerator drsEnumerator;
        /// <summary>
        /// Passed to the CBEventLogEntry constructor for WMI entries and set from an exact,
        /// case-sensitive match of the log name against "Security".
        /// </summary>
        private bool isSecurityLog;
        /// <summary>
        /// Log currently being processed. While it is non-null, Status prefixes every message with
        /// it, and Execute resets it to null after the loop.
        /// </summary>
        private LogCfg logCfg;
        /// <summary>
        /// Set on the single-item path. When true, DownloadLog clears the log without first running
        /// the backup monitor.
        /// </summary>
        private bool calledFromBackupMonitor;
        private StateDat typeState;
        /// <summary>
        /// Row count of the sorted table. In sorted mode it serves as the download count and as the
        /// duplicate count when nothing new arrived.
        /// </summary>
        private int sortedCount;
        /// <summary>
        /// Progress is reported once per this many entries kept.
        /// </summary>
        private const int MESSAGE_OUTPUT_FREQ = 1000;

        public EventLogConsolidationMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
        }

        /// <summary>
        /// Must run before Execute, because typeCfg and typeState are only assigned here.
        /// </summary>
        protected override void Initialize(bool controlThread)
        {
            base.Initialize(controlThread);
            typeCfg = (EventLogConsolidationTemplateCfg)templateCfg.BaseCfg;
            typeState = (StateDat)state;
        }

        public override bool RequiresManagementScope
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Processes the configured logs in order and stops early on signalStop, keeping the items
        /// already added. The finally block unlocks before it calls OnTimerCallback, so the
        /// callback runs outside the lock.
        /// </summary>
        protected override MonitorResult Execute() 
        {
            typeState.Lock(true);

            try
            {
                EventLogConsolidationResult result = new EventLogConsolidationResult();

                foreach (LogCfg logCfg in typeCfg.LogCfgs)
                {
                    this.logCfg = logCfg;
                    isSecurityLog = logCfg.Name == "Security";

                    if (signalStop) break;
                    result.Add(DownloadLog());
                }
                // Cleared so that Status no longer prefixes messages with the last log processed.
                this.logCfg = null;
                result.SetMonitorState();
                
                return result;
            }
            finally
            {
                typeState.UnLock();
                typeState.OnTimerCallback(DateTime.Now, this);
            }
        }

        /// <summary>
        /// Runs a single log under the same lock as Execute. Unlike Execute, it does not call
        /// OnTimerCallback afterwards.
        /// </summary>
        public override MonitorResult ExecuteCollectionItem(object item)
        {
            typeState.Lock(true);

            try
            {
                this.collectionItem = item;
                return Execute(false, true, true);
            }
            finally
            {
                typeState.UnLock();
            }
        }

        /// <summary>
        /// Downloads one log and rebuilds the stored result around it. For example, if state.Result
        /// holds items for Application and System and this call runs System, the copy keeps
        /// Application and replaces only System.
        /// </summary>
        protected override MonitorResult ExecuteCollectionItemImpl(object item)
        {
            logCfg = (LogCfg)item;
            isSecurityLog = logCfg.Name == "Security";
            calledFromBackupMonitor = true;

            EventLogConsolidationResultItem resultItem = DownloadLog();

            EventLogConsolidationResult result = (EventLogConsolidationResult)state.Result;
            result = result == null ? new EventLogConsolidationResult() : new EventLogConsolidationResult(result);
            result.RemoveItem(logCfg.Name);
            result.Add(resultItem);
            // The previous run's overall message is dropped so it does not describe the merged
            // result.
            result.Message = null;
            result.SetMonitorState();

            return result;
        }

        #region Event Log Handling

        /// <summary>
        /// Runs the full download for logCfg and returns its item. Exceptions in the try block are
        /// recorded on the item instead of being thrown, and the finally block always resets the
        /// iteration fields and closes the repository.
        /// </summary>
        private EventLogConsolidationResultItem DownloadLog()
        {
            EventLogConsolidationResultItem result = new EventLogConsolidationResultItem(logCfg.Name);
            // Reset so that a previous log's count cannot appear when this log is not sorted.
            sortedCount = 0;
            IRepositoryEventLog rel = null;
            LogCfgFilterImpls logCfgFilterImpls = null;

            try
            {
                FilterCfg consFilterCfg = logCfg.ConsolidationFilterCfg;

                if (consFilterCfg != null)
                {
                    Status(Priority.Info, string.Format("Downloading and consolidating entries that pass the '{0}' filter...", consFilterCfg.Name, logCfg));
                }
                else
                {
                    Status(Priority.Info, "Downloading and consolidating...");
                }

                // Get the last entries including duplicates so we don't download them again.
                List<CBEventLogEntry> lastEntries = null;
                // Last entries cached by typeState from an earlier run. When they are present, the
                // repository is not queried for them.
                EventLogConsolidationResultItem previousState = (EventLogConsolidationResultItem) typeState.GetLastItemResult(logCfg.Name);

                if (previousState != null)
                {
                    lastEntries = previousState.LastEntries;
                }

                // If first time, get them directly from the repository.
                rel = EventLogRepositoryFactory.Create(Dats, hostCfg.Host, logCfg.Name);

                if (lastEntries == null)
                {
                    try
                    {
                        lastEntries = rel.GetLastEntries();
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format("Unable to get the last downloaded entry from the log repository.  Check the database configuration via the Server Manager Properties page and try again.  {0}", ex.Message));
                    }
                }

                if (lastEntries != null)
                {
                    // ToList stores a copy, so entries added to the result during the loop do not
                    // change the lastEntries list used for duplicate checks.
                    result.LastEntries = lastEntries.ToList();
                }

                CBEventLogEntry lastEntry = null;

                // Element 0 is taken as the newest saved entry; both the start time and the
                // sorted-mode clock check depend on it.
                if (lastEntries != null && lastEntries.Count > 0)
                {
                    lastEntry = lastEntries[0];
                }

                // The start time is inclusive, so entries sharing the last saved timestamp are
                // fetched again and then dropped by the lastEntries.Contains check.
                DateTime startDT = GetStartDT(lastEntry, logCfg);
                result.DownloadFromDT = startDT;

                // Get the filter impl object.
                logCfgFilterImpls = typeState.GetLogCfgFilterImpls(logCfg);

                // If the log is being saved to the file system, sort all objects on retrieve so they are in the correct oder when written.
                bool sortEntries = rel is FileSystemEventLogRepository
                    || (logCfgFilterImpls != null && logCfgFilterImpls.LogCfg.ContainsLessThanFilterActionAssignementCfg);

                // The filter set is told to sort only when entries arrive unsorted from this
                // method.
                if (logCfgFilterImpls != null)
                {
                    logCfgFilterImpls.SortEntries = !sortEntries;
                }

                // Retrieve the entries.
                InitializeEntryIteration(sortEntries, startDT);

                // In sorted mode, InitializeEntryIteration returns early on a stop signal with no
                // source set, so the stop is turned into an error here.
                if (signalStop) throw new Exception("Download cancelled by user.");

                // Sorted mode already knows how many entries it buffered; unsorted mode counts
                // them one by one in the loop.
                if (sortEntries)
                {
                    result.NumberOfEntriesDownloaded = (uint)sortedCount;
                    Status(Priority.Debug, "Synchronizing entries and applying filters...");
                }

                // Iterate the downloaded entries and write new entries to the local event log.
                CBEventLogEntry entry = null;
                int outputCount = 0;
                bool performingFirstSync = false;
                bool sessionStarted = false;
                // Only unsorted mode needs this set, because the sorted table already rejects
                // duplicate record numbers through its primary key.
                HashSet<uint> recordNumberTable = !sortEntries ? new HashSet<uint>() : null;

                while ((entry = GetNextEntry()) != null)
                {
                    if (signalStop) throw new Exception(CANCELED_MSG);

                    if (!sortEntries) result.NumberOfEntriesDownloaded++;

                    // Entries older than the requested start are counted as filtered and are not
                    // written.
                    if (entry.DateTime.Ticks < startDT.Ticks)
                    {
                        // Assume we are receiving an invalid entry.
                        this.Status(Priority.Error, string.Format("The remote computer sent an entry outside the requested date/time range.  Time Generated: {0} {1}  Minimum Requested Time: {2} {3}", entry.DateTime.ToShortDateString(), entry.DateTime.ToString("hh:mm:ss.fff tt"), startDT.ToShortDateString(), startDT.ToString("hh:mm:ss.fff tt")));
                        result.NumberOfEntriesFiltered++;
                        continue;
                    }

                    if (!sortEntries)
                    {
                        // Check to see if the entry has already been downloaded.  This could happen if the machines clock was moved back and the alog was updated with a date/time entry
                        // before entries already downloaded.

                        if (recordNumberTable.Contains(entry.RecordNumber))
                        {
                            // A repeated record number is counted as a duplicate and is not
                            // written again.
                            result.NumberOfDuplicateEntriesDownloaded++;
                            continue;
                        }

                        recordNumberTable.Add(entry.RecordNumber);
                    }

                    outputCount++;

                    // In sorted mode progress was already reported while buffering, so here the
                    // counter is only reset.
                    if (outputCount == MESSAGE_OUTPUT_FREQ)
                    {
                        if (!sortEntries)
                        {
                            Status(Priority.Info, string.Format("Downloaded {0} events...", result.NumberOfEntriesDownloaded, logCfg));
                        }

                        outputCount = 0;
                    }

                    // In unsorted mode the write session starts at the first entry that passes the
                    // date and record-number checks, so no session is opened when nothing arrives.
                    if (!sortEntries)
                    {
                        // Start the write session.
                        if (!sessionStarted)
                        {
                            sessionStarted = true;
                            rel.StartSession();
                        }
                    }
                    else
                    {
                        // In sorted mode the first entry is the newest remote entry. For example,
                        // if the saved last entry is at 10:00:05 and the newest remote entry is at
                        // 10:00:03, the method throws; if the two are equal, it returns OK before
                        // opening a session.
                        if (!performingFirstSync)
                        {
                            if (lastEntry != null && lastEntry.DateTime.Ticks > entry.DateTime.Ticks)
                            {
                                throw new Exception(string.Format("The cached {1} log for {0} contains an entry that has a later date than the latest entry in the remote log.\r\n\r\nThis is typically caused when the remote system's clock is moved back in time.  This log will not be \r\ndownloaded until either the downloaded log and remote logs are both cleared or an entry is written with a\r\nlater time stamp. Entry:\r\n\r\n{2}", hostCfg, logCfg.Name, lastEntry));
                            }

                            // Check to see if no new entries were downloaded.
                            if (lastEntry != null && entry.Equals(lastEntry))
                            {
                                result.NumberOfDuplicateEntriesDownloaded = (uint)sortedCount;
                                result.MonitorState = MonitorStates.OK;
                                result.Message = "Entries already downloaded.";
                                result.EndTime = DateTime.Now;
                                Status(Priority.Info, result.Message);
                                // This early return skips the commit, and the finally block still
                                // closes the repository.
                                return result;
                            }

                            // Start the write session.
                            rel.StartSession();
                            performingFirstSync = true;
                        }
                    }

                    // Catches entries already saved at the boundary timestamp, using
                    // CBEventLogEntry's Equals.
                    if (lastEntries != null && lastEntries.Contains(entry))
                    {
                        result.NumberOfDuplicateEntriesDownloaded++;
                        continue;
                    }

                    // Only entries that match the consolidation filter are saved or passed on to
                    // the filter implementations.
                    if (consFilterCfg != null)
                    {
                        if (!consFilterCfg.BaseCfg.IsMatch(entry))
                        {
                            result.NumberOfEntriesFiltered++;
                            continue;
                        }
                    }

                    // Consolidate the filters here so only events passing the event log filter get filtered by the filters.
                    if (logCfgFilterImpls != null)
                    {
                        foreach (FilterImpl filterImpl in logCfgFilterImpls.FilterImpls)
                        {
                            filterImpl.HandleEntry(entry);
                        }
                    }

                    // Write entry.
                    rel.WriteToSession(entry);
                    result.NumberOfEntriesWritten++;

                    // Update last downloaded entries so they are not downloaded next time.
                    result.AddToLatestEntryList(entry);
                }

                // Save the written entries.
                if (result.NumberOfEntriesWritten > 0)
                {
                    Status(Priority.Debug, string.Format("Committing {0} entries...",  result.NumberOfEntriesWritten, logCfg));
                    // Nothing is committed when no entry was written; signalStop is passed by
                    // reference.
                    rel.CommitSession(ref signalStop);
                }

                // Clear the log.
                if (logCfg.Clear)
                {
                    try
                    {
                        bool clear = true;

                        // When an active backup template exists for this log, the backup monitor
                        // runs first. This method then clears the log itself only if that run did
                        // not report OK.
                        if (!calledFromBackupMonitor)
                        {
                            // There is one special case we need to handle when clearing the App Log.  We need to make sure the
                            // backup required setting has been set in the backup log configuration.  If so we need to backup/clear immediately
                            // to avoid any difficulty handling cancels later.  We will let the Event Log Backup monitor handle it.
                            ILogCfg backupLogCfg;
                            TemplateCfg backupTemplateCfg = hostCfg.GetActiveEventLogTemplateCfg(TemplateTypes.EventLogBackup, logCfg.Name, out backupLogCfg);
                            var appBackupLogCfg = backupLogCfg as ServerManager.Lib.Templates.LogMonitors.EventLog.Backup.LogCfg;

                            if (appBackupLogCfg != null)
                            {
                                Status(Priority.Info, "Backup required.");

                                try
                                {
                                    clear = !this.Backup(backupTemplateCfg, appBackupLogCfg);
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(string.Format("Errored while running required backup/clear. {0}", ex.Message));
                                }
                            }
                        }

                        // This point is also reached directly when the backup configuration is not
                        // the Backup LogCfg type, because the cast yields null.
                        if (clear)
                        {
                            Status(Priority.Debug, "Clearing...");
                            RemoteEventLogManager.Clear(ms, hostCfg, logCfg, null);
                            Status(Priority.Info, "Cleared.");
                        }
                    }
                    catch (Exception ex)
                    {
                        Status(Priority.Error, string.Format("Failed to clear. {0}", ex.Message, logCfg));
                    }
                }

                // Execute the filters.
                if (result.NumberOfEntriesWritten > 0 && logCfgFilterImpls != null)
                {
                    MonitorStatus monitorStatus = null;

                    foreach (FilterImpl filterImpl in logCfgFilterImpls.FilterImpls)
                    {
                        MonitorStatus ms = filterImpl.Execute(this);

                        if (ms != null)
                        {
                            if (monitorStatus == null || ms.MonitorState > monitorStatus.MonitorState)
                            {
                                monitorStatus = ms;
                            }
                        }
                    }

                    if (monitorStatus != null)
                    {
                        result.MonitorState = monitorStatus.MonitorState;
                        result.Message = monitorStatus.Message;
                        result.StartTime = result.EndTime = DateTime.Now;
                        // A filter status replaces the download summary, and both start and end
                        // time are set to now.
                        return result;
                    }
                }

                // Reached when no filter reported a status. Message can still be null here.
                result.MonitorState = MonitorStates.OK;
                result.EndTime = DateTime.Now;
                Status(Priority.Info, result.Message);
            }
            catch (Exception ex)
            {
                // The inner exception is preferred, so that a wrapper's message is replaced by its
                // cause.
                result.Exception = ex.InnerException != null ? ex.InnerException : ex;

                if (Logger.LogDebug)
                {
                    Status(Priority.Error, Logger.FormatException(result.Exception));
                }
                else
                {
                    Status(Priority.Error, result.Exception.Message);
                }
            }
            finally
            {
                // These fields are cleared so that the next log starts with no source. Otherwise
                // GetNextEntry would keep reading the previous log.
                mgmtObjEnumerator = null;
                drsEnumerator = null;
                reader = null;

                if (rel != null)
                {
                    rel.CloseSession();
                    rel.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Resumes from the last saved entry's time. new DateTime(ticks) has Unspecified kind,
        /// which ToUniversalTime in GetEnumerator treats as local time.
        /// </summary>
        private DateTime GetStartDT(CBEventLogEntry lastEntry, LogCfg logCfg)
        {
            DateTime startDT = new DateTime();

            if (lastEntry != null)
            {
                startDT = new DateTime(lastEntry.DateTime.Ticks);
            }
            else
            {
                // No entries.
                ushort days = logCfg.GetMaxDays();
                // A maximum of zero days is raised to one, so a first run always looks back at
                // least one day.
                if (days == 0) days = 1;
                startDT = ServerManager.Lib.Schedules.ScheduleHelper.GetMinimumTicks(days);
            }

            Status(Priority.Info, string.Format("Downloading entries since {0}...", startDT.ToString()));
            return startDT;
        }

        /// <summary>
        /// Prepares one of four paths: the reader or WMI, each either streamed or fully buffered
        /// and sorted. Sorted mode reads everything before returning and leaves only drsEnumerator
        /// set.
        /// </summary>
        private void InitializeEntryIteration(bool sortEntries, DateTime startDT)
        {
            if (logCfg.IsMsAppLog)
            {
                // timediff measures milliseconds since creation. For example, a start time two
                // hours ago gives 7,200,000, which selects events up to that age.
                TimeSpan timeSpan = new TimeSpan(DateTime.Now.Ticks - startDT.Ticks);

                // Time (timediff) is in milliseconds.
                string queryString =
                    string.Format("*[System[TimeCreated[timediff(@SystemTime) &lt;= {0}]]]", timeSpan.Ticks / TimeSpan.TicksPerMillisecond);

                // The comparison is written as &lt; because the query is embedded in XML.
                string xPathQuery =
                    "<QueryList><Query Id=\"0\" Path=\"" + logCfg.Name + "\"><Select Path=\"" + logCfg.Name + "\">" +
                    queryString +
                    "</Select></Query></QueryList>";

                EventLogSession eventLogSession = RemoteEventLogManager.GetEventLogSession(hostCfg);
                EventLogQuery eventLogQuery = new EventLogQuery(logCfg.Name, PathType.LogName, xPathQuery);
                eventLogQuery.Session = eventLogSession;
                reader = new EventLogReader(eventLogQuery);
                ((EventLogReader)reader).BatchSize = Dats.WmiDat.BlockSize;

                // For unsorted reads, the reader stays assigned so that GetNextEntry can stream
                // from it.
                if (!sortEntries) return;

                try
                {
                    // A primary key on the record number makes the table reject a repeated record,
                    // which is reported with a Notice.
                    DataTable dt = new DataTable();
                    DataColumn col = dt.Columns.Add("recordNumber", typeof (UInt32));
                    dt.PrimaryKey = new DataColumn[] {col};
                    dt.Columns.Add("dateTime", typeof (DateTime));
                    dt.Columns.Add("entry", typeof (CBEventLogEntry));

                    int outputCount = 0;
                    int sortingCount = 0;

                    EventRecord record = ((EventLogReader)reader).ReadEvent();

                    while (record != null)
                    {
                        CBEventLogEntry entry = new CBEventLogEntry(record, false);

                        if (!dt.Rows.Contains(entry.RecordNumber))
                        {
                            dt.Rows.Add(entry.RecordNumber, entry.DateTime, entry);
                            sortingCount++;
                            outputCount++;

                            if (outputCount == MESSAGE_OUTPUT_FREQ)
                            {
                                Status(Priority.Info, string.Format("Downloaded {0} events...", sortingCount, logCfg));
                                outputCount = 0;
                            }
                        }
                        else
                        {
                            Status(Priority.Notice, string.Format("Received duplicate entry.  Record Number: {0}", entry.RecordNumber, logCfg));
                        }

                        // On a stop signal the method returns with drsEnumerator unset, so no
                        // entries are produced.
                        if (signalStop) return;
                        record = ((EventLogReader)reader).ReadEvent();
                    }

                    if (dt.Rows.Count > 1)
                    {
                        Status(Priority.Info, string.Format("Sorting {0} entries...", dt.Rows.Count, logCfg));
                    }

                    // Sorted newest first, with ties broken by the higher record number. For
                    // example, records 41 and 42 with the same time come out as 42, then 41.
                    DataRow[] drs = dt.Select("", "dateTime desc, recordNumber desc", DataViewRowState.CurrentRows);
                    sortedCount = drs.Length;
                    drsEnumerator = drs.GetEnumerator();
                }
                finally
                {
                    // Nulled so that GetNextEntry falls through to drsEnumerator.
                    reader = null;
                }
            }
            else
            {
                ms = WmiHelper.GetManagementScope(hostCfg);
                GetEnumerator(startDT);

                if (!sortEntries)
                {
                    if (Logger.LogDebug)
                    {
                        Status(Priority.Debug, "InitializeEntryIteration:  !sortEntries");
                    }

                    return;
                }

                try
                {
                    DataTable dt = new DataTable();
                    DataColumn col = dt.Columns.Add("recordNumber", typeof(UInt32));
                    dt.PrimaryKey = new DataColumn[] { col };
                    dt.Columns.Add("dateTime", typeof(DateTime));
                    dt.Columns.Add("entry", typeof(CBEventLogEntry));

                    int outputCount = 0;
                    int sortingCount = 0;

                    while (mgmtObjEnumerator.MoveNext())
                    {
                        ManagementObject mo = (ManagementObject)mgmtObjEnumerator.Current;
                        CBEventLogEntry entry = new CBEventLogEntry(logCfg.Name, mo, isSecurityLog);

                        if (!dt.Rows.Contains(entry.RecordNumber))
                        {
                            dt.Rows.Add(entry.RecordNumber, entry.DateTime, entry);
                            sortingCount++;
                            outputCount++;

                            if (outputCount == MESSAGE_OUTPUT_FREQ)
                            {
                                Status(Priority.Info, string.Format("Downloaded {0} events...", sortingCount, logCfg));
                                outputCount = 0;
                            }
                        }
                        else
                        {
                            Status(Priority.Notice, string.Format("Received duplicate entry.  Record Number: {0}", entry.RecordNumber, logCfg));
                        }

                        if (signalStop) return;
                    }

                    if (dt.Rows.Count > 1)
                    {
                        Status(Priority.Info, string.Format("Sorting {0} entries...", dt.Rows.Count, logCfg));
                    }
                    else if (Logger.LogDebug)
                    {
                        Status(Priority.Debug, "No entries downloaded");
                    }

                    DataRow[] drs = dt.Select("", "dateTime desc, recordNumber desc", DataViewRowState.CurrentRows);
                    sortedCount = drs.Length;
                    drsEnumerator = drs.GetEnumerator();
                }
                finally
                {
                    // The scope and the WMI enumerator are released once entries are buffered, so
                    // only the row enumerator remains.
                    this.ms = null;
                    mgmtObjEnumerator = null;
                }
            }
        }

        /// <summary>
        /// Builds a forward-only WMI query for the log. The time is converted to UTC and written as
        /// a DMTF string with the fractional seconds zeroed. Because of this, entries from earlier
        /// in the same second can come back, and DownloadLog then counts them as filtered.
        /// </summary>
        private void GetEnumerator(DateTime startDT)
        {
            string query = string.Format("Select * from Win32_NTLogEvent Where Logfile = '{0}' and TimeGenerated >= '{1}'", WmiHelper.Escape(logCfg.Name), startDT.ToUniversalTime().ToString("yyyyMMddHHmmss.000000+000"));

            if (Logger.LogDebug)
            {
                Status(Priority.Debug, string.Format("WMI Command: {0}", query));
            }

            SelectQuery sq = new SelectQuery(query);

            ManagementObjectSearcher srch = new ManagementObjectSearcher(ms, sq);
            srch.Options.BlockSize = Dats.WmiDat.BlockSize;
            srch.Options.DirectRead = false;
            srch.Options.EnumerateDeep = false;
            // ReturnImmediately with Rewindable false gives an enumerator that can be walked only
            // once.
            srch.Options.ReturnImmediately = true;
            srch.Options.Rewindable = false;
            srch.Options.UseAmendedQualifiers = false;

            Status(Priority.Debug, "Requesting entries...");
            ManagementObjectCollection moc = srch.Get();

            mgmtObjEnumerator = moc.GetEnumerator();
        }

        /// <summary>
        /// Checks the reader first, then the WMI enumerator, then the sorted rows. It returns null
        /// when the active source is exhausted or no source is set.
        /// </summary>
        private CBEventLogEntry GetNextEntry()
        {
            CBEventLogEntry entry = null;

            if (reader != null)
            {
                EventRecord rec = ((EventLogReader)reader).ReadEvent();

                if (rec != null)
                {
                    entry = new CBEventLogEntry(rec, false);
                }

                return entry;
            }

            if (mgmtObjEnumerator != null)
            {
                if (mgmtObjEnumerator.MoveNext())
                {
                    ManagementObject mo = (ManagementObject)mgmtObjEnumerator.Current;
                    entry = new CBEventLogEntry(logCfg.Name, mo, isSecurityLog);
                }

                return entry;
            }

            if (drsEnumerator != null)
            {
                if (drsEnumerator.MoveNext())
                {
                    // Column 2 is the "entry" column holding the CBEventLogEntry object.
                    entry = (CBEventLogEntry)((DataRow)drsEnumerator.Current)[2];
                }

                return entry;
            }

            return null;
        }

        /// <summary>
        /// Runs the backup monitor for this log with the current UI observer attached. It returns
        /// true only when the run's state is OK.
        /// </summary>
        private bool Backup(TemplateCfg backupTemplateCfg, ServerManager.Lib.Templates.LogMonitors.EventLog.Backup.LogCfg backupLogCfg)
        {
            ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup.EventLogBackupMonitor monitor = new ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup.EventLogBackupMonitor(hostCfg, backupTemplateCfg, DateTime.Now, null);
            monitor.UIMonitorObserver = uiMonitorObserver;

            MonitorStates ms = monitor.ExecuteCollectionItem(backupLogCfg).MonitorState;

            if (ms == MonitorStates.OK)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region MonitorActionData

        protected override MonitorActionData CreateCompleteActionData(MonitorResult result)
        {
            return new EventLogConsolidationActionData(this, (EventLogConsolidationResult)result);
        }

        /// <summary>
        /// Error results use the same action data type as completed ones.
        /// </summary>
        protected override MonitorActionData CreateErrorActionData(MonitorResult result)
        {
            return new EventLogConsolidationActionData(this, (EventLogConsolidationResult)result);
        }

        protected override HtmlTemplateCfg GetCompleteHtmlTemplate()
        {
            return templateCfg.Dats.CommonHtmlTemplatesDat.EventLogConsolidationComplete;
        }

        #endregion

        #region IStatus

        /// <summary>
        /// While a log is being processed, messages are prefixed with that log via LogStatus.
        /// </summary>
        public override void Status(Priority pri, string msg)
        {
            if (logCfg != null)
            {
                LogStatus(pri, msg, logCfg);
                return;
            }

            base.Status(pri, msg);
        }

        private void LogStatus(Priority pri, string msg, LogCfg logCfg)
        {
            // Produces "<log> - <message>" using the LogCfg's string form.
            msg = string.Format("{0} - {1}", logCfg, msg);
            base.Status(pri, msg);
        }

        #endregion
    }
}
