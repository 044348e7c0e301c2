/*
 * Keeps SNMP get history in SQL Server as single results. Each SnmpGetResult adds its value,
 * stored as escaped text, to the common columns in its own table. Rows are read back as SNMP get
 * results, and the rest is left to HistorySqlServer.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.SnmpGet;

namespace ServerManager.Lib.History.SqlServer
{
	public class SnmpGetHistorySqlServer : HistorySqlServer
	{
        #region Constructors

        public SnmpGetHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_SNMP_GET;
        }

        protected override string GetInsertStatement(BaseResult result)
        {
            SnmpGetResult snmpResult = result as SnmpGetResult;
            // Results of any other type are built by the base class's insert instead.
            if (snmpResult == null) return base.GetInsertStatement(result);

            // {5} is the retrieved value as text, escaped with limit 1024. Values are stored as
            // strings whatever their SNMP type.
            return string.Format(SqlServerResources.INSERT_SNMP_GET
                , table
                , FormatDateTime(result.StartTime)
                , FormatDateTime(result.EndTime)
                , (byte)result.MonitorState
                , EscapeString(result.SaveMessage, 1024)
                , EscapeString(snmpResult.Value, 1024)
            );
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new SnmpGetResult(dr);
        }

        #endregion
    }
}
