using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard;

namespace ServerManager.Lib.Views.Syslogs
{
    /// <summary>
    /// Opens the Syslog consolidation views: one log, or the logs the user picks to merge (each
    /// picked logs open together in one report view).
    /// </summary>
    public static class SyslogConsolidationCtrl
    {
        public static void Open(Dats dats, RepositorySyslogId repLog, IWin32Window owner)
        {
            SyslogConsolidationMaxRowsCtrl.Open(dats, repLog, owner);
        }

        public static void Merge(Dats dats, IWin32Window owner)
        {
            SelectSyslogsForm form = new SelectSyslogsForm(dats, false);
            if (DialogResult.OK == form.ShowDialog(owner))
            {
                Merge(dats, form.Values, owner);
            }
        }

        public static void Merge(Dats dats, DataProviderCfg dpCfg, IWin32Window owner)
        {
            SelectSyslogsForm form = new SelectSyslogsForm(dats, dpCfg, false);
            if (DialogResult.OK == form.ShowDialog(owner))
            {
                Merge(dats, form.Values, owner);
            }
        }

        public static void Merge(Dats dats, List<RepositorySyslogId> repLogs, IWin32Window owner)
        {
            if (repLogs.Count == 1)
            {
                Open(dats, repLogs[0], owner);
                return;
            }
            // Several logs open in one view: an unsaved report over all of them, whose list holds
            // the entries of every log. The same selection brings its view forward again.
            ReportCfg cfg = new ReportCfg(dats) { Name = "Merged Syslogs" };
            cfg.BaseCfg = new SyslogReportCfg(cfg) { RepLogIds = repLogs };
            string key = "Merge:" + string.Join(";", repLogs.Select(i => i.FullName));
            if (MainFormHelper.IMainForm.GetDocumentView(key, true) == null)
            {
                var view = new SyslogReportCtrl();
                MainFormHelper.IMainForm.AddDocumentView(key, cfg.Name, Properties.Resources.report, view, true);
                view.Initialize(dats, cfg);
            }
        }
    }
}
