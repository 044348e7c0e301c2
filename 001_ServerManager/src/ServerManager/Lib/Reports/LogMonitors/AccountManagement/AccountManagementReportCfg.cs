/*
 * Holds the settings for the account management report and runs it against the log repository.
 * GetEntries and GetUsers both resolve the date range and query every repository log from
 * GetRepLogIds for the same 27 security event IDs. Each entry is parsed with its event-specific
 * SecurityEntry class, and per-host failures go to Status before the loop moves on. Execute
 * collects the entries, may drop an empty report, then hands one shared
 * AccountManagementReportActionData to each configured action. The interactive user list comes
 * from a modal form that runs an IPC query on a thread pool thread, and serialization appends one
 * version byte after the base class data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.LogMonitors.AccountManagement
{
    [Serializable]
    public class AccountManagementReportCfg : BaseSecurityEventLogReportCfg, IGetSecurityEventLogUsersBackgroundStatus
    {
        #region Constants

        /// <summary>
        /// Format version byte written after the base data by SerializeOut; the stream constructor
        /// accepts only this value and rejects 0 and anything higher.
        /// </summary>
        private const byte VERSION_1 = 1;

        #endregion
        #region Constructors

        /// <summary>
        /// Creates a new report with defaults; it is marked new and dirty because it has not been
        /// written yet, and SerializeOut clears both flags.
        /// </summary>
        public AccountManagementReportCfg(ReportCfg reportCfg)
            : base(reportCfg)
        {
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }

        /// <summary>
        /// Copy constructor; all copying is done by the base class, since this class declares no
        /// instance fields of its own.
        /// </summary>
        public AccountManagementReportCfg(
            ReportCfg reportCfg,
            AccountManagementReportCfg cfg)
            : base(reportCfg, cfg)
        {
        }

        /// <summary>
        /// Reads the stream in the order SerializeOut writes it: base data first, then the version
        /// byte.
        /// </summary>
        public AccountManagementReportCfg(
            ReportCfg reportCfg,
            System.IO.BinaryReader br)
            : base(reportCfg, br)
        {
            byte version = br.ReadByte();

            // A stored byte of 0 or above VERSION_1 aborts loading with an exception; for example
            // 2 throws here while 1 passes.
            if (version > VERSION_1 || version == 0)
                throw new Exception("AccountManagementReportCfg: Invalid version");
        }

        /// <summary>
        /// Builds this configuration from an SM.LogManager.Lib AccountManagementReportCfg, handing
        /// the hosts, host groups, link tables and data provider mappings to the base class for the
        /// conversion.
        /// </summary>
        public AccountManagementReportCfg(
            ReportCfg reportCfg,
            SM.LogManager.Lib.Reports.EventLogs.AccountManagementReportCfg cfg,
            HostsDat hostsDat,
            HostGroupsDat hostGroupsDat,
            HostGroupReportLinksDat hostGroupReportLinksDat,
            HostReportLinksDat hostReportLinksDat,
            Dictionary<uint, DataProviderCfg> dataProviderMappings)
            : base(
            reportCfg,
            cfg,
            hostsDat,
            hostGroupsDat,
            hostGroupReportLinksDat,
            hostReportLinksDat,
            dataProviderMappings)
        {
        }
        #endregion
        #region Properties

        public override ReportTypes Type
        {
            get { return ReportTypes.AccountManagement; }
        }

        /// <summary>
        /// Returns a fresh AccountManagementDefinition on every read, so two reads never give the
        /// same reference.
        /// </summary>
        public override IReportDefinition Definition
        {
            get { return new AccountManagementDefinition(); }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Writes the base data, then the version byte the stream constructor checks. The flags are
        /// cleared only after both writes succeed, so a failed write leaves the configuration
        /// marked new and dirty.
        /// </summary>
        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            this.isNew = false;
            this.isDirty = false;
        }

        /// <summary>
        /// Returns the distinct account names found in the matching events across every repository
        /// log, sorted with the default string comparer. Hosts that fail are reported and skipped,
        /// while a stop request throws instead of returning a partial list.
        /// </summary>
        public override string[] GetUsers()
        {
            // Keyed by the lower-cased name so that names differing only in case collapse, and the
            // value keeps the first spelling seen; for example Admin followed by ADMIN yields the
            // single entry Admin.
            Dictionary<string, string> dict = new Dictionary<string, string>();

            //
            // The date range may have been set with relative values (ie: Last 24 hours).
            // Resolve these values each time the report entries are returned.
            //
            dateCriteriaCfg.UpdateTimes(DateTime.Now);

            Status(
                Priority.Info,
                string.Format(
                "Querying available users...  Date Range: {0}",
                dateCriteriaCfg));

            // Build list of event ids to search for
            List<int> eventIds = new List<int>();

            // The same 27 IDs appear in GetEntries and in both switch statements; an ID queried
            // here with no case below leaves userName null, and that entry is dropped.
            eventIds.AddRange(new int[]
            {
                624,
				626,
				627,
				628,
				629,
				630,
				642,
				644,
				671,
				684,
				685,
				4720,
				4722,
				4723,
				4724,
				4725,
				4726,
				4738,
				4740,
				4765,
				4766,
				4767,
				4780,
				4781,
				4794,
				5376,
				5377
            });

            // The stop check sits outside the try, so cancellation escapes this method instead of
            // being logged as a host error.
            foreach (RepositoryEventLogId repLogId in GetRepLogIds())
            {
                // Check to see if the report is stopping
                if (signalStop)
                    throw new Exception(CANCELED_MSG);

                // Everything in this try belongs to one host; any failure, from creating the
                // repository to parsing an entry, is reported through Status and the loop
                // continues with the next host.
                try
                {
                    // Query the repository
                    Status(Priority.Info, string.Format(
                        "Querying the log repository for account management events...  Computer: {0}",
                        repLogId.Host));

                    IRepositoryEventLog repositoryEventLog = EventLogRepositoryFactory.Create(
                        repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);

                    List<CBEventLogEntry> entries = repositoryEventLog.GetEntries(
                        eventIds, dateCriteriaCfg.After, dateCriteriaCfg.Before);

                    Status(Priority.Info, string.Format(
                        "Query complete.  Parsing messages...  Computer: {0}  Entries: {1}",
                        repositoryEventLog.Host, entries.Count));

                    // Parse each entry
                    foreach (CBEventLogEntry logEntry in entries)
                    {
                        string userName = null;

                        // Chooses which field names the user: TargetAccountName for the IDs below
                        // 1000 and AccountName for most IDs from 4720 up, with the exceptions
                        // marked below.
                        switch (logEntry.EventId)
                        {
                            case 624: userName = new SecurityEntry624(logEntry).TargetAccountName; break;
                            case 626: userName = new SecurityEntry626(logEntry).TargetAccountName; break;
                            case 627: userName = new SecurityEntry627(logEntry).TargetAccountName; break;
                            case 628: userName = new SecurityEntry628(logEntry).TargetAccountName; break;
                            case 629: userName = new SecurityEntry629(logEntry).TargetAccountName; break;
                            case 630: userName = new SecurityEntry630(logEntry).TargetAccountName; break;
                            case 642: userName = new SecurityEntry642(logEntry).TargetAccountName; break;
                            case 644: userName = new SecurityEntry644(logEntry).TargetAccountName; break;
                            case 671: userName = new SecurityEntry671(logEntry).TargetAccountName; break;
                            case 684: userName = new SecurityEntry684(logEntry).TargetAccountName; break;
                            // This ID takes OldAccountName, as does 4781.
                            case 685: userName = new SecurityEntry685(logEntry).OldAccountName; break;
                            case 4720: userName = new SecurityEntry4720(logEntry).AccountName; break;
                            case 4722: userName = new SecurityEntry4722(logEntry).AccountName; break;
                            case 4723: userName = new SecurityEntry4723(logEntry).AccountName; break;
                            case 4724: userName = new SecurityEntry4724(logEntry).AccountName; break;
                            case 4725: userName = new SecurityEntry4725(logEntry).AccountName; break;
                            case 4726: userName = new SecurityEntry4726(logEntry).AccountName; break;
                            case 4738: userName = new SecurityEntry4738(logEntry).AccountName; break;
                            case 4740: userName = new SecurityEntry4740(logEntry).AccountName; break;
                            case 4765: userName = new SecurityEntry4765(logEntry).AccountName; break;
                            case 4766: userName = new SecurityEntry4766(logEntry).AccountName; break;
                            case 4767: userName = new SecurityEntry4767(logEntry).AccountName; break;
                            case 4780: userName = new SecurityEntry4780(logEntry).AccountName; break;
                            case 4781: userName = new SecurityEntry4781(logEntry).OldAccountName; break;
                            // IDs 4794, 5376 and 5377 take SubjectAccountName.
                            case 4794: userName = new SecurityEntry4794(logEntry).SubjectAccountName; break;
                            case 5376: userName = new SecurityEntry5376(logEntry).SubjectAccountName; break;
                            case 5377: userName = new SecurityEntry5377(logEntry).SubjectAccountName; break;
                        }

                        if (userName != null)
                        {
                            // ToLower uses the current culture, so how names fold together follows
                            // the machine's culture settings.
                            string key = userName.ToLower();

                            if (!dict.ContainsKey(key))
                                dict.Add(key, userName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.Status(Priority.Error, ex.Message);
                }
            }

            // Sort the results by user name.
            return dict.Values.OrderBy<string, string>(
                delegate (string i)
                {
                    // The sort key is the name itself; an empty dictionary gives an empty array,
                    // not null.
                    return i;
                })
                .ToArray();
        }

        /// <summary>
        /// Interactive variant: shows a modal progress form built on this configuration and returns
        /// its Value, or null when the dialog ends with anything other than OK.
        /// </summary>
        public override string[] GetUsers(IWin32Window owner)
        {
            GetSecurityEventLogUsersBackgroundStatusForm form = new GetSecurityEventLogUsersBackgroundStatusForm(this);

            if (DialogResult.OK != form.ShowDialog(owner))
                return null;

            return form.Value;
        }

        /// <summary>
        /// Collects the report rows from every repository log, newest first. Like GetUsers, it
        /// reports failing hosts and continues, and a stop request throws.
        /// </summary>
        public AccountManagementEntry[] GetEntries()
        {
            List<AccountManagementEntry> results = new List<AccountManagementEntry>();

            //
            // The date range may have been set with relative values (ie: Last 24 hours).
            // Resolve these values each time the report entries are returned.
            //
            dateCriteriaCfg.UpdateTimes(DateTime.Now);

            // Build user name lookup
            Dictionary<string, bool> userNamesDict = new Dictionary<string, bool>();

            Status(
                Priority.Info,
                string.Format(
                "Starting account management report...  Date Range: {0}",
                dateCriteriaCfg));

            // Build list of event ids to search for
            List<int> eventIds = new List<int>();

            // Must match the ID list in GetUsers and the cases of the switch below; an ID with no
            // case produces no row.
            eventIds.AddRange(new int[]
            {
                624,
				626,
				627,
				628,
				629,
				630,
				642,
				644,
				671,
				684,
				685,
				4720,
				4722,
				4723,
				4724,
				4725,
				4726,
				4738,
				4740,
				4765,
				4766,
				4767,
				4780,
				4781,
				4794,
				5376,
				5377
            });

            foreach (RepositoryEventLogId repLogId in GetRepLogIds())
            {
                // Check to see if the report is stopping
                if (signalStop)
                    throw new Exception(CANCELED_MSG);

                try
                {
                    // Query the repository
                    Status(Priority.Info, string.Format(
                        "Querying the log repository for account management events...  Computer: {0}",
                        repLogId.Host));

                    IRepositoryEventLog repositoryEventLog = EventLogRepositoryFactory.Create(
                        repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);

                    List<CBEventLogEntry> entries = repositoryEventLog.GetEntries(
                        eventIds, dateCriteriaCfg.After, dateCriteriaCfg.Before);

                    Status(Priority.Info, string.Format(
                        "Query complete.  Parsing messages...  Computer: {0}  Entries: {1}",
                        repLogId.Host, entries.Count));

                    if (entries.Count > 0)
                    {
                        // Parse each entry
                        foreach (CBEventLogEntry logEntry in entries)
                        {
                            // Entries for which dayTimeXCfg.IsMatch is true are left out; only
                            // entries whose time does not match are parsed into rows.
                            if (!dayTimeXCfg.IsMatch(logEntry.DateTime))
                            {
                                AccountManagementEntry entry = null;

                                switch (logEntry.EventId)
                                {
                                    case 624:
                                        entry = new AccountManagementEntry(new SecurityEntry624(logEntry));
                                        break;
                                    case 626:
                                        entry = new AccountManagementEntry(new SecurityEntry626(logEntry));
                                        break;
                                    case 627:
                                        entry = new AccountManagementEntry(new SecurityEntry627(logEntry));
                                        break;
                                    case 628:
                                        entry = new AccountManagementEntry(new SecurityEntry628(logEntry));
                                        break;
                                    case 629:
                                        entry = new AccountManagementEntry(new SecurityEntry629(logEntry));
                                        break;
                                    case 630:
                                        entry = new AccountManagementEntry(new SecurityEntry630(logEntry));
                                        break;
                                    case 642:
                                        entry = new AccountManagementEntry(new SecurityEntry642(logEntry));
                                        break;
                                    case 644:
                                        entry = new AccountManagementEntry(new SecurityEntry644(logEntry));
                                        break;
                                    case 671:
                                        entry = new AccountManagementEntry(new SecurityEntry671(logEntry));
                                        break;
                                    case 684:
                                        entry = new AccountManagementEntry(new SecurityEntry684(logEntry));
                                        break;
                                    case 685:
                                        entry = new AccountManagementEntry(new SecurityEntry685(logEntry));
                                        break;
                                    case 4720:
                                        entry = new AccountManagementEntry(new SecurityEntry4720(logEntry));
                                        break;
                                    case 4722:
                                        entry = new AccountManagementEntry(new SecurityEntry4722(logEntry));
                                        break;
                                    case 4723:
                                        entry = new AccountManagementEntry(new SecurityEntry4723(logEntry));
                                        break;
                                    case 4724:
                                        entry = new AccountManagementEntry(new SecurityEntry4724(logEntry));
                                        break;
                                    case 4725:
                                        entry = new AccountManagementEntry(new SecurityEntry4725(logEntry));
                                        break;
                                    case 4726:
                                        entry = new AccountManagementEntry(new SecurityEntry4726(logEntry));
                                        break;
                                    case 4738:
                                        entry = new AccountManagementEntry(new SecurityEntry4738(logEntry));
                                        break;
                                    case 4740:
                                        entry = new AccountManagementEntry(new SecurityEntry4740(logEntry));
                                        break;
                                    case 4765:
                                        entry = new AccountManagementEntry(new SecurityEntry4765(logEntry));
                                        break;
                                    case 4766:
                                        entry = new AccountManagementEntry(new SecurityEntry4766(logEntry));
                                        break;
                                    case 4767:
                                        entry = new AccountManagementEntry(new SecurityEntry4767(logEntry));
                                        break;
                                    case 4780:
                                        entry = new AccountManagementEntry(new SecurityEntry4780(logEntry));
                                        break;
                                    case 4781:
                                        entry = new AccountManagementEntry(new SecurityEntry4781(logEntry));
                                        break;
                                    case 4794:
                                        entry = new AccountManagementEntry(new SecurityEntry4794(logEntry));
                                        break;
                                    case 5376:
                                        entry = new AccountManagementEntry(new SecurityEntry5376(logEntry));
                                        break;
                                    case 5377:
                                        entry = new AccountManagementEntry(new SecurityEntry5377(logEntry));
                                        break;
                                }

                                // A row is kept only when a case matched and IncludeUser accepts
                                // its user name; one userNamesDict instance is passed for every
                                // entry of every host in this run.
                                if (entry != null && IncludeUser(userNamesDict, entry.UserName))
                                    results.Add(entry);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.Status(Priority.Error, ex.Message);
                }
            }

            // Orders by the TimeGenerated value of the underlying entry, largest first, so the
            // most recent events lead the report.
            return results
                .OrderByDescending<AccountManagementEntry, long>(
                delegate (AccountManagementEntry i)
                {
                    return i.Entry.TimeGenerated;
                })
                .ToArray();
        }

        /// <summary>
        /// Runs the report: gathers entries, applies the drop-empty rule, then invokes each
        /// completion action. Failures outside the per-action try, including a stop request, end up
        /// in ReportResult.Exception instead of being thrown.
        /// </summary>
        public override ReportResult Execute()
        {
            // Cleared at the start so that a stop requested during an earlier run does not cancel
            // this one.
            this.signalStop = false;
            ReportResult results = new ReportResult();

            try
            {
                // One action data object is shared by all actions; only ActionId changes between
                // them.
                AccountManagementReportActionData actionData = new AccountManagementReportActionData(this);

                // Query the log repository
                actionData.Entries = GetEntries();

                // With DropEmptyReports set and no entries, a notice is logged and the result is
                // returned with no exception and no actions fired.
                if (this.reportCfg.DropEmptyReports)
                {
                    if (actionData.Entries == null || actionData.Entries.Length == 0)
                    {
                        this.Status(Priority.Notice, Resources.STR_DROPPED_EMPTY_REPORT);
                        return results;
                    }
                }

                // Invoke each action and return an array of statuses
                foreach (uint actionId in reportCfg.CompleteActionIdsCfg.Ids)
                {
                    // Check to see if the report is stopping
                    if (this.signalStop)
                        throw new Exception(CANCELED_MSG);

                    // Per-action try: a failing action is reported and the remaining actions still
                    // run.
                    try
                    {
                        actionData.ActionId = actionId;

                        // When GetItem returns null, the action is skipped without any status
                        // message.
                        ActionCfg actionCfg = reportCfg.Dats.ActionsDat.GetItem(actionId);

                        // Each action receives the data, the path of the account management HTML
                        // template, and this configuration.
                        if (actionCfg != null)
                            actionCfg.Execute(
                                actionData,
                                this.reportCfg.Dats.CommonHtmlTemplatesDat.AccountManagementReport.FullPath,
                                this);
                    }
                    catch (Exception ex)
                    {
                        this.Status(
                            Priority.Error,
                            string.Format("Unable to fire action.  {0}", ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches cancellation thrown by GetEntries or by the action loop, as well as
                // other errors, and returns them to the caller through the result.
                results.Exception = ex;
            }

            return results;
        }

        #endregion
        #region IGetSecurityEventLogUsersBackgroundStatus

        /// <summary>
        /// Queues the user query on the thread pool and returns at once; the form learns the
        /// outcome through OnComplete or OnError.
        /// </summary>
        void IGetSecurityEventLogUsersBackgroundStatus.RunAsync(
            GetSecurityEventLogUsersBackgroundStatusForm owner,
            IFunctionObserver observer)
        {
            ThreadPool.QueueUserWorkItem(
                new WaitCallback(GetUsersThread),
                new object[] { owner, observer });
        }

        /// <summary>
        /// Runs on a thread pool thread. The inner catch sends query failures to the form. The
        /// outer catch covers bad arguments and exceptions raised by the form's callbacks, because
        /// an unhandled exception on a pool thread would end the process.
        /// </summary>
        private void GetUsersThread(object userData)
        {
            try
            {
                // Unpacks the array built by RunAsync: element 0 is the form and element 1 is the
                // observer.
                object[] objs = (object[])userData;
                GetSecurityEventLogUsersBackgroundStatusForm owner = (GetSecurityEventLogUsersBackgroundStatusForm)objs[0];
                IFunctionObserver observer = (IFunctionObserver)objs[1];

                try
                {
                    // The users come from IpcClient.GetSecurityEventLogUsers with this report's
                    // ReportCfg, not from the local GetUsers method; the observer is passed
                    // through to that call.
                    owner.OnComplete(reportCfg.Dats.IpcClient.GetSecurityEventLogUsers(reportCfg, observer));
                }
                catch (Exception ex)
                {
                    owner.OnError(ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        #endregion
    }
}
