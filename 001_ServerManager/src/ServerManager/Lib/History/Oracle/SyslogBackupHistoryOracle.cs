/*
 * Reads syslog backup history from Oracle. Table creation and insertion are inherited from
 * HistoryOracle, which handles each result as a whole.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.Syslog.Backup;

namespace ServerManager.Lib.History.Oracle
{
    public class SyslogBackupHistoryOracle : HistoryOracle, IHistory
    {
        public SyslogBackupHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container,
            IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        /// <summary>
        /// The SyslogBackupResult constructor decodes the row.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
        {
            return new SyslogBackupResult(dr);
        }
    }
}
