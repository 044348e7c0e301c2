using System;
using System.Data;
using System.Data.Common;
using System.IO;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.Entries;

namespace ServerManager.Lib.Logs.TextLogs.Entries
{
    /// <summary>
    /// One line (or one delimited record) of a text log file, with the host and log it was read
    /// from and the time it was read.
    /// </summary>
    public partial class TextLogEntry : BaseEntry
    {
        protected string message;
        protected string log;
        protected string fullName;

        /// <summary>
        /// A line read now from a text log of host; line breaks at its end are removed.
        /// </summary>
        public TextLogEntry(string host, string message)
        {
            this.host = host;
            this.message = message == null ? null : message.TrimEnd('\r', '\n');
            this.timeGenerated = DateTime.Now.Ticks;
        }

        public TextLogEntry(TLFVersion version, BinaryReader br)
        {
            this.SerializeIn(version, br);
        }

        public override string Log
        {
            get { return this.log; }
        }

        public override string Message
        {
            get { return this.message; }
        }

        /// <summary>
        /// Host and log as the repository names them ("host\log"); the host alone when the entry
        /// came from no repository.
        /// </summary>
        public string FullName
        {
            get { return this.fullName ?? this.DisplayHost; }
        }

        protected void ReadColumns(Func<int, object> col)
        {
            int i = 0;
            this.Id = Convert.ToInt32(col(i++) ?? 0);
            this.message = Convert.ToString(col(i++));
            this.timeGenerated = Convert.ToDateTime(col(i++)).Ticks;
            this.Flag = (EntryFlags)Convert.ToByte(col(i++) ?? (byte)0);
            this.Notes = Convert.ToString(col(i++));
        }

        /// <summary>
        /// The .tlf layout (Version_1): message, time, count, notes and, as the last byte, the flag.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.message ?? string.Empty);
            bw.Write(this.timeGenerated);
            bw.Write(this.Count);
            this.SerializeOutNotesAndFlag(bw);
        }

        private void SerializeIn(TLFVersion version, BinaryReader br)
        {
            if (version > TLFVersion.Version_1)
            {
                throw new NotSupportedException(string.Format("Unsupported text log file version {0}.", (int)version + 1));
            }

            this.message = br.ReadString();
            this.timeGenerated = br.ReadInt64();
            this.Count = br.ReadInt32();
            this.SerializeInNotesAndFlag(br);
        }

        /// <summary>
        /// Two entries are the same line when time and text agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            TextLogEntry e = obj as TextLogEntry;
            if (e == null)
            {
                return false;
            }

            return this.timeGenerated == e.timeGenerated && string.Equals(this.message, e.message);
        }

        public override int GetHashCode()
        {
            return this.timeGenerated.GetHashCode() ^ (this.message == null ? 0 : this.message.GetHashCode());
        }
    }
}
