/*
 * Three collection histories for event log results: monitor, backup and consolidation. All three
 * write and query through BaseCollectionMonitorHistoryMySql. The monitor and backup classes only
 * choose the item type that rows are read back as. The consolidation class also defines its own
 * table and an insert with download counters and a timestamp.
 */
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
	/// <summary>
	/// Keeps the collection table and insert, and reads rows as EventLogMonitorResultItem.
	/// </summary>
	public class EventLogMonitorHistoryMySql : BaseCollectionMonitorHistoryMySql
	{
		#region Constructors

		public EventLogMonitorHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new EventLogMonitorResultItem(dr);
        }
    }

	/// <summary>
	/// Keeps the collection table and insert, and reads rows as EventLogBackupResultItem.
	/// </summary>
	public class EventLogBackupHistoryMySql : BaseCollectionMonitorHistoryMySql
	{
		#region Constructors

        public EventLogBackupHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override BaseResult ReadResult(DataRow dr)
		{
            return new EventLogBackupResultItem(dr);
		}
	}

	/// <summary>
	/// Uses its own table, so its GetCreateStatement and GetInsertStatement must describe the same
	/// columns.
	/// </summary>
	public class EventLogConsolidationHistoryMySql : BaseCollectionMonitorHistoryMySql
	{
		#region Constructors

        public EventLogConsolidationHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_EVENT_LOG_CONSOLIDATION;
        }

        /// <summary>
        /// Format arguments {6} to {9} hold the downloaded, duplicate, filtered and written entry
        /// counts. {10} holds DownloadFromDT, formatted by FormatDateTime like the start and end
        /// times. Items of any other type fall back to the plain collection insert.
        /// </summary>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            EventLogConsolidationResultItem item = baseItem as EventLogConsolidationResultItem;
            if (item == null)
                return base.GetInsertStatement(baseItem);

            return string.Format(
                MySqlResources.INSERT_EVENT_LOG_CONSOLIDATION,
                table,
                MySQLBase.FormatDateTime(item.StartTime),
                MySQLBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.NumberOfEntriesDownloaded,
                item.NumberOfDuplicateEntriesDownloaded,
                item.NumberOfEntriesFiltered,
                item.NumberOfEntriesWritten,
                MySQLBase.FormatDateTime(item.DownloadFromDT));
        }

        /// <summary>
        /// The inherited queries call this for each row, so every row is read as a consolidation
        /// item.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
		{
            return new EventLogConsolidationResultItem(dr);
		}
	}
}
