/*
 * Picks the storage backend for syslog backup history from the configured data provider type. The
 * two-argument overload reads the history provider config from the container's data, throws if
 * none is set, and passes it on. The three-argument overload switches on the provider type, casts
 * the provider-specific settings to the matching class, and builds the history object for that
 * store with the container and status observer. A type outside the four handled ones throws.
 */
using System;
using ServerManager.Lib.Data;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History.FileSystem;
using ServerManager.Lib.History.SqlServer;
using ServerManager.Lib.History.MySql;
using ServerManager.Lib.History.Oracle;

namespace ServerManager.Lib.History
{
    /// <summary>
    /// Creates syslog backup history interfaces.
    /// </summary>
    public static class SyslogBackupHistoryFactory
    {
        /// <summary>
        /// Determines the proper history class to create and returns it.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="observer"></param>
        /// <returns></returns>
        public static IHistory Create(
            ServerManager.Lib.Monitors.HostTemplateContainer container,
            ServerManager.Lib.Logging.IStatus observer
            )
        {
            // The history provider setting comes from the container's DataProvidersDat.
            DataProviderCfg cfg = container.Dats.DataProvidersDat.HistoryCfg;

            if (cfg == null)
            {
                throw new Exception("No history data provider configured.");
            }
            // Delegates so that both overloads share a single mapping from provider type to class.
            return SyslogBackupHistoryFactory.Create(cfg, container, observer);
        }

        /// <summary>
        /// Determines the proper history class to create and returns it.
        /// </summary>
        /// <param name="cfg"></param>
        /// <param name="container"></param>
        /// <param name="observer"></param>
        /// <returns></returns>
        public static IHistory Create(
            ServerManager.Lib.Data.DataProviderCfg cfg,
            ServerManager.Lib.Monitors.HostTemplateContainer container,
            ServerManager.Lib.Logging.IStatus observer
            )
        {
            // Each case assumes BaseCfg is the settings class for that provider; any other class
            // makes the cast throw InvalidCastException.
            switch (cfg.Type)
            {
                case DataProviderTypes.FileSystem:
                    {
                        return new SyslogBackupHistoryFileSystem(
                            (FileSystemDataProviderCfg)cfg.BaseCfg,
                            container,
                            observer);
                    }

                case DataProviderTypes.SqlServer:
                    {
                        return new SyslogBackupHistorySqlServer(
                            (SqlServerDataProviderCfg)cfg.BaseCfg,
                            container,
                            observer);
                    }

                case DataProviderTypes.MySQL:
                    {
                        return new SyslogBackupHistoryMySql(
                            (MySQLDataProviderCfg)cfg.BaseCfg,
                            container,
                            observer);
                    }

                case DataProviderTypes.Oracle:
                    {
                        return new SyslogBackupHistoryOracle(
                            (OracleDataProviderCfg)cfg.BaseCfg,
                            container,
                            observer);
                    }

                default:
                    // Any provider type not listed above ends here.
                    throw new Exception("Unsupported data provider.");
            }
        }
    }
}
