/*
 * Carries the running statistics of a syslog monitor as a result record titled with the syslog
 * resource: counts of received, filtered and triggered messages, and the time of the last message.
 * The normal and the history binary forms both append these four fields after their base data
 * through one shared helper. SerializeIn reads them back in the same order.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class SyslogMonitorResultModel : BaseKeyResultModel
    {
        /// <summary>
        /// Written by SerializeOutCommon, and SerializeIn rejects any version byte above it.
        /// </summary>
        private const byte VERSION_0 = 0x10;

        #region Properties
        public override ResultTypes ResultType { get { return ResultTypes.SyslogMonitor; } }

        public uint Received;
        public uint Filtered;
        public uint Triggered;
        public DateTime LastMessageDT;
        #endregion

        #region Constructors
        public SyslogMonitorResultModel() : base(Resources.SYSLOG)
        {
        }

        public SyslogMonitorResultModel(DateTime startTime) : base(Resources.SYSLOG, startTime)
        {
        }

        public SyslogMonitorResultModel(BinaryReader br) : base(br)
        {
        }

        public SyslogMonitorResultModel(SyslogMonitorResultModel model) : base(model)
        {
        }
        #endregion

        #region Methods
        #region Serialization
        /// <summary>
        /// Builds the copy through the copy constructor, which copies the base data.
        /// </summary>
        public override ResultModel CreateCopy()
        {
            return new SyslogMonitorResultModel(this);
        }

        /// <summary>
        /// The four statistics are copied only when the source is a SyslogMonitorResultModel.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            SyslogMonitorResultModel model = baseModel as SyslogMonitorResultModel;
            if (model != null)
            {
                Received = model.Received;
                Filtered = model.Filtered;
                Triggered = model.Triggered;
                LastMessageDT = model.LastMessageDT;
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version > VERSION_0)
                throw new VersionException(this, version);

            Received = br.ReadUInt32();
            Filtered = br.ReadUInt32();
            Triggered = br.ReadUInt32();
            // The time is stored as raw ticks, so it comes back with DateTimeKind.Unspecified
            // whatever its kind was when written.
            LastMessageDT = new DateTime(br.ReadInt64());
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            SerializeOutCommon(bw);
        }

        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);
            SerializeOutCommon(bw);
        }

        /// <summary>
        /// The field order here must match the reads in SerializeIn.
        /// </summary>
        private void SerializeOutCommon(BinaryWriter bw)
        {
            bw.Write(VERSION_0);
            bw.Write(Received);
            bw.Write(Filtered);
            bw.Write(Triggered);
            bw.Write(LastMessageDT.Ticks);
        }
        #endregion
        #endregion
    }
}
