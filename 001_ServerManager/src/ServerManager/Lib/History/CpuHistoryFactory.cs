/*
 * Builds the CPU monitor's history store for whichever data provider kind the configuration names:
 * file system, SQL Server, MySQL or Oracle. Each branch casts cfg.BaseCfg to that provider's
 * settings class and passes the host/template container and status observer to the store. Any
 * other provider kind throws.
 */
#region Using Directives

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

#endregion

namespace ServerManager.Lib.History
{
	public static class CpuHistoryFactory
	{
		public static IHistory Create(DataProviderCfg cfg, HostTemplateContainer container, IStatus observer)
		{
			// cfg.Type chooses the branch, and BaseCfg must be of the matching settings class, or
			// the cast throws InvalidCastException.
			switch (cfg.Type)
			{
				case DataProviderTypes.FileSystem:
					return new CpuHistoryFileSystem((FileSystemDataProviderCfg)cfg.BaseCfg, container, observer);
				case DataProviderTypes.SqlServer:
					return new CpuHistorySqlServer((SqlServerDataProviderCfg)cfg.BaseCfg, container, observer);
				case DataProviderTypes.MySQL:
					return new CpuHistoryMySql((MySQLDataProviderCfg)cfg.BaseCfg, container, observer);
				case DataProviderTypes.Oracle:
					return new CpuHistoryOracle((OracleDataProviderCfg)cfg.BaseCfg, container, observer);
				default:
					throw new Exception("Unsupported data provider.");
			}
		}
	}
}
