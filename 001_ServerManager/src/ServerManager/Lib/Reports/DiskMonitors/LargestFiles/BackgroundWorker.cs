/*
 * Runs the largest-files report on a background thread. DoWork initializes the configuration with
 * this worker, then stores the configuration's result list in Items for the caller to read once
 * the work ends.
 */
using System;
using System.Collections.Generic;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports.DiskMonitors.LargestFiles {
    public class BackgroundWorker : BaseReportBackgroundWorker {
        private LargestFilesReportCfg typeCfg;
        public List<LargestFilesReportItem> Items;

        public BackgroundWorker(LargestFilesReportCfg typeCfg) : base(typeCfg) {
            this.typeCfg = typeCfg;
        }

        public override void DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
            try {
                typeCfg.Initialize(this);

                Items = typeCfg.ExecuteFromUI();
            } catch (Exception ex) {
                // The exception goes out through t with a progress value of -1 instead of escaping
                // DoWork, and Items is not assigned.
                t.ReportProgress(-1, ex);
            }
        }
    }
}
