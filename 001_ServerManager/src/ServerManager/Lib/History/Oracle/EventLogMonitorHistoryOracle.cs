using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor;

namespace ServerManager.Lib.History.Oracle
{
    /// <summary>
    /// Keeps event log monitor history through the base collection statements, since only row
    /// reading is overridden.
    /// </summary>
    public class EventLogMonitorHistoryOracle : BaseCollectionMonitorHistoryOracle, IHistory
    {
        public EventLogMonitorHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        /// <summary>
        /// Each row becomes one event log monitor item.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
        {
            return new EventLogMonitorResultItem(dr);
        }
    }
}
