using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logs.Syslogs.Entries;

namespace ServerManager.Lib.LogRepository.Oracle
{
    /// <summary>
    /// Keeps syslog entries for one host in an Oracle table whose name is looked up in an index
    /// table when the object is built. Writes go through sessions (StartSession, WriteToSession,
    /// CommitSession) or through single Append calls. Reads go through GetNext, GetRange and the
    /// summary methods.
    /// </summary>
    public class OracleSyslogRepository: BaseOracleLogRepository,
        IRepositorySyslog, IRepositoryLog
    {
        #region Constructors
        /// <summary>
        /// Both constructors end in Initialize, so the table name is resolved before any other
        /// member runs. The connection is opened and closed again inside that lookup.
        /// </summary>
        public OracleSyslogRepository(string host, OracleDataProviderCfg cfg): base(cfg)
        {
            Initialize(host);
        }
        public OracleSyslogRepository(string host, OracleDataProviderCfg cfg, string auxilary) :
            base(cfg, auxilary)
        {
            Initialize(host);
        }
        #endregion
        #region Private and Protected Methods
        /// <summary>
        /// The host is stored upper-cased, e.g. "web01" becomes "WEB01", and that form is used in
        /// every index lookup and key. A null host throws here.
        /// </summary>
        private void Initialize(string host)
        {
            this.host = host.ToUpper();
            LoadTableName();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
        /// becomes a''b. Null is returned unchanged.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        #endregion
        #region Private Members
        /// <summary>
        /// Upper-cased host name, set once by Initialize.
        /// </summary>
        private string host; // Host Name
        #endregion
        #region IRepositoryHost Members

        /// <summary>
        /// Joins the data provider Id and the host with a backslash, e.g. Id db1 and host WEB01
        /// give db1\WEB01.
        /// </summary>
        public string RepositoryHost
        {
            get { return string.Format("{0}\\{1}", db.Cfg.DataProviderCfg.Id, host); }
        }

        public string Host
        {
            get { return host; }
        }
        #endregion

        #region IRepositoryLog Members

        public string Log
        {
            get { return "Syslog"; }
        }

        public string FullName
        {
            get { return string.Format("{0}\\Syslog", host); }
        }

        public string PropertiesDocumentKey
        {
            // Built from the provider Id and the host, e.g. PRLdb1_WEB01_Syslog, so each host in
            // each provider gets its own key.
            get { return string.Format("PRL{0}_{1}_Syslog", db.Cfg.DataProviderCfg.Id, host); }
        }

        public DataProviderCfg DataProviderCfg
        {
            get { return db.Cfg.DataProviderCfg; }
            set { db.Cfg.DataProviderCfg = value; }
        }

        #endregion

        #region IRepositoryAlert Members Methods

        /// <summary>
        /// The order matters. The connection must be open before CreateTable checks for the table,
        /// and CreateTable commits its own transaction before the session transaction begins, so
        /// the session's inserts run against a table that exists.
        /// </summary>
        public void StartSession()
        {
            Open();
            CreateTable();
            db.BeginTransaction();
        }

        public void WriteToSession(SyslogEntry e)
        {
            // Priority and facility go in as their byte values, the host is quote-escaped with
            // SqlLiteral, and the message is formatted by db.FormatString before the template is
            // filled.
            string sqlInsert = OracleResources.INSERT_SYSLOG_ENTRY;
            sqlInsert = string.Format(
                sqlInsert,
                table,
                SqlLiteral(e.Host),
                (byte)e.Priority,
                (byte)e.Facility,
                db.FormatString(e.Message),
                OracleBase.FormatDateTime(e.DateTime)
                );
            // A session's connection and transaction are kept; outside a session (Append) the
            // connection is opened here and closed again.
            bool pIsOpen = db.IsOpen;
            try
            {
                if (!pIsOpen) db.Open();
                db.Execute(sqlInsert);
                // The entry's Id is read from the table's sequence on the same connection right
                // after the insert and stored in the caller's SyslogEntry.
                string query = string.Format(OracleResources.QUERY_SEQUENCE_VALUE, table);
                e.Id = db.ExecuteQueryIdentity(query); // last inserted ID
            }
            finally
            {
                if (!pIsOpen) db.Close();
            }
        }
        /// <summary>
        /// Commits the database transaction and closes the connection
        /// </summary>
        public void CommitSession(ref bool signalStop)
        {
            // Commits every insert made since StartSession, then closes the connection and drops
            // the held reader reference.
            db.CommitTransaction();
            Close();
        }
        #endregion

        #region IRepositoryAlert Archive Methods
        /// <summary>
        /// DateTime.MinValue has zero ticks, so GetNext treats the range as having no lower bound
        /// and selects by latestDT alone.
        /// </summary>
        public void StartArchiveSession(DateTime latestDT)
        {
            Open(DateTime.MinValue, latestDT);
            db.BeginTransaction();
        }

        public void CommitArchiveSession()
        {
            db.CommitTransaction();
            Close();
        }
        #endregion

        #region IRepositorySyslog Members
        /// <summary>
        /// Rolls back whatever the session wrote and then closes. The empty catch keeps a missing
        /// transaction from stopping the close.
        /// </summary>
        public void CloseSession()
        {
            try { db.Rollback(); }
            catch (Exception) { } // may not have begun transaction
            Close();
        }

        /// <summary>
        /// Used outside sessions, so WriteToSession opens and closes the connection itself. On
        /// ORA-00942 the table, its sequence and its date index are created and the insert is
        /// retried once. Any other Oracle error is rethrown.
        /// </summary>
        public void Append(SyslogEntry e)
        {
            try
            {
                WriteToSession(e);
            }
            catch (global::Oracle.DataAccess.Client.OracleException ex)
            {
                if (ex.Number == 942) //table or view does not exist
                {
                    CreateTable(); // create the table...
                    WriteToSession(e);
                }
                else throw;
            }
            // this is an independent IO operation, not part of an open archive session
        }

        /// <summary>
        /// Removes the host's log completely. The table, its sequence and the index row are deleted
        /// in one transaction, which is rolled back on failure, and the connection is closed in
        /// every case.
        /// </summary>
        public void Delete()
        {
            try
            {
                db.BeginTransaction();
                DeleteTableAndSequence();
                string sqlDel = string.Format(OracleResources.DELETE_SYSLOG_INDEX, SqlLiteral(host));
                db.Execute(sqlDel);
                db.CommitTransaction();
                return;
            }
            catch (Exception) { db.Rollback(); throw; }
            finally
            {
                db.Close();
            }
        }


        /// <summary>
        /// Returns data rows starting from that first row read after calling this function.
        /// </summary>
        /// <returns></returns>
        public SyslogEntry GetNext()
        {
            try
            {
                // The reader is created on the first call and kept in the field between calls, so
                // each later call returns the next row of the same query.
                if (dataReader == null)
                {
                    if (!db.TableExists(table)) //table or view does not exist
                        return null; // done
                    string query;
                    // Zero ticks means a bound was not set. Both bounds give a date-range query,
                    // latestDT alone gives a query up to that date, and neither gives all entries.
                    // For example, after StartArchiveSession(dt) oldestDT is MinValue, so the
                    // second branch is used.
                    if ((oldestDT.Ticks > 0) && (latestDT.Ticks > 0))
                        query = string.Format(OracleResources.QUERY_ENTRIES_DATE_RANGE,
                            table, OracleBase.FormatDateTime(oldestDT), OracleBase.FormatDateTime(latestDT));
                    else if (latestDT.Ticks > 0)
                        query = string.Format(OracleResources.QUERY_ENTRIES_DATE, table, OracleBase.FormatDateTime(latestDT));
                    else
                        query = string.Format(OracleResources.QUERY_ENTRIES, table);
                    dataReader = db.ExecuteReader(query);
                }
                // When an auxiliary name is set, it is passed to each entry built from the row.
                if (dataReader.Read())
                {
                    if (auxiliary == null)
                        return new SyslogEntry(dataReader);
                    else
                        return new SyslogEntry(auxiliary, dataReader);
                }
                else
                {
                    // At the end the reader is closed and cleared, so a further call runs the
                    // query again from the first row.
                    dataReader.Close();
                    dataReader = null;
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any failure closes the connection and is rethrown as a plain Exception that
                // carries the host and the original message. The original exception type is not
                // kept.
                Close();
                throw new Exception(string.Format("{0} - Repository error: {1}", host, ex.Message));
            }
        }
        public List<SyslogEntry> GetRange(DateTime latestDT,
            int maxCount, out int startPosition, out int totalCount)
        {
            try
            {
                // Finds the position of the first entry for latestDT. A result of zero or less
                // means there is no such entry, and the method then reports a position one past
                // the end. For example, 50 entries give startPosition 51 and an empty list.
                string query = string.Format( OracleResources.QUERY_SYSLOG_START_POSITION, 
                     table, OracleBase.FormatDateTime(latestDT));
                startPosition = db.ExecuteQueryIdentity(query);
                if (startPosition > 0)
                    return GetRange(startPosition, maxCount, out totalCount);
                else
                {
                    query = string.Format(OracleResources.QUERY_COUNT, table);
                    totalCount = db.ExecuteQueryIdentity(query);
                    startPosition = totalCount + 1;
                    return new List<SyslogEntry>();
                }
            }
            catch (Exception ex)
            {
                Close();
                throw new Exception(string.Format(
                    "{0}\\\\Syslog - Repository error: {1}", host, ex.Message));
            }
        }

        public List<SyslogEntry> GetRange(int startPosition,
            int maxCount, out int totalCount)
        {
            try
            {
                // The template gets startPosition and startPosition + maxCount, e.g. a start of 10
                // with maxCount 20 passes 10 and 30. totalCount is queried afterwards and counts
                // the whole table, not the returned rows.
                string query = string.Format(OracleResources.QUERY_SYSLOG_ENTRIES_RANGE,
                    table, startPosition, startPosition + maxCount);
                DataTable dt = db.ExecuteQuery(query);
                List<SyslogEntry> l = new List<SyslogEntry>();
                foreach (DataRow r in dt.Rows)
                {
                    if (auxiliary == null)
                        l.Add(new SyslogEntry(r));
                    else
                        l.Add(new SyslogEntry(auxiliary, r));
                }
                query = string.Format(OracleResources.QUERY_COUNT, table);
                totalCount = db.ExecuteQueryIdentity(query);
                return l;
            }
            catch (Exception ex)
            {
                Close();
                throw new Exception(string.Format(
                    "{0}\\\\Syslog - Repository error: {1}", host, ex.Message));
            }
        }

        public SyslogEntry GetLastEntry()
        {
            // Returns null when the table does not exist. Truncate takes null to mean an empty
            // log.
            if (!db.TableExists(table)) // table or view does not exist
                return null;

            SyslogEntry m_le = null;
            string query = string.Format(OracleResources.QUERY_LATEST_ENTRY, table);
            DataTable dt = db.ExecuteQuery(query);
            if (dt.Rows.Count>0)
            {
                if (auxiliary == null)
                    m_le = new SyslogEntry(dt.Rows[0]);
                else
                    m_le = new SyslogEntry(auxiliary, dt.Rows[0]);
                // Takes the date of the latest row and reloads every row with that date. When more
                // than one row shares it, the loop keeps the entry with the smallest Id.
                query = string.Format(
                    OracleResources.QUERY_LATEST_ENTRIES, 
                    table, 
                    OracleBase.FormatDateTime(m_le.DateTime)
                );
                dt = db.ExecuteQuery(query);
                if (dt.Rows.Count > 1)
                {
                    List<SyslogEntry> list= new List<SyslogEntry>();
                    foreach (DataRow r in dt.Rows)
                    {
                        if (auxiliary == null)
                            list.Add(new SyslogEntry(r));
                        else
                            list.Add(new SyslogEntry(auxiliary, r));
                    }
                    foreach (SyslogEntry s in list)
                    {
                        if (m_le == null)
                            m_le = s;
                        else
                            m_le = (m_le.Id < s.Id) ? m_le : s;
                    }
                }
            }
            return m_le;
        }
        /// <summary>
        /// Counts through db.GetRecordCount. GetSummary casts the result to uint.
        /// </summary>
        public int GetEntryCount()
        {
            return db.GetRecordCount(table);
        }

        /// <summary>
        /// Each part is queried separately. When the log is empty, LatestDT keeps its default value
        /// and OldestDT is DateTime.MinValue from GetOldestDateTime.
        /// </summary>
        public SyslogSummary GetSummary()
        {
            // syslog
            SyslogSummary syslogSummary = new SyslogSummary();
            // latest dt
            SyslogEntry le = GetLastEntry();
            if(le != null) syslogSummary.LatestDT = le.DateTime;

            syslogSummary.OldestDT = GetOldestDateTime();
            syslogSummary.NumberOfEntries = (uint)GetEntryCount();
            syslogSummary.Size = db.GetTableSize(table);
            return syslogSummary;
        }

        /// <summary>
        /// The grouped count query result is handed as a DataTable to the summary constructor.
        /// GetPrioritySummary follows the same pattern with its own template.
        /// </summary>
        public SyslogFacilitySummary GetFacilitySummary()
        {
            string query =
                string.Format(
                   OracleResources.QUERY_SYSLOG_FACILITY_COUNT,
                   table
                );
            return new SyslogFacilitySummary(db.ExecuteQuery(query));
        }

        public SyslogPrioritySummary GetPrioritySummary()
        {
            string query =
                string.Format(
                   OracleResources.QUERY_SYSLOG_PRIORITY_COUNT,
                   table
                );
            return new SyslogPrioritySummary(db.ExecuteQuery(query));
        }
        /// <summary>
        /// Removes entries chosen by minDT. Without a filter, one delete statement does the work
        /// and the affected row count is returned. With a filter, each candidate row is read and
        /// matched in memory, and only the matches are deleted by Id. The connection is opened only
        /// if it was closed, and that state is restored in finally.
        /// </summary>
        public int Truncate(FilterCfg filterCfg, DateTime minDT)
        {
            int deletedCount = 0;
            string query;
            SyslogEntry tmpEntry;
            bool pIsOpen = db.IsOpen;
            if (!pIsOpen) db.Open();
            try
            {
                if (db.TableExists(table)) //non-empty logs
                {
                    if (filterCfg != null)
                    {
                        List<int> idsToDelete = new List<int>();
                        query = string.Format(
                                OracleResources.QUERY_LOG_ENTRIES_DATE_NO_ORDERBY,
                                table, OracleBase.FormatDateTime(minDT));
                        // All candidates are read and the reader is disposed before any delete
                        // runs, so no delete executes while this reader is open on the connection.
                        using(var dataReader = db.ExecuteReader(query))
                            while (dataReader.Read())
                            {
                                tmpEntry = new SyslogEntry(dataReader);
                                if (filterCfg.BaseCfg.IsMatch(tmpEntry))
                                    idsToDelete.Add(tmpEntry.Id);
                            }
                        deletedCount= Delete(idsToDelete);
                    }
                    else
                    {
                        query = string.Format(
                            OracleResources.DELETE_OLD_ENTRIES,
                                table, OracleBase.FormatDateTime(minDT));
                        deletedCount = db.ExecuteNonQuery(query);
                    }
                    // If nothing is left, the table is dropped and the host's index row removed,
                    // so a later constructor call inserts a fresh index row. When the table was
                    // already missing, only the index row is removed.
                    tmpEntry = GetLastEntry();
                    if (tmpEntry == null)
                    {
                        db.DropTable(table);
                        query = string.Format(OracleResources.DELETE_SYSLOG_INDEX, SqlLiteral(host));
                        db.Execute(query);
                    }
                } 
                else
                {
                    query = string.Format(OracleResources.DELETE_SYSLOG_INDEX, SqlLiteral(host));
                    db.Execute(query);
                }
            }
            finally
            {
                if (!pIsOpen) db.Close();
           }
            return deletedCount;
            }

        /// <summary>
        /// Deletes one entry by Id on the current connection and transaction, without opening or
        /// closing anything itself.
        /// </summary>
        public void Delete(int id)
        {
            string query = string.Format(OracleResources.DELETE_LOG_ENTRY, table, id);
            db.Execute(query);
        }

        #endregion

        #region Table Name Handling
        /// <summary>
        /// Looks up the table name for the host in the index. If none is found, an index row is
        /// inserted and the lookup repeated. The first column of the first row becomes the table
        /// name, and if there is still no row the method throws.
        /// </summary>
        private void LoadTableName()
        {
            string query = string.Format(OracleResources.QUERY_SYSLOG_TABLENAME, SqlLiteral(host));
            db.Open();
            try
            {
                DataTable dt = db.ExecuteQuery(query);
                if (dt.Rows.Count == 0)
                {
                    query = string.Format(OracleResources.INSERT_SYSLOG_INDEX, SqlLiteral(host));
                    db.Execute(query);
                    query = string.Format(OracleResources.QUERY_SYSLOG_TABLENAME, SqlLiteral(host));
                    dt = db.ExecuteQuery(query);
                }
                if (dt.Rows.Count > 0)
                {
                    table = (string)dt.Rows[0][0];
                    return;
                }
                throw new Exception("Unable to retrieve table name.");
            }
            finally
            {
                db.Close();
            }
        }

        /// <summary>
        /// Creates the table, sequence and date index in one transaction, and only when the table
        /// is missing. A Unicode configuration selects the Unicode table template. Any failure
        /// rolls back and rethrows.
        /// </summary>
        private void CreateTable()
        {
            try
            {
                if (!db.TableExists(table)) //table or view does not exist
                {
                    db.BeginTransaction();
                    string query = string.Format(
                        db.Cfg.Unicode ?
                            OracleResources.CREATE_TABLE_SYSLOG_UNICODE :
                            OracleResources.CREATE_TABLE_SYSLOG,
                        table);
                    db.Execute(query);
                    CreateSequence();
                    CreateIndexDate();
                    db.CommitTransaction();
                }
            }
            catch (Exception) { db.Rollback(); throw; }
        }
        #endregion

        #region Write to User Tables

        /// <summary>
        /// Writes an entry to a table the caller names, independent of any instance. On ORA-00942
        /// the table is created and the insert retried once.
        /// </summary>
        public static void WriteToUserTable(
            OracleBase db, string table, SyslogEntry e, bool saveCount= false)
        {
            // The count is written only when requested or when it is above one. For example, Count
            // 1 without saveCount gives the SQL text null, and Count 3 gives 3.
            string count = (saveCount || (e.Count > 1))? 
                e.Count.ToString(): "null";
            string query = string.Format(
                   OracleResources.INSERT_SYSLOG_ENTRY,
                        table,
                        SqlLiteral(e.Host),
                        (byte)e.Priority,
                        (byte)e.Facility,
                        db.FormatString(e.Message),
                        OracleBase.FormatDateTime(e.DateTime),
                        count);
            try
            {
                db.Execute(query);
            }
            catch (global::Oracle.DataAccess.Client.OracleException ex)
            {
                if (ex.Number == 942) //table or view does not exist
                {
                    CreateUserTable(db, table);
                    db.Execute(query);
                }
                else throw;
            }
        }

        /// <summary>
        /// The facility and priority lookup tables are created first, outside the transaction. The
        /// log table, and its sequence only if missing, are then created and committed together.
        /// </summary>
        private static void CreateUserTable(OracleBase db, string table)
        {
            // create lookup tables as necessary
                LMOracle.CreateTable_Facility(db, 0, null);
                LMOracle.CreateTable_Priority(db, 0, null);
// create log table and sequence
            db.BeginTransaction();
            try
            {
                string query = string.Format(OracleResources.CREATE_TABLE_USER_SYSLOG, table);
                db.Execute(query);
                query = string.Format(OracleResources.QUERY_SEQUENCE_TABLE_EXISTS, table);
                if (db.ExecuteQuery(query).Rows.Count == 0)
                {
                    query = string.Format(OracleResources.CREATE_SEQUENCE_TABLE, table);
                    db.Execute(query);
                }
                db.CommitTransaction();
            }
            catch (Exception) { db.Rollback(); throw; }
        }
        #endregion
    } // class

    /// <summary>
    /// Holds the state shared by Oracle log repositories: the resolved table name, the database
    /// wrapper, the date range and reader used for sequential reads, and an optional auxiliary
    /// name.
    /// </summary>
    public abstract class BaseOracleLogRepository
    {
        protected string table;
        protected OracleBase db;
        /// <summary>
        /// Set by Open(DateTime, DateTime). Zero ticks means no bound in GetNext.
        /// </summary>
        protected DateTime oldestDT, latestDT;
        /// <summary>
        /// Open reader kept between GetNext calls.
        /// </summary>
        protected DbDataReader dataReader;
        protected string auxiliary;

        #region Constructors
        /// <summary>
        /// Each instance creates its own OracleBase wrapper from the configuration.
        /// </summary>
        public BaseOracleLogRepository(OracleDataProviderCfg cfg)
        {
            db = new OracleBase(cfg);
        }
        public BaseOracleLogRepository(OracleDataProviderCfg cfg, string auxilary)
            : this(cfg)
        {
            auxiliary = auxilary;
        }
        #endregion
        #region Methods
        public string GetConnectionInformation() 
        {
            return db.GetConnectionString(true);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the auxiliary name given to the constructor, or null when the one-argument
        /// constructor was used.
        /// </summary>
        public string DataProviderName { get { return auxiliary; } }
        #endregion
        #region IRepository Members Methods
        public void Open()
        {
            db.Open();
        }
        /// <summary>
        /// Stores the range that GetNext uses when it builds its query. The range stays until Open
        /// is called with new values.
        /// </summary>
        public void Open(DateTime oldestDT, DateTime latestDT)
        {
            this.oldestDT = oldestDT; this.latestDT = latestDT;
            db.Open();
        }

        /// <summary>
        /// Opens and closes the connection itself. Returns DateTime.MinValue when the table is
        /// missing or the query returns no row.
        /// </summary>
        public DateTime GetOldestDateTime()
        {
            db.Open();
            try
            {
                if (db.TableExists(table)) //non-empty logs
                {
                    string query = string.Format(
                        OracleResources.QUERY_OLDEST_ENTRY_DATE, table);
                    DataTable dt = db.ExecuteQuery(query);
                    if (dt.Rows.Count > 0)
                        return (DateTime)dt.Rows[0][0];
                }
                return DateTime.MinValue;
            }
            finally { db.Close(); }
        }

        /// <summary>
        /// Dropping the reader reference makes the next GetNext start a new query.
        /// </summary>
        public void Close()
        {
            if (dataReader != null)
                dataReader = null; 
            db.Close();
        }

        #endregion

        #region IRepository Members Notes/Flags Update
        /// <summary>
        /// Notes are formatted by db.FormatString, and SetFlag writes the flag as its byte value.
        /// Both run on the current connection.
        /// </summary>
        public void SetNotes(BaseEntry e)
        {
            string sqlUpdate = string.Format(OracleResources.UPDATE_NOTES, table, db.FormatString(e.Notes), e.Id);
            db.Execute(sqlUpdate);
        }


        public void SetFlag(BaseEntry entry)
        {
            string sqlUpdate = string.Format(OracleResources.UPDATE_FLAG, table, (byte)entry.Flag, entry.Id);
            db.Execute(sqlUpdate);
        }
        #endregion

        #region Create and Delete Helper Methods
        /// <summary>
        /// The table is removed first, then the sequence. Each step checks for existence first, so
        /// a partly removed log can still be deleted.
        /// </summary>
        protected void DeleteTableAndSequence()
        {
            DeleteTable();
            DeleteSequence();
        }

        private void DeleteTable()
        {
            if (db.TableExists(table)) //non-empty logs
                db.DropTable(table);
        }

        private void DeleteSequence()
        {
            string query = string.Format(OracleResources.QUERY_SEQUENCE_TABLE_EXISTS, table);
            if (db.ExecuteQuery(query).Rows.Count > 0) // sequence exists
            {
                query = string.Format(OracleResources.DELETE_SEQUENCE_TABLE, table);
                db.Execute(query);
            }
        }

        /// <summary>
        /// Checks for the sequence first, so the call does nothing when the sequence already
        /// exists.
        /// </summary>
        protected void CreateSequence()
        {
            string query = string.Format(OracleResources.QUERY_SEQUENCE_TABLE_EXISTS, table);
            if (db.ExecuteQuery(query).Rows.Count == 0) // sequence doesn't exist
            {
                query = string.Format(OracleResources.CREATE_SEQUENCE_TABLE, table);
                db.Execute(query);
            }
        }

        protected void CreateIndexDate()
        {
            string query = string.Format(OracleResources.CREATE_INDEX_DATE, table);
            db.Execute(query);
        }

        #endregion

        #region IRepository Members Size Strings
        /// <summary>
        /// Formats the first element of GetTableSize as the data size and the second as the index
        /// size, each as a binary size.
        /// </summary>
        public string DisplaySize
        {
            get
            {
                ulong[] size= db.GetTableSize(table);
                    return string.Format("Data: {0}  Index: {1}", 
                        Lib.Formatting.BinarySize.Format(size[0]),
                        Lib.Formatting.BinarySize.Format(size[1]));
            }
        }
        #endregion
        #region Truncate and Delete Methods
        /// <summary>
        /// Runs one delete per Id. It joins a transaction that is already open, and otherwise
        /// begins, commits or rolls back its own. The count is the number of Ids, e.g. three Ids
        /// give 3, not the rows reported by the database.
        /// </summary>
        protected int Delete(List<int> idsToDelete)
        {
            int deletedCount = 0;
            // An empty list returns 0 without touching the database or any transaction.
            if (idsToDelete.Count > 0)
            {
                bool pIsTransacted = db.IsTransacted;
                if (!pIsTransacted) db.BeginTransaction();
                try
                {
                    foreach (int id in idsToDelete)
                    {
                        string query = string.Format(
                            OracleResources.DELETE_LOG_ENTRY, table, id);
                        db.ExecuteNonQuery(query);
                    }
                    if (!pIsTransacted) db.CommitTransaction();
                    deletedCount += idsToDelete.Count;
                }
                catch (Exception)
                {
                    if (!pIsTransacted) db.Rollback();
                    throw;
                }
            }
            return deletedCount;
        }
        #endregion
    } // class
} // namespace
