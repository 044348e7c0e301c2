using System;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.History.FileSystem;
using ServerManager.Lib.History.MySql;
using ServerManager.Lib.History.Oracle;
using ServerManager.Lib.History.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.History
{
	/// <summary>
	/// Picks the idle file history store for the configured data provider type.
	/// </summary>
	public static class IdleFileHistoryFactory
	{
		/// <summary>
		/// Uses the history provider of the container's configuration; throws when none is
		/// configured.
		/// </summary>
		public static ICollectionMonitorHistory Create(HostTemplateContainer container, IStatus observer)
		{
			DataProviderCfg historyConfig = container.Dats.DataProvidersDat.HistoryCfg;
			if (historyConfig == null)
			{
				throw new System.Exception("No history data provider configured.");
			}

			return Create(historyConfig, container, observer);
		}

		public static ICollectionMonitorHistory Create(DataProviderCfg cfg, HostTemplateContainer container, IStatus observer)
		{
			switch (cfg.Type)
			{
				case DataProviderTypes.FileSystem:
					return new IdleFileHistoryFileSystem((FileSystemDataProviderCfg)cfg.BaseCfg, container, observer);
				case DataProviderTypes.SqlServer:
					return new IdleFileHistorySqlServer((SqlServerDataProviderCfg)cfg.BaseCfg, container, observer);
				case DataProviderTypes.MySQL:
					return new IdleFileHistoryMySql((MySQLDataProviderCfg)cfg.BaseCfg, container, observer);
				case DataProviderTypes.Oracle:
					return new IdleFileHistoryOracle((OracleDataProviderCfg)cfg.BaseCfg, container, observer);
				default:
					throw new Exception("Unsupported data provider.");
			}
		}
	}
}
