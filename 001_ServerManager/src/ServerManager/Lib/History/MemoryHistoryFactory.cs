/*
 * Maps a DataProviderCfg to the memory history class for its provider type and returns it as
 * IHistory. There is no container-based overload: the caller must pass the configuration. A null
 * cfg throws NullReferenceException at cfg.Type.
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
   public static class MemoryHistoryFactory
   {
      public static IHistory Create(DataProviderCfg cfg, HostTemplateContainer container, IStatus observer)
      {
         switch (cfg.Type)
         {
            case DataProviderTypes.FileSystem:
               // Throws InvalidCastException if BaseCfg is not a FileSystemDataProviderCfg.
               return new MemoryHistoryFileSystem((FileSystemDataProviderCfg)cfg.BaseCfg, container, observer);
            case DataProviderTypes.SqlServer:
               return new SqlServer.MemoryHistorySqlServer((SqlServerDataProviderCfg)cfg.BaseCfg, container, observer);
            case DataProviderTypes.MySQL:
               return new MySql.MemoryHistoryMySql((MySQLDataProviderCfg)cfg.BaseCfg, container, observer);
            case DataProviderTypes.Oracle:
               return new Oracle.MemoryHistoryOracle((OracleDataProviderCfg)cfg.BaseCfg, container, observer);
            // Any unmatched type, named or not, ends here with System.Exception.
            default:
               throw new System.Exception("Unsupported data provider.");
         }
      }
   }
}
