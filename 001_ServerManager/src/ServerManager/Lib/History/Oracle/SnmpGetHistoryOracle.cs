/*
 * Stores each SNMP get result as one row holding the fetched value beside the standard columns,
 * and reads rows back as SnmpGetResult.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System.Data;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Monitors.ServerMonitors.SnmpGet;

	public class SnmpGetHistoryOracle : HistoryOracle, IHistory
	{
		public SnmpGetHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}

		protected override string GetCreateStatement()
		{
			return OracleResources.CREATE_TABLE_SNMP_GET;
		}

		/// <summary>
		/// The fetched value goes through EscapeString with 1024 into {5}, as the message does;
		/// results of any other type fall back to the base insert.
		/// </summary>
		protected override string GetInsertStatement(BaseResult result)
		{
			SnmpGetResult data = result as SnmpGetResult;
			if (null == data)
			{
				return base.GetInsertStatement(result);
			}

			return string.Format(OracleResources.INSERT_SNMP_GET,
				this.table,
				OracleBase.FormatDateTime(result.StartTime),
				OracleBase.FormatDateTime(result.EndTime),
				(byte)result.MonitorState,
				EscapeString(result.SaveMessage, 1024),
				EscapeString(data.Value, 1024));
		}

		protected override BaseResult ReadResult(DataRow dr)
		{
			return new SnmpGetResult(dr);
		}
	}
}
