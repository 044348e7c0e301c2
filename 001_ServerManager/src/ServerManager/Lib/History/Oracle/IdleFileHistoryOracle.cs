/*
 * Stores idle file results in Oracle and restores them from rows, using resource templates for
 * both the table and the insert. Each collection item's insert adds its file name and idle span to
 * the common time, state, message and key columns.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile;

namespace ServerManager.Lib.History.Oracle
{
    public class IdleFileHistoryOracle : BaseCollectionMonitorHistoryOracle
    {
        public IdleFileHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_IDLE_FILE;
        }
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            var item = baseItem as IdleFileResultItem;
            // Falls back to the base statement when the item is of another type.
            if (item == null) return base.GetInsertStatement(baseItem);
            // The idle span is stored as TimeSpan ticks of 100 nanoseconds each, so five minutes
            // becomes 3,000,000,000; anything reading the column must convert back from ticks.
            return string.Format(
                OracleResources.INSERT_IDLE_FILE,
                table,
                OracleBase.FormatDateTime(item.StartTime),
                OracleBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                EscapeString(item.FileName, 260),
                item.IdleTS.Ticks);
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            // Builds one item from the row.
            return new IdleFileResultItem(dr);
        }
    }
}
