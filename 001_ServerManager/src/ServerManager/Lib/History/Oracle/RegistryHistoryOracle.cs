/*
 * Saves registry monitor results to Oracle and reads them back as RegistryResult objects. The
 * table definition and the insert template used here are the SNMP_GET resources, with the registry
 * value stored as text.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Registry;

namespace ServerManager.Lib.History.Oracle
{
    public class RegistryHistoryOracle : HistoryOracle, IHistory
    {
        public RegistryHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_SNMP_GET;
        }
        protected override string GetInsertStatement(BaseResult result)
        {
            var resultItem = result as RegistryResult;
            // Other result types take the base class's statement.
            if (resultItem == null) return base.GetInsertStatement(result);

            // The value is escaped with the same 1024 bound as the message.
            return string.Format(
                OracleResources.INSERT_SNMP_GET,
                table,
                OracleBase.FormatDateTime(result.StartTime),
                OracleBase.FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                EscapeString(resultItem.Value, 1024));
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new RegistryResult(dr);
        }
    }
}
