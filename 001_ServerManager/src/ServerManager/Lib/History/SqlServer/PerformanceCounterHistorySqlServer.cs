/*
 * Keeps performance counter history in SQL Server as single results, not keyed collections. Each
 * PerformanceCounterResult is stored with its value in a dedicated table, and rows come back as
 * performance counter results. Everything else is left to the HistorySqlServer base.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;

namespace ServerManager.Lib.History.SqlServer
{
	public class PerformanceCounterHistorySqlServer : HistorySqlServer
	{
        #region Constructors

        public PerformanceCounterHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_PERFORMANCECOUNTER;
        }

        protected override string GetInsertStatement(BaseResult result)
        {
            PerformanceCounterResult psResult = result as PerformanceCounterResult;
            // A result of another type is handed to the base class's insert builder.
            if (psResult == null) return base.GetInsertStatement(result);

            // The times, state and message are read through result, which is the same object as
            // psResult. {5} is the counter value, written as is.
            return string.Format(SqlServerResources.INSERT_PERFORMANCECOUNTER
                , table
                , FormatDateTime(result.StartTime)
                , FormatDateTime(result.EndTime)
                , (byte)result.MonitorState
                , EscapeString(result.SaveMessage, 1024)
                , psResult.Value
            );
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new PerformanceCounterResult(dr);
        }

        #endregion
    }
}
