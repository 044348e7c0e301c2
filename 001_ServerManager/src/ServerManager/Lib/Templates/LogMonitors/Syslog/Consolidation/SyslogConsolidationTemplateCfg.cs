/*
 * Holds the settings of a syslog consolidation monitor template, which are a consolidation filter
 * id and a set of ids of log repository retention policy templates, and builds the monitor, its
 * state, results, controls and tree node from them. Instances come from defaults, from a copy,
 * from a binary stream in format version 1 or 2, or from legacy log settings translated through
 * filter and action mappings. Setters and reference removal set isDirty, and SerializeOut writes
 * version 2 and clears isNew and isDirty. Retention policy ids are resolved against the templates
 * dat on each read, and ids that don't resolve are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using SM.LogManager.Lib.Logs.Syslogs;
using SM.LogManager.Lib.Logs.Syslogs.Templates;
using SM.Schedule;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.Syslog.Consolidation;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation {
    /// <summary>
    /// Template settings for syslog consolidation; filter references count both the direct
    /// consolidation filter and the filters of the retention policy templates it points to.
    /// </summary>
    [Serializable]
    public class SyslogConsolidationTemplateCfg : BaseTemplateTypeCfg {

        #region Fields (5) 

        /// <summary>
        /// Zero means no consolidation filter: ConsolidationFilterCfg then returns null, and
        /// RemoveReferences resets the id to zero.
        /// </summary>
        uint consolidationFilterId;
        /// <summary>
        /// Created at field initialisation so the version 1 read path and SetDefaultValues can add
        /// ids to it without creating it first.
        /// </summary>
        private FkIdsCfg logRepositoryRetentionPolicyTemplateIdsCfg = new FkIdsCfg(); 
        /// <summary>
        /// Format version 1 stored one retention policy template id as a plain uint.
        /// </summary>
        private const byte VERSION_1 = 1;
        /// <summary>
        /// Format version 2 stores the whole id set through FkIdsCfg; SerializeOut always writes
        /// this version.
        /// </summary>
        private const byte VERSION_2 = 2; 

        #endregion Fields 

        #region Constructors (4) 

        /// <summary>
        /// A brand-new template gets defaults and is flagged as new and dirty, so it counts as
        /// unsaved until SerializeOut runs.
        /// </summary>
        public SyslogConsolidationTemplateCfg(TemplateCfg templateCfg) : base(templateCfg) {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }//constructor

        /// <summary>
        /// Copy constructor; the retention id set is a new FkIdsCfg built from the source's set,
        /// not the same object.
        /// </summary>
        public SyslogConsolidationTemplateCfg(TemplateCfg templateCfg, SyslogConsolidationTemplateCfg cfg) : base(templateCfg, cfg) {
            this.consolidationFilterId = cfg.consolidationFilterId;
            logRepositoryRetentionPolicyTemplateIdsCfg = new FkIdsCfg(cfg.logRepositoryRetentionPolicyTemplateIdsCfg);
        }//constructor

        /// <summary>
        /// The base class reads its part first, and this class's fields follow in the order
        /// SerializeOut writes them: version byte, filter id, then retention ids.
        /// </summary>
        public SyslogConsolidationTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br) {
            byte version = br.ReadByte();
            // Only versions 1 and 2 are accepted; a zero byte or anything above 2 throws before
            // any field is read.
            if (version > VERSION_2 || version == 0) {
                throw new Exception("SyslogConsolidationTemplateCfg: Invalid version");
            }//if
            this.consolidationFilterId = br.ReadUInt32();
            // Version 1 example: after the filter id comes one uint such as 7, which is added to
            // the empty set, giving a set holding only 7.
            if (version == VERSION_1) {
                logRepositoryRetentionPolicyTemplateIdsCfg.AddId(br.ReadUInt32());
            }
            else if (version > VERSION_1) {
                // Version 2 replaces the initial empty set with one read straight from the stream.
                logRepositoryRetentionPolicyTemplateIdsCfg = new FkIdsCfg(br);
            }//if, else
        }//constructor

        /// <summary>
        /// Converts a legacy LogCfg: the base gets a new DayTimeXCfg schedule, the legacy error
        /// settings and the action mappings.
        /// </summary>
        public SyslogConsolidationTemplateCfg(TemplateCfg templateCfg, LogCfg legacyCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings) : base(templateCfg, new DayTimeXCfg(), legacyCfg.ErrorCfg, actionMappings) {
            // The legacy filter id is carried over only when nonzero and present in the mapping,
            // and it is replaced by the mapped filter's own id; otherwise the field stays zero.
            if (legacyCfg.ConsolidationCfg.FilterId > 0 && filterMappings.ContainsKey(legacyCfg.ConsolidationCfg.FilterId)) {
                this.consolidationFilterId = filterMappings[legacyCfg.ConsolidationCfg.FilterId].Id;
            }//if
        }//constructor

        /// <summary>
        /// Same conversion as the LogCfg constructor, taking a legacy LogTemplateCfg instead.
        /// </summary>
        public SyslogConsolidationTemplateCfg(TemplateCfg templateCfg, LogTemplateCfg legacyCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, new DayTimeXCfg(), legacyCfg.ErrorCfg, actionMappings) {
            if (legacyCfg.ConsolidationCfg.FilterId > 0 && filterMappings.ContainsKey(legacyCfg.ConsolidationCfg.FilterId)) {
                this.consolidationFilterId = filterMappings[legacyCfg.ConsolidationCfg.FilterId].Id;
            }//if
        }//constructor

        #endregion Constructors 

        #region Properties (9) 

        #region Type

        /// <summary>
        /// Type
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public override TemplateTypes Type {
            get { return TemplateTypes.SyslogConsolidation; }
        }//Type

        #endregion Type

        #region Definition

        /// <summary>
        /// Definition
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public override ITemplateDefinition Definition {
            get { return new SyslogConsolidationDefinition(); }
        }//Definition

        #endregion Definition

        #region SupportsScan

        /// <summary>
        /// SupportsScan
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public override bool SupportsScan {
            // Scanning is not offered for this template type, and SetDefaultValues sets Scan to
            // false to match.
            get { return false; }
        }//SupportsScan

        #endregion SupportsScan

        #region SupportsReportExecution

        /// <summary>
        /// SupportsReportExecution
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public override bool SupportsReportExecution { get { return false; } }//SupportsReportExecution

        #endregion SupportsReportExecution

        #region ConsolidationFilterId

        /// <summary>
        /// ConsolidationFilterId
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public uint ConsolidationFilterId {
            get { return consolidationFilterId; }
            set {
                // The dirty flag is only raised when the id actually changes.
                if (consolidationFilterId != value) {
                    consolidationFilterId = value;
                    isDirty = true;
                }//if
            }//set
        }//ConsolidationFilterId

        #endregion ConsolidationFilterId

        #region ConsolidationFilterCfg 

        /// <summary>
        /// FilterCfg
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public FilterCfg ConsolidationFilterCfg {
            get {
                // For a uint this check only catches zero, so no lookup is done when no filter is
                // set.
                if (consolidationFilterId <= 0) { return null; }//if
                return templateCfg.Dats.FiltersDat.GetItem(consolidationFilterId);
            }//get
        }//ConsolidationFilterCfg

        #endregion ConsolidationFilterCfg 

        #region LogRepositoryRetentionPolicyTemplateIdsCfg

        /// <summary>
        /// LogRepositoryRetentionPolicyTemplateIdsCfg
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public FkIdsCfg LogRepositoryRetentionPolicyTemplateIdsCfg {
            get { return logRepositoryRetentionPolicyTemplateIdsCfg; }
            // Unlike ConsolidationFilterId, this setter marks the template dirty even when the
            // same instance is assigned again.
            set {
                this.logRepositoryRetentionPolicyTemplateIdsCfg = value;
                isDirty = true;
            }//set
        }//LogRepositoryRetentionPolicyTemplateIdsCfg

        #endregion LogRepositoryRetentionPolicyTemplateIdsCfg

        #region SetRetentionPolicy

        /// <summary>
        /// SetRetentionPolicy
        /// </summary>
        /// <param name="cfg"></param>
        /// <returns></returns>
        public void SetRetentionPolicy(TemplateCfg cfg) {
            // Replaces the whole set with the single id of the given template, so exactly one
            // retention policy remains.
            logRepositoryRetentionPolicyTemplateIdsCfg.Clear();
            logRepositoryRetentionPolicyTemplateIdsCfg.Ids.Add(cfg.Id);
            isDirty = true;
        }//SetRetentionPolicy

        #endregion SetRetentionPolicy

        #region LogRepositoryRetentionPolicyTemplateCfgs 

        /// <summary>
        /// LogRepositoryRetentionPolicyTemplateCfg
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public List<LogRepositoryRetentionPolicyTemplateCfg> LogRepositoryRetentionPolicyTemplateCfgs {
            get { 
                List<LogRepositoryRetentionPolicyTemplateCfg> items = new List<LogRepositoryRetentionPolicyTemplateCfg>();
                // A new list is built on every read, so changes to the returned list do not affect
                // the stored ids.
                foreach (uint templateId in logRepositoryRetentionPolicyTemplateIdsCfg.Ids) {
                    TemplateCfg templateCfg = Dats.TemplatesDat.GetItem(templateId);
                    // Ids whose template no longer exists are skipped silently.
                    if(templateCfg == null) { continue; }//if
                    // Templates of another kind are skipped as well, because the cast yields null
                    // for them.
                    LogRepositoryRetentionPolicyTemplateCfg cfg = templateCfg.BaseCfg as LogRepositoryRetentionPolicyTemplateCfg;
                    if (cfg != null) { items.Add(cfg); }//if
                }//foreach
                return items;
            }//get
        }//LogRepositoryRetentionPolicyTemplateCfgs

        #endregion LogRepositoryRetentionPolicyTemplateCfgs 

        #endregion Properties 

        #region Methods (8) 

		#region References

        /// <summary>
        /// References
        /// </summary>
        /// <param name="cfg"></param>
        /// <returns></returns>
        public override bool References(FilterCfg cfg) {
            // Returns true on a direct match with the consolidation filter id.
            if (consolidationFilterId == cfg.Id) { return true; }//if
            // Also returns true if any resolved retention policy template uses the filter, so
            // deleting such a filter affects this template as well.
            if (LogRepositoryRetentionPolicyTemplateCfgs.Where(p => p.FilterId == cfg.Id).Count() > 0) { return true; }//if
            return false;
        }//References

		#endregion References
		
		#region RemoveReferences
		
		/// <summary>
        /// RemoveReferences
        /// </summary>
        /// <param name="cfg"></param>
        /// <returns></returns>
        public override void RemoveReferences(FilterCfg cfg) {
            // Goes through the property setter, so the template is marked dirty only when the id
            // really changes to zero.
            if (consolidationFilterId == cfg.Id) {
                ConsolidationFilterId = 0;
            }//if
            // A retention policy that uses the filter is dropped from this template's set as a
            // whole; the policy template itself is left unchanged.
            foreach (LogRepositoryRetentionPolicyTemplateCfg item in LogRepositoryRetentionPolicyTemplateCfgs.Where(p => p.FilterId == cfg.Id).ToList()) {
                LogRepositoryRetentionPolicyTemplateIdsCfg.RemoveId(item.TemplateCfg.Id);
                isDirty = true;
            }//foreach
		}//RemoveReferences
		
		#endregion RemoveReferences

        #region CreateCfgCtrl

        /// <summary>
        /// CreateCfgCtrl
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public override BaseTemplateCfgCtrl CreateCfgCtrl() { return new TemplateCfgCtrl(); }//CreateCfgCtrl

        #endregion CreateCfgCtrl

        #region GetState

        /// <summary>
        /// GetState
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public override BaseMonitorStateDat GetState(HostCfg hostCfg) {
            // State for a host that has no stored state yet.
            return new StateDat(hostCfg, templateCfg);
        }//GetState

        /// <summary>
        /// GetState
        /// </summary>
        /// <param name="version"></param>
        /// <param name="br"></param>
        /// <returns></returns>
        public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br){
            // State read from a stream; the version byte is passed through to StateDat, which
            // reads the remaining data.
            return new StateDat(hostCfg, templateCfg, version, br);
        }//GetState

        #endregion GetState

        #region ReadResult

        /// <summary>
        /// ReadResult
        /// </summary>
        /// <param name="br"></param>
        /// <returns></returns>
        public override MonitorResult ReadResult(BinaryReader br) {
            // Reads a stored consolidation result from the stream.
            return new SyslogConsolidationResult(br);
        }//ReadResult

        #endregion ReadResult

        #region CreateMonitor

        /// <summary>
        /// CreateMonitor
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer) {
            // The monitor receives the owning TemplateCfg rather than this object and reaches
            // these settings through it.
            return new SyslogConsolidationMonitor(hostCfg, templateCfg, startDateTime, observer);
        }//CreateMonitor

        #endregion CreateMonitor

        #region CreateMonitorDetailCtrl

        /// <summary>
        /// CreateMonitorDetailCtrl
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public override BaseDocumentViewCtrl CreateMonitorDetailCtrl() { return new SyslogConsolidationDocumentViewCtrl(); }//CreateMonitorDetailCtrl

        #endregion CreateMonitorDetailCtrl

        #region CreateResult

        /// <summary>
        /// CreateResult
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public override MonitorResult CreateResult() {
            // An empty result, as opposed to ReadResult, which fills one from a stream.
            return new SyslogConsolidationResult();
        }//CreateResult

        #endregion CreateResult

        #region CreateTreeNode

        /// <summary>
        /// CreateTreeNode
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg) {
            // Host and template are wrapped together so the tree node can show this template's
            // monitor for that host.
            return new SyslogMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, templateCfg));
        }//CreateTreeNode

        #endregion CreateTreeNode

		#region CreateSummaryHeader
		
		/// <summary>
		/// CreateSummaryHeader
		/// </summary>
		/// <value></value>
		/// <returns></returns>
		public override AsciiTable CreateSummaryHeader() {
			// Eight columns; the Received, Filtered and Saved counts are right-aligned, and the
			// text columns are left-aligned.
			AsciiTable results = new AsciiTable();
			results.AddColumn("Status", Alignment.LEFT);
			results.AddColumn("Host", Alignment.LEFT);
			results.AddColumn("Log", Alignment.LEFT);
			results.AddColumn("Received", Alignment.RIGHT);
			results.AddColumn("Filtered", Alignment.RIGHT);
			results.AddColumn("Saved", Alignment.RIGHT);
			results.AddColumn("Message", Alignment.LEFT);
			results.AddColumn("Time", Alignment.LEFT);
			return results;
		}//CreateSummaryHeader
		
		#endregion CreateSummaryHeader

        #region SerializeOut

        /// <summary>
        /// SerializeOut
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeOut(BinaryWriter bw){
            // The write order must match the reading constructor: base data, version byte, filter
            // id, then the id set.
            base.SerializeOut(bw);
            bw.Write(VERSION_2);
            bw.Write(consolidationFilterId);
            logRepositoryRetentionPolicyTemplateIdsCfg.SerializeOut(bw);
            // After writing, the template counts as saved, so new and dirty are both cleared.
            isNew = false;
            isDirty = false;
        }//SerializeOut

        #endregion SerializeOut

        #region SetDefaultValues

        /// <summary>
        /// SetDefaultValues
        /// </summary>
        public override void SetDefaultValues() {
            // Runs after base defaults; Scan is forced off because SupportsScan is false.
            base.SetDefaultValues();
            Scan = false;
            Dats dats = templateCfg.Dats;
            // Without a templates dat no retention policy is chosen, and the set stays as it is.
            if (dats.TemplatesDat != null) {
                // Each enabled, not disabled retention policy template clears the set and puts its
                // own id in, so the last such template in GetItems order wins; if none qualifies,
                // the set stays unchanged.
                foreach (TemplateCfg cfg in dats.TemplatesDat.GetItems(TemplateTypes.LogRepositoryRetentionPolicy)) {
                    if (!cfg.EnableDisableCfg.Enabled) { continue; }//if
                    if (cfg.EnableDisableCfg.Disabled) { continue; }//if
                    logRepositoryRetentionPolicyTemplateIdsCfg.Clear();
                    logRepositoryRetentionPolicyTemplateIdsCfg.AddId(cfg.Id);
                }//foreach
            }//if
        }//SetDefaultValues

		#endregion SetDefaultValues
		
		#region Equals (5) 

        /// <summary>
        /// Equal only if the base parts are equal, the object is this type, and both the filter id
        /// and the retention id set match.
        /// </summary>
        public override bool Equals(object obj) {
            if(!base.Equals(obj)) { return false; }//if
            SyslogConsolidationTemplateCfg cfg = obj as SyslogConsolidationTemplateCfg;
            if(cfg == null) { return false; }//if
            if(this.consolidationFilterId != cfg.consolidationFilterId) { return false; }//if
            if(!this.logRepositoryRetentionPolicyTemplateIdsCfg.Equals(cfg.logRepositoryRetentionPolicyTemplateIdsCfg)) { return false; }//if
            return true;
        }//Equals

        /// <summary>
        /// Only base fields feed the hash, which stays consistent with Equals because equal objects
        /// always have equal base parts.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }//GetHashCode

        #endregion Equals 

        #endregion Methods 
    }//SyslogConsolidationTemplateCfg
}//Namespace
