/*
 * Stores each throughput result as one row with download and upload rates beside the standard
 * columns, and reads rows back as ThroughputResult.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System.Data;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Monitors.ServerMonitors.Throughput;

	public class ThroughputHistoryOracle : HistoryOracle, IHistory
	{
		public ThroughputHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}

		protected override string GetCreateStatement()
		{
			return OracleResources.CREATE_TABLE_THROUGHPUT;
		}

		/// <summary>
		/// A result that is not a ThroughputResult gets the base insert; otherwise {5} and {6} take
		/// DownloadBitsPerSecond and UploadBitsPerSecond, in that order.
		/// </summary>
		protected override string GetInsertStatement(BaseResult result)
		{
			ThroughputResult data = result as ThroughputResult;
			if (null == data)
			{
				return base.GetInsertStatement(result);
			}

			return string.Format(OracleResources.INSERT_THROUGHPUT,
				this.table,
				OracleBase.FormatDateTime(result.StartTime),
				OracleBase.FormatDateTime(result.EndTime),
				(byte)result.MonitorState,
				EscapeString(result.SaveMessage, 1024),
				data.DownloadBitsPerSecond,
				data.UploadBitsPerSecond);
		}

		protected override BaseResult ReadResult(DataRow dr)
		{
			return new ThroughputResult(dr);
		}
	}
}
