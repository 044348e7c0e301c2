using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib
{
    /// <summary>
    /// Common part of monitor, report and auto-config results: start and end time, a state byte
    /// (read as MonitorStates or ReportStates) and a message. The binary layout is start ticks, end
    /// ticks, state, message; a history row holds id, start, end, state, message in columns 0 to 4.
    /// </summary>
    [Serializable]
    public class BaseResult
    {
        private DateTime startTime;
        private DateTime endTime;
        private byte state;
        protected string message;
        protected Exception exception;

        public BaseResult()
        {
            startTime = endTime = DateTime.Now;
        }

        public BaseResult(DateTime startTime)
        {
            this.startTime = this.endTime = startTime;
        }

        public BaseResult(BaseResult result)
        {
            startTime = result.startTime;
            endTime = result.endTime;
            state = result.state;
            message = result.message;
            exception = result.exception;
        }

        public BaseResult(DataRow dr)
        {
            startTime = Convert.ToDateTime(dr[1]);
            endTime = Convert.ToDateTime(dr[2]);
            state = Convert.ToByte(dr[3]);
            message = dr[4] == DBNull.Value ? null : Convert.ToString(dr[4]);
        }

        public BaseResult(BinaryReader br)
        {
            startTime = new DateTime(br.ReadInt64());
            endTime = new DateTime(br.ReadInt64());
            state = br.ReadByte();
            message = br.ReadString();
        }

        public virtual ResultTypes Type
        {
            get { return ResultTypes.Base; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }

        public TimeSpan Duration
        {
            get { return endTime - startTime; }
        }

        public byte State
        {
            get { return state; }
            set { state = value; }
        }

        public MonitorStates MonitorState
        {
            get { return (MonitorStates)state; }
            set { state = (byte)value; }
        }

        public ReportStates ReportState
        {
            get { return (ReportStates)state; }
            set { state = (byte)value; }
        }

        /// <summary>
        /// Setting an exception also sets the message to its text, and a monitor result (or
        /// collection item) below Warning that carries one counts as an error.
        /// </summary>
        public Exception Exception
        {
            get { return exception; }
            set
            {
                exception = value;
                if (value != null) message = value.Message;
                if (value != null && this is MonitorResult && MonitorState < MonitorStates.Warning) MonitorState = MonitorStates.Error;
            }
        }

        public virtual string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// The message kept in history and state files.
        /// </summary>
        public virtual string SaveMessage
        {
            get { return message; }
        }

        /// <summary>
        /// The full message of one result; items of a collection prefix it with their key.
        /// </summary>
        public virtual string ItemMessage
        {
            get { return Message; }
        }

        public virtual void SerializeOut(BinaryWriter bw)
        {
            bw.Write(startTime.Ticks);
            bw.Write(endTime.Ticks);
            bw.Write(state);
            bw.Write(SaveMessage ?? String.Empty);
        }
    }
}
