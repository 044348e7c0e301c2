/*
 * Keeps process resource readings in an Oracle history table. Each whole result becomes one INSERT
 * with CPU load, memory, thread count and handle count after the common columns. ReadResult
 * rebuilds a result from a fetched row.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.ProcessResources;

namespace ServerManager.Lib.History.Oracle
{
    public class ProcessResourcesHistoryOracle : HistoryOracle, IHistory
    {
        public ProcessResourcesHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_PROCESS_RESOURCES;
        }
        protected override string GetInsertStatement(BaseResult result)
        {
            var resultItem = result as ProcessResourcesResult;
            // Other result types go to the base implementation.
            if (resultItem == null) return base.GetInsertStatement(result);

            // The four readings follow the message in placeholder order; each is written in its
            // default text form.
            return string.Format(
                OracleResources.INSERT_PROCESS_RESOURCES,
                table,
                OracleBase.FormatDateTime(result.StartTime),
                OracleBase.FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                resultItem.CpuLoad,
                resultItem.Memory,
                resultItem.ThreadCount,
                resultItem.HandleCount);
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new ProcessResourcesResult(dr);
        }
    }
}
