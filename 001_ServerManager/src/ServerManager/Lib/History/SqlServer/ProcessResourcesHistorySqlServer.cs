/*
 * Stores process resource samples as single results in their own SQL Server table. Each
 * ProcessResourcesResult adds CPU load, memory, thread count and handle count to the common
 * columns, and rows are read back as process resources results. All other behaviour comes from
 * HistorySqlServer.
 */
using System;
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.ProcessResources;

namespace ServerManager.Lib.History.SqlServer
{
	public class ProcessResourcesHistorySqlServer : HistorySqlServer
	{
        #region Constructors

        public ProcessResourcesHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_PROCESS_RESOURCES;
        }

        protected override string GetInsertStatement(BaseResult result)
        {
            ProcessResourcesResult psResult = result as ProcessResourcesResult;
            // A result that is not a process resources result is built by the base insert instead.
            if (psResult == null) return base.GetInsertStatement(result);

            // After the common placeholders {0} to {4}, {5} is CPU load, {6} memory, {7} thread
            // count and {8} handle count. The template must use this order.
            return string.Format(SqlServerResources.INSERT_PROCESS_RESOURCES
                , table
                , FormatDateTime(result.StartTime)
                , FormatDateTime(result.EndTime)
                , (byte)result.MonitorState
                , EscapeString(result.SaveMessage, 1024)
                , psResult.CpuLoad
                , psResult.Memory
                , psResult.ThreadCount
                , psResult.HandleCount
            );
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new ProcessResourcesResult(dr);
        }

        #endregion
    }
}
