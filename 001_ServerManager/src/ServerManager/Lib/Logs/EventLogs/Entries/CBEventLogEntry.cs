using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.Text;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.Entries;

namespace ServerManager.Lib.Logs.EventLogs.Entries
{
    /// <summary>
    /// One Windows event log record, as read from the event log API (EventRecord), from WMI
    /// (Win32_NTLogEvent), from a database row or from an .elf repository file / IPC packet.
    /// </summary>
    public class CBEventLogEntry : BaseEntry
    {
        #region Fields

        protected string log;
        protected string message;

        public uint RecordNumber;
        public EventLogEntryType Level;
        public string Source;
        public string Category;
        public ushort CategoryId;
        public uint EventIdentifier;
        public string User;
        public byte[] Data;
        public string[] InsertionStrings;

        #endregion

        #region Constructors

        public CBEventLogEntry(string log)
        {
            this.log = log;
        }

        /// <summary>
        /// An entry that stands for a missing event, e.g. "Entry not found." of a database action.
        /// </summary>
        public CBEventLogEntry(string log, string host, string message)
            : this(log)
        {
            this.host = host;
            this.message = message;
            this.Level = EventLogEntryType.Information;
            this.timeGenerated = DateTime.Now.Ticks;
        }

        /// <summary>
        /// An entry read from a saved log file; the caller fills in the other fields.
        /// </summary>
        public CBEventLogEntry(string log, string host, DateTime timeGenerated)
            : this(log)
        {
            this.host = host;
            this.timeGenerated = timeGenerated.Ticks;
        }

        public CBEventLogEntry(string log, ELFVersion version, BinaryReader br)
            : this(log)
        {
            this.SerializeIn(version, br);
        }

        public CBEventLogEntry(string auxiliary, string log, ELFVersion version, BinaryReader br)
            : this(log, version, br)
        {
            this.auxiliary = auxiliary;
        }

        /// <summary>
        /// From the event log API. resolveUser turns the user's SID into "DOMAIN\name" where the
        /// local machine can do so; otherwise the SID is kept as text.
        /// </summary>
        public CBEventLogEntry(EventRecord record, bool resolveUser)
            : this(record.LogName)
        {
            this.RecordNumber = (uint)(record.RecordId ?? 0);
            this.host = record.MachineName;
            this.Source = record.ProviderName;
            this.EventIdentifier = (uint)record.Id;
            this.CategoryId = (ushort)(record.Task ?? 0);
            this.timeGenerated = (record.TimeCreated ?? DateTime.Now).Ticks;

            long keywords = record.Keywords ?? 0;
            if ((keywords & (long)StandardEventKeywords.AuditSuccess) != 0)
            {
                this.Level = EventLogEntryType.SuccessAudit;
            }
            else if ((keywords & (long)StandardEventKeywords.AuditFailure) != 0)
            {
                this.Level = EventLogEntryType.FailureAudit;
            }
            else
            {
                this.Level = LevelFromEventRecord(record.Level ?? 4);
            }

            try
            {
                this.Category = record.TaskDisplayName;
            }
            catch (EventLogException)
            {
                this.Category = null;
            }

            if (this.Category == null)
            {
                this.Category = this.CategoryId == 0 ? "None" : string.Format("({0})", this.CategoryId);
            }

            if (record.UserId != null)
            {
                this.User = record.UserId.Value;
                if (resolveUser)
                {
                    try
                    {
                        this.User = record.UserId.Translate(typeof(NTAccount)).Value;
                    }
                    catch (Exception)
                    {
                        // An unknown SID stays as text.
                    }
                }
            }

            this.InsertionStrings = record.Properties.Select(p => p.Value == null ? string.Empty : p.Value.ToString()).ToArray();

            try
            {
                this.message = record.FormatDescription();
            }
            catch (EventLogException)
            {
                this.message = null;
            }
        }

        /// <summary>
        /// From the event log class of .NET (local or remote EventLog.Entries).
        /// </summary>
        public CBEventLogEntry(EventLogEntry entry, bool resolveUser)
            : this(string.Empty)
        {
            this.RecordNumber = (uint)entry.Index;
            this.host = entry.MachineName;
            this.Level = entry.EntryType == 0 ? EventLogEntryType.Information : entry.EntryType;
            this.Source = entry.Source;
            this.Category = entry.Category;
            this.CategoryId = (ushort)entry.CategoryNumber;
            this.EventIdentifier = (uint)entry.InstanceId;
            this.User = entry.UserName;
            this.Data = entry.Data;
            this.InsertionStrings = entry.ReplacementStrings;
            this.message = entry.Message;
            this.timeGenerated = entry.TimeGenerated.Ticks;
        }

        /// <summary>
        /// From a WMI Win32_NTLogEvent instance.
        /// </summary>
        public CBEventLogEntry(string log, ManagementBaseObject mo, bool isSecurityLog)
            : this(log)
        {
            this.RecordNumber = Convert.ToUInt32(mo["RecordNumber"] ?? 0u);
            this.host = (string)mo["ComputerName"];
            this.Level = LevelFromWmiType(Convert.ToByte(mo["EventType"] ?? (byte)3));
            if (isSecurityLog && this.Level == EventLogEntryType.Information)
            {
                // The Security log marks audits by type only; plain information there is a success audit.
                this.Level = EventLogEntryType.SuccessAudit;
            }

            this.Source = (string)mo["SourceName"];
            this.Category = (string)mo["CategoryString"];
            this.CategoryId = Convert.ToUInt16(mo["Category"] ?? (ushort)0);
            this.EventIdentifier = Convert.ToUInt32(mo["EventIdentifier"] ?? 0u);
            this.User = (string)mo["User"];
            this.Data = mo["Data"] as byte[];
            this.InsertionStrings = mo["InsertionStrings"] as string[];
            this.message = (string)mo["Message"];

            string tg = mo["TimeGenerated"] as string;
            this.timeGenerated = string.IsNullOrEmpty(tg) ? DateTime.Now.Ticks : ManagementDateTimeConverter.ToDateTime(tg).Ticks;
        }

        /// <summary>
        /// From the __InstanceCreationEvent of a WMI event watcher; its TargetInstance is the new
        /// Win32_NTLogEvent.
        /// </summary>
        public CBEventLogEntry(ManagementBaseObject creationEvent)
            : this((string)((ManagementBaseObject)creationEvent["TargetInstance"])["Logfile"],
                   (ManagementBaseObject)creationEvent["TargetInstance"],
                   string.Compare((string)((ManagementBaseObject)creationEvent["TargetInstance"])["Logfile"], "Security", true) == 0)
        {
        }

        /// <summary>
        /// From a database row. The columns are, in order: id, record number, host, level, source,
        /// category, event identifier, message, user, data, category id, insertion strings, time,
        /// flag and notes (see OracleCBEventLogEntry).
        /// </summary>
        public CBEventLogEntry(string log, DataRow dr)
            : this(log)
        {
            this.ReadColumns(i => dr.IsNull(i) ? null : dr[i]);
        }

        public CBEventLogEntry(string auxiliary, string log, DataRow dr)
            : this(log, dr)
        {
            this.auxiliary = auxiliary;
        }

        public CBEventLogEntry(string log, DbDataReader dr)
            : this(log)
        {
            this.ReadColumns(i => dr.IsDBNull(i) ? null : dr.GetValue(i));
        }

        public CBEventLogEntry(string auxiliary, string log, DbDataReader dr)
            : this(log, dr)
        {
            this.auxiliary = auxiliary;
        }

        #endregion

        #region Properties

        public override string Log
        {
            get { return this.log; }
        }

        /// <summary>
        /// The event id as the Event Viewer shows it: the low 16 bits of the identifier.
        /// </summary>
        public int EventId
        {
            get { return (int)(this.EventIdentifier & 0xFFFF); }
        }

        /// <summary>
        /// The message text the source gave, or null when it had none.
        /// </summary>
        public string ActualMessage
        {
            get { return this.message; }
        }

        /// <summary>
        /// The message; where the source gave none, a description built from the insertion strings.
        /// </summary>
        public override string Message
        {
            get
            {
                if (!string.IsNullOrEmpty(this.message))
                {
                    return this.message;
                }

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("The description for Event ID ( {0} ) in Source ( {1} ) cannot be found.", this.EventId, this.Source);
                if (this.InsertionStrings != null && this.InsertionStrings.Length > 0)
                {
                    sb.Append(" The following information is part of the event: ");
                    sb.Append(string.Join(", ", this.InsertionStrings));
                }

                return sb.ToString();
            }
        }

        public string FullName
        {
            get { return this.DisplayHost + "\\" + this.log; }
        }

        #endregion

        #region Data

        /// <summary>
        /// The binary data as hex bytes, 8 to a line, e.g. "0000: 01 02 ...".
        /// </summary>
        public string DataToString()
        {
            if (this.Data == null || this.Data.Length == 0)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < this.Data.Length; i += 8)
            {
                if (i > 0)
                {
                    sb.Append("\r\n");
                }

                sb.AppendFormat("{0:x4}:", i);
                for (int j = i; j < i + 8 && j < this.Data.Length; j++)
                {
                    sb.AppendFormat(" {0:x2}", this.Data[j]);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// The binary data as ASCII; bytes that are not printable show as '.'.
        /// </summary>
        public string DataToAsciiString()
        {
            if (this.Data == null)
            {
                return string.Empty;
            }

            char[] chars = new char[this.Data.Length];
            for (int i = 0; i < this.Data.Length; i++)
            {
                byte b = this.Data[i];
                chars[i] = (b >= 0x20 && b < 0x7F) ? (char)b : '.';
            }

            return new string(chars);
        }

        public string DataToUnicodeString()
        {
            if (this.Data == null)
            {
                return string.Empty;
            }

            return Encoding.Unicode.GetString(this.Data).TrimEnd('\0');
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The .elf layout of Version_6 (the version the repositories write): record number, host,
        /// level, source, category, category id, event identifier, user, message, data, insertion
        /// strings, time, count, notes and, as the last byte, the flag.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.RecordNumber);
            bw.Write(this.host ?? string.Empty);
            bw.Write((byte)this.Level);
            bw.Write(this.Source ?? string.Empty);
            bw.Write(this.Category ?? string.Empty);
            bw.Write(this.CategoryId);
            bw.Write(this.EventIdentifier);
            bw.Write(this.User ?? string.Empty);
            bw.Write(this.message ?? string.Empty);

            if (this.Data == null)
            {
                bw.Write(0);
            }
            else
            {
                bw.Write(this.Data.Length);
                bw.Write(this.Data);
            }

            if (this.InsertionStrings == null)
            {
                bw.Write(0);
            }
            else
            {
                bw.Write(this.InsertionStrings.Length);
                foreach (string s in this.InsertionStrings)
                {
                    bw.Write(s ?? string.Empty);
                }
            }

            bw.Write(this.timeGenerated);
            bw.Write(this.Count);
            this.SerializeOutNotesAndFlag(bw);
        }

        private void SerializeIn(ELFVersion version, BinaryReader br)
        {
            if (version != ELFVersion.Version_6)
            {
                throw new NotSupportedException(string.Format("Unsupported event log file version {0}.", (int)version + 1));
            }

            this.RecordNumber = br.ReadUInt32();
            this.host = br.ReadString();
            this.Level = (EventLogEntryType)br.ReadByte();
            this.Source = br.ReadString();
            this.Category = br.ReadString();
            this.CategoryId = br.ReadUInt16();
            this.EventIdentifier = br.ReadUInt32();
            this.User = br.ReadString();
            this.message = br.ReadString();

            int dataLength = br.ReadInt32();
            this.Data = dataLength > 0 ? br.ReadBytes(dataLength) : null;

            int count = br.ReadInt32();
            this.InsertionStrings = new string[count];
            for (int i = 0; i < count; i++)
            {
                this.InsertionStrings[i] = br.ReadString();
            }

            this.timeGenerated = br.ReadInt64();
            this.Count = br.ReadInt32();
            this.SerializeInNotesAndFlag(br);
        }

        private void ReadColumns(Func<int, object> col)
        {
            int i = 0;
            this.Id = Convert.ToInt32(col(i++) ?? 0);
            this.RecordNumber = Convert.ToUInt32(col(i++) ?? 0u);
            this.host = Convert.ToString(col(i++));
            this.Level = (EventLogEntryType)Convert.ToByte(col(i++) ?? (byte)0);
            this.Source = Convert.ToString(col(i++));
            this.Category = Convert.ToString(col(i++));
            this.EventIdentifier = Convert.ToUInt32(col(i++) ?? 0u);
            this.message = Convert.ToString(col(i++));
            this.User = Convert.ToString(col(i++));
            this.Data = col(i++) as byte[];
            this.CategoryId = Convert.ToUInt16(col(i++) ?? (ushort)0);
            this.InsertionStrings = InsertionStringsFromBytes(col(i++) as byte[]);
            this.timeGenerated = Convert.ToDateTime(col(i++)).Ticks;
            this.Flag = (EntryFlags)Convert.ToByte(col(i++) ?? (byte)0);
            this.Notes = Convert.ToString(col(i++));
        }

        /// <summary>
        /// The database form of the insertion strings: each string in UTF-16, ended by a 0 char.
        /// </summary>
        private static string[] InsertionStringsFromBytes(byte[] b)
        {
            if (b == null || b.Length == 0)
            {
                return new string[] { };
            }

            return Encoding.Unicode.GetString(b).TrimEnd('\0').Split('\0');
        }

        #endregion

        #region Levels

        private static EventLogEntryType LevelFromEventRecord(byte level)
        {
            switch (level)
            {
                case 1:
                case 2:
                    return EventLogEntryType.Error;
                case 3:
                    return EventLogEntryType.Warning;
                default:
                    return EventLogEntryType.Information;
            }
        }

        /// <summary>
        /// Win32_NTLogEvent.EventType: 1 error, 2 warning, 3 information, 4 success audit,
        /// 5 failure audit.
        /// </summary>
        private static EventLogEntryType LevelFromWmiType(byte type)
        {
            switch (type)
            {
                case 1:
                    return EventLogEntryType.Error;
                case 2:
                    return EventLogEntryType.Warning;
                case 4:
                    return EventLogEntryType.SuccessAudit;
                case 5:
                    return EventLogEntryType.FailureAudit;
                default:
                    return EventLogEntryType.Information;
            }
        }

        #endregion

        /// <summary>
        /// Two entries are the same event when host, record number, time, event identifier and
        /// source agree; flag and notes are not compared, so an entry finds its stored copy after
        /// the user changed them.
        /// </summary>
        public override bool Equals(object obj)
        {
            CBEventLogEntry e = obj as CBEventLogEntry;
            if (e == null)
            {
                return false;
            }

            return this.RecordNumber == e.RecordNumber
                && this.timeGenerated == e.timeGenerated
                && this.EventIdentifier == e.EventIdentifier
                && string.Equals(this.host, e.host, StringComparison.OrdinalIgnoreCase)
                && string.Equals(this.Source, e.Source);
        }

        public override int GetHashCode()
        {
            return this.RecordNumber.GetHashCode() ^ this.timeGenerated.GetHashCode() ^ this.EventIdentifier.GetHashCode();
        }

        /// <summary>
        /// One line: date and time, level, source, event id, user, host and message.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}  {2}  {3}  {4}  {5}  {6}  {7}",
                this.DateTime.ToShortDateString(), this.DateTime.ToLongTimeString(), this.Level, this.Source,
                this.EventId, this.User, this.DisplayHost, this.Message == null ? string.Empty : this.Message.Replace("\r\n", " ").Replace('\n', ' '));
        }
    }
}
