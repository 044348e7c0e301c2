using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;
using ServerManager.Lib.DirectoryServices;

namespace ServerManager.Lib.Dat
{
	public class AutoConfigsDat : BaseGroupAssignmentsDat
	{
		#region Constants

		/// <summary>
		/// Written by the base class as the file format version for this dat.
		/// </summary>
		const byte VERSION_1 = 0x01;

		#endregion

		#region Private Fields

		private Dictionary<uint, AutoConfigCfg> items = new Dictionary<uint, AutoConfigCfg>();

		#endregion

		#region Constructor

		public AutoConfigsDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats)
		{
		}

		public AutoConfigsDat(Dats dats)
			: base(dats, "autoconfigs.dat")
		{
		}

		public AutoConfigsDat(AutoConfigsDat autoConfigsDat)
			: base(autoConfigsDat)
		{
			// Each cfg is copied through its copy constructor so edits to this dat do not reach
			// the source's items.
			foreach (AutoConfigCfg autoConfigCfg in autoConfigsDat.Items)
				items.Add(autoConfigCfg.Id, new AutoConfigCfg(autoConfigCfg.Dats, autoConfigCfg));
		}

		#endregion

		#region Protected Properties

		protected override byte Version
		{
			get { return VERSION_1; }
		}

		#endregion

		#region Public Properties

		public override DatFileTypes FileType
		{
			get { return DatFileTypes.AutoConfigsDat; }
		}

		public override bool IsDirty
		{
			get
			{
				// Dirty is true if the dat itself or any held cfg has unsaved changes.
				lock (synchObject)
				{
					// If this dat file is dirty, then return this fact
					if (isDirty)
						return true;

					// Iterate through each autoConfigCfg and test for the items dirty state
					foreach (AutoConfigCfg autoConfigCfg in items.Values)
						if (autoConfigCfg.IsDirty)
							return true;

					// Nothing is dirty
					return false;
				}
			}
		}

		#endregion

		#region Protected Methods

		protected override void SerializeIn(BinaryReader br)
		{
			lock (synchObject)
			{
				base.SerializeIn(br);
				// Clearing first makes a reload replace the contents instead of merging; a
				// duplicate id in the stream makes Add throw.
				items.Clear();
				uint count = br.ReadUInt32();
				for (uint i = 0; i < count; i++)
				{
					AutoConfigCfg autoConfigCfg = new AutoConfigCfg(dats, br);
					// Ids must be unique in the stream, since Add throws on a repeated key.
					items.Add(autoConfigCfg.Id, autoConfigCfg);
				}
			}
		}

		protected override void SerializeOut(BinaryWriter bw)
		{
			lock (synchObject)
			{
				base.SerializeOut(bw);
				// Count is written as Int32 but read back as UInt32; both are four bytes, and the
				// Int32.MaxValue guard in SetItem keeps the count non-negative so the values
				// agree.
				bw.Write(items.Count);
				foreach (AutoConfigCfg autoConfigCfg in items.Values)
					autoConfigCfg.SerializeOut(bw);
				// Only the dat flag is cleared here; item dirty flags are left to each cfg, and
				// IsDirty still reports true while any item stays dirty.
				isDirty = false;
			}
		}

		#endregion

		#region Public Methods

		public bool Contains(string name)
		{
			lock (synchObject)
			{
				// Linq query to attempt to find the name provided
				return (from i in items.Values where String.Compare(i.Name, name, true) == 0 select i).Count() > 0;
			}
		}

		public void DeleteItem(AutoConfigCfg autoConfigCfg, bool save)
		{
			lock (synchObject)
			{
				// Test if item exists and remove it if we do
				if (items.Remove(autoConfigCfg.Id))
					isDirty = true;
			}

			// Test if the caller requested a save
			if (save)
				Save(); // Save regardless of the value above
		}

		public void DeleteItems(List<AutoConfigCfg> autoConfigCfgs, bool save)
		{
			lock (synchObject)
			{
				foreach (AutoConfigCfg autoConfigCfg in autoConfigCfgs)
					// Test if item exists and remove it if we do
					if (items.Remove(autoConfigCfg.Id))
						isDirty = true;
			}

			// Test if the caller requested a save
			if (save)
				Save(); // Save regardless of the value above
		}

		public AutoConfigCfg GetItem(uint id)
		{
			lock (synchObject)
			{
				// Test if we have the requested item and return it if so
				if (items.ContainsKey(id))
					return items[id];

				// Return null
				return null;
			}
		}

		public string GetNextAvailableName(string name)
		{
			lock (synchObject)
			{
				// Return the next available name based on the name provided
				return BaseNameCfg.GetNextAvailableName((from i in items.Values select i).ToArray<AutoConfigCfg>(), name);
			}
		}

		public List<AutoConfigCfg> Items
		{
			get
			{
				lock (synchObject)
				{
					// Returns a new list so callers can iterate or modify it without holding the
					// lock; the cfg objects themselves are shared.
					return (from i in items.Values select i).ToList();
				}
			}
		}

		public override List<BasePkIdCfg> GetGroupItems(uint groupId)
		{
			lock (synchObject)
			{
				// Return a list of cfgs containing the requested group
				return (from i in items.Values where i.GroupAssignmentsCfg.ContainsId(groupId) select i).Cast<BasePkIdCfg>().ToList();		
			}
		}

		public List<AutoConfigCfg> GetAutoConfigGroupItems(uint groupId)
		{
			lock (synchObject)
			{
				// Return a list of cfgs containing the requested group
				return (from i in items.Values where i.GroupAssignmentsCfg.ContainsId(groupId) select i).ToList();
			}
		}

		public List<AutoConfigCfg> GetItems(AutoConfigGroupCfg groupCfg)
		{
			return GetAutoConfigGroupItems(groupCfg.Id);
		}

		public void SetItem(AutoConfigCfg cfg, bool save)
		{
			lock (synchObject)
			{
				// Test for it being a new cfg and set the item accordingly; one run (Execute Now)
				// before it was stored is no longer flagged new but still has id 0 (ids start at 1)
				if (cfg.IsNew || cfg.Id == 0)
				{
					// Test if we can add anymore auto configurators... Prevent possible overflow
					if (items.Count == Int32.MaxValue)
						throw new Exception("Maximum number of auto configurators already in use.");

					// See if an existing autoconfig already has the same name
					IEnumerable<AutoConfigCfg> autoConfigCfgs = from i in items where i.Value.Name == cfg.Name select i.Value;
					// A new cfg whose name exactly matches an existing one (case-sensitive here,
					// unlike Contains) takes over that item's id and replaces it, so adding by
					// name never creates a duplicate name entry.
					if (autoConfigCfgs.Count() > 0)
					{
						AutoConfigCfg existingAutoConfig = autoConfigCfgs.First();
						cfg.Id = existingAutoConfig.Id;
						items[existingAutoConfig.Id] = cfg;
					}
					else
					{
						// Generate a new id
						cfg.Id = GetNextId();

						// Ensure we don't already have the id in the list
						while (items.ContainsKey(cfg.Id))
							cfg.Id = GetNextId();
						items.Add(cfg.Id, cfg);
					}

					// Mark the dat as dirty
					isDirty = true;
				}
				else
				{
					// Test if we already have an item with the same id and replace it if we do
					if (items.ContainsKey(cfg.Id))
					{
						// A cfg that is not new but whose id is unknown is silently ignored,
						// though it still receives dats below.
						items[cfg.Id] = cfg;
						isDirty = true;
					}
				}

				// Update the autoConfigCfg dats
				cfg.Dats = dats;
			}

			// Save this cfg if the caller requested it
			if (save)
				Save();
		}

		public void SetItems(List<AutoConfigCfg> cfgs, bool save)
		{
			lock (synchObject)
			{
				// SetItem takes the same lock again; Monitor locks are re-entrant, so nesting is
				// allowed and the whole batch is applied atomically with one save at the end.
				foreach (AutoConfigCfg cfg in cfgs)
					SetItem(cfg, false);
			}

			// Save this cfg if the caller requested it
			if (save)
				Save();
		}

		public Dictionary<uint, List<AutoConfigCfg>> GetItemsGroupedBySchedule()
		{
			lock (synchObject)
			{
				Dictionary<uint, List<AutoConfigCfg>> scheduleGroupings = new Dictionary<uint, List<AutoConfigCfg>>();

				foreach (AutoConfigCfg autoConfigCfg in items.Values)
				{
					// We will only add enabled auto configurators
					if (autoConfigCfg.EnableDisableCfg.Enabled)
					{
						// Test if we need to add the inital dictionary entry
						if (!scheduleGroupings.ContainsKey(autoConfigCfg.ScheduleId))
						{
							// Create list and add the configurator
							List<AutoConfigCfg> autoConfigs = new List<AutoConfigCfg>();
							autoConfigs.Add(autoConfigCfg);

							// Add the new list of configurators
							scheduleGroupings.Add(autoConfigCfg.ScheduleId, autoConfigs);
						}
						else
						{
							// Add configurator to autoconfigs list
							scheduleGroupings[autoConfigCfg.ScheduleId].Add(autoConfigCfg);
						}
					}
				}

				// Return the scheduleGroupings dictionary created above
				return scheduleGroupings;
			}
		}

		public List<AutoConfigCfg> GetItemsGroupedBySchedule(uint scheduleId)
		{
			lock (synchObject)
			{
				// Create a list to return
				List<AutoConfigCfg> autoConfigs = new List<AutoConfigCfg>();

				foreach (AutoConfigCfg autoConfigCfg in items.Values)
					// We will only add enabled auto configurators
					if (autoConfigCfg.EnableDisableCfg.Enabled && autoConfigCfg.ScheduleId == scheduleId)
						autoConfigs.Add(autoConfigCfg);

				// Return the autoConfig list created above
				return autoConfigs;
			}
		}

		public AutoConfigCfg GetEquivelent(AutoConfigCfg autoConfigCfg)
		{
			lock (synchObject)
			{
				// Iterate through our autoconfigs
				foreach (AutoConfigCfg cfg in items.Values)
				{
					// Test if they are equivelent
					if (cfg.IsEquivelent(autoConfigCfg))
						return cfg;
				}

				// No equivelent autoconfig found
				return null;
			}
		}

		#endregion

		#region HostGroupCfg Methods

		public List<AutoConfigCfg> GetReferencingItems(HostGroupCfg cfg)
		{
			lock (synchObject)
			{
				// Only the first ten referencing items are returned, enough to list examples to
				// the user; use a full query when every reference is needed.
				return (from i in items.Values where i.HostGroupsCfg.ContainsId(cfg.Id) select i).Take(10).ToList();
			}
		}

		public void RemoveReferences(HostGroupCfg hostGroupCfg)
		{
			lock (synchObject)
			{
				foreach (AutoConfigCfg autoConfigCfg in items.Values)
					autoConfigCfg.HostGroupsCfg.RemoveId(hostGroupCfg.Id);
			}
			// Saves even when no cfg referenced the host group, since no change is tracked.
			Save();
		}

		#endregion

		#region ReportCfg Methods

		public List<AutoConfigCfg> GetReferencingItems(ReportCfg cfg)
		{
			lock (synchObject)
			{
				return (from i in items.Values where i.ReportsCfg.ContainsId(cfg.Id) select i).Take(10).ToList();
			}
		}

		public void RemoveReferences(ReportCfg reportCfg)
		{
			lock (synchObject)
			{
				foreach (AutoConfigCfg autoConfigCfg in items.Values)
					autoConfigCfg.ReportsCfg.RemoveId(reportCfg.Id);
			}
			Save();
		}

		#endregion

		#region ReportGroupCfg Methods

		public List<AutoConfigCfg> GetReferencingItems(ReportGroupCfg cfg)
		{
			lock (synchObject)
			{
				return (from i in items.Values where i.ReportGroupsCfg.ContainsId(cfg.Id) select i).Take(10).ToList();
			}
		}

		public void RemoveReferences(ReportGroupCfg reportGroupCfg)
		{
			lock (synchObject)
			{
				foreach (AutoConfigCfg autoConfigCfg in items.Values)
					autoConfigCfg.ReportGroupsCfg.RemoveId(reportGroupCfg.Id);
			}
			Save();
		}

		#endregion
		
		#region TemplateCfg Methods

		public List<AutoConfigCfg> GetReferencingItems(TemplateCfg cfg)
		{
			lock (synchObject)
			{
				return (from i in items.Values where i.TemplatesCfg.ContainsId(cfg.Id) select i).Take(10).ToList();
			}
		}

		public void RemoveReferences(TemplateCfg templateCfg)
		{
			lock (synchObject)
			{
				foreach (AutoConfigCfg autoConfigCfg in items.Values)
					autoConfigCfg.TemplatesCfg.RemoveId(templateCfg.Id);
			}
			Save();
		}

		#endregion

		#region TemplateGroupCfg Methods

		public List<AutoConfigCfg> GetReferencingItems(TemplateGroupCfg cfg)
		{
			lock (synchObject)
			{
				return (from i in items.Values where i.TemplateGroupsCfg.ContainsId(cfg.Id) select i).Take(10).ToList();
			}
		}

		public void RemoveReferences(TemplateGroupCfg templateGroupCfg)
		{
			lock (synchObject)
			{
				foreach (AutoConfigCfg autoConfigCfg in items.Values)
					autoConfigCfg.TemplateGroupsCfg.RemoveId(templateGroupCfg.Id);
			}
			Save();
		}

		#endregion

		#region ActionCfg Methods

		public List<AutoConfigCfg> GetReferencingItems(ActionCfg actionCfg)
		{
			lock (synchObject)
			{
				return (from i in items.Values where i.References(actionCfg) select i).Take(10).ToList();
			}
		}

		public List<AutoConfigCfg> GetReferencingItems(List<ActionCfg> actionCfgs)
		{
			lock (synchObject)
			{
				List<AutoConfigCfg> autoConfigCfgs = new List<AutoConfigCfg>();
				// Each action contributes at most ten matches, and the Contains check drops
				// configs already found for an earlier action, so the result can hold up to ten
				// per action without duplicates.
				foreach (ActionCfg actionCfg in actionCfgs)
					foreach (AutoConfigCfg autoConfigCfg in (from i in items.Values where i.References(actionCfg) select i).Take(10))
						if (!autoConfigCfgs.Contains(autoConfigCfg))
							autoConfigCfgs.Add(autoConfigCfg);
				return autoConfigCfgs;
			}
		}

		public void RemoveReferences(ActionCfg actionCfg)
		{
			lock (synchObject)
			{
				foreach (AutoConfigCfg autoConfigCfg in items.Values)
					autoConfigCfg.RemoveReferences(actionCfg);
			}
			Save();
		}

		public void RemoveReferences(List<ActionCfg> actionCfgs, bool save)
		{
			lock (synchObject)
			{
				foreach (ActionCfg actionCfg in actionCfgs)
					foreach (AutoConfigCfg autoConfigCfg in items.Values)
						autoConfigCfg.RemoveReferences(actionCfg);
			}
			if (save)
				Save();
		}

		#endregion

		#region FilterCfg Methods

		public List<AutoConfigCfg> GetReferencingItems(FilterCfg filterCfg)
		{
			lock (synchObject)
			{
				return (from i in items.Values where i.FilterId == filterCfg.Id select i).Take(10).ToList();
			}
		}

		public List<AutoConfigCfg> GetReferencingItems(List<FilterCfg> filterCfgs)
		{
			lock (synchObject)
			{
				List<AutoConfigCfg> autoConfigCfgs = new List<AutoConfigCfg>();
				foreach (FilterCfg filterCfg in filterCfgs)
					foreach (AutoConfigCfg autoConfigCfg in (from i in items.Values where i.FilterId == filterCfg.Id select i).Take(10))
						if (!autoConfigCfgs.Contains(autoConfigCfg))
							autoConfigCfgs.Add(autoConfigCfg);
				return autoConfigCfgs;
			}
		}

		public void RemoveReferences(FilterCfg filterCfg)
		{
			lock (synchObject)
			{
				foreach (AutoConfigCfg autoConfigCfg in items.Values)
					if (autoConfigCfg.FilterId == filterCfg.Id)
						autoConfigCfg.FilterId = 0;
			}
			Save();
		}

		public void RemoveReferences(List<FilterCfg> filterCfgs, bool save)
		{
			lock (synchObject)
			{
				foreach (FilterCfg filterCfg in filterCfgs)
					foreach (AutoConfigCfg autoConfigCfg in items.Values)
						if (autoConfigCfg.FilterId == filterCfg.Id)
							autoConfigCfg.FilterId = 0;
			}
			if (save)
				Save();
		}

		#endregion

		#region ScheduleCfg Methods

		public List<AutoConfigCfg> GetReferencingItems(ScheduleCfg scheduleCfg)
		{
			lock (synchObject)
			{
				return (from i in items.Values where i.ScheduleId == scheduleCfg.Id select i).Take(10).ToList();
			}
		}

		public List<AutoConfigCfg> GetAllReferencingItems(ScheduleCfg scheduleCfg)
		{
			lock (synchObject)
			{
				// Unlike GetReferencingItems, this returns every match with no ten-item cap.
				return (from i in items.Values where i.ScheduleId == scheduleCfg.Id select i).ToList();
			}
		}

		public List<AutoConfigCfg> GetReferencingItems(List<ScheduleCfg> scheduleCfgs)
		{
			lock (synchObject)
			{
				List<AutoConfigCfg> autoConfigCfgs = new List<AutoConfigCfg>();
				foreach (ScheduleCfg scheduleCfg in scheduleCfgs)
					foreach (AutoConfigCfg autoConfigCfg in (from i in items.Values where i.ScheduleId == scheduleCfg.Id select i).Take(10))
						if (!autoConfigCfgs.Contains(autoConfigCfg))
							autoConfigCfgs.Add(autoConfigCfg);
				return autoConfigCfgs;
			}
		}

		public void RemoveReferences(ScheduleCfg scheduleCfg)
		{
			lock (synchObject)
			{
				foreach (AutoConfigCfg autoConfigCfg in items.Values)
					if (autoConfigCfg.ScheduleId == scheduleCfg.Id)
						autoConfigCfg.ScheduleId = 0;
			}
			Save();
		}

		public void RemoveReferences(List<ScheduleCfg> scheduleCfgs, bool save)
		{
			lock (synchObject)
			{
				foreach (ScheduleCfg scheduleCfg in scheduleCfgs)
					foreach (AutoConfigCfg autoConfigCfg in items.Values)
						if (autoConfigCfg.ScheduleId == scheduleCfg.Id)
							autoConfigCfg.ScheduleId = 0;
			}
			if (save)
				Save();
		}

		#endregion

		#region Directory Service Cfg Methods

		public List<AutoConfigCfg> GetReferencingItems(DirectoryServiceCfg dsCfg)
		{
			lock (synchObject)
			{
				return (from i in items.Values where i.DirectoryServiceId == dsCfg.Id select i).Take<AutoConfigCfg>(10).ToList();
			}
		}

		public void RemoveReferences(DirectoryServiceCfg dsCfg)
		{
			lock (synchObject)
			{
				foreach (AutoConfigCfg autoConfigCfg in items.Values)
					if (autoConfigCfg.DirectoryServiceId == dsCfg.Id)
						autoConfigCfg.DirectoryServiceId = 0;
			}
			Save();
		}

		#endregion
	}
}
