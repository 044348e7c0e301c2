/*
 * Saves and reloads text log consolidation results in a MySQL history table, one row per
 * collection item. The base class runs the CREATE_TABLE_TEXT_LOG_CONSOLIDATION statement and
 * builds an insert for each item through GetInsertStatement. It rebuilds items from loaded rows
 * through ReadResult.
 */
using System;
using System.Data;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Data.MySQL;

namespace ServerManager.Lib.History.MySql
{
    /// <summary>
    /// Class TextLogConsolidationHistoryMySql.
    /// </summary>
    public class TextLogConsolidationHistoryMySql : BaseCollectionMonitorHistoryMySql
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextLogConsolidationHistoryMySql" /> class.
        /// </summary>
        /// <param name="dataProviderCfg">The data provider config.</param>
        /// <param name="container">The container.</param>
        /// <param name="observer">The observer.</param>
        public TextLogConsolidationHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        /// <summary>
        /// Gets the create statement.
        /// </summary>
        /// <returns></returns>
        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_TEXT_LOG_CONSOLIDATION;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <param name="baseItem">The item.</param>
        /// <returns></returns>
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            // The cast yields null for a null or differently typed item, and that item is then
            // written by the base class insert.
            TextLogConsolidationResultItem item = baseItem as TextLogConsolidationResultItem;
            // Twelve arguments fill the resource by position: {0} table, {1} start, {2} end, {3}
            // state byte, {4} message, {5} key and {6} file name. The downloaded, filtered and
            // written entry counts follow as {7} to {9}, then From and LastKnownLength as {10} and
            // {11}. Only the three strings are escaped.
            if (item == null)
                return base.GetInsertStatement(baseItem);
            else
                return String.Format(MySqlResources.INSERT_TEXT_LOG_CONSOLIDATION,
                    table,
                    MySQLBase.FormatDateTime(item.StartTime),
                    MySQLBase.FormatDateTime(item.EndTime),
                    (byte)item.MonitorState,
                    EscapeString(item.SaveMessage, 1024),
                    EscapeString(item.Key, 260),
                    EscapeString(item.FileName, 260),
                    item.NumberOfEntriesDownloaded,
                    item.NumberOfEntriesFiltered,
                    item.NumberOfEntriesWritten,
                    item.From,
                    item.LastKnownLength);
        }

        /// <summary>
        /// Reads the result.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <returns></returns>
        protected override BaseResult ReadResult(DataRow dr)
        {
            // Column reading is left to the TextLogConsolidationResultItem DataRow constructor.
            return new TextLogConsolidationResultItem(dr);
        }
    }
}
