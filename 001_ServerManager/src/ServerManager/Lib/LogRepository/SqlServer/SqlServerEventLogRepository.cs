/*
 * Stores, reads and prunes the Windows event log entries of one host and log in a SQL Server table
 * named after both, and records that pair in an index table. A write session runs StartSession,
 * then WriteToSession for each entry, then CommitSession, or CloseSession to roll back. An archive
 * session does the same with StartArchiveSession and CommitArchiveSession and reads through
 * GetNext. The other read and cleanup methods run single queries against the same table through
 * the shared db helper. WriteToUserTable is static and writes entries into a caller-named table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Text;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Filters;
using System.Diagnostics;
using ServerManager.Lib.Data;

namespace ServerManager.Lib.LogRepository.SqlServer
{
    public class SqlServerEventLogRepository : BaseSqlServerLogRepository, IRepositoryEventLog
    {
        private string host;
        private string log;
        /// <summary>
        /// Taken from the provider settings at construction; when true, insertion strings are
        /// stored even for entries that already have a message.
        /// </summary>
        private bool saveEvtColumns;
        /// <summary>
        /// Set only by StartArchiveSession and read by GetNext to pick the query templates without
        /// ORDER BY; it stays false until an archive session starts.
        /// </summary>
        private bool removeOrderByClause;


        public SqlServerEventLogRepository(string host, string log, SqlServerDataProviderCfg cfg)
            : base(cfg)
        {
            Initialize(host, log);
        }

        public SqlServerEventLogRepository(string host, string log, SqlServerDataProviderCfg cfg, string auxilary)
            : base(cfg, auxilary)
        {
            Initialize(host, log);
        }

        private void Initialize(string host, string log)
        {
            this.host = host;
            this.log = log;

            // The table name joins host and log, e.g. host "srv1" and log "System" give
            // "srv1_evt_System" before db escapes it.
            table = db.EscapeTableName(String.Format("{0}_evt_{1}", host, log));

            saveEvtColumns = db.Cfg.DataProviderCfg.Dats.DataProvidersDat.EvtExportEnabled;
        }

        public string RepositoryHost
        {
            get
            {
                // Prefixes the provider id, e.g. provider "P1" and host "srv1" give "P1\srv1".
                return String.Format("{0}\\{1}", db.Cfg.DataProviderCfg.Id, host);
            }
        }
        public string Host
        {
            get
            {
                return host;
            }
        }
       
        public string Log
        {
            get
            {
                return log;
            }
        }

        public string FullName
        {
            get
            {
                return String.Format("{0}\\{1}", host, log);
            }
        }

        public bool IsAscending
        {
            get
            {
                return false;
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

		#region Write methods

		/// <summary>
		/// Open table and begin transaction
		/// </summary>
		public void StartSession()
		{
			// Order matters: the index row and the table are created before the transaction
			// begins, so only the inserts made by WriteToSession are covered by CommitSession or
			// rolled back by CloseSession.
			Open();
            AddLogToIndex();
			CreateTable();
			db.BeginTransaction();
		}

        public void WriteToSession(CBEventLogEntry e)
        {
			string sqlDataString;

            // Insertion strings are packed only when export is enabled or the entry has no
            // resolved message; in every other case the column gets the literal null.
            if (saveEvtColumns || String.IsNullOrEmpty(e.ActualMessage))
            {
                if (e.InsertionStrings != null && e.InsertionStrings.Length > 0)
                {
                    List<byte> dataBytes = new List<byte>();
                    foreach (string s in e.InsertionStrings)
                    {
                        // Each string is written as UTF-16 followed by two zero bytes, e.g.
                        // ["ab","c"] gives 4+2 plus 2+2, so 10 bytes.
                        byte[] b = Encoding.Unicode.GetBytes(s);
                        dataBytes.AddRange(b);
                        dataBytes.AddRange(new byte[2]);
                    }
                    // Caps the packed data at 4096 bytes by dropping the tail.
                    if (dataBytes.Count > 4096)
                    {
                        dataBytes.RemoveRange(4096, dataBytes.Count - 4096);
                    }
                    sqlDataString = db.EntryDataAsSqlString(dataBytes.ToArray());
                }
                else
                {
                    sqlDataString = "null";
                }
            }
            else
            {
                sqlDataString = "null";
            }

			// The first attempt keeps up to 8000 message characters; Level goes in as a byte here,
			// unlike the int used by WriteToUserTable.
			string sql = String.Format(SqlServerResources.INSERT_EVENTLOG_ENTRY,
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
                sqlDataString,
                SqlServerBase.FormatDateTime(e.DateTime));
            try
            {
                // Stores the new row identity on the entry, so callers can later pass it to
                // Delete(int).
                e.Id = db.ExecuteQueryIdentity(sql);
            }
            catch (SqlException e2)
            {
                switch (e2.Number)
                {
                    case 511:
                        // Truncate the inserts
                        {
                            // The retry differs only in cutting the message to 2048 characters; a
                            // second failure is logged and the entry is skipped instead of thrown.
                            sql = String.Format(SqlServerResources.INSERT_EVENTLOG_ENTRY,
                                table,
                                EscapeLiteral(e.Host),
                                (byte)e.Level,
                                db.FormatString(e.Source, 256),
                                db.FormatString(e.Category, 256),
                                e.EventIdentifier,
                                db.FormatString(e.User, 128),                  
                                db.FormatString(e.Message, 2048),
                                db.EntryDataAsSqlString(e.Data),
                                e.CategoryId,
                                sqlDataString,
                                SqlServerBase.FormatDateTime(e.DateTime));

                            try
                            {
                                e.Id = db.ExecuteQueryIdentity(sql);
                            }
                            catch (SqlException e3)
                            { 
                               
                                    Logger.Log(Priority.Error,
                                        String.Format("{0} - Unable to write entry.  Error: {1}", FullName, e3.Message));
                            }
                        }
                        break;
                    case 8152: // data truncation error
                        // Recovers only when the message column is still varchar: it alters the
                        // column and reruns the same statement once. Any other column type
                        // rethrows.
                        if (db.IsColumnType("varchar", table, "message"))
                        {
                            // the column type wasn't correctly changed, do alter now
                            string sqlAlterTable = String.Format(SqlServerResources.TABLE_ALTER_MESSAGE_COLUMN, table);
                            db.Execute(sqlAlterTable);
                            e.Id = db.ExecuteQueryIdentity(sql);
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
		/// Commit transaction
		/// </summary>
		public void CommitSession(ref bool signalStop)
		{
			// Commits the inserts and releases the connection opened by StartSession.
			db.CommitTransaction();
			Close();
        }

		#endregion

        #region Archive methods
        public void StartArchiveSession(DateTime latestDT)
        {
            // Read from the provider settings each time an archive session starts, so GetNext
            // reads without ordering only when the archive target is SQL Server.
            removeOrderByClause = db.Cfg.DataProviderCfg.Dats.DataProvidersDat.IsArchivingToSqlServer;

            // Passing default(DateTime) as the oldest bound leaves it at zero ticks, so GetNext
            // uses the query with only an upper date bound.
            Open(default(DateTime), latestDT);
            db.BeginTransaction();
        }

        public void CommitArchiveSession()
        {
            db.CommitTransaction();
            Close(); 
        }
        #endregion

		#region Shared methods
		public void CloseSession()
		{
			// The rollback error is swallowed so that Close still runs even when no transaction is
			// active.
			try
			{
				db.Rollback();
			}
			catch { }
			Close();
		}

		public void Delete()
		{
			// Uses its own connection, so the drop and the index row removal commit or roll back
			// together; any error is rolled back and rethrown, and the connection is closed in
			// every case.
			db.Open();
			try
			{
                
				db.BeginTransaction();

				db.DropTable(table);
				string sql = String.Format(SqlServerResources.DELETE_EVENTLOG_INDEX, EscapeLiteral(host), EscapeLiteral(log));
				db.Execute(sql);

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
		#endregion

		#region Read methods
        /// <summary>
        /// Create a select statement and execute the statement to get a data reader current record pointer is at BOF
        /// </summary>
        public CBEventLogEntry GetNext()
        {
            try
            {
                // The reader is created on the first call and kept between calls, so each later
                // call returns the next row of the same query.
                if (sqlDataReader == null)
                {
                    if (!db.TableExists(table))
                        return null;

                    string sql;
                    // Picks the query from the bounds set by Open: both above zero ticks gives a
                    // date range, only the latest gives an upper bound, and neither reads the
                    // whole table.
                    if (oldestDT.Ticks > 0 && latestDT.Ticks > 0)
                    {
                        sql = String.Format(removeOrderByClause ? SqlServerResources.QUERY_LOG_ENTRIES_DATE_RANGE_NO_ORDERBY : SqlServerResources.QUERY_EVENTLOG_ENTRIES_DATE_RANGE,
                            table, SqlServerBase.FormatDateTime(oldestDT), SqlServerBase.FormatDateTime(latestDT));
                    }
                    else if (latestDT.Ticks > 0)
                    {
                        sql = String.Format(removeOrderByClause ? SqlServerResources.QUERY_LOG_ENTRIES_DATE_NO_ORDERBY : SqlServerResources.QUERY_EVENTLOG_ENTRIES_DATE,
                            table, SqlServerBase.FormatDateTime(latestDT));
                    }
                    else
                    {
                        sql = String.Format(removeOrderByClause ? SqlServerResources.QUERY_LOG_ENTRIES_NO_ORDERBY : SqlServerResources.QUERY_EVENTLOG_ENTRIES,
                            table);
                    }

                    sqlDataReader = db.ExecuteReader(sql);
                }

                if (sqlDataReader.Read())
                {
                    // Entries carry the auxiliary value only when the repository was built with
                    // one.
                    if (auxiliary == null)
                        return new CBEventLogEntry(log, sqlDataReader);
                    return new CBEventLogEntry(auxiliary, log, sqlDataReader);
                }
                else
                {
                    // When the rows run out the reader is closed and cleared, so a further call
                    // re-runs the query from the first row.
                    sqlDataReader.Close();
                    sqlDataReader = null;
                    return null;
                }
            }
            catch (Exception ex)
            {
                Close();
                // Only the message of the caught exception is kept; the doubled backslash escapes
                // produce two backslashes between host and log, e.g. "srv1\\System - Repository
                // error: ...".
                throw new Exception(String.Format("{0}\\\\{1} - Repository error: {2}", host, log, ex.Message));
            }
        }

        public List<CBEventLogEntry> GetRange(DateTime latestDT, int maxCount, out int startPosition, out int totalCount)
        {
            try
            {
                string sql = String.Format(SqlServerResources.QUERY_EVENTLOG_START_POSITION,
                    table, SqlServerBase.FormatDateTime(latestDT));

                // A position above zero means an entry at or before latestDT was found, so a page
                // is read from there.
                startPosition = db.ExecuteQueryIdentity(sql);
                if (startPosition > 0)
                    return GetRange(startPosition, maxCount, out totalCount);

                // Get the position at BOF
                sql = String.Format(SqlServerResources.QUERY_COUNT, table);
                totalCount = db.ExecuteQueryIdentity(sql);
                // With no matching position the start is set past the last row, e.g. 500 rows give
                // startPosition 501 and an empty list.
                startPosition = totalCount + 1;
                return new List<CBEventLogEntry>();
            }
            catch (Exception ex)
            {
                Close();
                throw new Exception(String.Format("{0}\\\\{1} - Repository error: {2}", host, log, ex.Message));
            }
        }

        public List<CBEventLogEntry> GetRange(int startPosition, int maxCount, out int totalCount)
        {
            try
            {
                // The upper bound is startPosition plus maxCount, e.g. 100 and 50 pass 100 and 150
                // to the template.
                string sql = String.Format(SqlServerResources.QUERY_EVENTLOG_ENTRIES_RANGE, table, startPosition, startPosition + maxCount);
                DataTable dt = db.ExecuteQuery(sql);

                List<CBEventLogEntry> entries = new List<CBEventLogEntry>();
                foreach (DataRow dr in dt.Rows)
                {
                    if (auxiliary == null)
                        entries.Add(new CBEventLogEntry(log, dr));
                    else
                        entries.Add(new CBEventLogEntry(auxiliary, log, dr));
                }

                sql = String.Format(SqlServerResources.QUERY_COUNT, table);
                // The total is counted in a second query, so it can differ from the page if rows
                // are written between the two.
                totalCount = db.ExecuteQueryIdentity(sql);

                return entries;
            }
            catch (Exception ex)
            {
                Close();
                throw new Exception(String.Format("{0}\\\\{1} - Repository error: {2}", host, log, ex.Message));
            }
        }

        public CBEventLogEntry GetLastEntry()
        {
            CBEventLogEntry lastEntry = null;
            string sql = String.Format(SqlServerResources.QUERY_LATEST_EVENTLOG_ENTRY, table);
            DataTable dt = db.ExecuteQuery(sql);
            // Returns null when the table has no rows.
            if (dt.Rows.Count > 0)
            {
                if (auxiliary == null)
                    lastEntry = new CBEventLogEntry(log, dt.Rows[0]);
                else
                    lastEntry = new CBEventLogEntry(auxiliary, log, dt.Rows[0]);
            }
            return lastEntry;
        }

        public List<CBEventLogEntry> GetLastEntries()
        {
            CBEventLogEntry latestEntry;
            // Stays null when the table is empty, so callers get null rather than an empty list.
            List<CBEventLogEntry> lastEntries = null;
            string sql = String.Format(SqlServerResources.QUERY_ANY_LATEST_EVENTLOG_ENTRY, table);
            DataTable dt = db.ExecuteQuery(sql);
            if (dt.Rows.Count > 0)
            {
           
                if (auxiliary == null)
                    latestEntry = new CBEventLogEntry(log, dt.Rows[0]);
                else
                    latestEntry = new CBEventLogEntry(auxiliary, log, dt.Rows[0]);

                // Looks up every entry sharing the latest timestamp, since several entries can be
                // written in the same instant.
                sql = String.Format(SqlServerResources.QUERY_LATEST_ENTRIES, table, SqlServerBase.FormatDateTime(latestEntry.DateTime));
                dt = db.ExecuteQuery(sql);

                lastEntries = new List<CBEventLogEntry>();

                // When the second query finds one row or none, the entry from the first query is
                // returned alone.
                if (dt.Rows.Count > 1)
                {
                    foreach (DataRow drEntry in dt.Rows)
                    {  
                        if (auxiliary == null)
                            lastEntries.Add(new CBEventLogEntry(log, drEntry));
                        else
                            lastEntries.Add(new CBEventLogEntry(auxiliary, log, drEntry));
                    }
                }
                else {
                    lastEntries.Add(latestEntry);
                }
            }
            return lastEntries;
        }

		public EventLogSummary GetSummary()
		{
			EventLogSummary s = new EventLogSummary();

			CBEventLogEntry e = GetLastEntry();
            // LatestDT keeps its default value when the table is empty.
            if (e != null)
                s.LatestDT = e.DateTime;
			
            s.OldestDT = GetOldestDateTime();
			// The record count is cast to uint for the summary.
			s.NumberOfEntries = (uint)GetEntryCount();
			s.Size = db.GetTableSize(table);

			return s;
		}

		public int GetEntryCount()
		{
			return db.GetRecordCount(table);
		}

		public EventLogLevelSummary GetLevelSummary()
		{
			string sql = String.Format(SqlServerResources.QUERY_EVENTLOG_LEVEL_COUNT, table);
			DataTable dt = db.ExecuteQuery(sql);

			return new EventLogLevelSummary(dt);
		}

        public List<SourceIdentifier> GetTopEvents(DateTime oldestDT, DateTime latestDT, ushort maxResults)
        {
            // maxResults comes before the table name in the template arguments, so their order
            // must match the placeholders in QUERY_EVENTLOG_TOP_EVENTS.
            string sql = String.Format(SqlServerResources.QUERY_EVENTLOG_TOP_EVENTS, maxResults, table,
                SqlServerBase.FormatDateTime(oldestDT), SqlServerBase.FormatDateTime(latestDT));
            return GetTopEvents(sql);
        }

        private List<SourceIdentifier> GetTopEvents(string sql)
        {
            List<SourceIdentifier> topIds = new List<SourceIdentifier>();
            DataTable dt = db.ExecuteQuery(sql);
            foreach (DataRow dr in dt.Rows)
            {
                // Each result row is tagged with this repository's host and log.
                topIds.Add(new SourceIdentifier(host, log, dr));
            }
            return topIds;
        }

        public List<CBEventLogEntry> GetEntries(List<int> eventIds, DateTime oldestDT, DateTime latestDT)
        {
            List<CBEventLogEntry> entries = new List<CBEventLogEntry>();

            StringBuilder sbEventIds = new StringBuilder();
            sbEventIds.Append("(");
            // Builds an OR list, e.g. ids 4624 and 4625 give "([eventId]=4624 or [eventId]=4625)".
            for (int x = 0; x < eventIds.Count; x++)
            {
                if (x == 0) sbEventIds.Append("[eventId]=" + eventIds[x]);
                else sbEventIds.Append(" or [eventId]=" + eventIds[x]);
            }
            sbEventIds.Append(")");

            string sql = String.Format(SqlServerResources.QUERY_EVENTLOG_EVENT_IDS, table, sbEventIds.ToString(),
                SqlServerBase.FormatDateTime(oldestDT), SqlServerBase.FormatDateTime(latestDT));

            DataTable dt = db.ExecuteQuery(sql);
            foreach (DataRow dr in dt.Rows)
            {
                if (auxiliary == null)
                    entries.Add(new CBEventLogEntry(log, dr));
                else
                    entries.Add(new CBEventLogEntry(auxiliary, log, dr));
            }

            return entries;
        }

        public List<CBEventLogEntry> GetEntries(EventLogEntryType level, List<int> eventIds, DateTime oldestDT, DateTime latestDT)
        {
            List<CBEventLogEntry> entries = new List<CBEventLogEntry>();

            StringBuilder sbEventIds = new StringBuilder();
            sbEventIds.Append("(");
            for (int x = 0; x < eventIds.Count; x++)
            {
                if (x == 0) sbEventIds.Append("[eventId]=" + eventIds[x]);
                else sbEventIds.Append(" or [eventId]=" + eventIds[x]);
            }
            sbEventIds.Append(")");

            // Adds a level condition after the parenthesized list, so the OR terms are grouped
            // before the AND.
            sbEventIds.Append(" and [level_id]=" + (int)level);

            string sql = String.Format(SqlServerResources.QUERY_EVENTLOG_EVENT_IDS, table, sbEventIds.ToString(),
                SqlServerBase.FormatDateTime(oldestDT), SqlServerBase.FormatDateTime(latestDT));

            DataTable dt = db.ExecuteQuery(sql);
            foreach (DataRow dr in dt.Rows)
            {
                if (auxiliary == null)
                    entries.Add(new CBEventLogEntry(log, dr));
                else
                    entries.Add(new CBEventLogEntry(auxiliary, log, dr));
            }

            return entries;
        }

		#endregion

		#region Cleanup methods

		public int Truncate(FilterCfg filterCfg, DateTime minDT)
		{
			int deleted = 0;

			// Remembers whether the caller already had the connection open, so the finally block
			// closes only a connection this method opened.
			bool existingConnection = db.IsOpen;
			if (!existingConnection)
				db.Open();

			try
			{
				if (db.TableExists(table))
				{
					string sql;

					// With a filter, the entries up to minDT are read and the matching ones are
					// deleted by id. Without a filter, DELETE_OLD_ENTRIES removes them all by date.
					if (filterCfg != null)
					{
						List<Int32> ids = new List<Int32>();

						sql = String.Format(SqlServerResources.QUERY_LOG_ENTRIES_DATE_NO_ORDERBY, 
							table, SqlServerBase.FormatDateTime(minDT));
						// The reader is disposed before Delete(ids) runs, so the deletes do not
						// overlap an open reader on the connection.
						using (var sqlDataReader = db.ExecuteReader(sql))
						{
							while (sqlDataReader.Read())
							{
								CBEventLogEntry entry = new CBEventLogEntry(log, sqlDataReader);
								// Only entries matching the filter are collected, so entries
								// before minDT that do not match stay in the table.
								if (filterCfg.BaseCfg.IsMatch(entry))
									ids.Add(entry.Id);
							}
						}

						deleted = Delete(ids);
					}
					else
					{
						sql = String.Format(SqlServerResources.DELETE_OLD_ENTRIES, table,
							SqlServerBase.FormatDateTime(minDT));
						// Returns the affected row count, which becomes the method's result.
						deleted = db.ExecuteNonQuery(sql);
					}

					// Drops the table and its index row once no entries are left.
					sql = String.Format(SqlServerResources.DROP_EVENTLOG_TABLE, table, EscapeLiteral(host), EscapeLiteral(log));
					db.Execute(sql);

				}
				else
				{
					// When the table no longer exists, only the index row for this host and log is
					// removed.
					string sql = String.Format(SqlServerResources.DELETE_EVENTLOG_INDEX, EscapeLiteral(host), EscapeLiteral(log));
					db.Execute(sql);
				}
			}
			finally
			{
				if (!existingConnection)
					db.Close();
			}

			return deleted;

		}

        public void Delete(int id)
        {
            // Removes one row by the id that WriteToSession stored on the entry.
            string sql = String.Format(SqlServerResources.DELETE_LOG_ENTRY, table, id);
            db.Execute(sql);
        }

		#endregion

		#region Private methods

        private void AddLogToIndex()
        {
            // Runs on every StartSession, so what happens when the pair is already indexed depends
            // on INSERT_EVENTLOG_INDEX.
            string sql = String.Format(SqlServerResources.INSERT_EVENTLOG_INDEX, EscapeLiteral(host), EscapeLiteral(log));

            db.Execute(sql);
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes for use inside SQL string literals, e.g. O'Brien becomes
            // O''Brien; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

		private void CreateTable()
		{
			if (!db.TableExists(table))
			{
				// The same generated uid is passed to both the table and the index templates.
				string uid = Guid.NewGuid().ToString();
                // The Unicode setting chooses between the two table layouts.
                string sqlTemplate = db.Cfg.Unicode ? SqlServerResources.CREATE_TABLE_EVENTLOG_UNICODE : SqlServerResources.CREATE_TABLE_EVENTLOG;
				string sql = String.Format(sqlTemplate, table, uid);
				db.Execute(sql);

				sql = String.Format(SqlServerResources.CREATE_INDEX_DATE, table, uid);
				db.Execute(sql);
			}
		}
		#endregion

		#region Public static methods

        public static void WriteToUserTable(SqlServerBase db, string table, CBEventLogEntry e, bool saveCount = false)
        {
            // A count is written only when asked for or above one, e.g. Count 1 without saveCount
            // gives null, while Count 3 gives "3".
            string countString = (saveCount || e.Count > 1) ? e.Count.ToString() : "null";

            string sql = String.Format(SqlServerResources.INSERT_USER_EVENTLOG_ENTRY,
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
                                       SqlServerBase.FormatDateTime(e.DateTime),
                                       countString);
            try
            {
                db.Execute(sql);
            }
            catch (SqlException e2)
            {
                switch (e2.Number)
                {
                    // On this error the table is created and the insert retried once; a second
                    // failure propagates to the caller.
                    case 208:
                        CreateUserTable(db, table);
                        db.Execute(sql);
                        break;
                    case 8152: // data truncation error
                        // Same recovery as in WriteToSession: only a varchar message column is
                        // altered before the single retry.
                        if (db.IsColumnType("varchar", table, "message"))
                        {
                            // the column type wasn't correctly changed, do alter now
                            string sqlAlterTable = String.Format(SqlServerResources.TABLE_ALTER_MESSAGE_COLUMN, table);
                            db.Execute(sqlAlterTable);
                            db.Execute(sql);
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

        private static void CreateUserTable(SqlServerBase db, string table)
        {
            // Called with level 0 and null before the user table itself is created.
            LMSqlServer.CreateTable_Level(db, 0, null);

            string uid = Guid.NewGuid().ToString();
            string sqlTemplate = db.Cfg.Unicode ? SqlServerResources.CREATE_TABLE_USER_EVENTLOG_UNICODE : SqlServerResources.CREATE_TABLE_USER_EVENTLOG;
            string sql = String.Format(sqlTemplate, table, uid);
            db.Execute(sql);
        }
		#endregion
    }
}
