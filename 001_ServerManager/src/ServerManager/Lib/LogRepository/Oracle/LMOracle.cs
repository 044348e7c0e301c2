/*
 * Sets up and reads an Oracle store of consolidated logs: Windows event logs, syslogs and text
 * logs. Initialize creates a global sequence and six tables, each only when it is missing, and
 * fills the three lookup tables with id/name rows. The read methods first list hosts and log names
 * from index queries. They then build one per-log OracleEventLogRepository, OracleSyslogRepository
 * or OracleTextLogRepository from the shared cfg and add each result to a summary, logging and
 * skipping any log that fails. GetTablesToUpdate lists column widths for each event and text log
 * table named by those index queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Oracle.DataAccess.Client;

namespace ServerManager.Lib.LogRepository.Oracle
    {
    public class LMOracle : Lib.Data.Oracle.OracleBase, IRepository
        {
        /// <summary>
        /// Each of these names is used twice: as the argument to TableExists, and as the table
        /// argument formatted into INSERT_ID_NAME_REF. The count queries further down pass the same
        /// names as string literals, so a renamed table must be changed in both places.
        /// </summary>
        private static string TABLE_LEVEL = "level";
        private static string TABLE_FACILITY = "facility";
        private static string TABLE_PRIORITY = "priority";
        private static string TABLE_EVENT_LOGS = "event_logs";
        private static string TABLE_SYSLOGS = "syslogs";
        private static string TABLE_TEXT_LOGS = "text_logs";

        /// <summary>
        /// Kept so that each per-log repository built by the read methods gets the same connection
        /// settings, and so that IsAlive, GetStatus, GetAttributes and the Unicode width choice can
        /// delegate to it.
        /// </summary>
        private Lib.Data.Oracle.OracleDataProviderCfg cfg;

        public LMOracle(Lib.Data.Oracle.OracleDataProviderCfg cfg) : base(cfg)
            {
            this.cfg = cfg;
            }

        /// <summary>
        /// Every step checks for its object before creating it, so calling Initialize again only
        /// creates what is missing. Each step reports progress through observer under the same
        /// commandId. The sequence is created first, then the lookup tables, then the log tables.
        /// </summary>
        public override void Initialize(ushort commandId, Logging.IClientObserver observer)
            {
            this.CreateGlobalSequence(commandId, observer);

            this.CreateTable_Level(commandId, observer);
            this.CreateTable_Facility(commandId, observer);
            this.CreateTable_Priority(commandId, observer);

            this.CreateTable_EventLogs(commandId, observer);
            this.CreateTable_Syslogs(commandId, observer);
            this.CreateTable_TextLogs(commandId, observer);
            }

        #region Table Creation

        private void CreateGlobalSequence(ushort commandId, Logging.IClientObserver observer)
            {
            // The sequence is created unless the existence query returns exactly 1. Any other
            // count, including 0, leads to creation.
            if (this.ExecuteQueryIdentity(OracleResources.QUERY_GLOBAL_SEQUENCE_EXISTS) != 1)
                {
                observer.RequestSent(commandId, "Creating global sequence...");
                this.Execute(OracleResources.CREATE_SEQUENCE_GLOBAL);
                }
            }

        /// <summary>
        /// This public static form works on any OracleBase passed in, and here observer may be
        /// null. The ids 1, 2, 4, 8 and 16 equal the numeric values of
        /// System.Diagnostics.EventLogEntryType (Error, Warning, Information, SuccessAudit,
        /// FailureAudit). The two audit rows store spaced display names rather than the enum's
        /// member names.
        /// </summary>
        public static void CreateTable_Level(Lib.Data.Oracle.OracleBase db, ushort commandId, Logging.IClientObserver observer)
            {
            if (!db.TableExists(TABLE_LEVEL))
                {
                if (observer != null)
                    {
                    observer.RequestSent(commandId, String.Format("Creating '{0}' table...", TABLE_LEVEL));
                    }

                // Seed rows are inserted only in the same call that creates the table. A table
                // that already exists keeps whatever rows it has.
                db.Execute(OracleResources.CREATE_TABLE_LEVEL);
                db.Execute(String.Format(OracleResources.INSERT_ID_NAME_REF, TABLE_LEVEL, 0x00000001, System.Diagnostics.EventLogEntryType.Error.ToString()));
                db.Execute(String.Format(OracleResources.INSERT_ID_NAME_REF, TABLE_LEVEL, 0x00000002, System.Diagnostics.EventLogEntryType.Warning.ToString()));
                db.Execute(String.Format(OracleResources.INSERT_ID_NAME_REF, TABLE_LEVEL, 0x00000004, System.Diagnostics.EventLogEntryType.Information.ToString()));
                db.Execute(String.Format(OracleResources.INSERT_ID_NAME_REF, TABLE_LEVEL, 0x00000008, "Audit Success"));
                db.Execute(String.Format(OracleResources.INSERT_ID_NAME_REF, TABLE_LEVEL, 0x00000010, "Audit Failure"));
                }
            }

        private void CreateTable_Level(ushort commandId, Logging.IClientObserver observer)
            {
            CreateTable_Level(this, commandId, observer);
            }

        public static void CreateTable_Facility(Lib.Data.Oracle.OracleBase db, ushort commandId, Logging.IClientObserver observer)
            {
            if (!db.TableExists(TABLE_FACILITY))
                {
                if (observer != null)
                    {
                    observer.RequestSent(commandId, String.Format("Creating '{0}' table...", TABLE_FACILITY));
                    }

                db.Execute(OracleResources.CREATE_TABLE_FACILITY);
                // One row for each member of Logging.Facility, using its integer value as id and
                // its member name as name. Adding an enum member later does not reach a table that
                // already exists.
                foreach (Logging.Facility f in Enum.GetValues(typeof(Logging.Facility)))
                    {
                    db.Execute(String.Format(OracleResources.INSERT_ID_NAME_REF, TABLE_FACILITY, (int)f, f.ToString()));
                    }
                }
            }

        private void CreateTable_Facility(ushort commandId, Logging.IClientObserver observer)
            {
            CreateTable_Facility(this, commandId, observer);
            }

        public static void CreateTable_Priority(Lib.Data.Oracle.OracleBase db, ushort commandId, Logging.IClientObserver observer)
            {
            if (!db.TableExists(TABLE_PRIORITY))
                {
                if (observer != null)
                    {
                    observer.RequestSent(commandId, String.Format("Creating '{0}' table...", TABLE_PRIORITY));
                    }

                db.Execute(OracleResources.CREATE_TABLE_PRIORITY);
                // Filled the same way as facility: the integer value and name of each
                // Logging.Priority member. Seeding happens only when the table is created.
                foreach (Logging.Priority p in Enum.GetValues(typeof(Logging.Priority)))
                    {
                    db.Execute(String.Format(OracleResources.INSERT_ID_NAME_REF, TABLE_PRIORITY, (int)p, p.ToString()));
                    }
                }
            }

        private void CreateTable_Priority(ushort commandId, Logging.IClientObserver observer)
            {
            CreateTable_Priority(this, commandId, observer);
            }

        /// <summary>
        /// Unlike the lookup tables, the three log index tables are created empty, with no seed
        /// rows.
        /// </summary>
        private void CreateTable_EventLogs(ushort commandId, Logging.IClientObserver observer)
            {
            if (!this.TableExists(TABLE_EVENT_LOGS))
                {
                observer.RequestSent(commandId, String.Format("Creating '{0}' table...", TABLE_EVENT_LOGS));
                this.Execute(OracleResources.CREATE_TABLE_EVENT_LOGS);
                }
            }

        private void CreateTable_Syslogs(ushort commandId, Logging.IClientObserver observer)
            {
            if (!this.TableExists(TABLE_SYSLOGS))
                {
                observer.RequestSent(commandId, String.Format("Creating '{0}' table...", TABLE_SYSLOGS));
                this.Execute(OracleResources.CREATE_TABLE_SYSLOGS);
                }
            }

        private void CreateTable_TextLogs(ushort commandId, Logging.IClientObserver observer)
            {
            if (!this.TableExists(TABLE_TEXT_LOGS))
                {
                observer.RequestSent(commandId, String.Format("Creating '{0}' table...", TABLE_TEXT_LOGS));
                this.Execute(OracleResources.CREATE_TABLE_TEXT_LOGS);
                }
            }
        #endregion

        #region Information Retrieval
        /// <summary>
        /// Groups log names by host. Host names are upper-cased, so rows that differ only in case
        /// share one key, and a name already listed for a host is not added again. For example,
        /// rows (srv1, Application), (SRV1, Application) and (SRV1, System) give {"SRV1":
        /// [Application, System]}.
        /// </summary>
        public Dictionary<string, List<string>> GetEventLogs()
            {
            Dictionary<string, List<string>> logs = new Dictionary<string, List<string>>();

            try
                {
                DataTable dt = this.ExecuteQuery(OracleResources.QUERY_GET_ALL_EVENT_LOGS);
                foreach (DataRow dr in dt.Rows)
                    {
                    string host = ((string)dr["host"]).ToUpper();
                    string log = (string)dr["log"];

                    List<string> logList;
                    if (!logs.ContainsKey(host))
                        {
                        logList = new List<string>();
                        logs.Add(host, logList);
                        }
                    else
                        {
                        logList = logs[host];
                        }

                    if (!logList.Contains(log))
                        {
                        logList.Add(log);
                        }
                    }
                }
            catch (OracleException e)
                {
                // An Oracle error whose number matches OBJECT_NOT_FOUND is swallowed and the empty
                // dictionary is returned. Any other Oracle error is rethrown with its original
                // stack.
                if (e.Number == OBJECT_NOT_FOUND)
                    {
                    // NOP - Database tables not created yet
                    }
                else
                    {
                    throw;
                    }
                }
            return logs;
            }

        public int GetEventLogCount()
            {
            // Returns the single value produced by QUERY_COUNT formatted with the event log table
            // name.
            return this.ExecuteQueryIdentity(String.Format(OracleResources.QUERY_COUNT, "event_logs"));
            }

        /// <summary>
        /// Reads the "tableName" column from the same query that GetEventLogs uses. Unlike
        /// GetEventLogs, it keeps duplicates and does not catch Oracle errors.
        /// </summary>
        public List<string> GetEventLogTableNames()
            {
            List<string> tableNames = new List<string>();

            DataTable dt = this.ExecuteQuery(OracleResources.QUERY_GET_ALL_EVENT_LOGS);
            foreach (DataRow dr in dt.Rows)
                {
                tableNames.Add((string)dr["tableName"]);
                }

            return tableNames;
            }

        /// <summary>
        /// The host is passed through EscapeString before being formatted into the query text. Only
        /// the first column of each row is read.
        /// </summary>
        public List<string> GetEventLogs(string host)
            {
            List<string> logNames = new List<string>();

            DataTable dt = this.ExecuteQuery(String.Format(OracleResources.QUERY_GET_HOST_EVENT_LOGS, EscapeString(host)));
            foreach (DataRow dr in dt.Rows)
                {
                logNames.Add((string)dr[0]);
                }

            return logNames;
            }

        /// <summary>
        /// One OracleEventLogRepository is built for each host/log pair from GetEventLogs. A pair
        /// that throws is logged at Error priority and left out, so the summary can hold partial
        /// results. If the tables are missing, the summary is empty.
        /// </summary>
        public Logs.EventLogs.EventLogSummary GetEventLogSummary()
            {
            Lib.Logs.EventLogs.EventLogSummary summary = new Logs.EventLogs.EventLogSummary();

            Dictionary<string, List<string>> hostLogs = this.GetEventLogs();
            foreach (KeyValuePair<string, List<string>> kvp in hostLogs)
                {
                foreach (string log in kvp.Value)
                    {
                    try
                        {
                        summary.Add(new OracleEventLogRepository(kvp.Key, log, this.cfg).GetSummary());
                        }
                    catch (Exception e)
                        {
                        Logging.Logger.Log(Logging.Priority.Error, String.Format("Unable to retrieve Event Log summary for '{0}\\{1}'.  {2}", kvp.Key, log, e.Message));
                        }
                    }
                }

            return summary;
            }

        /// <summary>
        /// Walks the same host/log pairs as GetEventLogSummary but collects per-log level
        /// summaries, with the same log-and-skip handling.
        /// </summary>
        public Logs.EventLogs.EventLogLevelSummary GetEventLogLevelSummary()
            {
            Lib.Logs.EventLogs.EventLogLevelSummary summary = new Logs.EventLogs.EventLogLevelSummary();

            Dictionary<string, List<string>> hostLogs = this.GetEventLogs();
            foreach (KeyValuePair<string, List<string>> kvp in hostLogs)
                {
                foreach (string log in kvp.Value)
                    {
                    try
                        {
                        summary.Add(new OracleEventLogRepository(kvp.Key, log, this.cfg).GetLevelSummary());
                        }
                    catch (Exception e)
                        {
                        Logging.Logger.Log(Logging.Priority.Error, String.Format("Unable to retrieve Event Log summary for '{0}\\{1}'.  {2}", kvp.Key, log, e.Message));
                        }
                    }
                }

            return summary;
            }

        /// <summary>
        /// Returns one upper-cased host name per row. Unlike GetEventLogs, it does not merge
        /// duplicates.
        /// </summary>
        public List<string> GetSyslogs()
            {
            List<string> hosts = new List<string>();

            try
                {
                DataTable dt = this.ExecuteQuery(OracleResources.QUERY_GET_ALL_SYSLOGS);
                foreach (DataRow dr in dt.Rows)
                    {
                    string host = ((string)dr["host"]).ToUpper();
                    hosts.Add(host);
                    }
                }
            catch (OracleException e)
                {
                // The same rule as in GetEventLogs: a missing object yields an empty list, and
                // anything else is rethrown.
                if (e.Number == OBJECT_NOT_FOUND)
                    {
                    // NOP - database tables not initialized yet
                    }
                else
                    {
                    throw;
                    }
                }
            return hosts;
            }

        public int GetSyslogCount()
            {
            return this.ExecuteQueryIdentity(String.Format(OracleResources.QUERY_COUNT, "syslogs"));
            }

        /// <summary>
        /// One OracleSyslogRepository is built for each host. A host whose summary throws is logged
        /// and skipped.
        /// </summary>
        public Logs.Syslogs.SyslogSummary GetSyslogSummary()
            {
            Lib.Logs.Syslogs.SyslogSummary summary = new Logs.Syslogs.SyslogSummary();

            List<string> hosts = this.GetSyslogs();
            foreach (string host in hosts)
                {
                try
                    {
                    summary.Add(new OracleSyslogRepository(host, this.cfg).GetSummary());
                    }
                catch (Exception e)
                    {
                    Logging.Logger.Log(Logging.Priority.Error, String.Format("Unable to retrieve Syslog summary for '{0}'.  {1}", host, e.Message));
                    }
                }

            return summary;
            }

        /// <summary>
        /// Pairs each host with its entry count, in the order GetSyslogs returns the hosts. Hosts
        /// whose count fails are left out of the list.
        /// </summary>
        public List<KeyValuePair<string, int>> GetSyslogHostSummary()
            {
            List<KeyValuePair<string, int>> summary = new List<KeyValuePair<string, int>>();
            Lib.Logs.Syslogs.SyslogFacilitySummary fs = new Lib.Logs.Syslogs.SyslogFacilitySummary();

            foreach (string host in this.GetSyslogs())
                {
                try
                    {
                    int count = new OracleSyslogRepository(host, this.cfg).GetEntryCount();
                    summary.Add(new KeyValuePair<string, int>(host, count));
                    }
                catch (Exception e)
                    {
                    Logging.Logger.Log(Logging.Priority.Error, String.Format("Unable to get Syslog entry count for '{0}'.  {1}", host, e.Message));
                    }
                }

            return summary;
            }

        public Logs.Syslogs.SyslogFacilitySummary GetSyslogFacilitySummary()
            {
            Lib.Logs.Syslogs.SyslogFacilitySummary summary = new Logs.Syslogs.SyslogFacilitySummary();

            List<string> hosts = this.GetSyslogs();
            foreach (string host in hosts)
                {
                try
                    {
                    summary.Add(new OracleSyslogRepository(host, this.cfg).GetFacilitySummary());
                    }
                catch (Exception e)
                    {
                    Logging.Logger.Log(Logging.Priority.Error, String.Format("Unable to retrieve Syslog facility summary for '{0}'.  {1}", host, e.Message));
                    }
                }

            return summary;
            }

        public Logs.Syslogs.SyslogPrioritySummary GetSyslogPrioritySummary()
            {
            Lib.Logs.Syslogs.SyslogPrioritySummary summary = new Logs.Syslogs.SyslogPrioritySummary();

            List<string> hosts = this.GetSyslogs();
            foreach (string host in hosts)
                {
                try
                    {
                    summary.Add(new OracleSyslogRepository(host, this.cfg).GetPrioritySummary());
                    }
                catch (Exception e)
                    {
                    Logging.Logger.Log(Logging.Priority.Error, String.Format("Unable to retrieve Syslog priority summary for '{0}'.  {1}", host, e.Message));
                    }
                }

            return summary;
            }

        /// <summary>
        /// Groups full paths by upper-cased host, as GetEventLogs does, except that repeated paths
        /// are kept and Oracle errors, including a missing table, propagate.
        /// </summary>
        public Dictionary<string, List<string>> GetTextLogs()
            {
            Dictionary<string, List<string>> logs = new Dictionary<string, List<string>>();

            DataTable dt = this.ExecuteQuery(OracleResources.QUERY_GET_ALL_TEXT_LOGS);
            foreach (DataRow dr in dt.Rows)
                {
                string host = ((string)dr["host"]).ToUpper();
                string log = (string)dr["fullPath"];

                List<string> logList;
                if (!logs.ContainsKey(host))
                    {
                    logList = new List<string>();
                    logs.Add(host, logList);
                    }
                else
                    {
                    logList = logs[host];
                    }

                logList.Add(log);
                }

            return logs;
            }

        public List<string> GetTextLogs(string host)
            {
            List<string> logNames = new List<string>();

            DataTable dt = this.ExecuteQuery(String.Format(OracleResources.QUERY_GET_HOST_TEXT_LOGS, EscapeString(host)));
            foreach (DataRow dr in dt.Rows)
                {
                logNames.Add((string)dr[0]);
                }

            return logNames;
            }

        public int GetTextLogCount()
            {
            return this.ExecuteQueryIdentity(String.Format(OracleResources.QUERY_COUNT, "text_logs"));
            }

        private List<string> GetTextLogTableNames()
            {
            List<string> tableNames = new List<string>();

            DataTable dt = this.ExecuteQuery(OracleResources.QUERY_GET_ALL_TEXT_LOGS);
            foreach (DataRow dr in dt.Rows)
                {
                string tableName = (string)dr["tableName"];
                tableNames.Add(tableName);
                }

            return tableNames;
            }

        /// <summary>
        /// Each host/log pair adds one pair holding the host and the entry count. A host with two
        /// text logs therefore appears twice, for example ("SRV1", 10) and ("SRV1", 4).
        /// </summary>
        public List<KeyValuePair<string, int>> GetAllTextLogEntryCounts()
            {
            List<KeyValuePair<string, int>> summary = new List<KeyValuePair<string, int>>();
            Dictionary<string, List<string>> hostLogs = this.GetTextLogs();
            foreach (KeyValuePair<string, List<string>> kvp in hostLogs)
                {
                foreach (string log in kvp.Value)
                    {
                    try
                        {
                        int count = new OracleTextLogRepository(kvp.Key, log, this.cfg).GetEntryCount();
                        summary.Add(new KeyValuePair<string, int>(kvp.Key, count));
                        }
                    catch (Exception e)
                        {
                        Logging.Logger.Log(Logging.Priority.Error, String.Format("Unable to get Text Log entry count for '{0}'.  {1}", log, e.Message));
                        }
                    }
                }

            return summary;
            }

        /// <summary>
        /// One OracleTextLogRepository is built for each host and full path. Failures are logged
        /// under the path and skipped.
        /// </summary>
        public Logs.TextLogs.TextLogSummary GetTextLogSummary()
            {
            Lib.Logs.TextLogs.TextLogSummary summary = new Logs.TextLogs.TextLogSummary();

            Dictionary<string, List<string>> hostLogs = this.GetTextLogs();
            foreach (KeyValuePair<string, List<string>> kvp in hostLogs)
                {
                foreach (string log in kvp.Value)
                    {
                    try
                        {
                        summary.Add(new OracleTextLogRepository(kvp.Key, log, this.cfg).GetSummary());
                        }
                    catch (Exception e)
                        {
                        Logging.Logger.Log(Logging.Priority.Error, String.Format("Unable to retrieve Text Log summary for '{0}'.  {1}", log, e.Message));
                        }
                    }
                }

            return summary;
            }

        public bool IsAlive()
            {
            return this.cfg.IsAlive();
            }

        public bool GetStatus(out string message)
            {
            return this.cfg.GetStatus(out message);
            }

        /// <summary>
        /// Starts from cfg's attribute dictionary and adds four keys. Dictionary.Add throws if one
        /// of them is already present. With counts of 3, 5 and 2, the total recorded is 10.
        /// </summary>
        public Dictionary<string, string> GetAttributes()
            {
            Dictionary<string, string> attributes = this.cfg.GetAttributes();
            int evCount = this.GetEventLogCount();
            int sysCount = this.GetSyslogCount();
            int txtCount = this.GetTextLogCount();

            attributes.Add("Total Consolidated Log Count", (evCount + sysCount + txtCount).ToString());
            attributes.Add("Windows Event Log Count", evCount.ToString());
            attributes.Add("Syslog Count", sysCount.ToString());
            attributes.Add("Text Log Count", txtCount.ToString());

            return attributes;
            }
        #endregion

        #region Update Tables
        public List<Lib.Data.Oracle.TableColumnToAlter> GetTablesToUpdate()
            {
            // Message and notes widths are 2000 when cfg.Unicode is set, otherwise
            // MAX_STRING_LENGTH. Source, category and user use fixed widths of 256, 256 and 128.
            int maxLength = (this.cfg.Unicode) ? 2000 : MAX_STRING_LENGTH;
            List<Lib.Data.Oracle.TableColumnToAlter> alterCols = new List<Lib.Data.Oracle.TableColumnToAlter>();

            // Each event log table adds five column entries and each text log table adds two. For
            // example, two event tables and one text table give 12 entries.
            List<string> eventLogTables = this.GetEventLogTableNames();
            foreach (string table in eventLogTables)
                {
                alterCols.Add(new Lib.Data.Oracle.TableColumnToAlter(table, "source", 256));
                alterCols.Add(new Lib.Data.Oracle.TableColumnToAlter(table, "category", 256));
                alterCols.Add(new Lib.Data.Oracle.TableColumnToAlter(table, "message", maxLength));
                alterCols.Add(new Lib.Data.Oracle.TableColumnToAlter(table, "user", 128));
                alterCols.Add(new Lib.Data.Oracle.TableColumnToAlter(table, "notes", maxLength));
                }

            List<string> textLogTables = this.GetTextLogTableNames();
            foreach (string table in textLogTables)
                {
                alterCols.Add(new Lib.Data.Oracle.TableColumnToAlter(table, "message", maxLength));
                alterCols.Add(new Lib.Data.Oracle.TableColumnToAlter(table, "notes", maxLength));
                }

            return alterCols;
            }
        #endregion
        }
    }
