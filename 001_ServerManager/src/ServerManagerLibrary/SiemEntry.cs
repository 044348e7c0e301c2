/*
 * Presents a record from an event log, syslog, text-style log (text, CSV or W3C), graph audit log
 * or SNMP trap as one common entry. It holds the matching source entry and copies that entry's Id,
 * message and date. Constructors either read the source entry from a DbDataReader, dispatching on
 * log type to a Read helper, or wrap a source entry that is already built. Level and ToRow also
 * dispatch on LogType to the held source entry, so LogType must agree with which entry is set.
 */
using System;
using System.Data.Common;
using Newtonsoft.Json;
using XPlatformShared.Data;
using EvriVio;

namespace ServerManagerLibrary
{
    public class SiemEntry : BaseTextLogEntry, IToRow
    {
        /// <summary>
        /// Selects which source entry Level and ToRow use. It is set once by the protected
        /// constructor.
        /// </summary>
        public LogTypes LogType { get; set; }
        public string Database { get; set; }
        public string Table { get; set; }
        /// <summary>
        /// At most one of these five properties is set on an instance, the one matching LogType;
        /// the others stay null.
        /// </summary>
        public CBEventLogEntry EventLogEntry { get; private set; }
        public SyslogEntry SyslogEntry { get; private set; }
        public GraphAuditLogEntry GraphAuditLogEntry { get; private set; }
        public SnmpTrapEntry SnmpTrapEntry { get; private set; }
        public TextLogEntry TextLogEntry { get; private set; }

        /// <summary>
        /// Supplies Host and Log, and is passed into TextLogEntry when a text-style row is read.
        /// </summary>
        private HostLog hostLog;
        private DateTime dt;

        /// <summary>
        /// Every other constructor chains here first, so the hostLog field is already assigned by
        /// the time ReadTextLogEntry uses it.
        /// </summary>
        protected SiemEntry(HostLog hostLog, LogTypes logType)
        {
            this.hostLog = hostLog;
            LogType = logType;
        }

        /// <summary>
        /// Only the sub-entry that matches logType is filled. For EventLog, Syslog and
        /// GraphAuditLog, hostLog must not be null, because its Log is read. CSV and W3C are read
        /// as text log entries.
        /// </summary>
        public SiemEntry(HostLog hostLog, LogTypes logType, DbDataReader dr, SyslogServerModel syslogServerModel, SnmpTrapServerModel snmpTrapServerModel)
            : this (hostLog, logType)
        {
            // A log type outside these cases reads nothing. No source entry is set, Id, message
            // and dt keep their defaults, Level returns DoesNotApply and ToRow falls back to
            // base.ToRow.
            switch (logType)
            {
                case LogTypes.EventLog:
                    ReadEventLogEntry(hostLog.Log, dr);
                    break;
                case LogTypes.Syslog:
                    ReadSyslogEntry(hostLog.Log, dr, syslogServerModel);
                    break;
                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    ReadTextLogEntry(dr);
                    break;
                case LogTypes.GraphAuditLog:
                    ReadGraphAuditLogEntry(hostLog.Log, dr);
                    break;
                case LogTypes.SnmpTrap:
                    ReadSnmpTrapEntry(dr, snmpTrapServerModel);
                    break;
            }
        }

        /// <summary>
        /// Uses the same dispatch as the constructor above, with auxiliary stored before the row is
        /// read.
        /// </summary>
        public SiemEntry(HostLog hostLog, LogTypes logType, string auxiliary, DbDataReader dr, SyslogServerModel syslogServerModel, SnmpTrapServerModel snmpTrapServerModel)
            : this(hostLog, logType)
        {
            this.auxiliary = auxiliary;
            switch (logType)
            {
                case LogTypes.EventLog:
                    ReadEventLogEntry(hostLog.Log, dr);
                    break;
                case LogTypes.Syslog:
                    ReadSyslogEntry(hostLog.Log, dr, syslogServerModel);
                    break;
                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    ReadTextLogEntry(dr);
                    break;
                case LogTypes.GraphAuditLog:
                    ReadGraphAuditLogEntry(hostLog.Log, dr);
                    break;
                case LogTypes.SnmpTrap:
                    ReadSnmpTrapEntry(dr, snmpTrapServerModel);
                    break;
            }
        }

        /// <summary>
        /// Wraps an existing event log entry. e must not be null, because its Id, Message and
        /// DateTime are copied here.
        /// </summary>
        public SiemEntry(HostLog hostLog, CBEventLogEntry e, string auxiliary = null)
            : this(hostLog, LogTypes.EventLog)
        {
            this.auxiliary = auxiliary;
            EventLogEntry = e;
            Id = EventLogEntry.Id;
            message = EventLogEntry.Message;
            dt = EventLogEntry.DateTime;
        }

        /// <summary>
        /// Takes GraphAuditLogEntry.Message as it is, whereas the DbDataReader path builds the
        /// message as JSON from the key-value pairs.
        /// </summary>
        public SiemEntry(HostLog hostLog, GraphAuditLogEntry e, string auxiliary = null)
            : this(hostLog, LogTypes.GraphAuditLog)
        {
            this.auxiliary = auxiliary;
            GraphAuditLogEntry = e;
            Id = GraphAuditLogEntry.Id;
            message = GraphAuditLogEntry.Message;
            dt = GraphAuditLogEntry.DateTime;
        }

        /// <summary>
        /// Whatever the trap contains, Level for this entry is always Critical.
        /// </summary>
        public SiemEntry(HostLog hostLog, SnmpTrapEntry e, string auxiliary = null)
            : this(hostLog, LogTypes.SnmpTrap)
        {
            this.auxiliary = auxiliary;
            SnmpTrapEntry = e;
            Id = SnmpTrapEntry.Id;
            message = SnmpTrapEntry.Message;
            dt = SnmpTrapEntry.DateTime;
        }

        /// <summary>
        /// Level for this entry is derived from the syslog entry's Priority.
        /// </summary>
        public SiemEntry(HostLog hostLog, SyslogEntry e, string auxiliary = null)
            : this(hostLog, LogTypes.Syslog)
        {
            this.auxiliary = auxiliary;
            SyslogEntry = e;
            Id = SyslogEntry.Id;
            message = SyslogEntry.Message;
            dt = SyslogEntry.DateTime;
        }

        /// <summary>
        /// The text entry is stored in TextLogEntry, so ToRow finds it for this instance.
        /// </summary>
        public SiemEntry(HostLog hostLog, TextLogEntry e, string auxiliary = null)
            : this(hostLog, LogTypes.TextLog)
        {
            // LogType is fixed to TextLog here, so a wrapped CSV or W3C entry reports the text log
            // description in LogTypeString.
            this.auxiliary = auxiliary;
            TextLogEntry = e;
            Id = e.Id;
            message = e.Message;
            dt = e.DateTime;
        }

        /// <summary>
        /// Builds the event log entry from the row under the given log name, then copies its Id,
        /// Message and DateTime. The other Read helpers follow the same copy pattern.
        /// </summary>
        private void ReadEventLogEntry(string log, DbDataReader dr)
        {
            EventLogEntry = new CBEventLogEntry(log, dr);
            Id = EventLogEntry.Id;
            message = EventLogEntry.Message;
            dt = EventLogEntry.DateTime;
        }

        private void ReadSyslogEntry(string log, DbDataReader dr, SyslogServerModel syslogServerModel)
        {
            SyslogEntry = new SyslogEntry(dr, syslogServerModel);
            Id = SyslogEntry.Id;
            message = SyslogEntry.Message;
            dt = SyslogEntry.DateTime;
        }

        /// <summary>
        /// The log name is matched exactly and case-sensitively. SignIns gives SignIn, Audit gives
        /// Audit, Identity Risk Events gives IdentityRisk, and any other name, including null,
        /// gives None.
        /// </summary>
        private void ReadGraphAuditLogEntry(string log, DbDataReader dr)
        {
            GraphAuditLogTypes graphAuditLogType = GraphAuditLogTypes.None;
            if (log == "SignIns") graphAuditLogType = GraphAuditLogTypes.SignIn;
            else if (log == "Audit") graphAuditLogType = GraphAuditLogTypes.Audit;
            else if (log == "Identity Risk Events") graphAuditLogType = GraphAuditLogTypes.IdentityRisk;
            GraphAuditLogEntry = new GraphAuditLogEntry(graphAuditLogType, dr);
            Id = GraphAuditLogEntry.Id;
            // The message is the entry's key-value pairs serialized as indented JSON, so it spans
            // several lines.
            message = JsonConvert.SerializeObject(GraphAuditLogEntry.ListOfKeyValuePairs, Newtonsoft.Json.Formatting.Indented);
            dt = GraphAuditLogEntry.DateTime;
        }

        private void ReadSnmpTrapEntry(DbDataReader dr, SnmpTrapServerModel snmpTrapServerModel)
        {
            SnmpTrapEntry = new SnmpTrapEntry(dr, snmpTrapServerModel);
            Id = SnmpTrapEntry.Id;
            message = SnmpTrapEntry.Message;
            dt = SnmpTrapEntry.DateTime;
        }

        private void ReadTextLogEntry(DbDataReader dr)
        {
            // Passes the hostLog field rather than a parameter, relying on the chained constructor
            // having set it.
            TextLogEntry = new TextLogEntry(hostLog, dr);
            Id = TextLogEntry.Id;
            message = TextLogEntry.Message;
            dt = TextLogEntry.DateTime;
        }

        /// <summary>
        /// For EventLog, GraphAuditLog and Syslog, the matching source entry must be set. SNMP
        /// traps always give Critical, and text-style or unknown types give DoesNotApply.
        /// </summary>
        public XPlatformShared.Level? Level
        {
            get
            {
                switch (LogType)
                {
                    case LogTypes.EventLog:
                        return EventLogEntry.Level.ToLevel();
                    case LogTypes.GraphAuditLog:
                        return GraphAuditLogEntry.Level;
                    case LogTypes.SnmpTrap:
                        return XPlatformShared.Level.Critical;
                    case LogTypes.Syslog:
                        return SyslogEntry.Priority.ToLevel();
                    default:
                        return XPlatformShared.Level.DoesNotApply;
                }
            }
        }

        public override string Host
        {
            get
            {
                // Falls back to the base Host when hostLog or its Host is null.
                return hostLog?.Host ?? base.Host;
            }
        }

        public override string Log
        {
            get
            {
                if (hostLog == null) return null;
                return hostLog.Log;
            }
        }

        public override DateTime DateTime
        {
            get
            {
                return dt;
            }
        }

        public override string Message
        {
            get
            {
                return message;
            }
        }
        /// <summary>
        /// Null for any log type that LogHelper does not describe.
        /// </summary>
        public string LogTypeString
        {
            get
            {
                return LogHelper.GetDescription(LogType);
            }
        }
        /// <summary>
        /// ColumnValueModels is copied onto the source entry first, replacing that entry's own
        /// value, so its cells use this entry's column values. Text, CSV and W3C all go to
        /// TextLogEntry. The parameter dt hides the date field.
        /// </summary>
        public override object[] ToRow(DataTableEx dt)
        {
            switch (LogType)
            {
                case LogTypes.EventLog:
                    EventLogEntry.ColumnValueModels = ColumnValueModels;
                    return EventLogEntry.ToRow(dt);
                case LogTypes.GraphAuditLog:
                    GraphAuditLogEntry.ColumnValueModels = ColumnValueModels;
                    return GraphAuditLogEntry.ToRow(dt);
                case LogTypes.SnmpTrap:
                    SnmpTrapEntry.ColumnValueModels = ColumnValueModels;
                    return SnmpTrapEntry.ToRow(dt);
                case LogTypes.Syslog:
                    SyslogEntry.ColumnValueModels = ColumnValueModels;
                    return SyslogEntry.ToRow(dt);
                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    TextLogEntry.ColumnValueModels = ColumnValueModels;
                    return TextLogEntry.ToRow(dt);
            }
            // Reached only for a log type with no source entry, where the base class builds the
            // row itself.
            return base.ToRow(dt);
        }
    }
}
