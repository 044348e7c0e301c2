/*
 * Reads directory watcher history rows back as DirectoryWatcherResultItem objects, and uses the
 * collection table, insert statement and queries of BaseCollectionMonitorHistoryMySql without
 * change.
 */
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
    public class DirectoryWatcherHistoryMySql : BaseCollectionMonitorHistoryMySql
	{
		#region Constructors

        public DirectoryWatcherHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        /// <summary>
        /// Called once for each row returned by the inherited queries.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
		{
            return new DirectoryWatcherResultItem(dr);
		}
	}
}
