using System;
using System.IO;
using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// A frequency rule: when enabled, a filter item reports an entry only once more than Value
    /// matching entries fall within Period PeriodUnits. Written as a version byte, Enabled, Value,
    /// Period and PeriodUnits.
    /// </summary>
    [Serializable]
    public class FrequencyRuleCfg : BaseCfg
    {
        private const byte VERSION_1 = 1;

        private bool enabled;
        private uint value = 1;
        private uint period = 1;
        private PeriodUnits periodUnits = PeriodUnits.Minutes;

        public FrequencyRuleCfg()
        {
        }

        public FrequencyRuleCfg(FrequencyRuleCfg cfg) : base(cfg)
        {
            enabled = cfg.enabled;
            value = cfg.value;
            period = cfg.period;
            periodUnits = cfg.periodUnits;
        }

        public FrequencyRuleCfg(BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("FrequencyRuleCfg: Invalid version");
            }
            enabled = br.ReadBoolean();
            value = br.ReadUInt32();
            period = br.ReadUInt32();
            periodUnits = (PeriodUnits)br.ReadByte();
        }

        public bool Enabled
        {
            get { return enabled; }
            set { if (enabled != value) { enabled = value; isDirty = true; } }
        }

        public uint Value
        {
            get { return value; }
            set { if (this.value != value) { this.value = value; isDirty = true; } }
        }

        public uint Period
        {
            get { return period; }
            set { if (period != value) { period = value; isDirty = true; } }
        }

        public PeriodUnits PeriodUnits
        {
            get { return periodUnits; }
            set { if (periodUnits != value) { periodUnits = value; isDirty = true; } }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(enabled);
            bw.Write(value);
            bw.Write(period);
            bw.Write((byte)periodUnits);
            isDirty = false;
        }
    }
}
