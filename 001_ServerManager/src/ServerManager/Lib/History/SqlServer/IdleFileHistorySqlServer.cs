/*
 * Stores idle file history for text logs. Each idle file item adds a file name and an idle
 * duration to the base columns, and is read back from its own table as an idle file item. The base
 * collection class drives writes and reads.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile;

namespace ServerManager.Lib.History.SqlServer
{
	public class IdleFileHistorySqlServer : BaseCollectionMonitorHistorySqlServer
	{
        #region Constructors

        public IdleFileHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_IDLE_FILE;
        }

        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            IdleFileResultItem item = baseItem as IdleFileResultItem;
            // Items of other types take the base collection insert, without file name or idle
            // time.
            if (item == null) return base.GetInsertStatement(baseItem);

            // The idle duration is stored as TimeSpan ticks of 100 ns. For example, 5 minutes is
            // written as 3000000000.
            return string.Format(SqlServerResources.INSERT_IDLE_FILE
                , table
                , FormatDateTime(item.StartTime)
                , FormatDateTime(item.EndTime)
                , (byte)item.MonitorState
                , EscapeString(item.SaveMessage, 1024)
                , EscapeString(item.Key, 260)
                , EscapeString(item.FileName, 260)
                , item.IdleTS.Ticks
                );
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new IdleFileResultItem(dr);
        }

        #endregion
    }
}
