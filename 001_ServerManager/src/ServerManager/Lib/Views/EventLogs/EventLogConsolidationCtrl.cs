using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.LogRepository;

namespace ServerManager.Lib.Views.EventLogs
{
    /// <summary>
    /// Opens the EventLog consolidation views: one log, or the logs the user picks to merge (each
    /// picked log opens in its own view).
    /// </summary>
    public static class EventLogConsolidationCtrl
    {
        public static void Open(Dats dats, RepositoryEventLogId repLog, IWin32Window owner)
        {
            EventLogConsolidationMaxRowsCtrl.Open(dats, repLog, owner);
        }

        public static void Merge(Dats dats, IWin32Window owner)
        {
            SelectEventLogsForm form = new SelectEventLogsForm(dats, false);
            if (DialogResult.OK == form.ShowDialog(owner))
            {
                Merge(dats, form.Values, owner);
            }
        }

        public static void Merge(Dats dats, DataProviderCfg dpCfg, IWin32Window owner)
        {
            SelectEventLogsForm form = new SelectEventLogsForm(dats, dpCfg, false);
            if (DialogResult.OK == form.ShowDialog(owner))
            {
                Merge(dats, form.Values, owner);
            }
        }

        public static void Merge(Dats dats, List<RepositoryEventLogId> repLogs, IWin32Window owner)
        {
            foreach (RepositoryEventLogId repLog in repLogs)
            {
                Open(dats, repLog, owner);
            }
        }
    }
}
