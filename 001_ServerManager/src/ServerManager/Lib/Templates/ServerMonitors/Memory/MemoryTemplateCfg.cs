using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;

namespace ServerManager.Lib.Templates.ServerMonitors.Memory
{
    /// <summary>
    /// Template that alerts when the memory load of the host is above MaximumLoadPercentage.
    /// </summary>
    [Serializable]
    public class MemoryTemplateCfg : BaseServerMonitorTemplateCfg
    {
        private const byte VERSION_1 = 1;

        int maximumLoadPercentage;

        public MemoryTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public MemoryTemplateCfg(TemplateCfg templateCfg, MemoryTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            maximumLoadPercentage = cfg.maximumLoadPercentage;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        public MemoryTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("MemoryTemplateCfg: Invalid version");

            maximumLoadPercentage = br.ReadInt32();
        }

        /// <summary>
        /// The older memory monitor kept the same percentage.
        /// </summary>
        public MemoryTemplateCfg(TemplateCfg templateCfg, SM.ISM.Lib.Monitors9.Memory.MemoryCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
            : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
        {
            maximumLoadPercentage = legacyCfg.Percent;
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            maximumLoadPercentage = 90;

            Schedules.ScheduleCfg schedule = templateCfg.Dats.SchedulesDat.GetItem(Schedules.ScheduleCfg.DEFAULT_EVERY_15_SECONDS_NAME);
            if (schedule != null) SchedulesCfg.ScheduleId = schedule.Id;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Memory; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new MemoryDefinition(); }
        }

        /// <summary>
        /// The memory load, in percent, above which the host is reported.
        /// </summary>
        public int MaximumLoadPercentage
        {
            get { return maximumLoadPercentage; }
            set { if (maximumLoadPercentage != value) { maximumLoadPercentage = value; isDirty = true; } }
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new MemoryTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new MemoryMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg)
        {
            return new StateDat(hostCfg, templateCfg);
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
        {
            return new StateDat(hostCfg, templateCfg, version, br);
        }

        public override MonitorResult ReadResult(BinaryReader br)
        {
            return new MemoryResult(br);
        }

        public override MonitorResult CreateResult()
        {
            return new MemoryResult();
        }

        public override ServerManager.Lib.Forms.BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new MemoryDocumentViewCtrl();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(maximumLoadPercentage);

            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (maximumLoadPercentage < 1 || maximumLoadPercentage > 100)
                throw new Exception("The maximum load must be between 1 and 100 percent.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            MemoryTemplateCfg cfg = obj as MemoryTemplateCfg;
            return cfg != null
                && maximumLoadPercentage == cfg.maximumLoadPercentage;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Name and description for the Memory Monitor type; Type must match MemoryTemplateCfg.Type.
    /// </summary>
    public class MemoryDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "Memory Monitor"; }
        }

        public string Description
        {
            get { return "Verify the memory load of a server stays below a percentage."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Memory; }
        }
    }
}
