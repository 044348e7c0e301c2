using System;
using System.IO;

namespace ServerManager.Lib.Cfgs
{
    /// <summary>
    /// Whether an object (host, template, report, auto-config) is enabled, and whether it is for the
    /// moment disabled: since when, and whether it is enabled again by itself. Written as a version
    /// byte, Enabled, Disabled, the disabled time ticks, AutoReEnable and (from version 2) after
    /// how long, in ticks.
    /// </summary>
    [Serializable]
    public class EnableDisableCfg : BaseCfg
    {
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        private bool enabled = true;
        private bool disabled;
        private DateTime disabledTime = DateTime.MinValue;
        private bool autoReEnable = true;
        private long autoReEnableInterval = TimeSpan.TicksPerDay;
        private string ownerName;

        public EnableDisableCfg()
        {
        }

        public EnableDisableCfg(EnableDisableCfg cfg) : base(cfg)
        {
            enabled = cfg.enabled;
            disabled = cfg.disabled;
            disabledTime = cfg.disabledTime;
            autoReEnable = cfg.autoReEnable;
            autoReEnableInterval = cfg.autoReEnableInterval;
            ownerName = cfg.ownerName;
        }

        public EnableDisableCfg(BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_2 || version == 0)
            {
                throw new Exception("EnableDisableCfg: Invalid version");
            }

            enabled = br.ReadBoolean();
            disabled = br.ReadBoolean();
            disabledTime = new DateTime(br.ReadInt64());
            autoReEnable = br.ReadBoolean();
            if (version >= VERSION_2)
            {
                autoReEnableInterval = br.ReadInt64();
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { if (enabled != value) { enabled = value; isDirty = true; } }
        }

        /// <summary>
        /// Disabling records the time; enabling again clears it.
        /// </summary>
        public bool Disabled
        {
            get { return disabled; }
            set
            {
                if (disabled != value)
                {
                    disabled = value;
                    disabledTime = value ? DateTime.Now : DateTime.MinValue;
                    isDirty = true;
                }
            }
        }

        public DateTime DisabledTime
        {
            get { return disabledTime; }
        }

        public bool AutoReEnable
        {
            get { return autoReEnable; }
            set { if (autoReEnable != value) { autoReEnable = value; isDirty = true; } }
        }

        /// <summary>
        /// How long after DisabledTime the item enables itself again, in ticks (a day unless set).
        /// </summary>
        public long AutoReEnableInterval
        {
            get { return autoReEnableInterval; }
            set { if (autoReEnableInterval != value) { autoReEnableInterval = value; isDirty = true; } }
        }

        /// <summary>
        /// Name of the object this belongs to, for messages. Not stored.
        /// </summary>
        public string OwnerName
        {
            get { return ownerName; }
            set { ownerName = value; }
        }

        public string EnabledStateString
        {
            get
            {
                if (!enabled)
                {
                    return "Not enabled";
                }
                if (disabled)
                {
                    return String.Format("Disabled since {0}", disabledTime);
                }
                return "Enabled";
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_2);
            bw.Write(enabled);
            bw.Write(disabled);
            bw.Write(disabledTime.Ticks);
            bw.Write(autoReEnable);
            bw.Write(autoReEnableInterval);
            isDirty = false;
            isNew = false;
        }

        public override bool Equals(object obj)
        {
            EnableDisableCfg cfg = obj as EnableDisableCfg;
            return cfg != null && cfg.enabled == enabled && cfg.disabled == disabled &&
                cfg.disabledTime == disabledTime && cfg.autoReEnable == autoReEnable &&
                cfg.autoReEnableInterval == autoReEnableInterval;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
