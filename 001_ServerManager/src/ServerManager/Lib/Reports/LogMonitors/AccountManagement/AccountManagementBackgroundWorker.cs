/*
 * Fetches account management report entries in the background: DoWork stores the command returned
 * by the IPC client's GetAccountManagementReport call, and Entries reads the entries back from
 * that stored command.
 */
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Reports.LogMonitors.AccountManagement
{
    public class AccountManagementBackgroundWorker : BaseBackgroundWorker
    {
        public AccountManagementBackgroundWorker(ReportCfg reportCfg)
            : base(reportCfg)
        {
        }

        public AccountManagementEntry[] Entries
        {
            // Casting cmd throws InvalidCastException if it holds any command type other than
            // GetAccountManagementReportCommand.
            get { return ((GetAccountManagementReportCommand)cmd).Entries; }
        }

        protected override void DoWork()
        {
            cmd = dats.IpcClient.GetAccountManagementReport(reportCfg, this);
        }
    }
}
