/*
 * Stores ping results in MySQL using the ping create and insert templates. The insert takes
 * RoundTripTime after the generic values, and every row is read back as a PingResult.
 */
using System;
using System.Data;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;

using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.History.MySql
{
    public class PingHistoryMySql: HistoryMySql, IHistory
    {
        public PingHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer): base(dataProviderCfg, container, observer){}

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_PING;
        }

        protected override string GetInsertStatement(BaseResult result)
        {
            PingResult pr = result as PingResult;
            // A result that is not a PingResult falls back to the generic insert, so it carries no
            // round-trip time.
            if (pr == null)
                return base.GetInsertStatement(result);

            return String.Format(MySqlResources.INSERT_PING,
                table,
                Data.MySQL.MySQLBase.FormatDateTime(result.StartTime),
                Data.MySQL.MySQLBase.FormatDateTime(result.EndTime),
                (byte) result.MonitorState, 
                EscapeString(result.SaveMessage, 1024),
                pr.RoundTripTime);
        }

        /// <summary>
        /// Every row becomes a PingResult, whichever insert produced it.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
        {
            return new PingResult(dr);
        }
    }
}
