/*
 * Runs the account lockout report as a background job. DoWork asks the IPC client for the report
 * and keeps the returned command in cmd. The three list properties read the domain, local and
 * error results from that command. Because each property casts cmd, read them only after DoWork
 * has stored a GetAccountLockout_AD_WMI_ReportCommand.
 */
using System.Collections.Generic;
using Renci.SshNet;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Reports.AccountLockout
{
    public class BackgroundWorker : BaseBackgroundWorker
    {
        public BackgroundWorker(ReportCfg reportCfg) : base(reportCfg)
        {
        }

        public List<AccountLockoutReportItem> DomainItems
        {
            get { return ((GetAccountLockout_AD_WMI_ReportCommand)cmd).DomainItems; }
        }

        public List<AccountLockoutReportItem> LocalItems
        {
            get { return ((GetAccountLockout_AD_WMI_ReportCommand)cmd).LocalItems; }
        }

        public List<AccountLockoutReportItem> ErrorItems
        {
            get { return ((GetAccountLockout_AD_WMI_ReportCommand)cmd).ErrorItems; }
        }

        protected override void DoWork()
        {
            cmd = dats.IpcClient.GetAccountLockout_AD_WMI_Report(reportCfg, this);
        }

        /// <summary>
        /// True only when each of the three lists is null or has no items.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (DomainItems != null && DomainItems.Count > 0)
                {
                    return false;
                }

                if (LocalItems != null && LocalItems.Count > 0)
                {
                    return false;
                }

                if (ErrorItems != null && ErrorItems.Count > 0)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
