/*
 * Saves collection-monitor results, where one run yields many keyed items, to an Oracle table and
 * reads them back by key. Writes go through Append, which saves each item as its own row through
 * the protected item overload, or saves one generic row when a result has no items. When the table
 * is missing, Append creates it and repeats the write. Reads format a query with the table and
 * escaped key and turn each row into an item with the subclass's ReadResult. Subclasses add
 * columns by overriding GetCreateStatement and GetInsertStatement together.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System;
	using System.Collections.Generic;
	using global::Oracle.DataAccess.Client;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
	using ServerManager.Lib.Properties;

	public abstract class BaseCollectionMonitorHistoryOracle : HistoryOracle, ICollectionMonitorHistory, IHistory
	{
		public BaseCollectionMonitorHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}

		/// <summary>
		/// The argument's static type makes overload resolution pick the protected
		/// Append(BaseCollectionMonitorResultItem), so the row is written directly and any Oracle
		/// error other than OBJECT_NOT_FOUND reaches the caller.
		/// </summary>
		public virtual void Log(string key, MonitorStates monitorState, string message)
		{
			this.Append(new BaseCollectionMonitorResultItem(key, monitorState, message));
		}

		/// <summary>
		/// A maxRowCount of -1 means no limit. With no filter and no limit this hands off to
		/// GetHistory(key); otherwise hideInfoResults picks the TRIGGER query and -1 becomes
		/// int.MaxValue. For example, (false, 50) runs QUERY_COLLECTION_TOP_DESC with 50, and
		/// (true, -1) runs QUERY_COLLECTION_TOP_DESC_TRIGGER with 2147483647.
		/// </summary>
		public List<BaseCollectionMonitorResultItem> GetHistory(string key, bool hideInfoResults, int maxRowCount)
		{
			if (!hideInfoResults && -1 == maxRowCount)
			{
				return this.GetHistory(key);
			}

			List<BaseCollectionMonitorResultItem> lighHistoryItems = new List<BaseCollectionMonitorResultItem>();

			try
			{
				string sql = hideInfoResults
					? OracleResources.QUERY_COLLECTION_TOP_DESC_TRIGGER
					: OracleResources.QUERY_COLLECTION_TOP_DESC;
				// Placeholder order in both templates: {0} row count, {1} table, {2} key passed
				// through EscapeString with 260.
				sql = string.Format(sql, maxRowCount == -1 ? int.MaxValue : maxRowCount, this.table, EscapeString(key, 260));

				foreach (System.Data.DataRow dr in this.ExecuteQuery(sql).Rows)
				{
					// The cast works only if the subclass's ReadResult returns a
					// BaseCollectionMonitorResultItem; an InvalidCastException is not caught here.
					lighHistoryItems.Add((BaseCollectionMonitorResultItem)this.ReadResult(dr));
				}
			}
			catch (OracleException ex)
			{
				// Only OBJECT_NOT_FOUND is absorbed, so reading before anything was written yields
				// an empty list; every other Oracle error is rethrown.
				if (ex.Number != OBJECT_NOT_FOUND)
				{
					throw;
				}
			}

			return lighHistoryItems;
		}

		/// <summary>
		/// Returns every stored row for the key, in the order QUERY_COLLECTION gives, with no count
		/// or state filter.
		/// </summary>
		public List<BaseCollectionMonitorResultItem> GetHistory(string key)
		{
			List<BaseCollectionMonitorResultItem> lighHistoryItems = new List<BaseCollectionMonitorResultItem>();

			try
			{
				string sql = string.Format(OracleResources.QUERY_COLLECTION, this.table, EscapeString(key, 260));

				foreach (System.Data.DataRow dr in this.ExecuteQuery(sql).Rows)
				{
					lighHistoryItems.Add((BaseCollectionMonitorResultItem)this.ReadResult(dr));
				}
			}
			catch (OracleException ex)
			{
				if (ex.Number != OBJECT_NOT_FOUND)
				{
					throw;
				}
			}

			return lighHistoryItems;
		}

		/// <summary>
		/// The date filter runs in memory: all rows for the key are fetched and only those whose
		/// StartTime passes dtCfg.IsMatch are kept, so a narrow range still reads the whole key
		/// history.
		/// </summary>
		public List<BaseCollectionMonitorResultItem> GetRange(string key, DateCriteriaCfg dtCfg)
		{
			List<BaseCollectionMonitorResultItem> lighHistoryItems = new List<BaseCollectionMonitorResultItem>();

			try
			{
				string sql = string.Format(OracleResources.QUERY_COLLECTION, this.table, EscapeString(key, 260));

				foreach (System.Data.DataRow dr in this.ExecuteQuery(sql).Rows)
				{
					BaseCollectionMonitorResultItem item = (BaseCollectionMonitorResultItem)this.ReadResult(dr);
					if (dtCfg.IsMatch(item.StartTime))
					{
						lighHistoryItems.Add(item);
					}
				}
			}
			catch (OracleException ex)
			{
				if (ex.Number != OBJECT_NOT_FOUND)
				{
					throw;
				}
			}

			return lighHistoryItems;
		}

		/// <summary>
		/// Dispatches on runtime type. A single item becomes one row, a non-collection result goes
		/// to HistoryOracle.Append, and a collection result becomes either one generic row or one
		/// row per item.
		/// </summary>
		public override void Append(BaseResult baseResult)
		{
			BaseCollectionMonitorResultItem item = baseResult as BaseCollectionMonitorResultItem;
			if (null != item)
			{
				try
				{
					// This resolves to the protected item overload, not back to this method,
					// because item's static type is more specific; any failure is reported through
					// the observer only.
					this.Append(item);
				}
				catch (Exception ex)
				{
					this.observer.Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
				}

				return;
			}

			BaseCollectionMonitorResult collectionResult = baseResult as BaseCollectionMonitorResult;
			if (null == collectionResult)
			{
				base.Append(baseResult);
				return;
			}

			try
			{
				// A null or empty item list is still recorded as one INSERT_GENERIC row holding
				// the result's own times, state and message, with no key.
				if (collectionResult.Items == null || 0 == collectionResult.Items.Count)
				{
					string sqlInsert = null;

					sqlInsert = OracleResources.INSERT_GENERIC;

					sqlInsert = string.Format(sqlInsert,
						this.table,
						OracleBase.FormatDateTime(collectionResult.StartTime),
						OracleBase.FormatDateTime(collectionResult.EndTime),
						(byte)collectionResult.MonitorState,
						EscapeString(collectionResult.SaveMessage, 1024));

					this.ExecuteQuery(sqlInsert);
				}
				else
				{
					FileConsolidationResult concolidationResult = collectionResult as FileConsolidationResult;
					// A file-consolidation result has its Target appended before its items.
					if (null != concolidationResult)
					{
						this.Append(concolidationResult.Target);
					}

					foreach (BaseCollectionMonitorResultItem iItem in collectionResult.Items)
					{
						this.Append(iItem);
					}
				}
			}
			catch (OracleException oex)
			{
				// A rethrown Oracle error leaves the method, because the catch (Exception) below
				// does not see exceptions raised inside a sibling catch block.
				if (oex.Number != OBJECT_NOT_FOUND)
				{
					throw;
				}
				// OBJECT_NOT_FOUND is treated as a missing table. The table is created and the
				// whole write repeated once, and a failure of the repeat is reported, not thrown.
				this.CreateTable();

				try
				{
					if (collectionResult.Items == null || 0 == collectionResult.Items.Count)
					{
						string sqlInsert = null;

						sqlInsert = OracleResources.INSERT_GENERIC;

						sqlInsert = string.Format(sqlInsert,
							this.table,
							OracleBase.FormatDateTime(collectionResult.StartTime),
							OracleBase.FormatDateTime(collectionResult.EndTime),
							(byte)collectionResult.MonitorState,
							EscapeString(collectionResult.SaveMessage, 1024));

						this.ExecuteQuery(sqlInsert);
					}
					else
					{
						FileConsolidationResult concolidationResult = collectionResult as FileConsolidationResult;
						if (null != concolidationResult)
						{
							this.Append(concolidationResult.Target);
						}

						foreach (BaseCollectionMonitorResultItem iItem in collectionResult.Items)
						{
							this.Append(iItem);
						}
					}
				}
				catch (Exception ex)
				{
					this.observer.Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
				}
			}
			catch (Exception exc)
			{
				// Non-Oracle failures from the first attempt are reported to the observer and
				// never reach the caller.
				this.observer.Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, exc.Message));
			}
		}

		/// <summary>
		/// The statement is built once, so the retry after CreateTable runs exactly the same text.
		/// A failed retry, or any Oracle error other than OBJECT_NOT_FOUND, propagates.
		/// </summary>
		protected void Append(BaseCollectionMonitorResultItem item)
		{
			string sql = this.GetInsertStatement(item);

			try
			{
				this.ExecuteQuery(sql);
			}
			catch (OracleException ex)
			{
				if (ex.Number != OBJECT_NOT_FOUND)
				{
					throw;
				}
				this.CreateTable();
				this.ExecuteQuery(sql);
			}
		}

		protected override string GetCreateStatement()
		{
			return OracleResources.CREATE_TABLE_COLLECTION;
		}

		/// <summary>
		/// Writes the base collection columns: {0} table, {1} start, {2} end, {3} state as a byte,
		/// {4} message with 1024, {5} key with 260. Subclass overrides fall back here when given an
		/// item that is not of their own type.
		/// </summary>
		protected virtual string GetInsertStatement(BaseCollectionMonitorResultItem item)
		{
			return string.Format(OracleResources.INSERT_COLLECTION,
				this.table,
				OracleBase.FormatDateTime(item.StartTime),
				OracleBase.FormatDateTime(item.EndTime),
				(byte)item.MonitorState,
				EscapeString(item.SaveMessage, 1024),
				EscapeString(item.Key, 260));
		}
	}
}
