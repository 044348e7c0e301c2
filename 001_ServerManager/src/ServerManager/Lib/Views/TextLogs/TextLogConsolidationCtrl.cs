using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard;

namespace ServerManager.Lib.Views.TextLogs
{
    /// <summary>
    /// Opens the TextLog consolidation views: one log, or the logs the user picks to merge (each
    /// picked logs open together in one report view).
    /// </summary>
    public static class TextLogConsolidationCtrl
    {
        public static void Open(Dats dats, RepositoryTextLogId repLog, IWin32Window owner)
        {
            TextLogConsolidationMaxRowsCtrl.Open(dats, repLog, owner);
        }

        public static void Merge(Dats dats, IWin32Window owner)
        {
            SelectTextLogsForm form = new SelectTextLogsForm(dats);
            if (DialogResult.OK == form.ShowDialog(owner))
            {
                Merge(dats, form.Values, owner);
            }
        }

        public static void Merge(Dats dats, DataProviderCfg dpCfg, IWin32Window owner)
        {
            SelectTextLogsForm form = new SelectTextLogsForm(dats, dpCfg);
            if (DialogResult.OK == form.ShowDialog(owner))
            {
                Merge(dats, form.Values, owner);
            }
        }

        public static void Merge(Dats dats, List<RepositoryTextLogId> repLogs, IWin32Window owner)
        {
            if (repLogs.Count == 1)
            {
                Open(dats, repLogs[0], owner);
                return;
            }
            // Several logs open in one view: an unsaved report over all of them, whose list holds
            // the entries of every log. The same selection brings its view forward again.
            ReportCfg cfg = new ReportCfg(dats) { Name = "Merged Text Logs" };
            cfg.BaseCfg = new TextLogReportCfg(cfg) { RepLogIds = repLogs };
            string key = "Merge:" + string.Join(";", repLogs.Select(i => i.FullName));
            if (MainFormHelper.IMainForm.GetDocumentView(key, true) == null)
            {
                var view = new TextLogReportCtrl();
                MainFormHelper.IMainForm.AddDocumentView(key, cfg.Name, Properties.Resources.report, view, true);
                view.Initialize(dats, cfg);
            }
        }
    }
}
