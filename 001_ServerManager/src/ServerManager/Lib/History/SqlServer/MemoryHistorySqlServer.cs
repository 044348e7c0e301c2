/*
 * Stores memory monitor results, which add a load value to the generic history columns, in SQL
 * Server, and reads each row back as a MemoryResult.
 */
using System.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;

namespace ServerManager.Lib.History.SqlServer
{
    public class MemoryHistorySqlServer : HistorySqlServer, IHistory
    {
        public MemoryHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_MEMORY;
        }

        /// <summary>
        /// Fills INSERT_MEMORY with the table, times, state byte, message with a 1024 limit and
        /// memoryResult.Load. A result that is not a MemoryResult gets the generic insert.
        /// </summary>
        protected override string GetInsertStatement(BaseResult result)
        {
            MemoryResult memoryResult = result as MemoryResult;
            if (memoryResult == null)
            {
                return base.GetInsertStatement(result);
            }

            return string.Format(SqlServerResources.INSERT_MEMORY,
                table,
                FormatDateTime(result.StartTime),
                FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                memoryResult.Load);

        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new MemoryResult(dr);
        }
    }
}
