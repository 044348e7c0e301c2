/*
 * Saves and reloads idle file results in a MySQL history table, one row per collection item.
 * GetCreateStatement and GetInsertStatement supply the SQL text that the base class runs.
 * ReadResult tells the base class which result type to build from each loaded row.
 */
using System;
using System.Data;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Data.MySQL;

namespace ServerManager.Lib.History.MySql
{
    /// <summary>
    /// Class IdleFileHistoryMySql.
    /// </summary>
    public class IdleFileHistoryMySql : BaseCollectionMonitorHistoryMySql
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IdleFileHistoryMySql" /> class.
        /// </summary>
        /// <param name="dataProviderCfg">The data provider config.</param>
        /// <param name="container">The container.</param>
        /// <param name="observer">The observer.</param>
        public IdleFileHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        /// <summary>
        /// Gets the create statement.
        /// </summary>
        /// <returns></returns>
        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_IDLE_FILE;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <param name="baseItem">The item.</param>
        /// <returns></returns>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            // A null or differently typed item fails the cast and is written by the base class
            // insert.
            IdleFileResultItem item = baseItem as IdleFileResultItem;
            // The idle span is stored as its Ticks count in 100-nanosecond units, so an idle time
            // of 5 minutes goes in as 3000000000. Reading the column back as a TimeSpan needs that
            // same tick unit. The other fields take {0} to {6} as in the other collection
            // histories.
            if (item == null)
                return base.GetInsertStatement(baseItem);
            else
                return String.Format(MySqlResources.INSERT_IDLE_FILE,
                    table,
                    MySQLBase.FormatDateTime(item.StartTime),
                    MySQLBase.FormatDateTime(item.EndTime),
                    (byte)item.MonitorState,
                    EscapeString(item.SaveMessage, 1024),
                    EscapeString(item.Key, 260),
                    EscapeString(item.FileName, 260),
                    item.IdleTS.Ticks);
        }

        /// <summary>
        /// Reads the result.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <returns></returns>
        protected override BaseResult ReadResult(DataRow dr)
        {
            // Column reading is left to the IdleFileResultItem DataRow constructor.
            return new IdleFileResultItem(dr);
        }
    }
}
