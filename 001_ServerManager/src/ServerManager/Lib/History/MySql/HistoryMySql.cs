/*
 * Keeps monitor, report or auto-configuration history in one MySQL table per owner, named by the
 * constructor used. Append builds an INSERT with the virtual GetInsertStatement. If the table is
 * missing, it creates the table from GetCreateStatement and retries once. Reads fill resource
 * query templates with the table name and map each DataRow through the virtual ReadResult,
 * treating a missing table as empty history. Subclasses swap in their own create, insert and
 * row-mapping statements and keep this flow.
 */
using System;
using System.Collections.Generic;
using System.Data;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib.History.MySql
{
    public class HistoryMySql: MySQLBase, IHistory
    {
        protected MySQLDataProviderCfg dataProviderCfg;
        /// <summary>
        /// Of container, reportCfg and autoConfigCfg, only the one passed to the chosen constructor
        /// is set. GetHistory tests autoConfigCfg for null to tell auto-configuration history
        /// apart.
        /// </summary>
        protected AutoConfigCfg autoConfigCfg;
        protected HostTemplateContainer container;
        protected ReportCfg reportCfg;
        /// <summary>
        /// Table name fixed at construction and used by every statement. For example, a host Id of
        /// 3 and a template Id of 7 give M3_7.
        /// </summary>
        protected string table;
        protected IStatus observer;

        public HistoryMySql( MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer htc, IStatus observer ): base( dataProviderCfg )
        {
            this.dataProviderCfg = dataProviderCfg;
            this.container = htc;
            this.observer = observer;
            this.table = String.Format( "M{0}_{1}", htc.HostCfg.Id, htc.TemplateCfg.Id );
        }

        public HistoryMySql( MySQLDataProviderCfg dataProviderCfg, ReportCfg reportCfg, IStatus observer )
            : base( dataProviderCfg )
        {
            this.dataProviderCfg = dataProviderCfg;
            this.reportCfg = reportCfg;
            this.observer = observer;
            this.table = String.Format( "RPT{0}", reportCfg.Id );
        }

        public HistoryMySql( MySQLDataProviderCfg dataProviderCfg, AutoConfigCfg autoConfigCfg, IStatus observer )
            : base( dataProviderCfg )
        {
            this.dataProviderCfg = dataProviderCfg;
            this.autoConfigCfg = autoConfigCfg;
            this.observer = observer;
            this.table = String.Format( "AC{0}", autoConfigCfg.Id );
        }


        public string Location
        {
            get { return this.table; }
        }

        public string TableName
        {
            get { return this.table; }
        }

        public virtual void Append( BaseResult result )
        {
            string cmd = null;
            try
            {
                cmd = this.GetInsertStatement( result );
                ExecuteQuery( cmd );
            }
            catch( global::MySql.Data.MySqlClient.MySqlException mysql_ex )
            {
                // Only a missing-table error with a built statement leads to creating the table.
                // Any other MySQL error is rethrown to the caller, because the sibling catch below
                // does not see exceptions thrown from this one.
                if( cmd == null || mysql_ex.Number != OBJECT_NOT_FOUND )
                    throw;

                // CreateTable checks TableExists first. The insert is then tried once more, and a
                // second failure is only reported to the observer.
                CreateTable();
                try
                {
                    ExecuteQuery( cmd );
                }
                catch( Exception ex )
                {
                    observer.Status( Priority.Error, String.Format( Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message ) );
                }
            }
            catch( Exception ex )
            {
                // Any non-MySQL failure, including one from building the statement, is reported
                // rather than thrown.
                observer.Status( Priority.Error, String.Format( Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message ) );
            }
        }

        public void Log( MonitorStates monitorState, string message )
        {
            Append( new MonitorResult( monitorState, message ) );
        }

        public void Log( AutoConfigStates autoConfigState, string message)
        {
            Append( new AutoConfigResult(autoConfigState, message));
        }

        public void Log( ReportStates reportState, string message )
        {
            Append( new ReportResult(reportState, message));
        }

        /// <summary>
        /// Drops the whole table; the next Append recreates it through the missing-table path.
        /// </summary>
        public void Clear()
        {
            DropTable( table );
        }

        public List<BaseResult> GetHistory()
        {
            List<BaseResult> list = new List<BaseResult>();
            try
            {
                string cmd = String.Format( MySqlResources.QUERY_ALL_RECORDS, table );
                foreach( DataRow dr in ExecuteQuery( cmd ).Rows )
                    list.Add( ReadResult( dr ) );
            }
            catch( global::MySql.Data.MySqlClient.MySqlException mysql_ex )
            {
                // A missing table yields an empty list; other MySQL errors propagate.
                if( mysql_ex.Number != OBJECT_NOT_FOUND )
                    throw;
            }
            return list;
        }

        public List<BaseResult> GetHistory( bool hideInfoResults, int maxRowCount )
        {
            // A maxRowCount of -1 means no row limit, so with nothing hidden this is the full
            // history.
            if( !hideInfoResults && maxRowCount == -1 )
                return GetHistory();

            // The statement below leaves out a monitor's OK only: an auto configurator's info rows are its successful runs.
            if( hideInfoResults && autoConfigCfg != null )
                return HistoryFactory.AutoConfigFailures( GetHistory(), maxRowCount );

            List<BaseResult> list = new List<BaseResult>();
            try
            {
                // The _TRIGGER template is chosen when info results are hidden. A maxRowCount of
                // 50 is passed as 50, while -1 becomes int.MaxValue and so sets no practical
                // limit.
                string query = hideInfoResults ? MySqlResources.QUERY_GENERIC_TOP_DESC_TRIGGER : MySqlResources.QUERY_GENERIC_TOP_DESC;
                string cmd = String.Format( query, maxRowCount == -1 ? int.MaxValue : maxRowCount, table );
                foreach( DataRow dr in ExecuteQuery( cmd ).Rows )
                    list.Add( ReadResult( dr ) );
            }
            catch( global::MySql.Data.MySqlClient.MySqlException mysql_ex )
            {
                if( mysql_ex.Number != OBJECT_NOT_FOUND )
                    throw;
            }
            return list;
        }

        /// <summary>
        /// Filters in memory: every row is read, and only those whose StartTime satisfies
        /// dcCfg.IsMatch are kept.
        /// </summary>
        public List<BaseResult> GetHistory( DateCriteriaCfg dcCfg )
        {
            List<BaseResult> list = new List<BaseResult>();
            try
            {
                string cmd = String.Format( MySqlResources.QUERY_ALL_RECORDS, table );
                foreach( DataRow dr in ExecuteQuery( cmd ).Rows )
                {
                    BaseResult result = ReadResult( dr );
                    if( dcCfg.IsMatch( result.StartTime ) )
                        list.Add( result );
                }
            }
            catch( global::MySql.Data.MySqlClient.MySqlException mysql_ex )
            {
                if( mysql_ex.Number != OBJECT_NOT_FOUND )
                    throw;
            }
            return list;
        }

        /// <summary>
        /// Each record goes through Append, so a missing table is created on the first one. A
        /// failing record is reported and the loop moves on. The outer catch reports failures of
        /// the loop itself, such as a null list.
        /// </summary>
        public void Import( List<BaseResult> records )
        {
            try
            {
                foreach( BaseResult result in records )
                {
                    try
                    {
                        this.Append( result );
                    }
                    catch( Exception ex )
                    {
                        observer.Status( Priority.Error, String.Format( "Unable to import history.  {0}", ex.Message ) );
                    }
                }
            }
            catch( Exception ex )
            {
                observer.Status( Priority.Error, String.Format( "Unable to import history.  {0}", ex.Message ) );
            }
        }

        /// <summary>
        /// Returns 0 and does nothing when the table does not exist. After the delete, it drops the
        /// table if the last-result query finds no row, so an emptied history leaves no table
        /// behind.
        /// </summary>
        public int Truncate( DateTime minDT )
        {
            int affectedRows = 0;

            if( TableExists( table ) )
            {
                affectedRows = this.DeleteRecordsOlderThan( minDT );
                if( IsEmpty )
                    DropTable( table );
            }

            return affectedRows;
        }

        protected void CreateTable()
        {
            if( TableExists( table ) )
                return;

            // The create template is formatted with the table name alone.
            string ddl = String.Format( GetCreateStatement(), table );
            Execute( ddl );
        }

        /// <summary>
        /// Base row mapping. Subclasses override it to return their own result type, and every
        /// read, including LastResult, goes through it.
        /// </summary>
        protected virtual BaseResult ReadResult( DataRow dr )
        {
            return new BaseResult( dr );
        }

        /// <summary>
        /// True when the last-result query returns no row or the table is missing.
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
                    string cmd = String.Format( MySqlResources.QUERY_LAST_RESULT, table );
                    DataTable dt = ExecuteQuery( cmd );
                    if( dt.Rows.Count > 0 )
                        return ReadResult( dt.Rows[0] );
                }
                catch( global::MySql.Data.MySqlClient.MySqlException mysql_ex )
                {
                    if( mysql_ex.Number != OBJECT_NOT_FOUND )
                        throw;
                }

                return null;
            }
        }
        private int DeleteRecordsOlderThan( DateTime minDT )
        {
            // The cutoff goes through FormatDateTime, the same formatting used for the inserted
            // StartTime and EndTime.
            string cmd = String.Format( MySqlResources.DELETE, table, Data.MySQL.MySQLBase.FormatDateTime( minDT ) );
            return ExecuteQueryIdentity( cmd );
        }

        protected virtual string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_GENERIC;
        }

        /// <summary>
        /// Fills INSERT_GENERIC with the table, the start and end times, the state cast to a byte,
        /// and SaveMessage passed through EscapeString with 1024.
        /// </summary>
        protected virtual string GetInsertStatement( BaseResult result )
        {
            return String.Format( MySqlResources.INSERT_GENERIC,
                table,
                Data.MySQL.MySQLBase.FormatDateTime( result.StartTime ),
                Data.MySQL.MySQLBase.FormatDateTime( result.EndTime ),
                (byte) result.MonitorState, 
                EscapeString( result.SaveMessage, 1024 ) );
        }
    }
}
