/*
 * Holds report configurations in memory, keyed by numeric id, and reads and writes them as a
 * versioned binary record list, either from a file named reports.dat or through an IPC client. It
 * answers lookups by id, name, report type, group and schedule. Most members run under the base
 * class's synchObject lock. Changes set isDirty and optionally call Save outside the lock. Other
 * configuration areas use the reference queries and removals to find and clear links from reports
 * to actions, filters, schedules and directory services. When the table is empty, Initialize
 * creates a host entry, a sample report group and three disabled summary reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Group assignment handling comes from BaseGroupAssignmentsDat. This class supplies the report
    /// table and overrides version, file type, dirty check, serialization, group lookup and default
    /// object creation.
    /// </summary>
    public class ReportsDat : BaseGroupAssignmentsDat
    {
        #region Constants
        /// <summary>
        /// Returned through Version as the format marker for the record layout that SerializeIn and
        /// SerializeOut use.
        /// </summary>
        const byte VERSION_1 = 0x01;
        #endregion

        #region Private Instance Variables
        /// <summary>
        /// Report table keyed by ReportCfg.Id, so ids are unique. Any read or write of it should
        /// hold synchObject.
        /// </summary>
        private Dictionary<uint, ReportCfg> items = new Dictionary<uint, ReportCfg>();
        #endregion

        #region Construction
        /// <summary>
        /// IPC-backed instance. The table starts empty here and is filled by deserialization or
        /// ReceivedSetResponse.
        /// </summary>
        public ReportsDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }

        /// <summary>
        /// File-backed instance whose storage name is reports.dat.
        /// </summary>
        public ReportsDat(Dats dats)
            : base(dats, "reports.dat")
        {
        }

        /// <summary>
        /// Each entry is rebuilt with new ReportCfg(itemCfg.Dats, itemCfg) under the same id, so
        /// this table holds new ReportCfg instances rather than the source's objects.
        /// </summary>
        public ReportsDat(ReportsDat reportsDat)
            : base(reportsDat)
        {
            // Items returns a snapshot list taken under the source's lock, so the loop below does
            // not hold that lock.
            foreach (ReportCfg itemCfg in reportsDat.Items)
            {
                items.Add(itemCfg.Id, new ReportCfg(itemCfg.Dats, itemCfg));
            }
        }
        #endregion
        #region Implementation
        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.ReportsDat; }
        }

        /// <summary>
        /// Reports dirty when the table itself changed or when any single report has unsaved
        /// changes. An edit made inside one ReportCfg therefore counts even if SetItem was never
        /// called.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                lock (synchObject)
                {
                    if (isDirty) return true;
                    foreach (ReportCfg reportCfg in items.Values)
                    {
                        if (reportCfg.IsDirty) return true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Reads the base part first, then a UInt32 count, then that many ReportCfg records; this
        /// order must mirror SerializeOut. Clearing first makes a load replace the table rather
        /// than merge into it. A repeated id in the stream makes Dictionary.Add throw.
        /// </summary>
        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                base.SerializeIn(br);
                items.Clear();
                uint count = br.ReadUInt32();
                for (uint i = 0; i < count; ++i)
                {
                    ReportCfg itemCfg = new ReportCfg(dats, br);
                    items.Add(itemCfg.Id, itemCfg);
                }
            }
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                base.SerializeOut(bw);
                // items.Count is an int, so BinaryWriter writes four bytes, which matches the
                // ReadUInt32 in SerializeIn.
                bw.Write(items.Count);
                foreach (ReportCfg itemCfg in items.Values)
                {
                    itemCfg.SerializeOut(bw);
                }
                // Only the table-level flag is cleared here.
                isDirty = false;
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Case-insensitive name check, so "summary" matches an existing "Summary".
        /// </summary>
        public bool Contains(string name)
        {
            lock (synchObject)
            {
                return (from i in items.Values where string.Compare(i.Name, name, true) == 0 select i).Count() > 0;
            }
        }

        /// <summary>
        /// Removes by id only. A missing id leaves the table clean, but save still triggers Save
        /// after the lock is released.
        /// </summary>
        public void DeleteItem(ReportCfg reportCfg, bool save)
        {
            lock (synchObject)
            {
                if (items.Remove(reportCfg.Id)) isDirty = true;
            }
            if (save) Save();
        }

        public ReportCfg GetItem(uint id)
        {
            lock (synchObject)
            {
                if (items.ContainsKey(id))
                {
                    return items[id];
                }
                return null;
            }
        }
        /// <summary>
        /// Case-insensitive match. If several names match when case is ignored, the first in
        /// dictionary enumeration order is returned.
        /// </summary>
        public ReportCfg GetItem(string name)
        {
            lock (synchObject)
            {
                var found = from i in items.Values where string.Compare(i.Name, name, true) == 0 select i;
                return found.Count() > 0 ? found.First() : null;
            }
        }

        /// <summary>
        /// Ids not in the table are skipped, so the result can be shorter than ids. Order follows
        /// ids, and a repeated id yields the same report twice.
        /// </summary>
        public List<ReportCfg> GetItems(List<uint> ids)
        {
            lock (synchObject)
            {
                List<ReportCfg> foundItems = new List<ReportCfg>();
                foreach (uint id in ids)
                {
                    if (items.ContainsKey(id))
                    {
                        foundItems.Add(items[id]);
                    }
                }
                return foundItems;
            }
        }

        /// <summary>
        /// Matches on the type of each report's BaseCfg.
        /// </summary>
        public List<ReportCfg> GetItems(ReportTypes type)
        {
            lock (synchObject)
            {
                return (from i in items.Values where i.BaseCfg.Type == type select i).ToList();
            }
        }

        public string GetNextAvailableName(string name)
        {
            lock (synchObject)
            {
                return BaseNameCfg.GetNextAvailableName(items.Values.ToArray(), name);
            }
        }

        /// <summary>
        /// Builds a new list on each call, so callers can iterate without the lock. The ReportCfg
        /// objects in it are the same ones the table holds.
        /// </summary>
        public List<ReportCfg> Items
        {
            get
            {
                lock (synchObject)
                {
                    return items.Values.ToList();
                }
            }
        }

        /// <summary>
        /// Same filter as GetReportGroupItems, with each report cast to BasePkIdCfg for the base
        /// class's group handling.
        /// </summary>
        public override List<BasePkIdCfg> GetGroupItems(uint groupId)
        {
            lock (synchObject)
            {
                return (from i in items.Values where i.GroupAssignmentsCfg.ContainsId(groupId) select i).Select(i => (BasePkIdCfg)i).ToList();
            }
        }

        public List<ReportCfg> GetReportGroupItems(uint groupId)
        {
            lock (synchObject)
            {
                return (from i in items.Values where i.GroupAssignmentsCfg.ContainsId(groupId) select i).ToList();
            }
        }

        public List<ReportCfg> GetReportGroupItems(uint groupId, ReportTypes typeFilter)
        {
            lock (synchObject)
            {
                return (from i in items.Values where i.GroupAssignmentsCfg.ContainsId(groupId) && i.BaseCfg.Type == typeFilter select i).ToList();
            }
        }

        public List<ReportCfg> GetItems(ReportGroupCfg groupCfg)
        {
            return GetReportGroupItems(groupCfg.Id);
        }

        /// <summary>
        /// A new config is matched by name: a report with exactly the same name is replaced and
        /// keeps its id, otherwise the config gets a fresh id. An existing config replaces the
        /// entry at its id, but throws if another report already uses its name. A config that is
        /// neither new nor in the table is not stored; only its Dats is set.
        /// </summary>
        public void SetItem(ReportCfg cfg, bool save)
        {
            lock (synchObject)
            {
                if (cfg.IsNew)
                {
                    // The dictionary count is an int, so int.MaxValue entries is the ceiling
                    // checked here.
                    if (items.Count == int.MaxValue)
                    {
                        throw new Exception("Maximum number of reports already in use.");
                    }
                    // Exact, case-sensitive comparison, unlike Contains and GetItem(string).
                    // "Summary" and "summary" would both be kept as separate reports.
                    var found = from i in items where i.Value.Name == cfg.Name select i.Value;
                    if (found.Count() > 0)
                    {
                        ReportCfg foundReportCfg = found.First();
                        cfg.Id = foundReportCfg.Id;
                        items[foundReportCfg.Id] = cfg;
                    }
                    else
                    {
                        // GetNextId comes from the base class. The loop keeps drawing ids until
                        // one is not already a key.
                        cfg.Id = GetNextId();
                        while (items.ContainsKey(cfg.Id))
                        {
                            cfg.Id = GetNextId();
                        }
                        items.Add(cfg.Id, cfg);
                    }
                    isDirty = true;
                }
                else if (items.ContainsKey(cfg.Id))
                {
                    // The name check excludes the report's own id, so saving a report under its
                    // unchanged name passes.
                    if ((from i in items where i.Value.Name == cfg.Name && i.Value.Id != cfg.Id select i.Value).Count() > 0)
                    {
                        throw new Exception(string.Format(Resources.STR_REPORT_NAME_INUSE_ERROR, cfg.Name));
                    }
                    items[cfg.Id] = cfg;
                    isDirty = true;
                }
                // Runs on every path, including the one where nothing was stored, so the config
                // always points at this Dats.
                cfg.Dats = dats;
            }
            if (save) Save();
        }

        /// <summary>
        /// Each config goes through SetItem without saving, and one Save covers the whole batch.
        /// SetItem re-enters the same lock, which C# lock allows on the same thread. If one SetItem
        /// throws, earlier configs stay stored but unsaved.
        /// </summary>
        public void SetItems(List<ReportCfg> cfgs, bool save)
        {
            lock (synchObject)
            {
                foreach (ReportCfg reportCfg in cfgs)
                {
                    SetItem(reportCfg, false);
                }
            }
            if (save) Save();
        }

        /// <summary>
        /// Stores the config under whatever id it already carries. There is no IsNew, name or Dats
        /// handling, and the dirty flag is not set.
        /// </summary>
        public void ReceivedSetResponse(ReportCfg cfg)
        {
            lock (synchObject)
            {
                if (items.ContainsKey(cfg.Id))
                {
                    items[cfg.Id] = cfg;
                }
                else
                {
                    items.Add(cfg.Id, cfg);
                }
            }
        }

        /// <summary>
        /// Buckets only enabled reports by ScheduleId. Disabled reports are left out entirely, and
        /// a schedule with no enabled reports has no key.
        /// </summary>
        public Dictionary<uint, List<ReportCfg>> GetItemsGroupedBySchedule()
        {
            lock (synchObject)
            {
                Dictionary<uint, List<ReportCfg>> groupedItems = new Dictionary<uint, List<ReportCfg>>();
                foreach (ReportCfg itemCfg in items.Values)
                {
                    if (itemCfg.EnableDisableCfg.Enabled)
                    {
                        if (!groupedItems.ContainsKey(itemCfg.ScheduleId))
                        {
                            List<ReportCfg> itemCfgs = new List<ReportCfg>();
                            itemCfgs.Add(itemCfg);
                            groupedItems.Add(itemCfg.ScheduleId, itemCfgs);
                        }
                        else
                        {
                            groupedItems[itemCfg.ScheduleId].Add(itemCfg);
                        }
                    }
                }
                return groupedItems;
            }
        }

        /// <summary>
        /// Same enabled-only rule as the dictionary overload, restricted to one schedule id.
        /// </summary>
        public List<ReportCfg> GetItemsGroupedBySchedule(uint scheduleId)
        {
            lock (synchObject)
            {
                List<ReportCfg> scheduledItems = new List<ReportCfg>();
                foreach (ReportCfg itemCfg in items.Values)
                {
                    if (itemCfg.EnableDisableCfg.Enabled && itemCfg.ScheduleId == scheduleId)
                    {
                        scheduledItems.Add(itemCfg);
                    }
                }
                return scheduledItems;
            }
        }

        /// <summary>
        /// Distinct set of report types currently configured, read from each report's BaseCfg.
        /// </summary>
        public ReportTypes[] GetConfiguredReportTypes()
        {
            return (from i in items.Values select i.BaseCfg.Type).Distinct().ToArray();
        }

        /// <summary>
        /// At most ten matching reports are returned.
        /// </summary>
        public List<ReportCfg> GetReferencingItems(ActionCfg actionCfg)
        {
            lock (synchObject)
            {
                return (from i in items.Values where i.References(actionCfg) select i).Take(10).ToList();
            }
        }

        /// <summary>
        /// The cap of ten applies per action, not in total, so three actions can yield up to thirty
        /// reports. The Contains check drops a report that is reached through more than one action.
        /// </summary>
        public List<ReportCfg> GetReferencingItems(List<ActionCfg> actionCfgs)
        {
            lock (synchObject)
            {
                List<ReportCfg> referencingItems = new List<ReportCfg>();
                foreach (ActionCfg actionCfg in actionCfgs)
                {
                    foreach (ReportCfg reportCfg in (from i in items.Values where i.References(actionCfg) select i).Take(10))
                    {
                        if (!referencingItems.Contains(reportCfg))
                        {
                            referencingItems.Add(reportCfg);
                        }
                    }
                }
                return referencingItems;
            }
        }

        /// <summary>
        /// Clears links to the action in every report and always saves, unlike the list overload
        /// where saving is optional.
        /// </summary>
        public void RemoveReferences(ActionCfg actionCfg)
        {
            lock (synchObject)
            {
                foreach (ReportCfg reportCfg in items.Values)
                {
                    reportCfg.RemoveReferences(actionCfg);
                }
            }
            Save();
        }

        /// <summary>
        /// Every action is removed from every report before one optional Save.
        /// </summary>
        public void RemoveActionReferences(List<ActionCfg> actionCfgs, bool save)
        {
            lock (synchObject)
            {
                foreach (ActionCfg actionCfg in actionCfgs)
                {
                    foreach (ReportCfg reportCfg in items.Values)
                    {
                        reportCfg.RemoveReferences(actionCfg);
                    }
                }
            }
            if (save) Save();
        }

        /// <summary>
        /// Filter links live on each report's BaseCfg rather than on ReportCfg itself.
        /// </summary>
        public List<ReportCfg> GetReferencingItems(FilterCfg filterCfg)
        {
            lock (synchObject)
            {
                return (from i in items.Values where i.BaseCfg.References(filterCfg) select i).Take(10).ToList();
            }
        }

        /// <summary>
        /// Ten matches per filter at most, merged without duplicates, as in the action overload.
        /// </summary>
        public List<ReportCfg> GetReferencingItems(List<FilterCfg> filterCfgs)
        {
            lock (synchObject)
            {
                List<ReportCfg> referencingItems = new List<ReportCfg>();
                foreach (FilterCfg filterCfg in filterCfgs)
                {
                    foreach (ReportCfg reportCfg in (from i in items.Values where i.BaseCfg.References(filterCfg) select i).Take(10))
                    {
                        if (!referencingItems.Contains(reportCfg))
                        {
                            referencingItems.Add(reportCfg);
                        }
                    }
                }
                return referencingItems;
            }
        }

        /// <summary>
        /// Always saves after clearing the filter from every report's BaseCfg.
        /// </summary>
        public void RemoveFilterReferences(FilterCfg filterCfg)
        {
            lock (synchObject)
            {
                foreach (ReportCfg reportCfg in items.Values)
                {
                    reportCfg.BaseCfg.RemoveReferences(filterCfg);
                }
            }
            Save();
        }

        public void RemoveFilterReferences(List<FilterCfg> filterCfgs, bool save)
        {
            lock (synchObject)
            {
                foreach (FilterCfg filterCfg in filterCfgs)
                {
                    foreach (ReportCfg reportCfg in items.Values)
                    {
                        reportCfg.BaseCfg.RemoveReferences(filterCfg);
                    }
                }
            }
            if (save) Save();
        }

        /// <summary>
        /// At most ten matches are returned. GetAllReferencingItems returns every match.
        /// </summary>
        public List<ReportCfg> GetReferencingItems(ScheduleCfg scheduleCfg)
        {
            lock (synchObject)
            {
                return (from i in items.Values where i.References(scheduleCfg) select i).Take(10).ToList();
            }
        }

        /// <summary>
        /// Same test without the cap of ten.
        /// </summary>
        public List<ReportCfg> GetAllReferencingItems(ScheduleCfg scheduleCfg)
        {
            lock (synchObject)
            {
                return (from i in items.Values where i.References(scheduleCfg) select i).ToList();
            }
        }

        /// <summary>
        /// Ten matches per schedule at most, merged without duplicates.
        /// </summary>
        public List<ReportCfg> GetReferencingItems(List<ScheduleCfg> scheduleCfgs)
        {
            lock (synchObject)
            {
                List<ReportCfg> referencingItems = new List<ReportCfg>();
                foreach (ScheduleCfg scheduleCfg in scheduleCfgs)
                {
                    foreach (ReportCfg reportCfg in (from i in items.Values where i.References(scheduleCfg) select i).Take(10))
                    {
                        if (!referencingItems.Contains(reportCfg))
                        {
                            referencingItems.Add(reportCfg);
                        }
                    }
                }
                return referencingItems;
            }
        }

        /// <summary>
        /// Always saves after clearing the schedule from every report.
        /// </summary>
        public void RemoveReferences(ScheduleCfg scheduleCfg)
        {
            lock (synchObject)
            {
                foreach (ReportCfg reportCfg in items.Values)
                {
                    reportCfg.RemoveReferences(scheduleCfg);
                }
            }
            Save();
        }

        public void RemoveScheduleReferences(List<ScheduleCfg> scheduleCfgs, bool save)
        {
            lock (synchObject)
            {
                foreach (ScheduleCfg scheduleCfg in scheduleCfgs)
                {
                    foreach (ReportCfg reportCfg in items.Values)
                    {
                        reportCfg.RemoveReferences(scheduleCfg);
                    }
                }
            }
            if (save) Save();
        }

        /// <summary>
        /// Directory service links are checked on BaseCfg, like filters, and capped at ten.
        /// </summary>
        public List<ReportCfg> GetReferencingItems(DirectoryServiceCfg directoryServiceCfg)
        {
            lock (synchObject)
            {
                return (from i in items.Values where i.BaseCfg.References(directoryServiceCfg) select i).Take(10).ToList();
            }
        }

        /// <summary>
        /// Ten matches per directory service at most, merged without duplicates.
        /// </summary>
        public List<ReportCfg> GetReferencingItems(List<DirectoryServiceCfg> directoryServiceCfgs)
        {
            lock (synchObject)
            {
                List<ReportCfg> referencingItems = new List<ReportCfg>();
                foreach (DirectoryServiceCfg directoryServiceCfg in directoryServiceCfgs)
                {
                    foreach (ReportCfg reportCfg in (from i in items.Values where i.BaseCfg.References(directoryServiceCfg) select i).Take(10))
                    {
                        if (!referencingItems.Contains(reportCfg))
                        {
                            referencingItems.Add(reportCfg);
                        }
                    }
                }
                return referencingItems;
            }
        }

        /// <summary>
        /// Always saves after clearing the directory service from every BaseCfg.
        /// </summary>
        public void RemoveReferences(DirectoryServiceCfg directoryServiceCfg)
        {
            lock (synchObject)
            {
                foreach (ReportCfg reportCfg in items.Values)
                {
                    reportCfg.BaseCfg.RemoveReferences(directoryServiceCfg);
                }
            }
            Save();
        }

        public void RemoveReferences(List<DirectoryServiceCfg> directoryServiceCfgs, bool save)
        {
            lock (synchObject)
            {
                foreach (DirectoryServiceCfg directoryServiceCfg in directoryServiceCfgs)
                {
                    foreach (ReportCfg reportCfg in items.Values)
                    {
                        reportCfg.BaseCfg.RemoveReferences(directoryServiceCfg);
                    }
                }
            }
            if (save) Save();
        }

        /// <summary>
        /// Adds the report only when no report already has that name, ignoring case, so running the
        /// defaults again leaves existing samples untouched. Returns the stored config, which is
        /// either the new one or the one already present. Neither step saves.
        /// </summary>
        private ReportCfg SetReport(ReportCfg reportCfg)
        {
            ReportCfg existingReportCfg = GetItem(reportCfg.Name);
            if (existingReportCfg == null)
            {
                SetItem(reportCfg, false);
                // Its root host group assignment is kept where the service reads it.
                dats.HostGroupReportLinksDat.ReplaceHostGroups(new List<ReportCfg> { reportCfg }, false);
            }
            else
            {
                reportCfg = existingReportCfg;
            }
            return reportCfg;
        }

        /// <summary>
        /// Ensures a host entry for this machine and a "Sample Reports" group exist, then adds
        /// three disabled Summary reports that differ only in name and GroupBy. Any exception is
        /// logged as critical and not rethrown, so whatever was created before the failure stays in
        /// place.
        /// </summary>
        public override void CreateDefaultObjects()
        {
            try
            {
                HostCfg itemCfg = dats.HostsDat.GetItem(Environment.MachineName);
                if (itemCfg == null)
                {
                    itemCfg = new HostCfg(dats, Environment.MachineName);
                    dats.HostsDat.SetItem(itemCfg, true);
                }

                // The group is looked up by name and created only if absent, so repeated runs
                // reuse one sample group.
                ReportGroupCfg reportGroupCfg = dats.ReportGroupsDat.GetItem("Sample Reports") as ReportGroupCfg;
                if (reportGroupCfg == null)
                {
                    reportGroupCfg = new ReportGroupCfg(dats, "Sample Reports");
                    dats.ReportGroupsDat.AddItem(reportGroupCfg, true);
                }

                ReportCfg reportCfg = new ReportCfg(dats);
                // CreateBaseCfg must run before BaseCfg is cast to SummaryReportCfg.
                ReportFactory.CreateBaseCfg(ReportTypes.Summary, reportCfg);
                reportCfg.Name = "Summary (Group by Host)";
                SummaryReportCfg summaryReportCfg = (SummaryReportCfg)reportCfg.BaseCfg;
                // Samples are disabled, so GetItemsGroupedBySchedule skips them until a user
                // enables them.
                reportCfg.EnableDisableCfg.Enabled = false;
                // The root host group is assigned before the move into the sample report group,
                // and SetReport later records the host group link.
                reportCfg.AssignToRootHostGroup();
                reportCfg.GroupAssignmentsCfg.MoveGroup(reportGroupCfg.Id);
                SetReport(reportCfg);
                
                reportCfg = new ReportCfg(dats);
                ReportFactory.CreateBaseCfg(ReportTypes.Summary, reportCfg);
                reportCfg.Name = "Summary (Group by Template Type)";
                ((SummaryReportCfg)reportCfg.BaseCfg).GroupBy = GroupBys.TemplateType;
                reportCfg.EnableDisableCfg.Enabled = false;
                reportCfg.AssignToRootHostGroup();
                reportCfg.GroupAssignmentsCfg.MoveGroup(reportGroupCfg.Id);
                SetReport(reportCfg);

                reportCfg = new ReportCfg(dats);
                ReportFactory.CreateBaseCfg(ReportTypes.Summary, reportCfg);
                reportCfg.Name = "Summary (Group by Template)";
                ((SummaryReportCfg)reportCfg.BaseCfg).GroupBy = GroupBys.Template;
                reportCfg.EnableDisableCfg.Enabled = false;
                reportCfg.AssignToRootHostGroup();
                reportCfg.GroupAssignmentsCfg.MoveGroup(reportGroupCfg.Id);
                SetReport(reportCfg);

                // Both files are saved here because SetReport called SetItem and ReplaceHostGroups
                // with save set to false.
                if (dats.ReportsDat != null) dats.ReportsDat.Save();
                dats.HostGroupReportLinksDat.Save();
            }
            catch (Exception e)
            {
                Logger.Log(Priority.Critical, string.Format("Unable to initialize {0}.  {1}", FileType, e.Message));
            }
        }

        /// <summary>
        /// Defaults are created only when the table is empty. A table holding even one report gets
        /// no samples.
        /// </summary>
        protected override void Initialize()
        {
            if (items.Count == 0)
            {
                CreateDefaultObjects();
            }
        }
        /// <summary>
        /// Initialize may add nothing, but Save runs either way.
        /// </summary>
        protected override void InitializeAndSave()
        {
            Initialize();
            Save();
        }
        #endregion

    }
}
