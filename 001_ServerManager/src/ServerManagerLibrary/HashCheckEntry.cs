/*
 * Holds the result of one hash check on a stored log entry. It keeps the entry's id, date and
 * message, its previous and current hashes, the database and table, and a status in which only ok
 * counts as good. Entries are built from a DataRow or DbDataReader, where the log type picks the
 * message column, or from a BinaryReader through SerializeIn. SerializeOut writes its fields after
 * the base fields, and SerializeIn reads them back in the same order. ToRow lays the entry out as
 * one cell per column of the table it is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Data.Common;
using System.Text;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class HashCheckEntry : BaseEntry, IToRow
    {
        /// <summary>
        /// Supplies Host and Log. It stays null after the parameterless constructor, so Log is then
        /// null and Host falls back to the base value.
        /// </summary>
        private HostLog hostLog;
        /// <summary>
        /// Backing field for DateTime. It is set from the date column, by SerializeIn or by
        /// SetDateTime.
        /// </summary>
        private DateTime dt;
        private string message;

        /// <summary>
        /// Only ok gives Level Good; every other value gives Bad. The row constructors do not
        /// assign it, while SerializeIn reads it from the stream.
        /// </summary>
        public HashStatusTypes HashStatus { get; set; }
        /// <summary>
        /// PreviousHash and CurrentHash are filled from the HASH_P and HASH_F columns by the row
        /// constructors.
        /// </summary>
        public string PreviousHash { get; set; }
        public string CurrentHash { get; set; }
        public LogTypes LogType { get; set; }
        /// <summary>
        /// Database and Table are read by SerializeIn or set by callers; the row constructors do
        /// not touch them.
        /// </summary>
        public string Database { get; set; }
        public string Table { get; set; }

        /// <summary>
        /// Column names read by the row constructors. Of value, metaData and message, only one is
        /// read per log type.
        /// </summary>
        private const string CONST_ID = "id";
        private const string CONST_VALUE = "value";
        private const string CONST_METADATA = "metaData";
        private const string CONST_MESSAGE = "message";
        private const string CONST_DATE = "date";
        private const string CONST_HASHP = "HASH_P";
        private const string CONST_HASHF = "HASH_F";

        public HashCheckEntry() {}
        /// <summary>
        /// Every other non-default constructor chains here first, storing the host and log pair and
        /// the log type.
        /// </summary>
        protected HashCheckEntry(HostLog hostLog, LogTypes logType)
        {
            this.hostLog = hostLog;
            LogType = logType;
        }

        /// <summary>
        /// The message column depends on the log type: value for SnmpTrap, metaData for
        /// GraphAuditLog, and message for every other type.
        /// </summary>
        public HashCheckEntry(HostLog hostLog, LogTypes logType, DataRow dr)
            : this(hostLog, logType)
        {
            Id = DBBase.GetInt(dr, CONST_ID);
            if (logType == LogTypes.SnmpTrap)
                message = DBBase.GetString(dr, CONST_VALUE);
            else if (logType == LogTypes.GraphAuditLog)
                message = DBBase.GetString(dr, CONST_METADATA);
            else
                message = DBBase.GetString(dr, CONST_MESSAGE);
            dt = DBBase.GetDateTime(dr, CONST_DATE);
            PreviousHash = DBBase.GetString(dr, CONST_HASHP);
            CurrentHash = DBBase.GetString(dr, CONST_HASHF);
        }

        /// <summary>
        /// Reads the same columns as the DataRow overload, resolved by name through GetOrdinal,
        /// which throws when a column is missing. The reader must already be positioned on a row.
        /// </summary>
        public HashCheckEntry(HostLog hostLog, LogTypes logType, DbDataReader dr)
            : this(hostLog, logType)
        {
            Id = DBBase.GetInt(dr, dr.GetOrdinal(CONST_ID));
            if (logType == LogTypes.SnmpTrap)
                message = DBBase.GetString(dr, dr.GetOrdinal(CONST_VALUE));
            else if (logType == LogTypes.GraphAuditLog)
                message = DBBase.GetString(dr, dr.GetOrdinal(CONST_METADATA));
            else
                message = DBBase.GetString(dr, dr.GetOrdinal(CONST_MESSAGE));
            dt = DBBase.GetDateTime(dr, dr.GetOrdinal(CONST_DATE));
            PreviousHash = DBBase.GetString(dr, dr.GetOrdinal(CONST_HASHP));
            CurrentHash = DBBase.GetString(dr, dr.GetOrdinal(CONST_HASHF));
        }

        /// <summary>
        /// The chained constructor reads the row first, and only then is auxiliary stored.
        /// </summary>
        public HashCheckEntry(HostLog hostLog, LogTypes logType, string auxiliary, DataRow dr)
            : this(hostLog, logType, dr)
        {
            this.auxiliary = auxiliary;
        }

        public HashCheckEntry(HostLog hostLog, LogTypes logType, string auxiliary, DbDataReader dr)
            : this(hostLog, logType, dr)
        {
            this.auxiliary = auxiliary;
        }

        /// <summary>
        /// The hostLog and logType passed here are replaced by the host, log and type byte that
        /// SerializeIn reads from the stream.
        /// </summary>
        public HashCheckEntry(HostLog hostLog, LogTypes logType, BinaryReader br)
            : this(hostLog, logType)
        {
            SerializeIn(br);
        }

        public XPlatformShared.Level Level
        {
            get
            {
                if (HashStatus == HashStatusTypes.ok)
                    return XPlatformShared.Level.Good;
                else
                    return XPlatformShared.Level.Bad;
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

        public string Status
        {
            get
            {
                return HashStatusHelper.GetDescription(HashStatus);
            }
        }

        public string LogTypeString
        {
            get
            {
                return LogHelper.GetDescription(LogType);
            }
        }

        /// <summary>
        /// The DateTime property has no setter, so this is the only way to change the date after
        /// construction.
        /// </summary>
        public void SetDateTime(DateTime value)
        {
            dt = value;
        }

        /// <summary>
        /// After the base fields it reads host, log, database, table, a log type byte, the date, a
        /// status byte and the message. This order must match SerializeOut exactly, or every later
        /// field is misread.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            string _host = br.ReadString();
            string _log = br.ReadString();
            hostLog = new HostLog(_host, _log);
            Database = br.ReadString();
            Table = br.ReadString();
            LogType = (LogTypes)br.ReadByte();
            dt = br.ReadDateTime();
            HashStatus = (HashStatusTypes)br.ReadByte();
            message = br.ReadString();
        }

        /// <summary>
        /// hostLog must be non-null, because its Host and Log are written. LogType and HashStatus
        /// are each stored as one byte, so their values must fit in 0 to 255.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.WriteString(hostLog.Host);
            bw.WriteString(hostLog.Log);
            bw.WriteString(Database);
            bw.WriteString(Table);
            bw.Write((byte)LogType);
            bw.Write(dt);
            bw.Write((byte)HashStatus);
            bw.WriteString(message);
        }

        /// <summary>
        /// Walks the table's columns in order and adds one value per column, so the array lines up
        /// with the columns. DATE and TIME both receive the full DateTime, and unmatched keys go to
        /// AppendCell. The parameter dt hides the date field, which is why the date is taken from
        /// the DateTime property.
        /// </summary>
        public override object[] ToRow(DataTableEx dt)
        {
            List<object> o = new List<object>();

            foreach (DataColumnEx c in dt.Columns)
	        {
		        if (c.Key == "COUNT")
                    o.Add(DisplayCount);
                else if (c.Key == "LEVEL_IMAGE")
                    o.Add(Level);
                else if (c.Key == "STATUS")
                    o.Add(Status);
                else if (c.Key == "DATE" || c.Key == "TIME")
                    o.Add(DateTime);
                else if (c.Key == "HOST")
                    o.Add(Host);
                else if (c.Key == "LOG")
                    o.Add(Log);
                else if (c.Key == "LOG_TYPE")
                    o.Add(LogTypeString);
                else if (c.Key == "DATABASE")
                    o.Add(Database);
                else if (c.Key == "TABLE")
                    o.Add(Table);
                else if (c.Key == "RECORD_ID")
                    o.Add(Id);
                else if (c.Key == "MESSAGE")
                    o.Add(Message);
		        else
                    AppendCell(c, o);
	        }
            return o.ToArray();
        }
    }
}
