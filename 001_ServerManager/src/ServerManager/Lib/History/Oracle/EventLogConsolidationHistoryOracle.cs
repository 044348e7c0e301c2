/*
 * Writes and reads event log consolidation results in an Oracle history table. Besides the common
 * time, state, message and key columns, each insert records download, duplicate, filter and write
 * counts plus DownloadFromDT. ReadResult turns a fetched row back into an item.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation;

namespace ServerManager.Lib.History.Oracle
{
    public class EventLogConsolidationHistoryOracle : BaseCollectionMonitorHistoryOracle
    {
        public EventLogConsolidationHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_EVENT_LOG_CONSOLIDATION;
        }
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            var item = baseItem as EventLogConsolidationResultItem;
            // Other item types are handed to the base implementation.
            if (item == null) return base.GetInsertStatement(baseItem);
            // The resource template fixes the placeholder order: table, start, end, numeric state,
            // message, key, the four counters, then DownloadFromDT.
            return string.Format(
                OracleResources.INSERT_EVENT_LOG_CONSOLIDATION,
                table,
                OracleBase.FormatDateTime(item.StartTime),
                OracleBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.NumberOfEntriesDownloaded,
                item.NumberOfDuplicateEntriesDownloaded,
                item.NumberOfEntriesFiltered,
                item.NumberOfEntriesWritten,
                OracleBase.FormatDateTime(item.DownloadFromDT));
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            // Decoding of the row is left to the item's constructor.
            return new EventLogConsolidationResultItem(dr);
        }
    }
}
