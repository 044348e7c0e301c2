/*
 * Stores disk space items in their own table, with size, used space and free space after the
 * common keyed fields, and rebuilds DiskSpaceResultItem objects from rows. Writing and querying
 * run through BaseCollectionMonitorHistoryMySql.
 */
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
	public class DiskSpaceHistoryMySql : BaseCollectionMonitorHistoryMySql
	{
		#region Constructors

        public DiskSpaceHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_DISK_SPACE;
        }

        /// <summary>
        /// Format arguments {6}, {7} and {8} hold size, used space and free space. Items of any
        /// other type fall back to the plain collection insert.
        /// </summary>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            DiskSpaceResultItem item = baseItem as DiskSpaceResultItem;
            if (item == null)
                return base.GetInsertStatement(baseItem);

            return string.Format(
                MySqlResources.INSERT_DISK_SPACE,
                table,
                MySQLBase.FormatDateTime(item.StartTime),
                MySQLBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.Size,
                item.UsedSpace,
                item.FreeSpace);
        }

        /// <summary>
        /// The inherited queries call this for each row, so every row is read as a disk space item.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
		{
            return new DiskSpaceResultItem(dr);
		}
	}
}
