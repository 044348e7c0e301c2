/*
 * Stores directory size items in their own table, with six numeric columns after the common keyed
 * fields, and rebuilds DirectorySizeResultItem objects from rows. Writing and querying run through
 * BaseCollectionMonitorHistoryMySql.
 */
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
	public class DirectorySizeHistoryMySql : BaseCollectionMonitorHistoryMySql
	{
		#region Constructors

        public DirectorySizeHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_DIRECTORY_SIZE;
        }

        /// <summary>
        /// Format arguments {6} to {11} hold size, used space, free space, directory size, file
        /// count and subdirectory count, in that order. Items of any other type fall back to the
        /// plain collection insert.
        /// </summary>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            DirectorySizeResultItem item = baseItem as DirectorySizeResultItem;
            if (item == null)
                return base.GetInsertStatement(baseItem);

            return string.Format(
                MySqlResources.INSERT_DIRECTORY_SIZE,
                table,
                MySQLBase.FormatDateTime(item.StartTime),
                MySQLBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.Size,
                item.UsedSpace,
                item.FreeSpace,
                item.DirectorySize,
                item.FileCount,
                item.SubDirectoryCount);
        }

        /// <summary>
        /// The inherited queries call this for each row, so every row is read as a directory size
        /// item.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
		{
            return new DirectorySizeResultItem(dr);
		}
	}
}
