/*
 * Saves network throughput results as rows without a key in their own table, with download and
 * upload rates, and reads rows back as ThroughputResult objects. Any other result type uses the
 * base class's insert statement.
 */
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Throughput;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
    public class ThroughputHistoryMySql : HistoryMySql, IHistory
	{
		#region Constructors

        public ThroughputHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_THROUGHPUT;
        }

        /// <summary>
        /// Format arguments {5} and {6} hold the download and upload bits per second. The common
        /// fields are read from result, which is the same object as item once the cast succeeds.
        /// </summary>
        protected override string GetInsertStatement(BaseResult result)
        {
            ThroughputResult item = result as ThroughputResult;
            if (item == null)
                return base.GetInsertStatement(result);

            return string.Format(
                MySqlResources.INSERT_THROUGHPUT,
                table,
                MySQLBase.FormatDateTime(result.StartTime),
                MySQLBase.FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                item.DownloadBitsPerSecond,
                item.UploadBitsPerSecond);
        }

        /// <summary>
        /// Each stored row is rebuilt as a ThroughputResult.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
        {
            return new ThroughputResult(dr);
        }
    }
}
