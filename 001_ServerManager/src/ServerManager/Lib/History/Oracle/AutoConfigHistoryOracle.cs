/*
 * Keeps auto-config results in the generic HistoryOracle table and insert, set up from an
 * AutoConfigCfg; the only override turns each stored row back into an AutoConfigResult.
 */
namespace ServerManager.Lib.History.Oracle
{
	using ServerManager.Lib.AutoConfigs;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;

	public class AutoConfigHistoryOracle : HistoryOracle, IHistory
	{
		public AutoConfigHistoryOracle(OracleDataProviderCfg dataProviderCfg, AutoConfigCfg autoConfigCfg, IStatus observer)
			: base(dataProviderCfg, autoConfigCfg, observer)
		{
		}

		protected override BaseResult ReadResult(System.Data.DataRow dr)
		{
			return new AutoConfigResult(dr);
		}
	}
}
