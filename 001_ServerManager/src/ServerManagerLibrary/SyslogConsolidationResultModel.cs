/*
 * Records how many syslog messages were received, filtered and saved, plus the time of the last
 * message, as a result of type SyslogConsolidation. The same version byte and field layout are
 * written after both the normal base output and the history base output. SerializeIn reads that
 * layout back after the base data.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class SyslogConsolidationResultModel : BaseKeyResultModel
    {
        /**************************************************************/
        #region Private Members
        private const byte VERSION_0 = 16;

        // these are fields so we can ref them
        public uint Received;
        public uint Filtered;
        public uint Saved;
        public DateTime LastMessageDT;
        #endregion

        /////////////////////////////////////////////
        // IResultModel implementation
        public override ResultTypes ResultType => ResultTypes.SyslogConsolidation;
        /// <summary>
        /// The copy is built through the copy constructor, so the four counters and the time are
        /// copied by value.
        /// </summary>
        public override ResultModel CreateCopy()
        {
            return new SyslogConsolidationResultModel(this);
        }


        /**************************************************************/
        #region Constructors
        public SyslogConsolidationResultModel() : base(Resources.SYSLOG) { }
        public SyslogConsolidationResultModel(DateTime startTime) : base(Resources.SYSLOG, startTime) { }
        public SyslogConsolidationResultModel(BinaryReader br) : base(br) { }
        #endregion

        /**************************************************************/
        #region Copy Constructors
        public SyslogConsolidationResultModel(SyslogConsolidationResultModel model) : base(model) { }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is SyslogConsolidationResultModel model)
            {
                Received = model.Received;
                Filtered = model.Filtered;
                Saved = model.Saved;
                LastMessageDT = model.LastMessageDT;
            }
        }
        #endregion

        /**************************************************************/
        #region ISerialization interface
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            // Only an upper bound is checked; any version up to VERSION_0 is read with the same
            // four fields.
            if (version > VERSION_0)
                throw new VersionException(this, version);

            Received = br.ReadUInt32();
            Filtered = br.ReadUInt32();
            Saved = br.ReadUInt32();
            // The time is stored as ticks, so the DateTime Kind is not kept and comes back as
            // Unspecified.
            LastMessageDT = new DateTime(br.ReadInt64());
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            SerializeOutCommon(bw);
        }

        /// <summary>
        /// History output uses the base history writer but the same trailing fields, so the data
        /// after the base part is identical in both streams.
        /// </summary>
        public override void SerializeOutToHistory(BinaryWriter bw)
        {
            base.SerializeOutToHistory(bw);

            SerializeOutCommon(bw);
        }

        /// <summary>
        /// The field order here must match SerializeIn: version, Received, Filtered, Saved, then
        /// the ticks of LastMessageDT.
        /// </summary>
        private void SerializeOutCommon(BinaryWriter bw)
        {
            bw.Write(VERSION_0);

            bw.Write(Received);
            bw.Write(Filtered);
            bw.Write(Saved);
            bw.Write(LastMessageDT.Ticks);
        }
        #endregion
    }
}
