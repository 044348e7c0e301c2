/*
 * Two histories, for syslog consolidation and syslog backup results. Both use the table and insert
 * statements of HistoryMySql without change, and each only chooses the result type that stored
 * rows are read back as.
 */
using System.Data;

using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.Syslog.Backup;
using ServerManager.Lib.Monitors.LogMonitors.Syslog.Consolidation;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.History.MySql
{
	public class SyslogConsolidationHistoryMySql : HistoryMySql, IHistory
	{
		#region Constructors

		public SyslogConsolidationHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

		/// <summary>
		/// Rows are read as SyslogConsolidationResult.
		/// </summary>
		protected override BaseResult ReadResult(DataRow dr)
		{
			return new SyslogConsolidationResult(dr);
		}
	}

	public class SyslogBackupHistoryMySql : HistoryMySql, IHistory
	{
		#region Constructors

		public SyslogBackupHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

		/// <summary>
		/// Rows are read as SyslogBackupResult.
		/// </summary>
		protected override BaseResult ReadResult(DataRow dr)
		{
			return new SyslogBackupResult(dr);
		}
	}
}
