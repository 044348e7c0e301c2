/*
 * Stores file consolidation history in its own SQL Server table. Each consolidation item adds
 * copied and deleted file counts and sizes, plus a total size. The base class writes a
 * consolidation result's Target before its items and handles missing-table retries. Rows come back
 * as consolidation items.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;

namespace ServerManager.Lib.History.SqlServer
{
	public class FileConsolidationHistorySqlServer : BaseCollectionMonitorHistorySqlServer
	{
        #region Constructors

        public FileConsolidationHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_FILE_CONSOLIDATION;
        }

        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            FileConsolidationResultItem item = baseItem as FileConsolidationResultItem;
            // Items that are not consolidation items, possibly including the Target the base class
            // writes first, use the plain collection insert.
            if (item == null) return base.GetInsertStatement(baseItem);

            // After the base placeholders {0} to {5}, {6} and {7} are files copied and their size,
            // {8} and {9} are files deleted and their size, and {10} is Size.
            return string.Format(SqlServerResources.INSERT_FILE_CONSOLIDATION
                , table
                , FormatDateTime(item.StartTime)
                , FormatDateTime(item.EndTime)
                , (byte)item.MonitorState
                , EscapeString(item.SaveMessage, 1024)
                , EscapeString(item.Key, 260)
                , item.NumberOfFilesCopied
                , item.SizeOfFilesCopied
                , item.NumberOfFilesDeleted
                , item.SizeOfFilesDeleted
                , item.Size
                );
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new FileConsolidationResultItem(dr);
        }

        #endregion
    }
}
