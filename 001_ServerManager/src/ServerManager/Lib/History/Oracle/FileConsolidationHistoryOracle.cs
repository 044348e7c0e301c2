/*
 * Keeps file consolidation results in an Oracle table and loads them again. For each collection
 * item, the insert records the number and total size of files copied and of files deleted, plus an
 * overall Size. These follow the shared time, state, message and key columns.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;

namespace ServerManager.Lib.History.Oracle
{
    public class FileConsolidationHistoryOracle : BaseCollectionMonitorHistoryOracle, IHistory
    {
        public FileConsolidationHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_FILE_CONSOLIDATION;
        }
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            var item = baseItem as FileConsolidationResultItem;
            // An item of a non-matching type falls back to the base class's statement.
            if (item == null) return base.GetInsertStatement(baseItem);
            // The five numeric fields go in after the escaped key, in the order the template's
            // placeholders expect; reordering them shifts values into the wrong columns.
            return string.Format(
                OracleResources.INSERT_FILE_CONSOLIDATION,
                table,
                OracleBase.FormatDateTime(item.StartTime),
                OracleBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.NumberOfFilesCopied,
                item.SizeOfFilesCopied,
                item.NumberOfFilesDeleted,
                item.SizeOfFilesDeleted,
                item.Size);
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new FileConsolidationResultItem(dr);
        }
    }
}
