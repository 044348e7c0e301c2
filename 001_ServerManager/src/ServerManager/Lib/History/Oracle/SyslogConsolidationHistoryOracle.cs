/*
 * Loads syslog consolidation history from Oracle as SyslogConsolidationResult objects. It relies
 * on HistoryOracle for creating the table and writing rows.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.Syslog.Consolidation;

namespace ServerManager.Lib.History.Oracle
{
    public class SyslogConsolidationHistoryOracle : HistoryOracle, IHistory
    {
        public SyslogConsolidationHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container,
            IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        /// <summary>
        /// Each DataRow yields one result; the parsing is done in the result's constructor.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
        {
            return new SyslogConsolidationResult(dr);
        }
    }
}
