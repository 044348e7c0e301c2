/*
 * Holds one service log line with its date, level and message. It has no log name, and its summary
 * is the message itself.
 */
using System;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class ServiceLogEntry : BaseEntry
    {
        private Level level;
        private string msg;
        private DateTime dt;

        public override string Log
        {
            get { return null; }
        }

        public ServiceLogEntry() { }

        public ServiceLogEntry(BinaryReader br)
        {
            SerializeIn(br);
        }

        public override string Message
        {
            get { return msg; }
        }

        public override DateTime DateTime
        {
            get { return dt; }
        }

        public override string SummaryMessage
        {
            get { return msg; }
        }

        /// <summary>
        /// Reads the date as Int64 ticks, then a level byte, then the message; SerializeOut writes
        /// the same three fields in that order.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            dt = new DateTime(br.ReadInt64());
            level = (Level)br.ReadByte();
            msg = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(dt);
            // The level is stored as one byte, so its value must fit in 0 to 255.
            bw.Write((byte)level);
            bw.Write(msg);
        }
    }
}
