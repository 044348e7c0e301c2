/*
 * Persists text log monitor results to Oracle and rebuilds them from rows. Its insert mirrors the
 * text log consolidation one but has no written-entries count. File name, downloaded and filtered
 * counts, From and LastKnownLength follow the common columns.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor;

namespace ServerManager.Lib.History.Oracle
{
    public class TextLogMonitorHistoryOracle : BaseCollectionMonitorHistoryOracle
    {
        public TextLogMonitorHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_TEXT_LOG_MONITOR;
        }
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            var item = baseItem as TextLogMonitorResultItem;
            // Other item types fall back to the base class's statement.
            if (item == null) return base.GetInsertStatement(baseItem);
            // File name and key are escaped with a 260 bound and the save message with 1024. The
            // remaining values must stay in template placeholder order.
            return string.Format(
                OracleResources.INSERT_TEXT_LOG_MONITOR,
                table,
                OracleBase.FormatDateTime(item.StartTime),
                OracleBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                EscapeString(item.FileName, 260),
                item.NumberOfEntriesDownloaded,
                item.NumberOfEntriesFiltered,
                item.From,
                item.LastKnownLength);
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new TextLogMonitorResultItem(dr);
        }
    }
}
