/*
 * Reads syslog backup history by turning each SQL Server row into a SyslogBackupResult. It derives
 * from HistorySqlServer, not the collection base, so table creation and inserts come from that
 * class.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.Syslog.Backup;

namespace ServerManager.Lib.History.SqlServer
{
	public class SyslogBackupHistorySqlServer : HistorySqlServer
	{
        #region Constructors

        public SyslogBackupHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new SyslogBackupResult(dr);
        }

        #endregion
    }
}
