using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// The type-specific body of a TemplateCfg. This base holds what every type shares: scan or
    /// real-time, the schedules (when scanning) or the day/time exclusions (when not), the error
    /// actions, the recovery and completion action ids, history and sibling options. Each type
    /// writes its own versioned block after this one and builds its editor, monitor, state,
    /// results and views.
    /// </summary>
    [Serializable]
    public abstract class BaseTemplateTypeCfg : BaseCfg
    {
        const byte VERSION_1 = 1;
        const ushort DEFAULT_RETAIN_HISTORY_DAYS = 30;

        protected TemplateCfg templateCfg;
        protected bool scan;
        protected SchedulesCfg schedulesCfg;
        protected DayTimeXCfg dayTimeXCfg;
        protected ActionsCfg errorActionsCfg;
        protected FkIdsCfg recoveryActionIdsCfg;
        protected FkIdsCfg completeActionIdsCfg;
        protected bool retainHistory;
        protected ushort retainHistoryDays = DEFAULT_RETAIN_HISTORY_DAYS;
        protected bool onlyFireWhenSiblingsAreOK;

        protected BaseTemplateTypeCfg(TemplateCfg templateCfg)
        {
            this.templateCfg = templateCfg;
            schedulesCfg = new SchedulesCfg(Dats);
            dayTimeXCfg = new DayTimeXCfg();
            errorActionsCfg = new ActionsCfg();
            recoveryActionIdsCfg = new FkIdsCfg();
            completeActionIdsCfg = new FkIdsCfg();
            scan = SupportsScan;
        }

        protected BaseTemplateTypeCfg(TemplateCfg templateCfg, BaseTemplateTypeCfg cfg) : base(cfg)
        {
            this.templateCfg = templateCfg;
            scan = cfg.scan;
            schedulesCfg = new SchedulesCfg(Dats, cfg.schedulesCfg);
            dayTimeXCfg = new DayTimeXCfg(cfg.dayTimeXCfg);
            errorActionsCfg = new ActionsCfg(cfg.errorActionsCfg);
            recoveryActionIdsCfg = new FkIdsCfg(cfg.recoveryActionIdsCfg);
            completeActionIdsCfg = new FkIdsCfg(cfg.completeActionIdsCfg);
            retainHistory = cfg.retainHistory;
            retainHistoryDays = cfg.retainHistoryDays;
            onlyFireWhenSiblingsAreOK = cfg.onlyFireWhenSiblingsAreOK;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        protected BaseTemplateTypeCfg(TemplateCfg templateCfg, BinaryReader br)
        {
            this.templateCfg = templateCfg;
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
                throw new Exception("BaseTemplateTypeCfg: Invalid version");
            scan = br.ReadBoolean();
            schedulesCfg = new SchedulesCfg(Dats, br);
            dayTimeXCfg = new DayTimeXCfg(br);
            errorActionsCfg = new ActionsCfg(br);
            recoveryActionIdsCfg = new FkIdsCfg(br);
            completeActionIdsCfg = new FkIdsCfg(br);
            retainHistory = br.ReadBoolean();
            retainHistoryDays = br.ReadUInt16();
            onlyFireWhenSiblingsAreOK = br.ReadBoolean();
        }

        #region Legacy import

        /// <summary>
        /// An older product's scanning setting: its schedule becomes a schedule of this template
        /// (an equivalent one that exists is reused) and its error actions the error actions.
        /// </summary>
        protected BaseTemplateTypeCfg(TemplateCfg templateCfg, SM.Schedule.ScheduleCfg legacyScheduleCfg, SchedulesDat schedulesDat,
            ScheduleGroupCfg scheduleGroupCfg, SM.Cfg.ErrorCfg legacyErrorCfg, Dictionary<uint, ActionCfg> actionMappings)
            : this(templateCfg)
        {
            retainHistory = true;
            scan = true;
            schedulesCfg.ScheduleId = ImportSchedule(legacyScheduleCfg, schedulesDat, scheduleGroupCfg).Id;
            errorActionsCfg = ImportErrorActions(legacyErrorCfg, actionMappings);
        }

        protected BaseTemplateTypeCfg(TemplateCfg templateCfg, ushort maxHistoryDays, SM.Schedule.ScheduleCfg legacyScheduleCfg,
            SM.Cfg.ErrorCfg legacyErrorCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
            : this(templateCfg, legacyScheduleCfg, schedulesDat, scheduleGroupCfg, legacyErrorCfg, actionMappings)
        {
            retainHistoryDays = maxHistoryDays;
        }

        /// <summary>
        /// As above; the actions the older setting ran when its work was done become the
        /// completion actions.
        /// </summary>
        protected BaseTemplateTypeCfg(TemplateCfg templateCfg, ushort maxHistoryDays, SM.Schedule.ScheduleCfg legacyScheduleCfg,
            SM.DiskMonitor.Lib.ActionsCfg legacyActionsCfg, SM.Cfg.ErrorCfg legacyErrorCfg, SchedulesDat schedulesDat,
            ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
            : this(templateCfg, maxHistoryDays, legacyScheduleCfg, legacyErrorCfg, schedulesDat, scheduleGroupCfg, actionMappings)
        {
            AddMappedIds(completeActionIdsCfg, legacyActionsCfg.ActionIds, actionMappings);
        }

        /// <summary>
        /// An older real-time setting: no schedule, only the error actions.
        /// </summary>
        protected BaseTemplateTypeCfg(TemplateCfg templateCfg, ushort maxHistoryDays, SM.Cfg.ErrorCfg legacyErrorCfg, Dictionary<uint, ActionCfg> actionMappings)
            : this(templateCfg)
        {
            retainHistory = true;
            retainHistoryDays = maxHistoryDays;
            errorActionsCfg = ImportErrorActions(legacyErrorCfg, actionMappings);
        }

        protected BaseTemplateTypeCfg(TemplateCfg templateCfg, SM.Schedule.DayTimeXCfg legacyDayTimeXCfg, SM.Cfg.ErrorCfg legacyErrorCfg, Dictionary<uint, ActionCfg> actionMappings)
            : this(templateCfg)
        {
            retainHistory = true;
            this.dayTimeXCfg = new DayTimeXCfg(legacyDayTimeXCfg);
            errorActionsCfg = ImportErrorActions(legacyErrorCfg, actionMappings);
        }

        /// <summary>
        /// An older log setting that either polled the file on a schedule or read it in real time
        /// outside the excluded days and times.
        /// </summary>
        protected BaseTemplateTypeCfg(TemplateCfg templateCfg, bool pollFile, SM.Schedule.ScheduleCfg legacyPollScheduleCfg,
            SM.Schedule.DayTimeXCfg legacyDayTimeXCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg,
            SM.Cfg.ErrorCfg legacyErrorCfg, Dictionary<uint, ActionCfg> actionMappings)
            : this(templateCfg)
        {
            retainHistory = true;
            scan = pollFile;
            if (pollFile)
                schedulesCfg.ScheduleId = ImportSchedule(legacyPollScheduleCfg, schedulesDat, scheduleGroupCfg).Id;
            else if (legacyDayTimeXCfg != null)
                dayTimeXCfg = new DayTimeXCfg(legacyDayTimeXCfg);
            errorActionsCfg = ImportErrorActions(legacyErrorCfg, actionMappings);
        }

        /// <summary>
        /// An older server monitor: its actions become the error actions, and the recovery
        /// actions made from them the recovery actions.
        /// </summary>
        protected BaseTemplateTypeCfg(TemplateCfg templateCfg, SM.ISM.Lib.Monitors9.BaseMonitorCfg9 legacyCfg, SchedulesDat schedulesDat,
            ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
            : this(templateCfg)
        {
            retainHistory = true;
            scan = true;
            schedulesCfg.ScheduleId = ImportSchedule(legacyCfg.GetScheduleToConvert(), schedulesDat, scheduleGroupCfg).Id;
            errorActionsCfg = new ActionsCfg(legacyCfg, triggerActionMappings);
            AddMappedIds(recoveryActionIdsCfg, legacyCfg.ActionIds, recoveryActionMappings);
        }

        /// <summary>
        /// The schedule made from an older one, or an equivalent one that exists already.
        /// </summary>
        protected ScheduleCfg ImportSchedule(SM.Schedule.ScheduleCfg legacyScheduleCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg)
        {
            ScheduleCfg scheduleCfg = new ScheduleCfg(Dats, scheduleGroupCfg, legacyScheduleCfg);
            scheduleCfg.Name = schedulesDat.GetNextAvailableName(scheduleCfg.ConfigurationString());
            ScheduleCfg equiv = schedulesDat.GetEquivelent(scheduleCfg);
            if (equiv != null)
                return equiv;
            schedulesDat.SetItem(scheduleCfg, false);
            return scheduleCfg;
        }

        /// <summary>
        /// The error actions of an older setting; none where its error actions were off.
        /// </summary>
        protected static ActionsCfg ImportErrorActions(SM.Cfg.ErrorCfg legacyErrorCfg, Dictionary<uint, ActionCfg> actionMappings)
        {
            if (legacyErrorCfg == null || !legacyErrorCfg.Enabled)
                return new ActionsCfg();
            return new ActionsCfg(legacyErrorCfg.ActionsCfg, legacyErrorCfg.ActionRulesCfg, actionMappings);
        }

        /// <summary>
        /// Adds the new ids of the older action ids that were imported; the others are dropped.
        /// </summary>
        protected static void AddMappedIds(FkIdsCfg idsCfg, IEnumerable<uint> legacyIds, Dictionary<uint, ActionCfg> actionMappings)
        {
            foreach (uint legacyId in legacyIds)
            {
                if (actionMappings.ContainsKey(legacyId))
                    idsCfg.AddId(actionMappings[legacyId].Id);
            }
        }

        #endregion

        public abstract TemplateTypes Type { get; }

        public abstract ITemplateDefinition Definition { get; }

        public Dats Dats
        {
            get { return templateCfg == null ? null : templateCfg.Dats; }
        }

        public TemplateCfg TemplateCfg
        {
            get { return templateCfg; }
        }

        public virtual string DefaultName
        {
            get { return Definition.Name; }
        }

        public virtual int HelpTopic
        {
            get { return 139; }
        }

        /// <summary>
        /// False for types that only run on their own thread (real-time).
        /// </summary>
        public virtual bool SupportsScan
        {
            get { return true; }
        }

        public virtual bool SupportsReportExecution
        {
            get { return true; }
        }

        public override bool IsDirty
        {
            get
            {
                return isDirty || schedulesCfg.IsDirty || dayTimeXCfg.IsDirty || errorActionsCfg.IsDirty
                    || recoveryActionIdsCfg.IsDirty || completeActionIdsCfg.IsDirty;
            }
        }

        /// <summary>
        /// True: the monitor runs on the schedules; false: it runs on its own thread.
        /// </summary>
        public bool Scan
        {
            get { return scan; }
            set { if (scan != value) { scan = value; isDirty = true; } }
        }

        public SchedulesCfg SchedulesCfg
        {
            get { return schedulesCfg; }
        }

        public DayTimeXCfg DayTimeXCfg
        {
            get { return dayTimeXCfg; }
            set { dayTimeXCfg = value; isDirty = true; }
        }

        public ActionsCfg ErrorActionsCfg
        {
            get { return errorActionsCfg; }
            set { errorActionsCfg = value; isDirty = true; }
        }

        public FkIdsCfg RecoveryActionIdsCfg
        {
            get { return recoveryActionIdsCfg; }
        }

        public FkIdsCfg CompleteActionIdsCfg
        {
            get { return completeActionIdsCfg; }
        }

        public bool RetainHistory
        {
            get { return retainHistory; }
            set { if (retainHistory != value) { retainHistory = value; isDirty = true; } }
        }

        /// <summary>
        /// How many days of history the daily truncation keeps.
        /// </summary>
        public ushort RetainHistoryDays
        {
            get { return retainHistoryDays; }
            set { if (retainHistoryDays != value) { retainHistoryDays = value; isDirty = true; } }
        }

        /// <summary>
        /// History recorded before this time is deleted by the daily truncation.
        /// </summary>
        public DateTime OldestHistoryTime
        {
            get { return DateTime.Now.AddDays(-retainHistoryDays); }
        }

        public bool OnlyFireWhenSiblingsAreOK
        {
            get { return onlyFireWhenSiblingsAreOK; }
            set { if (onlyFireWhenSiblingsAreOK != value) { onlyFireWhenSiblingsAreOK = value; isDirty = true; } }
        }

        /// <summary>
        /// A template that does not scan keeps its monitor on a thread of its own, as does one
        /// whose current schedule runs every few seconds (the service's tick comes once a minute).
        /// </summary>
        public virtual bool RequiresDedicatedThread(MonitorStates monitorState)
        {
            return !scan || PendingDedicatedThreadExecution(monitorState, DateTime.Now) == MonitorThreadStates.Clear;
        }

        public virtual void SetDefaultValues()
        {
            scan = SupportsScan;
            schedulesCfg = new SchedulesCfg(Dats);
            dayTimeXCfg = new DayTimeXCfg();
            errorActionsCfg = new ActionsCfg();
            recoveryActionIdsCfg = new FkIdsCfg();
            completeActionIdsCfg = new FkIdsCfg();
            retainHistory = true;
            retainHistoryDays = DEFAULT_RETAIN_HISTORY_DAYS;
            onlyFireWhenSiblingsAreOK = false;
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(scan);
            schedulesCfg.SerializeOut(bw);
            dayTimeXCfg.SerializeOut(bw);
            errorActionsCfg.SerializeOut(bw);
            recoveryActionIdsCfg.SerializeOut(bw);
            completeActionIdsCfg.SerializeOut(bw);
            bw.Write(retainHistory);
            bw.Write(retainHistoryDays);
            bw.Write(onlyFireWhenSiblingsAreOK);
            isDirty = false;
            isNew = false;
        }

        /// <summary>
        /// The schedule checks, then the type's own checks.
        /// </summary>
        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();
            errorActionsCfg.ValidateConfiguration();
            ValidateSchedule();
            ValidateMonitor();
        }

        /// <summary>
        /// A scanning template needs a schedule that exists.
        /// </summary>
        public virtual void ValidateSchedule()
        {
            if (scan && Dats != null && Dats.SchedulesDat.GetItem(schedulesCfg.ScheduleId) == null)
                throw new TemplateValidationException(templateCfg, string.Format(Properties.Resources.STR_NO_SCHEDULE_ASSIGNED_TO_TEMPLATE, templateCfg));
        }

        public virtual void ValidateMonitor()
        {
        }

        public virtual bool References(ActionCfg actionCfg)
        {
            return errorActionsCfg.References(actionCfg) || recoveryActionIdsCfg.ContainsId(actionCfg.Id)
                || completeActionIdsCfg.ContainsId(actionCfg.Id);
        }

        public virtual void RemoveReferences(ActionCfg actionCfg)
        {
            errorActionsCfg.RemoveReference(actionCfg);
            recoveryActionIdsCfg.RemoveId(actionCfg.Id);
            completeActionIdsCfg.RemoveId(actionCfg.Id);
        }

        public virtual bool References(FilterCfg filterCfg)
        {
            return false;
        }

        public virtual void RemoveReferences(FilterCfg filterCfg)
        {
        }

        public virtual bool References(DirectoryServiceCfg dsCfg)
        {
            return false;
        }

        public virtual void RemoveReferences(DirectoryServiceCfg dsCfg)
        {
        }

        public abstract BaseTemplateCfgCtrl CreateCfgCtrl();

        public abstract BaseMonitorStateDat GetState(HostCfg hostCfg);

        public abstract BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br);

        public abstract BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer);

        /// <summary>
        /// The plain result; types with results of their own override these.
        /// </summary>
        public virtual MonitorResult CreateResult()
        {
            return new MonitorResult();
        }

        public virtual MonitorResult ReadResult(BinaryReader br)
        {
            return new MonitorResult(br);
        }

        public virtual MonitorResult ReadResultFromPacket(BinaryReader br)
        {
            return ReadResult(br);
        }

        public virtual MonitorResult ReadDetailResult(BinaryReader br)
        {
            return ReadResult(br);
        }

        /// <summary>
        /// Whether a monitor's dedicated thread should stop now: a scanning template keeps one only
        /// while its current schedule runs every few seconds; a real-time one stops inside its
        /// day/time exclusions.
        /// </summary>
        public virtual MonitorThreadStates PendingDedicatedThreadExecution(MonitorStates monitorState, DateTime now)
        {
            if (scan)
            {
                ScheduleCfg scheduleCfg = schedulesCfg.GetCurrentScheduleCfg(monitorState);
                if (scheduleCfg == null || scheduleCfg.Type != ScheduleTypes.Fixed || scheduleCfg.FixedCfg.FrequencyType != FrequencyTypes.Seconds)
                    return MonitorThreadStates.SHUTDOWN_PER_SCHEDULE;
                return MonitorThreadStates.Clear;
            }
            return dayTimeXCfg.Contains(now) ? MonitorThreadStates.SHUTDOWN_PER_EXCLUSION : MonitorThreadStates.Clear;
        }

        /// <summary>
        /// The next run after one that started at startTime, by the schedule for the state (the
        /// failure schedule while failing, where set). An every-X-seconds schedule also sets the
        /// dedicated thread's interval. Without a schedule the monitor does not run again.
        /// </summary>
        public virtual DateTime CalculateNextTime(MonitorStates monitorState, DateTime startTime, ref long intervalTicks)
        {
            ScheduleCfg scheduleCfg = schedulesCfg.GetCurrentScheduleCfg(monitorState);
            if (scheduleCfg == null)
                return DateTime.MaxValue;

            if (scheduleCfg.Type == ScheduleTypes.Range)
                return scheduleCfg.RangeCfg.SkipExclusions(startTime + scheduleCfg.RangeCfg.Interval);

            FixedScheduleCfg fixedCfg = scheduleCfg.FixedCfg;
            if (fixedCfg.FrequencyType == FrequencyTypes.Immediately)
                return startTime;
            if (fixedCfg.FrequencyType == FrequencyTypes.Seconds)
                intervalTicks = fixedCfg.EveryXSeconds * TimeSpan.TicksPerSecond;
            return fixedCfg.CalculateNextTime(startTime, startTime, false, false, false);
        }

        public virtual BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return null;
        }

        public virtual MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
        {
            return new MonitorTreeNode(mainForm, new HostTemplateContainer(cfg, templateCfg));
        }

        public virtual AsciiTable CreateSummaryHeader()
        {
            return null;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;
            BaseTemplateTypeCfg cfg = obj as BaseTemplateTypeCfg;
            if (cfg == null || cfg.Type != Type)
                return false;
            return scan == cfg.scan && retainHistory == cfg.retainHistory && retainHistoryDays == cfg.retainHistoryDays
                && onlyFireWhenSiblingsAreOK == cfg.onlyFireWhenSiblingsAreOK
                && schedulesCfg.Equals(cfg.schedulesCfg) && dayTimeXCfg.Equals(cfg.dayTimeXCfg)
                && errorActionsCfg.Equals(cfg.errorActionsCfg) && recoveryActionIdsCfg.Equals(cfg.recoveryActionIdsCfg)
                && completeActionIdsCfg.Equals(cfg.completeActionIdsCfg);
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        /// <summary>True when the schedule is this template's schedule or its failure schedule.</summary>
        public virtual bool References(ScheduleCfg scheduleCfg)
        {
            return schedulesCfg.ScheduleId == scheduleCfg.Id || schedulesCfg.FailureScheduleId == scheduleCfg.Id;
        }

        /// <summary>Clears the schedule where it is used (0: none), marking the settings dirty.</summary>
        public virtual void RemoveReferences(ScheduleCfg scheduleCfg)
        {
            if (schedulesCfg.ScheduleId == scheduleCfg.Id)
                schedulesCfg.ScheduleId = 0;
            if (schedulesCfg.FailureScheduleId == scheduleCfg.Id)
                schedulesCfg.FailureScheduleId = 0;
        }
    }
}
