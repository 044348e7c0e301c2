using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.TextLogs;

namespace ServerManager.Lib.LogRepository.MySql
{
    public class LMMySQL : MySQLBase, IRepository
    {

        #region public static string TABLE_LEVEL = "level";

        public static string TABLE_LEVEL = "level";

        #endregion public static string TABLE_LEVEL = "level";

        #region private static string TABLE_FACILITY = "facility";

        private static string TABLE_FACILITY = "facility";

        #endregion private static string TABLE_FACILITY = "facility";

        #region private static string TABLE_PRIORITY = "priority";

        private static string TABLE_PRIORITY = "priority";

        #endregion private static string TABLE_PRIORITY = "priority";

        #region public static string TABLE_EVENT_LOGS = "event_logs";

        public static string TABLE_EVENT_LOGS = "event_logs";

        #endregion public static string TABLE_EVENT_LOGS = "event_logs";

        #region private static string TABLE_SYSLOGS = "syslogs";

        private static string TABLE_SYSLOGS = "syslogs";

        #endregion private static string TABLE_SYSLOGS = "syslogs";
        
        #region public static string TABLE_TEXT_LOGS = "text_logs";

        public static string TABLE_TEXT_LOGS = "text_logs";

        #endregion public static string TABLE_TEXT_LOGS = "text_logs";

        private MySQLDataProviderCfg cfg;

        #region	Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="LMMySQL" /> class.
        /// </summary>
        /// <param name="cfg">Configuration object.</param>
        public LMMySQL(MySQLDataProviderCfg cfg) :
            base(cfg)
        {
            this.cfg = cfg;
        }

        #endregion	Constructors 

        #region Public Methods (7)

        public override void Initialize(UInt16 commandId, IClientObserver observer)
        {
            // The lookup tables are created before the log index tables; each step is skipped when
            // its table already exists, so Initialize can be run more than once.
            CreateTable_Level(commandId, observer);
            CreateTable_Facility(commandId, observer);
            CreateTable_Priority(commandId, observer);
            CreateTable_EventLogs(commandId, observer);
            CreateTable_Syslogs(commandId, observer);
            CreateTable_TextLogs(commandId, observer);
        }

        /// <summary>
        /// Static so that other MySQLBase instances can create and seed the shared level table.
        /// </summary>
        public static void CreateTable_Level(MySQLBase db, UInt16 commandId, IClientObserver observer)
        {
            // Creation and seeding happen only when the table is missing, so calling this again
            // never duplicates the seed rows.
            if (!db.TableExists(TABLE_LEVEL))
            {
                if (observer != null)
                {
                    observer.RequestSent(commandId, string.Format("Creating '{0}' table...", TABLE_LEVEL));
                }
                db.Execute(MySqlResources.CREATE_TABLE_LEVEL);
                // Level ids are bit values (1, 2, 4, 8, 16) that line up with the
                // EventLogEntryType values, so a stored entry type can be joined to its name.
                db.Execute(string.Format(MySqlResources.INSERT_ID_NAME_REF,
                    TABLE_LEVEL, 1, EventLogEntryType.Error.ToString()));
                db.Execute(string.Format(MySqlResources.INSERT_ID_NAME_REF,
                    TABLE_LEVEL, 2, EventLogEntryType.Warning.ToString()));
                db.Execute(string.Format(MySqlResources.INSERT_ID_NAME_REF,
                    TABLE_LEVEL, 4, EventLogEntryType.Information.ToString()));
                // The two audit levels are written as literal names with spaces, so they do not
                // use the enum's ToString spelling.
                db.Execute(string.Format(MySqlResources.INSERT_ID_NAME_REF,
                    TABLE_LEVEL, 8, "Audit Success"));
                db.Execute(string.Format(MySqlResources.INSERT_ID_NAME_REF,
                    TABLE_LEVEL, 16, "Audit Failure"));
            }
        }

        private void CreateTable_Level(UInt16 commandId, IClientObserver observer)
        {
            CreateTable_Level(this, commandId, observer);
        }

        public static void CreateTable_Facility(MySQLBase db, UInt16 commandId, IClientObserver observer)
        {
            if (!db.TableExists(TABLE_FACILITY))
            {
                if (observer != null)
                {
                    observer.RequestSent(commandId, string.Format("Creating '{0}' table...", TABLE_FACILITY));
                }
                db.Execute(MySqlResources.CREATE_TABLE_FACILITY);
                // One row per Facility value, keyed by its byte value; an enum member outside
                // 0..255 would be truncated by the cast.
                foreach (Facility f in Enum.GetValues(typeof(Facility)))
                {
                    db.Execute(string.Format(MySqlResources.INSERT_ID_NAME_REF, TABLE_FACILITY, (Byte)f, f.ToString()));
                }
            }
        }

        private void CreateTable_Facility(UInt16 commandId, IClientObserver observer)
        {
            CreateTable_Facility(this, commandId, observer);
        }

        public static void CreateTable_Priority(MySQLBase db, UInt16 commandId, IClientObserver observer)
        {
            if (!db.TableExists(TABLE_PRIORITY))
            {
                if (observer != null)
                {
                    observer.RequestSent(commandId, string.Format("Creating '{0}' table...", TABLE_PRIORITY));
                }
                db.Execute(MySqlResources.CREATE_TABLE_PRIORITY);
                // One row per Priority value, keyed by its byte value; the rows exist only if the
                // table is created here, so enum members added later are not inserted into an
                // existing table.
                foreach (Priority p in Enum.GetValues(typeof(Priority)))
                {
                    db.Execute(string.Format(MySqlResources.INSERT_ID_NAME_REF, TABLE_PRIORITY, (Byte)p, p.ToString()));
                }
            }
        }

        private void CreateTable_Priority(UInt16 commandId, IClientObserver observer)
        {
            CreateTable_Priority(this, commandId, observer);
        }

        private void CreateTable_EventLogs(UInt16 commandId, IClientObserver observer)
        {
            if (!TableExists(TABLE_EVENT_LOGS))
            {
                if (observer != null)
                {
                    observer.RequestSent(commandId, string.Format("Creating '{0}' table...", TABLE_EVENT_LOGS));
                }
                Execute(MySqlResources.CREATE_TABLE_EVENT_LOGS);
            }
        }

        private void CreateTable_Syslogs(UInt16 commandId, IClientObserver observer)
        {
            if (!TableExists(TABLE_SYSLOGS))
            {
                if (observer != null)
                {
                    observer.RequestSent(commandId, string.Format(
                        "Creating '{0}' table...", TABLE_SYSLOGS));
                }
                Execute(MySqlResources.CREATE_TABLE_SYSLOGS);
            }
        }

        private void CreateTable_TextLogs(UInt16 commandId, IClientObserver observer)
        {
            if (!TableExists(TABLE_TEXT_LOGS))
            {
                if (observer != null)
                {
                    observer.RequestSent(commandId, string.Format("Creating '{0}' table...", TABLE_TEXT_LOGS));
                }
                Execute(MySqlResources.CREATE_TABLE_TEXT_LOGS);
            }
        }

        public Dictionary<string, List<string>> GetEventLogs()
        {
            Dictionary<string, List<string>> d = new Dictionary<string, List<string>>();

            try
            {
                foreach (DataRow r in ExecuteQuery("select * from event_logs").Rows)
                {
                    // Host names are upper-cased so the same host stored with different casing
                    // shares one dictionary entry; the per-log repositories then receive the
                    // upper-cased name.
                    string host = ((String)r["host"]).ToUpper();
                    string log = (String)r["log"];
                    List<string> l;
                    if (!d.ContainsKey(host))
                    {
                        l = new List<string>();
                        d.Add(host, l);
                    }
                    else
                    {
                        l = d[host];
                    }
                    l.Add(log);
                }
            }
            catch (global::MySql.Data.MySqlClient.MySqlException ex)
            {
                // MySQL error 1146 is "table doesn't exist": a missing event_logs table gives
                // an empty result instead of an exception; any other SQL error is rethrown.
                if (ex.Number != 1146) throw;
            }
            return d;
        }

        public int GetEventLogCount()
        {
            return ExecuteQueryIdentity(string.Format(MySqlResources.QUERY_COUNT, "event_logs"));
        }


        public List<string> GetEventLogs(string host)
        {
            List<string> l = new List<string>();
            // The host value is escaped before it is placed into the quoted literal.
            foreach (DataRow r in ExecuteQuery(string.Format("select log from event_logs where host='{0}'", EscapeString(host))).Rows)
            {
                l.Add((String)r[0]);
            }
            return l;
        }

        public EventLogSummary GetEventLogSummary()
        {
            EventLogSummary summary = new EventLogSummary();
            // A failure for one log is logged and skipped, so the summary covers only the logs
            // that could be read.
            foreach (KeyValuePair<string, List<string>> kvp in GetEventLogs())
            {
                foreach (string s in kvp.Value)
                {
                    try
                    {
                        // Each host/log pair opens its own repository with the shared
                        // configuration.
                        summary.Add(new MySqlEventLogRepository(kvp.Key, s, cfg).GetSummary());
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(Priority.Error, string.Format("Unable to retrieve Event Log summary for '{0}\\{1}'.  {2}",
                            kvp.Key, s, ex.Message));
                    }
                }
            }
            return summary;
        }

        public EventLogLevelSummary GetEventLogLevelSummary()
        {
            EventLogLevelSummary summary = new EventLogLevelSummary();
            foreach (KeyValuePair<string, List<string>> kvp in GetEventLogs())
            {
                foreach (string s in kvp.Value)
                {
                    try
                    {
                        summary.Add(new MySqlEventLogRepository(kvp.Key, s, cfg).GetLevelSummary());
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(Priority.Error,
                            string.Format("Unable to retrieve Event Log summary for '{0}\\{1}'.  {2}",
                             kvp.Key, s, ex.Message));
                    }
                }
            }
            return summary;
        }

        public List<string> GetSyslogs()
        {
            List<string> l = new List<string>();
            try
            {
                foreach (DataRow r in ExecuteQuery("select * from syslogs").Rows)
                {
                    string host = ((String)r["host"]).ToUpper();
                    l.Add(host);
                }
            }
            catch (global::MySql.Data.MySqlClient.MySqlException ex)
            {
                // Error 208 (invalid object name) means the syslogs table is missing, so an empty
                // list is returned; any other SQL error propagates.
                if (ex.Number != 1146) throw;
            }
            return l;
        }

        public int GetSyslogCount()
        {
            return ExecuteQueryIdentity(string.Format(MySqlResources.QUERY_COUNT, "syslogs"));
        }


        public SyslogSummary GetSyslogSummary()
        {
            SyslogSummary summary = new SyslogSummary();
            foreach (string s in GetSyslogs())
            {
                try
                {
                    summary.Add(new MySqlSyslogRepository(s, cfg).GetSummary());
                }
                catch (Exception ex)
                {
                    Logger.Log(Priority.Error, string.Format("Unable to retrieve Syslog summary for '{0}'.  {1}",
                        s, ex.Message));
                }
            }
            return summary;
        }

        /// <summary>
        /// Returns one host/count pair per syslog host; hosts whose count fails are left out rather
        /// than reported as zero.
        /// </summary>
        public List<KeyValuePair<string, int>> GetSyslogHostSummary()
        {
            List<KeyValuePair<string, int>> list = new List<KeyValuePair<string,int>>();
            foreach (string host in GetSyslogs())
            {
                try
                {
                    int count = new MySqlSyslogRepository(host, cfg).GetEntryCount();
                    list.Add(new KeyValuePair<string,int>(host, count));
                }
                catch (Exception ex)
                {
                    Logger.Log(Priority.Error, string.Format("Unable to get Syslog entry count for '{0}'.  {1}",
                        host, ex.Message));
                }
            }
            return list;
        }

        public SyslogFacilitySummary GetSyslogFacilitySummary()
        {
            SyslogFacilitySummary summary = new SyslogFacilitySummary();
            foreach (string host in GetSyslogs())
            {
                try
                {
                    summary.Add(new MySqlSyslogRepository(host, cfg).GetFacilitySummary());
                }
                catch (Exception ex)
                {
                    Logger.Log(Priority.Error, string.Format("Unable to retrieve Syslog facility summary for '{0}'.  {1}",
                        host, ex.Message));
                }
            }
            return summary;
        }

        public SyslogPrioritySummary GetSyslogPrioritySummary()
        {
            SyslogPrioritySummary summary = new SyslogPrioritySummary();
            foreach (string host in GetSyslogs())
            {
                try
                {
                    summary.Add(new MySqlSyslogRepository(host, cfg).GetPrioritySummary());
                }
                catch (Exception ex)
                {
                    Logger.Log(Priority.Error, string.Format("Unable to retrieve Syslog priority summary for '{0}'.  {1}",
                        host, ex.Message));
                }
            }
            return summary;
        }

        public Dictionary<string, List<string>> GetTextLogs()
        {
            Dictionary<string, List<string>> d = new Dictionary<string, List<string>>();
            // Groups text log full paths by upper-cased host; unlike GetEventLogs, a missing table
            // is not caught here.
            foreach (DataRow row in ExecuteQuery(MySqlResources.QUERY_GET_ALL_TEXT_LOGS).Rows)
            {
                string host = ((String)row["host"]).ToUpper();
                string logFile = (String)row["full_path"];
                List<string> l;
                if (!d.ContainsKey(host))
                {
                    l = new List<string>();
                    d.Add(host, l);
                }
                else
                {
                    l = d[host];
                }
                l.Add(logFile);
            }
            return d;
        }

        public List<string> GetTextLogs(string host)
        {
            List<string> l = new List<string>();
            foreach (DataRow r in ExecuteQuery(string.Format(MySqlResources.QUERY_GET_HOST_TEXT_LOGS, EscapeString(host))).Rows)
            {
                l.Add((String)r[0]);
            }
            return l;
        }

        public int GetTextLogCount()
        {
            return ExecuteQueryIdentity(string.Format(MySqlResources.QUERY_COUNT, "text_logs"));
        }


        public List<KeyValuePair<string, int>> GetAllTextLogEntryCounts()
        {
            List<KeyValuePair<string, int>> l = new List<KeyValuePair<string, int>>();
            foreach (KeyValuePair<string, List<string>> kvp in GetTextLogs())
            {
                foreach (string s in kvp.Value)
                {
                    try
                    {
                        int count = new MySqlTextLogRepository(kvp.Key, s, cfg).GetEntryCount();
                        // Pairs are keyed by host, not by file, so a host with several text logs
                        // appears once for each file.
                        l.Add(new KeyValuePair<string, int>(kvp.Key, count));
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(Priority.Error, string.Format(
                            "Unable to get Text Log entry count for '{0}'.  {1}", s, ex.Message));
                    }
                }
            }
            return l;
        }

        /// <summary>
        /// Gets a consolidated summary of all Text Log Files.
        /// </summary>
        /// <returns>A Text Log Summary object summarizing all <c>Text Log</c> files.</returns> 
        public TextLogSummary GetTextLogSummary()
        {
            TextLogSummary summary = new TextLogSummary();
            foreach (KeyValuePair<string, List<string>> kvp in GetTextLogs())
            {
                foreach (string s in kvp.Value)
                {
                    try
                    {
                        summary.Add(new MySqlTextLogRepository(kvp.Key, s, cfg).GetSummary());
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(Priority.Error,
                            string.Format("Unable to retrieve Text Log summary for '{0}'.  {1}",
                            s, ex.Message));
                    }
                }
            }
            return summary;
        }

        public bool IsAlive()
        {
            return cfg.IsAlive();
        }

        public bool GetStatus(out string message)
        {
            return cfg.GetStatus(out message);
        }

        /// <summary>
        /// Adds the three log counts and their total to the provider attributes; Add throws if the
        /// configuration already returned any of these keys.
        /// </summary>
        public Dictionary<string, string> GetAttributes()
        {
            Dictionary<string, string> d = cfg.GetAttributes();
            int evt = GetEventLogCount();
            int syslog = GetSyslogCount();
            int txt = GetTextLogCount();
            // The total is the sum of the three index table counts, e.g. 3 event logs, 2 syslogs
            // and 4 text logs give 9.
            d.Add("Total Consolidated Log Count", (evt + syslog + txt).ToString());
            d.Add("Windows Event Log Count", evt.ToString());
            d.Add("Syslog Count", syslog.ToString());
            d.Add("Text Log Count", txt.ToString());
            return d;
        }


        #endregion Public Methods
    }
}
