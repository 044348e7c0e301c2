/*
 * Stores text log consolidation results in an Oracle table and reads them back. Each collection
 * item's insert carries its file name, its download, filter and write counts, and its From and
 * LastKnownLength values. These follow the shared time, state, message and key columns.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation;

namespace ServerManager.Lib.History.Oracle
{
    public class TextLogConsolidationHistoryOracle : BaseCollectionMonitorHistoryOracle
    {
        public TextLogConsolidationHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_TEXT_LOG_CONSOLIDATION;
        }
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            var item = baseItem as TextLogConsolidationResultItem;
            // Items of another type are passed to the base implementation.
            if (item == null) return base.GetInsertStatement(baseItem);
            // The argument order must track the template's numbered placeholders, so adding a
            // column means changing both together.
            return string.Format(
                OracleResources.INSERT_TEXT_LOG_CONSOLIDATION,
                table,
                OracleBase.FormatDateTime(item.StartTime),
                OracleBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                EscapeString(item.FileName, 260),
                item.NumberOfEntriesDownloaded,
                item.NumberOfEntriesFiltered,
                item.NumberOfEntriesWritten,
                item.From,
                item.LastKnownLength);
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            // The row is handed to the item's constructor.
            return new TextLogConsolidationResultItem(dr);
        }
    }
}
