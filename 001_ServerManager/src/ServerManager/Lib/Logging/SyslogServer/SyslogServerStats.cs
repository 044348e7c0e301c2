/*
 * Holds a syslog server's counters and writes them to, or reads them from, a versioned binary
 * stream. SerializeOut writes a version byte followed by the fields, and the BinaryReader
 * constructor reads them back in the same order. CummulativeConnectionCount and ServerException
 * are not part of the stream.
 */
using System;
using System.IO;

namespace ServerManager.Lib.Logging.SyslogServer
{
    public class SyslogServerStats
    {
        private const byte VERSION_1 = 1;

        public uint PacketReceiveCount;
        public uint MessageReceiveCount;
        public uint BytesReceiveCount;
        public uint MessageDropCount;
        public int ActiveClientCount;
        public int PendingMessageCount;
        public uint CummulativeConnectionCount;
        public DateTime LastPacketDT;
        public Exception ServerException;

        public SyslogServerStats()
        {
        }

        public SyslogServerStats(BinaryReader br)
        {
            byte ver = br.ReadByte();
            // Accepts only version 1. A zero byte, or any version newer than this reader knows,
            // throws before any field is read.
            if (ver > VERSION_1 || ver == 0)
            {
                throw new Exception("Unable to read the Syslog Server statistics.  Unsupported version.  Please update your Server Manager Console to the latest version.");
            }
            this.PacketReceiveCount = br.ReadUInt32();
            this.MessageReceiveCount = br.ReadUInt32();
            this.BytesReceiveCount = br.ReadUInt32();
            this.MessageDropCount = br.ReadUInt32();
            this.ActiveClientCount = br.ReadInt32();
            this.PendingMessageCount = br.ReadInt32();
            // Rebuilt from ticks alone, so the DateTime Kind is not carried across the stream.
            this.LastPacketDT = new DateTime(br.ReadInt64());
        }

        /// <summary>
        /// The write order must stay in step with the BinaryReader constructor.
        /// </summary>
        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(this.PacketReceiveCount);
            bw.Write(this.MessageReceiveCount);
            bw.Write(this.BytesReceiveCount);
            bw.Write(this.MessageDropCount);
            bw.Write(this.ActiveClientCount);
            bw.Write(this.PendingMessageCount);
            bw.Write(this.LastPacketDT.Ticks);
        }
    }
}
