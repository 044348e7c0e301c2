using System;
using System.IO;

namespace ServerManager.Lib.Logs.TextLogs
{
    /// <summary>
    /// Date range, entry count and sizes of one Text Log repository. The binary form starts with a version
    /// byte and then holds LatestDT, OldestDT, NumberOfEntries and both sizes, as EventLogSummary does.
    /// </summary>
    public class TextLogSummary
    {
        private const byte VERSION_1 = 1;

        public DateTime OldestDT;
        public DateTime LatestDT;
        public uint NumberOfEntries;
        public ulong[] Size = new ulong[2];

        public TextLogSummary()
        {
        }

        public TextLogSummary(BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("Unable to read the Text Log summary.  Unsupported version.  Please update your Server Manager Console to the latest version.");
            }

            this.LatestDT = new DateTime(br.ReadInt64());
            this.OldestDT = new DateTime(br.ReadInt64());
            this.NumberOfEntries = br.ReadUInt32();
            this.Size[0] = br.ReadUInt64();
            this.Size[1] = br.ReadUInt64();
        }

        /// <summary>
        /// Zero ticks mean "not set": the other summary's date is taken; otherwise the latest and
        /// the oldest date win. Counts and sizes are summed.
        /// </summary>
        public void Add(TextLogSummary s)
        {
            if (this.LatestDT.Ticks == 0 || (s.LatestDT.Ticks > 0 && this.LatestDT < s.LatestDT))
            {
                this.LatestDT = s.LatestDT;
            }

            if (this.OldestDT.Ticks == 0 || (s.OldestDT.Ticks > 0 && this.OldestDT > s.OldestDT))
            {
                this.OldestDT = s.OldestDT;
            }

            this.NumberOfEntries += s.NumberOfEntries;
            this.Size[0] += s.Size[0];
            this.Size[1] += s.Size[1];
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(this.LatestDT.Ticks);
            bw.Write(this.OldestDT.Ticks);
            bw.Write(this.NumberOfEntries);
            bw.Write(this.Size[0]);
            bw.Write(this.Size[1]);
        }
    }
}
