/*
 * Stores file count results in their own SQL Server table shape and reads each row back as a
 * FileCountResultItem. It supplies the create statement and a typed insert on top of the
 * collection-monitor base class.
 */
using System.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;

namespace ServerManager.Lib.History.SqlServer
{
    public class FileCountHistorySqlServer : BaseCollectionMonitorHistorySqlServer
    {
        public FileCountHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_FILE_COUNT;
        }


        /// <summary>
        /// Fills INSERT_FILE_COUNT in this order: table, times, state byte, message with a 1024
        /// limit, key with a 260 limit, then directory size, file count and subdirectory count. The
        /// placeholders must line up with the statement's columns. Other item types use the base
        /// insert.
        /// </summary>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            FileCountResultItem item = baseItem as FileCountResultItem;
            if (item == null)
            {
                return base.GetInsertStatement(baseItem);
            }

            string sql = string.Format(SqlServerResources.INSERT_FILE_COUNT,
                table,
                FormatDateTime(item.StartTime),
                FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.DirectorySize,
                item.FileCount,
                item.SubDirectoryCount);

            return sql;
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new FileCountResultItem(dr);
        }
    }
}
