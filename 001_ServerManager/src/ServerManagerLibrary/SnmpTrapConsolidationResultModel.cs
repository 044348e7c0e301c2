/*
 * Stores the counters from an SNMP trap consolidation run: how many traps were received, filtered
 * and saved, and when the last message came in. The same version byte and four fields follow the
 * base data on both the normal and the history write path, and SerializeIn reads them back in that
 * order.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.IO;

    public class SnmpTrapConsolidationResultModel : ResultModel
    {
        /// <summary>
        /// Any stored version byte from 0 through this value is accepted and read with the same
        /// layout; a higher byte throws VersionException.
        /// </summary>
        private const byte VERSION_0 = 16;

        public uint Received;
        public uint Filtered;
        public uint Saved;
        /// <summary>
        /// Stored only as ticks, so on reading the DateTime kind comes back Unspecified.
        /// </summary>
        public DateTime LastMessageDT;

        public override ResultTypes ResultType
        {
            get { return ResultTypes.SnmpTrapConsolidation; }
        }

        public SnmpTrapConsolidationResultModel()
            : base()
        {
        }

        public SnmpTrapConsolidationResultModel(DateTime startTime)
            : base(startTime)
        {
        }

        public SnmpTrapConsolidationResultModel(BinaryReader br)
            : base(br)
        {
        }

        public SnmpTrapConsolidationResultModel(SnmpTrapConsolidationResultModel model)
            : base(model)
        {
        }

        public override ResultModel CreateCopy()
        {
            return new SnmpTrapConsolidationResultModel(this);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // Another result type passed in gets only the base fields copied; the counters are
            // left unchanged.
            SnmpTrapConsolidationResultModel port = baseModel as SnmpTrapConsolidationResultModel;
            if (port != null)
            {
                Received = port.Received;
                Filtered = port.Filtered;
                Saved = port.Saved;
                LastMessageDT = port.LastMessageDT;
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            Received = br.ReadUInt32();
            Filtered = br.ReadUInt32();
            Saved = br.ReadUInt32();
            // Rebuilds the DateTime from the tick count that SerializeOutCommon wrote.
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

        private void SerializeOutCommon(BinaryWriter bw)
        {
            // Field order must match SerializeIn: version, the three counters and then the ticks.
            bw.Write(VERSION_0);
            bw.Write(Received);
            bw.Write(Filtered);
            bw.Write(Saved);
            bw.Write(LastMessageDT.Ticks);
        }
    }
}
