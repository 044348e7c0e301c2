using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.Syslog.Monitor;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor
{
    /// <summary>
    /// Template that checks the syslog entries the syslog server receives from the host against
    /// its filter/action assignments and fires their actions.
    /// </summary>
    [Serializable]
    public class SyslogMonitorTemplateCfg : BaseTemplateTypeCfg
    {
        private const byte VERSION_1 = 1;

        private BaseFilterActionAssignmentCfgCollection faaCfgCollection = new BaseFilterActionAssignmentCfgCollection();

        public SyslogMonitorTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }

        public SyslogMonitorTemplateCfg(TemplateCfg templateCfg, SyslogMonitorTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            foreach (SyslogFilterActionAssignmentCfg faaCfg in cfg.faaCfgCollection.Items)
                this.faaCfgCollection.add(new SyslogFilterActionAssignmentCfg(faaCfg));
        }

        /// <summary>
        /// Reads after the base fields: version, then the filter/action assignments.
        /// </summary>
        public SyslogMonitorTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("SyslogMonitorTemplateCfg: Invalid version");

            byte count = br.ReadByte();
            for (byte i = 0; i < count; i++)
                this.faaCfgCollection.add(new SyslogFilterActionAssignmentCfg(templateCfg.Dats, br));
        }

        /// <summary>
        /// An older syslog setting: its day/time exclusions, error actions, and the filter/action
        /// assignments whose filter and action were imported.
        /// </summary>
        public SyslogMonitorTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.Syslogs.BaseLogCfg legacyCfg,
            Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyCfg.ScheduleCfg.DayTimeXCfg, legacyCfg.ErrorCfg, actionMappings)
        {
            foreach (SM.LogManager.Lib.Logs.RealTimeFACfg faCfg in legacyCfg.FAAssignmentCfg.FACfgs)
            {
                if (actionMappings.ContainsKey(faCfg.ActionId) && filterMappings.ContainsKey(faCfg.FilterId))
                    this.faaCfgCollection.add(new SyslogFilterActionAssignmentCfg(actionMappings[faCfg.ActionId], filterMappings[faCfg.FilterId], faCfg));
            }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.SyslogMonitor; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new SyslogMonitorDefinition(); }
        }

        /// <summary>
        /// Entries arrive from the syslog server; there is nothing to scan.
        /// </summary>
        public override bool SupportsScan
        {
            get { return false; }
        }

        public override bool IsDirty
        {
            get { return base.IsDirty || this.faaCfgCollection.IsDirty; }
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

        public void ReplaceFilterActionAssignmentCfg(BaseFilterActionAssignmentCfg newCfg, BaseFilterActionAssignmentCfg oldCfg)
        {
            this.faaCfgCollection.Remove(oldCfg);
            this.faaCfgCollection.Add(newCfg);
        }

        public List<SyslogFilterActionAssignmentCfg> GetFilterActionAssignmentCfgs(FilterCfg filterCfg)
        {
            return this.faaCfgCollection.Items.Where(a => a.FilterId == filterCfg.Id).Cast<SyslogFilterActionAssignmentCfg>().ToList();
        }

        /// <summary>
        /// The assignment of this filter with the same set of actions, or null.
        /// </summary>
        public SyslogFilterActionAssignmentCfg GetFilterActionAssignmentCfg(FilterCfg filterCfg, FkIdsCfg actionCfgs)
        {
            return this.faaCfgCollection.Items
                .Where(a => a.FilterId == filterCfg.Id && a.ActionIdsCfg.Equals(actionCfgs))
                .Select(a => a as SyslogFilterActionAssignmentCfg)
                .FirstOrDefault();
        }

        public override bool References(FilterCfg cfg)
        {
            return this.faaCfgCollection.References(cfg);
        }

        public override void RemoveReferences(FilterCfg cfg)
        {
            this.faaCfgCollection.RemoveReferences(cfg);
        }

        public override bool References(ActionCfg cfg)
        {
            return base.References(cfg) || this.faaCfgCollection.References(cfg);
        }

        public override void RemoveReferences(ActionCfg cfg)
        {
            base.RemoveReferences(cfg);
            this.faaCfgCollection.RemoveReferences(cfg);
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

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new SyslogMonitor(hostCfg, this.templateCfg, startDateTime, observer);
        }

        public override MonitorResult CreateResult()
        {
            return new SyslogMonitorResult();
        }

        public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
        {
            return new SyslogMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, this.templateCfg));
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            this.faaCfgCollection.SerializeOut(bw);
            this.isNew = false;
            this.isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (this.faaCfgCollection.Count == 0)
                throw new Exception("Please assign at least one filter and its actions.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            SyslogMonitorTemplateCfg cfg = obj as SyslogMonitorTemplateCfg;
            return cfg != null && this.faaCfgCollection.Equals(cfg.faaCfgCollection);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
