/*
 * Holds the settings of an event log consolidation template: a list of per-log settings plus a
 * flag for ignoring missing-log errors, and creates the monitor, state, result, tree node and view
 * objects for this template type. Each LogCfg keeps a log name, a consolidation filter id, the
 * initial download days, a clear flag, filter-action assignments and retention policy template
 * ids, and resolves those ids to objects through the shared Dats. Both classes write a leading
 * version byte, and their readers throw on version 0 or any version above the newest they know.
 * Writing clears the new and dirty flags. The template reports dirty when its base or any of its
 * logs is dirty. Constructors taking legacy LogManager configs convert them through id-mapping
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation
{
	[Serializable]
	public class EventLogConsolidationTemplateCfg : BaseTemplateTypeCfg, ILogsCfg
	{
		private bool ignoreLogNotFoundErrors = false;
		/// <summary>
		/// Kept in insertion order. Equals compares these entries by position, while the LogCfgs
		/// property hands out a copy sorted by name.
		/// </summary>
		private List<LogCfg> logCfgs = new List<LogCfg>();

		/// <summary>
		/// Written after the base data. The BinaryReader constructor accepts only this value.
		/// </summary>
		private const byte VERSION_1 = 1;

		/// <summary>
		/// A brand-new template gets its defaults first and is then flagged new and dirty, so it
		/// counts as unsaved.
		/// </summary>
		public EventLogConsolidationTemplateCfg(TemplateCfg templateCfg)
			: base(templateCfg)
		{
			SetDefaultValues();
			this.isNew = true;
			this.isDirty = true;
		}

		/// <summary>
		/// Each LogCfg is rebuilt through its copy constructor, so editing the logs of this copy
		/// leaves the entries in cfg's list untouched.
		/// </summary>
		public EventLogConsolidationTemplateCfg(TemplateCfg templateCfg, EventLogConsolidationTemplateCfg cfg)
			: base(templateCfg, cfg)
		{
			foreach (LogCfg o in cfg.logCfgs)
			{
				this.logCfgs.Add(new LogCfg(o));
			}

			this.ignoreLogNotFoundErrors = cfg.ignoreLogNotFoundErrors;
		}

		/// <summary>
		/// Reads in exactly the order SerializeOut writes: base data, version byte, ushort log
		/// count, that many LogCfg records, then the ignore flag.
		/// </summary>
		public EventLogConsolidationTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
			: base(templateCfg, br)
		{
			byte v = br.ReadByte();
			if (v > VERSION_1 || v == 0) throw new Exception("EventLogConsolidationTemplateCfg: Invalid version");

			// The count is a ushort, matching the cast in SerializeOut.
			ushort count = br.ReadUInt16();

			for (ushort i = 0; i < count; i++)
			{
				this.logCfgs.Add(new LogCfg(templateCfg.Dats, br));
			}

			this.ignoreLogNotFoundErrors = br.ReadBoolean();
		}

		/// <summary>
		/// The legacy log's schedule and error settings go to the base, and the legacy log itself
		/// becomes the only LogCfg.
		/// </summary>
		public EventLogConsolidationTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.EventLogs.LogCfg legacyCfg, ServerManager.Lib.Dat.SchedulesDat schedulesDat, ServerManager.Lib.Groups.ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg, legacyCfg.ConsolidationCfg.ScheduleCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings)
		{			
			this.logCfgs.Add(new LogCfg(templateCfg, legacyCfg, filterMappings, actionMappings));
		}

		/// <summary>
		/// Same conversion for a legacy log template. Its log name comes from the Log property
		/// instead of Name.
		/// </summary>
		public EventLogConsolidationTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.EventLogs.Templates.LogTemplateCfg legacyCfg, ServerManager.Lib.Dat.SchedulesDat schedulesDat, ServerManager.Lib.Groups.ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg, legacyCfg.ConsolidationCfg.ScheduleCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings)
		{			
			this.logCfgs.Add(new LogCfg(templateCfg, legacyCfg, filterMappings, actionMappings));
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.EventLogConsolidation; }
		}

		/// <summary>
		/// A new definition object is built on every access.
		/// </summary>
		public override ITemplateDefinition Definition
		{
			get
			{
				return new EventLogConsolidationDefinition();
			}
		}

		/// <summary>
		/// Checks the base first, then returns as soon as any log reports dirty.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty) return true;

				foreach (LogCfg cfg in logCfgs)
				{
					if (cfg.IsDirty) return true;
				}

				return false;
			}
		}
		
		/// <summary>
		/// Builds a fresh list on each call, so adding to or removing from the result does not
		/// change the template's logs.
		/// </summary>
		public List<ILogCfg> ILogCfgs
		{
			get
			{
				List<ILogCfg> list = new List<ILogCfg>();

				foreach (ILogCfg cfg in this.logCfgs)
				{
					list.Add(cfg);
				}

				return list;
			}
		}
		
		public bool IgnoreLogNotFoundErrors
		{
			get { return this.ignoreLogNotFoundErrors; }
			// The dirty flag is raised only on a real change, so setting the same value keeps a
			// clean config clean.
			set
			{
				if (this.ignoreLogNotFoundErrors != value)
				{
					this.ignoreLogNotFoundErrors = value;
					this.isDirty = true;
				}
			}
		}

		/// <summary>
		/// Adds a plain log only when no log with the same name exists, ignoring case. For example,
		/// adding "system" when "System" is present returns false and changes nothing.
		/// </summary>
		public bool AddLog(string name)
		{
			if (!ContainsLog(name))
			{
				this.logCfgs.Add(new LogCfg(this.templateCfg.Dats, name, false));
				this.isDirty = true;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Same as AddLog but flags the log as an MS application log. ContainsLog ignores that
		/// flag, so a plain log and an MS app log cannot share a name.
		/// </summary>
		public bool AddMsAppLog(string name)
		{
			if (!ContainsLog(name))
			{
				this.logCfgs.Add(new LogCfg(this.templateCfg.Dats, name, true));
				this.isDirty = true;
				return true;
			}

			return false;
		}

		public bool ContainsLog(string name)
		{
			foreach (LogCfg cfg in this.logCfgs)
			{
				// The third argument makes the comparison case-insensitive.
				if (String.Compare(cfg.Name, name, true) == 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the first log whose name matches ignoring case, or null when there is none.
		/// </summary>
		public ILogCfg GetLog(string name)
		{
			foreach (LogCfg cfg in this.logCfgs)
			{
				if (String.Compare(cfg.Name, name, true) == 0)
				{
					return cfg;
				}
			}

			return null;
		}

		public bool RemoveLog(string name)
		{
			bool removed = false;

			// Iterates over a snapshot taken by ToList, so removing from logCfgs inside the loop
			// does not break the enumeration. Every case-insensitive match is removed, not just
			// the first.
			foreach (LogCfg cfg in this.logCfgs.ToList())
			{
				if (String.Compare(cfg.Name, name, true) == 0)
				{
					this.logCfgs.Remove(cfg);
					this.isDirty = true;
					removed = true;
				}
			}

			return removed;
		}

		public void Clear()
		{
			// Clearing an empty list leaves the dirty flag alone.
			if (this.logCfgs.Count > 0)
			{
				this.logCfgs.Clear();
				this.isDirty = true;
			}
		}

		public LogCfg[] LogCfgs
		{
			// Returns a new array sorted with the default string comparer. Reordering or replacing
			// its elements does not affect the stored list.
			get { return this.logCfgs.OrderBy(i => i.Name).ToArray(); }
		}

		/// <summary>
		/// True when any log uses the filter, either as its consolidation filter, in an assignment,
		/// or through one of its retention policies.
		/// </summary>
		public override bool References(FilterCfg cfg)
		{
			return this.logCfgs.Where(i => i.References(cfg)).Count() > 0;
		}

		public override void RemoveReferences(FilterCfg cfg)
		{
			foreach (LogCfg logCfg in this.logCfgs)
			{
				logCfg.RemoveReferences(cfg);
			}
		}

		/// <summary>
		/// True when any log's filter-action assignments use the action.
		/// </summary>
		public override bool References(ActionCfg cfg)
		{
			return this.logCfgs.Where(i => i.References(cfg)).Count() > 0;
		}

		public override void RemoveReferences(ActionCfg cfg)
		{
			foreach (LogCfg logCfg in this.logCfgs)
			{
				logCfg.RemoveReferences(cfg);
			}
		}
		
		public override BaseTemplateCfgCtrl CreateCfgCtrl()
		{
			return new TemplateCfgCtrl();
		}

		public override BaseMonitorStateDat GetState(HostCfg hostCfg)
		{
			return new StateDat(hostCfg, this.templateCfg);
		}

		/// <summary>
		/// Version and reader are passed through unchanged, so StateDat decides how to read each
		/// stored version.
		/// </summary>
		public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
		{
			return new StateDat(hostCfg, this.templateCfg, version, br);
		}

		public override MonitorResult ReadResult(BinaryReader br)
		{
			return new EventLogConsolidationResult(br);
		}

		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			return new EventLogConsolidationMonitor(hostCfg, this.templateCfg, startDateTime, observer);
		}

		public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
		{
			return new EventLogConsolidationDocumentViewCtrl();
		}

		public override MonitorResult CreateResult()
		{
			return new EventLogConsolidationResult();
		}

		public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
		{
			return new EventLogMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, this.templateCfg));
		}

		/// <summary>
		/// Builds the ten-column header of the summary table. Count columns and From are
		/// right-aligned, and text columns are left-aligned.
		/// </summary>
		public override AsciiTable CreateSummaryHeader()
		{
			AsciiTable table = new AsciiTable();
			table.AddColumn("Status", Alignment.LEFT);
			table.AddColumn("Host", Alignment.LEFT);
			table.AddColumn("Log", Alignment.LEFT);
			table.AddColumn("Downloaded", Alignment.RIGHT);
			table.AddColumn("Duplicate", Alignment.RIGHT);
			table.AddColumn("Filtered", Alignment.RIGHT);
			table.AddColumn("Saved", Alignment.RIGHT);
			table.AddColumn("From", Alignment.RIGHT);
			table.AddColumn("Message", Alignment.LEFT);
			table.AddColumn("Time", Alignment.LEFT);
			return table;
		}

			/// <summary>
			/// Must stay in step with the BinaryReader constructor. Each LogCfg.SerializeOut clears
			/// that log's own flags, and the template's flags are cleared last.
			/// </summary>
			public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_1);

			bw.Write((ushort)this.logCfgs.Count);
			foreach (LogCfg cfg in this.logCfgs)
			{
				cfg.SerializeOut(bw);
			}

			bw.Write(ignoreLogNotFoundErrors);

			this.isNew = false;
			this.isDirty = false;
		}

		/// <summary>
		/// Applies the base defaults, then prefers the schedule with this exact name. If no such
		/// schedule exists, the base schedule is kept.
		/// </summary>
		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			ScheduleCfg schedule = this.templateCfg.Dats.SchedulesDat.GetItem("Every 01 hours (Range)");
			if (schedule != null) this.SchedulesCfg.ScheduleId = schedule.Id;

			// Set through the property, so it raises the dirty flag only if the value actually
			// changes.
			this.IgnoreLogNotFoundErrors = false;
		}

		/// <summary>
		/// Throws with a user-facing message when the template has no logs.
		/// </summary>
		public void ValidateLogs()
		{
			if (this.logCfgs.Count == 0) throw new Exception("Please select at least one log.");
		}

		/// <summary>
		/// Requires base equality, then compares the logs by position. Lists [A, B] and [B, A]
		/// therefore compare unequal even though they hold the same logs.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!base.Equals(obj)) return false;

			EventLogConsolidationTemplateCfg cfg = obj as EventLogConsolidationTemplateCfg;
			if (cfg == null) return false;

			if (this.logCfgs.Count != cfg.logCfgs.Count) return false;

			for (int i = 0; i < this.logCfgs.Count; i++)
			{
				if (!this.logCfgs[i].Equals(cfg.logCfgs[i]))
				{
					return false;
				}
			}
			
			if (this.ignoreLogNotFoundErrors != cfg.ignoreLogNotFoundErrors) return false;

			return true;
		}

		/// <summary>
		/// Uses only the base hash, so configs that differ only in logs or in the flag share a hash
		/// code.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	//=====================================================================

	public class EventLogConsolidationDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		public const string NAME = "Event Log Consolidation and Monitoring";

		public override string Name { get { return NAME; } }
		
		/// <summary>
		/// Text comes from the resource table.
		/// </summary>
		public string Description { get { return Resources.TEMPLATE_DESC_EVT_CONSOLIDATION; } }

		public override TemplateTypes Type { get { return TemplateTypes.EventLogConsolidation; } }
	}

	//=====================================================================

	[Serializable]
	public class LogCfg : BaseCfg, ILogCfg, IKeyCaptionPair
	{
		/// <summary>
		/// Excluded from .NET serialization. It is needed by ConsolidationFilterCfg, the retention
		/// policy lookup and SetDefaultValues.
		/// </summary>
		[NonSerialized]
		private Dats dats;
		private string name;
		private bool isMsAppLog;
		/// <summary>
		/// The reader takes the assignment count as one byte, and Set refuses to add a new
		/// assignment past byte.MaxValue.
		/// </summary>
		private BaseFilterActionAssignmentCfgCollection faaCfgCollection = new BaseFilterActionAssignmentCfgCollection();
		/// <summary>
		/// Zero means no consolidation filter; ConsolidationFilterCfg returns null in that case.
		/// </summary>
		private uint consolidationFilterId;
		private ushort initialDays;
		private bool clear;
		private FkIdsCfg logRepositoryRetentionPolicyTemplateIdsCfg = new FkIdsCfg();

		private const int DEFAULT_INITIAL_DAYS = 7;
		/// <summary>
		/// Version 1 has no retention policy data, version 2 stores a single uint id, and version 3
		/// stores a full FkIdsCfg. Only version 3 is written.
		/// </summary>
		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;
		private const byte VERSION_3 = 3;

		/// <summary>
		/// dats must be assigned before SetDefaultValues runs, because that method reads
		/// dats.TemplatesDat.
		/// </summary>
		public LogCfg(Dats dats, string name, bool isMsAppLog)
		{
			this.dats = dats;
			this.name = name;
			this.isMsAppLog = isMsAppLog;

			SetDefaultValues();

			this.isNew = true;
			this.isDirty = true;
		}

		/// <summary>
		/// Assignments are copied one by one and the retention id set is rebuilt, so the copy
		/// shares no mutable collection with cfg.
		/// </summary>
		public LogCfg(LogCfg cfg)
			: base(cfg)
		{
			this.dats = cfg.dats;
			this.name = cfg.name;
			this.isMsAppLog = cfg.isMsAppLog;

			foreach (EventLogFilterActionAssignmentCfg faaCfg in cfg.faaCfgCollection.Items)
			{
				this.faaCfgCollection.add(new EventLogFilterActionAssignmentCfg(faaCfg));
			}

			this.consolidationFilterId = cfg.consolidationFilterId;
			this.initialDays = cfg.initialDays;
			this.clear = cfg.clear;
			this.logRepositoryRetentionPolicyTemplateIdsCfg = new FkIdsCfg(cfg.logRepositoryRetentionPolicyTemplateIdsCfg);
		}

		/// <summary>
		/// Fields are read in the order SerializeOut writes them. The retention policy data at the
		/// end depends on the version.
		/// </summary>
		public LogCfg(Dats dats, BinaryReader br)
		{
			this.dats = dats;

			byte v = br.ReadByte();
			if (v > VERSION_3 || v == 0) throw new Exception("LogCfg: Invalid version");

			this.name = br.ReadString();
			this.isMsAppLog = br.ReadBoolean();

			this.consolidationFilterId = br.ReadUInt32();
			this.initialDays = br.ReadUInt16();
			this.clear = br.ReadBoolean();

			// A single byte, so at most 255 assignments can be read.
			byte faaCfgsCount = br.ReadByte();

			for (byte i = 0; i < faaCfgsCount; i++)
			{
				this.faaCfgCollection.add(new EventLogFilterActionAssignmentCfg(dats, br));
			}

			// Version 1 leaves the id set empty. Version 2 adds its single id, and version 3 reads
			// the whole set.
			if (v == VERSION_2)
			{
				logRepositoryRetentionPolicyTemplateIdsCfg.AddId(br.ReadUInt32());
			}
			else if (v > VERSION_2)
			{
				logRepositoryRetentionPolicyTemplateIdsCfg = new FkIdsCfg(br);
			}
		}

		/// <summary>
		/// Converts a legacy log. The consolidation filter is kept only when it is nonzero and
		/// present in filterMappings; otherwise it stays 0 (none).
		/// </summary>
		public LogCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.EventLogs.LogCfg legacyCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
		{
			this.dats = templateCfg.Dats;
			this.name = legacyCfg.Name;
			this.isMsAppLog = legacyCfg.IsMSAppLog;

			if (legacyCfg.ConsolidationCfg.FilterId > 0 && filterMappings.ContainsKey(legacyCfg.ConsolidationCfg.FilterId))
			{
				this.consolidationFilterId = filterMappings[legacyCfg.ConsolidationCfg.FilterId].Id;
			}

			this.initialDays = legacyCfg.ConsolidationCfg.InitDownloadDays;
			this.clear = legacyCfg.ConsolidationCfg.Clear;

			foreach (SM.LogManager.Lib.Logs.RealTimeFACfg faaCfg in legacyCfg.ConsolidationCfg.FAAssignmentCfg.FACfgs)
			{
				ActionCfg actionCfg = null;

				if (actionMappings.ContainsKey(faaCfg.ActionId))
				{
					actionCfg = actionMappings[faaCfg.ActionId];
				}

				FilterCfg filterCfg = null;

				if (filterMappings.ContainsKey(faaCfg.FilterId))
				{
					filterCfg = filterMappings[faaCfg.FilterId];
				}

				// An assignment is kept only when both its action and its filter were mapped. For
				// example, a legacy assignment whose action id has no mapping is dropped without
				// notice.
				if (actionCfg != null && filterCfg != null)
				{
					this.faaCfgCollection.add(new EventLogFilterActionAssignmentCfg(actionCfg, filterCfg, faaCfg));
				}
			}
		}

		/// <summary>
		/// Same conversion for a legacy log template. The log name comes from Log.
		/// </summary>
		public LogCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.EventLogs.Templates.LogTemplateCfg legacyCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
		{
			this.dats = templateCfg.Dats;
			this.name = legacyCfg.Log;
			this.isMsAppLog = legacyCfg.IsMSAppLog;

			if (legacyCfg.ConsolidationCfg.FilterId > 0 && filterMappings.ContainsKey(legacyCfg.ConsolidationCfg.FilterId))
			{
				this.consolidationFilterId = filterMappings[legacyCfg.ConsolidationCfg.FilterId].Id;
			}

			this.initialDays = legacyCfg.ConsolidationCfg.InitDownloadDays;
			this.clear = legacyCfg.ConsolidationCfg.Clear;

			foreach (SM.LogManager.Lib.Logs.RealTimeFACfg faaCfg in legacyCfg.ConsolidationCfg.FAAssignmentCfg.FACfgs)
			{
				ActionCfg actionCfg = null;

				if (actionMappings.ContainsKey(faaCfg.ActionId))
				{
					actionCfg = actionMappings[faaCfg.ActionId];
				}

				FilterCfg filterCfg = null;

				if (filterMappings.ContainsKey(faaCfg.FilterId))
				{
					filterCfg = filterMappings[faaCfg.FilterId];
				}

				if (actionCfg != null && filterCfg != null)
				{
					this.faaCfgCollection.add(new EventLogFilterActionAssignmentCfg(actionCfg, filterCfg, faaCfg));
				}
			}
		}

		#region IKeyCaptionPair
		public string Key
		{
			get { return this.name; }
		}

		public string Caption
		{
			get { return this.name; }
		}
		#endregion

		public string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Dirty if the base, the assignment collection, the retention id set or this object's own
		/// flag is dirty.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty) return true;
				if (faaCfgCollection.IsDirty) return true;
				if (logRepositoryRetentionPolicyTemplateIdsCfg.IsDirty) return true;

				return this.isDirty;
			}
		}

		public bool IsMsAppLog
		{
			get { return this.isMsAppLog; }
		}

		public uint ConsolidationFilterId
		{
			get { return this.consolidationFilterId; }
			set
			{
				if (this.consolidationFilterId != value)
				{
					this.consolidationFilterId = value;
					this.isDirty = true;
				}
			}
		}

		public FilterCfg ConsolidationFilterCfg
		{
			get
			{
				// For a uint this test is true only for 0, meaning no filter.
				if (this.consolidationFilterId <= 0) return null;
				// Returns whatever the filter table gives for the stored id.
				return this.dats.FiltersDat.GetItem(this.consolidationFilterId);
			}
		}

		public ushort InitialDays
		{
			get { return this.initialDays; }
			set
			{
				if (this.initialDays != value)
				{
					this.initialDays = value;
					this.isDirty = true;
				}
			}
		}

		public bool Clear
		{
			get { return this.clear; }
			set
			{
				if (this.clear != value)
				{
					this.clear = value;
					this.isDirty = true;
				}
			}
		}

		public FkIdsCfg LogRepositoryRetentionPolicyTemplateIdsCfg
		{
			get { return this.logRepositoryRetentionPolicyTemplateIdsCfg; }
			// Marks dirty on every assignment, even when the same object is set again.
			set 
			{ 
				this.logRepositoryRetentionPolicyTemplateIdsCfg = value;
				this.isDirty = true;
			}
		}

		/// <summary>
		/// Replaces any stored retention policy ids with the single id of cfg.
		/// </summary>
		public void SetRetentionPolicy(TemplateCfg cfg)
		{
			logRepositoryRetentionPolicyTemplateIdsCfg.Clear();
			logRepositoryRetentionPolicyTemplateIdsCfg.Ids.Add(cfg.Id);
			this.isDirty = true;
		}
		
		/// <summary>
		/// Resolves each stored id through the template table. An id is skipped when it matches no
		/// template or its template is not a retention policy. A fresh list is built on each
		/// access.
		/// </summary>
		public List<LogRepositoryRetentionPolicyTemplateCfg> LogRepositoryRetentionPolicyTemplateCfgs
		{
			get
			{
				List<LogRepositoryRetentionPolicyTemplateCfg> list = new List<LogRepositoryRetentionPolicyTemplateCfg>();

				foreach (uint id in logRepositoryRetentionPolicyTemplateIdsCfg.Ids)
				{
					TemplateCfg t = this.dats.TemplatesDat.GetItem(id);
					if (t != null)
					{
						LogRepositoryRetentionPolicyTemplateCfg p = t.BaseCfg as LogRepositoryRetentionPolicyTemplateCfg;
						if (p != null) list.Add(p);
					}
				}

				return list;
			}
		}

		/// <summary>
		/// Only the first policy whose option is None or Archive decides the result; policies with
		/// any other option are passed over. Example: InitialDays 7 with a None policy of MaxDays 3
		/// gives 3, and an Archive policy with archive truncation off gives 7. With no deciding
		/// policy, InitialDays is returned.
		/// </summary>
		public ushort GetMaxDays()
		{
			foreach(LogRepositoryRetentionPolicyTemplateCfg p in LogRepositoryRetentionPolicyTemplateCfgs)
			{
				switch(p.TruncateOption)
				{
					case TruncateOptions.None:
					{
						return Math.Min(this.InitialDays, p.MaxDays);
					}
					case TruncateOptions.Archive:
					{
						if(p.TruncateArchiveEnabled)
						{
							return Math.Min(this.InitialDays, p.MaxArchiveDays);
						}
						else
						{
							return this.InitialDays;
						}
					}
				}
			}

			return this.InitialDays;
		}

		public BaseFilterActionAssignmentCfgCollection FilterActionAssignmentCfgCollection
		{
			get { return this.faaCfgCollection; }
		}

		/// <summary>
		/// An assignment with the same filter and an equal action id set is replaced. Only a
		/// genuinely new assignment is checked against the 255 limit that the one-byte count on
		/// disk imposes.
		/// </summary>
		public void Set(BaseFilterActionAssignmentCfg cfg)
		{
			BaseFilterActionAssignmentCfg existingCfg = GetFilterActionAssignmentCfg(cfg.FilterCfg, cfg.ActionIdsCfg);

			if (existingCfg != null)
			{
				faaCfgCollection.Remove(existingCfg);
			}
			else
			{
				if (faaCfgCollection.Count == byte.MaxValue)
				{
					throw new Exception("Maximum number of filters already assigned.");
				}						
			}
			
			faaCfgCollection.Add(cfg);
		}

		public bool Remove(BaseFilterActionAssignmentCfg cfg)
		{
			return faaCfgCollection.Remove(cfg);
		}

		public bool Contains(BaseFilterActionAssignmentCfg faaCfg)
		{
			return faaCfgCollection.Contains(faaCfg);
		}

		public bool ContainsFilterActionAssignementCfgs
		{
			get { return faaCfgCollection.Count > 0; }
		}

		/// <summary>
		/// True when any assignment has frequency enabled with the "&lt;" operand.
		/// </summary>
		public bool ContainsLessThanFilterActionAssignementCfg
		{
			get 
			{
				foreach(EventLogFilterActionAssignmentCfg cfg in faaCfgCollection.Items)
				{
					if (cfg.FrequencyEnabled && cfg.FrequencyOperand == "<") 
						return true;
				}

				return false;
			}
		}

		public void ClearFilterActionAssignementCfgs()
		{
			faaCfgCollection.Clear();
		}

		/// <summary>
		/// Each match is cast to EventLogFilterActionAssignmentCfg, so an assignment of another
		/// type with this filter id would throw InvalidCastException.
		/// </summary>
		public List<EventLogFilterActionAssignmentCfg> GetFilterActionAssignmentCfgs(FilterCfg filterCfg)
		{
			List<EventLogFilterActionAssignmentCfg> list = new List<EventLogFilterActionAssignmentCfg>();

			foreach (BaseFilterActionAssignmentCfg cfg in faaCfgCollection.Items)
			{
				if (cfg.FilterId == filterCfg.Id)
				{
					list.Add((EventLogFilterActionAssignmentCfg)cfg);
				}
			}			

			return list;
		}

		/// <summary>
		/// Returns the first assignment with this filter id and an action id set equal to
		/// actionCfgs, or null. The "as" cast yields null for an assignment of another type.
		/// </summary>
		public EventLogFilterActionAssignmentCfg GetFilterActionAssignmentCfg(FilterCfg filterCfg, FkIdsCfg actionCfgs)
		{
			IEnumerable<EventLogFilterActionAssignmentCfg> cfgs = 
				faaCfgCollection.Items
					.Where(a => a.FilterId == filterCfg.Id && a.ActionIdsCfg.Equals(actionCfgs))
					.Select(a => a as EventLogFilterActionAssignmentCfg);
			
			if (cfgs.Count() > 0)
			{
				return cfgs.First();
			}

			return null;
		}

		/// <summary>
		/// Removes and then adds without a limit check, so a one-for-one swap keeps the count
		/// unchanged.
		/// </summary>
		public void ReplaceFilterActionAssignmentCfg(BaseFilterActionAssignmentCfg newCfg, BaseFilterActionAssignmentCfg oldCfg)
		{
			faaCfgCollection.Remove(oldCfg);
			faaCfgCollection.Add(newCfg);
		}

		public bool References(ActionCfg cfg)
		{
			return this.faaCfgCollection.References(cfg);
		}

		/// <summary>
		/// Checks the consolidation filter, then the assignments, then the filters of the resolved
		/// retention policies.
		/// </summary>
		public bool References(FilterCfg cfg)
		{
			if (this.consolidationFilterId == cfg.Id) return true;
			if (this.faaCfgCollection.References(cfg)) return true;

			if (this.LogRepositoryRetentionPolicyTemplateCfgs.Where(p => p.FilterId == cfg.Id).Count() > 0) return true;

			return false;
		}

		public void RemoveReferences(ActionCfg cfg)
		{
			this.faaCfgCollection.RemoveReferences(cfg);
		}

		/// <summary>
		/// The consolidation filter is reset to 0 through the property. Retention policy ids whose
		/// policy uses the filter are dropped. LogRepositoryRetentionPolicyTemplateCfgs returns a
		/// new list, so removing ids inside the loop is not iterating the id set itself.
		/// </summary>
		public void RemoveReferences(FilterCfg cfg)
		{
			if (this.consolidationFilterId == cfg.Id)
			{
				this.ConsolidationFilterId = 0;
				this.isDirty = true;
			}

			this.faaCfgCollection.RemoveReferences(cfg);

			foreach (LogRepositoryRetentionPolicyTemplateCfg p in LogRepositoryRetentionPolicyTemplateCfgs.ToList().Where(p => p.FilterId == cfg.Id))
			{
				this.LogRepositoryRetentionPolicyTemplateIdsCfg.RemoveId(p.TemplateCfg.Id);
				this.isDirty = true;
			}
		}

		/// <summary>
		/// Always writes the version 3 layout, in the field order the BinaryReader constructor
		/// expects.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_3);
			bw.Write(name);
			bw.Write(isMsAppLog);

			bw.Write(consolidationFilterId);
			bw.Write(initialDays);
			bw.Write(clear);

			faaCfgCollection.SerializeOut(bw);

			logRepositoryRetentionPolicyTemplateIdsCfg.SerializeOut(bw);

			this.isNew = false;
			this.isDirty = false;
		}

		/// <summary>
		/// Days and the clear flag are set through their properties, so each raises dirty only on
		/// change. Each enabled and not disabled retention policy clears the set before adding its
		/// own id. With two qualifying policies P1 and P2 in that order, only P2's id remains.
		/// </summary>
		public void SetDefaultValues()
		{
			this.InitialDays = DEFAULT_INITIAL_DAYS;
			this.Clear = false;

			if (dats.TemplatesDat != null)
			{
				foreach (TemplateCfg templateCfg in dats.TemplatesDat.GetItems(TemplateTypes.LogRepositoryRetentionPolicy))
				{
					if (templateCfg.EnableDisableCfg.Enabled && !templateCfg.EnableDisableCfg.Disabled)
					{
						logRepositoryRetentionPolicyTemplateIdsCfg.Clear();
						logRepositoryRetentionPolicyTemplateIdsCfg.AddId(templateCfg.Id);
					}
				}
			}
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Compares the name case-sensitively, unlike the case-insensitive lookups in
		/// EventLogConsolidationTemplateCfg.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (this == obj) return true;

			LogCfg cfg = obj as LogCfg;
			if (cfg == null) return false;

			if (this.name != cfg.name) return false;
			if (this.isMsAppLog != cfg.isMsAppLog) return false;

			if (this.consolidationFilterId != cfg.consolidationFilterId) return false;
			if (this.initialDays != cfg.initialDays) return false;
			if (this.clear != cfg.clear) return false;

			if (!faaCfgCollection.Equals(cfg.faaCfgCollection)) return false;

			if (!this.logRepositoryRetentionPolicyTemplateIdsCfg.Equals(cfg.logRepositoryRetentionPolicyTemplateIdsCfg)) return false;

			return true;
		}

		/// <summary>
		/// Uses only the base hash, so logs that differ only in their own fields share a hash code.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
