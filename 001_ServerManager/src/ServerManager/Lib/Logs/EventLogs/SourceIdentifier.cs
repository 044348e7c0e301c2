using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Logs.EventLogs.Entries;

namespace ServerManager.Lib.Logs.EventLogs
{
    /// <summary>
    /// One row of the "top events" summary: a source and event identifier of one host's log, and how
    /// often it occurred. The binary form is a version byte, Host, Log, Source, EventId and Count.
    /// </summary>
    public class SourceIdentifier
    {
        private const byte VERSION_1 = 1;

        public string Host;
        public string Log;
        public string Source;
        public long EventId;
        public int Count;

        public SourceIdentifier(CBEventLogEntry e)
        {
            this.Host = e.Host;
            this.Log = e.Log;
            this.Source = e.Source;
            this.EventId = e.EventIdentifier;
        }

        /// <summary>
        /// The row holds the source, the event identifier and the count, in that order.
        /// </summary>
        public SourceIdentifier(string host, string log, DataRow dr)
        {
            this.Host = host;
            this.Log = log;
            this.Source = dr.IsNull(0) ? string.Empty : Convert.ToString(dr[0]);
            this.EventId = dr.IsNull(1) ? 0 : Convert.ToInt64(dr[1]);
            this.Count = dr.IsNull(2) ? 0 : Convert.ToInt32(dr[2]);
        }

        public SourceIdentifier(BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("Unable to read the event summary.  Unsupported version.  Please update your Server Manager Console to the latest version.");
            }

            this.Host = br.ReadString();
            this.Log = br.ReadString();
            this.Source = br.ReadString();
            this.EventId = br.ReadInt64();
            this.Count = br.ReadInt32();
        }

        /// <summary>
        /// The event id as the Event Viewer shows it: the low 16 bits of the identifier.
        /// </summary>
        public long DisplayEventId
        {
            get { return this.EventId & 0xFFFF; }
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(this.Host ?? string.Empty);
            bw.Write(this.Log ?? string.Empty);
            bw.Write(this.Source ?? string.Empty);
            bw.Write(this.EventId);
            bw.Write(this.Count);
        }
    }
}
