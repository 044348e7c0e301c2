using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.Logon;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;

namespace ServerManager.Lib.Reports.LogMonitors.FailedLogons
{
    /// <summary>
    /// Failed logons report: one table per chosen FailedLogonReportTypes flag, built from the
    /// Security logs of the report's computers, either one row per event or counted (ShowCount).
    /// </summary>
    [Serializable]
    public class FailedLogonsReportCfg : BaseSecurityEventLogReportCfg, IGetSecurityEventLogUsersBackgroundStatus
    {
        private const byte VERSION_1 = 1;

        // Kerberos result codes and NTLM status codes of refused authentications.
        private const uint KERBEROS_PRINCIPAL_UNKNOWN = 0x6;
        private const uint KERBEROS_CLIENT_REVOKED = 0x12;
        private const uint KERBEROS_PREAUTH_FAILED = 0x18;
        private const uint NTLM_NO_SUCH_USER = 0xC0000064;
        private const uint NTLM_WRONG_PASSWORD = 0xC000006A;
        private const uint NTLM_ACCOUNT_EXPIRED = 0xC0000193;

        private static readonly int[] EVENT_IDS = { 529, 530, 531, 532, 533, 534, 535, 536, 537, 539, 4625,
            672, 675, 680, 4768, 4771, 4776, 528, 540, 4624 };

        private uint types;
        private bool showCount;

        public FailedLogonsReportCfg(ReportCfg reportCfg)
            : base(reportCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public FailedLogonsReportCfg(ReportCfg reportCfg, FailedLogonsReportCfg cfg)
            : base(reportCfg, cfg)
        {
            this.types = cfg.types;
            this.showCount = cfg.showCount;
        }

        public FailedLogonsReportCfg(ReportCfg reportCfg, BinaryReader br)
            : base(reportCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("FailedLogonsReportCfg: Invalid version");
            }
            this.types = br.ReadUInt32();
            this.showCount = br.ReadBoolean();
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.FailedLogons; }
        }

        public override IReportDefinition Definition
        {
            get { return new FailedLogonsDefinition(); }
        }

        /// <summary>The tables to build, FailedLogonReportTypes flags.</summary>
        public uint Types
        {
            get { return this.types; }
            set { if (this.types != value) { this.types = value; isDirty = true; } }
        }

        /// <summary>Count equal events instead of listing each one.</summary>
        public bool ShowCount
        {
            get { return this.showCount; }
            set { if (this.showCount != value) { this.showCount = value; isDirty = true; } }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            bw.Write(this.types);
            bw.Write(this.showCount);
            isNew = false;
            isDirty = false;
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            Types = (uint)FailedLogonReportTypes.All;
            ShowCount = true;
        }

        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();
            if (((uint)FailedLogonReportTypes.All & this.types) == 0)
            {
                throw new Exception("Select at least one failed logon report.");
            }
        }

        public override string[] GetUsers()
        {
            Dictionary<string, string> users = new Dictionary<string, string>();
            dateCriteriaCfg.UpdateTimes(DateTime.Now);
            Status(Priority.Info, string.Format("Querying available users...  Date Range: {0}", dateCriteriaCfg));
            ForEachSecurityEntry(EVENT_IDS, delegate(CBEventLogEntry entry)
            {
                string user = Classify(entry, null);
                if (!string.IsNullOrEmpty(user) && !users.ContainsKey(user.ToLower()))
                {
                    users.Add(user.ToLower(), user);
                }
            });
            return users.Values.OrderBy(i => i).ToArray();
        }

        public override string[] GetUsers(IWin32Window owner)
        {
            GetSecurityEventLogUsersBackgroundStatusForm form = new GetSecurityEventLogUsersBackgroundStatusForm(this);
            if (DialogResult.OK != form.ShowDialog(owner))
            {
                return null;
            }
            return form.Value;
        }

        /// <summary>
        /// The chosen tables in FailedLogonReportTypes order, each named after its flag. Users the
        /// include and exclude lists leave out are skipped.
        /// </summary>
        public List<DataTable> GetDataTables()
        {
            dateCriteriaCfg.UpdateTimes(DateTime.Now);
            Status(Priority.Info, string.Format("Starting failed logons report...  Date Range: {0}", dateCriteriaCfg));

            Dictionary<FailedLogonReportTypes, DataTable> tables = new Dictionary<FailedLogonReportTypes, DataTable>();
            foreach (FailedLogonReportTypes type in Enum.GetValues(typeof(FailedLogonReportTypes)))
            {
                if (type != FailedLogonReportTypes.All && ((uint)type & this.types) != 0)
                {
                    tables.Add(type, CreateLogonTable(type.ToString(), this.showCount));
                }
            }

            Dictionary<string, bool> includeUser = new Dictionary<string, bool>();
            ForEachSecurityEntry(EVENT_IDS, delegate(CBEventLogEntry entry)
            {
                List<Row> rows = new List<Row>();
                string user = Classify(entry, rows);
                if (user == null || !IncludeUser(includeUser, user))
                {
                    return;
                }
                foreach (Row row in rows)
                {
                    DataTable table;
                    if (tables.TryGetValue(row.Type, out table))
                    {
                        AddLogonRow(table, this.showCount, entry, user, row.Domain, row.Workstation, row.Address, row.LogonType, row.Detail);
                    }
                }
            });
            return tables.Values.ToList();
        }

        public override ReportResult Execute()
        {
            signalStop = false;
            ReportResult result = new ReportResult();
            try
            {
                FailedLogonsReportActionData data = new FailedLogonsReportActionData(this);
                data.Items = GetDataTables();

                if (reportCfg.DropEmptyReports && data.Items.All(i => i.Rows.Count == 0))
                {
                    Status(Priority.Notice, Resources.STR_DROPPED_EMPTY_REPORT);
                    return result;
                }

                foreach (uint actionId in reportCfg.CompleteActionIdsCfg.Ids)
                {
                    if (signalStop)
                    {
                        throw new Exception(CANCELED_MSG);
                    }
                    try
                    {
                        data.ActionId = actionId;
                        ActionCfg actionCfg = reportCfg.Dats.ActionsDat.GetItem(actionId);
                        if (actionCfg != null)
                        {
                            actionCfg.Execute(data, reportCfg.Dats.CommonHtmlTemplatesDat.FailedLogonsReport.FullPath, this);
                        }
                    }
                    catch (Exception e)
                    {
                        Status(Priority.Error, string.Format("Unable to fire action.  {0}", e.Message));
                    }
                }
            }
            catch (Exception e)
            {
                result.Exception = e;
            }
            return result;
        }

        void IGetSecurityEventLogUsersBackgroundStatus.RunAsync(GetSecurityEventLogUsersBackgroundStatusForm owner, IFunctionObserver observer)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetUsersThread), new object[] { owner, observer });
        }

        private void GetUsersThread(object userData)
        {
            try
            {
                object[] data = (object[])userData;
                GetSecurityEventLogUsersBackgroundStatusForm owner = (GetSecurityEventLogUsersBackgroundStatusForm)data[0];
                IFunctionObserver observer = (IFunctionObserver)data[1];
                try
                {
                    owner.OnComplete(reportCfg.Dats.IpcClient.GetSecurityEventLogUsers(this.reportCfg, observer));
                }
                catch (Exception e)
                {
                    owner.OnError(e);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        private class Row
        {
            public FailedLogonReportTypes Type;
            public string Domain;
            public string Workstation;
            public string Address;
            public int LogonType;
            public string Detail;
        }

        /// <summary>
        /// Reads one event: returns its user (null when the event is no failed logon of interest)
        /// and, when rows is given, adds a row for each table the event belongs in.
        /// </summary>
        private static string Classify(CBEventLogEntry entry, List<Row> rows)
        {
            switch (entry.EventId)
            {
                case 529: case 530: case 531: case 532: case 533: case 534: case 535: case 536: case 537: case 539:
                    {
                        SecurityEntryXPLogonFailure e = new SecurityEntryXPLogonFailure(entry);
                        AddLogonFailure(rows, e.Domain, e.WorkstationName, e.SourceNetworkAddress, e.LogonType, e.Reason);
                        return e.UserName;
                    }
                case 4625:
                    {
                        SecurityEntry4625 e = new SecurityEntry4625(entry);
                        AddLogonFailure(rows, e.AccountDomain, e.WorkstationName, e.SourceNetworkAddress, e.LogonType, e.FailureReason);
                        return e.AccountName;
                    }
                case 672:
                    {
                        SecurityEntry672 e = new SecurityEntry672(entry);
                        return AddAuthenticationFailure(rows, e.UserName, e.ClientAddress, e.ResultCode, false);
                    }
                case 4768:
                    {
                        SecurityEntry4768 e = new SecurityEntry4768(entry);
                        return AddAuthenticationFailure(rows, e.AccountName, e.ClientAddress, e.ResultCode, false);
                    }
                case 675:
                    {
                        SecurityEntry675 e = new SecurityEntry675(entry);
                        return AddAuthenticationFailure(rows, e.UserName, e.ClientAddress, e.FailureCode, false);
                    }
                case 4771:
                    {
                        SecurityEntry4771 e = new SecurityEntry4771(entry);
                        return AddAuthenticationFailure(rows, e.AccountName, e.ClientAddress, e.FailureCode, false);
                    }
                case 680:
                    {
                        SecurityEntry680 e = new SecurityEntry680(entry);
                        return AddAuthenticationFailure(rows, e.LogonAccount, e.SourceWorkstation, e.ErrorCode, true);
                    }
                case 4776:
                    {
                        SecurityEntry4776 e = new SecurityEntry4776(entry);
                        return AddAuthenticationFailure(rows, e.LogonAccount, e.SourceWorkstation, e.ErrorCode, true);
                    }
                case 528:
                    {
                        SecurityEntry528 e = new SecurityEntry528(entry);
                        return AddTerminalLogon(rows, e.UserName, e.Domain, e.WorkstationName, e.ClientAddress, e.LogonType);
                    }
                case 540:
                    {
                        SecurityEntry540 e = new SecurityEntry540(entry);
                        return AddTerminalLogon(rows, e.UserName, e.Domain, e.WorkstationName, e.ClientAddress, e.LogonType);
                    }
                case 4624:
                    {
                        SecurityEntry4624 e = new SecurityEntry4624(entry);
                        return AddTerminalLogon(rows, e.AccountName, e.AccountDomain, e.WorkstationName, e.ClientAddress, e.LogonType);
                    }
            }
            return null;
        }

        private static void AddLogonFailure(List<Row> rows, string domain, string workstation, string address, int logonType, string reason)
        {
            if (rows == null)
            {
                return;
            }
            rows.Add(new Row { Type = FailedLogonReportTypes.Security, Domain = domain, Workstation = workstation, Address = address, LogonType = logonType, Detail = reason });
            if (logonType != (int)LogonTypes.RemoteInteractive)
            {
                return;
            }
            // The logon failure events give one reason for an unknown user or a bad password,
            // so such a failure is listed under each Terminal Services type its reason names.
            string text = (reason ?? string.Empty).ToLowerInvariant();
            if (text.Contains("unknown user"))
            {
                rows.Add(new Row { Type = FailedLogonReportTypes.Terminal_NonExistentAccount, Domain = domain, Workstation = workstation, Address = address, LogonType = logonType, Detail = reason });
            }
            if (text.Contains("password"))
            {
                rows.Add(new Row { Type = FailedLogonReportTypes.Terminal_WrongPassword, Domain = domain, Workstation = workstation, Address = address, LogonType = logonType, Detail = reason });
            }
        }

        /// <summary>
        /// A domain controller's Kerberos or NTLM answer; code 0 is a granted authentication and
        /// no failure (null).
        /// </summary>
        private static string AddAuthenticationFailure(List<Row> rows, string user, string client, uint code, bool ntlm)
        {
            if (code == 0)
            {
                return null;
            }
            if (rows != null)
            {
                string detail = string.Format("0x{0:X}", code);
                rows.Add(new Row { Type = FailedLogonReportTypes.Security, Workstation = client, Detail = detail });
                FailedLogonReportTypes? type = null;
                if (ntlm ? code == NTLM_NO_SUCH_USER : code == KERBEROS_PRINCIPAL_UNKNOWN)
                {
                    type = FailedLogonReportTypes.Attempt_NonExistentAccount;
                }
                else if (ntlm ? code == NTLM_WRONG_PASSWORD : code == KERBEROS_PREAUTH_FAILED)
                {
                    type = FailedLogonReportTypes.Attempt_WrongPassword;
                }
                else if (ntlm ? code == NTLM_ACCOUNT_EXPIRED : code == KERBEROS_CLIENT_REVOKED)
                {
                    type = FailedLogonReportTypes.Attempt_AccountExpired;
                }
                if (type.HasValue)
                {
                    rows.Add(new Row { Type = type.Value, Workstation = client, Detail = detail });
                }
            }
            return user;
        }

        /// <summary>Successful logons count only when they are Terminal Services logons.</summary>
        private static string AddTerminalLogon(List<Row> rows, string user, string domain, string workstation, string address, int logonType)
        {
            if (logonType != (int)LogonTypes.RemoteInteractive)
            {
                return null;
            }
            if (rows != null)
            {
                rows.Add(new Row { Type = FailedLogonReportTypes.Terminal_CorrectLogon, Domain = domain, Workstation = workstation, Address = address, LogonType = logonType });
            }
            return user;
        }
    }
}
