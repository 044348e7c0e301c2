/*
 * Stores text log monitor history in SQL Server. Each monitor item adds the file name, downloaded
 * and filtered counts, From and the last known length to the base columns in its own table. Rows
 * are read back as monitor items, and the collection base class handles writes and reads.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor;

namespace ServerManager.Lib.History.SqlServer
{
	public class TextLogMonitorHistorySqlServer : BaseCollectionMonitorHistorySqlServer
	{
        #region Constructors

        public TextLogMonitorHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_TEXT_LOG_MONITOR;
        }

        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            TextLogMonitorResultItem item = baseItem as TextLogMonitorResultItem;
            // A different item type falls back to the plain collection insert.
            if (item == null) return base.GetInsertStatement(baseItem);

            // This layout has no written-entries count, so {8} is filtered, {9} From and {10}
            // LastKnownLength. It is one placeholder shorter than the consolidation insert.
            return string.Format(SqlServerResources.INSERT_TEXT_LOG_MONITOR
                , table
                , FormatDateTime(item.StartTime)
                , FormatDateTime(item.EndTime)
                , (byte)item.MonitorState
                , EscapeString(item.SaveMessage, 1024)
                , EscapeString(item.Key, 260)
                , EscapeString(item.FileName, 260)
                , item.NumberOfEntriesDownloaded
                , item.NumberOfEntriesFiltered
                , item.From
                , item.LastKnownLength
                );
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new TextLogMonitorResultItem(dr);
        }

        #endregion
    }
}
