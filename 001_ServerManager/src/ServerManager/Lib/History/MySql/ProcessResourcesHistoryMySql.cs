/*
 * Saves and reloads process resource results (CPU load, memory, and thread and handle counts) in a
 * MySQL history table, one row per result. The base HistoryMySql drives creation, inserts and
 * reads. It calls these overrides for the CREATE_TABLE_PROCESS_RESOURCES text, the insert text for
 * each result and the result type built from each loaded row.
 */
using System;
using System.Data;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.ProcessResources;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Data.MySQL;

namespace ServerManager.Lib.History.MySql
{
    /// <summary>
    /// Class ProcessResourcesHistoryMySql.
    /// </summary>
    public class ProcessResourcesHistoryMySql : HistoryMySql, IHistory
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessResourcesHistoryMySql" /> class.
        /// </summary>
        /// <param name="dataProviderCfg">The data provider config.</param>
        /// <param name="container">The container.</param>
        /// <param name="observer">The observer.</param>
        public ProcessResourcesHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        #endregion

        #region HistoryMySql

        /// <summary>
        /// Gets the create statement.
        /// </summary>
        /// <returns></returns>
        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_PROCESS_RESOURCES;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        protected override string GetInsertStatement(BaseResult result)
        {
            // A null value or any result that is not a ProcessResourcesResult fails the cast and
            // is written by the base class insert instead.
            ProcessResourcesResult myResult = result as ProcessResourcesResult;
            // Four measurements follow the common fields {0} table, {1} and {2} times, {3} state
            // byte and {4} escaped message: {5} CPU load, {6} memory, {7} thread count and {8}
            // handle count. None of the four is escaped, so they go into the SQL exactly as
            // String.Format renders them.
            if (myResult == null)
                return base.GetInsertStatement(result);
            else
                return String.Format(MySqlResources.INSERT_PROCESS_RESOURCES,
                    this.table,
                    MySQLBase.FormatDateTime(result.StartTime),
                    MySQLBase.FormatDateTime(result.EndTime),
                    (byte)result.MonitorState,
                    EscapeString(result.SaveMessage, 1024),
                    myResult.CpuLoad,
                    myResult.Memory,
                    myResult.ThreadCount,
                    myResult.HandleCount);
        }

        /// <summary>
        /// Reads the result.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <returns></returns>
        protected override BaseResult ReadResult(DataRow dr)
        {
            // Return new result
            return new ProcessResourcesResult(dr);
        }

        #endregion
    }
}
