/*
 * Stores network throughput results, adding download and upload bits per second to the generic
 * history columns, in SQL Server, and reads each row back as a ThroughputResult.
 */
using System.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Throughput;

namespace ServerManager.Lib.History.SqlServer
{
    public class ThroughputHistorySqlServer : HistorySqlServer, IHistory
    {
        public ThroughputHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_THROUGHPUT;
        }

        /// <summary>
        /// Fills INSERT_THROUGHPUT with the table, times, state byte, message with a 1024 limit,
        /// then download and upload bits per second in that order. A result that is not a
        /// ThroughputResult gets the generic insert.
        /// </summary>
        protected override string GetInsertStatement(BaseResult result)
        {
            ThroughputResult throughputResult = result as ThroughputResult;
            if (throughputResult == null)
            {
                return base.GetInsertStatement(result);
            }

            return string.Format(SqlServerResources.INSERT_THROUGHPUT,
                table,
                FormatDateTime(result.StartTime),
                FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                throughputResult.DownloadBitsPerSecond,
                throughputResult.UploadBitsPerSecond);

        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new ThroughputResult(dr);
        }
    }
}
