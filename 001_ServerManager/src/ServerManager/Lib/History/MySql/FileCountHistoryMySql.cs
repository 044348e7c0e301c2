/*
 * Stores file count items in their own table, with directory size, file count and subdirectory
 * count after the common keyed fields, and rebuilds FileCountResultItem objects from rows. Writing
 * and querying run through BaseCollectionMonitorHistoryMySql.
 */
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
	public class FileCountHistoryMySql : BaseCollectionMonitorHistoryMySql
	{
		#region Constructors

        public FileCountHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_FILE_COUNT;
        }

        /// <summary>
        /// Format arguments {6}, {7} and {8} hold directory size, file count and subdirectory
        /// count. Items of any other type fall back to the plain collection insert.
        /// </summary>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            FileCountResultItem item = baseItem as FileCountResultItem;
            if (item == null)
                return base.GetInsertStatement(baseItem);

            return string.Format(
                MySqlResources.INSERT_FILE_COUNT,
                table,
                MySQLBase.FormatDateTime(item.StartTime),
                MySQLBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.DirectorySize,
                item.FileCount,
                item.SubDirectoryCount);
        }

        /// <summary>
        /// The inherited queries call this for each row, so every row is read as a file count item.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
		{
            return new FileCountResultItem(dr);
		}
	}
}
