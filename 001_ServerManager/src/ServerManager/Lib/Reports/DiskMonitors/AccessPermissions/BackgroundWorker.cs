using System;
using System.Collections.Generic;

namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
    /// <summary>Runs the access permissions scan of the client's report view on a worker thread.</summary>
    public class BackgroundWorker : BaseReportBackgroundWorker
    {
        private readonly AccessPermissionsReportCfg typeCfg;
        public List<AccessPermissionsReportItem> Items;

        public BackgroundWorker(AccessPermissionsReportCfg typeCfg) : base(typeCfg)
        {
            this.typeCfg = typeCfg;
        }

        public override void DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                this.typeCfg.Initialize(this);
                this.Items = this.typeCfg.ExecuteFromUI();
            }
            catch (Exception ex)
            {
                // Reported as progress -1 with the exception, as the other directory scans do.
                t.ReportProgress(-1, ex);
            }
        }
    }
}
