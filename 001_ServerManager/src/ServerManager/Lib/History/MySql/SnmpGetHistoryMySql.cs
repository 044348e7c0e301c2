/*
 * Saves SNMP get results as rows without a key in their own table, with the retrieved value in an
 * extra column, and reads rows back as SnmpGetResult objects. Any other result type uses the base
 * class's insert statement.
 */
using System.Data;

using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Monitors.ServerMonitors.SnmpGet;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.History.MySql
{
	public class SnmpGetHistoryMySql : HistoryMySql, IHistory
	{
		#region Constructors

        public SnmpGetHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_SNMP_GET;
        }

        /// <summary>
        /// Format argument {5} holds Value, which goes through EscapeString with 1024, the same as
        /// the message.
        /// </summary>
        protected override string GetInsertStatement(BaseResult result)
        {
            SnmpGetResult item = result as SnmpGetResult;
            if (item == null)
                return base.GetInsertStatement(result);

            return string.Format(
                MySqlResources.INSERT_SNMP_GET,
                table,
                MySQLBase.FormatDateTime(result.StartTime),
                MySQLBase.FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                EscapeString(item.Value, 1024));
        }

		/// <summary>
		/// Each stored row is rebuilt as an SnmpGetResult.
		/// </summary>
		protected override BaseResult ReadResult(DataRow dr)
		{
			return new SnmpGetResult(dr);
		}
	}
}
