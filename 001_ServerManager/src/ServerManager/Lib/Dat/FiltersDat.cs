/*
 * Keeps the set of filter configurations in memory, keyed by Id, and reads and writes it through
 * the binary serialize hooks of its base dat class. Callers look filters up by Id, name, group or
 * filter type. They add or replace filters through SetItem and remove them through DeleteItem or
 * DeleteItems; each write takes a save flag that can persist at once. When the set is empty,
 * Initialize builds a default collection of filter groups and filters. It only adds names that are
 * not already present, so running it again leaves existing filters alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.DirectoryServices.Filters;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Filters;
using ServerManager.Lib.Logs.Filters;
using ServerManager.Lib.Logs.Syslogs.Filters;
using ServerManager.Lib.Logs.TextLogs.Filters;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Public reads and writes of the dictionary run under the base class's synchObject lock. Save
    /// is always called after that lock has been released.
    /// </summary>
    public class FiltersDat : BaseGroupAssignmentsDat
    {
        #region Private Members

        /// <summary>
        /// Stays null unless the BinaryReader constructor sets it. SerializeIn checks it to pick
        /// which FilterCfg constructor reads each item.
        /// </summary>
        private FilterGroupsDat datInstance;

        /// <summary>
        /// Key and FilterCfg.Id are kept equal by SetItem and SerializeIn, so lookups by Id go
        /// straight to the dictionary.
        /// </summary>
        private Dictionary<uint, FilterCfg> items = new Dictionary<uint, FilterCfg>();
        /// <summary>
        /// Format version reported through the Version property.
        /// </summary>
        private const byte VERSION_1 = 1;

        #endregion

        #region Public Constants

        /// <summary>
        /// Used as the names of default Security filters in CreateDefaultObjects. GetItem(String)
        /// matches these names without regard to case.
        /// </summary>
        public const String ACCOUNT_LOCKED_OUT = "Account Locked Out";
        public const String ACCOUNT_UNLOCKED = "Account Unlocked";
        public const String ACCOUNT_LOCKOUT = "Account Lockout";
        public const String AUDIT_EXCLUDE_SYSTEM_AND_NETWORK_LOGONS = "Exclude SYSTEM and Network Logons";

        #endregion

        #region Constructors

        /// <summary>
        /// Passes the IPC client and dats straight to the base class. Items start empty until
        /// something loads them.
        /// </summary>
        public FiltersDat(IpcClient ipcClient, Dats dats)
			: base(ipcClient, dats)
		{
		}

		/// <summary>
		/// Binds to the default file name "filters.dat" under the base class's handling of dats.
		/// </summary>
		public FiltersDat(Dats dats)
            : base(dats, "filters.dat")
        {
        }

        /// <summary>
        /// Builds each entry as a new FilterCfg from the matching source entry, under the same Id.
        /// The source is read through its Items property, which takes a snapshot under the source's
        /// lock.
        /// </summary>
        public FiltersDat(FiltersDat filtersDat)
            : base(filtersDat)
        {
            foreach( FilterCfg filterCfg in filtersDat.Items )
            {
                items.Add(filterCfg.Id, new FilterCfg(filterCfg.Dats, filterCfg));
            }
        }

        /// <summary>
        /// Opens a dat at an explicit path. The three flags go to the base constructor unchanged.
        /// </summary>
        public FiltersDat(Dats dats, String fullPath)
            : base(dats, fullPath, false, false, true)
        {
        }

        /// <summary>
        /// datInstance is set before Initialize runs. Any SerializeIn reached from it then builds
        /// items with the FilterCfg overload that receives this group dat.
        /// </summary>
        public FiltersDat(Dats dats, FilterGroupsDat datInstance, BinaryReader br)
            : base(dats)
        {
            this.datInstance = datInstance;
            Initialize(dats, br);
        }

        #endregion

        #region Properties

        protected override Byte Version
        {
            get
            {
                return VERSION_1;
            }
        }

        public override DatFileTypes FileType
        {
            get
            {
                return DatFileTypes.FiltersDat;
            }
        }

        /// <summary>
        /// Reports dirty when this dat's own flag is set or when any single FilterCfg reports
        /// dirty. Edits made directly on a filter therefore count without SetItem being called.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                lock (synchObject)
                {
                    if (isDirty) return true;
                    foreach (FilterCfg filterCfg in items.Values)
                    {
                        if (filterCfg.IsDirty) return true;
                    }
                    return isDirty;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The stream layout is the base header, then an Int32 count, then that many FilterCfg
        /// records. Existing items are cleared first, so a load replaces the set rather than
        /// merging into it. A repeated Id in the stream makes Dictionary.Add throw.
        /// </summary>
        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                base.SerializeIn(br);
                items.Clear();
                int itemCount = br.ReadInt32();
                for (int itemOn = 0; itemOn < itemCount; itemOn++)
                {
                    FilterCfg filterCfg = (datInstance == null ? new FilterCfg(dats, br) : new FilterCfg(dats, datInstance, br));
                    items.Add(filterCfg.Id, filterCfg);
                }
            }
        }

        /// <summary>
        /// Writes the layout that SerializeIn reads: base header, item count, then each FilterCfg
        /// in dictionary enumeration order.
        /// </summary>
        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                base.SerializeOut(bw);
                bw.Write(items.Count);
                foreach (FilterCfg filterCfg in items.Values)
                {
                    filterCfg.SerializeOut(bw);
                }
            }
        }

        /// <summary>
        /// Compares names ignoring case, so "error" finds a filter named "Error".
        /// </summary>
        public bool Contains(String name)
        {
            lock (synchObject)
            {
                return (items.Values.Where((FilterCfg i) => { return String.Compare(i.Name, name, true) == 0; }).Count() > 0);
            }
        }

        /// <summary>
        /// An unknown id leaves isDirty untouched. When save is true, Save still runs, outside the
        /// lock.
        /// </summary>
        public void DeleteItem(uint id, bool save)
        {
            lock (synchObject)
            {
                if (items.Remove(id))
                {
                    isDirty = true;
                }
            }
            if (save) Save();
        }

        /// <summary>
        /// Ids missing from the dictionary are skipped. The dat is marked dirty if at least one
        /// removal succeeds.
        /// </summary>
        public void DeleteItems(List<FilterCfg> filterCfgs, bool save )
        {
            lock (synchObject)
            {
                foreach( FilterCfg filterCfg in filterCfgs )
                {
                    if (items.Remove(filterCfg.Id))
                    {
                        isDirty = true;
                    }
                }
            }
            if (save) Save();
        }

        /// <summary>
        /// Pairs each filter with every group Id it carries and keeps the pairs whose Id equals
        /// groupId. A filter whose Ids list holds groupId twice is returned twice.
        /// </summary>
        public override List<BasePkIdCfg> GetGroupItems(uint groupId)
        {
            lock (synchObject)
            {
                return items.Values.SelectMany((FilterCfg a) => a.GroupAssignmentsCfg.Ids, (FilterCfg a, uint b) => new { a, b }).Where((a) => a.b == groupId).Select(a => a.a).ToList<BasePkIdCfg>();
            }
        }

        /// <summary>
        /// Returns null when the Id is absent rather than throwing.
        /// </summary>
        public FilterCfg GetItem(uint id)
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
        /// Uses a case-insensitive name match and returns the first hit in dictionary order, or
        /// null when nothing matches.
        /// </summary>
        public FilterCfg GetItem(String name)
        {
            lock (synchObject)
            {
                IEnumerable<FilterCfg> filterCfgs = items.Values.Where((FilterCfg a) => { return (String.Compare(a.Name, name, true) == 0); });
                return (filterCfgs.Count() > 0 ? filterCfgs.First() : null);
            }
        }

        public List<FilterCfg> GetItems(FilterGroupCfg groupCfg)
        {
            lock (synchObject)
            {
                return items.Values.Where((FilterCfg i) => { return i.GroupAssignmentsCfg.ContainsId(groupCfg.Id); }).ToList<FilterCfg>();
            }
        }

        public List<FilterCfg> GetItems(uint groupId)
        {
            lock (synchObject)
            {
                return items.Values.Where((FilterCfg i) => { return i.GroupAssignmentsCfg.ContainsId(groupId); }).ToList<FilterCfg>();
            }
        }

        /// <summary>
        /// For each filter in the group, the types array is scanned in full. A type listed twice
        /// adds a matching filter twice, and an empty array returns an empty list.
        /// </summary>
        public List<FilterCfg> GetItems(FilterGroupCfg groupCfg, FilterTypes[] types)
        {
            lock (synchObject)
            {
                List<FilterCfg> filterCfgs = new List<FilterCfg>();
                foreach (FilterCfg filterCfg in items.Values)
                {
                    if (filterCfg.GroupAssignmentsCfg.ContainsId(groupCfg.Id))
                    {
                        foreach (FilterTypes type in types)
                        {
                            if (filterCfg.BaseCfg.Type == type)
                            {
                                filterCfgs.Add(filterCfg);
                            }
                        }
                    }
                }
                return filterCfgs;
            }
        }

        /// <summary>
        /// Passes a snapshot array of the current filters to BaseNameCfg, which does the name
        /// derivation.
        /// </summary>
        public String GetNextAvailableName(String name)
        {
            lock (synchObject)
            {
                return BaseNameCfg.GetNextAvailableName(items.Values.ToArray(), name);
            }
        }

        /// <summary>
        /// Returns a new list each time. Adding to or removing from it does not change the stored
        /// dictionary.
        /// </summary>
        public List<FilterCfg> Items
        {
            get
            {
                lock (synchObject)
                {
                    return items.Values.ToList<FilterCfg>();
                }
            }
        }

        /// <summary>
        /// Handles new filters and known Ids in different ways. A filter that is neither new nor
        /// present is not stored, but its Dats is still set.
        /// </summary>
        public void SetItem(FilterCfg cfg, bool save)
        {
            lock (synchObject)
            {
                // The cap is checked before the name lookup. A new filter is refused when 65535
                // entries exist, even if its name would only replace an existing entry.
                if (cfg.IsNew && items.Count == 65535)
                {
                    throw new Exception("Maximum number of filters already in use.");
                }
                if (cfg.IsNew)
                {
                    // This name match is case-sensitive, unlike Contains and GetItem(String). A
                    // new filter named like an existing one takes over that entry's Id and
                    // replaces it, instead of being added alongside.
                    IEnumerable<FilterCfg> filterCfgs = items.Where((i) => i.Value.Name == cfg.Name).Select((i) => i.Value);
                    if (filterCfgs.Count() > 0)
                    {
                        FilterCfg oldFilterCfg = filterCfgs.First();
                        cfg.Id = oldFilterCfg.Id;
                        items[oldFilterCfg.Id] = cfg;
                    }
                    else
                    {
                        // GetNextId is called again until it returns an Id the dictionary does not
                        // already hold.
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
                    // An existing filter may not be renamed to the exact name of a different
                    // filter. Reusing its own name is allowed because its own Id is excluded from
                    // the check.
                    IEnumerable<FilterCfg> filterCfgs = items.Where((i) => i.Value.Name == cfg.Name && i.Value.Id != cfg.Id).Select((i) => i.Value);
                    if (filterCfgs.Count() > 0)
                    {
                        throw new Exception(String.Format(Resources.STR_FILTER_NAME_INUSE_ERROR, cfg.Name));
                    }
                    items[cfg.Id] = cfg;
                    isDirty = true;
                }
                // Every stored or passed-in cfg is pointed at this dat's dats collection,
                // whichever branch ran.
                cfg.Dats = dats;
            }
            if (save) Save();
        }

        #endregion


        /// <summary>
        /// Selects by the filter's Type and orders by Name. TextLogFilters and SyslogFilters below
        /// work the same way.
        /// </summary>
        public List<FilterCfg> ActiveDirectoryFilters
        {
            get
            {
                lock( synchObject )
                {
                    return items.Values.Where((i) => i.Type == FilterTypes.ActiveDirectory).OrderBy((i) => i.Name).ToList<FilterCfg>();
                }
            }
        }

        /// <summary>
        /// Selects by BaseCfg.Type across the six event-log filter types listed, sorted by Name.
        /// </summary>
        public List<FilterCfg> EventLogFilters
        {
            get
            {
                lock (synchObject)
                {
                    return items.Values.Where((i) => i.BaseCfg.Type == FilterTypes.EventLogAccountManagementUserAccount ||
                                                  i.BaseCfg.Type == FilterTypes.EventLogAccountManagementSecurityGroup ||
                                                  i.BaseCfg.Type == FilterTypes.EventLogComplex ||
                                                  i.BaseCfg.Type == FilterTypes.EventLogFailedLogon ||
                                                  i.BaseCfg.Type == FilterTypes.EventLogSimple ||
                                                  i.BaseCfg.Type == FilterTypes.EventLogSuccessLogon).OrderBy((i) => i.Name).ToList<FilterCfg>();
                }
            }
        }

        /// <summary>
        /// Narrows the event-log set to the complex and simple types only.
        /// </summary>
        public List<FilterCfg> AppendableEventLogFilters
        {
            get
            {
                lock (synchObject)
                {
                    return items.Values.Where((i) => i.BaseCfg.Type == FilterTypes.EventLogComplex ||
                                                  i.BaseCfg.Type == FilterTypes.EventLogSimple).OrderBy((i) => i.Name).ToList<FilterCfg>();
                }
            }
        }

        public List<FilterCfg> SyslogFilters
        {
            get
            {
                lock (synchObject)
                {
                    return items.Values.Where((i) => i.Type == FilterTypes.Syslog).OrderBy((i) => i.Name).ToList<FilterCfg>();
                }
            }
        }

        public List<FilterCfg> TextLogFilters
        {
            get
            {
                lock( synchObject )
                {
                    // CSV filters are grouped with text-log filters here.
                    return items.Values.Where((i) => i.Type == FilterTypes.TextLog || i.Type == FilterTypes.CSV).OrderBy((i) => i.Name).ToList<FilterCfg>();
                }
            }
        }

        /// <summary>
        /// Unlike the named family properties, this list is left in dictionary order, not sorted.
        /// </summary>
        public List<FilterCfg> GetItems(FilterTypes type)
        {
            lock (synchObject)
            {
                return items.Values.Where((i) => i.Type == type).ToList<FilterCfg>();
            }
        }

        /// <summary>
        /// Returns the first stored filter for which IsEquivelent holds with the given one, or null
        /// when none does.
        /// </summary>
        public FilterCfg GetEquivelent(FilterCfg filterCfg)
        {
            lock (synchObject)
            {
                foreach (FilterCfg cfg in items.Values)
                {
                    if (cfg.IsEquivelent(filterCfg))
                    {
                        return cfg;
                    }
                }
            }
            return null;
        }

        #region Defaults

        /// <summary>
        /// Reuses a group found by that name in FilterGroupsDat. Otherwise it adds a new one
        /// without saving it.
        /// </summary>
        private FilterGroupCfg CreateGroupCfg(string name)
        {
            FilterGroupCfg filterGroupCfg = dats.FilterGroupsDat.GetItem(name) as FilterGroupCfg;
            if ( filterGroupCfg == null)
            {
                filterGroupCfg = new FilterGroupCfg(dats, name);
                dats.FilterGroupsDat.AddItem(filterGroupCfg, false);
            }
            return filterGroupCfg;
        }

        /// <summary>
        /// Creates a filter of the given type in the group. SetFilter then decides whether the new
        /// one is kept.
        /// </summary>
        private FilterCfg AddFilter(FilterTypes type, FilterGroupCfg groupCfg, string name)
        {
            FilterCfg filterCfg = new FilterCfg(dats, type, groupCfg.Id);
            filterCfg.Name = name;
            return SetFilter(filterCfg);
        }

        /// <summary>
        /// An existing filter with the same name, matched without regard to case, wins over the new
        /// one and is returned instead. Defaults therefore never overwrite an existing filter. New
        /// ones are stored through SetItem without saving.
        /// </summary>
        private FilterCfg SetFilter(FilterCfg filterCfg)
        {
            FilterCfg oldFilterCfg = GetItem(filterCfg.Name);
            if (oldFilterCfg == null)
            {
                SetItem(filterCfg, false);
            }
            else
            {
                filterCfg = oldFilterCfg;
            }
            return filterCfg;
        }

        /// <summary>
        /// Each group is looked up by name and created only when missing. Each filter goes through
        /// SetFilter, so repeated runs add only names that are absent. Groups are saved before the
        /// filters at the end.
        /// </summary>
        public override void CreateDefaultObjects()
        {
            try
            {
                FilterGroupCfg groupCfg = dats.FilterGroupsDat.GetItem("Active Directory") as FilterGroupCfg;
                if (groupCfg == null)
                {
                    groupCfg = new FilterGroupCfg(dats, "Active Directory");
                    dats.FilterGroupsDat.AddItem(groupCfg, false);
                }

                // Each Active Directory default holds one criterion on the operatingSystem
                // attribute. "Servers" uses "Contains" with "Server", and "Workstations" uses
                // "Does Not Contain" with the same value.
                FilterCfg filterCfg = new FilterCfg(dats, FilterTypes.ActiveDirectory, groupCfg.Id);
                filterCfg.Name = "Servers";
                DirectoryServiceFilterCfg cbFilterCfg = filterCfg.BaseCfg as DirectoryServiceFilterCfg;
                DirectoryServices.Filters.Criteria criteria = new DirectoryServices.Filters.Criteria(cbFilterCfg.Group);
                criteria.Attribute = "operatingSystem";
                criteria.DataType = DataTypes.String;
                criteria.Operand = "Contains";
                criteria.StringValue = "Server";
                cbFilterCfg.Group.AddChild(criteria);
                SetFilter(filterCfg);

                filterCfg = new FilterCfg(dats, FilterTypes.ActiveDirectory, groupCfg.Id);
                filterCfg.Name = "Workstations";
                cbFilterCfg = filterCfg.BaseCfg as DirectoryServiceFilterCfg;
                criteria = new DirectoryServices.Filters.Criteria(cbFilterCfg.Group);
                criteria.Attribute = "operatingSystem";
                criteria.DataType = DataTypes.String;
                criteria.Operand = "Does Not Contain";
                criteria.StringValue = "Server";
                cbFilterCfg.Group.AddChild(criteria);
                SetFilter(filterCfg);


                // The event-log filters go into the "Event Logs" group. The two complex filters
                // differ only in the Level value compared with "=".
                groupCfg = dats.FilterGroupsDat.GetItem("Event Logs") as FilterGroupCfg;
                if (groupCfg == null)
                {
                    groupCfg = new FilterGroupCfg(dats, "Event Logs");
                    dats.FilterGroupsDat.AddItem(groupCfg, false);
                }

                filterCfg = new FilterCfg(dats, FilterTypes.EventLogComplex, groupCfg.Id);
                filterCfg.Name = "Warning and Error";
                Logs.EventLogs.Filters.ComplexFilterCfg eventLogFilterCfg = filterCfg.BaseCfg as Logs.EventLogs.Filters.ComplexFilterCfg;
                Logs.Filters.Criteria filterCriteriaCfg = new Logs.Filters.Criteria(eventLogFilterCfg.Group);
                filterCriteriaCfg.CriteriaType = CriteriaType.Level;
                filterCriteriaCfg.Operand = "=";
                filterCriteriaCfg.IntValue = 3;
                eventLogFilterCfg.Group.AddChild(filterCriteriaCfg);
                SetFilter(filterCfg);

                filterCfg = new FilterCfg(dats, FilterTypes.EventLogComplex, groupCfg.Id);
                filterCfg.Name = "Error";
                eventLogFilterCfg = filterCfg.BaseCfg as Logs.EventLogs.Filters.ComplexFilterCfg;
                filterCriteriaCfg = new Logs.Filters.Criteria(eventLogFilterCfg.Group);
                filterCriteriaCfg.CriteriaType = CriteriaType.Level;
                filterCriteriaCfg.Operand = "=";
                filterCriteriaCfg.IntValue = 1;
                eventLogFilterCfg.Group.AddChild(filterCriteriaCfg);
                SetFilter(filterCfg);



                // ParentId is set only when "Security" is created here. An existing group of that
                // name is reused wherever it sits.
                FilterGroupCfg subGroupCfg = dats.FilterGroupsDat.GetItem("Security") as FilterGroupCfg;
                if (subGroupCfg == null)
                {
                    subGroupCfg = new FilterGroupCfg(dats, "Security");
                    subGroupCfg.ParentId = groupCfg.Id;
                    dats.FilterGroupsDat.AddItem(subGroupCfg, false);
                }

                filterCfg = new FilterCfg(dats, FilterTypes.EventLogAccountManagementUserAccount, subGroupCfg.Id);
                filterCfg.Name = "Account Management";
                SetFilter(filterCfg);

                filterCfg = new FilterCfg(dats, FilterTypes.EventLogAccountManagementSecurityGroup, subGroupCfg.Id);
                filterCfg.Name = "Security Group Management";
                SetFilter(filterCfg);

                filterCfg = new FilterCfg(dats, FilterTypes.EventLogFailedLogon, subGroupCfg.Id);
                filterCfg.Name = "Failed Logon Attempts";
                SetFilter(filterCfg);

                filterCfg = new FilterCfg(dats, FilterTypes.EventLogSuccessLogon, subGroupCfg.Id);
                filterCfg.Name = "Successful Logons";
                SetFilter(filterCfg);

                // The simple filters each hold one criterion that lists event numbers as
                // comma-separated text and limits the entry type to SuccessAudit.
                filterCfg = new FilterCfg(dats, FilterTypes.EventLogSimple, subGroupCfg.Id);
                filterCfg.Name = ACCOUNT_LOCKED_OUT;
                SimpleFilterCfg simpleFilterCfg = filterCfg.BaseCfg as SimpleFilterCfg;
                SimpleFilterCriteriaCfg simpleFilterCriteriaCfg = new SimpleFilterCriteriaCfg();
                simpleFilterCriteriaCfg.Event = "4740,644";
                simpleFilterCriteriaCfg.EventLogEntryTypes = EventLogEntryType.SuccessAudit;
                simpleFilterCfg.AddItem(simpleFilterCriteriaCfg);
                SetFilter(filterCfg);

                filterCfg = new FilterCfg(dats, FilterTypes.EventLogSimple, subGroupCfg.Id);
                filterCfg.Name = ACCOUNT_UNLOCKED;
                simpleFilterCfg = filterCfg.BaseCfg as SimpleFilterCfg;
                simpleFilterCriteriaCfg = new SimpleFilterCriteriaCfg();
                simpleFilterCriteriaCfg.Event = "4767,671";
                simpleFilterCriteriaCfg.EventLogEntryTypes = EventLogEntryType.SuccessAudit;
                simpleFilterCfg.AddItem(simpleFilterCriteriaCfg);
                SetFilter(filterCfg);

                filterCfg = new FilterCfg(dats, FilterTypes.EventLogSimple, subGroupCfg.Id);
                filterCfg.Name = ACCOUNT_LOCKOUT;
                simpleFilterCfg = filterCfg.BaseCfg as SimpleFilterCfg;
                simpleFilterCriteriaCfg = new SimpleFilterCriteriaCfg();
                simpleFilterCriteriaCfg.Event = "4740,4767,644,671";
                simpleFilterCriteriaCfg.EventLogEntryTypes = EventLogEntryType.SuccessAudit;
                simpleFilterCfg.AddItem(simpleFilterCriteriaCfg);
                SetFilter(filterCfg);

                // Holds two Exclude criteria with UseRegEx set. Each pairs its own event list with
                // a message pattern, and the pattern's "|" alternation excludes a match on either
                // part.
                filterCfg = new FilterCfg(dats, FilterTypes.EventLogSimple, subGroupCfg.Id);
                filterCfg.Name = AUDIT_EXCLUDE_SYSTEM_AND_NETWORK_LOGONS;
                simpleFilterCfg = filterCfg.BaseCfg as SimpleFilterCfg;
                simpleFilterCriteriaCfg = new SimpleFilterCriteriaCfg();
                simpleFilterCriteriaCfg.Visibility = CriteriaVisibility.Exclude;
                simpleFilterCriteriaCfg.Event = "4624,4634";
                simpleFilterCriteriaCfg.EventLogEntryTypes = EventLogEntryType.SuccessAudit;
                simpleFilterCriteriaCfg.Message = "(Logon Type:\t\t\t3|Account Name:\t\tSYSTEM)";
                simpleFilterCriteriaCfg.UseRegEx = true;
                simpleFilterCfg.AddItem(simpleFilterCriteriaCfg);
                simpleFilterCriteriaCfg = new SimpleFilterCriteriaCfg();
                simpleFilterCriteriaCfg.Visibility = CriteriaVisibility.Exclude;
                simpleFilterCriteriaCfg.Event = "538,540";
                simpleFilterCriteriaCfg.EventLogEntryTypes = EventLogEntryType.SuccessAudit;
                simpleFilterCriteriaCfg.Message = "(Logon Type:\t3|User Name:\tSYSTEM)";
                simpleFilterCriteriaCfg.UseRegEx = true;
                simpleFilterCfg.AddItem(simpleFilterCriteriaCfg);
                SetFilter(filterCfg);
                
                groupCfg = dats.FilterGroupsDat.GetItem("Syslogs") as FilterGroupCfg;
                if (groupCfg == null)
                {
                    groupCfg = new FilterGroupCfg(dats, "Syslogs");
                    dats.FilterGroupsDat.AddItem(groupCfg, false);
                }

                // The Syslog defaults each hold one Priority criterion compared with "=" against a
                // list of byte values. Each later filter drops the largest value from the previous
                // list, from 5 down to 0, then 4 down to 0, then 3 down to 0.
                filterCfg = new FilterCfg(dats, FilterTypes.Syslog, groupCfg.Id);
                filterCfg.Name = "Notice and Higher";
                Logs.Syslogs.Filters.ComplexFilterCfg syslogFilterCfg = filterCfg.BaseCfg as Logs.Syslogs.Filters.ComplexFilterCfg;
                filterCriteriaCfg = new Logs.Filters.Criteria(syslogFilterCfg.Group);
                filterCriteriaCfg.CriteriaType = CriteriaType.Priority;
                filterCriteriaCfg.Operand = "=";
                filterCriteriaCfg.ByteValues = new byte[] { 5, 4, 3, 2, 1, 0 }.ToList<byte>();
                syslogFilterCfg.Group.AddChild(filterCriteriaCfg);
                SetFilter(filterCfg);

                filterCfg = new FilterCfg(dats, FilterTypes.Syslog, groupCfg.Id);
                filterCfg.Name = "Warning and Higher";
                syslogFilterCfg = filterCfg.BaseCfg as Logs.Syslogs.Filters.ComplexFilterCfg;
                filterCriteriaCfg = new Logs.Filters.Criteria(syslogFilterCfg.Group);
                filterCriteriaCfg.CriteriaType = CriteriaType.Priority;
                filterCriteriaCfg.Operand = "=";
                filterCriteriaCfg.ByteValues = new byte[] { 4, 3, 2, 1, 0 }.ToList<byte>();
                syslogFilterCfg.Group.AddChild(filterCriteriaCfg);
                SetFilter(filterCfg);

                filterCfg = new FilterCfg(dats, FilterTypes.Syslog, groupCfg.Id);
                filterCfg.Name = "Error and Higher";
                syslogFilterCfg = filterCfg.BaseCfg as Logs.Syslogs.Filters.ComplexFilterCfg;
                filterCriteriaCfg = new Logs.Filters.Criteria(syslogFilterCfg.Group);
                filterCriteriaCfg.CriteriaType = CriteriaType.Priority;
                filterCriteriaCfg.Operand = "=";
                filterCriteriaCfg.ByteValues = new byte[] { 3, 2, 1, 0 }.ToList<byte>();
                syslogFilterCfg.Group.AddChild(filterCriteriaCfg);
                SetFilter(filterCfg);


                groupCfg = dats.FilterGroupsDat.GetItem("Text Logs") as FilterGroupCfg;
                if (groupCfg == null)
                {
                    groupCfg = new FilterGroupCfg(dats, "Text Logs");
                    dats.FilterGroupsDat.AddItem(groupCfg, false);
                }

                // Matches the message text ignoring case against a regular expression of
                // alternative words. A line containing any one of them passes.
                filterCfg = new FilterCfg(dats, FilterTypes.TextLog, groupCfg.Id);
                filterCfg.Name = "Error Messages";
                Logs.TextLogs.Filters.ComplexFilterCfg textLogFilterCfg = filterCfg.BaseCfg as Logs.TextLogs.Filters.ComplexFilterCfg;
                filterCriteriaCfg = new Logs.Filters.Criteria(textLogFilterCfg.Group);
                filterCriteriaCfg.CriteriaType = CriteriaType.Message;
                filterCriteriaCfg.Operand = "Contains";
                filterCriteriaCfg.Value = "(notice|warning|error|critical|alert|emergency)";
                filterCriteriaCfg.MatchCase = false;
                filterCriteriaCfg.UseRegEx = true;
                textLogFilterCfg.Group.AddChild(filterCriteriaCfg);
                SetFilter(filterCfg);

                // Saves the group dat first, then whatever FiltersDat the dats collection
                // currently holds. Filters added to this instance are written here only if
                // dats.FiltersDat is this same object.
                dats.FilterGroupsDat.Save();
                if (dats.FiltersDat != null) dats.FiltersDat.Save();
            }
            catch(Exception ex)
            {
                // Any exception ends default creation early and is only logged, with the file type
                // and message. Groups and filters already added stay in memory unsaved.
                Logger.Log(Logging.Priority.Error, String.Format("Unable to initialize {0}.  {1}", FileType, ex.Message) );
            }
        }

        /// <summary>
        /// Defaults are created only for an empty set, so a loaded or user-edited set is never
        /// reseeded.
        /// </summary>
        protected override void Initialize()
        {
            if ( items.Count == 0 ) CreateDefaultObjects();
        }
        /// <summary>
        /// Calls Save even when Initialize added nothing, because the set was not empty.
        /// </summary>
        protected override void InitializeAndSave()
        {
            Initialize();
            Save();
        }

        #endregion
    }
}
