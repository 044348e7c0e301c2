/*
 * Holds a single status notice (state, title, message and timestamp) that can be written to and
 * read from a binary stream after the BaseModel fields.
 */
using System;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class GlobalStatus : BaseModel
    {
        public ResultState State;
        public string Title;
        public string Message;
        public DateTime DateTime;

        public GlobalStatus()
        {
        }

        public GlobalStatus(XPlatformShared.Level level, string title, string message, DateTime dateTime)
        {
            // The incoming level is converted to a ResultState by MonitorStatesHelper rather than
            // stored as given.
            State = MonitorStatesHelper.MapToState(level);
            Title = title;
            Message = message;
            DateTime = dateTime;
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // Field order must match SerializeOut exactly: state as one byte, then title, message
            // and timestamp.
            State = (ResultState)br.ReadByte();
            Title = br.ReadString();
            Message = br.ReadString();
            DateTime = br.ReadDateTime();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write((byte)State);
            bw.WriteString(Title);
            bw.WriteString(Message);
            bw.Write((DateTime)DateTime);
        }
    }
}
