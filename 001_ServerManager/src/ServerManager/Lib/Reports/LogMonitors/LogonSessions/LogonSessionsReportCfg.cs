/*
 * Holds the settings of a logon sessions report and runs it against security event logs fetched
 * from a log repository. The settings are a latest-only flag plus one include flag per logon type.
 * They round-trip through SerializeOut and the BinaryReader constructor in one fixed field order,
 * and setters mark the configuration dirty. Execute calls GetEntries, which pairs logon events
 * with logoff events by logon id on each host into LogonSessionEntry rows, then passes them to
 * every configured action. GetUsers scans the same events for distinct user names, while the
 * dialog path asks the IPC client on a thread pool thread; signalStop is checked between hosts and
 * actions to cancel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.Logon;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;

namespace ServerManager.Lib.Reports.LogMonitors.LogonSessions {
    [Serializable]
    public class LogonSessionsReportCfg : BaseSecurityEventLogReportCfg, IGetSecurityEventLogUsersBackgroundStatus {
        /// <summary>
        /// When true, GetEntries keeps only the newest session per user and logon type instead of
        /// every session.
        /// </summary>
        bool onlyShowLatest;

        /// <summary>
        /// Logon type filters: IsLogonTypeMatch maps each LogonTypes value to one of these, so a
        /// logon event whose type flag is false never becomes a session.
        /// </summary>
        bool interactive;
        bool network;
        bool batch;
        bool service;
        bool unlock;
        bool networkClearText;
        bool newCredentials;
        bool remoteInteractive;
        bool cachedInteractive;

        /// <summary>
        /// Format version written after the base data; the reading constructor accepts only this
        /// value.
        /// </summary>
        const byte VERSION_1 = 1;

        #region Constructors

        // new report
        public LogonSessionsReportCfg(ReportCfg reportCfg)
            :base(reportCfg) {
            // Defaults are applied through the property setters; isDirty is then forced true
            // anyway so a new report is always treated as unsaved.
            SetDefaultValues();

            isNew = true;
            isDirty = true;
        }

        // copy
        public LogonSessionsReportCfg(ReportCfg reportCfg, LogonSessionsReportCfg cfg)
            :base(reportCfg, cfg) {
            // Fields are assigned directly rather than through the setters, so these copies do not
            // set isDirty themselves.
            onlyShowLatest = cfg.OnlyShowLatest;
            interactive = cfg.Interactive;
            network = cfg.Network;
            batch = cfg.Batch;
            service = cfg.Service;
            unlock = cfg.Unlock;
            networkClearText = cfg.NetworkClearText;
            newCredentials = cfg.NewCredentials;
            remoteInteractive = cfg.RemoteInteractive;
            cachedInteractive = cfg.CachedInteractive;
        }

        // from server
        public LogonSessionsReportCfg(ReportCfg reportCfg, BinaryReader br)
            :base(reportCfg, br) {
            // The base constructor has already consumed its own data, so the next byte is this
            // class's version marker.
            byte version = br.ReadByte();

            // Version 0 and any version above VERSION_1 are rejected, so a stream from a newer
            // format fails instead of being misread.
            if (version > VERSION_1 || version == 0)
                throw new Exception("LogonSessionsReportCfg: Invalid version");

            // The ten booleans must be read in the same order SerializeOut writes them; reordering
            // either side shifts every later flag.
            onlyShowLatest = br.ReadBoolean();
            interactive = br.ReadBoolean();
            network = br.ReadBoolean();
            batch = br.ReadBoolean();
            service = br.ReadBoolean();
            unlock = br.ReadBoolean();
            networkClearText = br.ReadBoolean();
            newCredentials = br.ReadBoolean();
            remoteInteractive = br.ReadBoolean();
            cachedInteractive = br.ReadBoolean();
        }

        // from console argument
        public LogonSessionsReportCfg(ReportCfg reportCfg, SM.LogManager.Lib.Reports.EventLogs.LogonLogoffReportCfg cfg, HostsDat hostsDat, HostGroupsDat hostGroupsDat, HostGroupReportLinksDat hostGroupReportLinksDat, HostReportLinksDat hostReportLinksDat, Dictionary<uint, DataProviderCfg> dataProviderMappings)
            :base(reportCfg, cfg, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings) {
            // Copies the latest-only flag and every logon type flag from the console argument
            // configuration, a type from a different namespace with matching property names.
            onlyShowLatest = cfg.OnlyShowLatest;

            interactive = cfg.Interactive;
            network = cfg.Network;
            batch = cfg.Batch;
            service = cfg.Service;
            unlock = cfg.Unlock;
            networkClearText = cfg.NetworkClearText;
            newCredentials = cfg.NewCredentials;
            remoteInteractive = cfg.RemoteInteractive;
            cachedInteractive = cfg.CachedInteractive;
        }

        #endregion

        #region Public Properties

        public override ReportTypes Type {
            get { return ReportTypes.LogonSessions; }
        }

        public override IReportDefinition Definition {
            // A new definition object is created on every read, so callers should not rely on
            // getting the same instance back.
            get { return new LogonSessionsDefinition(); }
        }

        /// <summary>
        /// Like every flag property below, the setter only marks the configuration dirty when the
        /// value actually changes, so assigning the current value leaves isDirty untouched.
        /// </summary>
        public bool OnlyShowLatest {
            get { return onlyShowLatest; }
            set {
                if (onlyShowLatest != value) {
                    onlyShowLatest = value;
                    isDirty = true;
                }
            }
        }

        public bool Interactive {
            get { return interactive; }
            set {
                if (interactive != value) {
                    interactive = value;
                    isDirty = true;
                }
            }
        }

        public bool Network {
            get { return network; }
            set {
                if (network != value) {
                    network = value;
                    isDirty = true;
                }
            }
        }

        public bool Batch {
            get { return batch; }
            set {
                if (batch != value) {
                    batch = value;
                    isDirty = true;
                }
            }
        }

        public bool Service {
            get { return service; }
            set {
                if (service != value) {
                    service = value;
                    isDirty = true;
                }
            }
        }

        public bool Unlock {
            get { return unlock; }
            set {
                if (unlock != value) {
                    unlock = value;
                    isDirty = true;
                }
            }
        }

        public bool NetworkClearText {
            get { return networkClearText; }
            set {
                if (networkClearText != value) {
                    networkClearText = value;
                    isDirty = true;
                }
            }
        }

        public bool NewCredentials {
            get { return newCredentials; }
            set {
                if (newCredentials != value) {
                    newCredentials = value;
                    isDirty = true;
                }
            }
        }

        public bool RemoteInteractive {
            get { return remoteInteractive; }
            set {
                if (remoteInteractive != value) {
                    remoteInteractive = value;
                    isDirty = true;
                }
            }
        }

        public bool CachedInteractive {
            get { return cachedInteractive; }
            set {
                if (cachedInteractive != value) {
                    cachedInteractive = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        #region Public Methods
        #region IReport Members

        public override void SerializeOut(BinaryWriter bw) {
            // Base data is written first, matching the reading constructor, which calls the base
            // before reading the version byte.
            base.SerializeOut(bw);

            // version 1

            bw.Write(VERSION_1);

            // Written in the exact order the BinaryReader constructor reads them back.
            bw.Write(onlyShowLatest);
            bw.Write(interactive);
            bw.Write(network);
            bw.Write(batch);
            bw.Write(service);
            bw.Write(unlock);
            bw.Write(networkClearText);
            bw.Write(newCredentials);
            bw.Write(remoteInteractive);
            bw.Write(cachedInteractive);

            // After a successful write the configuration counts as saved, so both flags are
            // cleared.
            isNew = false;
            isDirty = false;
        }

        public override void SetDefaultValues() {
            base.SetDefaultValues();
            
            // By default only interactive and remote interactive logons are reported; every other
            // type is off.
            OnlyShowLatest = false;
            Interactive = true;
            Network = false;
            Batch = false;
            Service = false;
            Unlock = false;
            NetworkClearText = false;
            NewCredentials = false;
            RemoteInteractive = true;
            CachedInteractive = false;
        }

        public override string[] GetUsers() {
            // Keyed by the lower-cased name so case variants collapse; the value keeps the
            // spelling seen first, e.g. "Admin" then "ADMIN" yields just "Admin".
            Dictionary<string, string> users = new Dictionary<string, string>();

            // Refreshes the date range relative to the current time before it is used for the
            // query and the status message.
            dateCriteriaCfg.UpdateTimes(DateTime.Now);

            Status(Priority.Info, string.Format("Querying available users...  Date Range: {0}", dateCriteriaCfg));

            List<int> securityIds = new List<int>();
            // The same logon and logoff event ids that GetEntries uses, so the offered names come
            // from the events the report reads.
            securityIds.AddRange(new int[] {528,538,540,551,4624,4634,4647});

            // Cancellation is checked once per host, before its query; the exception thrown here
            // is outside the try, so it leaves the method instead of being reported per host.
            foreach (RepositoryEventLogId repLogId in GetRepLogIds()) {
                if (signalStop)
                    throw new Exception(CANCELED_MSG);

                // A failure on one host is reported as an error status and the loop moves on to
                // the next host.
                try {
                    Status(Priority.Info, string.Format("Querying the log repository for account logon events...  Computer: {0}", repLogId.Host));
                    IRepositoryEventLog repLog = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
                    List<CBEventLogEntry> entries = repLog.GetEntries(securityIds, dateCriteriaCfg.After, dateCriteriaCfg.Before);

                    Status(Priority.Info, string.Format("Query complete.  Parsing messages...  Computer: {0}  Entries: {1}", repLog.Host, entries.Count));

                    foreach (CBEventLogEntry entry in entries) {

                        // Stays null for any event id not handled below, which skips that entry.
                        string user = null;

                        switch (entry.EventId) {
                            case 528:
                                user = new SecurityEntry528(entry).UserName;
                                break;

                            case 540:
                                user = new SecurityEntry540(entry).UserName;
                                break;

                            case 4624:
                                user = new SecurityEntry4624(entry).AccountName;
                                break;

                            case 538:
                                user = new SecurityEntry538(entry).UserName;
                                break;

                            case 551:
                                user = new SecurityEntry551(entry).UserName;
                                break;

                            case 4634:
                                user = new SecurityEntry4634(entry).AccountName;
                                break;

                            case 4647:
                                user = new SecurityEntry4647(entry).AccountName;
                                break;
                        }

                        if (user != null) {
                            string userLower = user.ToLower();

                            if (!users.ContainsKey(userLower))
    	                        users.Add(userLower, user);
                        }
                    }
                }
                catch (Exception ex) {
                    Status(Priority.Error, ex.Message);
                }
            }

            // Returns the kept spellings sorted with the default string comparer; an empty array
            // when nothing was found.
            return users.Values.OrderBy(i => i).ToArray();
        }

        public override string[] GetUsers(IWin32Window owner) {
            // Shows a modal progress form bound to this object; it goes through the RunAsync
            // implementation below rather than calling GetUsers() directly.
            GetSecurityEventLogUsersBackgroundStatusForm f = new GetSecurityEventLogUsersBackgroundStatusForm(this);

            // Cancelling or closing the dialog returns null rather than an empty array.
            if (DialogResult.OK != f.ShowDialog(owner))
                return null;

            return f.Value;
        }

        public LogonSessionEntry[] GetEntries() {
            // The date range is refreshed once here, so every host is queried with the same After
            // and Before values.
            dateCriteriaCfg.UpdateTimes(DateTime.Now);

            Status(Priority.Info, string.Format("Starting logon session report...  Date Range: {0}", dateCriteriaCfg));

            // Starts empty and is passed to IncludeUser for every candidate logon.
            Dictionary<string, bool> users = new Dictionary<string, bool>();

            List<LogonSessionEntry> finalList = new List<LogonSessionEntry>();

            List<int> securityIds = new List<int>();
            securityIds.AddRange(new int[] { 528,538,540,551,4624,4634,4647 });

            foreach (RepositoryEventLogId repLogId in GetRepLogIds()) {
                if (signalStop)
                    throw new Exception(CANCELED_MSG);

                try {
                    Status(Priority.Info, string.Format("Querying the log repository for logon session events...  Computer: {0}", repLogId.Host));
                    IRepositoryEventLog repLog = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
                    List<CBEventLogEntry> entries = repLog.GetEntries(securityIds, dateCriteriaCfg.After, dateCriteriaCfg.Before);

                    Status(Priority.Info, string.Format("Query complete.  Parsing messages...  Computer: {0}  Entries: {1}", repLogId.Host, entries.Count));

                    // Hosts with no events add nothing to finalList.
                    if (entries.Count > 0) {
                        // Open logons keyed by lower-cased logon id; an entry leaves this map once
                        // a logoff is matched to it.
                        Dictionary<string, BaseSecurityEntry> startEntries = new Dictionary<string, BaseSecurityEntry>();
                        List<LogonSessionEntry> logonSessionEntries = new List<LogonSessionEntry>();

                        /*
                        528 "The user successfully logged on to the computer.  http://technet.microsoft.com/en-us/library/cc787567.aspx
                        538 "The logoff process was completed for a user. http://technet.microsoft.com/en-us/library/cc787572.aspx
                        540 "Successful Network Logon.  http://technet.microsoft.com/en-us/library/cc787570.aspx
                        551 "The user initiated logoff.  http://technet.microsoft.com/en-us/library/cc787573.aspx
                        4624 "An account was successfully logged on http://technet.microsoft.com/en-us/library/dd772718.aspx
                        4634 "An account was logged off. http://technet.microsoft.com/en-us/library/dd772725.aspx
                        4647 "User initiated logoff:  http://technet.microsoft.com/en-us/library/dd772648.aspx

                        Account Logon Events: 528,540,4624
                        Logoff Events: 538,551,4634,4647

                        Map logon to session first so we pass over all 'logons' minus matched logoffs

                        // first pass: map 'logons' to 'logoffs'
                            // add start entries (528,540,4624)
                            // make log off matches (538,551,4634,4647)
                        // second pass: create logon session entries
                            // add logon session entries (528,540,4624)
                        */

                        int match;

                        // first pass per host

                        // all logon session events
                        foreach (CBEventLogEntry entry in entries) {
                            // Logons whose time makes dayTimeXCfg.IsMatch true are skipped; the
                            // logoff pass below has no such check, so a filtered logon's logoff
                            // simply finds no key.
                            if (!dayTimeXCfg.IsMatch(entry.DateTime)) {
                                match = entry.EventId;

                                switch (match) {
                                    case 528:
                                        SecurityEntry528 logonEntry1 = new SecurityEntry528(entry);
                                        string secId528 = logonEntry1.LogonId.ToLower();

                                        // If two logons share a logon id, the first one in entry
                                        // order is kept and later ones are ignored.
                                        if (IsLogonTypeMatch(logonEntry1.LogonType) && !startEntries.ContainsKey(secId528) && IncludeUser(users, logonEntry1.UserName))
                                            startEntries.Add(secId528, logonEntry1);
                                        break;

                                    case 540:
                                        SecurityEntry540 logonEntry2 = new SecurityEntry540(entry);
                                        string secId540 = logonEntry2.LogonId.ToLower();

                                        if (IsLogonTypeMatch(logonEntry2.LogonType) && !startEntries.ContainsKey(secId540) && IncludeUser(users, logonEntry2.UserName))
                                            startEntries.Add(secId540, logonEntry2);
                                        break;

                                    case 4624:
                                        SecurityEntry4624 logonEntry3 = new SecurityEntry4624(entry);

                                        // Unlike the 528 and 540 cases, the logon id is read only
                                        // after the type check passes.
                                        if (IsLogonTypeMatch(logonEntry3.LogonType)) {
                                            string secId4624 = logonEntry3.LogonId.ToLower();

                                            if (!startEntries.ContainsKey(secId4624) && IncludeUser(users, logonEntry3.AccountName))
                                                startEntries.Add(secId4624, logonEntry3);
                                        }
                                        break;
                                }
                            }
                        }

                        // logoff matches
                        foreach (CBEventLogEntry entry in entries) {
                            // Every logoff is tried regardless of time filters; only the logon
                            // type and user checks above decide which logons exist to be matched.
                            match = entry.EventId;

                            switch (match) {
                                case 538:
                                    SecurityEntry538 logoffEntry1 = new SecurityEntry538(entry);
                                    string secId538 = logoffEntry1.LogonId.ToLower();

                                    // Logoffs with no open logon under their id are ignored.
                                    if (startEntries.ContainsKey(secId538)) {
                                        // 538 and 551 close only 528 or 540 logons; a 4624 logon
                                        // under the same id stays open for the 4634 and 4647
                                        // cases.
                                        SecurityEntry528 startEntry528 = startEntries[secId538] as SecurityEntry528;

                                        if (startEntry528 != null) {
                                            logonSessionEntries.Add(new LogonSessionEntry(startEntry528, logoffEntry1.Entry));
                                            // Removing the key means each logon is closed by the
                                            // first matching logoff met in entry order, and later
                                            // logoffs with that id find nothing.
                                            startEntries.Remove(secId538);
                                        }
                                        else {
                                            SecurityEntry540 startEntry540 = startEntries[secId538] as SecurityEntry540;

                                            if (startEntry540 != null) {
                                                logonSessionEntries.Add(new LogonSessionEntry(startEntry540, logoffEntry1.Entry));
                                                startEntries.Remove(secId538);
                                            }
                                        }
                                    }
                                    break;

                                case 551:
                                    SecurityEntry551 logoffEntry2 = new SecurityEntry551(entry);
                                    string secId551 = logoffEntry2.LogonId.ToLower();

                                    if (startEntries.ContainsKey(secId551)) {
                                        SecurityEntry528 startEntry528 = startEntries[secId551] as SecurityEntry528; 

                                        if (startEntry528 != null) {
                                            logonSessionEntries.Add(new LogonSessionEntry(startEntry528, logoffEntry2.Entry));
                                            startEntries.Remove(secId551);
                                        }
                                        else {
                                            SecurityEntry540 startEntry540 = startEntries[secId551] as SecurityEntry540;

                                            if (startEntry540 != null) {
                                                logonSessionEntries.Add(new LogonSessionEntry(startEntry540, logoffEntry2.Entry));
                                                startEntries.Remove(secId551);
                                            }
                                        }
                                    }
                                    break;

                                case 4634:
                                    SecurityEntry4634 logoffEntry3 = new SecurityEntry4634(entry);
                                    string secId4634 = logoffEntry3.LogonId.ToLower();

                                    if (startEntries.ContainsKey(secId4634)) {
                                        // 4634 and 4647 close only 4624 logons, so a 528 or 540
                                        // start under the same id is left open.
                                        SecurityEntry4624 startEntry4624 = startEntries[secId4634] as SecurityEntry4624;

                                        if (startEntry4624 != null) {
                                            logonSessionEntries.Add(new LogonSessionEntry(startEntry4624, logoffEntry3.Entry));
                                            startEntries.Remove(secId4634);
                                        }
                                    }
                                    break;

                                case 4647:
                                    SecurityEntry4647 logoffEntry4 = new SecurityEntry4647(entry);
                                    string secId4647 = logoffEntry4.LogonId.ToLower();

                                    if (startEntries.ContainsKey(secId4647)) {
                                        SecurityEntry4624 startEntry4624 = startEntries[secId4647] as SecurityEntry4624;

                                        if (startEntry4624 != null) {
                                            logonSessionEntries.Add(new LogonSessionEntry(startEntry4624, logoffEntry4.Entry));
                                            startEntries.Remove(secId4647);
                                        }
                                    }
                                    break;
                            }
                        }

                        // second pass per host

                        // add logons without logoff match (no end dt)
                        foreach (BaseSecurityEntry baseEntry in startEntries.Values) {
                            // Whatever remains had no matching logoff and becomes a session built
                            // from the logon alone.
                            SecurityEntry528 logonEntry1 = baseEntry as SecurityEntry528;

                            if (logonEntry1 != null) {
                                logonSessionEntries.Add(new LogonSessionEntry(logonEntry1));
                            }
                            else {
                                SecurityEntry540 logonEntry2 = baseEntry as SecurityEntry540;

                                if (logonEntry2 != null)
                                    logonSessionEntries.Add(new LogonSessionEntry(logonEntry2));
                                else {
                                    SecurityEntry4624 logonEntry3 = baseEntry as SecurityEntry4624;

                                    if (logonEntry3 != null)
                                        logonSessionEntries.Add(new LogonSessionEntry(logonEntry3));
                                }
                            }
                        }

                        // only show latest maps the last unique LogonType within the date range
                        if (onlyShowLatest) {
                            // Runs per host: users are grouped case-insensitively, so "Bob" and
                            // "bob" count as one user.
                            foreach (string user in logonSessionEntries.Select(i => i.UserName).Distinct(StringComparer.CurrentCultureIgnoreCase)) {
                                // For each logon type seen for that user, picks one row; e.g.
                                // interactive sessions at 09:00 and 14:00 plus a remote
                                // interactive one at 10:00 give the 14:00 interactive row and the
                                // 10:00 remote interactive row.
                                foreach (int logonType in logonSessionEntries.Where(i => (string.Compare(i.UserName, user, true) == 0)).OrderByDescending(i => i.LogonDT).Select(i => i.LogonType).Distinct()) {
                                    // Takes the session with the latest LogonDT among rows for
                                    // this user and logon type.
                                    LogonSessionEntry e = logonSessionEntries.Where(i => ((string.Compare(i.UserName, user, true) == 0) && (i.LogonType == logonType))).OrderByDescending(i => i.LogonDT).First();
                                    finalList.Add(e);
                                }
                            }
                        }
                        else
                            finalList.AddRange(logonSessionEntries);
                    }
                }
                catch (Exception ex) {
                    Status(Priority.Error, ex.Message);
                }
            }

            // Rows from all hosts are merged and sorted by user name, then newest logon first.
            return finalList.OrderBy(i => i.UserName).ThenByDescending(i => i.LogonDT).ToArray();
        }

        public override ReportResult Execute() {
            // Clears any earlier stop request so a previous cancel does not abort this run.
            signalStop = false;

            ReportResult reportResult = new ReportResult();

            try {
                LogonSessionsReportActionData reportActionData = new LogonSessionsReportActionData(this);

                // Errors inside GetEntries are reported per host, but a cancel or other exception
                // escaping it lands in reportResult.Exception below.
                reportActionData.Entries = GetEntries();

                // drop report
                if (reportCfg.DropEmptyReports && ((reportActionData.Entries == null) || (reportActionData.Entries.Length == 0))) {
                    Status(Priority.Notice, Resources.STR_DROPPED_EMPTY_REPORT);
                    return reportResult;
                }

                // loop over action ids
                foreach (uint id in reportCfg.CompleteActionIdsCfg.Ids) {
                    // Cancellation between actions throws to the outer catch, so the remaining
                    // actions are not run and the result carries the exception.
                    if (signalStop)
                        throw new Exception(CANCELED_MSG);

                    try {
                        reportActionData.ActionId = id;
                        ActionCfg actionCfg = reportCfg.Dats.ActionsDat.GetItem(id);

                        // Action ids with no stored configuration are silently skipped; a failing
                        // action is reported and the loop continues with the next id.
                        if (actionCfg != null)
                            actionCfg.Execute(reportActionData, reportCfg.Dats.CommonHtmlTemplatesDat.LogonSessionsReport.FullPath, this);
                    }
                    catch (Exception ex) {
                        Status(Priority.Error, string.Format("Unable to fire action.  {0}", ex.Message));
                    }
                }
            }
            catch (Exception ex) {
                // The exception is returned in the result instead of being rethrown.
                reportResult.Exception = ex;
            }

            return reportResult;
        }

        #endregion
        #endregion

        #region Private Methods

        private bool IsLogonTypeMatch(int logonType) {
            // The int logon type is converted through byte to LogonTypes, and each enum value is
            // answered by its own include flag.
            switch ((LogonTypes)((byte)logonType)) {
                case LogonTypes.Batch:
                    return batch;
                case LogonTypes.CachedInteractive:
                    return cachedInteractive;
                case LogonTypes.Interactive:
                    return interactive;
                case LogonTypes.Network:
                    return network;
                case LogonTypes.NetworkClearText:
                    return networkClearText;
                case LogonTypes.NewCredentials:
                    return newCredentials;
                case LogonTypes.RemoteInteractive:
                    return remoteInteractive;
                case LogonTypes.Service:
                    return service;
                case LogonTypes.Unlock:
                    return unlock;
            }

            // Logon types not listed above are never included.
            return false;
        }
        #endregion

        #region IGetSecurityEventLogUsersBackgroundStatus Members

        void IGetSecurityEventLogUsersBackgroundStatus.RunAsync(GetSecurityEventLogUsersBackgroundStatusForm owner, IFunctionObserver observer) {
            // Hands the form and the observer to a thread pool thread as one object array, so the
            // dialog stays responsive while users are fetched.
            ThreadPool.QueueUserWorkItem(GetUsersThread, new object[] { owner, observer });
        }

        void GetUsersThread(object userData) {
            try {
                // The array layout must match RunAsync: form first, observer second.
                object[] userDataArray = (object[])userData;

                GetSecurityEventLogUsersBackgroundStatusForm owner = (GetSecurityEventLogUsersBackgroundStatusForm)userDataArray[0];
                IFunctionObserver observer = (IFunctionObserver)userDataArray[1];

                try {
                    // Users come from the IPC client rather than from GetUsers(); the result or
                    // the error is passed back to the form.
                    owner.OnComplete(reportCfg.Dats.IpcClient.GetSecurityEventLogUsers(reportCfg, observer));
                }
                catch (Exception ex) {
                    owner.OnError(ex);
                }
            }
            catch (Exception ex) {
                // Catches failures outside the inner try, such as a bad cast of the argument
                // array, or an exception thrown by OnError itself.
                Logger.LogUnhandledException(ex);
            }
        }
        #endregion
    }
}
