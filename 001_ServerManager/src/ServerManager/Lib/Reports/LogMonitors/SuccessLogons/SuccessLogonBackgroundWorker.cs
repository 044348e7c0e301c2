/*
 * Fetches a successful-logons report over the IPC client on a background worker. DoWork stores the
 * returned command in the shared cmd field, and Results casts that command back to expose its
 * tables.
 */
using System.Collections.Generic;
using System.Data;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Reports.LogMonitors.SuccessLogons
{
    public class SuccessLogonBackgroundWorker : BaseBackgroundWorker
    {
        public SuccessLogonBackgroundWorker(ReportCfg reportCfg)
            : base(reportCfg)
        {
        }

        public List<DataTable> Results
        {
            get
            {
                return ((GetSuccessLogonsReportCommand)cmd).Results;
            }
        }

        protected override void DoWork()
        {
            cmd = dats.IpcClient.GetSuccessLogonsReport(reportCfg, this);
        }
    }
}
