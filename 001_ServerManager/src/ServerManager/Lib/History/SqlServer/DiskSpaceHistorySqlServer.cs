/*
 * Stores disk space results in their own SQL Server table shape and reads each row back as a
 * DiskSpaceResultItem. It supplies the create statement and a typed insert on top of the
 * collection-monitor base.
 */
using System.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;

namespace ServerManager.Lib.History.SqlServer
{
    public class DiskSpaceHistorySqlServer : BaseCollectionMonitorHistorySqlServer
    {
        public DiskSpaceHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_DISK_SPACE;
        }

        /// <summary>
        /// Fills INSERT_DISK_SPACE in this order: table, times, state byte, message with a 1024
        /// limit, key with a 260 limit, then size, used space and free space. An item that is not a
        /// DiskSpaceResultItem uses the base insert.
        /// </summary>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            DiskSpaceResultItem item = baseItem as DiskSpaceResultItem;
            if (item == null)
            {
                return base.GetInsertStatement(baseItem);
            }

            string sql = string.Format(SqlServerResources.INSERT_DISK_SPACE,
				table,
				FormatDateTime(item.StartTime),
				FormatDateTime(item.EndTime),
				(byte)item.MonitorState,
				EscapeString(item.SaveMessage, 1024),
				EscapeString(item.Key, 260),
				item.Size,
				item.UsedSpace,
				item.FreeSpace);

            return sql;
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new DiskSpaceResultItem(dr);
        }
    }
}
