using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Management;
using ServerManager.Lib.Actions;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Reports.AccountLockout
{
    /// <summary>
    /// Account lockout report that asks the directory (locked domain accounts, through the chosen
    /// directory service) and each assigned host (locked local accounts, through WMI). A host or
    /// directory that cannot be asked becomes an error row instead of failing the run.
    /// </summary>
    [Serializable]
    public class AccountLockoutReportCfg : BaseReportCfg
    {
        private const byte VERSION_1 = 1;

        private bool scanHosts;
        private bool scanActiveDirectory;
        private uint directoryServiceId;
        private bool hideErrorItems;

        public AccountLockoutReportCfg(ReportCfg reportCfg)
            : base(reportCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public AccountLockoutReportCfg(ReportCfg reportCfg, AccountLockoutReportCfg cfg)
            : base(reportCfg, cfg)
        {
            this.scanHosts = cfg.scanHosts;
            this.scanActiveDirectory = cfg.scanActiveDirectory;
            this.directoryServiceId = cfg.directoryServiceId;
            this.hideErrorItems = cfg.hideErrorItems;
        }

        public AccountLockoutReportCfg(ReportCfg reportCfg, BinaryReader br)
            : base(reportCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("AccountLockoutReportCfg: Invalid version");
            }
            this.scanHosts = br.ReadBoolean();
            this.scanActiveDirectory = br.ReadBoolean();
            this.directoryServiceId = br.ReadUInt32();
            this.hideErrorItems = br.ReadBoolean();
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.AccountLockout2; }
        }

        public override IReportDefinition Definition
        {
            get { return new AccountLockoutDefinition(); }
        }

        public bool ScanHosts
        {
            get { return this.scanHosts; }
            set { if (this.scanHosts != value) { this.scanHosts = value; isDirty = true; } }
        }

        public bool ScanActiveDirectory
        {
            get { return this.scanActiveDirectory; }
            set { if (this.scanActiveDirectory != value) { this.scanActiveDirectory = value; isDirty = true; } }
        }

        /// <summary>The directory service asked for domain accounts; 0 is none.</summary>
        public uint DirectoryServiceId
        {
            get { return this.directoryServiceId; }
            set { if (this.directoryServiceId != value) { this.directoryServiceId = value; isDirty = true; } }
        }

        /// <summary>Hosts that could not be asked are left out of the shown report.</summary>
        public bool HideErrorItems
        {
            get { return this.hideErrorItems; }
            set { if (this.hideErrorItems != value) { this.hideErrorItems = value; isDirty = true; } }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            bw.Write(this.scanHosts);
            bw.Write(this.scanActiveDirectory);
            bw.Write(this.directoryServiceId);
            bw.Write(this.hideErrorItems);
            isNew = false;
            isDirty = false;
        }

        public override void SetDefaultValues()
        {
            ScanHosts = true;
            ScanActiveDirectory = true;
            DirectoryServiceId = 0;
            HideErrorItems = false;
        }

        public override void ValidateConfiguration()
        {
            if (!this.scanHosts && !this.scanActiveDirectory)
            {
                throw new Exception("Select the domain, the computers or both to scan for locked accounts.");
            }
            if (this.scanActiveDirectory && Dats.DirectoryServicesDat.GetItem(this.directoryServiceId) == null)
            {
                throw new Exception("Select the directory service to scan for locked domain accounts.");
            }
        }

        public override bool References(DirectoryServiceCfg cfg)
        {
            return this.directoryServiceId != 0 && this.directoryServiceId == cfg.Id;
        }

        public override void RemoveReferences(DirectoryServiceCfg cfg)
        {
            if (References(cfg))
            {
                DirectoryServiceId = 0;
            }
        }

        /// <summary>
        /// Scans the directory and the assigned hosts as set and returns the three lists.
        /// </summary>
        public AccountLockoutReportActionData GetActionData()
        {
            AccountLockoutReportActionData data = new AccountLockoutReportActionData(this);
            data.DomainItems = new List<AccountLockoutReportItem>();
            data.LocalItems = new List<AccountLockoutReportItem>();
            data.ErrorItems = new List<AccountLockoutReportItem>();

            if (this.scanActiveDirectory)
            {
                try
                {
                    ScanDirectory(data.DomainItems);
                }
                catch (Exception e)
                {
                    Status(Priority.Error, string.Format("Unable to query the directory.  {0}", e.Message));
                    data.ErrorItems.Add(new AccountLockoutReportItem(null, e));
                }
            }

            if (this.scanHosts)
            {
                foreach (HostCfg hostCfg in reportCfg.GetAssignedHostTree())
                {
                    if (signalStop)
                    {
                        throw new Exception(CANCELED_MSG);
                    }
                    try
                    {
                        ScanHost(hostCfg, data.LocalItems);
                    }
                    catch (Exception e)
                    {
                        Status(Priority.Error, string.Format("Unable to query the local accounts.  Host: {0}  {1}", hostCfg, e.Message));
                        data.ErrorItems.Add(new AccountLockoutReportItem(hostCfg, e));
                    }
                }
            }

            data.ShortMessage = string.Format("Completed at {0}", DateTime.Now.ToString());
            return data;
        }

        public override ReportResult Execute()
        {
            signalStop = false;
            ReportResult result = new ReportResult();

            try
            {
                AccountLockoutReportActionData data = GetActionData();

                if (reportCfg.DropEmptyReports && data.DomainItems.Count == 0 && data.LocalItems.Count == 0 &&
                    (this.hideErrorItems || data.ErrorItems.Count == 0))
                {
                    Status(Priority.Notice, Resources.STR_DROPPED_EMPTY_REPORT);
                    return result;
                }

                if (this.hideErrorItems)
                {
                    data.ErrorItems = null;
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
                            actionCfg.Execute(data, reportCfg.Dats.CommonHtmlTemplatesDat.AccountLockoutAdWmiReport.FullPath, this);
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

        private void ScanDirectory(List<AccountLockoutReportItem> items)
        {
            DirectoryServiceCfg dsCfg = Dats.DirectoryServicesDat.GetItem(this.directoryServiceId);
            if (dsCfg == null)
            {
                throw new Exception("No directory service is selected.");
            }

            using (DirectoryEntry de = dsCfg.GetDirectoryEntry(this))
            {
                TimeSpan lockoutDuration = DirectoryServicesHelper.GetDefaultLockoutDuration(de);
                using (DirectorySearcher searcher = DirectoryServicesHelper.GetUserAccountsWithLockoutHistory(de))
                using (SearchResultCollection users = searcher.FindAll())
                {
                    foreach (SearchResult user in users)
                    {
                        if (signalStop)
                        {
                            throw new Exception(CANCELED_MSG);
                        }
                        DateTime lockoutTime;
                        if (DirectoryServicesHelper.IsAccountLocked(user, lockoutDuration, out lockoutTime))
                        {
                            items.Add(new AccountLockoutReportItem(dsCfg.Domain, DirectoryServicesHelper.GetUserName(user), lockoutTime));
                        }
                    }
                }
            }
        }

        private void ScanHost(HostCfg hostCfg, List<AccountLockoutReportItem> items)
        {
            Status(Priority.Info, string.Format("Querying the local accounts of {0}...", hostCfg));
            ManagementScope scope = WmiHelper.GetManagementScope(hostCfg);
            scope.Connect();
            SelectQuery query = new SelectQuery("Select Name from Win32_UserAccount where LocalAccount=True and Lockout=True");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    items.Add(new AccountLockoutReportItem(hostCfg, (string)mo["Name"]));
                }
            }
        }
    }
}
