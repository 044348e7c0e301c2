/*
 * Saves and reloads registry monitor results in a MySQL history table, one row per result. The
 * table definition and insert text come from the CREATE_TABLE_SNMP_GET and INSERT_SNMP_GET
 * resources. The base HistoryMySql runs these statements and turns each loaded row into a
 * RegistryResult through ReadResult.
 */
using System;
using System.Data;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Registry;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Data.MySQL;

namespace ServerManager.Lib.History.MySql
{
    /// <summary>
    /// Class RegistryHistoryMySql.
    /// </summary>
    public class RegistryHistoryMySql : HistoryMySql, IHistory
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryHistoryMySql" /> class.
        /// </summary>
        /// <param name="dataProviderCfg">The data provider config.</param>
        /// <param name="container">The container.</param>
        /// <param name="observer">The observer.</param>
        public RegistryHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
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
            return MySqlResources.CREATE_TABLE_SNMP_GET;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        protected override string GetInsertStatement(BaseResult result)
        {
            // A null value or any result that is not a RegistryResult fails the cast and goes to
            // the base class insert.
            RegistryResult myResult = result as RegistryResult;
            // The registry value is a string, so unlike the numeric values in the other histories
            // it is passed through EscapeString, with 1024 as the size argument, the same as the
            // message. It lands in {5}, after table, times, state and message.
            if (myResult == null)
                return base.GetInsertStatement(result);
            else
                return String.Format(MySqlResources.INSERT_SNMP_GET,
                    this.table,
                    MySQLBase.FormatDateTime(result.StartTime),
                    MySQLBase.FormatDateTime(result.EndTime),
                    (byte)result.MonitorState,
                    EscapeString(result.SaveMessage, 1024),
                    EscapeString(myResult.Value, 1024));
        }

        /// <summary>
        /// Reads the result.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <returns></returns>
        protected override BaseResult ReadResult(DataRow dr)
        {
            // Return new result
            return new RegistryResult(dr);
        }

        #endregion
    }
}
