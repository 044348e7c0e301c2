/*
 * Stores directory cleaner items in their own table, with size and file-count columns after the
 * common keyed fields, and rebuilds DirectoryCleanerResultItem objects from rows. Writing and
 * querying run through BaseCollectionMonitorHistoryMySql.
 */
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
	public class DirectoryCleanerHistoryMySql : BaseCollectionMonitorHistoryMySql
	{
		#region Constructors

        public DirectoryCleanerHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_DIRECTORY_CLEANER;
        }

        /// <summary>
        /// Format arguments {6} to {9} hold size before, size of files deleted, file count before
        /// and number of files deleted. Items of any other type fall back to the plain collection
        /// insert.
        /// </summary>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            DirectoryCleanerResultItem item = baseItem as DirectoryCleanerResultItem;
            if (item == null)
                return base.GetInsertStatement(baseItem);

            return string.Format(
                MySqlResources.INSERT_DIRECTORY_CLEANER,
                table,
                MySQLBase.FormatDateTime(item.StartTime),
                MySQLBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.SizeBefore,
                item.SizeOfFilesDeleted,
                item.FileCountBefore,
                item.NumberOfFilesDeleted);
        }

        /// <summary>
        /// The inherited queries call this for each row, so every row is read as a directory
        /// cleaner item.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
		{
            return new DirectoryCleanerResultItem(dr);
		}
	}
}
