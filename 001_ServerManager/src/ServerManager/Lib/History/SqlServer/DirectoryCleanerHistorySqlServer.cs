/*
 * Stores directory cleaner results in their own SQL Server table shape and reads each row back as
 * a DirectoryCleanerResultItem. It supplies the create statement and a typed insert, and the
 * collection-monitor base class handles everything else.
 */
using System.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;

namespace ServerManager.Lib.History.SqlServer
{
    public class DirectoryCleanerHistorySqlServer : BaseCollectionMonitorHistorySqlServer
    {
        public DirectoryCleanerHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_DIRECTORY_CLEANER;
        }

        /// <summary>
        /// Fills INSERT_DIRECTORY_CLEANER in this order: table, start and end time, state as a
        /// byte, message with a 1024 limit, key with a 260 limit, then size before, size deleted,
        /// file count before and files deleted. An item of another type falls back to the base
        /// insert.
        /// </summary>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            DirectoryCleanerResultItem item = baseItem as DirectoryCleanerResultItem;
            if (item == null)
            {
                return base.GetInsertStatement(baseItem);
            }

            string sql = string.Format(SqlServerResources.INSERT_DIRECTORY_CLEANER,
                table,
                FormatDateTime(item.StartTime),
                FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.SizeBefore,
                item.SizeOfFilesDeleted,
                item.FileCountBefore,
                item.NumberOfFilesDeleted);

            return sql;
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new DirectoryCleanerResultItem(dr);
        }
    }
}
