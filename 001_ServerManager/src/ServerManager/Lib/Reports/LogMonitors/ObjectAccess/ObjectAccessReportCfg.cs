/*
 * Holds the settings for the object access report and builds its results. The settings are written
 * after the base data as a version byte, a flag, a grouping byte and a filter id, and every setter
 * marks the config dirty only when the value really changes. GetEntries queries each repository
 * log for two event IDs and wraps each hit. It drops entries excluded by time of day, user or the
 * optional filter, then either lists them newest first or merges them into counted rows sorted by
 * the grouping key. Execute feeds that array to each completion action. User names come either
 * from a local scan in GetUsers or, on the dialog path, from the IPC client on a thread-pool
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Logs.EventLogs.Entries.ObjectAccess;
using ServerManager.Lib.Reports.DiskMonitors.AccessPermissions;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement;

namespace ServerManager.Lib.Reports.LogMonitors.ObjectAccess
{
    [Serializable]
    public class ObjectAccessReportCfg : BaseSecurityEventLogReportCfg, IGetSecurityEventLogUsersBackgroundStatus
    {
        /// <summary>
        /// When true, GetEntries merges matching entries into counted rows through AddEntry instead
        /// of listing each event.
        /// </summary>
        private bool showCount;
        private GroupBy groupBy;
        /// <summary>
        /// Zero means no filter is chosen; the FilterCfg setter writes zero when given null.
        /// </summary>
        private uint filterId;

        /// <summary>
        /// Rebuilt at the start of each GetEntries call and merged into by AddEntry, so both read
        /// the same list during one run.
        /// </summary>
        private List<ObjectAccessEntry> results;

        /// <summary>
        /// Each ID here is parsed by a matching SecurityEntry case in the switches of GetUsers and
        /// GetEntries; an ID with no case there is queried but dropped.
        /// </summary>
        int[] EVENT_IDS = new int[] { 4663, 4656 };

        /// <summary>
        /// Written after the base class data; the reading constructor accepts only 1 and rejects 0
        /// or anything higher.
        /// </summary>
        private const byte VERSION_1 = 1;

        public ObjectAccessReportCfg(ReportCfg reportCfg)
            : base(reportCfg)
        {
            // A brand-new config starts both new and dirty, so it counts as unsaved until
            // SerializeOut runs.
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }

        public ObjectAccessReportCfg(ReportCfg reportCfg, ObjectAccessReportCfg cfg)
            : base(reportCfg, cfg)
        {
            // Copies only the saved settings; the results list of the source is not carried over.
            showCount = cfg.showCount;
            groupBy = cfg.groupBy;
            filterId = cfg.filterId;
        }

        public ObjectAccessReportCfg(ReportCfg reportCfg, BinaryReader br)
            : base(reportCfg, br)
        {
            // Reads the fields in the same order SerializeOut writes them; a stream carrying
            // version 2 throws here before any field is read.
            byte ver = br.ReadByte();

            if (ver > VERSION_1 || ver == 0) throw new Exception("ObjectAccessReportCfg: Invalid version");

            this.showCount = br.ReadBoolean();
            // The byte is cast without a range check. An unknown value sorts like UserName in
            // GetEntries but matches no case in AddEntry, so every entry stays its own row.
            this.groupBy = (GroupBy)br.ReadByte();
            this.filterId = br.ReadUInt32();
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.ObjectAccess; }
        }

        public override IReportDefinition Definition
        {
            get { return new ObjectAccessDefinition(); }
        }

        public bool ShowCount
        {
            get { return showCount; }
            set
            {
                if (showCount != value)
                {
                    showCount = value;
                    this.isDirty = true;
                }
            }
        }

        public GroupBy GroupBy
        {
            get { return groupBy; }
            set
            {
                if (groupBy != value)
                {
                    groupBy = value;
                    this.isDirty = true;
                }
            }
        }

        public uint FilterId
        {
            get { return filterId; }
            set
            {
                if (filterId != value)
                {
                    filterId = value;
                    this.isDirty = true;
                }
            }
        }

        public FilterCfg FilterCfg
        {
            get
            {
                // Returns null if any link in the chain is missing, and GetEntries treats a null
                // filter as matching every entry.
                if (reportCfg != null && reportCfg.Dats != null && reportCfg.Dats.FiltersDat != null)
                {
                    return reportCfg.Dats.FiltersDat.GetItem(filterId);
                }

                return null;
            }

            set
            {
                if (value == null)
                {
                    if (filterId != 0)
                    {
                        filterId = 0;
                        this.isDirty = true;
                    }
                }
                else
                {
                    if (filterId != value.Id)
                    {
                        filterId = value.Id;
                        this.isDirty = true;
                    }
                }
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            // The base data must come first because the reading constructor reads it through
            // base(reportCfg, br) before the version byte.
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(showCount);
            bw.Write((byte)groupBy);
            bw.Write(filterId);

            // Writing out counts as saving, so both flags are cleared after the last field is
            // written.
            this.isNew = false;
            this.isDirty = false;
        }

        public override string[] GetUsers()
        {
            // Keyed by the lowercased name with the first-seen spelling as value; after "Admin"
            // then "ADMIN", only "Admin" is kept.
            Dictionary<string, string> users = new Dictionary<string, string>();

            // Turns the configured range into concrete After and Before times for this run,
            // relative to the current clock.
            dateCriteriaCfg.UpdateTimes(DateTime.Now);

            Status(Priority.Info, string.Format("Querying available users...  Date Range: {0}", dateCriteriaCfg));

            List<int> eventIds = new List<int>();

            eventIds.AddRange(EVENT_IDS);

            foreach (RepositoryEventLogId repLogId in GetRepLogIds())
            {
                // The cancel check sits outside the try, so cancellation escapes the method while
                // per-host failures below are only reported.
                if (signalStop) throw new Exception(CANCELED_MSG);

                try
                {
                    Status(Priority.Info, string.Format("Querying the log repository for object access events...  Computer: {0}", repLogId.Host));

                    IRepositoryEventLog repLog = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);

                    List<Logs.EventLogs.Entries.CBEventLogEntry> list = repLog.GetEntries(eventIds, dateCriteriaCfg.After, dateCriteriaCfg.Before);

                    Status(Priority.Info, string.Format("Query complete.  Parsing messages...  Computer: {0}  Entries: {1}", repLog.Host, list.Count));

                    foreach (Logs.EventLogs.Entries.CBEventLogEntry entry in list)
                    {
                        string userName = null;

                        switch (entry.EventId)
                        {
                            case 4663:
                                userName = new SecurityEntry4663(entry).SubjectAccountName;
                                break;

                            case 4656:
                                userName = new SecurityEntry4656(entry).SubjectAccountName;
                                break;

                        }

                        if (userName != null)
                        {
                            string lowerUserName = userName.ToLower();

                            if (!users.ContainsKey(lowerUserName))
                            {
                                users.Add(lowerUserName, userName);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing host is reported and skipped; users already gathered from other
                    // hosts are still returned.
                    Status(Priority.Error, ex.Message);
                }
            }

            // Returns the original spellings sorted with the default string comparison.
            return users.Values.OrderBy(i => i).ToArray();

        }

        public override string[] GetUsers(IWin32Window owner)
        {
            GetSecurityEventLogUsersBackgroundStatusForm form = new GetSecurityEventLogUsersBackgroundStatusForm(this);

            // Returns null when the dialog closes with anything but OK, for example when it is
            // cancelled.
            if (DialogResult.OK != form.ShowDialog(owner)) return null;

            return form.Value;
        }

        public ObjectAccessEntry[] GetEntries()
        {
            results = new List<ObjectAccessEntry>();

            dateCriteriaCfg.UpdateTimes(DateTime.Now);

            Status(Priority.Info, string.Format("Starting object access report...  Date Range: {0}", dateCriteriaCfg));
            
            Dictionary<string, bool> users = new Dictionary<string, bool>();

            List<int> eventIds = new List<int>();

            eventIds.AddRange(EVENT_IDS);

            // Resolved once before the loop so every host is checked against the same filter.
            FilterCfg filterCfg = FilterCfg;

            foreach (RepositoryEventLogId repLogId in GetRepLogIds())
            {
                if (signalStop) throw new Exception(CANCELED_MSG);

                try
                {
                    Status(Priority.Info, string.Format("Querying the log repository for object access events...  Computer: {0}", repLogId.Host));

                    IRepositoryEventLog repLog = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);

                    List<Logs.EventLogs.Entries.CBEventLogEntry> list = repLog.GetEntries(eventIds, dateCriteriaCfg.After, dateCriteriaCfg.Before);

                    Status(Priority.Info, string.Format("Query complete.  Parsing messages...  Computer: {0}  Entries: {1}", repLogId.Host, list.Count));

                    if (list.Count > 0)
                    {
                        foreach (Logs.EventLogs.Entries.CBEventLogEntry entry in list)
                        {
                            // A match here means the entry's time is excluded; only entries that
                            // do not match go on.
                            if (!dayTimeXCfg.IsMatch(entry.DateTime))
                            {
                                ObjectAccessEntry usageEntry = null;

                                switch (entry.EventId)
                                {
                                    case 4663:
                                        usageEntry = new ObjectAccessEntry(new SecurityEntry4663(entry));
                                        break;

                                    case 4656:
                                        usageEntry = new ObjectAccessEntry(new SecurityEntry4656(entry));
                                        break;

                                }

                                if (usageEntry != null)
                                {
                                    // The user check runs before the filter, and the filter is
                                    // tested against the raw log entry rather than the wrapped
                                    // one.
                                    if (IncludeUser(users, usageEntry.UserName))
                                    {
                                        if (filterCfg == null || filterCfg.BaseCfg.IsMatch(entry))
                                        {
                                            if (showCount)
                                            {
                                                AddEntry(usageEntry);
                                            }
                                            else
                                            {
                                                results.Add(usageEntry);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }                                                                             
                }
                catch (Exception ex)
                {
                    // Errors from one host are reported and the next host is still queried, so
                    // results can be partial.
                    Status(Priority.Error, ex.Message);
                }
            }

            // Counted rows are ordered by the chosen key first and then by the remaining fields;
            // None and unknown values fall to the UserName order.
            if (showCount)
            {
                switch (groupBy)
                {
                    case GroupBy.UserName:
                        return results.OrderBy(i => i.UserName).ThenBy(i => i.ObjectName).ThenBy(i => i.Process).ThenBy(i => i.AccessMask).ToArray();

                    case GroupBy.Object:
                        return results.OrderBy(i => i.ObjectName).ThenBy(i => i.UserName).ThenBy(i => i.Process).ThenBy(i => i.AccessMask).ToArray();

                    case GroupBy.Process:
                        return results.OrderBy(i => i.Process).ThenBy(i => i.UserName).ThenBy(i => i.ObjectName).ThenBy(i => i.AccessMask).ToArray();

                    case GroupBy.AccessMask:
                        return results.OrderBy(i => i.AccessMask).ThenBy(i => i.UserName).ThenBy(i => i.ObjectName).ThenBy(i => i.Process).ToArray();

                    default:
                        return results.OrderBy(i => i.UserName).ThenBy(i => i.ObjectName).ThenBy(i => i.Process).ThenBy(i => i.AccessMask).ToArray();
                }
            }

            // Without counting, every kept event is listed newest first by its generated time.
            return results.OrderByDescending(i => i.Entry.TimeGenerated).ToArray();
        }

        public override ReportResult Execute()
        {
            // Clears any earlier stop request so a rerun is not cancelled at once.
            signalStop = false;

            ReportResult results = new ReportResult();

            try
            {
                ObjectAccessReportActionData actionData = new ObjectAccessReportActionData(this);

                // Any exception from GetEntries, including cancellation, lands in the outer catch
                // and is returned in results.Exception instead of being thrown.
                actionData.Entries = GetEntries();

                // An empty result with DropEmptyReports set ends the run before any action fires.
                if (this.reportCfg.DropEmptyReports == true)
                {
                    if (actionData.Entries == null || actionData.Entries.Length == 0)
                    {
                        Status(Priority.Notice, Resources.STR_DROPPED_EMPTY_REPORT);
                        return results;
                    }
                }

                foreach (uint actionId in this.reportCfg.CompleteActionIdsCfg.Ids)
                {
                    // Cancellation is checked outside the inner try, so it stops all remaining
                    // actions and is reported through results.Exception.
                    if (signalStop) throw new Exception(CANCELED_MSG);

                    try
                    {
                        // The same action data object is reused for every action, with only
                        // ActionId changing between them.
                        actionData.ActionId = actionId;

                        ActionCfg actionCfg = reportCfg.Dats.ActionsDat.GetItem(actionId);

                        // An id with no matching action is skipped without a message.
                        if (actionCfg != null)
                        {
                            actionCfg.Execute(actionData, reportCfg.Dats.CommonHtmlTemplatesDat.ObjectAccessReport.FullPath, this);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing action is reported and the loop moves on to the next one.
                        Status(Priority.Error, string.Format("Unable to fire action.  {0}", ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                results.Exception = ex;
            }                       

            return results;
        }

        private void AddEntry(ObjectAccessEntry sourceEntry)
        {
            // The first entry always starts a new row because there is nothing yet to merge into.
            if (results.Count == 0)
            {
                results.Add(sourceEntry);
                return;
            }
            else
            {
                if (!showCount)
                {
                    results.Add(sourceEntry);
                    return;
                }
            }

            if (groupBy == GroupBy.AccessMask)
            {
                sourceEntry.AccessMask.GetFlags();
            }

            // Every existing row that matches absorbs the entry; this flag only decides whether
            // the entry also becomes a new row.
            bool noMatch = true;

            foreach (ObjectAccessEntry targetEntry in results)
            {
                switch (groupBy)
                {
                    // With no grouping, rows merge only when IsEquivelent judges them equivalent
                    // as a whole.
                    case GroupBy.None:
                        if (targetEntry.IsEquivelent(sourceEntry))
                        {
                            targetEntry.AddEntry(sourceEntry);
                            noMatch = false;
                        }
                        break;

                    case GroupBy.UserName:
                        // For each grouping, the key field must be equal and IsEquivelent must
                        // also agree for that grouping mode.
                        if (targetEntry.UserName == sourceEntry.UserName && targetEntry.IsEquivelent(sourceEntry, groupBy))
                        {
                            targetEntry.AddEntry(sourceEntry);
                            noMatch = false;
                        }
                        break;

                    case GroupBy.Object:
                        if (targetEntry.ObjectName == sourceEntry.ObjectName && targetEntry.IsEquivelent(sourceEntry, groupBy))
                        {
                            targetEntry.AddEntry(sourceEntry);
                            noMatch = false;
                        }
                        break;

                    case GroupBy.Process:
                        if (targetEntry.Process == sourceEntry.Process && targetEntry.IsEquivelent(sourceEntry, groupBy))
                        {
                            targetEntry.AddEntry(sourceEntry);
                            noMatch = false;
                        }
                        break;

                    case GroupBy.AccessMask:
                        if (targetEntry.AccessMask == sourceEntry.AccessMask && targetEntry.IsEquivelent(sourceEntry, groupBy))
                        {
                            targetEntry.AddEntry(sourceEntry);
                            noMatch = false;
                        }
                        break;
                }
            }

            if (noMatch) results.Add(sourceEntry);
        }

        /// <summary>
        /// Packs owner and observer into one array because the thread-pool callback takes a single
        /// state object.
        /// </summary>
        void IGetSecurityEventLogUsersBackgroundStatus.RunAsync(GetSecurityEventLogUsersBackgroundStatusForm owner, IFunctionObserver observer)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetUsersThread), new object[] { owner, observer });
        }

        private void GetUsersThread(object userData)
        {
            try
            {
                // Unpacks in the same order RunAsync packed them: form first, observer second.
                object[] data = (object[])userData;

                GetSecurityEventLogUsersBackgroundStatusForm owner = (GetSecurityEventLogUsersBackgroundStatusForm)data[0];
                IFunctionObserver observer = (IFunctionObserver)data[1];

                try
                {
                    // This path asks the IPC client for the user list rather than calling the
                    // local GetUsers scan.
                    owner.OnComplete(reportCfg.Dats.IpcClient.GetSecurityEventLogUsers(reportCfg, observer));
                }
                catch (Exception ex)
                {
                    owner.OnError(ex);
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner handler, such as a bad cast or an exception
                // thrown by OnError, so nothing escapes the thread-pool thread.
                Logger.LogUnhandledException(ex);
            }
        }
    }
}
