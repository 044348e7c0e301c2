/*
 * Runs the new accounts report in the background. DoWork sends the report configuration through
 * the IPC client and stores the returned command in the inherited cmd field, and Entries reads the
 * new account entries from that command once the work is done.
 */
using System.Windows.Forms;

using ServerManager.Lib.Data;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries.NewAccount;
using ServerManager.Lib.LogRepository;

namespace ServerManager.Lib.Reports.LogMonitors.NewAccounts
{
    public class NewAccountsBackgroundWorker : BaseBackgroundWorker
    {
        public NewAccountsBackgroundWorker(ReportCfg reportCfg) : base(reportCfg) { }

        public NewAccountEntry[] Entries { get { return ((GetNewAccountsReportCommand)cmd).Entries; } }

        protected override void DoWork()
        {
            cmd = dats.IpcClient.GetNewAccountsReport(reportCfg, this);
        }
    }
}
