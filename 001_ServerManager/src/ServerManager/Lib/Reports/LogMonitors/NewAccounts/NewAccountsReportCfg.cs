/*
 * Holds the new accounts report settings and builds the report from event logs stored in the log
 * repository. GetEntries and GetUsers each refresh the date window, then walk every repository log
 * id and query entries with event ids 624 and 4720, parsing each through its matching security
 * entry type. A failure on one host is reported through Status and the next host is tried. Execute
 * passes the sorted entries to each configured completion action, while the user list for the
 * options form is fetched on a thread pool thread through IPC. signalStop is checked between hosts
 * and between actions to cancel a run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using ServerManager.Lib.Data;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Logs.EventLogs.Entries.NewAccount;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;

namespace ServerManager.Lib.Reports.LogMonitors.NewAccounts
{
    /// <summary>
    /// Configuration for the new accounts report.
    ///   VERSION HISTORY:
    ///   - 1: Initial version.
    /// </summary>
    [Serializable]
    public class NewAccountsReportCfg : BaseSecurityEventLogReportCfg, IGetSecurityEventLogUsersBackgroundStatus
    {
        /// <summary>
        /// Only accepted value for the trailing version byte; the stream constructor rejects 0 and
        /// anything greater.
        /// </summary>
        private const byte VERSION_1 = 1;

        /// <summary>
        /// Constructor for NewAccountsReportCfg.
        /// </summary>
        /// <param name="reportCfg">Report configuration.</param>
        public NewAccountsReportCfg(ReportCfg reportCfg) : base(reportCfg) { SetDefaultValues(); isNew = true; isDirty = true; }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="reportCfg">Report configuration.</param>
        /// <param name="cfg">Configuration to copy.</param>
        public NewAccountsReportCfg(ReportCfg reportCfg, NewAccountsReportCfg cfg) : base(reportCfg, cfg) { }

        /// <summary>
        /// Constructor for NewAccountsReportCfg.
        /// </summary>
        /// <param name="reportCfg">Report configuration.</param>
        /// <param name="br">Input binary stream to be read from.</param>
        public NewAccountsReportCfg(ReportCfg reportCfg, BinaryReader br) : base(reportCfg, br)
        {
            // The base constructor has already read its part of the stream, so this byte is the
            // one SerializeOut writes after base.SerializeOut; the two orders must stay in step.
            byte version = br.ReadByte();
            // Version 0 and versions above 1, for example a byte of 2, abort loading with an
            // exception.
            if (version > VERSION_1 || version == 0) throw new Exception("NewAccountsReportCfg: Invalid version");
        }

        /// <summary>
        /// Constructor for import from a legacy configuration.
        /// </summary>
        /// <param name="reportCfg">Report configuration.</param>
        /// <param name="cfg">Legacy report configuration.</param>
        /// <param name="hostsDat">Reference to hosts dat.</param>
        /// <param name="hostGroupsDat">Reference to host groups dat.</param>
        /// <param name="hostGroupReportLinksDat">Reference to host group report links dat.</param>
        /// <param name="hostReportLinksDat">Reference to host report links dat.</param>
        /// <param name="dataProviderMappings">Mappings of data provider configurations.</param>
        public NewAccountsReportCfg(
            ReportCfg reportCfg,
            SM.LogManager.Lib.Reports.EventLogs.NewAccountReportCfg cfg,
            HostsDat hostsDat,
            HostGroupsDat hostGroupsDat,
            HostGroupReportLinksDat hostGroupReportLinksDat,
            HostReportLinksDat hostReportLinksDat,
            Dictionary<uint, DataProviderCfg> dataProviderMappings) : base(reportCfg, cfg, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings) { }

        #region Lifecycle

        /// <summary>Type of report.</summary>
        public override ReportTypes Type { get { return ReportTypes.NewAccounts; } }

        /// <summary>Report Definition</summary>
        public override IReportDefinition Definition { get { return new NewAccountsDefinition(); } }

        /// <summary>
        /// Serializes the data object out to a buffer.
        /// </summary>
        /// <param name="bw">Output binary stream to be written to.</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            // Base fields go first, then the version byte, matching the read order of the
            // BinaryReader constructor.
            base.SerializeOut(bw);
            bw.Write(VERSION_1);

            // Clear the flags.
            isNew = false;
            // Once written, the configuration counts as saved, so both flags are cleared; the
            // first constructor sets both to true for a fresh configuration.
            isDirty = false;
        }
        #endregion

        #region Get Users

        /// <summary>Gets a list of users satisfying the configuration.</summary>
        /// <returns>A list of users satisfying the configuration.</returns>
        public override string[] GetUsers()
        {
            // Keys are lower-cased names and values are the first spelling seen, so names that
            // differ only in case are listed once; for example "Admin" followed by "ADMIN" yields
            // only "Admin".
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Recomputes After and Before relative to the current time, so a relative range
            // reflects when the query runs.
            dateCriteriaCfg.UpdateTimes(DateTime.Now);
            Status(Priority.Info, string.Format("Querying available users...  Date Range: {0}", dateCriteriaCfg));

            List<int> eventIds = new List<int>();
            // Both ids are queried together; the switch below gives each one its own parser.
            eventIds.AddRange(new int[] { 624, 4720 });
            foreach (RepositoryEventLogId repLogId in GetRepLogIds())
            {
                // Cancellation is checked before each host, outside the try, so the exception
                // leaves the method instead of being reported as a host error.
                if (signalStop)
                {
                    throw new Exception(CANCELED_MSG);
                }

                // Any failure for one host, whether creating the repository log, querying or
                // parsing, is reported as an error status and the loop moves on, so the result may
                // cover only some hosts.
                try
                {
                    Status(Priority.Info, string.Format("Querying the log repository for account management events...  Computer: {0}", repLogId.Host));
                    IRepositoryEventLog log = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
                    List<ServerManager.Lib.Logs.EventLogs.Entries.CBEventLogEntry> entries = log.GetEntries(eventIds, dateCriteriaCfg.After, dateCriteriaCfg.Before);

                    Status(Priority.Info, string.Format("Query complete.  Parsing messages...  Computer: {0}  Entries: {1}", log.Host, entries.Count));
                    foreach (ServerManager.Lib.Logs.EventLogs.Entries.CBEventLogEntry entry in entries)
                    {
                        string name = null;
                        // Each id reads the account name from a different field; any other id
                        // leaves name null and the entry is ignored.
                        switch (entry.EventId)
                        {
                            case 624: name = new SecurityEntry624(entry).TargetAccountName; break;
                            case 4720: name = new SecurityEntry4720(entry).AccountName; break;
                        }

                        if (name != null)
                        {
                            string nameKey = name.ToLower();
                            if (!dictionary.ContainsKey(nameKey))
                            {
                                dictionary.Add(nameKey, name);
                            }
                        }
                    }
                }
                catch (Exception x)
                {
                    Status(Priority.Error, x.Message);
                }
            }
            // Sorted with the default string ordering of LINQ; the array is empty when no host
            // returned a name.
            return dictionary.Values.OrderBy(i => i).ToArray();
        }

        /// <summary>
        /// Gets a list of users satisfying the configuration.
        /// </summary>
        /// <param name="owner">Window that owns the status form.</param>
        /// <returns>A list of users satisfying the configuration.</returns>
        public override string[] GetUsers(IWin32Window owner)
        {
            // The form drives the background lookup through RunAsync; a cancelled dialog returns
            // null rather than an empty array.
            GetSecurityEventLogUsersBackgroundStatusForm form = new GetSecurityEventLogUsersBackgroundStatusForm(this);
            if (DialogResult.OK != form.ShowDialog(owner)) return null;
            return form.Value;
        }

        /// <summary>Gets the new account entries satisfying the configuration.</summary>
        /// <returns>The new account entries satisfying the configuration.</returns>
        public NewAccountEntry[] GetEntries()
        {
            List<NewAccountEntry> list = new List<NewAccountEntry>();

            // Same time refresh as in GetUsers, so the window ends at the moment of this call.
            dateCriteriaCfg.UpdateTimes(DateTime.Now);
            Status(Priority.Info, string.Format("Starting new accounts report...  Date Range: {0}", dateCriteriaCfg));
            // Shared by all hosts and passed to IncludeUser for every parsed entry.
            Dictionary<string, bool> userDictionary = new Dictionary<string, bool>();

            List<int> eventIds = new List<int>();
            eventIds.AddRange(new int[] { 624, 4720 });
            foreach (RepositoryEventLogId repLogId in GetRepLogIds())
            {
                if (signalStop)
                {
                    throw new Exception(CANCELED_MSG);
                }

                try
                {
                    Status(Priority.Info, string.Format("Querying the log repository for account management events...  Computer: {0}", repLogId.Host));
                    IRepositoryEventLog log = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
                    List<ServerManager.Lib.Logs.EventLogs.Entries.CBEventLogEntry> entries = log.GetEntries(eventIds, dateCriteriaCfg.After, dateCriteriaCfg.Before);
                    Status(Priority.Info, string.Format("Query complete.  Parsing messages...  Computer: {0}  Entries: {1}", repLogId.Host, entries.Count));
                    if (entries.Count > 0)
                    {
                        foreach (ServerManager.Lib.Logs.EventLogs.Entries.CBEventLogEntry entry in entries)
                        {
                            // Entries whose time matches dayTimeXCfg are dropped; only
                            // non-matching ones are parsed.
                            if (!dayTimeXCfg.IsMatch(entry.DateTime))
                            {
                                NewAccountEntry newAccountEntry = null;
                                switch (entry.EventId)
                                {
                                    case 624: newAccountEntry = new NewAccountEntry(new SecurityEntry624(entry)); break;
                                    case 4720: newAccountEntry = new NewAccountEntry(new SecurityEntry4720(entry)); break;
                                }
                                // An entry is kept only when its id was recognised and IncludeUser
                                // accepts its new account name.
                                if ((newAccountEntry != null) && IncludeUser(userDictionary, newAccountEntry.NewAccountName))
                                {
                                    list.Add(newAccountEntry);
                                }

                            }
                        }
                    }
                }
                catch (Exception x)
                {
                    Status(Priority.Error, x.Message);
                }
            }

            // Newest first by TimeGenerated, across all hosts combined.
            return list.OrderByDescending(i => i.Entry.TimeGenerated).ToArray();
        }

        /// <summary>Executes the report.</summary>
        /// <returns>Value indicating success of the method..</returns>
        public override ReportResult Execute()
        {
            // Reset so a stop requested during an earlier run does not cancel this one.
            signalStop = false;
            ReportResult result = new ReportResult();
            try
            {
                NewAccountsReportActionData data = new NewAccountsReportActionData(this);
                data.Entries = GetEntries();

                // With DropEmptyReports set, a run that found no entries ends here with a result
                // carrying no exception, and no action fires.
                if (reportCfg.DropEmptyReports)
                {
                    if ((data.Entries == null) || (data.Entries.Length == 0))
                    {
                        Status(Priority.Notice, ServerManager.Lib.Properties.Resources.STR_DROPPED_EMPTY_REPORT);
                        return result;
                    }
                }
                // Actions run in the order of the configured ids; each receives the same data
                // object, with ActionId updated first.
                foreach (uint actionId in reportCfg.CompleteActionIdsCfg.Ids)
                {
                    if (signalStop)
                    {
                        throw new Exception(CANCELED_MSG);
                    }

                    try
                    {
                        data.ActionId = actionId;
                        Actions.ActionCfg actionCfg = reportCfg.Dats.ActionsDat.GetItem(actionId);
                        // Ids with no matching action are skipped without any status message.
                        if (actionCfg != null)
                        {
                            actionCfg.Execute(data, reportCfg.Dats.CommonHtmlTemplatesDat.NewAccountsReport.FullPath, this);
                        }
                    }
                    catch (Exception x)
                    {
                        // A failing action is reported and the remaining actions still run.
                        Status(Priority.Error, string.Format("Unable to fire action.  {0}", x.Message));
                    }
                }
            }
            catch (Exception x)
            {
                // Cancellation and any other error raised outside the per-action catch is handed
                // back in the result instead of being thrown.
                result.Exception = x;
            }
            return result;
        }

        void IGetSecurityEventLogUsersBackgroundStatus.RunAsync(GetSecurityEventLogUsersBackgroundStatusForm owner, IFunctionObserver observer)
        {
            // Owner and observer travel in one object array; GetUsersThread reads them back by
            // position, so index 0 must stay the form and index 1 the observer.
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetUsersThread), new object[] { owner, observer });
        }

        void GetUsersThread(object userData)
        {
            try
            {
                object[] data = (object[])userData;
                GetSecurityEventLogUsersBackgroundStatusForm owner = (GetSecurityEventLogUsersBackgroundStatusForm)data[0];
                IFunctionObserver observer = (IFunctionObserver)data[1];
                try
                {
                    // The user list comes from the IPC client, not from the local GetUsers; the
                    // result or the error is delivered back to the form.
                    owner.OnComplete(reportCfg.Dats.IpcClient.GetSecurityEventLogUsers(this.reportCfg, observer));
                }
                catch (Exception x)
                {
                    owner.OnError(x);
                }
            }
            catch (Exception x)
            {
                // Catches failures outside the IPC call, such as a bad cast of the state array or
                // an exception thrown by OnError itself; they are only logged, since an unhandled
                // exception on a thread pool thread would end the process.
                Logger.LogUnhandledException(x);
            }
        }
        #endregion
    }
}
