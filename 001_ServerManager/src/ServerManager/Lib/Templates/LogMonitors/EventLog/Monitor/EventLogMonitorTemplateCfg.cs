using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor
{
    /// <summary>
    /// Template that watches event logs, in real time or on a schedule, and fires the actions of
    /// each log's filter/action assignments for the entries their filters match.
    /// </summary>
    [Serializable]
    public class EventLogMonitorTemplateCfg : BaseTemplateTypeCfg, ILogsCfg
    {
        private const byte VERSION_1 = 1;

        private bool ignoreLogNotFoundErrors;
        private List<LogCfg> logCfgs = new List<LogCfg>();

        public EventLogMonitorTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }

        public EventLogMonitorTemplateCfg(TemplateCfg templateCfg, EventLogMonitorTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            foreach (LogCfg o in cfg.logCfgs)
                this.logCfgs.Add(new LogCfg(o));
            this.ignoreLogNotFoundErrors = cfg.ignoreLogNotFoundErrors;
        }

        /// <summary>
        /// Reads after the base fields: version, log count, each LogCfg, the ignore-not-found flag.
        /// </summary>
        public EventLogMonitorTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("EventLogMonitorTemplateCfg: Invalid version");

            ushort count = br.ReadUInt16();
            for (ushort i = 0; i < count; i++)
                this.logCfgs.Add(new LogCfg(templateCfg.Dats, br));
            this.ignoreLogNotFoundErrors = br.ReadBoolean();
        }

        /// <summary>
        /// An older event log setting that polled the log or read it in real time: its log, with
        /// the filter/action assignments whose filter and action were imported.
        /// </summary>
        public EventLogMonitorTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.EventLogs.LogCfg legacyCfg, SchedulesDat schedulesDat,
            ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyCfg.PollEnabled, legacyCfg.RealTimeScheduleCfg, legacyCfg.RealTimeScheduleCfg.DayTimeXCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings)
        {
            this.logCfgs.Add(new LogCfg(templateCfg.Dats, legacyCfg.Name, legacyCfg, filterMappings, actionMappings));
        }

        public EventLogMonitorTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.EventLogs.Templates.LogTemplateCfg legacyCfg, SchedulesDat schedulesDat,
            ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyCfg.PollEnabled, legacyCfg.RealTimeScheduleCfg, legacyCfg.RealTimeScheduleCfg.DayTimeXCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings)
        {
            this.logCfgs.Add(new LogCfg(templateCfg.Dats, legacyCfg.Log, legacyCfg, filterMappings, actionMappings));
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.EventLogMonitor; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new EventLogMonitorDefinition(); }
        }

        public override bool IsDirty
        {
            get { return base.IsDirty || this.logCfgs.Any(i => i.IsDirty); }
        }

        public List<ILogCfg> ILogCfgs
        {
            get { return this.logCfgs.Cast<ILogCfg>().ToList(); }
        }

        public bool IgnoreLogNotFoundErrors
        {
            get { return this.ignoreLogNotFoundErrors; }
            set { if (this.ignoreLogNotFoundErrors != value) { this.ignoreLogNotFoundErrors = value; this.isDirty = true; } }
        }

        public bool AddLog(string name)
        {
            return Add(name, false);
        }

        public bool AddMsAppLog(string name)
        {
            return Add(name, true);
        }

        private bool Add(string name, bool isMsAppLog)
        {
            if (ContainsLog(name))
                return false;
            this.logCfgs.Add(new LogCfg(this.templateCfg.Dats, name, isMsAppLog));
            this.isDirty = true;
            return true;
        }

        /// <summary>
        /// Log names match case-insensitively.
        /// </summary>
        public bool ContainsLog(string name)
        {
            return GetLog(name) != null;
        }

        public ILogCfg GetLog(string name)
        {
            return this.logCfgs.FirstOrDefault(i => String.Compare(i.Name, name, true) == 0);
        }

        public bool RemoveLog(string name)
        {
            int removed = this.logCfgs.RemoveAll(i => String.Compare(i.Name, name, true) == 0);
            if (removed > 0)
                this.isDirty = true;
            return removed > 0;
        }

        /// <summary>
        /// The logs in the order they were added; the list is the template's own.
        /// </summary>
        public List<LogCfg> LogCfgs
        {
            get { return this.logCfgs; }
        }

        public override bool References(FilterCfg cfg)
        {
            return this.logCfgs.Any(i => i.FilterActionAssignmentCfgCollection.References(cfg));
        }

        public override void RemoveReferences(FilterCfg cfg)
        {
            foreach (LogCfg logCfg in this.logCfgs)
                logCfg.FilterActionAssignmentCfgCollection.RemoveReferences(cfg);
        }

        public override bool References(ActionCfg cfg)
        {
            return base.References(cfg) || this.logCfgs.Any(i => i.FilterActionAssignmentCfgCollection.References(cfg));
        }

        public override void RemoveReferences(ActionCfg cfg)
        {
            base.RemoveReferences(cfg);
            foreach (LogCfg logCfg in this.logCfgs)
                logCfg.FilterActionAssignmentCfgCollection.RemoveReferences(cfg);
        }

        public override BaseTemplateCfgCtrl CreateCfgCtrl()
        {
            return new TemplateCfgCtrl();
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg)
        {
            return new StateDat(hostCfg, this.templateCfg);
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
        {
            return new StateDat(hostCfg, this.templateCfg, version, br);
        }

        public override MonitorResult ReadResult(BinaryReader br)
        {
            return new EventLogMonitorResult(br);
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new EventLogMonitor(hostCfg, this.templateCfg, startDateTime, observer);
        }

        public override MonitorResult CreateResult()
        {
            return new EventLogMonitorResult();
        }

        public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
        {
            return new EventLogMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, this.templateCfg));
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write((ushort)this.logCfgs.Count);
            foreach (LogCfg cfg in this.logCfgs)
                cfg.SerializeOut(bw);
            bw.Write(this.ignoreLogNotFoundErrors);

            this.isNew = false;
            this.isDirty = false;
        }

        /// <summary>
        /// A new event log monitor reads the logs in real time.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            this.scan = false;
            this.ignoreLogNotFoundErrors = false;
        }

        /// <summary>
        /// An empty log selection is reported as an error for the user.
        /// </summary>
        public void ValidateLogs()
        {
            if (this.logCfgs.Count == 0)
                throw new Exception("Please select at least one log.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            EventLogMonitorTemplateCfg cfg = obj as EventLogMonitorTemplateCfg;
            if (cfg == null) return false;

            return this.logCfgs.SequenceEqual(cfg.logCfgs) && this.ignoreLogNotFoundErrors == cfg.ignoreLogNotFoundErrors;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// One log of an event log monitor and the filter/action assignments applied to its entries.
    /// </summary>
    [Serializable]
    public class LogCfg : BaseCfg, ILogCfg, IKeyCaptionPair
    {
        private const byte VERSION_1 = 1;

        [NonSerialized]
        private Dats dats;
        private string name;
        private bool isMsAppLog;
        private BaseFilterActionAssignmentCfgCollection faaCfgCollection = new BaseFilterActionAssignmentCfgCollection();

        public LogCfg(Dats dats, string name, bool isMsAppLog)
        {
            this.dats = dats;
            this.name = name;
            this.isMsAppLog = isMsAppLog;
            this.isNew = true;
            this.isDirty = true;
        }

        public LogCfg(LogCfg cfg)
            : base(cfg)
        {
            this.dats = cfg.dats;
            this.name = cfg.name;
            this.isMsAppLog = cfg.isMsAppLog;
            foreach (EventLogFilterActionAssignmentCfg faaCfg in cfg.faaCfgCollection.Items)
                this.faaCfgCollection.add(new EventLogFilterActionAssignmentCfg(faaCfg));
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        public LogCfg(Dats dats, BinaryReader br)
        {
            this.dats = dats;

            byte v = br.ReadByte();
            if (v > VERSION_1 || v == 0) throw new Exception("LogCfg: Invalid version");

            this.name = br.ReadString();
            this.isMsAppLog = br.ReadBoolean();

            byte count = br.ReadByte();
            for (byte i = 0; i < count; i++)
                this.faaCfgCollection.add(new EventLogFilterActionAssignmentCfg(dats, br));
        }

        /// <summary>
        /// The log of an older event log setting; an assignment whose filter or action was not
        /// imported is dropped.
        /// </summary>
        public LogCfg(Dats dats, string name, SM.LogManager.Lib.Logs.EventLogs.BaseLogCfg legacyCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
            : this(dats, name, legacyCfg.IsMSAppLog)
        {
            foreach (SM.LogManager.Lib.Logs.RealTimeFACfg faCfg in legacyCfg.ConsolidationCfg.FAAssignmentCfg.FACfgs)
            {
                if (actionMappings.ContainsKey(faCfg.ActionId) && filterMappings.ContainsKey(faCfg.FilterId))
                    this.faaCfgCollection.add(new EventLogFilterActionAssignmentCfg(actionMappings[faCfg.ActionId], filterMappings[faCfg.FilterId], faCfg));
            }
        }

        public string Key
        {
            get { return name; }
        }

        public string Caption
        {
            get { return name; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public bool IsMsAppLog
        {
            get { return this.isMsAppLog; }
        }

        public override bool IsDirty
        {
            get { return this.isDirty || this.faaCfgCollection.IsDirty; }
        }

        public BaseFilterActionAssignmentCfgCollection FilterActionAssignmentCfgCollection
        {
            get { return this.faaCfgCollection; }
        }

        /// <summary>
        /// Replaces the assignment of the same filter and actions, or adds it; at most 255.
        /// </summary>
        public void Set(BaseFilterActionAssignmentCfg cfg)
        {
            BaseFilterActionAssignmentCfg existingCfg = GetFilterActionAssignmentCfg(cfg.FilterCfg, cfg.ActionIdsCfg);

            if (existingCfg != null)
                this.faaCfgCollection.Remove(existingCfg);
            else if (this.faaCfgCollection.Count == byte.MaxValue)
                throw new Exception("Maximum number of filters already assigned.");

            this.faaCfgCollection.Add(cfg);
        }

        public bool Remove(BaseFilterActionAssignmentCfg cfg)
        {
            return this.faaCfgCollection.Remove(cfg);
        }

        public bool Contains(BaseFilterActionAssignmentCfg faaCfg)
        {
            return this.faaCfgCollection.Contains(faaCfg);
        }

        public void ClearFilterActionAssignementCfgs()
        {
            this.faaCfgCollection.Clear();
        }

        public List<EventLogFilterActionAssignmentCfg> GetFilterActionAssignmentCfgs(FilterCfg filterCfg)
        {
            return this.faaCfgCollection.Items.Where(a => a.FilterId == filterCfg.Id).Cast<EventLogFilterActionAssignmentCfg>().ToList();
        }

        /// <summary>
        /// The assignment of this filter with the same set of actions, or null.
        /// </summary>
        public EventLogFilterActionAssignmentCfg GetFilterActionAssignmentCfg(FilterCfg filterCfg, FkIdsCfg actionCfgs)
        {
            return this.faaCfgCollection.Items
                .Where(a => a.FilterId == filterCfg.Id && a.ActionIdsCfg.Equals(actionCfgs))
                .Select(a => a as EventLogFilterActionAssignmentCfg)
                .FirstOrDefault();
        }

        public void ReplaceFilterActionAssignmentCfg(BaseFilterActionAssignmentCfg newCfg, BaseFilterActionAssignmentCfg oldCfg)
        {
            this.faaCfgCollection.Remove(oldCfg);
            this.faaCfgCollection.Add(newCfg);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(this.name);
            bw.Write(this.isMsAppLog);
            this.faaCfgCollection.SerializeOut(bw);

            this.isNew = false;
            this.isDirty = false;
        }

        public override string ToString()
        {
            return this.name;
        }

        public override bool Equals(object obj)
        {
            if (this == obj) return true;

            LogCfg cfg = obj as LogCfg;
            return cfg != null && this.name == cfg.name && this.isMsAppLog == cfg.isMsAppLog && this.faaCfgCollection.Equals(cfg.faaCfgCollection);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
