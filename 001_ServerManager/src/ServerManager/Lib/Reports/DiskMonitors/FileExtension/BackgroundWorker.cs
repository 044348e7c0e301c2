/*
 * Runs the file extension scan on a background worker thread. DoWork initializes the config with
 * this worker, stores the scan result in Items, and passes any exception to ReportProgress with
 * the value -1.
 */
using System.Collections.Generic;

namespace ServerManager.Lib.Reports.DiskMonitors.FileExtension
{
  public class BackgroundWorker : BaseReportBackgroundWorker
  {
    FileExtensionReportCfg typeCfg;

    public List<FileExtensionReportItem> Items;

    public BackgroundWorker(FileExtensionReportCfg typeCfg)
      : base(typeCfg)
    {
      this.typeCfg = typeCfg;
    }

    public override void DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      try
      {
        typeCfg.Initialize(this);
        Items = typeCfg.ExecuteFromUI();
      }
      catch (System.Exception ex)
      {
        t.ReportProgress(-1, ex);
      }
    }
  }
}
