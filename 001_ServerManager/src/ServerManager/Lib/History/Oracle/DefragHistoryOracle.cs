/*
 * Keeps defragmentation results in the shared collection table with its standard columns; only the
 * row reader is overridden, so history reads return DefragResultItem objects.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System.Data;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Monitors.DiskMonitors.Defrag;

	public class DefragHistoryOracle : BaseCollectionMonitorHistoryOracle, IHistory
	{
		public DefragHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}

		protected override BaseResult ReadResult(DataRow dr)
		{
			return new DefragResultItem(dr);
		}
	}
}
