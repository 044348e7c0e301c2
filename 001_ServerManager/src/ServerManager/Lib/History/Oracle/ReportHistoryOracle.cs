/*
 * Stores report results with HistoryOracle's own table and insert, set up from a ReportCfg instead
 * of a host container; only row reading is overridden, to ReportResult.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System.Data;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Reports;

	public class ReportHistoryOracle : HistoryOracle, IHistory
	{
		public ReportHistoryOracle(OracleDataProviderCfg dataProviderCfg, ReportCfg reportCfg, IStatus observer)
			: base(dataProviderCfg, reportCfg, observer)
		{
		}

		protected override BaseResult ReadResult(DataRow dr)
		{
			return new ReportResult(dr);
		}
	}
}
