/*
 * Stores one text log in SQL Server, one table per log file. An index row maps the file's full
 * path and host to a generated table name. Building an instance looks up that mapping or creates
 * it, which opens and closes the connection. Writes run either as a session (StartSession,
 * WriteToSession or Append, then CommitSession or CloseSession) or through the static
 * WriteToUserTable helper. Reads go through a lazily opened data reader in GetNext or through
 * position-based range queries. Missing-table and truncation errors are caught and repaired before
 * one retry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Logs.TextLogs.Entries;

namespace ServerManager.Lib.LogRepository.SqlServer
{
    /// <summary>
    /// The connection object, the table name, the reader and the date bounds used below are
    /// inherited state shared by all of these methods.
    /// </summary>
    public class SqlServerTextLogRepository : BaseSqlServerLogRepository, IRepositoryTextLog
    {
        #region Fields

        /// <summary>
        /// Stored in the index row when a new table mapping is created.
        /// </summary>
        private string host;
        /// <summary>
        /// The key of the index mapping, and the prefix of every wrapped error message.
        /// </summary>
        private string fullPath;

        #endregion

        #region Construction

        /// <summary>
        /// LoadTableName runs during construction, so an instance cannot be built without a
        /// reachable database, and building one for a new path inserts an index row.
        /// </summary>
        public SqlServerTextLogRepository(String host, string fullPath, SqlServerDataProviderCfg sqlServerDPCfg)
            : base(sqlServerDPCfg)
        {
            this.host = host;
            this.fullPath = fullPath;
            LoadTableName();
        }

        /// <summary>
        /// Same as the first constructor, except that entries read back are built with the extra
        /// argument the base stores.
        /// </summary>
        public SqlServerTextLogRepository(String host, string fullPath, SqlServerDataProviderCfg sqlServerDPCfg, string auxilary)
            : base(sqlServerDPCfg, auxilary)
        {
            this.host = host;
            this.fullPath = fullPath;
            LoadTableName();
        }

        #endregion

        #region Public Properties

        public string Host
        {
            get
            {
                return host;
            }
        }

        /// <summary>
        /// Only the file name part of the path. For example, "C:\logs\app.log" gives "app.log".
        /// </summary>
        public string Log
        {
            get
            {
                return new FileInfo(fullPath).Name;
            }
        }
        
        public string FullName
        {
            get
            {
                return fullPath;
            }
        }

        /// <summary>
        /// For example, provider id 7 and path "C:\logs\a.log" give "PRL7_C:\logs\a.log".
        /// </summary>
        public string PropertiesDocumentKey
        {
            get
            {
                return string.Format("PRL{0}_{1}", db.Cfg.DataProviderCfg.Id, fullPath);
            }
        }

        public DataProviderCfg DataProviderCfg
        {
            get
            {
                return db.Cfg.DataProviderCfg;
            }
            set
            {
                db.Cfg.DataProviderCfg = value;
            }

        }

        #endregion

        #region Write Session

        /// <summary>
        /// The table is created before the transaction begins, so table creation is not part of the
        /// session's transaction.
        /// </summary>
        public void StartSession() 
        {
            Open();
            CreateTable();

            db.BeginTransaction();
        }

        public void WriteToSession(TextLogEntry e) 
        {
            // The message goes through db.FormatString with 8000 as its length argument before it
            // is put into the insert statement.
            string s = String.Format(SqlServerResources.INSERT_TEXTLOG_ENTRY, table, db.FormatString(e.Message, 8000), SqlServerBase.FormatDateTime(e.DateTime));

            try
            {
                // On success the new identity is written back into the entry's Id.
                e.Id = db.ExecuteQueryIdentity(s);
            }
            catch (SqlException x)
            {
                switch (x.Number)
                {
                    // Error 208 means an invalid object name, here a missing table. The table is
                    // created with the user-table layout and the insert is run once more through
                    // Execute, so e.Id is not updated on this path.
                    case 208:
                        CreateUserTable(db, table);
                        db.Execute(s);
                        break;
                    // 8152 - String overflows column, the message column must increase in size
                    case 8152:
                        // The column is widened only when it is still varchar; otherwise the
                        // truncation error is rethrown to the caller.
                        if (db.IsColumnType("varchar", table, "message"))
                        {
                            string updateMessageColumn = String.Format(SqlServerResources.TABLE_ALTER_MESSAGE_COLUMN, table);
                            db.Execute(updateMessageColumn);
                            db.Execute(s);
                        }
                        else
                        {
                            throw;
                        }
                        break;
                    default:
                        throw;
                }
            }
        }
        
        /// <summary>
        /// Commits every write since StartSession and then releases the connection.
        /// </summary>
        public void CommitSession(ref bool signalStop)
        {
            db.CommitTransaction();
            Close();
        }

        #endregion

        #region Archiving

        public void StartArchiveSession(DateTime latestDT)
        {
            // A default DateTime has zero ticks, so only the upper bound is set and GetNext takes
            // its single-date query branch.
            Open(new DateTime(), latestDT);
            db.BeginTransaction();
        }

        public void CommitArchiveSession()
        {
            db.CommitTransaction();
            Close();
        }

        #endregion

        /// <summary>
        /// Any rollback error is ignored, for example when no transaction is active, so that Close
        /// is still reached.
        /// </summary>
        public void CloseSession()
        {
            try
            {
                db.Rollback();
            }
            catch (Exception) { }

            Close();
        }

        /// <summary>
        /// Retries once after creating the table when a missing-table error still comes out of
        /// WriteToSession; any other error is rethrown.
        /// </summary>
        public void Append(TextLogEntry e)
        {
            try
            {
                WriteToSession(e);
            }
            catch (SqlException x)
            {
                if (x.Number != 208)
                {
                    throw;
                }

                CreateTable();
                WriteToSession(e);
            }
        }

        /// <summary>
        /// Dropping the table and removing its index row run in one transaction, so a failure rolls
        /// back both and the error is rethrown.
        /// </summary>
        public void Delete()
        {
            db.Open();
            try
            {
                db.BeginTransaction();

                // Drop this table
                db.DropTable(table);

                // Clean index
                string updateIndex = String.Format(SqlServerResources.DELETE_TEXTLOG_INDEX, db.EscapeString(fullPath));
                db.Execute(updateIndex);

                db.CommitTransaction();
            }
            catch (Exception)
            {
                db.Rollback();

                throw;
            }
            finally
            {
                db.Close();
            }
        }

        #region Get Implementation

        /// <summary>
        /// Each call returns the next row, or null at the end. After null, the next call starts a
        /// fresh query from the first row.
        /// </summary>
        public TextLogEntry GetNext()
        {
            try
            {
                if (sqlDataReader == null)
                {
                    // A log whose table has not been created yet reads as empty instead of
                    // failing.
                    if (!db.TableExists(table))
                    {
                        return null;
                    }
                    
                    string s;
                    // Both bounds set picks the range query; only latestDT set picks the
                    // single-date query; otherwise every entry is read. For example, after
                    // StartArchiveSession(dt), oldestDT has zero ticks, so the second branch runs.
                    if (oldestDT.Ticks > 0 && latestDT.Ticks > 0)
                    {
                        s = String.Format(SqlServerResources.QUERY_ENTRIES_DATE_RANGE, table, SqlServerBase.FormatDateTime(oldestDT), SqlServerBase.FormatDateTime(latestDT));
                    }
                    else if (latestDT.Ticks > 0)
                    {
                        s = String.Format(SqlServerResources.QUERY_ENTRIES_DATE, table, SqlServerBase.FormatDateTime(latestDT));
                    }
                    else
                    {
                        s = String.Format(SqlServerResources.QUERY_ENTRIES, table);
                    }

                    sqlDataReader = db.ExecuteReader(s);
                }

                if (!sqlDataReader.Read())
                {
                    // The reader is closed and cleared so that another command can use the
                    // connection and a later call starts over.
                    sqlDataReader.Close();
                    sqlDataReader = null;

                    return null;
                }

                return auxiliary == null ? new TextLogEntry(this, sqlDataReader) : new TextLogEntry(this, auxiliary, sqlDataReader);
            }
            catch (Exception x)
            {
                // Any failure closes the connection and is rethrown as a plain Exception carrying
                // only the path and the message.
                Close();

                throw new Exception(String.Format("{0} - Repository error: {1}", fullPath, x.Message));
            }
        }

        /// <summary>
        /// Finds the position for latestDT. If there is none, it reports the end: with 40 rows,
        /// totalCount is 40, startPosition is 41 and the list is empty.
        /// </summary>
        public List<TextLogEntry> GetRange(DateTime latestDT, int maxCount, out int startPosition, out int totalCount)
        {
            try
            {
                string s = String.Format(SqlServerResources.QUERY_TEXTLOG_START_POSITION, table, SqlServerBase.FormatDateTime(latestDT));
                startPosition = db.ExecuteQueryIdentity(s);

                // A positive position means a matching row was found, so the rows are read from
                // there.
                if (startPosition > 0)
                {
                    return GetRange(startPosition, maxCount, out totalCount);
                }

                s = String.Format(SqlServerResources.QUERY_COUNT, table);
                totalCount = db.ExecuteQueryIdentity(s);
                startPosition = totalCount+1;
            
                return new List<TextLogEntry>();
            }
            catch (Exception x)
            {
                Close();

                throw new Exception(String.Format("{0} - Repository error: {1}", fullPath, x.Message));
            }
        }

        public List<TextLogEntry> GetRange(int startPosition, int maxCount, out int totalCount)
        {
            try
            {
                // Both bounds are passed to the range query. For example, start 41 with maxCount
                // 20 passes 41 and 61.
                string s = String.Format(SqlServerResources.QUERY_TEXTLOG_ENTRIES_RANGE, table, startPosition, startPosition+maxCount);
                DataTable dt = db.ExecuteQuery(s);

                List<TextLogEntry> entries = new List<TextLogEntry>();
                foreach(DataRow dr in dt.Rows)
                {
                    entries.Add(auxiliary == null ? new TextLogEntry(this, dr) : new TextLogEntry(this, auxiliary, dr));
                }

                s = String.Format(SqlServerResources.QUERY_COUNT, table);
                // The total row count is read after the page, so it can include rows inserted
                // between the two queries.
                totalCount = db.ExecuteQueryIdentity(s);

                return entries;
            }
            catch (Exception x)
            {
                Close();

                throw new Exception(String.Format("{0} - Repository error: {1}", fullPath, x.Message));
            }
        }

        
        /// <summary>
        /// Only the first row returned is used, and null means the table has no rows. Errors here
        /// are not wrapped.
        /// </summary>
        public TextLogEntry GetLastEntry()
        {
            TextLogEntry e = null;

            string command = String.Format(SqlServerResources.QUERY_LATEST_ENTRY, table);
            DataTable dt = db.ExecuteQuery(command);
            if (dt.Rows.Count > 0)
            {
                e = auxiliary == null ? new TextLogEntry(this, dt.Rows[0]) : new TextLogEntry(this, auxiliary, dt.Rows[0]);
            }

            return e;
        }

        public TextLogSummary GetSummary()
        {
            TextLogSummary summary = new TextLogSummary();

            // When the table is empty, LatestDT keeps its default value.
            TextLogEntry latest = GetLastEntry();
            if (latest != null)
            {
                summary.LatestDT = latest.DateTime;
            }
            summary.OldestDT = GetOldestDateTime();
            // The record count is cast to UInt32 for the summary.
            summary.NumberOfEntries = (UInt32)GetEntryCount();
            summary.Size = db.GetTableSize(table);
            
            return summary;
        }

        public int GetEntryCount()
        {
            return db.GetRecordCount(table);
        }

        /// <summary>
        /// Deletes entries and returns how many were deleted. It only opens and closes the
        /// connection when the caller had not already opened it, so a caller's open connection
        /// stays open.
        /// </summary>
        public int Truncate(FilterCfg filterCfg, DateTime minDT)
        {
            int value = 0;
            string s;

            bool wasOpen = db.IsOpen;
            if (!wasOpen)
            {
                db.Open();
            }

            try
            {
                if (db.TableExists(table))
                {
                    // Entries should be deleted based on the filter
                    if (filterCfg != null)
                    {
                        // Store all ids in a list
                        List<int> ids = new List<int>();

                        s = String.Format(SqlServerResources.QUERY_LOG_ENTRIES_DATE_NO_ORDERBY, table, SqlServerBase.FormatDateTime(minDT));
                        // The using block closes the reader before Delete(ids) sends more commands
                        // on the same connection.
                        using (var sqlDataReader = db.ExecuteReader(s))
                        {
                            while (sqlDataReader.Read())
                            {
                                TextLogEntry entry = new TextLogEntry(this, sqlDataReader);
                                if (filterCfg.BaseCfg.IsMatch(entry))
                                {
                                    ids.Add(entry.Id);
                                } 
                            }
                        }
                        value = Delete(ids);
                    }
                    // Everything is deleted
                    else
                    {
                        // Delete old entries
                        s = String.Format(SqlServerResources.DELETE_OLD_ENTRIES, table, SqlServerBase.FormatDateTime(minDT));
                        // Without a filter, entries up to minDT are deleted and the table is then
                        // dropped if empty, while its index row stays; the returned count is the
                        // number of deleted rows.
                        value = db.ExecuteNonQuery(s);

                        // Drop the table
                        s = String.Format(SqlServerResources.DROP_TEXTLOG_TABLE, table);
                        db.Execute(s);
                    }
                }
                else
                {
                    // Clean index
                    s = String.Format(SqlServerResources.DELETE_TEXTLOG_INDEX, db.EscapeString(fullPath));
                    // A missing table leaves only the index row to clean up, and 0 is returned.
                    db.Execute(s);
                }
            }
            finally
            {
                if (!wasOpen)
                {
                    db.Close();
                }
            }

            return value;
        }

        /// <summary>
        /// Removes a single row by its identity value.
        /// </summary>
        public void Delete(int id)
        {
            string s = String.Format(SqlServerResources.DELETE_LOG_ENTRY, table, id);
            db.Execute(s);
        }
        #endregion

        #region Static Table Helper Methods for TextLogFeeder

        /// <summary>
        /// Writes one entry into the given table without needing an instance, with the same
        /// repair-and-retry handling as WriteToSession.
        /// </summary>
        public static void WriteToUserTable(SqlServerBase db, string table, TextLogEntry e, bool saveCount=false)
        {
            // The count is stored only when asked for or when it is above one. For example, Count
            // 1 with saveCount false writes the literal null, and Count 3 writes 3.
            string count = saveCount || e.Count > 1 ? e.Count.ToString() : "null";

            string s = SqlServerResources.INSERT_USER_TEXTLOG_ENTRY;
            s = String.Format(s, table, db.FormatString(e.Message,8000), SqlServerBase.FormatDateTime(e.DateTime), count);
            
            try
            {
                db.Execute(s);
            }
            catch (SqlException x)
            {
                switch (x.Number)
                {
                    case 208:
                        CreateUserTable(db, table);
                        db.Execute(s);
                        break;
                    // 8152 - String overflows column, the message column must increase in size
                    case 8152:
                        if (db.IsColumnType("varchar", table, "message"))
                        {
                            string updateMessageColumn = String.Format(SqlServerResources.TABLE_ALTER_MESSAGE_COLUMN, table);
                            db.Execute(updateMessageColumn);
                            db.Execute(s);
                        }
                        else
                        {
                            throw;
                        }
                        break;
                    default:
                        throw;
                }
            }
        }

        /// <summary>
        /// The constraint name is a new GUID on each call, and the Unicode setting picks which
        /// table layout is used.
        /// </summary>
        private static void CreateUserTable(SqlServerBase db, string table)
        {
            string constraint = Guid.NewGuid().ToString();
            string s = String.Format(db.Cfg.Unicode ? SqlServerResources.CREATE_TABLE_USER_TEXTLOG_UNICODE : SqlServerResources.CREATE_TABLE_USER_TEXTLOG, table, constraint);
            db.Execute(s);
        }
        
        #endregion

        /// <summary>
        /// Maps the full path to its table name and creates the mapping on first use. The
        /// connection is opened here and always closed again.
        /// </summary>
        private void LoadTableName()
        {
            string escapedPath = db.EscapeString(fullPath);
            string query = String.Format(SqlServerResources.QUERY_TEXTLOG_TABLENAME, escapedPath);

            db.Open();
            try
            {
                DataTable t = db.ExecuteQuery(query);
                if (t.Rows.Count == 0)
                {
                    // A new GUID with its dashes removed gives a 32-character table name.
                    table = Guid.NewGuid().ToString().Replace("-", "");

                    // Insert into the full path/table name mapping
                    query = String.Format(SqlServerResources.INSERT_TEXTLOG_INDEX, db.EscapeString(host), escapedPath, table);
                    db.Execute(query);
                }
                else
                {
                    // When the path already has a mapping, the first column of the first row is
                    // taken as the table name.
                    table = (string)t.Rows[0][0];
                }
            }
            finally
            {
                db.Close();
            }
        }

        /// <summary>
        /// Does nothing when the table exists. Otherwise it creates the table and its date index,
        /// both named with the same generated constraint string.
        /// </summary>
        private void CreateTable()
        {
            if (!db.TableExists(table))
            {
                string constraint = Guid.NewGuid().ToString();

                // Create the log table
                string s = String.Format(db.Cfg.Unicode ? SqlServerResources.CREATE_TABLE_TEXTLOG_UNICODE : SqlServerResources.CREATE_TABLE_TEXTLOG, table, constraint);
                db.Execute(s);

                // Create indexes on date
                s = String.Format(SqlServerResources.CREATE_INDEX_DATE, table, constraint);
                db.Execute(s);
            }
        }

    }
}
