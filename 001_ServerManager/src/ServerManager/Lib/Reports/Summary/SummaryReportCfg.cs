/*
 * Holds the settings of a summary report and turns them into report rows. The report is a set of
 * host and template pairs, each later paired with a monitor result. The settings are the selected
 * template groups and templates, whether monitors are run, the grouping order and two hide flags.
 * The settings are read and written in a versioned binary layout after the base report data.
 * `SummaryReportItems` builds the pairs from the report's hosts and the selected templates. The
 * two `Execute` methods optionally run a monitor per pair and then filter the rows by the hide
 * flags. The per-monitor `Sort...` methods flatten each result into rows for the report pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.DiskMonitors.Defrag;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;
using ServerManager.Lib.Monitors.DiskMonitors.Smart;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;
using ServerManager.Lib.Monitors.DigitalSignatureExpiration;
using ServerManager.Lib.Monitors.AccountLockout;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;
using ServerManager.Lib.Templates.ServerMonitors.Memory;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Reports.Summary
{
	/// <summary>
	/// Summary report settings layered on the base report configuration. The `reportCfg` passed to
	/// each constructor supplies the assigned hosts, schedule and completion actions used here.
	/// </summary>
	[Serializable()]
	public class SummaryReportCfg : BaseReportCfg
	{
		#region Fields

		/// <summary>
		/// When true, `Execute()` runs a fresh monitor for every report item before building the
		/// report; when false, items keep whatever result they already carry.
		/// </summary>
		bool execute = false;
		/// <summary>
		/// Template groups picked for this report; each group expands to its template tree in
		/// `GetAssignedTemplateTree`.
		/// </summary>
		FkIdsCfg templateGroupsCfg;
		/// <summary>
		/// Templates picked one by one, merged with the group-expanded templates in
		/// `GetAssignedTemplateTree`.
		/// </summary>
		FkIdsCfg templatesCfg;
		/// <summary>
		/// Chooses the sort keys applied at the end of `SummaryReportItems`; it is stored as a
		/// single byte in the binary layout.
		/// </summary>
		protected GroupBys groupBy;
		/// <summary>
		/// Hide flags used by `FilterItems`, `QueryAddResult` and every `Sort...` method;
		/// information states include Initialized, Clear, Disabled and OK as well as Information.
		/// </summary>
		bool hideInformationItems;
		bool hideErrorItems;

		/// <summary>
		/// Version byte written after the base data; the reading constructor accepts only this
		/// value.
		/// </summary>
		const byte VERSION_1 = 1;

		/// <summary>
		/// Monitor currently being run by one of the `Execute` methods, kept so `SignalStop` can
		/// pass the stop request on; it is not serialized and is reset to null at the start of each
		/// run.
		/// </summary>
		[NonSerialized()]
		BaseMonitor monitor = null;

		/// <summary>
		/// Per-template-type display options, at most one per type through `GetTemplateOptionsCfg`.
		/// The list is pruned in `SerializeOut` to the types of the templates still assigned.
		/// </summary>
		List<BaseSummaryReportTemplateOptionsCfg> templateOptionsCfgs = new List<BaseSummaryReportTemplateOptionsCfg>();

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Creates a new report configuration with defaults. The property setters in
		/// `SetDefaultValues` already mark it dirty, and it is then also flagged new so the first
		/// save is recognised.
		/// </summary>
		public SummaryReportCfg(ReportCfg reportCfg) : base(reportCfg)
		{
			SetDefaultValues();

			isNew = true;
			isDirty = true;
		}

		/// <summary>
		/// Copy constructor. The id sets are rebuilt through `FkIdsCfg`'s copy constructor.
		/// `ToList` gives a new options list that still holds the same option objects as the
		/// source.
		/// </summary>
		public SummaryReportCfg(ReportCfg reportCfg, SummaryReportCfg cfg) : base(reportCfg, cfg)
		{
			templateGroupsCfg = new FkIdsCfg(cfg.TemplateGroupsCfg);
			templatesCfg = new FkIdsCfg(cfg.TemplatesCfg);
			execute = cfg.ExecuteMonitor;
			groupBy = cfg.GroupBy;
			hideInformationItems = cfg.HideInformationItems;
			hideErrorItems = cfg.HideErrorItems;
			templateOptionsCfgs = cfg.TemplateOptionsCfgs.ToList();
		}

		/// <summary>
		/// Reads the layout written by `SerializeOut`. After the base data come a version byte and
		/// two id sets. Then come the execute flag, a group-by byte and the two hide flags. Last is
		/// a ushort count followed by a ushort template type and its payload for each options
		/// entry.
		/// </summary>
		public SummaryReportCfg(ReportCfg reportCfg, BinaryReader br) : base(reportCfg, br)
		{
			byte version = br.ReadByte();

			// Version 0 and anything newer than `VERSION_1` are rejected, so a file from a newer
			// layout fails loudly instead of being misread.
			if (version > VERSION_1 || version == 0)
				throw new Exception("SummaryReportCfg: Invalid version");

			templateGroupsCfg = new FkIdsCfg(br);
			templatesCfg = new FkIdsCfg(br);
			execute = br.ReadBoolean();
			groupBy = (GroupBys)br.ReadByte();
			hideInformationItems = br.ReadBoolean();
			hideErrorItems = br.ReadBoolean();

			ushort count1 = br.ReadUInt16();
			for (ushort i = 0; i < count1; ++i)
			{
				// The field initializer has already created `templateOptionsCfgs` before this body
				// runs, so entries can be appended directly; entries for which the factory returns
				// null are dropped.
				BaseSummaryReportTemplateOptionsCfg cfg = ReportFactory.CreateSummaryReportTemplateOptionsCfg((TemplateTypes)br.ReadUInt16(), br);
				if (cfg != null)
					templateOptionsCfgs.Add(cfg);
			}
		}

		#endregion Constructors

		#region Properties

		public override ReportTypes Type
		{
			get { return ReportTypes.Summary; }
		}

		public override IReportDefinition Definition
		{
			get { return new SummaryDefinition(); }
		}

		/// <summary>
		/// The configuration counts as changed if the base data or either id set reports a change.
		/// It also counts as changed if any options entry reports a change or a setter in this
		/// class set the local flag.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty)
					return true;

				if (templateGroupsCfg.IsDirty)
					return true;

				if (templatesCfg.IsDirty)
					return true;

				foreach (BaseSummaryReportTemplateOptionsCfg options in templateOptionsCfgs)
					if (options.IsDirty)
						return true;

				return isDirty;
			}
		}

		public FkIdsCfg TemplateGroupsCfg
		{
			get { return templateGroupsCfg; }
			// Unlike the scalar setters below, this marks the configuration dirty on every
			// assignment, even when the same object is assigned again.
			set
			{
				templateGroupsCfg = value;
				isDirty = true;
			}
		}

		public FkIdsCfg TemplatesCfg
		{
			get { return templatesCfg; }
			set
			{
				templatesCfg = value;
				isDirty = true;
			}
		}

		public bool ExecuteMonitor
		{
			get { return execute; }
			set
			{
				if (execute != value)
				{
					execute = value;
					isDirty = true;
				}
			}
		}

		public GroupBys GroupBy
		{
			get { return groupBy; }
			set
			{
				if (groupBy != value)
				{
					groupBy = value;
					isDirty = true;
				}
			}
		}

		public bool HideInformationItems
		{
			get { return hideInformationItems; }
			set
			{
				if (hideInformationItems != value)
				{
					hideInformationItems = value;
					isDirty = true;
				}
			}
		}

		public bool HideErrorItems
		{
			get { return hideErrorItems; }
			set
			{
				if (hideErrorItems != value)
				{
					hideErrorItems = value;
					isDirty = true;
				}
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Resets every setting through its property. Each setter marks the object dirty if its
		/// value changes, and the two id-set setters mark it dirty unconditionally. The options
		/// list is emptied.
		/// </summary>
		public override void SetDefaultValues()
		{
			TemplateGroupsCfg = new FkIdsCfg();
			TemplatesCfg = new FkIdsCfg();
			ExecuteMonitor = false;
			GroupBy = GroupBys.Host; ;
			HideInformationItems = false;
			HideErrorItems = false;

			templateOptionsCfgs.Clear();

			// The default schedule is looked up by display name; when no schedule with that name
			// exists, the report's schedule id is left as it was.
			ScheduleCfg schedule = Dats.SchedulesDat.GetItem("Every Day at 06:00");
			if (schedule != null)
				reportCfg.ScheduleId = schedule.Id;
		}

		/// <summary>
		/// Union of hosts reached through the report's assigned host groups (expanded with their
		/// host trees) and the directly assigned hosts. Group hosts come first, then direct hosts;
		/// duplicates are skipped with `List.Contains`, and ids no longer found are ignored.
		/// </summary>
		public List<HostCfg> AssignedHosts
		{
			get
			{
				List<HostCfg> list = new List<HostCfg>();

				foreach (uint id in reportCfg.AssignedHostGroupIds)
				{
					HostGroupCfg cfg = reportCfg.Dats.HostGroupsDat.GetItem(id) as HostGroupCfg;
					if (cfg != null)
						foreach (HostCfg hostCfg in cfg.GetAssignedHostTree())
							if (!list.Contains(hostCfg))
								list.Add(hostCfg);
				}

				foreach (uint id in reportCfg.AssignedHostIds)
				{
					HostCfg hostCfg = reportCfg.Dats.HostsDat.GetItem(id);
					if (hostCfg != null)
						if (!list.Contains(hostCfg))
							list.Add(hostCfg);
				}

				return list;
			}
		}

		/// <summary>
		/// Templates the report covers, resolved against `AssignedHosts` in three cases. With no
		/// templates selected, it is every template assigned to any host. With no hosts, it is each
		/// selected template that has at least one host in its host tree. With both, it is the
		/// intersection.
		/// </summary>
		public List<TemplateCfg> AssignedTemplates
		{
			get
			{
				List<TemplateCfg> list = new List<TemplateCfg>();
				List<HostCfg> assignedHosts = AssignedHosts;

				List<TemplateCfg> assignedTemplates = GetAssignedTemplateTree(false);

				if (assignedTemplates.Count == 0)
				{
					foreach (HostCfg hostCfg in assignedHosts)
						foreach (TemplateCfg tCfg in hostCfg.GetAssignedTemplateTree())
							if (!list.Contains(tCfg))
								list.Add(tCfg);
				}
				else if (assignedHosts.Count == 0)
				{
					// A template whose host tree is empty never enters the inner loop, so it is
					// not added; a template with several hosts is added once thanks to the
					// `Contains` check.
					foreach (TemplateCfg tCfg in assignedTemplates)
						foreach (HostCfg hostCfg in tCfg.GetAssignedHostTree())
							if (!list.Contains(tCfg))
								list.Add(tCfg);
				}
				else
				{
					foreach (HostCfg hostCfg in assignedHosts)
						foreach (TemplateCfg tCfg in hostCfg.GetAssignedTemplateTree())
							if (assignedTemplates.Contains(tCfg))
								if (!list.Contains(tCfg))
									list.Add(tCfg);
				}

				return list;
			}
		}

		/// <summary>
		/// Adds the template's id to the directly selected templates and marks the configuration
		/// dirty only when the id was not already present, so repeated calls are harmless.
		/// </summary>
		public void AssignTemplateCfg(TemplateCfg templateCfg)
		{
			if (!templatesCfg.ContainsId(templateCfg.Id))
			{
				templatesCfg.AddId(templateCfg.Id);
				isDirty = true;
			}
		}

		/// <summary>
		/// Returns the options entry for a template type, creating and storing one through the
		/// factory on first request. When the factory has no options class for the type it returns
		/// null and nothing is stored. Callers below fall back to a fresh default object in that
		/// case.
		/// </summary>
		public BaseSummaryReportTemplateOptionsCfg GetTemplateOptionsCfg(TemplateTypes type)
		{
			foreach (BaseSummaryReportTemplateOptionsCfg cfg in templateOptionsCfgs)
			{
				if (cfg.Type == type)
					return cfg;
			}

			BaseSummaryReportTemplateOptionsCfg options = ReportFactory.CreateSummaryReportTemplateOptionsCfg(type);
			if (options != null)
			{
				templateOptionsCfgs.Add(options);
				return options;
			}

			return null;
		}

		/// <summary>
		/// Writes the layout read by the stream constructor, in the same field order. It also
		/// removes options entries whose template type matches none of the currently assigned
		/// templates. That removal changes the in-memory list, not just the written copy.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_1);

			templateGroupsCfg.SerializeOut(bw);
			templatesCfg.SerializeOut(bw);
			bw.Write(execute);
			bw.Write((byte)groupBy);
			bw.Write(hideInformationItems);
			bw.Write(hideErrorItems);

			// Example: with options for Cpu and DiskSpace but only Cpu templates assigned, the
			// DiskSpace entry is removed and a count of 1 is written.
			List<TemplateCfg> assignedTemplates = GetAssignedTemplates();
			// Iterating over a copy allows `Remove` on the real list inside the loop; removing
			// from the list being enumerated would throw.
			List<BaseSummaryReportTemplateOptionsCfg> snapshot = templateOptionsCfgs.ToList();
			foreach (BaseSummaryReportTemplateOptionsCfg optionsCfg in snapshot)
			{
				bool foundIt = false;
				foreach (TemplateCfg assignedTemplate in assignedTemplates)
				{
					if (assignedTemplate.BaseCfg.Type == optionsCfg.Type)
					{
						foundIt = true;
						break;
					}
				}

				if (!foundIt)
					templateOptionsCfgs.Remove(optionsCfg);

			}

			bw.Write((ushort)templateOptionsCfgs.Count);
			foreach (BaseSummaryReportTemplateOptionsCfg cfg in templateOptionsCfgs)
			{
				bw.Write((ushort)cfg.Type);
				cfg.SerializeOut(bw);
			}

			// A successful write clears the new and dirty flags of this level; nested objects keep
			// their own dirty state.
			isNew = false;
			isDirty = false;
		}

        #region Properties and Functions for SMP
		public List<BaseSummaryReportTemplateOptionsCfg> TemplateOptionsCfgs
		{
			get { return templateOptionsCfgs; }
		}

		/// <summary>
		/// Host tree of the underlying report. With `hideDisabled`, a host is kept only when
		/// `Enabled` is true and `Disabled` is false.
		/// </summary>
		List<HostCfg> GetAssignedHostTree(bool hideDisabled)
		{
			List<HostCfg> list = new List<HostCfg>();

			foreach (HostCfg cfg in reportCfg.GetAssignedHostTree())
				if (!hideDisabled || (cfg.EnableDisableCfg.Enabled && !cfg.EnableDisableCfg.Disabled))
					if (!list.Contains(cfg))
						list.Add(cfg);

			return list;
		}

		/// <summary>
		/// Templates from the selected groups' trees followed by the directly selected templates,
		/// without duplicates. With `hideDisabled`, the same both-flags test as for hosts applies.
		/// </summary>
		List<TemplateCfg> GetAssignedTemplateTree(bool hideDisabled)
		{
			List<TemplateCfg> list = new List<TemplateCfg>();

			foreach (TemplateGroupCfg cfg in Dats.TemplateGroupsDat.GetItems(templateGroupsCfg.Ids))
				foreach (TemplateCfg tCfg in cfg.GetAssignedTemplateTree())
					if (!hideDisabled || (tCfg.EnableDisableCfg.Enabled && !tCfg.EnableDisableCfg.Disabled))
						if (!list.Contains(tCfg))
							list.Add(tCfg);

			foreach (TemplateCfg cfg in Dats.TemplatesDat.GetItems(templatesCfg.Ids))
				if (!hideDisabled || (cfg.EnableDisableCfg.Enabled && !cfg.EnableDisableCfg.Disabled))
					if (!list.Contains(cfg))
						list.Add(cfg);

			return list;
		}

		/// <summary>
		/// Same three-case resolution as `AssignedTemplates`, but the hosts come from the
		/// underlying report's host tree. Disabled hosts and templates are included, so options for
		/// disabled templates survive `SerializeOut`.
		/// </summary>
		List<TemplateCfg> GetAssignedTemplates()
		{
			List<TemplateCfg> list = new List<TemplateCfg>();
			List<HostCfg> assignedHosts = GetAssignedHostTree(false);

			List<TemplateCfg> assignedTemplates = GetAssignedTemplateTree(false);

			if (assignedTemplates.Count == 0)
			{
				foreach (HostCfg hostCfg in assignedHosts)
					foreach (TemplateCfg tCfg in hostCfg.GetAssignedTemplateTree())
						if (!list.Contains(tCfg))
							list.Add(tCfg);
			}
			else if (assignedHosts.Count == 0)
			{
				foreach (TemplateCfg tCfg in assignedTemplates)
					foreach (HostCfg hostCfg in tCfg.GetAssignedHostTree())
						if (!list.Contains(tCfg))
							list.Add(tCfg);
			}
			else
			{
				foreach (HostCfg hostCfg in assignedHosts)
					foreach (TemplateCfg tCfg in hostCfg.GetAssignedTemplateTree())
						if (assignedTemplates.Contains(tCfg))
							if (!list.Contains(tCfg))
								list.Add(tCfg);
			}

			return list;
		}

		/// <summary>
		/// Sets the base stop flag and also stops the monitor currently running, so a long monitor
		/// run can end without waiting for the next item.
		/// </summary>
		public override void SignalStop()
		{
			base.SignalStop();

			if (monitor != null)
				monitor.SignalStop();
		}

		/// <summary>
		/// Builds one item per host and template pair using only enabled hosts and templates. The
		/// pairs are deduplicated by the item's `HashCode`, where the first pair wins. They are
		/// then ordered by `groupBy`; an unrecognised `groupBy` value yields null rather than a
		/// list.
		/// </summary>
		public virtual List<SummaryReportItem> SummaryReportItems
		{
			get
			{
				Dictionary<ulong, SummaryReportItem> dict = new Dictionary<ulong, SummaryReportItem>();
				List<HostCfg> hosts = GetAssignedHostTree(true);

				//
				// assigned templates can be empty, in which case
				// we need to look for individual host-template
				// records
				//
				List<TemplateCfg> templates = GetAssignedTemplateTree(true);

				if (templates.Count == 0)
				{

					// No templates selected: every enabled template assigned to each enabled host.
					// The host's own template tree is not pre-filtered, so the enabled test is
					// repeated here.
					foreach (HostCfg hostCfg in hosts)
					{
						foreach (TemplateCfg tCfg in hostCfg.GetAssignedTemplateTree())
						{
							if (tCfg.EnableDisableCfg.Enabled && !tCfg.EnableDisableCfg.Disabled)
							{
								SummaryReportItem itemNew = new SummaryReportItem(hostCfg, tCfg);
								if (!dict.ContainsKey(itemNew.HashCode))
									dict.Add(itemNew.HashCode, itemNew);
							}
						}
					}
				}
				else if (hosts.Count == 0)
				{
					// No hosts resolved: every enabled host found in each selected template's host
					// tree. These hosts bypass `GetAssignedHostTree`, so they are checked here.
					foreach (TemplateCfg tCfg in templates)
					{
						foreach (HostCfg hostCfg in tCfg.GetAssignedHostTree())
						{
							if (hostCfg.EnableDisableCfg.Enabled && !hostCfg.EnableDisableCfg.Disabled)
							{
								SummaryReportItem itemNew = new SummaryReportItem(hostCfg, tCfg);
								if (!dict.ContainsKey(itemNew.HashCode))
									dict.Add(itemNew.HashCode, itemNew);
							}
						}
					}

				}
				else
				{

					// Both sides present: only pairs where a host's assigned template is also in
					// the selected, already enabled-filtered template set.
					foreach (HostCfg hostCfg in hosts)
					{
						foreach (TemplateCfg tCfg in hostCfg.GetAssignedTemplateTree())
						{
							if (templates.Contains(tCfg))
							{
								SummaryReportItem itemNew = new SummaryReportItem(hostCfg, tCfg);
								if (!dict.ContainsKey(itemNew.HashCode))
									dict.Add(itemNew.HashCode, itemNew);
							}
						}
					}
				}

				switch (groupBy)
				{
				// Example: hosts B and A with templates Disk and Cpu under Host grouping give
				// A/Cpu, A/Disk, B/Cpu, B/Disk; Template grouping gives A/Cpu, B/Cpu, A/Disk,
				// B/Disk.
				case GroupBys.Host: return
					dict.Values.OrderBy(i => i.HostCfg.ShortDisplay).ThenBy(i => i.TemplateCfg.Name).ToList();
				case GroupBys.Template: return
					dict.Values.OrderBy(i => i.TemplateCfg.Name).ThenBy(i => i.HostCfg.ShortDisplay).ToList();
				case GroupBys.TemplateType: return
					dict.Values.OrderBy(i => i.TemplateCfg.BaseCfg.Type).ThenBy(i => i.HostCfg.ShortDisplay).ToList();
				default: return null;
				}
			}
		}
        #endregion

		#region Fire() and related functions
		
		/// <summary>
		/// Scheduled run. It builds the items and, if `execute` is set, runs a monitor per item. It
		/// then passes the filtered items to each completion action and fires subscriptions. Any
		/// exception, including cancellation, is captured in the returned result instead of
		/// propagating.
		/// </summary>
		public override ReportResult Execute()
		{
			signalStop = false;
			monitor = null;
			ReportResult result = new ReportResult();

            try
            {
                List<SummaryReportItem> source = SummaryReportItems;
				SummaryReportActionData mcad;

                if (execute == true)
                {
                    foreach (SummaryReportItem item in source)
                    {
                        // Each item gets a new monitor stored in `monitor` before it runs, so a
                        // concurrent `SignalStop` reaches the one in progress. The stop flag is
                        // checked only after an item finishes.
                        monitor = TemplateFactory.CreateMonitor(item.HostCfg, item.TemplateCfg, DateTime.Now, null);
                        item.Container = monitor;
                        if (monitor.TemplateCfg.BaseCfg.SupportsReportExecution)
                            item.Result = monitor.Execute(false, true, false);
                        if (signalStop)
                            throw new Exception(CANCELED_MSG);
                    }
                }
					
				// The action data is built from the full item list, but only the filtered items
				// are handed to actions and subscriptions.
				mcad = new SummaryReportActionData(Dats);

				mcad.SummaryReportCfg = this;
				mcad.Items = FilterItems(source);
				mcad.ShortMessage = string.Format("Completed at {0}", DateTime.Now.ToString());

				foreach (uint actionId in reportCfg.CompleteActionIdsCfg.Ids)
				{
					// Cancellation is checked before each action and thrown outside the inner try,
					// so it ends the whole run through the outer catch. A failing action is only
					// reported through `Status`, and the next action still runs.
					if (signalStop)
						throw new Exception(CANCELED_MSG);

					try
					{
						mcad.ActionId = actionId;
						ActionCfg actionCfg = Dats.ActionsDat.GetItem(actionId);
						if (actionCfg != null)
							actionCfg.Execute(mcad, Dats.CommonHtmlTemplatesDat.SummaryReport.FullPath, this);
					}

					catch (Exception e)
					{
						Status(Priority.Error, string.Format("Unable to fire action.  {0}", e.Message));
					}
				}

				//
				// now handle summary subscription
				//
				SummaryReportSubscriptions.Fire(reportCfg, mcad.Items, execute);
			}

			catch (Exception e)
			{
				result.Exception = e;
			}

			return result;
		}

		/// <summary>
		/// Filters the freshly built items without running any monitor, so each item shows whatever
		/// result it already holds.
		/// </summary>
		public List<SummaryReportItem> GetCachedResults()
		{
			return FilterItems(SummaryReportItems);
		}

		/// <summary>
		/// Interactive run for a client command. Each monitor is tagged with the command id and
		/// observer before it runs. Items whose template cannot run in a report load a stored
		/// result instead. A cancellation exception propagates to the caller here, because this
		/// method has no catch.
		/// </summary>
		public List<SummaryReportItem> Execute(ushort commandId, IClientObserver uiMonitorObserver)
		{
			signalStop = false;
			monitor = null;
			List<SummaryReportItem> list = SummaryReportItems;

			if (list.Count > 0)
			{
				foreach (SummaryReportItem item in list)
				{
					if (signalStop)
						throw new Exception(CANCELED_MSG);

					monitor = TemplateFactory.CreateMonitor(item.HostCfg, item.TemplateCfg, DateTime.Now, null);
					monitor.UIMonitorObserver = uiMonitorObserver;
					monitor.CommandId = commandId;
					item.Container = monitor;
					if (monitor.TemplateCfg.BaseCfg.SupportsReportExecution)
						item.Result = monitor.Execute(false, true, false);
					else
						item.LoadResult();
				}
			}

			return FilterItems(list);
		}

		/// <summary>
		/// Drops whole items by their overall state according to the hide flags and trims the kept
		/// items' child results the same way. When neither flag is set, the same list instance is
		/// returned unchanged.
		/// </summary>
		public List<SummaryReportItem> FilterItems(List<SummaryReportItem> items)
		{
			if (hideInformationItems || hideErrorItems)
			{
				List<SummaryReportItem> list = new List<SummaryReportItem>();

				foreach (SummaryReportItem item in items)
				{
					bool add = true;

					// States up to Information are information items, as inside a collection result.
					switch (item.Result.MonitorState)
					{
						// Any state not listed in this switch is kept regardless of both flags.
						case MonitorStates.Initialized: case MonitorStates.Clear: case MonitorStates.Disabled: case MonitorStates.OK:
						case MonitorStates.Information:
							if (hideInformationItems)
								add = false;
							break;

						case MonitorStates.Error:
							if (hideErrorItems)
								add = false;
							break;
					}

					if (add)
					{
						item.FilterResultItems(hideInformationItems, hideErrorItems);
						list.Add(item);
					}
				}

				return list;
			}
			else
				return items;
		}

		/// <summary>
		/// Applies the same hide rules to one state. States above Information other than Error are
		/// always kept.
		/// </summary>
		public bool QueryAddResult(MonitorStates monitorState)
		{
			// Initialized counts as information, so the placeholder rows built below with that
			// state disappear whenever information items are hidden.
			switch (monitorState)
			{
				case MonitorStates.Initialized: case MonitorStates.Clear: case MonitorStates.Disabled: case MonitorStates.OK:
				case MonitorStates.Information:
					if (hideInformationItems)
						return false;
					break;

				case MonitorStates.Error:
					if (hideErrorItems)
						return false;
					break;
			}

			return true;
		}

		/// <summary>
		/// Keeps every item with a `CpuResult`; items carrying any other result are kept only while
		/// information items are shown. The kept items are sorted according to the stored Cpu
		/// options, or the options defaults when no Cpu options exist.
		/// </summary>
		public List<SummaryReportItem> SortCpuSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<SummaryReportItem> sortedItems = new List<SummaryReportItem>();
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				if (summaryReportItem.Result is CpuResult)
					sortedItems.Add(summaryReportItem);
				else
				{
					if (!hideInformationItems)
						sortedItems.Add(summaryReportItem);
				}
			}

			CpuSummaryReportTemplateOptionsCfg options = GetTemplateOptionsCfg(TemplateTypes.Cpu) as CpuSummaryReportTemplateOptionsCfg;
			if (options == null)
				options = new CpuSummaryReportTemplateOptionsCfg();
			switch (options.SortBy)
			{
				case CpuSummarySortableColumns.Name:
					if (options.SortOrder == SortOrders.Ascending)
						sortedItems = sortedItems.OrderBy(i => i.HostCfg.ShortDisplay).ToList();
					else
						sortedItems = sortedItems.OrderByDescending(i => i.HostCfg.ShortDisplay).ToList();
					break;

				// Free and used share one measurement, so ascending by percent free is expressed
				// as descending average load and vice versa.
				case CpuSummarySortableColumns.PercentFree:
					if (options.SortOrder == SortOrders.Ascending)
						sortedItems = sortedItems.OrderByDescending(i => ((CpuResult)i.Result).AverageLoad).ToList();
					else
						sortedItems = sortedItems.OrderBy(i => ((CpuResult)i.Result).AverageLoad).ToList();
					break;

				case CpuSummarySortableColumns.PercentUsed:
					if (options.SortOrder == SortOrders.Ascending)
						sortedItems = sortedItems.OrderBy(i => ((CpuResult)i.Result).AverageLoad).ToList();
					else
						sortedItems = sortedItems.OrderByDescending(i => ((CpuResult)i.Result).AverageLoad).ToList();
					break;
			}

			return sortedItems;
		}
		
		/// <summary>
		/// Same selection and option-driven sorting as the Cpu version, using `MemoryResult` and
		/// its `Load` value; percent free is again handled as the inverse order of load.
		/// </summary>
		public List<SummaryReportItem> SortMemorySummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<SummaryReportItem> sortedItems = new List<SummaryReportItem>();
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				if (summaryReportItem.Result is MemoryResult)
					sortedItems.Add(summaryReportItem);
				else
				{
					if (!hideInformationItems)
						sortedItems.Add(summaryReportItem);
				}
			}

			MemorySummaryReportTemplateOptionsCfg options = GetTemplateOptionsCfg(TemplateTypes.Memory) as MemorySummaryReportTemplateOptionsCfg;
			if (options == null)
				options = new MemorySummaryReportTemplateOptionsCfg();
			switch (options.SortBy)
			{
				case MemorySummarySortableColumns.Name:
					if (options.SortOrder == SortOrders.Ascending)
						sortedItems = sortedItems.OrderBy(i => i.HostCfg.ShortDisplay).ToList();
					else
						sortedItems = sortedItems.OrderByDescending(i => i.HostCfg.ShortDisplay).ToList();
					break;
					
				case MemorySummarySortableColumns.PercentFree:
					if (options.SortOrder == SortOrders.Ascending)
						sortedItems = sortedItems.OrderByDescending(i => ((MemoryResult)i.Result).Load).ToList();
					else
						sortedItems = sortedItems.OrderBy(i => ((MemoryResult)i.Result).Load).ToList();
					break;
					
				case MemorySummarySortableColumns.PercentUsed:
					if (options.SortOrder == SortOrders.Ascending)
						sortedItems = sortedItems.OrderBy(i => ((MemoryResult)i.Result).Load).ToList();
					else
						sortedItems = sortedItems.OrderByDescending(i => ((MemoryResult)i.Result).Load).ToList();
					break;
			}
			
			return sortedItems;
		}
		
		/// <summary>
		/// Flattens defrag results into one row per result item, keeping each item that passes
		/// `QueryAddResult`. A result with no items gives one row carrying its overall state and
		/// message, unfiltered. An item without a defrag result gives an Initialized placeholder
		/// unless information items are hidden. The order follows the input; no sort is applied.
		/// </summary>
		public List<DefragSortContainer> SortDefragSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<DefragSortContainer> sortedItems = new List<DefragSortContainer>();
			
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				DefragResult defragResult = summaryReportItem.Result as DefragResult;
				if (defragResult != null)
				{
					if (defragResult.Items.Count == 0)
					{
						DefragResultItem item = new DefragResultItem();
						item.MonitorState = defragResult.MonitorState;
						item.Message = defragResult.Message;
						sortedItems.Add(new DefragSortContainer(summaryReportItem, item));
					}
					else
					{
						foreach (DefragResultItem defragResultItem in defragResult.Items)
						{
							if (QueryAddResult(defragResultItem.MonitorState))
								sortedItems.Add(new DefragSortContainer(summaryReportItem, defragResultItem));
						}
					}
				}
				else
				{
					if (!hideInformationItems)
					{
						DefragResultItem item = new DefragResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new DefragSortContainer(summaryReportItem, item));
					}
				}
			}
				
			return sortedItems;
		}
		
		/// <summary>
		/// Same flattening as the defrag version for directory cleaner results: child items are
		/// filtered, an empty result gives one state-and-message row, and a missing result gives an
		/// Initialized placeholder.
		/// </summary>
		public List<DirectoryCleanerSortContainer> SortDirectoryCleanerSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<DirectoryCleanerSortContainer> sortedItems = new List<DirectoryCleanerSortContainer>();
			
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				DirectoryCleanerResult directoryCleanerResult = summaryReportItem.Result as DirectoryCleanerResult;
				
				if (directoryCleanerResult != null)
				{
					if (directoryCleanerResult.Items.Count == 0)
					{
						DirectoryCleanerResultItem item = new DirectoryCleanerResultItem();
						item.MonitorState = directoryCleanerResult.MonitorState;
						item.Message = directoryCleanerResult.Message;
						sortedItems.Add(new DirectoryCleanerSortContainer(summaryReportItem, item));
					}
					else
					{
						foreach (DirectoryCleanerResultItem directoryCleanerResultItem in directoryCleanerResult.Items)
						{
							if (QueryAddResult(directoryCleanerResultItem.MonitorState))
								sortedItems.Add(new DirectoryCleanerSortContainer(summaryReportItem, directoryCleanerResultItem));
						}
					}
				}
				else
				{
					if (!hideInformationItems)
					{
						DirectoryCleanerResultItem item = new DirectoryCleanerResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new DirectoryCleanerSortContainer(summaryReportItem, item));
					}
				}
			}
				
			return sortedItems;
		}
		
		/// <summary>
		/// Flattening for file consolidation results. When items exist, the result's `Target` entry
		/// is listed first, subject to the same state filter, followed by each filtered item.
		/// </summary>
		public List<FileConsolidationSortContainer> SortFileConsolidationSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<FileConsolidationSortContainer> sortedItems = new List<FileConsolidationSortContainer>();
			
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				FileConsolidationResult fileConsolidationResult = summaryReportItem.Result as FileConsolidationResult;
				if (fileConsolidationResult != null)
				{
					if (fileConsolidationResult.Items.Count == 0)
					{
						FileConsolidationResultItem item = new FileConsolidationResultItem();
						item.MonitorState = fileConsolidationResult.MonitorState;
						item.Message = fileConsolidationResult.Message;
						sortedItems.Add(new FileConsolidationSortContainer(summaryReportItem, item));
					}
					else
					{
						if (QueryAddResult(fileConsolidationResult.Target.MonitorState))
							sortedItems.Add(new FileConsolidationSortContainer(summaryReportItem, fileConsolidationResult.Target));
						
						foreach (FileConsolidationResultItem fileConsolidationResultItem in fileConsolidationResult.Items)
						{
							if (QueryAddResult(fileConsolidationResultItem.MonitorState))
								sortedItems.Add(new FileConsolidationSortContainer(summaryReportItem, fileConsolidationResultItem));
						}
					}
				}
				else
				{
					if (!hideInformationItems)
					{
						FileConsolidationResultItem item = new FileConsolidationResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new FileConsolidationSortContainer(summaryReportItem, item));
					}
				}
			}
				
			return sortedItems;
		}
		
		/// <summary>
		/// Flattens directory size results with the same three cases as the others, then hands the
		/// rows to the private overload, which sorts them by the stored directory size options.
		/// </summary>
		public List<DirectorySizeSortContainer> SortDirectorySizeSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<DirectorySizeSortContainer> sortedItems = new List<DirectorySizeSortContainer>();
			
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				DirectorySizeResult directorySizeResult = summaryReportItem.Result as DirectorySizeResult;
				
				if (directorySizeResult != null)
				{
					if (directorySizeResult.Items.Count == 0)
					{
						DirectorySizeResultItem item = new DirectorySizeResultItem();
						item.MonitorState = directorySizeResult.MonitorState;
						item.Message = directorySizeResult.Message;
						sortedItems.Add(new DirectorySizeSortContainer(summaryReportItem, item));
					}
					else
					{
						foreach (DirectorySizeResultItem directorySizeResultItem in directorySizeResult.Items)
						{
							if (QueryAddResult(directorySizeResultItem.MonitorState))
								sortedItems.Add(new DirectorySizeSortContainer(summaryReportItem, directorySizeResultItem));
						}
					}
				}
				else
				{	
					if (!hideInformationItems)
					{
						DirectorySizeResultItem item = new DirectorySizeResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new DirectorySizeSortContainer(summaryReportItem, item));
					}
				}
			}

			return SortDirectorySizeSummaryReportItems(sortedItems);
		}

		/// <summary>
		/// Sorts by the single option column in the chosen direction; options missing for the type
		/// fall back to a default options object.
		/// </summary>
		List<DirectorySizeSortContainer> SortDirectorySizeSummaryReportItems(List<DirectorySizeSortContainer> items)
		{
			DirectorySizeSummaryReportTemplateOptionsCfg options = GetTemplateOptionsCfg(TemplateTypes.DirectorySize) as DirectorySizeSummaryReportTemplateOptionsCfg;
			if (options == null)
				options = new DirectorySizeSummaryReportTemplateOptionsCfg();
			switch (options.SortBy)
			{
				case DirectorySummarySortableColumns.Path:
					if (options.SortOrder == SortOrders.Ascending)
						items = items.OrderBy(i => i.DirectorySizeItemResult.Key).ThenBy(i => i.DirectorySizeItemResult.Key).ToList();
					else
						items = items.OrderByDescending(i => i.DirectorySizeItemResult.Key).ThenByDescending(i => i.DirectorySizeItemResult.Key).ToList();
					break;

				case DirectorySummarySortableColumns.Size:
					if (options.SortOrder == SortOrders.Ascending)
						items = items.OrderBy(i => i.DirectorySizeItemResult.DirectorySize).ToList();
					else
						items = items.OrderByDescending(i => i.DirectorySizeItemResult.DirectorySize).ToList();
					break;

				case DirectorySummarySortableColumns.FileCount:
					if (options.SortOrder == SortOrders.Ascending)
						items = items.OrderBy(i => i.DirectorySizeItemResult.FileCount).ToList();
					else
						items = items.OrderByDescending(i => i.DirectorySizeItemResult.FileCount).ToList();
					break;

				case DirectorySummarySortableColumns.SubDirectoryCount:
					if (options.SortOrder == SortOrders.Ascending)
						items = items.OrderBy(i => i.DirectorySizeItemResult.SubDirectoryCount).ToList();
					else
						items = items.OrderByDescending(i => i.DirectorySizeItemResult.SubDirectoryCount).ToList();
					break;
			}
			return items;
		}

		/// <summary>
		/// Flattens disk space results with the same three cases, then sorts them through the
		/// private overload below.
		/// </summary>
		public List<DiskSpaceSortContainer> SortDiskSpaceSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<DiskSpaceSortContainer> sortedItems = new List<DiskSpaceSortContainer>();
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				DiskSpaceResult diskSpaceResult = summaryReportItem.Result as DiskSpaceResult;
				
				if (diskSpaceResult != null)
				{
					if (diskSpaceResult.Items.Count == 0)
					{	
						DiskSpaceResultItem item = new DiskSpaceResultItem();
						item.MonitorState = diskSpaceResult.MonitorState;
						item.Message = diskSpaceResult.Message;
						sortedItems.Add(new DiskSpaceSortContainer(summaryReportItem, item));
					}
					else
					{
						foreach (DiskSpaceResultItem diskSpaceResultItem in diskSpaceResult.Items)
						{
							if (QueryAddResult(diskSpaceResultItem.MonitorState))
								sortedItems.Add(new DiskSpaceSortContainer(summaryReportItem, diskSpaceResultItem));
						}
					}
				}
				else
				{
					if (!hideInformationItems)
					{
						DiskSpaceResultItem item = new DiskSpaceResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new DiskSpaceSortContainer(summaryReportItem, item));
					}
				}
			}
			return SortDiskSpaceSummaryReportItems(sortedItems);
		}

		/// <summary>
		/// Path ordering sorts by host display name and then by the result key, both in the chosen
		/// direction; every other column sorts on its numeric value alone.
		/// </summary>
		List<DiskSpaceSortContainer> SortDiskSpaceSummaryReportItems(List<DiskSpaceSortContainer> items)
		{
			DiskSpaceSummaryReportTemplateOptionsCfg options = GetTemplateOptionsCfg(TemplateTypes.DiskSpace) as DiskSpaceSummaryReportTemplateOptionsCfg;
			if (options == null)
				options = new DiskSpaceSummaryReportTemplateOptionsCfg();
			switch (options.SortBy)
			{
				case DiskSummarySortableColumns.Path:
					if (options.SortOrder == SortOrders.Ascending)
						items =
							items.OrderBy(i => i.SummaryReportItem.HostCfg.ShortDisplay).
							ThenBy(i => i.DiskSpaceItemResult.Key).ToList();
					else
						items =
							items.OrderByDescending(i => i.SummaryReportItem.HostCfg.ShortDisplay).
							ThenByDescending(i => i.DiskSpaceItemResult.Key).ToList();
					break;

				case DiskSummarySortableColumns.Free:
					if (options.SortOrder == SortOrders.Ascending)
						items = items.OrderBy(i => i.DiskSpaceItemResult.FreeSpace).ToList();
					else
						items = items.OrderByDescending(i => i.DiskSpaceItemResult.FreeSpace).ToList();
					break;

				case DiskSummarySortableColumns.PercentFree:
					if (options.SortOrder == SortOrders.Ascending)
						items = items.OrderBy(i => i.DiskSpaceItemResult.PercentFree).ToList();
					else
						items = items.OrderByDescending(i => i.DiskSpaceItemResult.PercentFree).ToList();
					break;

				case DiskSummarySortableColumns.Used:
					if (options.SortOrder == SortOrders.Ascending)
						items = items.OrderBy(i => i.DiskSpaceItemResult.UsedSpace).ToList();
					else
						items = items.OrderByDescending(i => i.DiskSpaceItemResult.UsedSpace).ToList();
					break;

				case DiskSummarySortableColumns.PercentUsed:
					if (options.SortOrder == SortOrders.Ascending)
						items = items.OrderBy(i => i.DiskSpaceItemResult.PercentUsed).ToList();
					else
						items = items.OrderByDescending(i => i.DiskSpaceItemResult.PercentUsed).ToList();
					break;

				case DiskSummarySortableColumns.Capacity:
					if (options.SortOrder == SortOrders.Ascending)
						items = items.OrderBy(i => i.DiskSpaceItemResult.Size).ToList();
					else
						items = items.OrderByDescending(i => i.DiskSpaceItemResult.Size).ToList();
					break;
			}
			return items;
		}
		
		/// <summary>
		/// Flattening for file count results with the same three cases; rows keep the input order.
		/// </summary>
		public List<FileCountSortContainer> SortFileCountSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<FileCountSortContainer> sortedItems = new List<FileCountSortContainer>();
			
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				FileCountResult fileCountResult = summaryReportItem.Result as FileCountResult;
				if (fileCountResult != null)
				{
					if (fileCountResult.Items.Count == 0)
					{
						FileCountResultItem item = new FileCountResultItem();
						item.MonitorState = fileCountResult.MonitorState;
						item.Message = fileCountResult.Message;
						sortedItems.Add(new FileCountSortContainer(summaryReportItem, item));
					}
					else
					{
						foreach (FileCountResultItem fileCountResultItem in fileCountResult.Items)
						{
							if (QueryAddResult(fileCountResultItem.MonitorState))
								sortedItems.Add(new FileCountSortContainer(summaryReportItem, fileCountResultItem));
						}
					}
				}
				else
				{
					if (!hideInformationItems)
					{
						FileCountResultItem item = new FileCountResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new FileCountSortContainer(summaryReportItem, item));
					}
				}
			}
				
			return sortedItems;
		}

		/// <summary>
		/// Flattening for file size results with the same three cases; rows keep the input order.
		/// </summary>
		public List<FileSizeSortContainer> SortFileSizeSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<FileSizeSortContainer> sortedItems = new List<FileSizeSortContainer>();
			
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				FileSizeResult fileSizeResult = summaryReportItem.Result as FileSizeResult;
				if (fileSizeResult != null)
				{
					if (fileSizeResult.Items.Count == 0)
					{
						FileSizeResultItem item = new FileSizeResultItem();
						item.MonitorState = fileSizeResult.MonitorState;
						item.Message = fileSizeResult.Message;
						sortedItems.Add(new FileSizeSortContainer(summaryReportItem, item));
					}
					else
					{
						foreach (FileSizeResultItem fileSizeResultItem in fileSizeResult.Items)
						{
							if (QueryAddResult(fileSizeResultItem.MonitorState))
								sortedItems.Add(new FileSizeSortContainer(summaryReportItem, fileSizeResultItem));
						}
					}
				}
				else
				{
					if (!hideInformationItems)
					{
						FileSizeResultItem item = new FileSizeResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new FileSizeSortContainer(summaryReportItem, item));
					}
				}
			}
				
			return sortedItems;
		}
		
		/// <summary>
		/// Flattening for SMART results with the same three cases; rows keep the input order.
		/// </summary>
		public List<SmartSortContainer> SortSmartSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<SmartSortContainer> sortedItems = new List<SmartSortContainer>();
			
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				SmartResult smartResult = summaryReportItem.Result as SmartResult;
				if (smartResult != null)
				{
					if (smartResult.Items.Count == 0)
					{
						SmartResultItem item = new SmartResultItem();
						item.MonitorState = smartResult.MonitorState;
						item.Message = smartResult.Message;
						sortedItems.Add(new SmartSortContainer(summaryReportItem, item));
					}
					else
					{
						foreach (SmartResultItem smartResultItem in smartResult.Items)
						{
							if (QueryAddResult(smartResultItem.MonitorState))
								sortedItems.Add(new SmartSortContainer(summaryReportItem, smartResultItem));
						}
					}
				}
				else
				{
					if (!hideInformationItems)
					{
						SmartResultItem item = new SmartResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new SmartSortContainer(summaryReportItem, item));
					}
				}
			}
				
			return sortedItems;
		}
		
		/// <summary>
		/// Flattening for directory watcher results with the same three cases; rows keep the input
		/// order.
		/// </summary>
		public List<DirectoryWatcherSortContainer> SortDirectoryWatcherSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<DirectoryWatcherSortContainer> sortedItems = new List<DirectoryWatcherSortContainer>();
			
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				DirectoryWatcherResult directoryWatcherResult = summaryReportItem.Result as DirectoryWatcherResult;
				if (directoryWatcherResult != null)
				{
					if (directoryWatcherResult.Items.Count == 0)
					{
						DirectoryWatcherResultItem item = new DirectoryWatcherResultItem();
						item.MonitorState = directoryWatcherResult.MonitorState;
						item.Message = directoryWatcherResult.Message;
						sortedItems.Add(new DirectoryWatcherSortContainer(summaryReportItem, item));
					}
					else
					{
						foreach (DirectoryWatcherResultItem directoryWatcherResultItem in directoryWatcherResult.Items)
						{
							if (QueryAddResult(directoryWatcherResultItem.MonitorState))
								sortedItems.Add(new DirectoryWatcherSortContainer(summaryReportItem, directoryWatcherResultItem));
						}
					}
				}
				else
				{
					if (!hideInformationItems)
					{
						DirectoryWatcherResultItem item = new DirectoryWatcherResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new DirectoryWatcherSortContainer(summaryReportItem, item));
					}
				}
			}
				
			return sortedItems;
		}
		
		/// <summary>
		/// Flattening for certificate expiration results with the same three cases; rows keep the
		/// input order.
		/// </summary>
		public List<WindowsSslCertExpirationSortContainer> SortWindowsSslCertExpirationSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<WindowsSslCertExpirationSortContainer> sortedItems = new List<WindowsSslCertExpirationSortContainer>();
			
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				WindowsSslCertExpirationResult windowsSslCertExpirationResult = summaryReportItem.Result as WindowsSslCertExpirationResult;
				if (windowsSslCertExpirationResult != null)
				{
					if (windowsSslCertExpirationResult.Items.Count == 0)
					{
						WindowsSslCertExpirationResultItem item = new WindowsSslCertExpirationResultItem();
						item.MonitorState = windowsSslCertExpirationResult.MonitorState;
						item.Message = windowsSslCertExpirationResult.Message;
						sortedItems.Add(new WindowsSslCertExpirationSortContainer(summaryReportItem, item));
					}
					else
					{
						foreach (WindowsSslCertExpirationResultItem windowsSslCertExpirationResultItem in windowsSslCertExpirationResult.Items)
						{
							if (QueryAddResult(windowsSslCertExpirationResultItem.MonitorState))
								sortedItems.Add(new WindowsSslCertExpirationSortContainer(summaryReportItem, windowsSslCertExpirationResultItem));
						}
					}
				}
				else
				{
					if (!hideInformationItems)
					{
						WindowsSslCertExpirationResultItem item = new WindowsSslCertExpirationResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new WindowsSslCertExpirationSortContainer(summaryReportItem, item));
					}
				}
			}
				
			return sortedItems;
		}
		
		/// <summary>
		/// Flattening for digital signature expiration results with the same three cases; rows keep
		/// the input order.
		/// </summary>
		public List<DigitalSignatureExpirationSortContainer> SortDigitalSignatureExpirationSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<DigitalSignatureExpirationSortContainer> sortedItems = new List<DigitalSignatureExpirationSortContainer>();
			
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				DigitalSignatureExpirationResult digitalSignatureExpirationResult = summaryReportItem.Result as DigitalSignatureExpirationResult;
				if (digitalSignatureExpirationResult != null)
				{
					if (digitalSignatureExpirationResult.Items.Count == 0)
					{
						DigitalSignatureExpirationResultItem item = new DigitalSignatureExpirationResultItem();
						item.MonitorState = digitalSignatureExpirationResult.MonitorState;
						item.Message = digitalSignatureExpirationResult.Message;
						sortedItems.Add(new DigitalSignatureExpirationSortContainer(summaryReportItem, item));
					}
					else
					{
						foreach (DigitalSignatureExpirationResultItem digitalSignatureExpirationResultItem in digitalSignatureExpirationResult.Items)
						{
							if (QueryAddResult(digitalSignatureExpirationResultItem.MonitorState))
								sortedItems.Add(new DigitalSignatureExpirationSortContainer(summaryReportItem, digitalSignatureExpirationResultItem));
						}
					}
				}
				else
				{
					if (!hideInformationItems)
					{
						DigitalSignatureExpirationResultItem item = new DigitalSignatureExpirationResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new DigitalSignatureExpirationSortContainer(summaryReportItem, item));
					}
				}
			}
				
			return sortedItems;
		}
		
		/// <summary>
		/// Flattening for account lockout results with the same three cases; rows keep the input
		/// order.
		/// </summary>
		public List<AccountLockoutSortContainer> SortAccountLockoutSummaryReportItems(List<SummaryReportItem> summaryItems)
		{
			List<AccountLockoutSortContainer> sortedItems = new List<AccountLockoutSortContainer>();
			
			foreach (SummaryReportItem summaryReportItem in summaryItems)
			{
				AccountLockoutResult accountLockoutResult = summaryReportItem.Result as AccountLockoutResult;
				if (accountLockoutResult != null)
				{
					if (accountLockoutResult.Items.Count == 0)
					{
						AccountLockoutResultItem item = new AccountLockoutResultItem();
						item.MonitorState = accountLockoutResult.MonitorState;
						item.Message = accountLockoutResult.Message;
						sortedItems.Add(new AccountLockoutSortContainer(summaryReportItem, item));
					}
					else
					{
						foreach (AccountLockoutResultItem accountLockoutResultItem in accountLockoutResult.Items)
						{
							if (QueryAddResult(accountLockoutResultItem.MonitorState))
								sortedItems.Add(new AccountLockoutSortContainer(summaryReportItem, accountLockoutResultItem));
						}
					}
				}
				else
				{
					if (!hideInformationItems)
					{
						AccountLockoutResultItem item = new AccountLockoutResultItem();
						item.MonitorState = MonitorStates.Initialized;
						sortedItems.Add(new AccountLockoutSortContainer(summaryReportItem, item));
					}
				}
			}
				
			return sortedItems;
		}
		
		#endregion Fire() and related functions
		
		#endregion Methods
	}
}
