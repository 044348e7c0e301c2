/*
 * Stores event-log entries for one host and log in an Oracle table, and reads them back,
 * summarises them and prunes them. When it is built, the repository looks up the table name in an
 * index keyed by the upper-cased host and the log, and adds an index row if none exists. Writing
 * follows a fixed order: StartSession opens the connection, creates the table if needed and begins
 * a transaction; then WriteToSession is called once per entry; then either CommitSession or
 * CloseSession ends the transaction and closes the connection. GetNext keeps an open data reader
 * between calls, so a single sequential read spans many calls. Static helpers write entries to a
 * separate user table and create that table the first time Oracle reports it missing.
 */
using Oracle.DataAccess.Client;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Text;
using System.Xml.Serialization;

namespace ServerManager.Lib.LogRepository.Oracle {
    /// <summary>
    /// The base class supplies the shared state used below: the db connection wrapper, the table
    /// name, the auxiliary value, the dataReader cursor and the oldestDT/latestDT bounds.
    /// </summary>
    public class OracleEventLogRepository: BaseOracleLogRepository, IRepositoryEventLog, IRepositoryLog {
        /// <summary>
        /// Always stored upper-cased, so index lookups, the RepositoryHost string and error
        /// messages all use the same case whatever the caller passed.
        /// </summary>
        private string host;
        private string log;
        /// <summary>
        /// Read from the provider config at construction. When true, WriteToSession stores
        /// insertion strings even for entries whose ActualMessage is not empty.
        /// </summary>
        private bool saveEvtColumns;

        public OracleEventLogRepository(string host, string log, ServerManager.Lib.Data.Oracle.OracleDataProviderCfg cfg): base(cfg) {
            Initialize(host, log);
        }
        public OracleEventLogRepository(string host, string log, ServerManager.Lib.Data.Oracle.OracleDataProviderCfg cfg, string auxilary):
                base(cfg, auxilary) {
            Initialize(host, log);
        }
        /// <summary>
        /// The table name has to be resolved before any other member is used, because every query
        /// is formatted with it.
        /// </summary>
        private void Initialize(string host, string log) {
            this.host = host.ToUpper();
            this.log = log;
            LoadTableName();
            // Reads the export flag after LoadTableName, which opens and then closes the
            // connection, so the repository leaves construction with the connection closed.
            saveEvtColumns = db.Cfg.DataProviderCfg.Dats.DataProvidersDat.EvtExportEnabled;
        }
        public string RepositoryHost {
            get {
                // Combines the provider config Id with the host, for example an Id of DB1 and host
                // SRV01 give DB1\SRV01.
                return string.Format(@"{0}\{1}", db.Cfg.DataProviderCfg.Id, host);
            }
        }
        public string Host {
            get {
                return host;
            }
        }
        public string Log {
            get {
                return log;
            }
        }
        public string FullName {
            get {
                return string.Format(@"{0}\{1}", host, log);
            }
        }
        public bool IsAscending {
            get {
                // Always false, which tells callers not to assume that entries come back
                // oldest-first.
                return false;
            }
        }
        public ServerManager.Lib.Data.DataProviderCfg DataProviderCfg {
            get {
                return db.Cfg.DataProviderCfg;
            }
            set {
                db.Cfg.DataProviderCfg = value;
            }
        }
        /// <summary>
        /// CreateTable commits its own transaction before the session transaction begins, so a
        /// newly created table is kept even if the session is later rolled back.
        /// </summary>
        public void StartSession() {
            Open();
            CreateTable();
            db.BeginTransaction();
        }
        public void WriteToSession(CBEventLogEntry e) {
            string entryData;
            // Insertion strings are packed only when exports are enabled or the entry has no
            // resolved message, and only when at least one string exists. In every other case the
            // SQL receives the literal null.
            if((saveEvtColumns || string.IsNullOrEmpty(e.ActualMessage)) && e.InsertionStrings != null && e.InsertionStrings.Length > 0) {
                List<Byte> insertData = new List<byte>();
                foreach(string insertionString in e.InsertionStrings) {
                    // Each string is written as UTF-16 little-endian followed by a two-byte zero
                    // terminator. For example, "ab" and "c" become 4+2 and 2+2 bytes, 10 bytes in
                    // all.
                    byte[] insertBytes = Encoding.Unicode.GetBytes(insertionString);
                    insertData.AddRange(insertBytes);
                    insertData.AddRange(new byte[] {0, 0});
                }
                // Caps the packed data at 2000 bytes. Every piece has an even length, so the cut
                // always lands on a two-byte boundary.
                if(insertData.Count > 2000) {
                    insertData.RemoveRange(2000, insertData.Count - 2000);
                }
                entryData = db.EntryDataAsSqlString(insertData.ToArray());
            } else {
                entryData = "null";
            }
            string sql = OracleResources.INSERT_EVENTLOG_ENTRY;
            // The numeric fields and the date go into the SQL directly. The text fields pass
            // through EscapeString or FormatString, and binary data passes through
            // EntryDataAsSqlString.
            sql = string.Format(sql, table, e.RecordNumber, db.EscapeString(e.Host), (byte)e.Level, db.FormatString(e.Source), db.FormatString(e.Category), e.EventIdentifier, 
                    db.FormatString(e.Message), db.FormatString(e.User), db.EntryDataAsSqlString(e.Data), 
                    e.CategoryId, 
                    entryData,
                    OracleBase.FormatDateTime(e.DateTime));
            db.Execute(sql);
            // Reads the table's sequence value right after the insert, on the same connection and
            // within the same transaction, and stores it as the entry's Id so callers can refer to
            // the new row.
            sql = string.Format(OracleResources.QUERY_SEQUENCE_VALUE, table);
            e.Id = db.ExecuteQueryIdentity(sql);
        }
        /// <summary>
        /// signalStop is not read, so a commit always runs in full.
        /// </summary>
        public void CommitSession(ref bool signalStop) {
            db.CommitTransaction();
            Close();
        }
        public void StartArchiveSession(DateTime latestDT) {
            // Passes a zero-tick DateTime as the lower bound and latestDT as the upper bound, then
            // begins a transaction that CommitArchiveSession must commit.
            Open(new DateTime(), latestDT);
            db.BeginTransaction();
        }
        public void CommitArchiveSession() {
            db.CommitTransaction();
            Close();
        }
        /// <summary>
        /// A failure during rollback is swallowed, for example when no transaction is open, so the
        /// connection is still closed.
        /// </summary>
        public void CloseSession() {
            try {
                db.Rollback();
            } catch(Exception) {
            }
            Close();
        }
        /// <summary>
        /// Dropping the table and sequence and removing the index row happen in one transaction. On
        /// any failure the transaction is rolled back and the exception rethrown, and the
        /// connection is closed on every path.
        /// </summary>
        public void Delete() {
            try {
                db.BeginTransaction();
                DeleteTableAndSequence();
                string eLog = db.EscapeString(log);
                string sql;
                
                sql = string.Format(OracleResources.DELETE_EVENTLOG_INDEX, db.EscapeString(host), eLog);
                db.Execute(sql);
                db.CommitTransaction();
            } catch(Exception) {
                db.Rollback();
                throw;
            } finally {
                db.Close();
            }
        }
        public CBEventLogEntry GetNext() {
            try {
                // The query runs only on the first call after the reader was reset. Later calls
                // just advance the same reader.
                if(dataReader == null) {
                    // A missing table yields null, which is the same as reaching the end, so
                    // callers read an empty log without error.
                    if(!db.TableExists(table)) {
                        return null;
                    }
                    string sql;
                    
                    // A bound counts as set when its Ticks are above zero. Both set selects the
                    // range query, only latestDT set selects the query bounded by that date, and
                    // neither set reads the whole table. A zero oldestDT with a set latestDT
                    // therefore uses the second query.
                    if(oldestDT.Ticks > 0 && latestDT.Ticks > 0) {
                        sql = string.Format(OracleResources.QUERY_EVENTLOG_ENTRIES_DATE_RANGE, table, OracleBase.FormatDateTime(oldestDT), OracleBase.FormatDateTime(latestDT));
                    } else if(latestDT.Ticks > 0) {
                        sql = string.Format(OracleResources.QUERY_EVENTLOG_ENTRIES_DATE, table, OracleBase.FormatDateTime(latestDT));
                    } else {
                        sql = string.Format(OracleResources.QUERY_EVENTLOG_ENTRIES, table);
                    }
                    dataReader = db.ExecuteReader(sql);
                } 
                // Entries are built straight from the live reader. With an auxiliary value set,
                // the entry also receives it.
                if(dataReader.Read()) {
                    if(auxiliary == null) {
                        return new OracleCBEventLogEntry(log, dataReader);
                    } else {
                        return new OracleCBEventLogEntry(auxiliary, log, dataReader);
                    }
                } else {
                    // At the end the reader is closed and cleared, so the next call runs the query
                    // again from the start.
                    dataReader.Close();
                    dataReader = null;
                    return null;
                }
            } catch(Exception e) {
                // On any error the repository is closed and a new exception prefixed with the host
                // is thrown. Only the original message is kept.
                Close();
                throw new Exception(string.Format("{0} - Repository error: {1}", host, e.Message));
            }
        }
        public List<CBEventLogEntry> GetRange(DateTime latestDT, int maxCount, out int startPosition, out int totalCount) {
            try {
                // The query returns the position of the first entry for latestDT. A value of 0 or
                // below means no position was found.
                string sql = string.Format(OracleResources.QUERY_EVENTLOG_START_POSITION, table, OracleBase.FormatDateTime(latestDT));
                startPosition = db.ExecuteQueryIdentity(sql);
                if(startPosition > 0) {
                    return GetRange(startPosition, maxCount, out totalCount);
                } else {
                    sql = string.Format(OracleResources.QUERY_COUNT, table);
                    totalCount = db.ExecuteQueryIdentity(sql);
                    // If no position is found, the start is placed just past the end and an empty
                    // list is returned. For example, with 50 rows, startPosition becomes 51 and
                    // totalCount 50.
                    startPosition = totalCount + 1;
                    return new List<CBEventLogEntry>();
                }
            } catch(Exception e) {
                Close();
                throw new Exception(string.Format(@"{0}\\{1} - Repository error: {2}", host, log, e.Message));
            }
        }
        public List<CBEventLogEntry> GetRange(int startPosition, int maxCount, out int totalCount) {
            try {
                // The upper bound is startPosition + maxCount. For example, a start of 11 with a
                // maxCount of 10 passes 11 and 21 to the query.
                string sql = string.Format(OracleResources.QUERY_EVENTLOG_ENTRIES_RANGE, table, startPosition, startPosition + maxCount);
                DataTable dt = db.ExecuteQuery(sql);
                List<CBEventLogEntry> list = new List<CBEventLogEntry>();
                foreach(DataRow dr in dt.Rows) {
                    if(auxiliary == null) {
                        list.Add(new OracleCBEventLogEntry(log, dr));
                    } else {
                        list.Add(new OracleCBEventLogEntry(auxiliary, log, dr));
                    }
                }
                // The total is counted after the page is read, so it reflects the table at the
                // time of the second query.
                sql = string.Format(OracleResources.QUERY_COUNT, table);
                totalCount = db.ExecuteQueryIdentity(sql);
                return list;
            } catch(Exception e) {
                Close();
                throw new Exception(string.Format(@"{0}\\{1} - Repository error: {2}", host, log, e.Message));
            }
        }
        public CBEventLogEntry GetLastEntry() {
            // Returns null both when the table is missing and when the query yields no rows.
            if(!db.TableExists(table)) {
                return null;
            }
            CBEventLogEntry latestEntry = null;
            string sql = string.Format(OracleResources.QUERY_LATEST_ENTRY, table);
            DataTable dt = db.ExecuteQuery(sql);
            if(dt.Rows.Count > 0) {
                if(auxiliary == null) {
                    latestEntry = new OracleCBEventLogEntry(log, dt.Rows[0]);
                } else {
                    latestEntry = new OracleCBEventLogEntry(auxiliary, log, dt.Rows[0]);
                }
                // Loads every entry that shares the first row's DateTime, because several entries
                // can carry the same timestamp.
                sql = string.Format(OracleResources.QUERY_LATEST_ENTRIES, table, OracleBase.FormatDateTime(latestEntry.DateTime));
                dt = db.ExecuteQuery(sql);
                if(dt.Rows.Count > 1) {
                    List<CBEventLogEntry> latestList = new List<CBEventLogEntry>();
                    foreach(DataRow dr in dt.Rows) {
                        if(auxiliary == null) {
                            latestList.Add(new OracleCBEventLogEntry(log, dr));
                        } else {
                            latestList.Add(new OracleCBEventLogEntry(auxiliary, log, dr));
                        }
                    }
                    foreach(CBEventLogEntry entry in latestList) {
                        if(latestEntry == null) {
                            latestEntry = entry;
                            continue;
                        }
                        // Keeps whichever entry has the smaller Id. For example, a first row with
                        // Id 9 and tied rows with Ids 7, 9 and 8 give Id 7. When two Ids are
                        // equal, the entry from the list is kept.
                        latestEntry = latestEntry.Id < entry.Id ? latestEntry : entry;
                    }
                }
            }
            return latestEntry;
        }
        /// <summary>
        /// Returns null when the table is missing or empty. Otherwise it returns every entry that
        /// shares the latest timestamp, or just the first row when fewer than two rows match.
        /// </summary>
        public List<CBEventLogEntry> GetLastEntries() {
            if(!db.TableExists(table)) {
                return null;
            }
            CBEventLogEntry latestEntry;
            List<CBEventLogEntry> latestList = null;
            string sql = string.Format(OracleResources.QUERY_LATEST_ENTRY, table);
            DataTable dt = db.ExecuteQuery(sql);
            if(dt.Rows.Count > 0) {
                if(auxiliary == null) {
                    latestEntry = new OracleCBEventLogEntry(log, dt.Rows[0]);
                } else {
                    latestEntry = new OracleCBEventLogEntry(auxiliary, log, dt.Rows[0]);
                }
                sql = string.Format(OracleResources.QUERY_LATEST_ENTRIES, table, OracleBase.FormatDateTime(latestEntry.DateTime));
                dt = db.ExecuteQuery(sql);
                latestList = new List<CBEventLogEntry>();
                if(dt.Rows.Count > 1) {
                    foreach(DataRow dr in dt.Rows) {
                        if(auxiliary == null) {
                            latestList.Add(new OracleCBEventLogEntry(log, dr));
                        } else {
                            latestList.Add(new OracleCBEventLogEntry(auxiliary, log, dr));
                        }
                    }
                } else {
                    latestList.Add(latestEntry);
                }
            }
            return latestList;
        }
        public EventLogSummary GetSummary() {
            EventLogSummary summary = new EventLogSummary();
            CBEventLogEntry latestEntry = GetLastEntry();
            if(latestEntry != null) {
                // When the log has no entries, LatestDT keeps its default value.
                summary.LatestDT = latestEntry.DateTime;
            }
            summary.OldestDT = GetOldestDateTime();
            // The int count is cast to uint for the summary.
            summary.NumberOfEntries = (uint) GetEntryCount();
            summary.Size = db.GetTableSize(table);
            return summary;
        }
        public int GetEntryCount() {
            return db.GetRecordCount(table);
        }
        public EventLogLevelSummary GetLevelSummary() {
            string sql = string.Format(OracleResources.QUERY_EVENTLOG_LEVEL_COUNT, table);
            return new EventLogLevelSummary(db.ExecuteQuery(sql));
        }
        public List<SourceIdentifier> GetTopEvents(DateTime oldestDT, DateTime latestDT, ushort maxResults) {
            // maxResults is the first format argument, ahead of the table name and the date
            // bounds.
            string sql = string.Format(OracleResources.QUERY_EVENTLOG_TOP_EVENTS, 
                                                    maxResults, 
                                                    table, OracleBase.FormatDateTime(oldestDT), OracleBase.FormatDateTime(latestDT));                                
            return GetTopEvents(sql);
        }
        private List<SourceIdentifier> GetTopEvents(string sql) {
            List<SourceIdentifier> results = new List<SourceIdentifier>();
            DataTable dt = db.ExecuteQuery(sql);
            foreach(DataRow dr in dt.Rows) {
                // Each row is tagged with this repository's host and log.
                results.Add(new SourceIdentifier(host, log, dr));
            }
            return results;
        }
        public List<CBEventLogEntry> GetEntries(List<int> eventIds, DateTime oldestDT, DateTime latestDT) {
            List<CBEventLogEntry> results = new List<CBEventLogEntry>();
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            // Builds an OR list of event ids. For example, [4624, 4625] gives ("eventId"=4624 or
            // "eventId"=4625). An empty list gives just ().
            for(int i = 0; i < eventIds.Count; i++) {
                if(i == 0) {
                    sb.Append(string.Format(@"""eventId""={0}", eventIds[i]));
                } else {
                    sb.Append(string.Format(@" or ""eventId""={0}", eventIds[i]));
                }
            }
            sb.Append(")");
            // The id clause is placed into the query together with the oldest and latest date
            // bounds.
            string sql = string.Format(OracleResources.QUERY_EVENTLOG_EVENT_IDS, table, sb.ToString(),
                    OracleBase.FormatDateTime(oldestDT), OracleBase.FormatDateTime(latestDT));
            DataTable dt = db.ExecuteQuery(sql);
            foreach(DataRow dr in dt.Rows) {
                if(auxiliary == null) {
                    results.Add(new OracleCBEventLogEntry(log, dr));
                } else {
                    results.Add(new OracleCBEventLogEntry(auxiliary, log, dr));
                }
            }
            return results;
        }
        public List<CBEventLogEntry> GetEntries(EventLogEntryType level, List<int> eventIds, DateTime oldestDT, DateTime latestDT) {
            List<CBEventLogEntry> results = new List<CBEventLogEntry>();
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            for(int i = 0; i < eventIds.Count; i++) {
                if(i == 0) {
                    sb.Append(string.Format(@"""eventId""={0}", eventIds[i]));
                } else {
                    sb.Append(string.Format(@" or ""eventId""={0}", eventIds[i]));
                }
            }
            sb.Append(")");
            // Adds a level filter using the enum's byte value. For example, Warning is 2 and Error
            // is 1.
            sb.Append(string.Format(@" and ""level_id""={0}", (byte)level));
            string sql = string.Format(OracleResources.QUERY_EVENTLOG_EVENT_IDS, table, sb.ToString(),
                    OracleBase.FormatDateTime(oldestDT), OracleBase.FormatDateTime(latestDT));
            DataTable dt = db.ExecuteQuery(sql);
            foreach(DataRow dr in dt.Rows) {
                if(auxiliary == null) {
                    results.Add(new OracleCBEventLogEntry(log, dr));
                } else {
                    results.Add(new OracleCBEventLogEntry(auxiliary, log, dr));
                }
            }
            return results;
        }
        /// <summary>
        /// Deletes entries either by filter or by date. If no entries remain, it drops the table
        /// and removes its index row. It returns the number of rows deleted.
        /// </summary>
        public int Truncate(FilterCfg filterCfg, DateTime minDT) {
            int recordsAffected = 0;
            string sql;
            // Opens the connection only if it was closed, and closes it afterwards only in that
            // case, so a caller's open connection stays open.
            bool tmpDbOpen = db.IsOpen;  
            if(!tmpDbOpen) {
                db.Open();
            }
            try {
                if(db.TableExists(table)) {
                    if(filterCfg != null) {
                        List<int> ids = new List<int>();
                        // With a filter, entries from the query bounded by minDT are read one by
                        // one and checked against the filter. Only the Ids of matching entries are
                        // collected and then deleted.
                        sql = string.Format(OracleResources.QUERY_LOG_ENTRIES_DATE_NO_ORDERBY, table, OracleBase.FormatDateTime(minDT));
                        using(var dataReader = db.ExecuteReader(sql)) {
                            while(dataReader.Read()) {
                                // These entries are built without the auxiliary value.
                                CBEventLogEntry entry = new OracleCBEventLogEntry(log, dataReader);
                                if(filterCfg.BaseCfg.IsMatch(entry)) { 
                                    ids.Add(entry.Id);
                                }
                            }
                        }
                        recordsAffected = Delete(ids);
                    } else {
                        // Without a filter, the delete query runs once and its affected-row count
                        // is returned.
                        sql = string.Format(OracleResources.DELETE_OLD_ENTRIES, table, OracleBase.FormatDateTime(minDT));
                        recordsAffected = db.ExecuteNonQuery(sql);
                    }
                    // An empty table after the delete is dropped, and its index row is removed as
                    // well.
                    CBEventLogEntry lastEntry = GetLastEntry();
                    if(lastEntry == null) {
                        db.DropTable(table);
                        sql = string.Format(OracleResources.DELETE_EVENTLOG_INDEX, db.EscapeString(host), db.EscapeString(log));
                        db.Execute(sql);
                    }
                } else {
                    // If the table no longer exists, only the stale index row is removed.
                    sql = string.Format(OracleResources.DELETE_EVENTLOG_INDEX, db.EscapeString(host), db.EscapeString(log));
                    db.Execute(sql);
                }
            } finally {
                if(!tmpDbOpen) {
                    db.Close();
                }
            }
            return recordsAffected;
        }
        /// <summary>
        /// Deletes one row by Id on the current connection, with no transaction of its own.
        /// </summary>
        public void Delete(int id) {
            string sql = string.Format(OracleResources.DELETE_LOG_ENTRY, table, id);
            db.Execute(sql);
        }
        /// <summary>
        /// Opens and closes the connection by itself, so it runs during construction, before any
        /// session.
        /// </summary>
        private void LoadTableName() {
            string eLog = db.EscapeString(log);
            string eHost = db.EscapeString(host);
            string sql = string.Format(OracleResources.QUERY_EVENTLOG_TABLENAME, eHost, eLog);
            db.Open();
            try {
                DataTable dt = db.ExecuteQuery(sql);
                // If there is no index row for this host and log, one is inserted and the lookup
                // runs again. If the lookup still returns nothing, an exception is thrown.
                if(dt.Rows.Count == 0) {
                    //Add index...
                    sql = string.Format(OracleResources.INSERT_EVENTLOG_INDEX, eHost, eLog);
                    db.Execute(sql);
                    sql = string.Format(OracleResources.QUERY_EVENTLOG_TABLENAME, eHost, eLog);
                    dt = db.ExecuteQuery(sql);
                }
                if(dt.Rows.Count > 0) {
                    // The first column of the first row is the table name that every later query
                    // uses.
                    table = (string) dt.Rows[0][0];
                } else {
                    throw new Exception("Unable to retrieve table name.");
                }
            } finally {
                db.Close();
            }
        }
        private void CreateTable() {
            try {
                // The table, its sequence and its date index are created together in one
                // transaction, and only when the table is missing. A failure rolls back and
                // rethrows.
                if(!db.TableExists(table)) {
                    db.BeginTransaction();
                    // The Unicode setting in the connection config chooses which table definition
                    // is used.
                    string sql = string.Format(db.Cfg.Unicode ? OracleResources.CREATE_TABLE_EVENTLOG_UNICODE : OracleResources.CREATE_TABLE_EVENTLOG, table);
                    db.Execute(sql);
                    CreateSequence();
                    CreateIndexDate();
                    db.CommitTransaction();
                }
            } catch(Exception) {
                db.Rollback();
                throw;
            }
        }
        /// <summary>
        /// Writes one entry to a caller-named user table, using the caller's connection.
        /// </summary>
        public static void WriteToUserTable(OracleBase db, string table, CBEventLogEntry e, bool saveCount = false) {
            // The count is stored when saveCount is set or when the entry's Count is above 1. For
            // example, a Count of 1 without saveCount stores null.
            string eventCount = saveCount || e.Count > 1 ? e.Count.ToString() : "null";
            string sql = string.Format(OracleResources.INSERT_USER_EVENTLOG_ENTRY,
                        new object[] {
                            table, db.EscapeString(e.Host), db.EscapeString(e.Log), 
                            (byte)e.Level, 
                            db.FormatString(e.Source),
                            db.FormatString(e.Category),
                            e.EventId,
                            db.FormatString(e.Message), 
                            db.FormatString(e.User),
                            db.EntryDataAsSqlString(e.Data),
                            OracleBase.FormatDateTime(e.DateTime),
                            eventCount});
            try {
                db.Execute(sql);
            } catch(OracleException o) {
                // Oracle error 942 means the table or view does not exist. In that case the user
                // table is created and the insert is tried once more. A failure on that second try
                // is not caught.
                if(o.Number == 942) {// Table does not exist... then create it.
                    CreateUserTable(db, table);
                    db.Execute(sql);
                } else {
                    throw;
                }
            }
        }
        /// <summary>
        /// CreateTable_Level runs first, outside the transaction. The table creation and, if
        /// missing, the sequence table creation then share one transaction, which is rolled back
        /// and the exception rethrown on failure.
        /// </summary>
        private static void CreateUserTable(OracleBase db, string table) {
            LMOracle.CreateTable_Level(db, 0, null);
            db.BeginTransaction();
            try {
                string sql = string.Format(db.Cfg.Unicode ? OracleResources.CREATE_TABLE_USER_EVENTLOG_UNICODE : OracleResources.CREATE_TABLE_USER_EVENTLOG, table);
                db.Execute(sql);
                sql = string.Format(OracleResources.QUERY_SEQUENCE_TABLE_EXISTS, table);
                // The sequence table is created only when the existence query returns no rows.
                if(db.ExecuteQuery(sql).Rows.Count == 0) {
                    sql = string.Format(OracleResources.CREATE_SEQUENCE_TABLE, table);
                    db.Execute(sql);
                }
                db.CommitTransaction();
            } catch(Exception) {
                db.Rollback();
                throw;
            }
        }
    }
}
