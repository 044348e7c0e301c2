using System;
using System.IO;

namespace ServerManager.Lib.Logs.Entries
{
    /// <summary>
    /// What event log, syslog and text log entries have in common: the position in the repository
    /// (Id), the host and log, the time, the message, and what a user adds (flag and notes).
    /// Count is the number of entries a frequency rule folded into this one; DuplicateCount the
    /// number of equal entries a view folded into it.
    /// </summary>
    public abstract class BaseEntry
    {
        /// <summary>
        /// The last byte of every stored entry holds the flag: 0x10 complete, 0x20 flagged, else 0.
        /// </summary>
        protected const byte FLAG_COMPLETE = 0x10;
        protected const byte FLAG_FLAGGED = 0x20;

        public int Id;
        public int Count;
        public int DuplicateCount;
        public bool Filtered;
        public EntryFlags Flag;
        public string Notes;

        protected string host;
        protected string auxiliary;
        protected long timeGenerated;

        public abstract string Log { get; }

        public abstract string Message { get; }

        public virtual string Host
        {
            get { return this.host; }
            set { this.host = value; }
        }

        /// <summary>
        /// The entry's time, held as ticks in timeGenerated.
        /// </summary>
        public DateTime DateTime
        {
            get { return new DateTime(this.timeGenerated); }
        }

        public long TimeGenerated
        {
            get { return this.timeGenerated; }
            set { this.timeGenerated = value; }
        }

        /// <summary>
        /// The host with the auxiliary part in front ("aux\host") when the entry came through one,
        /// otherwise the host alone.
        /// </summary>
        public string DisplayHost
        {
            get
            {
                if (string.IsNullOrEmpty(this.auxiliary))
                {
                    return this.host;
                }

                return this.auxiliary + "\\" + this.host;
            }
        }

        /// <summary>
        /// The host as the host replacement tags take it.
        /// </summary>
        public string HostEx
        {
            get { return this.DisplayHost; }
        }

        protected static byte FlagToByte(EntryFlags flag)
        {
            switch (flag)
            {
                case EntryFlags.FlagComplete:
                    return FLAG_COMPLETE;
                case EntryFlags.Flag:
                    return FLAG_FLAGGED;
                default:
                    return 0;
            }
        }

        protected static EntryFlags FlagFromByte(byte b)
        {
            switch (b)
            {
                case FLAG_COMPLETE:
                    return EntryFlags.FlagComplete;
                case FLAG_FLAGGED:
                    return EntryFlags.Flag;
                default:
                    return EntryFlags.None;
            }
        }

        /// <summary>
        /// Writes the notes and, as the entry's last byte, the flag (see
        /// BaseFileSystemRepositoryLog.UpdateFlag, which rewrites that byte in place).
        /// </summary>
        protected void SerializeOutNotesAndFlag(BinaryWriter bw)
        {
            bw.Write(this.Notes ?? string.Empty);
            bw.Write(FlagToByte(this.Flag));
        }

        protected void SerializeInNotesAndFlag(BinaryReader br)
        {
            this.Notes = br.ReadString();
            if (this.Notes.Length == 0)
            {
                this.Notes = null;
            }

            this.Flag = FlagFromByte(br.ReadByte());
        }

        public abstract void SerializeOut(BinaryWriter bw);

        /// <summary>
        /// The form a client receives: the id, the entry and the frequency count.
        /// </summary>
        public void SerializeOutToPacket(BinaryWriter bw)
        {
            bw.Write(this.Id);
            this.SerializeOut(bw);
            bw.Write(this.Count);
        }

        public override string ToString()
        {
            return this.Message;
        }
    }
}
