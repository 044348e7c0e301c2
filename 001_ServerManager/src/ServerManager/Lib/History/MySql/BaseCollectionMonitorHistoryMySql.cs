/*
 * Stores and reads monitor results whose rows carry a per-item key, using the table, query and
 * escaping helpers of HistoryMySql. Writes enter through Append(BaseResult), which handles three
 * cases: one keyed item, a collection of items, or any other result, which it hands to the base
 * class. Each item becomes one INSERT built by the virtual GetInsertStatement. Reads run the keyed
 * queries from MySqlResources and turn each row into an item through ReadResult, which subclasses
 * supply. A MySQL error equal to OBJECT_NOT_FOUND is treated as a missing table: reads return an
 * empty list, and writes call CreateTable and try again.
 */
using System;
using System.Collections.Generic;

using ServerManager.Lib.Data.MySQL;
using System.Data;
using MySql.Data.MySqlClient;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.History.MySql
{
	public abstract class BaseCollectionMonitorHistoryMySql : HistoryMySql, ICollectionMonitorHistory, IHistory
	{
		#region Constructors

        public BaseCollectionMonitorHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

		#region ICollectionMonitorHistory Members

		/// <summary>
		/// Overload resolution picks the protected Append(BaseCollectionMonitorResultItem) helper,
		/// the more specific match, so a failed insert reaches the caller instead of being reported
		/// to observer.
		/// </summary>
		public virtual void Log(string netName, ServerManager.Lib.Monitors.MonitorStates monitorState, string message)
		{
            Append(new BaseCollectionMonitorResultItem(netName, monitorState, message));
		}

        /// <summary>
        /// A maxRowCount of -1 means no row limit; any other value goes into the query as given.
        /// </summary>
        public List<BaseCollectionMonitorResultItem> GetHistory(string netName, bool hideInfoResults, int maxRowCount)
        {
            // With no filter and no limit, the plain keyed query returns the same rows, so that
            // overload is reused.
            if (!hideInfoResults && maxRowCount == -1)
                return GetHistory(netName);
            
            List<BaseCollectionMonitorResultItem> items = new List<BaseCollectionMonitorResultItem>();
            
            try
            {
                // Format arguments are {0} row count, {1} table and {2} escaped key. Example:
                // hideInfoResults true and maxRowCount -1 picks the _TRIGGER query with
                // int.MaxValue as its count; false and 50 picks QUERY_COLLECTION_TOP_DESC with 50.
                string sqlFormat = hideInfoResults ? MySqlResources.QUERY_COLLECTION_TOP_DESC_TRIGGER : MySqlResources.QUERY_COLLECTION_TOP_DESC;
                string sql = string.Format(sqlFormat, maxRowCount == -1 ? int.MaxValue : maxRowCount, table, EscapeString(netName, 260));

                // Each row is read by the subclass's ReadResult, and the cast fails if that
                // returns anything other than a BaseCollectionMonitorResultItem.
                foreach (DataRow dr in ExecuteQuery(sql).Rows)
                    items.Add((BaseCollectionMonitorResultItem)ReadResult(dr));
            }
            catch (MySqlException e)
            {
                // A missing table means nothing has been stored yet, so an empty list is returned;
                // any other MySQL error is rethrown.
                if (e.Number != OBJECT_NOT_FOUND)
                    throw;
            }

            return items;
        }

		/// <summary>
		/// Returns every row stored for the key, with the same missing-table handling as the
		/// filtered overload.
		/// </summary>
		public List<BaseCollectionMonitorResultItem> GetHistory(string key)
		{
			List<BaseCollectionMonitorResultItem> items = new List<BaseCollectionMonitorResultItem>();

			try
			{
				string sql = string.Format(MySqlResources.QUERY_COLLECTION, table, EscapeString(key, 260));

				foreach (DataRow dr in ExecuteQuery(sql).Rows)
					items.Add((BaseCollectionMonitorResultItem)ReadResult(dr));
			}
			catch (MySqlException e)
			{
				if (e.Number != OBJECT_NOT_FOUND)
					throw;
			}

			return items;
		}

		/// <summary>
		/// The date filter runs in memory: all rows for the key are fetched, and only those whose
		/// StartTime passes dtCfg.IsMatch are kept.
		/// </summary>
		public List<BaseCollectionMonitorResultItem> GetRange(string key, DateCriteriaCfg dtCfg)
		{
			List<BaseCollectionMonitorResultItem> items = new List<BaseCollectionMonitorResultItem>();

			try
			{
				string sql = string.Format(MySqlResources.QUERY_COLLECTION, table, EscapeString(key, 260));

				foreach (DataRow dr in ExecuteQuery(sql).Rows)
				{
					BaseCollectionMonitorResultItem item = (BaseCollectionMonitorResultItem)ReadResult(dr);

					if (dtCfg.IsMatch(item.StartTime))
						items.Add(item);
				}
			}
			catch (MySqlException e)
			{
				if (e.Number != OBJECT_NOT_FOUND)
					throw;
			}

			return items;
		}
		#endregion

		#region Overridden Methods
		/// <summary>
		/// The three cases are checked in order: a single item goes to the keyed insert, a result
		/// that is not a collection goes to the base class, and a collection is written as below.
		/// Errors on the single-item path are reported through observer, not thrown.
		/// </summary>
		public override void Append(BaseResult baseResult)
		{
            BaseCollectionMonitorResultItem singleResult = baseResult as BaseCollectionMonitorResultItem;

			if (singleResult != null)
			{
				try
				{
                    Append(singleResult);
				}
				catch (Exception exception)
				{
					observer.Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, exception.Message));
				}
				return;
			}

            BaseCollectionMonitorResult collectionResult = baseResult as BaseCollectionMonitorResult;
			if (collectionResult == null)
			{
				base.Append(baseResult);
				return;
			}

			try
			{
				// A null or empty item list still produces one row. That row uses INSERT_GENERIC,
				// which takes no key, and is filled from the collection's own times, state and
				// message.
				if (collectionResult.Items == null || collectionResult.Items.Count == 0)
				{
					string sql = null;

					sql = MySqlResources.INSERT_GENERIC;

					sql = string.Format(sql, table, MySQLBase.FormatDateTime(collectionResult.StartTime),
						MySQLBase.FormatDateTime(collectionResult.EndTime),
                        (byte)collectionResult.MonitorState,
                        EscapeString(collectionResult.SaveMessage, 1024));

					ExecuteQuery(sql);
				}
				else
				{
					// For a FileConsolidationResult, the Target is appended before the items, so
					// it is written first.
					FileConsolidationResult fcr = collectionResult as FileConsolidationResult;
					if (fcr != null)
						Append(fcr.Target);

					foreach (BaseCollectionMonitorResultItem item in collectionResult.Items)
						Append(item);
				}
			}
			catch (MySqlException exception)
			{
				// This handler only deals with a missing table. Other MySQL errors are rethrown,
				// and because sibling catch clauses do not catch them, they reach the caller.
				if (exception.Number != OBJECT_NOT_FOUND)
					throw;

                // After CreateTable, the whole write is repeated from the start, and a failure
                // during the retry is only reported.
                CreateTable();
                try
                {
                    if (collectionResult.Items == null || collectionResult.Items.Count == 0)
                    {
                        string sql = null;

                        sql = MySqlResources.INSERT_GENERIC;

                        sql = string.Format(sql, table, MySQLBase.FormatDateTime(collectionResult.StartTime),
                            MySQLBase.FormatDateTime(collectionResult.EndTime),
                            (byte)collectionResult.MonitorState,
                            EscapeString(collectionResult.SaveMessage, 1024));

                        ExecuteQuery(sql);
                    }
                    else
                    {
                        FileConsolidationResult fcr 
                            = collectionResult as FileConsolidationResult;
                        if (fcr != null)
                            Append(fcr.Target);

                        foreach (BaseCollectionMonitorResultItem item in collectionResult.Items)
                            Append(item);
                    }
                }
                catch (Exception ex)
                {
					observer.Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
                }
            }
			catch (Exception exception)
			{
				observer.Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, exception.Message));
			}
		}
		#endregion

		#region Helpers

		/// <summary>
		/// Builds the statement once. If the table is missing, it creates the table and runs the
		/// same statement one more time; any failure after that propagates.
		/// </summary>
		protected void Append(BaseCollectionMonitorResultItem item)
		{
			string sql = GetInsertStatement(item);

			try
			{
				ExecuteQuery(sql);
			}
			catch (MySqlException exception)
			{
				if (exception.Number != OBJECT_NOT_FOUND)
					throw;
				CreateTable();
				ExecuteQuery(sql);
			}
		}

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_COLLECTION;
        }

        /// <summary>
        /// Format arguments after the table are {1} start, {2} end, {3} state as a byte, {4}
        /// message through EscapeString with 1024 and {5} key through EscapeString with 260.
        /// Subclasses that add columns override this and fall back here for other item types.
        /// </summary>
        protected virtual string GetInsertStatement(BaseCollectionMonitorResultItem item)
        {
            return string.Format(
                MySqlResources.INSERT_COLLECTION,
                table,
                MySQLBase.FormatDateTime(item.StartTime),
                MySQLBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260));
        }
		#endregion
	}
}
