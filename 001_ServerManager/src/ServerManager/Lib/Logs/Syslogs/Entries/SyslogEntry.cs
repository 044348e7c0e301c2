using System;
using System.Data;
using System.Data.Common;
using System.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.Entries;

namespace ServerManager.Lib.Logs.Syslogs.Entries
{
    /// <summary>
    /// One syslog message: the sending host, facility and priority taken from its PRI part, the
    /// text, and the time it was received.
    /// </summary>
    public class SyslogEntry : BaseEntry
    {
        /// <summary>
        /// RFC 3164 4.3.3: a message without a valid PRI part is taken as user.notice (PRI 13).
        /// </summary>
        private const int DEFAULT_PRI = 13;

        /// <summary>
        /// The highest PRI: Local7 (23) times 8 plus Debug (7).
        /// </summary>
        private const int MAX_PRI = 191;

        protected string message;

        public Priority Priority;
        public Facility Facility;

        /// <summary>
        /// Parses a received message "&lt;PRI&gt;text" from host, stamped with the time of receipt.
        /// PRI is facility * 8 + priority; the text is what follows it, leading blanks removed.
        /// </summary>
        public SyslogEntry(string host, string data)
        {
            this.host = host;
            this.timeGenerated = DateTime.Now.Ticks;

            int pri = DEFAULT_PRI;
            string text = data ?? string.Empty;

            int end = text.IndexOf('>');
            if (text.StartsWith("<") && end > 1 && end <= 4)
            {
                int value;
                if (int.TryParse(text.Substring(1, end - 1), out value) && value >= 0 && value <= MAX_PRI)
                {
                    pri = value;
                    text = text.Substring(end + 1);
                }
            }

            this.Facility = (Facility)(pri / 8);
            this.Priority = (Priority)(pri % 8);
            this.message = text.TrimStart(' ').TrimEnd('\r', '\n', '\0');
        }

        public SyslogEntry(SLFVersion version, BinaryReader br)
        {
            this.SerializeIn(version, br);
        }

        public SyslogEntry(string auxiliary, SLFVersion version, BinaryReader br)
            : this(version, br)
        {
            this.auxiliary = auxiliary;
        }

        /// <summary>
        /// From a database row. The columns are, in order: id, host, priority, facility, message,
        /// time, flag and notes.
        /// </summary>
        public SyslogEntry(DataRow dr)
        {
            this.ReadColumns(i => dr.IsNull(i) ? null : dr[i]);
        }

        public SyslogEntry(string auxiliary, DataRow dr)
            : this(dr)
        {
            this.auxiliary = auxiliary;
        }

        public SyslogEntry(DbDataReader dr)
        {
            this.ReadColumns(i => dr.IsDBNull(i) ? null : dr.GetValue(i));
        }

        public SyslogEntry(string auxiliary, DbDataReader dr)
            : this(dr)
        {
            this.auxiliary = auxiliary;
        }

        public override string Log
        {
            get { return "Syslog"; }
        }

        public override string Message
        {
            get { return this.message; }
        }

        public string FullName
        {
            get { return this.DisplayHost + "\\" + this.Log; }
        }

        private void ReadColumns(Func<int, object> col)
        {
            int i = 0;
            this.Id = Convert.ToInt32(col(i++) ?? 0);
            this.host = Convert.ToString(col(i++));
            this.Priority = (Priority)Convert.ToByte(col(i++) ?? (byte)0);
            this.Facility = (Facility)Convert.ToByte(col(i++) ?? (byte)0);
            this.message = Convert.ToString(col(i++));
            this.timeGenerated = Convert.ToDateTime(col(i++)).Ticks;
            this.Flag = (EntryFlags)Convert.ToByte(col(i++) ?? (byte)0);
            this.Notes = Convert.ToString(col(i++));
        }

        /// <summary>
        /// The .slf layout (Version_1): host, facility, priority, message, time, count, notes and,
        /// as the last byte, the flag.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.host ?? string.Empty);
            bw.Write((byte)this.Facility);
            bw.Write((byte)this.Priority);
            bw.Write(this.message ?? string.Empty);
            bw.Write(this.timeGenerated);
            bw.Write(this.Count);
            this.SerializeOutNotesAndFlag(bw);
        }

        private void SerializeIn(SLFVersion version, BinaryReader br)
        {
            if (version > SLFVersion.Version_1)
            {
                throw new NotSupportedException(string.Format("Unsupported syslog file version {0}.", (int)version + 1));
            }

            this.host = br.ReadString();
            this.Facility = (Facility)br.ReadByte();
            this.Priority = (Priority)br.ReadByte();
            this.message = br.ReadString();
            this.timeGenerated = br.ReadInt64();
            this.Count = br.ReadInt32();
            this.SerializeInNotesAndFlag(br);
        }

        /// <summary>
        /// Two entries are the same message when host, time, facility, priority and text agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            SyslogEntry e = obj as SyslogEntry;
            if (e == null)
            {
                return false;
            }

            return this.timeGenerated == e.timeGenerated
                && this.Facility == e.Facility
                && this.Priority == e.Priority
                && string.Equals(this.host, e.host, StringComparison.OrdinalIgnoreCase)
                && string.Equals(this.message, e.message);
        }

        public override int GetHashCode()
        {
            return this.timeGenerated.GetHashCode() ^ (this.message == null ? 0 : this.message.GetHashCode());
        }

        /// <summary>
        /// One line: date and time, host, facility, priority and message.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}  {2}  {3}  {4}  {5}",
                this.DateTime.ToShortDateString(), this.DateTime.ToLongTimeString(), this.DisplayHost,
                this.Facility, this.Priority, this.message);
        }
    }
}
