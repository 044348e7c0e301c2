/*
 * DoWork requests an account lockout report over the IPC client and keeps the returned command in
 * cmd, from which Entries reads the results.
 */
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;

namespace ServerManager.Lib.Reports.LogMonitors.AccountLockout
{
    public class AccountLockoutBackgroundWorker : BaseBackgroundWorker
    {
        public AccountLockoutBackgroundWorker(ReportCfg reportCfg)
            : base(reportCfg)
        {
        }

        /// <summary>
        /// Reading this while cmd is null throws.
        /// </summary>
        public AccountLockoutEntry[] Entries
        {
            get
            {
                return ((GetAccountLockoutReportCommand)cmd).Entries;
            }
        }

        protected override void DoWork()
        {
            cmd = dats.IpcClient.GetAccountLockoutReport(reportCfg, this);
        }
    }
}
