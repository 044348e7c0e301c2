using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.LogRepository;

namespace ServerManager.Lib.Views.TextLogs
{
    /// <summary>
    /// Opens the TextLog consolidation views: one log, or the logs the user picks to merge (each
    /// picked log opens in its own view).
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
            foreach (RepositoryTextLogId repLog in repLogs)
            {
                Open(dats, repLog, owner);
            }
        }
    }
}
