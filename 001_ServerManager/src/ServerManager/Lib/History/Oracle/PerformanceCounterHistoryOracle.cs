/*
 * Persists performance counter results to Oracle. This class derives from HistoryOracle rather
 * than the collection base. Each insert therefore covers a whole result rather than one item of a
 * collection, adding a single counter value to the time, state and message columns.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;

namespace ServerManager.Lib.History.Oracle
{
    public class PerformanceCounterHistoryOracle : HistoryOracle, IHistory
    {
        public PerformanceCounterHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer) : base(dataProviderCfg, container, observer)
        {
        }


        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_PERFORMANCECOUNTER;
        }
        protected override string GetInsertStatement(BaseResult result)
        {
            var resultItem = result as PerformanceCounterResult;
            // Results of other types use the base class's insert.
            if (resultItem == null) return base.GetInsertStatement(result);

            // StartTime, EndTime, state and message are read through result, which is the same
            // object as resultItem.
            return string.Format(
                OracleResources.INSERT_PERFORMANCECOUNTER,
                table,
                OracleBase.FormatDateTime(result.StartTime),
                OracleBase.FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                resultItem.Value);
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new PerformanceCounterResult(dr);
        }
    }
}
