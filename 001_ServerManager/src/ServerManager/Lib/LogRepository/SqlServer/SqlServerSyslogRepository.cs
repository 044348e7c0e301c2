/*
 * Stores and reads syslog entries for one host in a SQL Server table named from the host, and
 * keeps that host listed in an index table. Writing follows a session order: StartSession opens
 * the connection, registers the host, creates the table if needed and begins a transaction;
 * WriteToSession inserts inside it; CommitSession commits and closes, while CloseSession rolls
 * back and closes. Reading either streams rows through GetNext, which keeps one data reader open
 * across calls, or fetches pages through GetRange. Inserts that fail because the message column is
 * too small widen that column and retry once, and on SQL error 208 Append and WriteToUserTable
 * create the table and retry once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.Syslogs.Entries;

namespace ServerManager.Lib.LogRepository.SqlServer
    {
    /// <summary>
    /// Every query targets the inherited table field, so Initialize must run in each constructor
    /// before any other member is used.
    /// </summary>
    public class SqlServerSyslogRepository: BaseSqlServerLogRepository, IRepositorySyslog, IRepositoryLog
        {

        /// <summary>
        /// Raw host name as given to the constructor; it is used for messages, keys and index rows,
        /// while the table field holds the escaped table name.
        /// </summary>
        string host;

        public SqlServerSyslogRepository(string host, SqlServerDataProviderCfg cfg): base(cfg)
            {
            Initialize(host);
            }


        public SqlServerSyslogRepository(string host, SqlServerDataProviderCfg cfg, string auxilary): base(cfg, auxilary)
            {
            Initialize(host);
            }

        void Initialize(string host)
            {
            this.host = host;
            // For host "web01" the name formatted here is "web01_syslog" before db.EscapeTableName
            // is applied.
            table = db.EscapeTableName(string.Format("{0}_syslog", host));
            }


     #region  ---------- IRepositorySyslog -----------

        /// <summary>
        /// For a provider Id "A" and host "h" this yields "A\h"; the verbatim string keeps the
        /// single backslash.
        /// </summary>
        public string RepositoryHost => string.Format(@"{0}\{1}", db.Cfg.DataProviderCfg.Id, host);

        public string Host => host;

        public string Log
            {
            get
                {
                return "Syslog";
                }
          }

        public string FullName => string.Format("{0}\\Syslog", host);

        /// <summary>
        /// For Id "A" and host "h" the key is "PRLA_h_Syslog".
        /// </summary>
        public string PropertiesDocumentKey => string.Format(@"PRL{0}_{1}_Syslog", db.Cfg.DataProviderCfg.Id, host);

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

        /// <summary>
        /// The host is indexed and the table is created before the transaction starts, so only the
        /// inserts made through WriteToSession belong to the transaction.
        /// </summary>
        public void StartSession()
            {
            Open();
            AddHostToIndex();
            CreateTable();
            db.BeginTransaction();
            }

        public void WriteToSession(SyslogEntry e)
             {
            // Priority and Facility are written as byte values, and the message is passed to
            // db.FormatString with a limit of 8000.
            string q = SqlServerResources.INSERT_SYSLOG_ENTRY;

            q = string.Format(q, table, EscapeLiteral(e.Host), (byte)e.Priority, (byte)e.Facility, db.FormatString(e.Message, 8000), SqlServerBase.FormatDateTime(e.DateTime));

            try
                {
                // The identity returned by the insert is stored back on the entry, so callers can
                // read e.Id after the write.
                e.Id = db.ExecuteQueryIdentity(q);
                }

            catch(SqlException ex)
                {
                // Check if the message column is set too small
                if (ex.Number == 8152 && db.IsColumnType("varchar", table, "message"))
                    {
                    // Expand the message column size
                    string a = string.Format(SqlServerResources.TABLE_ALTER_MESSAGE_COLUMN, table);
                    // The retry below runs the same insert text, so a second failure is not caught
                    // here and reaches the caller.
                    db.Execute(a);

                    // Do it again
                    e.Id = db.ExecuteQueryIdentity(q);
                    }

                else
                    throw;
                }
            }

        /// <summary>
        /// signalStop is not read or set here; the method only commits and closes.
        /// </summary>
        public void CommitSession(ref bool signalStop)
             {
            db.CommitTransaction();
            Close();
            }

        public void StartArchiveSession(DateTime latestDT)
            {
            // Only the upper date bound is supplied, so GetNext in this session uses the query for
            // entries up to latestDT unless an oldest date is also set.
            Open(default(DateTime), latestDT);
            db.BeginTransaction();
            }

        public void CommitArchiveSession()
            {
            db.CommitTransaction();
            Close();
            }

        public void CloseSession()
            {
            try
                {
                // Rollback errors are swallowed so that Close always runs, even when no
                // transaction is active.
                db.Rollback();
                }

            catch(Exception)
                 {
                }

            Close();
            }

        public void Append(SyslogEntry e)
             {
            // Append does not open the connection or start a transaction; it relies on an open
            // session or connection from the caller.
            AddHostToIndex();

            try
                {
                WriteToSession(e);
                }

            catch(SqlException ex)
                {
                // On error 208 the table is created and the insert is tried once more; any failure
                // on that retry propagates.
                if (ex.Number == 208)
                    {
                    CreateTable();
                    WriteToSession(e);
                    }

                else
                    {
                    throw;
                    }
                }
            }

        public void Delete()
            {
            // Delete manages its own connection and transaction, so it should not be called while
            // a session is open.
            db.Open();

            try
                {
                db.BeginTransaction();

                db.DropTable(table);

                string q = string.Format(SqlServerResources.DELETE_SYSLOG_INDEX, EscapeLiteral(host));
                db.Execute(q);

                db.CommitTransaction();
                }

            catch (Exception)
                {
                // Dropping the table and removing the index row are undone together if either step
                // throws.
                db.Rollback();
                throw;
                }

            finally
                {
                db.Close();
                }
             }

        /// <summary>
        /// Returns one entry per call and null at the end; the reader is created on the first call
        /// and reused until it runs out.
        /// </summary>
        public SyslogEntry GetNext()
            {
            try
                {

                // Open session if not already opened
                if (sqlDataReader == null)
                    {

                    // Ensure the table exists
                    if (!db.TableExists(table))
                        {
                        // A missing table returns null without opening a reader, so the caller
                        // sees an empty log.
                        return null;
                        }

                    string q;

                    // Get date range
                    if (oldestDT.Ticks > 0 && latestDT.Ticks > 0)
                        {
                        q = string.Format(SqlServerResources.QUERY_ENTRIES_DATE_RANGE, table, SqlServerBase.FormatDateTime(oldestDT), SqlServerBase.FormatDateTime(latestDT));
                        }

                    // Get everything up to the latest date
                    else if (latestDT.Ticks > 0)
                        {
                        q = string.Format(SqlServerResources.QUERY_ENTRIES_DATE, table, SqlServerBase.FormatDateTime(latestDT));
                        }

                    else
                        {
                        q = (string.Format(SqlServerResources.QUERY_ENTRIES, table));
                        }

                    sqlDataReader = db.ExecuteReader(q);

                    }




                if (sqlDataReader.Read())
                    {
                    // When an auxiliary value is set it is passed to each entry's constructor.
                    return auxiliary == null ? new SyslogEntry(sqlDataReader) : new SyslogEntry(auxiliary, sqlDataReader);
                    }


                else
                    {
                    sqlDataReader.Close();
                    // Clearing the reader means a later call runs the query again from the start.
                    sqlDataReader = null;
                    return null;
                    }
                }

            catch (Exception ex)
                {
                Close();
                // Any failure closes the repository and is rethrown as a plain Exception carrying
                // only the host and the original message.
                throw new Exception(string.Format("{0} - Repository error: {1}", host, ex.Message));
                }
            }


        /// <summary>
        /// startPosition is read from the value returned by QUERY_SYSLOG_START_POSITION for
        /// latestDT; a value above zero delegates to the position-based overload.
        /// </summary>
        public List<SyslogEntry> GetRange(DateTime latestDT, int maxCount, out int startPosition, out int totalCount)
            {
            try
                {
                // Query to get the start position for the date
                string q = string.Format(SqlServerResources.QUERY_SYSLOG_START_POSITION, table, SqlServerBase.FormatDateTime(latestDT));

                // Execute query to get startPosition
                 startPosition = db.ExecuteQueryIdentity(q);

                // Validate
                if (startPosition > 0)
                    {
                    return GetRange(startPosition, maxCount, out totalCount);
                    }


                // Nothing found -- give back an empty list with the total count
                q = string.Format(SqlServerResources.QUERY_COUNT, table);
                totalCount = db.ExecuteQueryIdentity(q);
                // With no match and 50 rows, totalCount is 50 and startPosition becomes 51, one
                // past the last row, with an empty list.
                startPosition = totalCount + 1;
                return new List<SyslogEntry>();

                }

            catch (Exception ex)
                {
                Close();
                throw new Exception(string.Format(@"{0}\\Syslog - Repository error: {1}", host, ex.Message));
                }
            }



        public List<SyslogEntry> GetRange(int startPosition, int maxCount, out int totalCount)
             {
             try
                 {
                // For startPosition 10 and maxCount 25 the query receives the bounds 10 and 35.
                string q = string.Format(SqlServerResources.QUERY_SYSLOG_ENTRIES_RANGE, table, startPosition, startPosition + maxCount);

                DataTable dt = db.ExecuteQuery(q);

                List<SyslogEntry> list= new List<SyslogEntry>();

                foreach (DataRow dr in dt.Rows)
                     {
                    if (auxiliary == null)
                        {
                        list.Add(new SyslogEntry(dr));
                        }

                    else
                        {
                        list.Add(new SyslogEntry(auxiliary, dr));
                        }
                    }


                // Get the total count to tell how many entries are in the table
                q = string.Format(SqlServerResources.QUERY_COUNT, table);
                // totalCount is the row count of the whole table, not the number of entries in the
                // returned page.
                totalCount = db.ExecuteQueryIdentity(q);

                return list;
                }

            catch (Exception ex)
                {
                Close();
                throw new Exception(string.Format(@"{0}\\Syslog - Repository error: {1}", host, ex.Message));
                }
            }


        /// <summary>
        /// Returns null when the query yields no rows; unlike GetNext it does not check that the
        /// table exists.
        /// </summary>
        public SyslogEntry GetLastEntry()
            {
            SyslogEntry entry = null;

            string q = string.Format(SqlServerResources.QUERY_LATEST_ENTRY, table);

            DataTable dt = db.ExecuteQuery(q);

            if (dt.Rows.Count > 0)
                {
                entry = (auxiliary == null) ? new SyslogEntry(dt.Rows[0]) : new SyslogEntry(auxiliary, dt.Rows[0]);
                }

            return entry;

            }




        /// <summary>
        /// LatestDT stays at its default when the table has no last entry; the other figures come
        /// from separate calls.
        /// </summary>
        public SyslogSummary GetSummary()
            {
            SyslogSummary s = new SyslogSummary();

            SyslogEntry e = GetLastEntry();
            if (e != null)
                {
                s.LatestDT = e.DateTime;
                }

            s.OldestDT = GetOldestDateTime();

            s.NumberOfEntries = (uint)GetEntryCount();

            s.Size = db.GetTableSize(table);

            return s;
            }




        public int GetEntryCount()
            {
            return db.GetRecordCount(table);
            }



        /// <summary>
        /// Both summary methods pass the raw DataTable to the summary constructor, which reads the
        /// counts from it.
        /// </summary>
        public SyslogFacilitySummary GetFacilitySummary()
             {

            string q = string.Format(SqlServerResources.QUERY_SYSLOG_FACILITY_COUNT, table);

            DataTable dt = db.ExecuteQuery(q);
            return new SyslogFacilitySummary(dt);
            }


        public SyslogPrioritySummary GetPrioritySummary()
            {
            string q = string.Format(SqlServerResources.QUERY_SYSLOG_PRIORITY_COUNT, table);

            DataTable dt = db.ExecuteQuery(q);
            return new SyslogPrioritySummary(dt);
            }



        /// <summary>
        /// Returns the number of entries deleted; the connection is opened only if it was closed
        /// and is closed again only in that case.
        /// </summary>
        public int Truncate(Filters.FilterCfg filterCfg, DateTime minDT)
            {
            int count = 0;

            string q;

            // Get connection status
            bool isOpen = this.db.IsOpen;

            // See if it's open
            if (!isOpen)
                {
                db.Open();
                }

            try
                {
                // Ensure the table exists
                if (db.TableExists(table))
                    {

                    // There is a filter
                    if (filterCfg != null)
                        {
                        // With a filter, ids are gathered first and the matching rows are deleted
                        // after the reader is disposed.
                        List<int> ids = new List<int>();

                        // Get the entries by date, no ORDER BY for speed
                        q = string.Format(SqlServerResources.QUERY_LOG_ENTRIES_DATE_NO_ORDERBY, table, SqlServerBase.FormatDateTime(minDT));

                        using (var sqlDataReader = db.ExecuteReader(q))
                            {
                            while (sqlDataReader.Read())
                                {
                                 
                                // Each row is built without the auxiliary value, unlike the read
                                // methods.
                                SyslogEntry e = new SyslogEntry(sqlDataReader);

                                // Does this entry meet the criteria for deletion?
                                if (filterCfg.BaseCfg.IsMatch(e))
                                    {
                                    ids.Add(e.Id);
                                    }

                                }
                            }

                        // Delete(ids) is the inherited batch delete; its result is added to count.
                        count += Delete(ids);

                        }



                    // No criteria
                    else
                        {
                        q = string.Format(SqlServerResources.DELETE_OLD_ENTRIES, table, SqlServerBase.FormatDateTime(minDT));
                        // Without a filter, count is the number of rows the delete statement
                        // affected.
                        count = db.ExecuteNonQuery(q);
                        }


                    // Delete the table if empty
                    q = string.Format(SqlServerResources.DROP_SYSLOG_TABLE, table, EscapeLiteral(host));
                    // The statement is given both the table and the host, and runs whether or not
                    // any rows were deleted above.
                    db.Execute(q);
                    }


                // No table exists, delete it from the index
                else
                    {
                    // A host whose table is gone is removed from the index so it is no longer
                    // listed.
                    q = string.Format(SqlServerResources.DELETE_SYSLOG_INDEX, EscapeLiteral(host));
                    db.Execute(q);
                    }
                }

            finally
                {
                if (!isOpen)
                    {
                    db.Close();
                    }
                }



            return count;
            }


        /// <summary>
        /// Runs on the current connection without opening it or starting a transaction.
        /// </summary>
        public void Delete(int id)
            {
            string q = string.Format(SqlServerResources.DELETE_LOG_ENTRY, table, id);
            db.Execute(q);
            }

    #endregion

    #region  --------- Protected ----------

        /// <summary>
        /// Always ensure the host is in the sys_syslog (index to table host_syslog)
        /// </summary>
        void AddHostToIndex()
            {
            // Called before every Append and at session start, so the statement behind
            // INSERT_SYSLOG_INDEX is run repeatedly for the same host.
            string q = string.Format(SqlServerResources.INSERT_SYSLOG_INDEX, EscapeLiteral(host));
            db.Execute(q);
            }


        static string EscapeLiteral(string value)
            {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; null
            // stays null.
            return value == null ? null : value.Replace("'", "''");
            }


        void CreateTable()
            {
            if (!db.TableExists(table))
                {
                // The same GUID string is formatted into both the table and the index statements.
                string guid = System.Guid.NewGuid().ToString();

                // Table creation
                string q = string.Format(db.Cfg.Unicode ? SqlServerResources.CREATE_TABLE_SYSLOG_UNICODE: SqlServerResources.CREATE_TABLE_SYSLOG, table, guid);
                // db.Cfg.Unicode selects which table template is used.
                db.Execute(q);

                // Index creation
                q = string.Format(SqlServerResources.CREATE_INDEX_DATE, table, guid);
                db.Execute(q);
                }
            }


        /// <summary>
        /// Writes to a caller-named table through a caller-supplied connection, independent of any
        /// instance session.
        /// </summary>
        public static void WriteToUserTable(SqlServerBase db, string table, SyslogEntry e, bool saveCount=false)
             {
            // With saveCount false, a Count of 1 writes the literal null and a Count of 3 writes
            // "3"; with saveCount true the count is always written.
            string count = saveCount || e.Count > 1 ? e.Count.ToString() : "null";

            string q = SqlServerResources.INSERT_USER_SYSLOG_ENTRY;
            q = string.Format(q, table, EscapeLiteral(e.Host), (byte)e.Priority, (byte)e.Facility, db.FormatString(e.Message, 8000), SqlServerBase.FormatDateTime(e.DateTime), count);
            try
                {
                db.Execute(q);
                }

            catch (SqlException ex)
                {
                if (ex.Number == 208)
                    {
                    // On error 208 the table is created, including the lookup tables, and the same
                    // insert is run once more.
                    CreateUserTable(db, table);

                    db.Execute(q);
                    }

                // Check if the message column is set too small
                else if (ex.Number == 8152 && db.IsColumnType("varchar", table, "message"))
                    {
                    // Expand the message column size
                    string a = string.Format(SqlServerResources.TABLE_ALTER_MESSAGE_COLUMN, table);
                    db.Execute(a);

                    // Do it again
                    db.Execute(q);
                    }


                else
                    throw;
                }
            }


        /// <summary>
        /// Creates the facility and priority lookup tables before the user table itself.
        /// </summary>
        static void CreateUserTable(SqlServerBase db, string table)
        {
            // Create needed lookup table for this and other new tables
            LMSqlServer.CreateTable_Facility(db, 0, null);
            LMSqlServer.CreateTable_Priority(db, 0, null);

            string guid = System.Guid.NewGuid().ToString();

            string q = string.Format(SqlServerResources.CREATE_TABLE_USER_SYSLOG, table, guid);
            db.Execute(q);
            }
    }
    #endregion
}
