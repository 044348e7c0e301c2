/*
 * Records event log consolidation runs in SQL Server. Consolidation items add download, duplicate,
 * filter and write counts plus the download start time to the base columns, in their own table.
 * Rows are read back as consolidation items, and the base class handles writes, retries and
 * queries.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation;

namespace ServerManager.Lib.History.SqlServer
{
	public class EventLogConsolidationHistorySqlServer : BaseCollectionMonitorHistorySqlServer
	{
        #region Constructors

        public EventLogConsolidationHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_EVENT_LOG_CONSOLIDATION;
        }

        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            EventLogConsolidationResultItem item = baseItem as EventLogConsolidationResultItem;
            // Non-consolidation items fall back to the plain collection insert and lose the count
            // columns.
            if (item == null) return base.GetInsertStatement(baseItem);

            // Placeholders {6} to {9} are the downloaded, duplicate, filtered and written counts
            // in that order, and {10} is DownloadFromDT. The template must match this order.
            return string.Format(SqlServerResources.INSERT_EVENT_LOG_CONSOLIDATION
                , table
                , FormatDateTime(item.StartTime)
                , FormatDateTime(item.EndTime)
                , (byte)item.MonitorState
                , EscapeString(item.SaveMessage, 1024)
                , EscapeString(item.Key, 260)
                , item.NumberOfEntriesDownloaded
                , item.NumberOfDuplicateEntriesDownloaded
                , item.NumberOfEntriesFiltered
                , item.NumberOfEntriesWritten
                , FormatDateTime(item.DownloadFromDT)
            );
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new EventLogConsolidationResultItem(dr);
        }

        #endregion
    }
}
