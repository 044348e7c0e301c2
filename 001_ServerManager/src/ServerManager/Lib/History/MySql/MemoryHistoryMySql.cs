/*
 * Saves memory results as rows without a key in their own table, with one load value, and reads
 * rows back as MemoryResult objects. Any other result type uses the base class's insert statement.
 */
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
	public class MemoryHistoryMySql : HistoryMySql, IHistory
	{
		#region Constructors

        public MemoryHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_MEMORY;
        }

        /// <summary>
        /// Format argument {5} holds Load. The common fields are read from result, which is the
        /// same object as item once the cast succeeds.
        /// </summary>
        protected override string GetInsertStatement(BaseResult result)
        {
            MemoryResult item = result as MemoryResult;
            if (item == null)
                return base.GetInsertStatement(result);

            return string.Format(
                MySqlResources.INSERT_MEMORY,
                table,
                MySQLBase.FormatDateTime(result.StartTime),
                MySQLBase.FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                item.Load);
        }

        /// <summary>
        /// Each stored row is rebuilt as a MemoryResult.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
		{
			return new MemoryResult(dr);
		}
	}
}
