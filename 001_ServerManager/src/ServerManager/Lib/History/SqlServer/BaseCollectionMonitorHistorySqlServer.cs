/*
 * This is the shared SQL Server history store for monitors whose results are collections of keyed
 * items. Writes flow through Append. A single item becomes one row built by the virtual
 * GetInsertStatement, and a collection with items becomes one row per item. An empty collection
 * becomes a single generic summary row. Reads filter by network name and turn each row into an
 * item through the subclass's ReadResult. SQL error 208 (missing table) yields an empty list on
 * read, and on write it triggers CreateTable and one retry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ServerManager.Lib.Data;
using System.Data.SqlClient;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Monitors.ServerMonitors.ProcessResources;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;

namespace ServerManager.Lib.History.SqlServer
{
	public abstract class BaseCollectionMonitorHistorySqlServer : HistorySqlServer, ICollectionMonitorHistory
	{
        #region Constructors

        public BaseCollectionMonitorHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

		#endregion

        #region ICollectionMonitorHistory Members

        /// <summary>
        /// The new item goes straight to the protected item overload, because that overload is the
        /// closer match. Errors other than a missing table therefore reach the caller, not the
        /// observer.
        /// </summary>
        public virtual void Log(string key, MonitorStates monitorState, string message)
        {
            Append(new BaseCollectionMonitorResultItem(key, monitorState, message));
        }

        /// <summary>
        /// Returns at most maxRowCount rows through the TOP/DESC templates. hideInfoResults picks
        /// the variant named TRIGGER, and -1 means no limit.
        /// </summary>
        public List<BaseCollectionMonitorResultItem> GetHistory(string netName, bool hideInfoResults, int maxRowCount)
        {
            // With no limit and nothing hidden, the plain query does the same job, so the call is
            // delegated to it.
            if (!hideInfoResults && maxRowCount == -1) return GetHistory(netName);
            // Example: hideInfoResults true and maxRowCount -1 give a TOP query of 2147483647,
            // which in effect returns every row.
            if (maxRowCount == -1) maxRowCount = int.MaxValue;

            List<BaseCollectionMonitorResultItem> items = new List<BaseCollectionMonitorResultItem>();
            try
            {
                string query = (hideInfoResults) ? SqlServerResources.QUERY_COLLECTION_TOP_DESC_TRIGGER : SqlServerResources.QUERY_COLLECTION_TOP_DESC;
                // The placeholders are {0} row count, {1} table and {2} escaped network name, and
                // the two templates must keep that order.
                query = string.Format(query, maxRowCount, table, EscapeString(netName, 260));
                DataTable dt = ExecuteQuery(query);
                foreach (DataRow dr in dt.Rows)
                {
                    // The cast requires ReadResult to return a BaseCollectionMonitorResultItem.
                    // Any other type throws InvalidCastException, which the SqlException handler
                    // does not catch.
                    items.Add((BaseCollectionMonitorResultItem)ReadResult(dr));
                }
            }
            catch (SqlException sqlEx)
            {
                // Invalid object name...
                if (sqlEx.Number != 208) throw;
            }
            return items;

        }

        public List<BaseCollectionMonitorResultItem> GetHistory(string netName)
        {
            List<BaseCollectionMonitorResultItem> items = new List<BaseCollectionMonitorResultItem>();
            try
            {
                // In this template, {0} is the table and {1} is the network name.
                string query = string.Format(SqlServerResources.QUERY_COLLECTION, table, EscapeString(netName, 260));
                DataTable dt = ExecuteQuery(query);
                foreach (DataRow dr in dt.Rows)
                {
                    items.Add((BaseCollectionMonitorResultItem)ReadResult(dr));
                }
            }
            catch (SqlException sqlEx)
            {
                // Invalid object name...
                if (sqlEx.Number != 208) throw;
            }
            return items;

        }

        /// <summary>
        /// Date filtering happens in memory after every row for netName has been fetched, so the
        /// cost grows with the whole history, not with the size of the range.
        /// </summary>
        public List<BaseCollectionMonitorResultItem> GetRange(string netName, DateCriteriaCfg dtCfg)
        {
            List<BaseCollectionMonitorResultItem> items = new List<BaseCollectionMonitorResultItem>();
            try
            {
                string query = string.Format(SqlServerResources.QUERY_COLLECTION, table, EscapeString(netName, 260));
                DataTable dt = ExecuteQuery(query);
                foreach (DataRow dr in dt.Rows)
                {
                    BaseCollectionMonitorResultItem baseColResult = (BaseCollectionMonitorResultItem)ReadResult(dr);
                    // Only StartTime is tested. An item that starts outside the range is left out,
                    // even if it ends inside it.
                    if (dtCfg.IsMatch(baseColResult.StartTime)) items.Add(baseColResult);
                }
            }
            catch (SqlException sqlEx)
            {
                // Invalid object name...
                if (sqlEx.Number != 208) throw;
            }
            return items;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Dispatches on the runtime type: a single item, a collection result, or anything else,
        /// which the base HistorySqlServer stores.
        /// </summary>
        public override void Append(BaseResult baseResult)
        {
            BaseCollectionMonitorResultItem baseColResltItem = baseResult as BaseCollectionMonitorResultItem;
            if (baseColResltItem != null)
            {
                try
                {
                    // This resolves to the protected item overload, which retries once after
                    // recreating a missing table. Whatever still fails is reported to the observer
                    // instead of being thrown.
                    Append(baseColResltItem);
                }
                catch (Exception ex)
                {
                    observer.Status(Priority.Error, string.Format(Properties.Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
                }
                return;
            }

            BaseCollectionMonitorResult baseColResult = baseResult as BaseCollectionMonitorResult;
            // Results that are neither items nor collections go to the base store unchanged.
            if (baseColResult == null) { base.Append(baseResult); return; }

            try
            {
                // A collection with no items still leaves one row. It holds the result's own
                // start, end, state and message, filling the generic template's five placeholders.
                if (baseColResult.Items == null || baseColResult.Items.Count == 0)
                {
                    string sqlQuery = null;
                    sqlQuery = SqlServerResources.INSERT_GENERIC;

                    sqlQuery = string.Format(sqlQuery
                        , table
                        , FormatDateTime(baseColResult.StartTime)
                        , FormatDateTime(baseColResult.EndTime)
                        , (byte)baseColResult.MonitorState
                        , EscapeString(baseColResult.SaveMessage, 1024)
                    );

                    ExecuteQuery(sqlQuery);
                }
                else
                {
                    // For a file consolidation result, its Target is passed to Append before the
                    // items, so that write happens first.
                    FileConsolidationResult fcr = baseColResult as FileConsolidationResult;
                    if (fcr != null)
                    {
                        Append(fcr.Target);
                    }
                    // Each item is inserted separately. If one fails partway, the loop stops, and
                    // the items before it are already stored.
                    foreach (BaseCollectionMonitorResultItem item in baseColResult.Items)
                    {
                        Append(item);
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                // Invalid object name...
                if (sqlEx.Number != 208) throw;

                // Recreate
                CreateTable();

                // Retry
                try
                {
                    // This runs when the generic insert failed with error 208, or an item insert
                    // still failed after its own retry, and the table has just been recreated. The
                    // whole write is repeated once, and a second failure of any kind goes only to
                    // the observer. A non-208 SqlException from the first attempt is rethrown to
                    // the caller, because the sibling catch below does not see it.
                    if (baseColResult.Items == null || baseColResult.Items.Count == 0)
                    {
                        string sqlQuery = null;
                        sqlQuery = SqlServerResources.INSERT_GENERIC;

                        sqlQuery = string.Format(sqlQuery
                            , table
                            , FormatDateTime(baseColResult.StartTime)
                            , FormatDateTime(baseColResult.EndTime)
                            , (byte)baseColResult.MonitorState
                            , EscapeString(baseColResult.SaveMessage, 1024)
                        );

                        ExecuteQuery(sqlQuery);
                    }
                    else
                    {
                        FileConsolidationResult fcr = baseColResult as FileConsolidationResult;
                        if (fcr != null)
                        {
                            Append(fcr.Target);
                        }
                        foreach (BaseCollectionMonitorResultItem item in baseColResult.Items)
                        {
                            Append(item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    observer.Status(Priority.Error, string.Format(Properties.Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
                }
            }
            catch (Exception ex)
            {
                // Non-SQL failures of the first attempt are reported to the observer, not thrown.
                observer.Status(Priority.Error, string.Format(Properties.Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
            }
        }

        /// <summary>
        /// Writes one row and, if the table is missing, recreates it and retries once. A second
        /// failure, or any other error, propagates to the caller.
        /// </summary>
        protected void Append(BaseCollectionMonitorResultItem item)
        {
            // The statement is built once, outside the try, so the retry sends exactly the same
            // text.
            string query = GetInsertStatement(item);
            try
            {
                ExecuteQuery(query);
            }
            catch (SqlException sqlEx)
            {
                // Invalid object name...
                if (sqlEx.Number != 208) throw;

                // Recreate table...
                CreateTable();

                // Retry
                ExecuteQuery(query);
            }
        }

        /// <summary>
        /// This is the default layout for subclasses that do not override it, such as the event log
        /// monitor, event log backup and SSL certificate stores.
        /// </summary>
        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_COLLECTION;
        }

        /// <summary>
        /// Fallback insert for a plain item: {0} table, {1} start, {2} end, {3} state as its
        /// numeric value, {4} message with limit 1024 and {5} key with limit 260. Subclass
        /// overrides call this when an item is not of their own type.
        /// </summary>
        protected virtual string GetInsertStatement(BaseCollectionMonitorResultItem item)
        {
            return string.Format(SqlServerResources.INSERT_COLLECTION
                , table
                , FormatDateTime(item.StartTime)
                , FormatDateTime(item.EndTime)
                , (byte)item.MonitorState
                , EscapeString(item.SaveMessage, 1024)
                , EscapeString(item.Key, 260)
            );
        }

        #endregion
    }
}
