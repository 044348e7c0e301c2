/*
 * Reads SMART history rows from SQL Server and rebuilds each DataRow as a SmartResultItem. Table
 * creation and inserts are inherited unchanged from BaseCollectionMonitorHistorySqlServer, because
 * only ReadResult is overridden here.
 */
using System.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.Smart;

namespace ServerManager.Lib.History.SqlServer
{
    public class SmartHistorySqlServer : BaseCollectionMonitorHistorySqlServer
    {
        public SmartHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new SmartResultItem(dr);
        }
    }
}
