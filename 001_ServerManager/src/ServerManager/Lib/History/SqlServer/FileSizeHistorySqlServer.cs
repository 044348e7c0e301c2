/*
 * Keeps text log file size history in SQL Server. Each file size item adds a file name and a size
 * to the base columns in a dedicated table, and is read back as a file size item. Inserts, table
 * recreation and queries come from the collection base class.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;

namespace ServerManager.Lib.History.SqlServer
{
	public class FileSizeHistorySqlServer : BaseCollectionMonitorHistorySqlServer
	{
        #region Constructors

        public FileSizeHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_FILE_SIZE;
        }

        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            FileSizeResultItem item = baseItem as FileSizeResultItem;
            // Any other item type is written with the base collection insert, without file name or
            // size.
            if (item == null) return base.GetInsertStatement(baseItem);

            // {6} is the file name, escaped with limit 260, and {7} is Size, passed through
            // without formatting.
            return string.Format(SqlServerResources.INSERT_FILE_SIZE
                , table
                , FormatDateTime(item.StartTime)
                , FormatDateTime(item.EndTime)
                , (byte)item.MonitorState
                , EscapeString(item.SaveMessage, 1024)
                , EscapeString(item.Key, 260)
                , EscapeString(item.FileName, 260)
                , item.Size
                );
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new FileSizeResultItem(dr);
        }

        #endregion
    }
}
