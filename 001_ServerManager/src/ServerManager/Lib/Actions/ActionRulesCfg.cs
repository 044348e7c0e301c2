using System;
using System.IO;
using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.Actions
{
    /// <summary>
    /// When the actions of a state fire: once until the state clears (SuppressActions), and whether
    /// the state clears by itself after Frequency Units (AutoClear). Written as a version byte,
    /// SuppressActions, AutoClear, Frequency and Units, the layout the older products used.
    /// </summary>
    [Serializable]
    public partial class ActionRulesCfg : BaseCfg
    {
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        private bool suppressActions;
        private bool autoClear;
        private ushort frequency;
        private ClearFrequencyUnits units;

        /// <summary>
        /// A new rule suppresses repeated actions and clears itself after one day.
        /// </summary>
        public ActionRulesCfg()
        {
            suppressActions = true;
            autoClear = true;
            frequency = 1;
            units = ClearFrequencyUnits.Days;
            isNew = true;
            isDirty = true;
        }

        public ActionRulesCfg(ActionRulesCfg cfg) : base(cfg)
        {
            suppressActions = cfg.suppressActions;
            autoClear = cfg.autoClear;
            frequency = cfg.frequency;
            units = cfg.units;
        }

        /// <summary>
        /// Version 1 had no SuppressActions field; such rules suppress.
        /// </summary>
        public ActionRulesCfg(BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_2 || version == 0)
            {
                throw new Exception("ActionRulesCfg: Invalid version");
            }
            suppressActions = version >= VERSION_2 ? br.ReadBoolean() : true;
            autoClear = br.ReadBoolean();
            frequency = br.ReadUInt16();
            units = (ClearFrequencyUnits)br.ReadByte();
        }

        public ActionRulesCfg(SM.Cfg.ActionRulesCfg legacyCfg) : this()
        {
            suppressActions = legacyCfg.SuppressActions;
            autoClear = legacyCfg.AutoClear;
            frequency = legacyCfg.Frequency;
            units = legacyCfg.Units;
        }

        public bool SuppressActions
        {
            get { return suppressActions; }
            set { if (suppressActions != value) { suppressActions = value; isDirty = true; } }
        }

        public bool AutoClear
        {
            get { return autoClear; }
            set { if (autoClear != value) { autoClear = value; isDirty = true; } }
        }

        public ushort Frequency
        {
            get { return frequency; }
            set { if (frequency != value) { frequency = value; isDirty = true; } }
        }

        public ClearFrequencyUnits Units
        {
            get { return units; }
            set { if (units != value) { units = value; isDirty = true; } }
        }

        /// <summary>
        /// The time after which the state clears, in ticks.
        /// </summary>
        public long Interval
        {
            get
            {
                switch (units)
                {
                    case ClearFrequencyUnits.Minutes:
                        return frequency * TimeSpan.TicksPerMinute;
                    case ClearFrequencyUnits.Hours:
                        return frequency * TimeSpan.TicksPerHour;
                    case ClearFrequencyUnits.Weeks:
                        return frequency * 7 * TimeSpan.TicksPerDay;
                    default:
                        return frequency * TimeSpan.TicksPerDay;
                }
            }
        }

        public override void ValidateConfiguration()
        {
            if (autoClear && frequency == 0)
            {
                throw new Exception("Please specify after how long the state clears.");
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_2);
            bw.Write(suppressActions);
            bw.Write(autoClear);
            bw.Write(frequency);
            bw.Write((byte)units);
            isNew = false;
            isDirty = false;
        }

        public override bool Equals(object obj)
        {
            ActionRulesCfg cfg = obj as ActionRulesCfg;
            return cfg != null && cfg.suppressActions == suppressActions && cfg.autoClear == autoClear &&
                cfg.frequency == frequency && cfg.units == units;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
