/*
 * Stores file consolidation items in their own table, with copy, delete and size figures after the
 * common keyed fields, and rebuilds FileConsolidationResultItem objects from rows. When a
 * FileConsolidationResult collection is appended, the base class writes its Target before the
 * items.
 */
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
	public class FileConsolidationHistoryMySql : BaseCollectionMonitorHistoryMySql
	{
		#region Constructors

        public FileConsolidationHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_FILE_CONSOLIDATION;
        }

        /// <summary>
        /// Format arguments {6} to {10} hold files copied, size copied, files deleted, size deleted
        /// and Size. Items of any other type fall back to the plain collection insert.
        /// </summary>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            FileConsolidationResultItem item = baseItem as FileConsolidationResultItem;
            if (item == null)
                return base.GetInsertStatement(baseItem);

            return string.Format(
                MySqlResources.INSERT_FILE_CONSOLIDATION,
                table,
                MySQLBase.FormatDateTime(item.StartTime),
                MySQLBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.NumberOfFilesCopied,
                item.SizeOfFilesCopied,
                item.NumberOfFilesDeleted,
                item.SizeOfFilesDeleted,
                item.Size);
        }

        /// <summary>
        /// The inherited queries call this for each row, so every row is read as a file
        /// consolidation item.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
		{
            return new FileConsolidationResultItem(dr);
		}
	}
}
