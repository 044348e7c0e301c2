/*
 * Tags an event log monitor result as a logon download monitor and adds only a version byte to its
 * serialized form. The same byte follows the base data in both the normal stream and the history
 * stream, and SerializeIn expects it right after the base data.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class LogonDownloadMonitorResultModel : EventLogMonitorItemResultModel
    {
        /// <summary>
        /// This is a readonly field rather than a const, but it still writes and checks the single
        /// byte 0.
        /// </summary>
        private readonly byte VERSION_0 = 0;

        public override ResultTypes ResultType
        {
            get { return ResultTypes.LogonDownloadMonitor; }
        }

        public LogonDownloadMonitorResultModel()
        {
        }

        public LogonDownloadMonitorResultModel(string log) : base(log) { }

        public LogonDownloadMonitorResultModel(BinaryReader br) : base(br) { }

        public LogonDownloadMonitorResultModel(LogonDownloadMonitorResultModel model) : base(model) { }

        public override ResultModel CreateCopy()
        {
            return new LogonDownloadMonitorResultModel(this);
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // Consumes the byte that SerializeOut writes; any value but 0 throws VersionException.
            byte version = br.ReadByte();
            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
        }

        /// <summary>
        /// History output ends with the same trailing version byte as the normal stream.
        /// </summary>
        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);

             bw.Write(VERSION_0);
        }
    }
}
