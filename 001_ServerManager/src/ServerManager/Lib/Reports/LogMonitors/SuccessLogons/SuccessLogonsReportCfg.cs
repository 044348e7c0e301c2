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
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;
using SM.LogManager.Lib.Reports;

namespace ServerManager.Lib.Reports.LogMonitors.SuccessLogons
{
    /// <summary>
    /// Success logons report: one table per chosen SuccessLogonReportTypes flag (named with the
    /// flag's table name), built from the Security logs of the report's computers. The summary
    /// tables always count; the event tables list each event unless ShowCount is set.
    /// </summary>
    [Serializable]
    public class SuccessLogonsReportCfg : BaseSecurityEventLogReportCfg, IGetSecurityEventLogUsersBackgroundStatus
    {
        private const byte VERSION_1 = 1;

        private static readonly int[] EVENT_IDS = { 672, 4768, 528, 538, 540, 551, 4624, 4634, 4647 };

        private uint types;
        private bool showCount;

        public SuccessLogonsReportCfg(ReportCfg reportCfg)
            : base(reportCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public SuccessLogonsReportCfg(ReportCfg reportCfg, SuccessLogonsReportCfg cfg)
            : base(reportCfg, cfg)
        {
            this.types = cfg.types;
            this.showCount = cfg.showCount;
        }

        public SuccessLogonsReportCfg(ReportCfg reportCfg, BinaryReader br)
            : base(reportCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("SuccessLogonsReportCfg: Invalid version");
            }
            this.types = br.ReadUInt32();
            this.showCount = br.ReadBoolean();
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.SuccessLogons; }
        }

        public override IReportDefinition Definition
        {
            get { return new SuccessLogonsDefinition(); }
        }

        /// <summary>The tables to build, SuccessLogonReportTypes flags.</summary>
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
            Types = SuccessLogonReportTypes.ALL;
            ShowCount = false;
        }

        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();
            if ((SuccessLogonReportTypes.ALL & this.types) == 0)
            {
                throw new Exception("Select at least one success logon report.");
            }
        }

        public override string[] GetUsers()
        {
            Dictionary<string, string> users = new Dictionary<string, string>();
            dateCriteriaCfg.UpdateTimes(DateTime.Now);
            Status(Priority.Info, string.Format("Querying available users...  Date Range: {0}", dateCriteriaCfg));
            ForEachSecurityEntry(EVENT_IDS, delegate(CBEventLogEntry entry)
            {
                Logon logon = Read(entry);
                if (logon != null && !string.IsNullOrEmpty(logon.User) && !users.ContainsKey(logon.User.ToLower()))
                {
                    users.Add(logon.User.ToLower(), logon.User);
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

        /// <summary>The chosen tables in flag order; users the user lists leave out are skipped.</summary>
        public List<DataTable> GetDataTables()
        {
            dateCriteriaCfg.UpdateTimes(DateTime.Now);
            Status(Priority.Info, string.Format("Starting success logons report...  Date Range: {0}", dateCriteriaCfg));

            uint[] flags = {
                SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY, SuccessLogonReportTypes.ACCOUNT_LOGON_672, SuccessLogonReportTypes.ACCOUNT_LOGON_4768,
                SuccessLogonReportTypes.LOGON_SUMMARY, SuccessLogonReportTypes.LOGON_528, SuccessLogonReportTypes.LOGON_538,
                SuccessLogonReportTypes.LOGON_540, SuccessLogonReportTypes.LOGON_551, SuccessLogonReportTypes.LOGON_4624,
                SuccessLogonReportTypes.LOGON_4634, SuccessLogonReportTypes.LOGON_4647 };
            Dictionary<uint, DataTable> tables = new Dictionary<uint, DataTable>();
            foreach (uint flag in flags)
            {
                if ((flag & this.types) != 0)
                {
                    tables.Add(flag, CreateLogonTable(TableName(flag), this.showCount || IsSummary(flag)));
                }
            }

            Dictionary<string, bool> includeUser = new Dictionary<string, bool>();
            ForEachSecurityEntry(EVENT_IDS, delegate(CBEventLogEntry entry)
            {
                Logon logon = Read(entry);
                if (logon == null || !IncludeUser(includeUser, logon.User))
                {
                    return;
                }
                foreach (uint flag in new uint[] { logon.Summary, logon.Flag })
                {
                    DataTable table;
                    if (flag != 0 && tables.TryGetValue(flag, out table))
                    {
                        AddLogonRow(table, this.showCount || IsSummary(flag), entry, logon.User, logon.Domain, logon.Workstation, logon.Address, logon.LogonType, null);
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
                SuccessLogonsReportActionData data = new SuccessLogonsReportActionData(this);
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
                            actionCfg.Execute(data, reportCfg.Dats.CommonHtmlTemplatesDat.SuccessLogonsReport.FullPath, this);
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

        private static bool IsSummary(uint flag)
        {
            return flag == SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY || flag == SuccessLogonReportTypes.LOGON_SUMMARY;
        }

        private static string TableName(uint flag)
        {
            switch (flag)
            {
                case SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY: return SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY_TABLE;
                case SuccessLogonReportTypes.ACCOUNT_LOGON_672: return SuccessLogonReportTypes.ACCOUNT_LOGON_672_TABLE;
                case SuccessLogonReportTypes.ACCOUNT_LOGON_4768: return SuccessLogonReportTypes.ACCOUNT_LOGON_4768_TABLE;
                case SuccessLogonReportTypes.LOGON_SUMMARY: return SuccessLogonReportTypes.LOGON_SUMMARY_TABLE;
                case SuccessLogonReportTypes.LOGON_528: return SuccessLogonReportTypes.LOGON_528_TABLE;
                case SuccessLogonReportTypes.LOGON_538: return SuccessLogonReportTypes.LOGON_538_TABLE;
                case SuccessLogonReportTypes.LOGON_540: return SuccessLogonReportTypes.LOGON_540_TABLE;
                case SuccessLogonReportTypes.LOGON_551: return SuccessLogonReportTypes.LOGON_551_TABLE;
                case SuccessLogonReportTypes.LOGON_4624: return SuccessLogonReportTypes.LOGON_4624_TABLE;
                case SuccessLogonReportTypes.LOGON_4634: return SuccessLogonReportTypes.LOGON_4634_TABLE;
                default: return SuccessLogonReportTypes.LOGON_4647_TABLE;
            }
        }

        /// <summary>One read event: its table flag, the summary it counts in (0 for none) and its fields.</summary>
        private class Logon
        {
            public uint Flag;
            public uint Summary;
            public string User;
            public string Domain;
            public string Workstation;
            public string Address;
            public int LogonType;
        }

        /// <summary>
        /// Reads a success event; a Kerberos ticket request that was refused is no success (null).
        /// </summary>
        private static Logon Read(CBEventLogEntry entry)
        {
            switch (entry.EventId)
            {
                case 672:
                    {
                        SecurityEntry672 e = new SecurityEntry672(entry);
                        return e.ResultCode != 0 ? null : new Logon { Flag = SuccessLogonReportTypes.ACCOUNT_LOGON_672, Summary = SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY, User = e.UserName, Address = e.ClientAddress };
                    }
                case 4768:
                    {
                        SecurityEntry4768 e = new SecurityEntry4768(entry);
                        return e.ResultCode != 0 ? null : new Logon { Flag = SuccessLogonReportTypes.ACCOUNT_LOGON_4768, Summary = SuccessLogonReportTypes.ACCOUNT_LOGON_SUMMARY, User = e.AccountName, Address = e.ClientAddress };
                    }
                case 528:
                    {
                        SecurityEntry528 e = new SecurityEntry528(entry);
                        return new Logon { Flag = SuccessLogonReportTypes.LOGON_528, Summary = SuccessLogonReportTypes.LOGON_SUMMARY, User = e.UserName, Domain = e.Domain, Workstation = e.WorkstationName, Address = e.ClientAddress, LogonType = e.LogonType };
                    }
                case 538:
                    {
                        SecurityEntry538 e = new SecurityEntry538(entry);
                        return new Logon { Flag = SuccessLogonReportTypes.LOGON_538, User = e.UserName, Domain = e.Domain, LogonType = e.LogonType };
                    }
                case 540:
                    {
                        SecurityEntry540 e = new SecurityEntry540(entry);
                        return new Logon { Flag = SuccessLogonReportTypes.LOGON_540, Summary = SuccessLogonReportTypes.LOGON_SUMMARY, User = e.UserName, Domain = e.Domain, Workstation = e.WorkstationName, Address = e.ClientAddress, LogonType = e.LogonType };
                    }
                case 551:
                    {
                        SecurityEntry551 e = new SecurityEntry551(entry);
                        return new Logon { Flag = SuccessLogonReportTypes.LOGON_551, User = e.UserName, Domain = e.Domain };
                    }
                case 4624:
                    {
                        SecurityEntry4624 e = new SecurityEntry4624(entry);
                        return new Logon { Flag = SuccessLogonReportTypes.LOGON_4624, Summary = SuccessLogonReportTypes.LOGON_SUMMARY, User = e.AccountName, Domain = e.AccountDomain, Workstation = e.WorkstationName, Address = e.ClientAddress, LogonType = e.LogonType };
                    }
                case 4634:
                    {
                        SecurityEntry4634 e = new SecurityEntry4634(entry);
                        return new Logon { Flag = SuccessLogonReportTypes.LOGON_4634, User = e.AccountName, Domain = e.AccountDomain, LogonType = e.LogonType };
                    }
                case 4647:
                    {
                        SecurityEntry4647 e = new SecurityEntry4647(entry);
                        return new Logon { Flag = SuccessLogonReportTypes.LOGON_4647, User = e.AccountName, Domain = e.AccountDomain };
                    }
            }
            return null;
        }
    }
}
