/*
 * Holds one log message, either as a message type or, for the Default type, as a priority, and
 * reads or writes it in a compact binary form. The priority byte goes on the stream only when the
 * type is Default. Any other type reads back with Debug priority, so the reader and the writer
 * must keep the same rule.
 */
using System;
using System.IO;


namespace ServerManager.Lib.Logging
{
    public class FunctionLogMessage
    {
        private LogMessageTypes type;
        private Priority pri;
        private string msg;

        public FunctionLogMessage(LogMessageTypes type, string msg)
        {
            this.type = type;
            pri = Priority.Debug;
            this.msg = msg;
        }

        public FunctionLogMessage(Priority pri, string msg)
        {
            type = LogMessageTypes.Default;
            this.pri = pri;
            this.msg = msg;
        }

        public FunctionLogMessage(BinaryReader br)
        {
            type = (LogMessageTypes)br.ReadByte();
            // Mirrors SerializeOut: reading a priority byte for a non-Default type would consume
            // part of the string's length prefix.
            pri = type == LogMessageTypes.Default ? (Priority)br.ReadByte() : Priority.Debug;
            msg = br.ReadString();
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write((byte)type);
            if (type == LogMessageTypes.Default) bw.Write((byte)pri);
            bw.Write(msg);
        }

        public LogMessageTypes Type { get { return type; } }

        public Priority Pri { get { return pri; } }

        public string Msg { get { return msg; } }
    }
}
