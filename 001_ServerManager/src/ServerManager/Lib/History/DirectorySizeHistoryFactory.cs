/*
 * Creates the directory size history object for the configured provider type. Control runs from
 * the container overload, which fetches HistoryCfg and rejects null, into the cfg overload. The
 * cfg overload switches over FileSystem, SqlServer, MySQL and Oracle and constructs the matching
 * class with the cast BaseCfg, container and observer.
 */
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History.FileSystem;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.History
{
	public static class DirectorySizeHistoryFactory
	{
		public static ICollectionMonitorHistory Create(HostTemplateContainer container, IStatus observer)
		{
			var historyConfig = container.Dats.DataProvidersDat.HistoryCfg;
			// Throwing here means this overload never returns null.
			if (historyConfig == null)
			{
				throw new System.Exception("No history data provider configured.");
			}

         // All provider selection lives in the cfg overload, so both entry points build identical
         // objects for the same configuration.
         return Create(historyConfig, container, observer);
		}

      public static ICollectionMonitorHistory Create(DataProviderCfg cfg, HostTemplateContainer container, IStatus observer)
      {
         switch (cfg.Type)
         {
            case DataProviderTypes.FileSystem:
               return new DirectorySizeHistoryFileSystem((FileSystemDataProviderCfg)cfg.BaseCfg, container, observer);
            case DataProviderTypes.SqlServer:
               return new SqlServer.DirectorySizeHistorySqlServer((SqlServerDataProviderCfg)cfg.BaseCfg, container, observer);
            case DataProviderTypes.MySQL:
               return new MySql.DirectorySizeHistoryMySql((MySQLDataProviderCfg)cfg.BaseCfg, container, observer);
            case DataProviderTypes.Oracle:
               return new Oracle.DirectorySizeHistoryOracle((OracleDataProviderCfg)cfg.BaseCfg, container, observer);
            // Any provider type outside the four cases ends here with a plain System.Exception.
            default:
               throw new System.Exception("Unsupported data provider.");
         }
      }
   }
}
