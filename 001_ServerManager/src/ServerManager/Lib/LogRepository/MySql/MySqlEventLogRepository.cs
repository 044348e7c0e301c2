using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Text;

using ServerManager.Lib;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;

namespace ServerManager.Lib.LogRepository.MySql
{
    /// <summary>
    /// This class implements the backend storage of log entries into a MySQL database.
    /// </summary>
    public class MySqlEventLogRepository : BaseMySqlLogRepository, IRepositoryEventLog, IRepositoryLog
    {
        // Unique information that position this instance
        private string host;
        private string log;
        private bool saveEvtColumns;
        private bool removeOrderByClause;

        #region Construction, Opening, and Closing

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="host">Host name or IP address</param>
        /// <param name="log">Name of the log that will be read</param>
        public MySqlEventLogRepository(string host, string log, MySQLDataProviderCfg cfg)
            : base(cfg)
        {
            // Sets the fields and derives the table name. Both constructors share this.
            Initialize(host, log);
        }

        /// <summary>
        /// This constructor allows for an auxiliary string to be included in the entry.
        /// This is useful for assigning a host name that is not dependent on elements in the log itself.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="log"></param>
        /// <param name="auxilary"></param>
        public MySqlEventLogRepository(string host, string log, MySQLDataProviderCfg cfg, string auxilary)
            : base(cfg, auxilary)
        {
            Initialize(host, log);
        }

        /// <summary>
        /// Initialize a new instance of this repository
        /// </summary>
        private void Initialize(string host, string log)
        {
            this.host = host;
            this.log = log;
            // Create a table name that complies with MySQL
            table = db.EscapeTableName(string.Format("{0}_evt_{1}", host, log));
            saveEvtColumns = db.Cfg.DataProviderCfg.Dats.DataProvidersDat.EvtExportEnabled;
        }

        #endregion // Construction, Opening, and Closing

        #region IRepositoryEventLog

        /// <summary>
        /// A string variable that is a unique identifier for this repository.
        /// </summary>
        /// <remarks>For example, if you have a database named 'master' containing a table call 'foo'.
        /// The RepositoryAuxilary would contain 'master\foo'</remarks>
        public string RepositoryHost
        {
            // The result combines the data provider Id and the host. Provider "p1" and host "srv1"
            // give "p1\srv1".
            get { return string.Format("{0}\\{1}", db.Cfg.DataProviderCfg.Id, host); }
        }

        /// <summary>
        /// Return the host name or address for the MySQL repository
        /// </summary>
        public string Host { get { return host; } }

        /// <summary>
        /// Return the event log name for the MySQL repository
        /// </summary>
        public string Log { get { return log; } }

        /// <summary>
        /// Return the full path to the event log when a host information is available
        /// </summary>
        public string FullName { get { return string.Format("{0}\\{1}", host, log); } }

        /// <summary>
        /// Return true if we are reading entries ascending in time.
        /// Return false if we are reading entries descending in time.
        /// This is introduced to support loading entries from external servers as they would be stored chronologically
        /// </summary>
        public bool IsAscending { get { return false; } }

        /// <summary>
        /// Get/Set the data provider configuration element for this class
        /// </summary>
        public DataProviderCfg DataProviderCfg
        {
            get { return db.Cfg.DataProviderCfg; }
            set { db.Cfg.DataProviderCfg = value; }
        }

        /// <summary>
        /// Start a session.  This is called by the CBProducerConsumer class to manage entries being written.
        /// </summary>
        public void StartSession()
        {
            // Open the connection before anything else: the index insert, the table creation and
            // the transaction all run on it.
            Open();

            // Add the new log to the system index
            AddLogToIndex();

            // Create the table before the transaction starts. MySQL commits implicitly on CREATE
            // TABLE, so running it inside the transaction would end the transaction early.
            CreateTable();

            // Every WriteToSession insert runs inside this transaction until CommitSession or
            // CloseSession ends it.
            db.BeginTransaction();
        }

        /// <summary>
        /// Add an entry to a session.  This is called by the CBProducerConsumer class to manage entries being written.
        /// </summary>
        /// <param name="e">The event log entry to add to the repository.</param>
        public void WriteToSession(CBEventLogEntry e)
        {
            string data;
            // Insertion strings are spliced into the extra data column only when column export is
            // enabled or the entry has no resolved message. The entry must also carry at least one
            // insertion string. Otherwise the column is written as SQL null.
            if ((saveEvtColumns == true || string.IsNullOrEmpty(e.ActualMessage) == true) &&
                (e.InsertionStrings != null && e.InsertionStrings.Length > 0))
            {
                // With Windows2008 and the addition of supporting xml, the win32api no longer provides Windows2003 compatability as it once did.
                // In an effort to mitigate the backward compatability, we are splicing the InsertionStrings (described as Event Columns in the 
                // Event Viewer on a Windows2008 system) into the entry data.  As far as we can tell, prior to Windows2008 this was not possible from
                // LocalSystem.  This may not appear nicely when viewing this content in the Event Log Manager yet it is better than nothing!
                List<byte> insertionData = new List<byte>();
                foreach (string columnText in e.InsertionStrings)
                {
                    // Each string is encoded as UTF-16LE (Encoding.Unicode). For example, "ab"
                    // becomes 4 bytes.
                    byte[] columnTextData = Encoding.Unicode.GetBytes(columnText);
                    insertionData.AddRange(columnTextData);
                    // Two zero bytes end each string, so the strings can be split apart again.
                    // "ab" followed by "c" gives 4+2+2+2 = 10 bytes.
                    insertionData.AddRange(new byte[2]);
                }
                // Using the SQL 'concat' function the length on the combined columns must be less than 8192.
                // Resize the array to 4096 and concat with the original.  Not ideal but will prevent the error 1260 to be returned in debug output
                if (insertionData.Count > 4096)
                {
                    // Cap the spliced data at 4096 bytes. For example, 5000 bytes loses its last
                    // 904.
                    insertionData.RemoveRange(4096, (insertionData.Count - 4096));
                }
                // Only the capped bytes go into the insert. The original e.Data is written
                // separately.
                data = db.EntryDataAsSqlString(insertionData.ToArray());
            }
            else
            {
                // This is the unquoted SQL keyword null, placed directly into the insert text, not
                // a string literal.
                data = "null";
            }

            // Host is escaped as a literal. The free-text fields are passed through FormatString
            // with a per-column length: 256 for source and category, 128 for user, 8000 for
            // message.
            string query = String.Format(MySqlResources.INSERT_EVENTLOG_ENTRY,
                                        table,
                                        EscapeLiteral(e.Host),
                                        (byte)e.Level,
                                        db.FormatString(e.Source, 256),
                                        db.FormatString(e.Category, 256),
                                        e.EventIdentifier,
                                        db.FormatString(e.User, 128),
                                        db.FormatString(e.Message, 8000),
                                        db.EntryDataAsSqlString(e.Data),
                                        e.CategoryId,
                                        data,
                                        MySQLBase.FormatDateTime(e.DateTime));

            // The new row's identity is written back onto the entry, so callers can later delete
            // or reference it by Id.
            e.Id = db.ExecuteQueryIdentity(query);
        }

        /// <summary>
        /// Commit a session.  This is called by the CBProducerConsumer class to manage entries being written.
        /// </summary>
        public void CommitSession(ref bool signalStop)
        {
            // Commit, then release the connection that StartSession opened.
            db.CommitTransaction();
            Close();
        }

        /// <summary>
        /// Start archiving a MySql collected log
        /// </summary>
        public void StartArchiveSession(DateTime latestDT)
        {
            // This flag lasts for the life of the instance. It makes GetNext choose the query
            // variants without ORDER BY when archiving to MySQL.
            removeOrderByClause = db.Cfg.DataProviderCfg.Dats.DataProvidersDat.IsArchivingToMySql;
            // new DateTime() has Ticks == 0, so GetNext treats the lower bound as unset and
            // selects only by latestDT.
            Open(new DateTime(), latestDT);
            db.BeginTransaction();
        }

        /// <summary>
        /// Commit the archived MySql collected log
        /// </summary>
        public void CommitArchiveSession()
        {
            db.CommitTransaction();
            Close();
        }

        /// <summary>
        /// Close a session
        /// </summary>
        public void CloseSession()
        {
            // Some session processing was stopped mid-practice so we will be aggressive and just rollback if necessary.
            try { db.Rollback(); }
            catch (Exception) { }

            // This always runs, whether or not the rollback succeeded. A rollback with no open
            // transaction may throw, which is why that exception is ignored.
            Close();
        }

        /// <summary>
        /// Delete a repository.  This function is hazardous in that it will drop the <table> containing all the required data
        /// It is expected that any necessary validation of permission to perform this action is made prior to calling this method.
        /// </summary>
        public void Delete()
        {
            // The drop and the index removal share one connection and transaction. On any failure
            // the transaction is rolled back and the exception is rethrown. The connection is
            // always closed.
            db.Open();
            try
            {
                //-- Drop the respective <table>
                db.BeginTransaction();
                // The table may already be gone, for example after Truncate emptied it. The index
                // row is still removed in that case.
                if (db.TableExists(table)) { db.DropTable(table); }

                //-- Drop the relevant index data
                string cmd = string.Format(MySqlResources.DELETE_EVENTLOG_INDEX, EscapeLiteral(host), EscapeLiteral(log));
                db.Execute(cmd);

                //-- Commit the changes
                db.CommitTransaction();
            }
            catch (Exception) { db.Rollback(); throw; }
            finally { db.Close(); }
        }

        /// <summary>
        /// Return the next log entry
        /// </summary>
        /// <returns>A CBEventLogEntry instance is returned.  A null is returned when the last entry has been read.</returns>
        public CBEventLogEntry GetNext()
        {
            // The reader is created lazily on the first call and reused by later calls until the
            // rows run out.
            try
            {
                //-- If fresh find, create the sql reader
                if (sqlDataReader == null)
                {
                    //-- If the <table> doesn't exist then return null.
                    //   This occurs when a log hasn't been collected on yet.
                    if (db.TableExists(table) == false) { return null; }

                    //-- Setup the sql query
                    string cmd;
                    // A bound counts as set only when its Ticks are above zero. Both bounds select
                    // a range. Only latestDT selects by that date. Neither bound returns the whole
                    // table.
                    if (oldestDT.Ticks > 0 && latestDT.Ticks > 0)
                    {
                        cmd = string.Format(removeOrderByClause == false ? MySqlResources.QUERY_EVENTLOG_ENTRIES_DATE_RANGE : MySqlResources.QUERY_LOG_ENTRIES_DATE_RANGE_NO_ORDERBY, 
                            table, MySQLBase.FormatDateTime(oldestDT), MySQLBase.FormatDateTime(latestDT));
                    }
                    else if (latestDT.Ticks > 0)
                    {
                        cmd = string.Format(removeOrderByClause == false ? MySqlResources.QUERY_EVENTLOG_ENTRIES_DATE : MySqlResources.QUERY_LOG_ENTRIES_DATE_NO_ORDERBY, 
                            table, MySQLBase.FormatDateTime(latestDT));
                    }
                    else
                    {
                        cmd = string.Format(removeOrderByClause == false ? MySqlResources.QUERY_EVENTLOG_ENTRIES : MySqlResources.QUERY_LOG_ENTRIES_NO_ORDERBY, table);
                    }
                    // The reader stays open across calls, so no other command should run on this
                    // connection between GetNext calls.
                    sqlDataReader = db.ExecuteReader(cmd);
                }

                //-- Read the next available entry
                if (sqlDataReader.Read() == true)
                {
                    // With an auxiliary string set, the entry is built with it as an extra leading
                    // argument.
                    if (auxiliary == null) { return new CBEventLogEntry(log, sqlDataReader); }
                    else { return new CBEventLogEntry(auxiliary, log, sqlDataReader); }
                }
                else
                {
                    // Closing and nulling the reader makes the next GetNext call run the query
                    // again from the start.
                    sqlDataReader.Close();
                    sqlDataReader = null;
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any failure closes the repository, and a new Exception is thrown carrying the
                // host, the log and the original message.
                Close();
                throw new Exception(string.Format(@"{0}\\{1} - Repository error: {2}", host, log, ex.Message));
            }
        }

        /// <summary>
        /// Read a specified number of entries based on a reference date [time].
        /// This is used to set the preview when opening a log file from this repository type.
        /// </summary>
        /// <param name="latestDT">The reference date used when retriving the range of entries.</param>
        /// <param name="maxCont">The max number of log entries to be returned from this repository.</param>
        /// <param name="startPosition">The position within the log that the range of log entries will start from.
        /// This is the value of latestDT.</param>
        /// <param name="totalCount">The total number of entries in the repository.  It is possible the caller may want
        /// to restrict the number of log entries being returned.</param>
        public List<CBEventLogEntry> GetRange(DateTime latestDT, int maxCount, out int startPosition, out int totalCount)
        {
            try
            {
                //-- retrieve the index of the item based on the current local time.  It may not be accurate.
                string cmd = string.Format(MySqlResources.QUERY_EVENTLOG_START_POSITION, table, MySQLBase.FormatDateTime(latestDT));
                // ExecuteQueryIdentity reads the scalar position for latestDT. A value of 0 or
                // less means no row matched.
                startPosition = db.ExecuteQueryIdentity(cmd);

                //-- if we have a record of the index then query the results and get the entries now.
                if (startPosition > 0)
                {
                    // The positional overload fills totalCount.
                    return GetRange(startPosition, maxCount, out totalCount);
                }
                else
                {
                    cmd = string.Format(MySqlResources.QUERY_COUNT, table);
                    totalCount = db.ExecuteQueryIdentity(cmd);
                    // No matching row puts the start just past the end. With 120 rows,
                    // startPosition is 121 and the list is empty.
                    startPosition = totalCount + 1;

                    return new List<CBEventLogEntry>();
                }
            }
            catch (Exception ex)
            {
                Close();
                throw new Exception(string.Format(@"{0}\\{1} - Repository error: {2}", host, log, ex.Message));
            }
        }

        /// <summary>
        /// Read a specified number of entries starting at a specified point within the database.
        /// </summary>
        /// <param name="startPosition">The position within the log that the range of log entries will start from.</param>
        /// <param name="maxCont">The max number of log entries to be returned from this repository.</param>
        /// <param name="totalCount">The current count of log entries in the database.  This is used to maintain the Range()</param>
        public List<CBEventLogEntry> GetRange(int startPosition, int maxCount, out int totalCount)
        {
            try
            {
                //-- Read the current log from the database.  It over-compensates in case our listing is dated
                //   from the time of listing vs the last collection date
                string cmd = string.Format(MySqlResources.QUERY_EVENTLOG_ENTRIES_RANGE, table, (startPosition - 1), (maxCount));
                DataTable dataTable = db.ExecuteQuery(cmd);

                List<CBEventLogEntry> list = new List<CBEventLogEntry>();
                foreach (DataRow row in dataTable.Rows)
                {
                    if (auxiliary == null) { list.Add(new CBEventLogEntry(log, row)); }
                    else { list.Add(new CBEventLogEntry(auxiliary, log, row)); }
                }

                //-- Retrieve the current count of log entries so as to maintain Range() information.
                cmd = string.Format(MySqlResources.QUERY_COUNT, table);
                // The count is taken after the rows are read, so rows inserted in between are
                // counted but not returned.
                totalCount = db.ExecuteQueryIdentity(cmd);

                return list;
            }
            catch (Exception ex)
            {
                Close();
                throw new Exception(string.Format(@"{0}\\{1} - Repository error: {2}", host, log, ex.Message));
            }
        }

        /// <summary>
        /// Return the CBEventLogEntry instance for the last entry until this state is reached.
        /// </summary>
        public CBEventLogEntry GetLastEntry()
        {
            //-- If the <table> doesn't exist then return null.
            //   This occurs when a log hasn't been collected on yet.
            if (db.TableExists(table) == false) { return null; }

            //-- Create our buffer
            CBEventLogEntry entry = null;

            //-- Create the query
            string cmd = string.Format(MySqlResources.QUERY_LATEST_EVENTLOG_ENTRY, table);

            //-- Execute the query
            DataTable dataTable = db.ExecuteQuery(cmd);

            //-- If we have data, validate that its the results are synchronized.  If not, continune.
            if (dataTable.Rows.Count > 0)
            {
                //-- Build the entry instance
                if (auxiliary == null) { entry = new CBEventLogEntry(log, dataTable.Rows[0]); }
                else { entry = new CBEventLogEntry(auxiliary, log, dataTable.Rows[0]); }
            }

            // Null is returned both when the table is missing and when it has no rows.
            return entry;
        }

        /// <summary>
        /// Return a list of the last entries.  This function expects that the database will always
        /// return in the order from the newest entry to the oldest entry (i.e. Descending).  As such, reading
        /// the start (position 0) of the resasult set we get the latest entry, as we step through until we reach
        /// the initial entry.
        /// </summary>
        /// <returns>A List<> of CBEventLogEntry instances.</returns>
        public List<CBEventLogEntry> GetLastEntries()
        {
            //-- If the <table> doesn't exist then return null.
            //   This occurs when a log hasn't been collected on yet.
            if (db.TableExists(table) == false) { return null; }

            //-- Create our buffers
            CBEventLogEntry latestEntry;
            // The list stays null when the table has no rows. The caller sees null both for a
            // missing table and for an empty one.
            List<CBEventLogEntry> list = null;

            //-- Create the query
            string cmd = string.Format(MySqlResources.QUERY_LATEST_EVENTLOG_ENTRY, table);

            //-- Execute the query
            DataTable dataTable = db.ExecuteQuery(cmd);

            //-- If we have data, validate that its the results are synchronized.  If not, continune.
            if (dataTable.Rows.Count > 0)
            {
                //-- Build the latest entry instance
                if (auxiliary == null) { latestEntry = new CBEventLogEntry(log, dataTable.Rows[0]); }
                else { latestEntry = new CBEventLogEntry(auxiliary, log, dataTable.Rows[0]); }

                // We may have more than one entry with the same date, so retrieve all entries with the same date as the latest entry.
                cmd = string.Format(MySqlResources.QUERY_LATEST_ENTRIES, table, MySQLBase.FormatDateTime(latestEntry.DateTime));

                //-- Execute the query
                dataTable = db.ExecuteQuery(cmd);

                //-- If we have data, validate that its the results are synchronized.  If not, continune.
                list = new List<CBEventLogEntry>();
                // Only when several rows share the latest timestamp are they rebuilt from the
                // second query. With a single row, the entry already built is reused.
                if (dataTable.Rows.Count > 1)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        //-- Build the individual entries
                        if (auxiliary == null) { list.Add(new CBEventLogEntry(log, row)); }
                        else { list.Add(new CBEventLogEntry(auxiliary, log, row)); }
                    }
                }
                else
                {
                    list.Add(latestEntry);
                }
            }

            return list;
        }

        /// <summary>
        /// Gets a summary status of the event log from the database
        /// </summary>
        /// <returns></returns>
        public EventLogSummary GetSummary()
        {
            EventLogSummary es = new EventLogSummary();

            // LatestDT keeps its default when the table is missing or empty.
            CBEventLogEntry latestEntry = GetLastEntry();
            if (latestEntry != null) { es.LatestDT = latestEntry.DateTime; }

            es.OldestDT = GetOldestDateTime();
            // The count is cast to uint. GetRecordCount returns an int.
            es.NumberOfEntries = (uint)GetEntryCount();
            es.Size = db.GetTableSize(table);

            return es;
        }

        /// <summary>
        /// Returns the current number of records within the log.
        /// </summary>
        /// <returns></returns>
        public int GetEntryCount()
        {
            // Counts every row in the table, with no date bounds.
            return db.GetRecordCount(table);
        }

        /// <summary>
        /// Returns a summary that identifies the number of entries in the log for each level
        /// </summary>
        /// <returns></returns>
        public EventLogLevelSummary GetLevelSummary()
        {
            string cmd = string.Format(MySqlResources.QUERY_EVENTLOG_LEVEL_COUNT, table);
            return new EventLogLevelSummary(db.ExecuteQuery(cmd));
        }

        /// <summary>
        /// Return a list of Event IDs that are the most frequently seen.
        /// </summary>
        public List<SourceIdentifier> GetTopEvents(DateTime oldestDT, DateTime latestDT, ushort maxRecords)
        {
            // maxRecords is the first format argument and the table is the second. The order must
            // match QUERY_EVENTLOG_TOP_EVENTS.
            string cmd = string.Format(MySqlResources.QUERY_EVENTLOG_TOP_EVENTS, maxRecords, table, 
                MySQLBase.FormatDateTime(oldestDT), MySQLBase.FormatDateTime(latestDT));
            return GetTopEvents(cmd);
        }

        /// <summary>
        /// This function is called when local settings need to be retrieved or the information is from another
        /// source.  This is used when the user is looking at that latest trends as seen on the server vs. loading
        /// a static file that was previously collected on.
        /// </summary>
        List<SourceIdentifier> GetTopEvents(string sql)
        {
            List<SourceIdentifier> list = new List<SourceIdentifier>();
            foreach (DataRow row in db.ExecuteQuery(sql).Rows)
            {
                // Every row is tagged with this repository's host and log.
                list.Add(new SourceIdentifier(host, log, row));
            }

            return list;
        }

        /// <summary>
        /// This function is called when local settings need to be retrieved for viewing data as seen on the server vs. .
        /// loading a static file that was previously collected on.
        /// </summary>
        public List<CBEventLogEntry> GetEntries(List<int> eventIds, DateTime oldestDT, DateTime latestDT)
        {
            List<CBEventLogEntry> list = new List<CBEventLogEntry>();

            StringBuilder eventIdListing = new StringBuilder();
            eventIdListing.Append("(");
            for (int i = 0; i < eventIds.Count; i++)
            {
                // Builds, for example, "(`eventId`=4624 or `eventId`=4625)". An empty list yields
                // "()".
                if (i == 0) { eventIdListing.Append("`eventId`=" + eventIds[i]); }
                else { eventIdListing.Append(" or `eventId`=" + eventIds[i]); }
            }
            eventIdListing.Append(")");

            string cmd = string.Format(MySqlResources.QUERY_EVENTLOG_EVENT_IDS, table, eventIdListing.ToString(), 
                MySQLBase.FormatDateTime(oldestDT), MySQLBase.FormatDateTime(latestDT));

            foreach (DataRow row in db.ExecuteQuery(cmd).Rows)
            {
                if (auxiliary == null) { list.Add(new CBEventLogEntry(log, row)); }
                else { list.Add(new CBEventLogEntry(auxiliary, log, row)); }
            }

            return list;
        }

        /// <summary>
        /// This function is called when local settings need to be retrieved for viewing data as seen on the server vs. .
        /// loading a static file that was previously collected on.
        /// </summary>
        public List<CBEventLogEntry> GetEntries(EventLogEntryType level, List<int> eventIds,
            DateTime oldestDT, DateTime latestDT)
        {
            List<CBEventLogEntry> list = new List<CBEventLogEntry>();

            StringBuilder eventIdListing = new StringBuilder();
            eventIdListing.Append("(");
            for (int i = 0; i < eventIds.Count; i++)
            {
                if (i == 0) { eventIdListing.Append("`eventId`=" + eventIds[i]); }
                else { eventIdListing.Append(" or `eventId`=" + eventIds[i]); }
            }
            eventIdListing.Append(")");
            // The level test is appended after the closing parenthesis, so it applies to the whole
            // OR group and not only to the last event ID.
            eventIdListing.Append(" and `level_id`=" + (int)level);

            string cmd = string.Format(MySqlResources.QUERY_EVENTLOG_EVENT_IDS, table, eventIdListing.ToString(),
                MySQLBase.FormatDateTime(oldestDT), MySQLBase.FormatDateTime(latestDT));

            foreach (DataRow row in db.ExecuteQuery(cmd).Rows)
            {
                if (auxiliary == null) { list.Add(new CBEventLogEntry(log, row)); }
                else { list.Add(new CBEventLogEntry(auxiliary, log, row)); }
            }

            return list;
        }

        /// <summary>
        /// This function will save log entries that are contained within the user supplied filter.
        /// Assumptions can be made that a log type (i.e. Setup, Security) is a unique storage entity wihin
        /// this repository.
        /// </summary>
        public int Truncate(FilterCfg filterCfg, DateTime minDT)
        {
            int count = 0;

            //-- Query and remove the appropriate entries based upon filter criteria.
            //   Is we don't find an item, we want to return a count of 0 to the caller
            //   so it knows nothing was removed.
            bool alreadyOpen = db.IsOpen;
            // The connection is opened here only if the caller had not already opened it, and
            // closed in finally under the same condition. An enclosing caller's connection is left
            // open.
            if (alreadyOpen == false) { db.Open(); }

            try
            {
                //-- Query for all log entries with the respective minDT attribute.
                if (db.TableExists(table))
                {
                    string cmd;
                    if (filterCfg != null)
                    {
                        List<int> deleteCandidates = new List<int>();
                        // All rows up to minDT are read and matched in memory against the filter.
                        // Only the matching Ids are collected.
                        cmd = string.Format(MySqlResources.QUERY_LOG_ENTRIES_DATE_NO_ORDERBY, table, MySQLBase.FormatDateTime(minDT));
                        // The reader must be fully closed before the deletes run. A MySQL
                        // connection allows only one open reader at a time.
                        using (var sqlDataReader = db.ExecuteReader(cmd))
                        {
                            while (sqlDataReader.Read())
                            {
                                CBEventLogEntry entry = new CBEventLogEntry(log, sqlDataReader);
                                if (filterCfg.BaseCfg.IsMatch(entry) == true)
                                {
                                    deleteCandidates.Add(entry.Id);
                                }
                            }
                        }

                        // The returned count is the number of rows the Id-based delete reports.
                        count = Delete(deleteCandidates);
                    }
                    else
                    {
                        // Without a filter, every entry older than minDT is deleted in one
                        // statement, and the affected row count is returned.
                        cmd = string.Format(MySqlResources.DELETE_OLD_ENTRIES, table, MySQLBase.FormatDateTime(minDT));
                        count = db.ExecuteNonQuery(cmd);
                    }

                    //-- No entries were left, so we'll drop the entire table.  The foundation
                    //   is that certain MySQL databases never get beyond 4G memory/drive space
                    //   so why keep the table around.  No results should result from keeping the
                    //   empty table alive since the data previously existed.
                    CBEventLogEntry entry2 = GetLastEntry();
                    if (entry2 == null)
                    {
                        db.DropTable(table);
                        cmd = string.Format(MySqlResources.DELETE_EVENTLOG_INDEX, EscapeLiteral(host), EscapeLiteral(log));
                        db.Execute(cmd);
                    }
                }
                else
                {
                    //-- The table has already been removed.  Only purge the index of the host/log repo and return.
                    string cmd = string.Format(MySqlResources.DELETE_EVENTLOG_INDEX, EscapeLiteral(host), EscapeLiteral(log));
                    db.Execute(cmd);
                }
            }
            finally { if (alreadyOpen == false) { db.Close(); } }
            // 0 means nothing was removed.
            return count;
        }

        /// <summary>
        /// This function is a delete method that can delete a single record as defined through the filter.
        /// </summary>
        public void Delete(int id)
        {
            // Deletes exactly one row by its identity value. No error is raised if the Id does not
            // exist.
            string cmd = string.Format(MySqlResources.DELETE_LOG_ENTRY, table, id);
            db.Execute(cmd);
        }
        #endregion // IRepositoryEventLog

        #region Private Functions

        /// <summary>
        /// Add the log to the EventLogIndex table if it doesn't already exist
        /// </summary>
        private void AddLogToIndex()
        {
            string cmd = string.Format(MySqlResources.QUERY_EVENTLOG_INDEX_EXISTS, EscapeLiteral(host), EscapeLiteral(log));
            // A result of 0 means no index row exists yet for this host/log pair. Any other value
            // leaves the index unchanged, so repeated sessions do not duplicate it.
            if (db.ExecuteQueryIdentity(cmd) == 0)
            {
                cmd = string.Format(MySqlResources.INSERT_EVENTLOG_INDEX, EscapeLiteral(host), EscapeLiteral(log));
                db.Execute(cmd);
            }
        }

        /// <summary>
        /// Escape a value for use inside a quoted MySQL string literal
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            // Null passes through unchanged. Every other value is escaped for use inside a quoted
            // MySQL literal.
            return value == null ? null : global::MySql.Data.MySqlClient.MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Create a table to store log entries
        /// </summary>
        private void CreateTable()
        {
            if (!db.TableExists(table))
            {
                // A new GUID is generated for each table creation and passed to both the table and
                // the date-index statements, so their generated names match.
                String guid = System.Guid.NewGuid().ToString();
                String cmd = String.Format(MySqlResources.CREATE_TABLE_EVENTLOG, table, guid);
                db.Execute(cmd);

                // Create the date index for faster queries
                cmd = String.Format(MySqlResources.CREATE_INDEX_DATE, table, guid);
                // The date index is created only together with a new table. An existing table is
                // left as it is.
                db.Execute(cmd);
            }
        }
        #endregion // Private Functions

        #region Static Methods

        /// <summary>
        /// Add an entry to the specified MySQL table.
        /// This function is intended for use by mechanisms that write events outside of the ProducerConsumer
        /// model as used for collection.
        /// </summary>
        /// <param name="db">Database object opened in the respective connect mode [Remote|Local] which is respective of the caller.</param>
        /// <param name="table">The name of the table being populated.</param>
        /// <param name="e">A CBEventLogEntry instance</param>
        /// <param name="saveCount">Requests that the count column be saved with the entry.  This flag can be used to force the count.</param>
        public static void WriteToUserTable(MySQLBase db, string table, CBEventLogEntry e, bool saveCount = false)
        {
            // When loading the next insert, save the count if its greater than one (1), otherwise the default (null) will be used.
            // To force the item to be saved, use the saveCount flag.
            string count = (saveCount == true || e.Count > 1) ? e.Count.ToString() : "null";
           
            // This user-table insert truncates the user field to 256 characters, while the
            // collection insert uses 128.
            string query = String.Format(MySqlResources.INSERT_USER_EVENTLOG_ENTRY,
                       table,
                       EscapeLiteral(e.Host),
                       db.FormatString(e.Log, 256),
                       (int)e.Level,
                       db.FormatString(e.Source, 256),
                       db.FormatString(e.Category, 256),
                       e.EventId,
                       db.FormatString(e.User, 256),
                       db.FormatString(e.Message, 8000),
                       db.EntryDataAsSqlString(e.Data),
                       MySQLBase.FormatDateTime(e.DateTime),
                       count);

            try
            {
                db.Execute(query);
            }
            catch (global::MySql.Data.MySqlClient.MySqlException mse)
            {
                // see if the reason for failure is no table exists...
                // 1146	 Table '%s.%s' doesn't exist Table does not exist. 
                if (mse.Number == 1146)
                {
                    CreateUserTable(db, table);
                    db.Execute(query);
                }
                else { throw; }
            }
        }

        /// <summary>
        /// Create the table that has been defined with the appropiate schema.
        /// </summary>
        /// <param name="db"></param>
        /// <param name="table"></param>
        private static void CreateUserTable(MySQLBase db, string table)
        {
            // The level table is created before the user table.
            LMMySQL.CreateTable_Level(db, 0, null);

            // User tables will now have a GUID generated for them when saving events.
            String guid = System.Guid.NewGuid().ToString();
            String cmd = String.Format(MySqlResources.CREATE_TABLE_USER_EVENTLOG, table, guid);
            db.Execute(cmd);
        }
        #endregion // Static Methods
    }
}
