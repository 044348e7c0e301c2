/*
 * Stores and reads the entries of one text log file in an Oracle database, where each log has its
 * own table whose name is looked up by path in an index table, or registered there on first use,
 * while the repository is constructed. Writes go through StartSession and WriteToSession or
 * Append, and end with CommitSession or CloseSession; the log table, its sequence and its date
 * index are created on demand. Reads either stream entries one at a time through GetNext, which
 * keeps an open data reader between calls, or fetch position-based pages through GetRange.
 * Truncate and Delete remove entries, and when the table ends up empty or missing, the index row
 * for the path is removed as well. The static methods at the end write entries into a table named
 * by the caller and use the same create-and-retry handling when the table is missing.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logs.TextLogs;
using Oracle.DataAccess.Client;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Filters;

namespace ServerManager.Lib.LogRepository.Oracle
    {
    public class OracleTextLogRepository : BaseOracleLogRepository, IRepositoryTextLog
        {
        /// <summary>
        /// Written into the index row only when LoadTableName has to register this path for the
        /// first time.
        /// </summary>
        private string host;
        /// <summary>
        /// Key for the index lookup, the source of Log and PropertiesDocumentKey, and the prefix of
        /// every wrapped repository error message.
        /// </summary>
        private string fullPath;

        /// <summary>
        /// The constructor runs a lookup against the database through LoadTableName, so a reachable
        /// database is required and the table field is set before any other member is used.
        /// </summary>
        public OracleTextLogRepository (string host, string fullPath, OracleDataProviderCfg cfg) : base (cfg)
            {
            this.host = host;
            this.fullPath = fullPath;
            LoadTableName ();
            }

        /// <summary>
        /// Same as the first constructor, except that the auxilary argument is passed on to the
        /// base constructor.
        /// </summary>
        public OracleTextLogRepository (string host, string fullPath, OracleDataProviderCfg cfg, string auxilary) : base (cfg, auxilary)
            {
            this.host = host;
            this.fullPath = fullPath;
            LoadTableName ();
            }

        /************/
        /* ILogSync */
        /************/
        public string Host
            {
            get { return host; }
            }

        public string Log
            {
            // Only the file-name part of the path is returned, for example "app.log" for a path
            // ending in "logs/app.log".
            get { return new FileInfo (fullPath).Name; }
            }

        public string FullName
            {
            get { return fullPath; }
            }

        public string PropertiesDocumentKey
            {
            get
                {
                // Combines the provider Id with the full path, so Id 3 and path "/var/log/a.log"
                // give "PRL3_/var/log/a.log".
                return string.Format ("PRL{0}_{1}", db.Cfg.DataProviderCfg.Id, fullPath);
                }
            }

        public DataProviderCfg DataProviderCfg
            {
            set { db.Cfg.DataProviderCfg = value; }
            get { return db.Cfg.DataProviderCfg; }
            }

        /**************/
        /* ILogWriter */
        /**************/
        public void StartSession ()
            {
            // CreateTable begins and commits its own transaction, so it has to run before the
            // session transaction is opened; inserts from WriteToSession then run inside that
            // session transaction.
            this.Open ();
            CreateTable ();
            db.BeginTransaction ();
            }

        public void WriteToSession (TextLogEntry e)
            {
            string command = OracleResources.INSERT_TEXTLOG_ENTRY;
            command = string.Format (command, table, db.FormatString (e.Message),
                OracleBase.FormatDateTime (e.DateTime));
            db.Execute (command);
            // The Id is read from the table's sequence on the same connection straight after the
            // insert, so it reflects the row just written.
            command = string.Format (OracleResources.QUERY_SEQUENCE_VALUE, table);

            e.Id = db.ExecuteQueryIdentity (command);
            }

        public void CommitSession (ref bool signalStop)
            {
            db.CommitTransaction ();
            this.Close ();
            }

        public void StartArchiveSession (System.DateTime latestDT)
            {
            // The lower bound is a default DateTime with zero ticks, so GetNext takes its
            // latest-date-only query branch for archive reads.
            Open (new System.DateTime (), latestDT);
            db.BeginTransaction ();
            }

        public void CommitArchiveSession ()
            {
            db.CommitTransaction ();
            Close ();
            }

        public void CloseSession ()
            {
            // Rollback errors, for example when no transaction is open, are swallowed so that
            // Close still runs.
            try
                {
                db.Rollback ();
                }
            // ReSharper disable once EmptyGeneralCatchClause
            catch (System.Exception)
                {
                }

            Close ();
            }

        /// <summary>
        /// Append starts no transaction of its own. When the insert fails because the table is
        /// missing (942), the table is created and the insert is retried once; a second failure, or
        /// any other Oracle error, propagates.
        /// </summary>
        public void Append (TextLogEntry e)
            {
            try
                {
                WriteToSession (e);
                }
            catch (OracleException exception)
                {
                if (exception.Number == 942) // Invalid table name - table does not exist
                    {
                    this.CreateTable ();
                    WriteToSession (e);
                    return;
                    }

                throw;
                }
            }

        /// <summary>
        /// Dropping the table and sequence and removing the index row are committed together; any
        /// failure rolls all of them back and rethrows, and the connection is closed in every case.
        /// </summary>
        public void Delete ()
            {
            try
                {
                db.BeginTransaction ();
                DeleteTableAndSequence ();

                string command = OracleResources.DELETE_TEXTLOG_INDEX;
                command = string.Format (command, db.EscapeString (fullPath));
                db.Execute (command);

                db.CommitTransaction ();
                }
            catch (System.Exception)
                {
                db.Rollback ();
                throw;
                }
            finally
                {
                db.Close ();
                }
            }

        /// <summary>
        /// The reader survives between calls, so the query runs only on the first call of a pass.
        /// The query is chosen by which bounds have non-zero ticks: both gives a date range, only
        /// latestDT gives entries up to that date, and anything else, including oldestDT alone,
        /// gives all entries.
        /// </summary>
        public TextLogEntry GetNext ()
            {
            try
                {
                if (dataReader == null)
                    {
                    if (!db.TableExists (table)) return null;

                    string command;
                    if (oldestDT.Ticks > 0 && latestDT.Ticks > 0)
                        {
                        command = OracleResources.QUERY_ENTRIES_DATE_RANGE;
                        command = string.Format (command, table,
                                OracleBase.FormatDateTime (oldestDT),
                                OracleBase.FormatDateTime (latestDT));
                        }
                    else if (latestDT.Ticks > 0)
                        {
                        command = OracleResources.QUERY_ENTRIES_DATE;
                        command = string.Format (command, table, OracleBase.FormatDateTime (latestDT));
                        }
                    else
                        {
                        command = OracleResources.QUERY_ENTRIES;
                        command = string.Format (command, table);
                        }
                    dataReader = db.ExecuteReader (command);
                    }

                // When the rows run out, the reader is closed and cleared, so the next call starts
                // a fresh query; null is returned both here and when the table does not exist.
                if (dataReader.Read ())
                    {
                    if (auxiliary == null)
                        return new TextLogEntry (this, dataReader);
                    return new TextLogEntry (this, auxiliary, dataReader);
                    }
                dataReader.Close ();
                dataReader = null;
                return null;
                }
            catch (System.Exception exception)
                {
                Close ();
                // Failures close the repository and are rethrown as a plain Exception prefixed
                // with the path, so the caller no longer sees the original exception type.
                throw new System.Exception (string.Format ("{0} - Repository error: {1}", fullPath, exception.Message));
                }
            }

        /// <summary>
        /// The start position comes from QUERY_TEXTLOG_START_POSITION; a positive value hands off
        /// to the position-based overload.
        /// </summary>
        public List<TextLogEntry> GetRange (System.DateTime latestDT, int maxCount, out int startPosition, out int totalCount)
            {
            try
                {
                string command = OracleResources.QUERY_TEXTLOG_START_POSITION;
                command = string.Format (command, table, OracleBase.FormatDateTime (latestDT));
                startPosition = db.ExecuteQueryIdentity (command);

                if (startPosition > 0)
                    return (GetRange (startPosition, maxCount, out totalCount));

                // Get total count
                command = OracleResources.QUERY_COUNT;
                command = string.Format (command, table);
                totalCount = db.ExecuteQueryIdentity (command);

                // With no position found, an empty page is returned with the position set just
                // past the end, so 50 rows give startPosition 51.
                startPosition = totalCount + 1;
                return new List<TextLogEntry> ();
                }
            catch (System.Exception exception)
                {
                Close ();
                throw new System.Exception (string.Format ("{0} - Repository error: {1}", fullPath, exception.Message));
                }
            }

        public List<TextLogEntry> GetRange (int startPosition, int maxCount, out int totalCount)
            {
            try
                {
                string command = OracleResources.QUERY_TEXTLOG_ENTRIES_RANGE;
                // The bounds passed to the query are startPosition and startPosition + maxCount,
                // so 10 and 20 give 10 and 30; whether the bounds are inclusive depends on the SQL
                // text.
                command = string.Format (command, table, startPosition, startPosition + maxCount);

                DataTable dataTable = db.ExecuteQuery (command);
                List<TextLogEntry> lst = new List<TextLogEntry> ();

                foreach (DataRow row in dataTable.Rows)
                    {
                    if (this.auxiliary == null)
                        lst.Add (new TextLogEntry (this, row));
                    else
                        lst.Add (new TextLogEntry (this, auxiliary, row));
                    }

                command = OracleResources.QUERY_COUNT;
                command = string.Format (command, table);
                // The total count comes from a second query run after the page is read, so it may
                // include rows added in between.
                totalCount = db.ExecuteQueryIdentity (command);

                return (lst);
                }
            catch (System.Exception exception)
                {
                Close ();
                throw new System.Exception (string.Format ("{0} - Repository error: {1}", fullPath, exception.Message));
                }
            }

        /// <summary>
        /// Returns null when the table is missing or has no rows. Otherwise, all rows sharing the
        /// first result's timestamp are fetched, and when more than one exists, the entry with the
        /// smallest Id among them is kept: with Ids 9 and 7 at the same time, the result is 7.
        /// </summary>
        public TextLogEntry GetLastEntry ()
            {
            if (!db.TableExists (table)) return null;

            TextLogEntry e = null;
            string command = OracleResources.QUERY_LATEST_ENTRY;
            command = string.Format (command, table);

            DataTable dataTable = db.ExecuteQuery (command);

            // Get the latest entry
            if (dataTable.Rows.Count > 0)
                {
                if (this.auxiliary == null)
                    e = new TextLogEntry (this, dataTable.Rows[0]);
                else
                    e = new TextLogEntry (this, auxiliary, dataTable.Rows[0]);

                // It costs time to query by records which have the same date and time as what it got in above. 
                // It avoids to get all records which have the same date and time as what it got in above and then pick the latest. 
                // Consequently it just gets two rows to compare with.
                command = OracleResources.QUERY_LATEST_ENTRIES;
                command = string.Format (command, table, OracleBase.FormatDateTime (e.DateTime));
                dataTable = db.ExecuteQuery (command);

                if (dataTable.Rows.Count > 1)
                    {
                    var rows = new List<TextLogEntry> ();

                    foreach (DataRow row in dataTable.Rows)
                        {
                        if (auxiliary == null)
                            rows.Add (new TextLogEntry (this, row));
                        else
                            rows.Add (new TextLogEntry (this, auxiliary, row));
                        }

                    foreach (var _e in rows)
                        {
                        if (e == null)
                            e = _e;
                        else
                            e = (e.Id < _e.Id) ? e : _e;
                        }
                    }
                }
            return (e);
            }

        public TextLogSummary GetSummary ()
            {
            TextLogSummary summary = new TextLogSummary ();
            TextLogEntry e = GetLastEntry ();

            // With no entries, LatestDT keeps its default value.
            if (e != null)
                summary.LatestDT = e.DateTime;

            summary.OldestDT = GetOldestDateTime ();
            // The int count is cast to uint for the summary.
            summary.NumberOfEntries = (uint) GetEntryCount ();
            summary.Size = db.GetTableSize (table);
            return summary;
            }

        public int GetEntryCount ()
            {
            return db.GetRecordCount (table);
            }

        public int Truncate (FilterCfg filterCfg, System.DateTime minDT)
            {
            int recordsDeleted = 0;

            // The connection is opened only when it was closed, and the finally block closes only
            // what was opened here, so a caller's open connection and session are left as they
            // were.
            bool wasOpen = db.IsOpen;
            if (!wasOpen)
                db.Open ();

            try
                {
                // If session table exists then delete data and remove index from container table
                if (db.TableExists (table))
                    {
                    if (filterCfg != null)
                        {
                        var ids = new List<int> ();
                        // The matching entries are read first and their Ids collected; the reader
                        // is disposed before Delete runs on those Ids.
                        string command = OracleResources.QUERY_LOG_ENTRIES_DATE_NO_ORDERBY;
                        command = string.Format (command, table, OracleBase.FormatDateTime (minDT));
                        using (var dataReader = db.ExecuteReader (command))
                            {
                            while (dataReader.Read ())
                                {
                                TextLogEntry e = new TextLogEntry (this, dataReader);

                                if (filterCfg.BaseCfg.IsMatch (e))
                                    ids.Add (e.Id);
                                }
                            }
                        recordsDeleted = Delete (ids);
                        }
                    else
                        {
                        // Without a filter, entries are removed with DELETE_OLD_ENTRIES using
                        // minDT, and the affected row count is returned.
                        string command = OracleResources.DELETE_OLD_ENTRIES;
                        command = string.Format (command, table, OracleBase.FormatDateTime (minDT));
                        recordsDeleted = db.ExecuteNonQuery (command);
                        }

                    // Determine if there are any records left, if not then we want to drop the table and remove the de-reference from the container table.
                    TextLogEntry lastEntry = GetLastEntry ();
                    // When nothing is left, the table is dropped and the index row is removed, so
                    // a later lookup for this path registers it again.
                    if (lastEntry == null)
                        {
                        db.DropTable (table);

                        string command = OracleResources.DELETE_TEXTLOG_INDEX;
                        command = string.Format (command, db.EscapeString (fullPath));
                        db.Execute (command);
                        }
                    }
                else
                    {
                    // Otherwise, remove container table reference
                    string command = OracleResources.DELETE_TEXTLOG_INDEX;
                    command = string.Format (command, db.EscapeString (fullPath));
                    db.Execute (command);
                    }
                }
            finally
                {
                if (!wasOpen)
                    db.Close ();
                }
            return (recordsDeleted);
            }

        /// <summary>
        /// Runs on whatever connection and transaction the caller has open; nothing is opened or
        /// committed here.
        /// </summary>
        public void Delete (int id)
            {
            string command = OracleResources.DELETE_LOG_ENTRY;
            command = string.Format (command, table, id);
            db.Execute (command);
            }

        /*********/
        /* Other */
        /*********/
        private void LoadTableName ()
            {
            // The path is escaped once and reused for both lookups and for the insert.
            string escapedFilePath = db.EscapeString (fullPath);
            string command = OracleResources.QUERY_TEXTLOG_TABLENAME;
            command = string.Format (command, escapedFilePath);

            db.Open ();

            try
                {
                DataTable dataTable = db.ExecuteQuery (command);

                // If there aren't any results the entry has not been created in the database
                if (dataTable.Rows.Count == 0)
                    {
                    // Insert entry and run query again
                    command = OracleResources.INSERT_TEXTLOG_INDEX;
                    command = string.Format (command, db.EscapeString (host), escapedFilePath);
                    db.Execute (command);

                    command = OracleResources.QUERY_TEXTLOG_TABLENAME;
                    command = string.Format (command, escapedFilePath);
                    dataTable = db.ExecuteQuery (command);
                    }

                if (dataTable.Rows.Count > 0)
                    {
                    // The table name is read from the first column of the first row; if the second
                    // lookup still returns nothing, an exception is thrown.
                    table = (string) dataTable.Rows[0][0];
                    return;
                    }
                throw new System.Exception ("Unable to retrieve table name.");
                }
            finally
                {
                // The connection is always closed here, so a new repository starts with its
                // connection closed.
                db.Close ();
                }
            }

        /// <summary>
        /// Does nothing when the table already exists. Otherwise the table, its sequence and its
        /// date index are created in one transaction, with the Unicode setting choosing the table
        /// layout; any failure rolls back and rethrows.
        /// </summary>
        private void CreateTable ()
            {
            try
                {
                if (!db.TableExists (table))
                    {
                    db.BeginTransaction ();
                    string command = (db.Cfg.Unicode)
                        ? OracleResources.CREATE_TABLE_TEXTLOG_UNICODE
                        : OracleResources.CREATE_TABLE_TEXTLOG;

                    command = string.Format (command, table);
                    db.Execute (command);
                    CreateSequence ();
                    CreateIndexDate ();
                    db.CommitTransaction ();
                    }
                }
            catch (System.Exception)
                {
                db.Rollback ();
                throw;
                }
            }

        //#####################
        // TextLogEntry Methods
        //#####################
        #region EntryInfo Methods
        public static void WriteToUserTable (OracleBase db, string table, TextLogEntry e, bool saveCount = false)
            {
            // The count is written only when saveCount is set or Count is above 1, and the SQL
            // literal null is written otherwise: Count 1 without saveCount gives "null", and Count
            // 3 gives "3".
            string strSaveCount = ((saveCount || e.Count > 1)) ? e.Count.ToString () : "null";

            string command = OracleResources.INSERT_TEXTLOG_ENTRY;
            command = string.Format (command, table, db.FormatString (e.Message),
                OracleBase.FormatDateTime (e.DateTime), strSaveCount);
            try
                {
                db.Execute (command);
                }
            catch (OracleException exception)
                {
                if (exception.Number == 942) // Invalid table name - table does not exist
                    {
                    // A missing table (942) is created, and then the same insert is retried once;
                    // other errors are rethrown.
                    CreateUserTable (db, table);
                    db.Execute (command);
                    return;
                    }
                throw;
                }
            }

        /// <summary>
        /// The transaction starts before the try block, so a failure in BeginTransaction itself is
        /// not rolled back here.
        /// </summary>
        public static void CreateUserTable (OracleBase db, string table)
            {
            db.BeginTransaction ();
            try
                {
                string command;
                command = (db.Cfg.Unicode)
                    ? OracleResources.CREATE_TABLE_USER_TEXTLOG_UNICODE
                    : OracleResources.CREATE_TABLE_USER_TEXTLOG;

                command = string.Format (command, table);
                db.Execute (command);

                command = OracleResources.QUERY_SEQUENCE_TABLE_EXISTS;
                command = string.Format (command, table);
                // The sequence is created only when QUERY_SEQUENCE_TABLE_EXISTS returns no rows,
                // so an existing sequence is reused when the table is recreated.
                if (db.ExecuteQuery (command).Rows.Count == 0)
                    {
                    command = OracleResources.CREATE_SEQUENCE_TABLE;
                    command = string.Format (command, table);
                    db.Execute (command);
                    }

                db.CommitTransaction ();
                }
            catch (System.Exception)
                {
                db.Rollback ();
                throw;
                }
            }
        #endregion
        }
    }
