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
	/// Picks the registry history store for the configured data provider type.
	/// </summary>
	public static class RegistryHistoryFactory
	{
		public static IHistory Create(DataProviderCfg cfg, HostTemplateContainer container, IStatus observer)
		{
			switch (cfg.Type)
			{
				case DataProviderTypes.FileSystem:
					return new RegistryHistoryFileSystem((FileSystemDataProviderCfg)cfg.BaseCfg, container, observer);
				case DataProviderTypes.SqlServer:
					return new RegistryHistorySqlServer((SqlServerDataProviderCfg)cfg.BaseCfg, container, observer);
				case DataProviderTypes.MySQL:
					return new RegistryHistoryMySql((MySQLDataProviderCfg)cfg.BaseCfg, container, observer);
				case DataProviderTypes.Oracle:
					return new RegistryHistoryOracle((OracleDataProviderCfg)cfg.BaseCfg, container, observer);
				default:
					throw new Exception("Unsupported data provider.");
			}
		}
	}
}
