/*
 * Runs the failed logons report as a background job. DoWork asks the IPC client held by the
 * inherited dats to build the report and keeps the returned command in the inherited cmd field,
 * and Results later reads that command's tables.
 */
using System.Collections.Generic;
using System.Data;

using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Reports.LogMonitors.FailedLogons
{
    /// <summary>
    /// FailedLogonsBackgroundWorker
    /// </summary>
    public class FailedLogonsBackgroundWorker : BaseBackgroundWorker
    {
        public FailedLogonsBackgroundWorker(ReportCfg reportCfg) : base(reportCfg) { }

        public List<System.Data.DataTable> Results { get { return ((GetFailedLogonsReportCommand)cmd).Results; } }

        protected override void DoWork()
        {
            cmd = dats.IpcClient.GetFailedLogonsReport(reportCfg, this);
        }
    }
}
