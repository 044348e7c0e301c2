/*
 * Fetches an object-access report through the shared IPC client, passing the report settings and
 * this worker, and keeps the returned command so that Entries can expose its result rows once
 * DoWork has run.
 */
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logs.EventLogs.Entries.ObjectAccess;

namespace ServerManager.Lib.Reports.LogMonitors.ObjectAccess
{
    public class ObjectAccessBackgroundWorker : BaseBackgroundWorker
    {
        public ObjectAccessBackgroundWorker(ReportCfg reportCfg)
            : base(reportCfg)
        {
        }

        //
        // ----------------------------------------
        //  Properties
        // ----------------------------------------
        //
        public ObjectAccessEntry[] Entries
        {
            // The cast throws InvalidCastException if cmd holds any other command type.
            get { return ((GetObjectAccessReportCommand)cmd).Entries; }
        }

        //
        // ----------------------------------------
        //  Methods
        // ----------------------------------------
        //
        protected override void DoWork()
        {
            cmd = dats.IpcClient.GetObjectAccessReport(reportCfg, this);
        }
    }
}
