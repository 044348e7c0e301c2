/*
 * Saves and reloads ping results in an Oracle history table, one row per result. The base
 * HistoryOracle calls GetCreateStatement for the table definition, GetInsertStatement for each
 * result it writes and ReadResult for each row it loads. Times are formatted with
 * OracleBase.FormatDateTime rather than the MySQL helper.
 */
using System;
using System.Data;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Data.Oracle;

namespace ServerManager.Lib.History.Oracle
{
    /// <summary>
    /// Class PingHistoryOracle.
    /// </summary>
    public class PingHistoryOracle : HistoryOracle, IHistory
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PingHistoryOracle"/> class.
        /// </summary>
        /// <param name="dataProviderCfg">The data provider config.</param>
        /// <param name="container">The container.</param>
        /// <param name="observer">The observer.</param>
        public PingHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        #endregion

        #region HistoryOracle

        /// <summary>
        /// Gets the create statement.
        /// </summary>
        /// <returns></returns>
        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_PING;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        protected override string GetInsertStatement(BaseResult result)
        {
            // A null result or one that is not a PingResult fails the cast and is written by the
            // base class insert.
            PingResult myResult = result as PingResult;
            // Common fields come from the BaseResult reference and only the round trip time from
            // the cast one. Positions are {0} table, {1} start, {2} end, {3} state byte, {4}
            // escaped message and {5} round trip time.
            if (myResult == null)
                return base.GetInsertStatement(result);
            else
                return String.Format(OracleResources.INSERT_PING,
                    this.table,
                    OracleBase.FormatDateTime(result.StartTime),
                    OracleBase.FormatDateTime(result.EndTime),
                    (byte)result.MonitorState,
                    EscapeString(result.SaveMessage, 1024),
                    myResult.RoundTripTime);
        }

        /// <summary>
        /// Reads the result.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <returns></returns>
        protected override BaseResult ReadResult(DataRow dr)
        {
            return new PingResult(dr);
        }

        #endregion
    }
}
