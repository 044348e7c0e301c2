/*
 * Stores directory size results in their own SQL Server table shape and reads each row back as a
 * DirectorySizeResultItem. It supplies the create statement and a typed insert, and the
 * collection-monitor base class handles the rest.
 */
using System.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;

namespace ServerManager.Lib.History.SqlServer
{
    public class DirectorySizeHistorySqlServer : BaseCollectionMonitorHistorySqlServer
    {
        public DirectorySizeHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_DIRECTORY_SIZE;
        }

        /// <summary>
        /// Fills INSERT_DIRECTORY_SIZE in this order: table, times, state byte, message with a 1024
        /// limit, key with a 260 limit, then size, used space, free space, directory size, file
        /// count and subdirectory count. The placeholder order must match the statement. Other item
        /// types use the base insert.
        /// </summary>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            DirectorySizeResultItem item = baseItem as DirectorySizeResultItem;
            if (item == null)
            {
                return base.GetInsertStatement(baseItem);
            }

            string sql = string.Format(SqlServerResources.INSERT_DIRECTORY_SIZE,
                table,
                FormatDateTime(item.StartTime),
                FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.Size,
                item.UsedSpace,
                item.FreeSpace,
                item.DirectorySize,
                item.FileCount,
                item.SubDirectoryCount);

            return sql;
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new DirectorySizeResultItem(dr);
        }
    }
}
