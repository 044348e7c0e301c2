using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.LogRepository;

namespace ServerManager.Lib.Views.Syslogs
{
    /// <summary>
    /// Opens the Syslog consolidation views: one log, or the logs the user picks to merge (each
    /// picked log opens in its own view).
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
            foreach (RepositorySyslogId repLog in repLogs)
            {
                Open(dats, repLog, owner);
            }
        }
    }
}
