/*
 * Stores and reads run history for one monitor host/template pair, auto configurator or report in
 * an Oracle table. The table's name is looked up, or registered, in a matching index table when
 * the object is built. Each constructor sets just one of container, autoConfigCfg or reportCfg,
 * and that choice decides which index row the load, clear and truncate paths touch. Appends create
 * the table and its sequence when the insert fails with the not-found error, while reads treat
 * that error as an empty history. Subclasses can change the table layout, the insert text and how
 * rows are read through the virtual statement and ReadResult members.
 */
using System.Collections.Generic;
using System.Data;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib.History.Oracle
{
	public class HistoryOracle : OracleBase, IHistory
	{
		/// <summary>
		/// Kept for its Unicode flag, which CreateTable reads when it builds the table.
		/// </summary>
		protected OracleDataProviderCfg dataProviderCfg;
		/// <summary>
		/// Only one of these three is non-null per instance, set by the constructor used; Clear and
		/// Truncate test each for null to pick the index row to delete.
		/// </summary>
		protected HostTemplateContainer container;
		protected AutoConfigCfg autoConfigCfg;
		protected ReportCfg reportCfg;

		/// <summary>
		/// Per-entity history table name, filled in by one of the Load*TableName methods during
		/// construction and used in every statement below.
		/// </summary>
		protected string table;
		/// <summary>
		/// Receives the errors that Append and Import report instead of throwing.
		/// </summary>
		protected IStatus observer;

		/// <summary>
		/// Construction opens a connection and may insert an index row, because LoadTableName
		/// registers the pair when none exists yet.
		/// </summary>
		public HistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg)
		{
			this.dataProviderCfg = dataProviderCfg;
			this.container = container;
			this.observer = observer;

			LoadTableName();
		}

		public HistoryOracle(OracleDataProviderCfg dataProviderCfg, AutoConfigCfg autoConfigCfg, IStatus observer)
			: base(dataProviderCfg)
		{
			this.dataProviderCfg = dataProviderCfg;
			this.autoConfigCfg = autoConfigCfg;
			this.observer = observer;

			LoadAutoConfigTableName();
		}

		public HistoryOracle(OracleDataProviderCfg dataProviderCfg, ReportCfg reportCfg, IStatus observer)
			: base(dataProviderCfg)
		{
			this.dataProviderCfg = dataProviderCfg;
			this.reportCfg = reportCfg;
			this.observer = observer;

			LoadReportTableName();
		}

		/// <summary>
		/// Location and TableName both return the same table name.
		/// </summary>
		public string Location
		{
			get { return table; }
		}

		public string TableName
		{
			get { return table; }
		}

        /// <summary>
        /// Builds the insert first so that, if the table is missing, the same statement can be
        /// retried after CreateTable. Oracle errors other than not-found are rethrown to the
        /// caller, while any other failure, and a failed retry, is only reported to the observer.
        /// </summary>
        public virtual void Append(BaseResult result)
        {
            string insertSql = null;
            try
            {
                insertSql = GetInsertStatement(result);
                ExecuteQuery(insertSql);
            }
            catch (global::Oracle.DataAccess.Client.OracleException ex)
            {
                // insertSql is still null when GetInsertStatement itself threw, so there is
                // nothing to retry.
                if (insertSql != null && ex.Number == OBJECT_NOT_FOUND) // object not found
                {
                    CreateTable();
                    try
                    {
                        ExecuteQuery(insertSql);
                    }
                    catch (System.Exception ex2)
                    {
                        observer.Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, ex2.Message));
                    }
                }
                else
                {
                    throw;
                }
            }
            catch (System.Exception ex)
            {
                observer.Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
            }
        }

		public void Log(MonitorStates monitorState, string message)
		{
			Append(new MonitorResult(monitorState, message));
		}

		public void Log(AutoConfigStates autoConfigState, string message)
		{
			Append(new AutoConfigResult(autoConfigState, message));
		}

		public void Log(ReportStates reportState, string message)
		{
			Append(new ReportResult(reportState, message));
		}

		/// <summary>
		/// Drops the table and its sequence and removes the index row in one transaction; any
		/// failure rolls back and is swallowed, and the connection is closed either way.
		/// </summary>
		public void Clear()
		{
			BeginTransaction();

			try
			{
				DropTable(table);
				DropSequence(string.Format(OracleResources.SEQUENCE_INDEX_ITEM, table));
				if (container != null)
					Execute(string.Format(OracleResources.DELETE_FROM_INDEX_M, container.HostCfg.Id, container.TemplateCfg.Id));
				if (autoConfigCfg != null)
					Execute(string.Format(OracleResources.DELETE_FROM_INDEX_AC, autoConfigCfg.Id));
				if (reportCfg != null)
					Execute(string.Format(OracleResources.DELETE_FROM_INDEX_RPT, reportCfg.Id));
				CommitTransaction();
			}
			catch (System.Exception)
			{
				Rollback();
			}
			finally
			{
				Close();
			}
		}

		public List<BaseResult> GetHistory()
		{
			List<BaseResult> records = new List<BaseResult>();

            try
            {
                // A missing table means nothing has been logged yet, so not-found yields an empty
                // list.
                string sql = string.Format(OracleResources.QUERY_ALL_RECORDS, table);
                foreach (DataRow dr in ExecuteQuery(sql).Rows)
                {
                    records.Add(ReadResult(dr));
                }
            }
            catch (global::Oracle.DataAccess.Client.OracleException ex)
            {
                if (ex.Number != OBJECT_NOT_FOUND) // object not found
                {
                    throw;
                }
            }

			return records;
		}

		/// <summary>
		/// A maxRowCount of -1 means no limit. For example, hideInfoResults false with 50 formats
		/// QUERY_GENERIC_TOP_DESC with 50 and the table, while true with -1 on a monitor picks the
		/// TRIGGER variant with int.MaxValue.
		/// </summary>
		public List<BaseResult> GetHistory(bool hideInfoResults, int maxRowCount)
		{
			if (!hideInfoResults && maxRowCount == -1)
				return GetHistory();

			// The statement below leaves out a monitor's OK only: an auto configurator's info rows are its successful runs.
			if (hideInfoResults && autoConfigCfg != null)
				return HistoryFactory.AutoConfigFailures(GetHistory(), maxRowCount);

			List<BaseResult> records = new List<BaseResult>();
            try
            {
                string sql = hideInfoResults ? 
                    OracleResources.QUERY_GENERIC_TOP_DESC_TRIGGER : 
                    OracleResources.QUERY_GENERIC_TOP_DESC;
                sql = string.Format(sql, maxRowCount == -1 ? int.MaxValue : maxRowCount, table);
                foreach (DataRow dr in ExecuteQuery(sql).Rows)
                {
                    records.Add(ReadResult(dr));
                }
            }
            catch (global::Oracle.DataAccess.Client.OracleException ex)
            {
                if (ex.Number != OBJECT_NOT_FOUND) // object not found
                {
                    throw;
                }
            }
            return records;
		}

		/// <summary>
		/// Reads every row and filters each row's start time in memory with dcCfg.IsMatch, so the
		/// whole table is fetched whatever the criteria.
		/// </summary>
		public List<BaseResult> GetHistory(DateCriteriaCfg dcCfg)
		{
			List<BaseResult> records = new List<BaseResult>();

            try
            {
                string sql = string.Format(OracleResources.QUERY_ALL_RECORDS, table);
                foreach (DataRow dr in ExecuteQuery(sql).Rows)
                {
                    BaseResult h = ReadResult(dr);
                    if (dcCfg.IsMatch(h.StartTime))
                        records.Add(h);
                }
            }
            catch (global::Oracle.DataAccess.Client.OracleException ex)
            {
                if (ex.Number != OBJECT_NOT_FOUND) // object not found
                {
                    throw;
                }
            }
			return records;
		}
		/// <summary>
		/// Appends records one at a time; a failing record is reported and skipped so the rest
		/// still import, and a rethrown Oracle error from Append lands in the inner catch.
		/// </summary>
		public void Import(List<BaseResult> records)
		{
			try
			{
				foreach (BaseResult record in records)
				{
					try
					{
						Append(record);
					}
					catch (System.Exception ex)
					{
						observer.Status(Priority.Error, string.Format("Unable to import history.  {0}", ex.Message));
					}
				}
			}
			catch (System.Exception ex)
			{
				observer.Status(Priority.Error, string.Format("Unable to import history.  {0}", ex.Message));
			}
		}

		/// <summary>
		/// Returns 0 when the table does not exist. After deleting rows older than minDT it asks
		/// for the latest remaining row; if none is left it drops the table and sequence and
		/// removes the index row, without the transaction that Clear uses.
		/// </summary>
		public int Truncate(System.DateTime minDT)
		{
			if (!TableExists(table))
				return 0;

			string sql = string.Format(OracleResources.DELETE_OLD_ENTRIES, table, FormatDateTime(minDT));
			int recordsDeleted = ExecuteNonQuery(sql);

			if (IsEmpty)
			{
				DropTable(table);
				DropSequence(string.Format(OracleResources.SEQUENCE_INDEX_ITEM, table));
				if (container != null)
					Execute(string.Format(OracleResources.DELETE_FROM_INDEX_M, container.HostCfg.Id, container.TemplateCfg.Id));
				if (autoConfigCfg != null)
					Execute(string.Format(OracleResources.DELETE_FROM_INDEX_AC, autoConfigCfg.Id));
				if (reportCfg != null)
					Execute(string.Format(OracleResources.DELETE_FROM_INDEX_RPT, reportCfg.Id));
			}

			return recordsDeleted;
		}

		#region - Protected -

		/// <summary>
		/// Acts only when the table is missing; the create text receives the table name as its
		/// first placeholder, and the sequence is made in the same transaction. On error it rolls
		/// back and rethrows to the caller.
		/// </summary>
		protected void CreateTable()
		{
			try
			{
				if (!TableExists(table))
				{
					BeginTransaction();
					string sql = string.Format(GetCreateStatement(), table);
		
					// Replace changes every occurrence, so a VARCHAR2 in the statement becomes
					// NVARCHAR2 as well.
					if (dataProviderCfg.Unicode)
						sql = sql.Replace("VARCHAR", "NVARCHAR");

					Execute(sql);
					CreateSequence();
					CommitTransaction();
				}
			}
			catch (System.Exception)
			{
				Rollback();
				throw;
			}
		}
		
		/// <summary>
		/// Every read in this class goes through here, so a subclass overriding it changes the
		/// result type of all history queries.
		/// </summary>
		protected virtual BaseResult ReadResult(DataRow dr)
		{
			return new BaseResult(dr);
		}

		#endregion

		#region - Private -

		/// <summary>
		/// Empty means the latest-record query found no row, or the table is missing.
		/// </summary>
		private bool IsEmpty
		{
			get { return LastResult == null; }
		}

        private BaseResult LastResult
        {
            get
            {
                try
                {
                    string sql = string.Format(OracleResources.QUERY_LATEST_RECORD, table);
                    DataTable dt = ExecuteQuery(sql);
                    if (dt.Rows.Count > 0)
                    {
                        return ReadResult(dt.Rows[0]);
                    }
                    return null;
                }
                catch (global::Oracle.DataAccess.Client.OracleException ex)
                {
                    if (ex.Number != OBJECT_NOT_FOUND) // object not found
                    {
                        throw;
                    }
                }
                return null;
            }
        }

		/// <summary>
		/// Looks up this host/template pair's table name in the index; if no row exists it inserts
		/// one and queries again. The first column of the first row becomes table, an exception is
		/// thrown if there is still no row, and the connection is closed on every path.
		/// </summary>
		protected void LoadTableName()
		{
			string sql = string.Format(OracleResources.QUERY_TABLENAME_M_ITEM, container.HostCfg.Id, container.TemplateCfg.Id);

			Open();

			try
			{
				DataTable dt = ExecuteQuery(sql);
				if (dt.Rows.Count == 0)
				{
					sql = string.Format(OracleResources.INSERT_INDEX_M_ITEM, container.HostCfg.Id, container.TemplateCfg.Id);
					Execute(sql);
					sql = string.Format(OracleResources.QUERY_TABLENAME_M_ITEM, container.HostCfg.Id, container.TemplateCfg.Id);
					dt = ExecuteQuery(sql);
				}

				if (dt.Rows.Count > 0)
				{
					table = (string)dt.Rows[0][0];
					return;
				}

				throw new System.Exception("Unable to retrieve table name.");
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// Same lookup-or-register steps as LoadTableName, keyed by the auto configurator's Id.
		/// </summary>
		protected void LoadAutoConfigTableName()
		{
			string sql = string.Format(OracleResources.QUERY_TABLENAME_AC_ITEM, autoConfigCfg.Id);

			Open();

			try
			{
				DataTable dt = ExecuteQuery(sql);
				if (dt.Rows.Count == 0)
				{
					sql = string.Format(OracleResources.INSERT_INDEX_AC_ITEM, autoConfigCfg.Id);
					Execute(sql);
					sql = string.Format(OracleResources.QUERY_TABLENAME_AC_ITEM, autoConfigCfg.Id);
					dt = ExecuteQuery(sql);
				}

				if (dt.Rows.Count > 0)
				{
					table = (string)dt.Rows[0][0];
					return;
				}

				throw new System.Exception("Unable to retrieve table name.");
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// Same lookup-or-register steps, keyed by the report's Id.
		/// </summary>
		protected void LoadReportTableName()
		{
			string sql = string.Format(OracleResources.QUERY_TABLENAME_RPT_ITEM, reportCfg.Id);

			Open();

			try
			{
				DataTable dt = ExecuteQuery(sql);
				if (dt.Rows.Count == 0)
				{
					sql = string.Format(OracleResources.INSERT_INDEX_RPT_ITEM, reportCfg.Id);
					Execute(sql);
					sql = string.Format(OracleResources.QUERY_TABLENAME_RPT_ITEM, reportCfg.Id);
					dt = ExecuteQuery(sql);
				}

				if (dt.Rows.Count > 0)
				{
					table = (string)dt.Rows[0][0];
					return;
				}

				throw new System.Exception("Unable to retrieve table name.");
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// Creates the table's sequence only when the existence query returns no row; CreateTable
		/// calls it inside its open transaction.
		/// </summary>
		protected void CreateSequence()
		{
			string sql = string.Format(OracleResources.QUERY_SEQUENCE_EXISTS, table);
			if (ExecuteQuery(sql).Rows.Count == 0)
			{
				sql = string.Format(OracleResources.CREATE_SEQUENCE, table);
				Execute(sql);
			}
		}

        protected virtual string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_GENERIC;
        }

		/// <summary>
		/// The message goes to EscapeString with a length of 1024, the same width GetTablesToUpdate
		/// lists for the message column; the state is written as its byte value.
		/// </summary>
		protected virtual string GetInsertStatement(BaseResult result)
		{
			return string.Format(OracleResources.INSERT_GENERIC,
				table,
				OracleBase.FormatDateTime(result.StartTime),
				OracleBase.FormatDateTime(result.EndTime),
				(byte)result.MonitorState,
				EscapeString(result.SaveMessage, 1024));
		}

		#endregion
	}
}
