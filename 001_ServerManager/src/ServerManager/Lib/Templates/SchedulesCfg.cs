using System;
using System.IO;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// The schedules of a scanning template: the schedule it runs on, and the schedule it runs on
    /// while its state is Warning or worse when FailureFrequencyEnabled is set.
    /// </summary>
    [Serializable]
    public class SchedulesCfg : BaseCfg
    {
        const byte VERSION_1 = 1;

        [NonSerialized]
        private Dats dats;
        private uint scheduleId;
        private bool failureFrequencyEnabled;
        private uint failureScheduleId;

        public SchedulesCfg(Dats dats)
        {
            this.dats = dats;
        }

        public SchedulesCfg(Dats dats, SchedulesCfg cfg) : base(cfg)
        {
            this.dats = dats;
            scheduleId = cfg.scheduleId;
            failureFrequencyEnabled = cfg.failureFrequencyEnabled;
            failureScheduleId = cfg.failureScheduleId;
        }

        public SchedulesCfg(Dats dats, BinaryReader br)
        {
            this.dats = dats;
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
                throw new Exception("SchedulesCfg: Invalid version");
            scheduleId = br.ReadUInt32();
            failureFrequencyEnabled = br.ReadBoolean();
            failureScheduleId = br.ReadUInt32();
        }

        public uint ScheduleId
        {
            get { return scheduleId; }
            set { if (scheduleId != value) { scheduleId = value; isDirty = true; } }
        }

        public bool FailureFrequencyEnabled
        {
            get { return failureFrequencyEnabled; }
            set { if (failureFrequencyEnabled != value) { failureFrequencyEnabled = value; isDirty = true; } }
        }

        public uint FailureScheduleId
        {
            get { return failureScheduleId; }
            set { if (failureScheduleId != value) { failureScheduleId = value; isDirty = true; } }
        }

        /// <summary>
        /// The failure schedule while the state is Warning or worse and it is enabled and found,
        /// else the schedule.
        /// </summary>
        public ScheduleCfg GetCurrentScheduleCfg(MonitorStates monitorState)
        {
            if (failureFrequencyEnabled && monitorState >= MonitorStates.Warning)
            {
                ScheduleCfg failureCfg = dats.SchedulesDat.GetItem(failureScheduleId);
                if (failureCfg != null)
                    return failureCfg;
            }
            return dats.SchedulesDat.GetItem(scheduleId);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(scheduleId);
            bw.Write(failureFrequencyEnabled);
            bw.Write(failureScheduleId);
            isDirty = false;
            isNew = false;
        }

        public override bool Equals(object obj)
        {
            SchedulesCfg cfg = obj as SchedulesCfg;
            return cfg != null && cfg.scheduleId == scheduleId && cfg.failureFrequencyEnabled == failureFrequencyEnabled
                && cfg.failureScheduleId == failureScheduleId;
        }

        public override int GetHashCode()
        {
            return scheduleId.GetHashCode() ^ failureScheduleId.GetHashCode();
        }
    }
}
