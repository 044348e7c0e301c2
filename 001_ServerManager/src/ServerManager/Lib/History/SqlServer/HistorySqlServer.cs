/*
 * Keeps the run history of a monitor, report or auto configurator as rows of one SQL Server table
 * whose name is fixed at construction. Writes go through Append, which asks the virtual
 * GetInsertStatement for SQL and runs it; on a missing-table error it creates the table from
 * GetCreateStatement and retries. Reads query the table and turn each DataRow into a result
 * through the virtual ReadResult, treating a missing table as empty history. Typed subclasses such
 * as PingHistorySqlServer override these three hooks to add their own columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib.History.SqlServer
{
    public class HistorySqlServer : SqlServerBase, IHistory
    {
        /// <summary>
        /// Kept for its Unicode flag, which CreateTable reads when it builds the table.
        /// </summary>
        protected SqlServerDataProviderCfg dataProviderCfg;


        /// <summary>
        /// Each constructor sets only one of these three sources. autoConfigCfg is non-null only
        /// through the auto-config constructor, and then GetHistory sends its hidden-info case to
        /// HistoryFactory.AutoConfigFailures.
        /// </summary>
        protected AutoConfigCfg autoConfigCfg = null;
        protected HostTemplateContainer container = null;
        protected ReportCfg reportCfg = null;
        /// <summary>
        /// Derived in the constructor; every statement in this class and its subclasses is
        /// formatted against this name.
        /// </summary>
        protected string table;
        /// <summary>
        /// Receives error statuses for the failures that Append and Import report instead of
        /// throwing.
        /// </summary>
        protected IStatus observer;

        public HistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer htc, IStatus observer)
            : base(dataProviderCfg)
        {
            this.dataProviderCfg = dataProviderCfg;
            this.container = htc;
            this.observer = observer;

            // Monitor tables are named from the host and template ids; host 3 and template 7 give
            // M3_7.
            table = string.Format("M{0}_{1}", htc.HostCfg.Id, htc.TemplateCfg.Id);
        }

        public HistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, ReportCfg reportCfg, IStatus observer)
            : base(dataProviderCfg)
        {
            this.dataProviderCfg = dataProviderCfg;
            this.reportCfg = reportCfg;
            this.observer = observer;

            // Report id 5 gives table RPT5.
            table = string.Format("RPT{0}", reportCfg.Id);
        }

        public HistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, AutoConfigCfg autoConfigCfg, IStatus observer)
            : base(dataProviderCfg)
        {
            this.dataProviderCfg = dataProviderCfg;
            this.autoConfigCfg = autoConfigCfg;
            this.observer = observer;

            // Auto-config id 2 gives table AC2.
            table = string.Format("AC{0}", autoConfigCfg.Id);
        }

        /// <summary>
        /// Location and TableName both return the same table name.
        /// </summary>
        public string Location
        {
            get
            {
                return table;
            }
        }

        public string TableName
        {
            get
            {
                return table;
            }
        }

        public virtual void Append(BaseResult result)
        {
            string sql = null;
            try
            {
                sql = GetInsertStatement(result);
                ExecuteQuery(sql);
            }
            catch (SqlException e)
            {
                // Error 208 is SQL Server's "invalid object name" error, raised here when the
                // table is missing, for example after Clear. The insert is retried once after
                // CreateTable, and a failed retry is reported to the observer without a throw. A
                // failure inside CreateTable itself escapes this catch and propagates. Any other
                // SqlException, or one raised before sql was built, is rethrown.
                if (sql != null && e.Number == 208)
                {
                    // table was probably deleted, recreate it
                    CreateTable();
                    try
                    {
                        ExecuteQuery(sql);
                    }
                    catch (Exception ex)
                    {
                        observer.Status(Priority.Error, string.Format(Properties.Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
                    }
                    return;
                }
                else
                    throw;
            }
            catch (Exception e)
            {
                // Non-SQL failures, including ones from GetInsertStatement, are only reported. The
                // rethrow above does not land here, because sibling catch clauses do not catch
                // each other's exceptions.
                observer.Status(Priority.Error, string.Format(Properties.Resources.STR_UNABLE_TO_SAVE_HISTORY, e.Message));
            }
        }

        /// <summary>
        /// The three Log overloads wrap a state and message in the matching result type and save it
        /// through Append, so they share its missing-table recovery.
        /// </summary>
        public void Log(MonitorStates monitorState, string message)
        {
            MonitorResult result = new MonitorResult(monitorState, message);
            Append(result);
        }

        public void Log(AutoConfigStates autoConfigState, string message)
        {
            AutoConfigResult result = new AutoConfigResult(autoConfigState, message);
            Append(result);
        }

        public void Log(ReportStates reportState, string message)
        {
            ReportResult result = new ReportResult(reportState, message);
            Append(result);
        }

        /// <summary>
        /// Drops the whole table. Reads return empty until a later Append recreates the table
        /// through the 208 path.
        /// </summary>
        public void Clear()
        {
            DropTable(table);
        }

        /// <summary>
        /// Reads every row and builds each result through the virtual ReadResult, so subclasses
        /// return their own result types. A missing table (error 208) yields an empty list.
        /// </summary>
        public List<BaseResult> GetHistory()
        {
            List<BaseResult> results = new List<BaseResult>();

            try
            {
                string sql = string.Format(SqlServerResources.QUERY_ALL_RECORDS, table);
                DataTable dt = ExecuteQuery(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    results.Add(ReadResult(dr));
                }
            }
            catch (SqlException e)
            {
                if (e.Number != 208)
                {
                    throw;
                }
            }

            return results;
        }

        /// <summary>
        /// A maxRowCount of -1 means no limit. With nothing hidden and no limit, the plain overload
        /// is used.
        /// </summary>
        public List<BaseResult> GetHistory(bool hideInfoResults, int maxRowCount)
        {
            if (!hideInfoResults && maxRowCount == -1)
                return GetHistory();

            // The statement below leaves out a monitor's OK only: an auto configurator's info rows are its successful runs.
            if (hideInfoResults && autoConfigCfg != null)
                return HistoryFactory.AutoConfigFailures(GetHistory(), maxRowCount);

            List<BaseResult> results = new List<BaseResult>();

            try
            {
                string sql = hideInfoResults ? SqlServerResources.QUERY_GENERIC_TOP_DESC_TRIGGER : SqlServerResources.QUERY_GENERIC_TOP_DESC;
                // The row count is the first placeholder and the table name the second; -1 becomes
                // int.MaxValue, while maxRowCount 50 passes 50.
                sql = string.Format(sql, maxRowCount == -1 ? int.MaxValue : maxRowCount, table);

                DataTable dt = ExecuteQuery(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    results.Add(ReadResult(dr));
                }
            }
            catch (SqlException e)
            {
                if (e.Number != 208)
                {
                    throw;
                }
            }

            return results;
        }

        /// <summary>
        /// Date filtering happens in memory: all rows are read, and only those whose StartTime
        /// dtCfg.IsMatch accepts are kept. A missing table gives an empty list.
        /// </summary>
        public List<BaseResult> GetHistory(DateCriteriaCfg dtCfg)
        {
            List<BaseResult> results = new List<BaseResult>();

            try
            {
                string sql = string.Format(SqlServerResources.QUERY_ALL_RECORDS, table);
                DataTable dt = ExecuteQuery(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    BaseResult result = ReadResult(dr);
                    if (dtCfg.IsMatch(result.StartTime))
                    {
                        results.Add(result);
                    }
                }
            }
            catch (SqlException e)
            {
                if (e.Number != 208)
                {
                    throw;
                }
            }

            return results;
        }

        /// <summary>
        /// Append already reports most failures itself; a failure it rethrows is reported here and
        /// the import moves on to the next record.
        /// </summary>
        public void Import(List<BaseResult> records)
        {
            try
            {
                // A null records list throws at this foreach, and the outer catch reports it.
                foreach (BaseResult result in records)
                {
                    try
                    {
                        Append(result);
                    }
                    catch (Exception e)
                    {
                        observer.Status(Priority.Error, string.Format("Unable to import history.  {0}", e.Message));
                    }
                }
            }
            catch (Exception e)
            {
                observer.Status(Priority.Error, string.Format("Unable to import history.  {0}", e.Message));
            }
        }

        /// <summary>
        /// Returns the count ExecuteQueryIdentity gives for the DELETE, or 0 when the table does
        /// not exist, in which case both statements are skipped.
        /// </summary>
        public int Truncate(DateTime minDT)
        {
            int nRows = 0;

            if (TableExists(table))
            {
                string sql = string.Format(SqlServerResources.DELETE, table, FormatDateTime(minDT));
                nRows = ExecuteQueryIdentity(sql);

                // Built from the table name alone, so it runs on every Truncate of an existing
                // table, after the delete. If it removes the table, the next Append rebuilds it
                // through the 208 path.
                sql = string.Format(SqlServerResources.DROP_EMPTY_TABLE, table);
                Execute(sql);
            }

            return nRows;
        }

        /// <summary>
        /// Does nothing if the table already exists. Otherwise the table name fills the first
        /// placeholder of the subclass's create statement.
        /// </summary>
        protected void CreateTable()
        {
            if (!TableExists(table))
            {
                string sql = string.Format(GetCreateStatement(), table);
                // Every VARCHAR in the statement is rewritten, so a column declared as
                // VARCHAR(260) becomes NVARCHAR(260).
                if (dataProviderCfg.Unicode)
                    sql = sql.Replace("VARCHAR", "NVARCHAR");

                Execute(sql);
            }
        }

        protected virtual BaseResult ReadResult(DataRow dr)
        {
            return new BaseResult(dr);
        }

        protected virtual string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_GENERIC;
        }

        /// <summary>
        /// The generic row holds the start and end time, the state as a byte and the message with a
        /// 1024 limit. Typed subclasses fall back to it when given a result of another type.
        /// </summary>
        protected virtual string GetInsertStatement(BaseResult result)
        {
            string sql = string.Format(SqlServerResources.INSERT_GENERIC,
                table,
                FormatDateTime(result.StartTime),
                FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024));

            return sql;
        }
    }

    /// <summary>
    /// Ping history adds the round-trip time to the generic columns and reads rows back as
    /// PingResult. Any other result type uses the generic insert.
    /// </summary>
    public class PingHistorySqlServer : HistorySqlServer, IHistory
    {
        public PingHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_PING;
        }

        protected override string GetInsertStatement(BaseResult result)
        {
            PingResult pingResult = result as PingResult;
            if (pingResult == null)
            {
                return base.GetInsertStatement(result);
            }

            return string.Format(SqlServerResources.INSERT_PING,
                table,
                FormatDateTime(result.StartTime),
                FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                pingResult.RoundTripTime);
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new PingResult(dr);
        }
    }
}
