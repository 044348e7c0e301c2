/*
 * DoWork requests a logon sessions report over the IPC client and keeps the returned command in
 * cmd, from which Entries reads the results.
 */
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;

namespace ServerManager.Lib.Reports.LogMonitors.LogonSessions
{
    public class LogonSessionsBackgroundWorker : BaseBackgroundWorker
    {
        public LogonSessionsBackgroundWorker(ReportCfg reportCfg)
            : base(reportCfg)
        {
        }

        /// <summary>
        /// Reading this while cmd is null throws.
        /// </summary>
        public LogonSessionEntry[] Entries
        {
            get
            {
                return ((GetLogonSessionsReportCommand)cmd).Entries;
            }
        }

        protected override void DoWork()
        {
            cmd = dats.IpcClient.GetLogonSessionsReport(reportCfg, this);
        }
    }
}
