using System;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Formatting;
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

        protected TemplateCfg templateCfg;
        protected bool scan;
        protected SchedulesCfg schedulesCfg;
        protected DayTimeXCfg dayTimeXCfg;
        protected ActionsCfg errorActionsCfg;
        protected FkIdsCfg recoveryActionIdsCfg;
        protected FkIdsCfg completeActionIdsCfg;
        protected bool retainHistory;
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
            onlyFireWhenSiblingsAreOK = br.ReadBoolean();
        }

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
            get { return false; }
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

        public bool OnlyFireWhenSiblingsAreOK
        {
            get { return onlyFireWhenSiblingsAreOK; }
            set { if (onlyFireWhenSiblingsAreOK != value) { onlyFireWhenSiblingsAreOK = value; isDirty = true; } }
        }

        /// <summary>
        /// A template that does not scan keeps its monitor on a thread of its own.
        /// </summary>
        public virtual bool RequiresDedicatedThread(MonitorStates monitorState)
        {
            return !scan;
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

        public virtual MonitorResult CreateResult()
        {
            return null;
        }

        public virtual MonitorResult ReadResult(BinaryReader br)
        {
            return null;
        }

        public virtual MonitorResult ReadResultFromPacket(BinaryReader br)
        {
            return ReadResult(br);
        }

        public virtual MonitorResult ReadDetailResult(BinaryReader br)
        {
            return ReadResult(br);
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
            return scan == cfg.scan && retainHistory == cfg.retainHistory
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
