/*
 * Reads directory watcher history rows from SQL Server and rebuilds each DataRow as a
 * DirectoryWatcherResultItem. Table creation and inserts are inherited unchanged from
 * BaseCollectionMonitorHistorySqlServer, because only ReadResult is overridden.
 */
using System.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher;

namespace ServerManager.Lib.History.SqlServer
{
    public class DirectoryWatcherHistorySqlServer : BaseCollectionMonitorHistorySqlServer
    {
        public DirectoryWatcherHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new DirectoryWatcherResultItem(dr);
        }
    }
}
