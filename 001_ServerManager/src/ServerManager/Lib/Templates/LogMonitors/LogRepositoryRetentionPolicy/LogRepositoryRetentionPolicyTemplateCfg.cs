using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.LogRepositoryRetentionPolicy;

namespace ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy
{
    /// <summary>
    /// Template that, on its schedule, removes or archives the consolidated log data that its
    /// filter selects once it is older than MaxDays, and (when TruncateArchiveEnabled) removes
    /// archived data older than MaxArchiveDays. Consolidation templates name it by id.
    /// </summary>
    [Serializable]
    public class LogRepositoryRetentionPolicyTemplateCfg : BaseTemplateTypeCfg
    {
        const byte VERSION_1 = 1;
        const ushort DEFAULT_MAX_DAYS = 30;
        const ushort DEFAULT_MAX_ARCHIVE_DAYS = 120;

        uint filterId;
        TruncateOptions truncateOption;
        ushort maxDays;
        bool truncateArchiveEnabled;
        ushort maxArchiveDays;

        public LogRepositoryRetentionPolicyTemplateCfg(TemplateCfg templateCfg) : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public LogRepositoryRetentionPolicyTemplateCfg(TemplateCfg templateCfg, LogRepositoryRetentionPolicyTemplateCfg cfg) : base(templateCfg, cfg)
        {
            filterId = cfg.filterId;
            truncateOption = cfg.truncateOption;
            maxDays = cfg.maxDays;
            truncateArchiveEnabled = cfg.truncateArchiveEnabled;
            maxArchiveDays = cfg.maxArchiveDays;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        public LogRepositoryRetentionPolicyTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
                throw new Exception("LogRepositoryRetentionPolicyTemplateCfg: Invalid version");

            filterId = br.ReadUInt32();
            truncateOption = (TruncateOptions)br.ReadByte();
            maxDays = br.ReadUInt16();
            truncateArchiveEnabled = br.ReadBoolean();
            maxArchiveDays = br.ReadUInt16();
        }

        /// <summary>
        /// The data management settings of an older log setting: its schedule, limits and error
        /// actions. It has no filter, so the policy covers all data.
        /// </summary>
        public LogRepositoryRetentionPolicyTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Consolidation.DataManagementCfg legacyCfg,
            SM.Cfg.ErrorCfg legacyErrorCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyCfg.ScheduleCfg, schedulesDat, scheduleGroupCfg, legacyErrorCfg, actionMappings)
        {
            filterId = 0;
            truncateOption = legacyCfg.TruncateOption;
            maxDays = legacyCfg.MaxDays;
            truncateArchiveEnabled = legacyCfg.TruncateArchiveEnabled;
            maxArchiveDays = legacyCfg.MaxArchiveDays;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.LogRepositoryRetentionPolicy; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new LogRepositoryRetentionPolicyMonitorDefinition(); }
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            filterId = 0;
            truncateOption = TruncateOptions.Remove;
            maxDays = DEFAULT_MAX_DAYS;
            truncateArchiveEnabled = false;
            maxArchiveDays = DEFAULT_MAX_ARCHIVE_DAYS;

            Schedules.ScheduleCfg schedule = templateCfg.Dats.SchedulesDat.GetItem(Schedules.ScheduleCfg.DEFAULT_EVERY_DAY_AT_2_NAME);
            if (schedule != null) SchedulesCfg.ScheduleId = schedule.Id;
        }

        /// <summary>
        /// The filter that selects the data the policy applies to; 0 for all data.
        /// </summary>
        public uint FilterId
        {
            get { return filterId; }
            set { if (filterId != value) { filterId = value; isDirty = true; } }
        }

        public TruncateOptions TruncateOption
        {
            get { return truncateOption; }
            set { if (truncateOption != value) { truncateOption = value; isDirty = true; } }
        }

        /// <summary>
        /// Days the data is kept in the repository.
        /// </summary>
        public ushort MaxDays
        {
            get { return maxDays; }
            set { if (maxDays != value) { maxDays = value; isDirty = true; } }
        }

        public bool TruncateArchiveEnabled
        {
            get { return truncateArchiveEnabled; }
            set { if (truncateArchiveEnabled != value) { truncateArchiveEnabled = value; isDirty = true; } }
        }

        /// <summary>
        /// Days, counted like MaxDays, the archived data is kept.
        /// </summary>
        public ushort MaxArchiveDays
        {
            get { return maxArchiveDays; }
            set { if (maxArchiveDays != value) { maxArchiveDays = value; isDirty = true; } }
        }

        public override bool References(FilterCfg filterCfg)
        {
            return filterId != 0 && filterId == filterCfg.Id;
        }

        public override void RemoveReferences(FilterCfg filterCfg)
        {
            if (References(filterCfg))
                FilterId = 0;
        }

        public override BaseTemplateCfgCtrl CreateCfgCtrl()
        {
            return new TemplateCfgCtrl();
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg)
        {
            return new ServerMonitorStateDat(hostCfg, templateCfg);
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
        {
            return new ServerMonitorStateDat(hostCfg, templateCfg, version, br);
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new LogRepositoryRetentionPolicyMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            bw.Write(filterId);
            bw.Write((byte)truncateOption);
            bw.Write(maxDays);
            bw.Write(truncateArchiveEnabled);
            bw.Write(maxArchiveDays);
            isNew = false;
            isDirty = false;
        }

        /// <summary>
        /// Data is kept at least one day, and archived data longer than live data.
        /// </summary>
        public override void ValidateMonitor()
        {
            if (truncateOption == TruncateOptions.None)
                throw new Exception("Please select what to do with data older than the retention period.");
            if (maxDays < 1)
                throw new Exception("The retention period must be at least one day.");
            if (truncateArchiveEnabled && maxArchiveDays <= maxDays)
                throw new Exception("The archive retention period must be longer than the retention period.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            LogRepositoryRetentionPolicyTemplateCfg cfg = obj as LogRepositoryRetentionPolicyTemplateCfg;
            return cfg != null && filterId == cfg.filterId && truncateOption == cfg.truncateOption && maxDays == cfg.maxDays
                && truncateArchiveEnabled == cfg.truncateArchiveEnabled && maxArchiveDays == cfg.maxArchiveDays;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
