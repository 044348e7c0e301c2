/*
 * Holds the settings of an event log report and runs that report. The settings are a list of
 * filter items, each of which can carry a frequency rule, plus duplicate hiding, the collapse
 * order and the way filters combine. Constructors can create a fresh config, copy another one,
 * read a versioned binary stream, or convert a standard or frequency report config from
 * SM.LogManager through id mappings. SerializeOut writes the version 4 layout that the stream
 * constructor reads back. Execute calls GetEntries, which queries each repository log and applies
 * the date, day/time and filter rules, then optionally collapses duplicates and sorts the result
 * newest first. Execute then fires every completion action with an HTML template chosen by
 * ShowCount. Setters mark the config dirty only when a value actually changes, and SerializeOut
 * clears that mark.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Filters;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logs.EventLogs.Entries;
using SM.LogManager.Lib.Reports.EventLogs;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard
{
    [Serializable]
    public class EventLogReportCfg : BaseEventLogReportCfg
    {
        /// <summary>
        /// Filters applied to each entry, kept in insertion order. The count is serialized as a
        /// single byte, so AddFilter caps the list at 255 items.
        /// </summary>
        private List<ReportFilterItemCfg> filterItemCfgs = new List<ReportFilterItemCfg>();
        /// <summary>
        /// When true, GetEntries collapses entries that share host, log, source and event id into
        /// one entry that carries a Count.
        /// </summary>
        private bool hideDuplicates;
        /// <summary>
        /// Decides whether the latest or the oldest entry of each duplicate group is kept.
        /// </summary>
        private CollapseOrderTypes collapseOrder;
        /// <summary>
        /// Decides how filter items combine: All keeps an entry only if every filter passes, Any
        /// keeps it if at least one passes, and None keeps it only if no filter matches.
        /// </summary>
        private FilterOptionTypes filterOption;

        /// <summary>
        /// Stream format versions. Versions 1 and 2 hold a single filter id, version 3 adds a
        /// filter list, and version 4 adds the filter option. SerializeOut always writes version 4.
        /// </summary>
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;
        private const byte VERSION_3 = 3;
        private const byte VERSION_4 = 4;

        /// <summary>
        /// A brand new report gets default values and is flagged as both new and dirty, so it
        /// counts as unsaved.
        /// </summary>
        public EventLogReportCfg(ReportCfg reportCfg) : base(reportCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Copy constructor. Each filter item is rebuilt against the target reportCfg's Dats
        /// instead of sharing the source's item objects.
        /// </summary>
        public EventLogReportCfg(ReportCfg reportCfg, EventLogReportCfg cfg) : base(reportCfg, cfg)
        {
            foreach (ReportFilterItemCfg itemCfg in cfg.filterItemCfgs)
            {
                filterItemCfgs.Add(new ReportFilterItemCfg(reportCfg.Dats, itemCfg));
            }

            hideDuplicates = cfg.hideDuplicates;
            collapseOrder = cfg.collapseOrder;
            filterOption = cfg.filterOption;
        }

        /// <summary>
        /// Runs after the base class has read its own part of the stream. Fields must be read in
        /// exactly the order SerializeOut writes them.
        /// </summary>
        public EventLogReportCfg(ReportCfg reportCfg, BinaryReader br) : base(reportCfg, br)
        {
            byte version = br.ReadByte();

            // Version 0 or any version above 4 cannot be interpreted, so loading throws.
            if (version > VERSION_4 || version == 0)
            {
                throw new Exception("EventLogReportCfg: Invalid version");
            }

            // Versions 1 and 2 stored one filter id followed by the settings. That id is turned
            // into a single filter item here.
            if (version <= VERSION_2)
            {
                ReportFilterItemCfg itemCfg = new ReportFilterItemCfg(reportCfg.Dats);
                itemCfg.FilterCfgId = br.ReadUInt32();
                hideDuplicates = br.ReadBoolean();
                collapseOrder = (CollapseOrderTypes)br.ReadByte();

                // Only version 2 stored a frequency rule. A version 1 stream gets a default rule
                // instead.
                if (version > VERSION_1)
                {
                    itemCfg.FrequencyRuleCfg = new FrequencyRuleCfg(br);
                }
                else
                {
                    itemCfg.FrequencyRuleCfg = new FrequencyRuleCfg();
                }

                // Id 0 means no filter was set, so the list stays empty.
                if (itemCfg.FilterCfgId > 0)
                {
                    filterItemCfgs.Add(itemCfg);
                }
            }
            else
            {
                // Versions 3 and 4 store a one-byte count followed by that many item records.
                byte numFilters = br.ReadByte();

                for (int i = 0; i < numFilters; i++)
                {
                    filterItemCfgs.Add(new ReportFilterItemCfg(reportCfg.Dats, br));
                }

                hideDuplicates = br.ReadBoolean();
                collapseOrder = (CollapseOrderTypes)br.ReadByte();
            }

            // Only version 4 stores the filter option. Older streams leave the field at its
            // default value.
            if (version > VERSION_3)
            {
                filterOption = (FilterOptionTypes)br.ReadByte();
            }
        }

        /// <summary>
        /// Converts a standard report config. Its single filter id and its action ids are
        /// translated through the mapping dictionaries, and any id that has no mapping is dropped.
        /// </summary>
        public EventLogReportCfg(ReportCfg reportCfg,
            SM.LogManager.Lib.Reports.EventLogs.StandardReportCfg cfg,
            HostsDat hostsDat,
            HostGroupsDat hostGroupsDat,
            HostGroupReportLinksDat hostGroupReportLinksDat,
            HostReportLinksDat hostReportLinksDat,
            Dictionary<uint, DataProviderCfg> dataProviderMappings,
            Dictionary<uint, FilterCfg> filterMappings,
            Dictionary<uint, ActionCfg> actionMappings)
            : base(reportCfg, cfg, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings)
        {
            if ((cfg.FilterCfgId > 0) && filterMappings.ContainsKey(cfg.FilterCfgId))
            {
                filterItemCfgs.Add(new ReportFilterItemCfg(filterMappings[cfg.FilterCfgId]));
            }

            hideDuplicates = cfg.HideDuplicates;
            collapseOrder = cfg.CollapseOrder;

            // Each mapped action is added to the report's completion actions by its new Id.
            foreach (uint actionId in cfg.ActionIds)
            {
                if (actionMappings.ContainsKey(actionId))
                {
                    reportCfg.CompleteActionIdsCfg.AddId(actionMappings[actionId].Id);
                }
            }
        }

        /// <summary>
        /// Converts a frequency report config. Each mapped filter becomes one item whose frequency
        /// rule is enabled and takes its value, period and units from the old rule.
        /// </summary>
        public EventLogReportCfg(ReportCfg reportCfg,
            SM.LogManager.Lib.Reports.EventLogs.FrequencyReportCfg cfg,
            HostsDat hostsDat,
            HostGroupsDat hostGroupsDat,
            HostGroupReportLinksDat hostGroupReportLinksDat,
            HostReportLinksDat hostReportLinksDat,
            Dictionary<uint, DataProviderCfg> dataProviderMappings,
            Dictionary<uint, FilterCfg> filterMappings,
            Dictionary<uint, ActionCfg> actionMappings)
            : base(reportCfg, cfg, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings)
        {
            foreach (KeyValuePair<uint, SM.LogManager.Lib.Reports.FrequencyRuleCfg> kvp in cfg.FilterIds)
            {
                if (filterMappings.ContainsKey(kvp.Key))
                {
                    ReportFilterItemCfg itemCfg = new ReportFilterItemCfg(filterMappings[kvp.Key]);
                    itemCfg.FrequencyRuleCfg.Enabled = true;
                    itemCfg.FrequencyRuleCfg.Value = kvp.Value.Value;
                    itemCfg.FrequencyRuleCfg.Period = kvp.Value.Period;
                    itemCfg.FrequencyRuleCfg.PeriodUnits = kvp.Value.PeriodUnits;

                    filterItemCfgs.Add(itemCfg);
                }
            }

            foreach (uint actionId in cfg.ActionIds)
            {
                if (actionMappings.ContainsKey(actionId))
                {
                    reportCfg.CompleteActionIdsCfg.AddId(actionMappings[actionId].Id);
                }
            }
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.EventLog; }
        }

        public override IReportDefinition Definition
        {
            get
            {
                return new EventLogDefinition();
            }
        }

        /// <summary>
        /// Returns true if this object, any of its filter items, or the base config has unsaved
        /// changes. It checks them in that order and stops at the first one found.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (isDirty == true)
                {
                    return true;
                }

                foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
                {
                    if (itemCfg.IsDirty == true)
                    {
                        return true;
                    }
                }

                return base.IsDirty;
            }
        }

        public bool HideDuplicates
        {
            get { return hideDuplicates; }
            set
            {
                if (hideDuplicates != value)
                {
                    hideDuplicates = value;
                    isDirty = true;
                }
            }
        }

        public CollapseOrderTypes CollapseOrder
        {
            get { return collapseOrder; }
            set
            {
                if (collapseOrder != value)
                {
                    collapseOrder = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Both duplicate hiding and frequency rules produce entries that carry a Count, so either
        /// one turns this on. Execute uses this value to choose the report template.
        /// </summary>
        public bool ShowCount
        {
            get
            {
                if (hideDuplicates == true)
                {
                    return true;
                }

                foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
                {
                    if (itemCfg.FrequencyRuleCfg.Enabled == true)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True only when at least one filter item has its frequency rule enabled.
        /// </summary>
        public bool ShowFrequency
        {
            get
            {
                foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
                {
                    if (itemCfg.FrequencyRuleCfg.Enabled == true)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public FilterOptionTypes FilterOption
        {
            get { return filterOption; }
            set
            {
                if (filterOption != value)
                {
                    filterOption = value;
                    isDirty = true;
                }
            }
        }

        //returns false if it already exists
        public bool AddFilter(FilterCfg newItem) 
        {
            // Adding past 255 items throws, because the count would not fit in the serialized
            // byte. The method returns false, without changing anything, when an existing item
            // Equals the new config.
            if (filterItemCfgs.Count == byte.MaxValue)
            {
                throw new Exception("The maximum number of filters has already been assigned.");
            }

            foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
            {
                if (itemCfg.Equals(newItem) == true)
                {
                    return false;
                }
            }

            filterItemCfgs.Add(new ReportFilterItemCfg(newItem));
            isDirty = true;
            return true; 
        }

        /// <summary>
        /// Iterates over a copy of the list so items can be removed during the loop. Every item
        /// with a matching id is removed, and the method returns true if at least one was removed.
        /// </summary>
        public bool RemoveFilter(FilterCfg filterCfg) 
        {
            bool success = false;

            foreach (ReportFilterItemCfg itemCfg in filterItemCfgs.ToList())
            {
                if (itemCfg.FilterCfgId == filterCfg.Id)
                {
                    filterItemCfgs.Remove(itemCfg);
                    isDirty = true;
                    success = true;
                }
            }

            return success; 
        }

        /// <summary>
        /// Returns the filter of the first item in stored order, not in name order, or null when
        /// there are no filters.
        /// </summary>
        public FilterCfg FilterCfg
        {
            get
            {
                if (filterItemCfgs.Count <= 0)
                {
                    return null;
                }

                return filterItemCfgs[0].filterCfg;
            }
        }

        /// <summary>
        /// With exactly one filter, that filter's name is returned as is. Otherwise the non-empty
        /// names are joined in name order, so filters "B" and "A" give "A, B". If no name is found,
        /// the result is null.
        /// </summary>
        public string FilterName
        {
            get
            {
                if (filterItemCfgs.Count == 1)
                {
                    return filterItemCfgs[0].FilterName;
                }
                else
                {
                    string names = null;

                    foreach (ReportFilterItemCfg itemCfg in FilterItemCfgs)
                    {
                        if (string.IsNullOrEmpty(itemCfg.FilterName) == false)
                        {
                            if (names == null)
                            {
                                names = itemCfg.FilterName;
                            }
                            else
                            {
                                names += ", " + itemCfg.FilterName;
                            }
                        }
                    }

                    return names;
                }
            }
        }

        /// <summary>
        /// Builds a new list sorted by FilterName on every call. Adding to or removing from the
        /// returned list does not change the report, although the items are the same objects.
        /// </summary>
        public List<ReportFilterItemCfg> FilterItemCfgs
        {
            get
            {
                return filterItemCfgs.OrderBy(i => i.FilterName).ToList();
            }
        }

        /// <summary>
        /// Matches filter items to the given config by id only.
        /// </summary>
        public override bool References(FilterCfg filterCfg)
        {
            foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
            {
                if (itemCfg.FilterCfgId == filterCfg.Id)
                {
                    return true;
                }
            }

            return false;
        }

        public override void RemoveReferences(FilterCfg cfg)
        {
            RemoveFilter(cfg);
        }

        /// <summary>
        /// Writes the base part first, then version 4, the item count byte, each item,
        /// hideDuplicates, collapseOrder and filterOption. The stream constructor expects exactly
        /// this order. Saving clears the new and dirty flags.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            //version
            base.SerializeOut(bw);
            bw.Write(VERSION_4);

            //configuration
            bw.Write((byte)filterItemCfgs.Count);
            foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
            {
                itemCfg.SerializeOut(bw);
            }

            bw.Write(hideDuplicates);
            bw.Write((byte)collapseOrder);
            bw.Write((byte)filterOption);

            isNew = false;
            isDirty = false;
        }

        /// <summary>
        /// The cancel flag is checked before each log, and a set flag aborts the run by throwing
        /// CANCELED_MSG. If one log fails, the error goes to Status and the remaining logs are
        /// still read. All entries are gathered into one list.
        /// </summary>
        public CBEventLogEntry[] GetEntries(ref bool cancel)
        {
            List<CBEventLogEntry> entries = new List<CBEventLogEntry>();

            //update the date time first
            DateCriteriaCfg.UpdateTimes(DateTime.Now);
            Status(Priority.Info, string.Format("Starting...  Date Range: {0}", DateCriteriaCfg));

            foreach (RepositoryEventLogId repLogId in GetRepLogIds())
            {
                if (cancel == true)
                {
                    throw new Exception(CANCELED_MSG);
                }

                try
                {
                    Status(Priority.Info, string.Format("Querying {0}...", repLogId.FullName));
                    IRepositoryEventLog log = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
                    GetEntries(log, entries);
                    Status(Priority.Info, string.Format("Retreived.  Total Count: {0}", entries.Count));
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, ex.Message);
                }
            }

            // Collapsing runs only after every log has been read, and the final result is sorted
            // newest first.
            if (hideDuplicates == true)
            {
                entries = RemoveDuplicateItems(entries);
            }

            return entries.OrderByDescending(i => i.DateTime).ToArray();
        }

        /// <summary>
        /// signalStop is reset first so that an earlier stop request does not cancel this run.
        /// GetEntries receives the flag by ref, so a stop request made during the run is seen
        /// there. Any failure ends up in result.Exception instead of being thrown.
        /// </summary>
        public override ReportResult Execute()
        {
            signalStop = false;
            ReportResult result = new ReportResult();

            try
            {
                EventLogReportActionData data = new EventLogReportActionData(this);
                data.Entries = GetEntries(ref signalStop);

                // With DropEmptyReports set, an empty result returns immediately with no exception
                // and no actions fired.
                if (reportCfg.DropEmptyReports == true)
                {
                    if (data.Entries == null || data.Entries.Length == 0)
                    {
                        Status(Priority.Notice, Resources.STR_DROPPED_EMPTY_REPORT);
                        return result;
                    }
                }

                // Each action is isolated, so a failing action is logged and the loop continues. A
                // stop request between actions throws to the outer catch, which skips the
                // remaining actions.
                foreach (uint id in reportCfg.CompleteActionIdsCfg.Ids)
                {
                    if (signalStop == true)
                    {
                        throw new Exception(CANCELED_MSG);
                    }

                    try
                    {
                        data.ActionId = id;
                        ActionCfg actionCfg = reportCfg.Dats.ActionsDat.GetItem(id);

                        // Ids with no matching action config are skipped without any message.
                        if (actionCfg != null)
                        {
                            // When counts exist, whether from hidden duplicates or from frequency
                            // rules, the hide-duplicates template is used.
                            if (ShowCount == false)
                            {
                                actionCfg.Execute(data, reportCfg.Dats.CommonHtmlTemplatesDat.EventLogReport.FullPath, this);
                            }
                            else
                            {
                                actionCfg.Execute(data, reportCfg.Dats.CommonHtmlTemplatesDat.EventLogHideDuplicatesReport.FullPath, this);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Status(Priority.Error, string.Format("Unable to fire action.  {0}", ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                result.Exception = ex;
            }

            return result;
        }

        /// <summary>
        /// Reads one repository log and appends the passing entries to the list shared across logs.
        /// Each enabled frequency rule gets a fresh cache per log, so rule counting never carries
        /// from one log to the next.
        /// </summary>
        private void GetEntries(IRepositoryEventLog repLog, List<CBEventLogEntry> entries)
        {
            foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
            {
                if (itemCfg.FrequencyRuleCfg.Enabled == true)
                {
                    itemCfg.cache = new FrequencyRuleCache(itemCfg.FrequencyRuleCfg);
                }
            }

            // The log is opened with the date range, and the finally block closes it even if
            // reading throws.
            repLog.Open(dateCriteriaCfg.After, dateCriteriaCfg.Before);

            try
            {
                for (CBEventLogEntry entry = repLog.GetNext(); entry != null; entry = repLog.GetNext())
                {
                    // When ContinueReading returns false, reading of this log stops completely. An
                    // IsMatch failure only skips the current entry.
                    if (dateCriteriaCfg.ContinueReading(entry.TimeGenerated) == false)
                    {
                        break;
                    }

                    if (dateCriteriaCfg.IsMatch(entry.TimeGenerated) == false)
                    {
                        continue;
                    }

                    // Entries whose DateTime matches dayTimeXCfg are excluded.
                    if (dayTimeXCfg.IsMatch(entry.DateTime) == true)
                    {
                        continue;
                    }

                    // With no filters, every entry within the date and time rules is kept.
                    if (filterItemCfgs == null || filterItemCfgs.Count == 0)
                    {
                        entries.Add(entry);
                        continue;
                    }

                    // entry.Filtered marks whether the entry has passed or been taken, depending
                    // on the mode.
                    switch (filterOption)
                    {
                        // For All mode, an item with a null filterCfg counts as matching. Example
                        // with filter A having no rule and filter B having a rule: an entry
                        // matching both sets Filtered true at A, then if B's cache returns no
                        // entry, Filtered becomes false and the entry is dropped.
                        case FilterOptionTypes.All:
                            foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
                            {
                                if (itemCfg.filterCfg != null && itemCfg.filterCfg.BaseCfg.IsMatch(entry) == false)
                                {
                                    entry.Filtered = false;
                                    break;
                                }

                                if (itemCfg.FrequencyRuleCfg.Enabled == false)
                                {
                                    entry.Filtered = true;
                                    continue;
                                }

                                if (itemCfg.cache.HandleEntry(entry) is CBEventLogEntry)
                                {
                                    entry.Filtered = true;
                                    continue;
                                }
                                else
                                {
                                    entry.Filtered = false;
                                    break;
                                }

                            }

                            if (entry.Filtered == false)
                            {
                                continue;
                            }

                            entries.Add(entry);
                            continue;
                        // For Any mode, each matching filter without a rule adds the entry once. A
                        // filter with a rule adds whatever entry its cache returns, if that entry
                        // is not yet Filtered. The flag stops several filters from adding the same
                        // entry twice.
                        case FilterOptionTypes.Any:
                            foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
                            {
                                if (itemCfg.filterCfg != null && itemCfg.filterCfg.BaseCfg.IsMatch(entry) == false)
                                {
                                    continue;
                                }

                                if (itemCfg.FrequencyRuleCfg.Enabled == false)
                                {
                                    if (entry.Filtered == false)
                                    {
                                        entries.Add(entry);
                                        entry.Filtered = true;
                                    }

                                    continue;
                                }

                                CBEventLogEntry cacheEntry = itemCfg.cache.HandleEntry(entry) as CBEventLogEntry;

                                if (cacheEntry != null && cacheEntry.Filtered == false)
                                {
                                    entries.Add(cacheEntry);
                                    cacheEntry.Filtered = true;
                                }
                            }

                            continue;
                        // For None mode, the entry is kept only if no filter matches it. Items
                        // with a null filterCfg never exclude, and frequency rules are not
                        // consulted.
                        case FilterOptionTypes.None:
                            foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
                            {
                                if (itemCfg.filterCfg != null && itemCfg.filterCfg.BaseCfg.IsMatch(entry) == true)
                                {
                                    entry.Filtered = true;
                                    break;
                                }
                            }

                            if (entry.Filtered == true)
                            {
                                continue;
                            }

                            entries.Add(entry);
                            continue;
                        // An unrecognised filter option keeps every entry.
                        default:
                            entries.Add(entry);
                            continue;
                    }

                    
                }
            }
            finally
            {
                repLog.Close();
            }

            // Once the log is read, the last entry held by each cache is appended. The cache is
            // then cleared, so the next log call builds a new one.
            foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
            {
                if (itemCfg.cache != null)
                {
                    CBEventLogEntry entry = itemCfg.cache.GetLast() as CBEventLogEntry;
                    itemCfg.cache = null;

                    if (entry != null)
                    {
                        entries.Add(entry);
                    }
                }
            }
        }

        /// <summary>
        /// Groups entries by host, log, source and event id, and keeps the first entry of each
        /// group after ordering, with Count set to the group size. Example: entries of one key at
        /// 10:00, 11:00 and 12:00 give 12:00 with Count 3 for Latest, or 10:00 with Count 3 for
        /// Oldest.
        /// </summary>
        private List<CBEventLogEntry> RemoveDuplicateItems(List<CBEventLogEntry> entries)
        {
            List<CBEventLogEntry> collapsed = new List<CBEventLogEntry>();

            switch (collapseOrder)
            {
                case CollapseOrderTypes.Latest:
                    //found latest entries
                    var entryGrp1 = entries.OrderByDescending(i => i.DateTime).//order from latest to oldest
                        GroupBy(i => new { i.Host, i.Log, i.Source, i.EventId }). //get record for each host/log/source/eventId
                        Select(Record => new { Record.Key, Record });

                    //push latest entry to list.  add count information to entry.
                    foreach (var item in entryGrp1)
                    {
                        foreach (CBEventLogEntry entry in item.Record)
                        {
                            // The group is counted before the break, so only its first entry is
                            // kept and it carries the full count.
                            entry.Count = item.Record.Count();
                            collapsed.Add(entry);
                            break;
                        }
                    }
                    break;
                case CollapseOrderTypes.Oldest:
                    //found oldest entries
                    var entryGrp2 = entries.OrderBy(i => i.DateTime).//order from oldest to latest
                        GroupBy(i => new { i.Host, i.Log, i.Source, i.EventId }). //get record for each host/log/source/eventId
                        Select(Record => new { Record.Key, Record });

                    //push oldest entry to list.  add count information to entry.
                    foreach (var item in entryGrp2)
                    {
                        foreach (CBEventLogEntry entry in item.Record)
                        {
                            entry.Count = item.Record.Count();
                            collapsed.Add(entry);
                            break;
                        }
                    }
                    break;
            }

            return collapsed;
        }
    }
}
