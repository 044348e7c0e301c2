/*
 * Holds a syslog report's settings and runs the report: a list of filter items, each with an
 * optional frequency rule, plus an option for how their matches combine. Settings come from
 * defaults, from a copy, from a versioned binary stream, or from two older report configuration
 * kinds through id mappings; SerializeOut writes the version 3 layout that the stream constructor
 * reads back. Execute calls GetEntries, which reads each repository log in turn, passes its
 * entries through the date criteria, the day/time exclusion and the filters, and returns the
 * matches newest first. It then hands them in a SyslogReportActionData to each completion action,
 * which can render them as text, CSV, HTML or tag-replaced messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Syslogs.Entries;
using SM.LogManager.Lib.Reports.Syslogs;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using System.Linq;
using System.Text;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard
{
    [Serializable]
    public class SyslogReportCfg : BaseSyslogReportCfg
    {
        /// <summary>
        /// Kept in insertion order; FilterItemCfgs hands out a sorted copy instead. The count must
        /// stay at or below byte.MaxValue because SerializeOut writes it as a single byte, and
        /// AddFilter enforces that limit.
        /// </summary>
        private List<ReportFilterItemCfg> filterItemCfgs = new List<ReportFilterItemCfg>();
        /// <summary>
        /// Chooses how GetEntries combines filter matches (All, Any or None); any other value lets
        /// every entry through.
        /// </summary>
        private FilterOptionTypes filterOption;

        /// <summary>
        /// Version byte written after the base data: 1 stored a single filter id, 2 a counted list
        /// of filter items, and 3 adds the filter option byte.
        /// </summary>
        const byte VERSION_1 = 1;
        const byte VERSION_2 = 2;
        const byte VERSION_3 = 3;

        public SyslogReportCfg(ReportCfg reportCfg)
            : base(reportCfg)
        {
            // A brand-new configuration is flagged both new and dirty so that it counts as unsaved
            // until SerializeOut clears the flags.
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public SyslogReportCfg(ReportCfg reportCfg, SyslogReportCfg cfg)
            : base(reportCfg, cfg)
        {
            // Each item is rebuilt against the target report's Dats, so the copy holds its own
            // item objects rather than the source's.
            foreach (ReportFilterItemCfg filterItemCfg in cfg.filterItemCfgs)
            {
                filterItemCfgs.Add(new ReportFilterItemCfg(reportCfg.Dats, filterItemCfg));
            }
                
            filterOption = cfg.filterOption;
        }

        public SyslogReportCfg(ReportCfg reportCfg, BinaryReader br)
            : base(reportCfg, br)
        {
            byte version = br.ReadByte();
            // Version 0 and anything above 3 are rejected before any further bytes are read.
            if (version > VERSION_3 || version == 0)
                throw new Exception("SyslogReportCfg: Invalid version");

            // Version 1 held one filter id and no frequency rule, so a disabled default rule is
            // attached; an id of 0 meant no filter, leaving the list empty.
            if (version <= VERSION_1)
            {
                ReportFilterItemCfg filterItemCfg = new ReportFilterItemCfg(reportCfg.Dats);
                filterItemCfg.FilterCfgId = br.ReadUInt32();
                filterItemCfg.FrequencyRuleCfg = new FrequencyRuleCfg();
                if (filterItemCfg.FilterCfgId > 0)
                    filterItemCfgs.Add(filterItemCfg);
            }
            else
            {
                // The count is one byte, so 0 to 255 items follow, and each item reads its own
                // fields from the stream.
                byte count = br.ReadByte();
                for (int i = 0; i < count; i++)
                    filterItemCfgs.Add(new ReportFilterItemCfg(reportCfg.Dats, br));
            }

            // Only version 3 streams carry the option; for versions 1 and 2 filterOption keeps its
            // default value.
            if (version > VERSION_2)
                filterOption = (FilterOptionTypes)br.ReadByte();
        }

        /// <summary>
        /// Converts an older standard report, which carried at most one filter: the filter is added
        /// only when its id is non-zero and present in filterMappings. Old action ids are
        /// translated through actionMappings into the report's completion action list, and unmapped
        /// ids are skipped.
        /// </summary>
        public SyslogReportCfg(ReportCfg reportCfg, SM.LogManager.Lib.Reports.Syslogs.StandardReportCfg cfg, HostsDat hostsDat,
            HostGroupsDat hostGroupsDat, HostGroupReportLinksDat hostGroupReportLinksDat, HostReportLinksDat hostReportLinksDat,
            Dictionary<uint, DataProviderCfg> dataProviderMappings, Dictionary<uint, FilterCfg> filterMappings,
            Dictionary<uint, ActionCfg> actionMappings)
            : base(reportCfg, cfg, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings)
        {
            if (cfg.FilterCfgId > 0 && filterMappings.ContainsKey(cfg.FilterCfgId))
            {
                filterItemCfgs.Add(new ReportFilterItemCfg(filterMappings[cfg.FilterCfgId]));
            }

            foreach (uint id in cfg.ActionIds)
            {
                if (actionMappings.ContainsKey(id))
                    reportCfg.CompleteActionIdsCfg.AddId(actionMappings[id].Id);
            }
        }

        /// <summary>
        /// Converts an older frequency report: each mapped filter id becomes an item with an
        /// enabled frequency rule, copying that id's threshold value, period and period units.
        /// Unmapped filter ids are dropped, and action ids are translated as in the standard
        /// conversion.
        /// </summary>
        public SyslogReportCfg(ReportCfg reportCfg, SM.LogManager.Lib.Reports.Syslogs.FrequencyReportCfg cfg, HostsDat hostsDat, 
            HostGroupsDat hostGroupsDat, HostGroupReportLinksDat hostGroupReportLinksDat, HostReportLinksDat hostReportLinksDat,
            Dictionary<uint, DataProviderCfg> dataProviderMappings, Dictionary<uint, FilterCfg> filterMappings,
            Dictionary<uint, ActionCfg> actionMappings)
            : base(reportCfg, cfg, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings)
        {
            foreach (var kvp in cfg.FilterIds)
            {
                if (filterMappings.ContainsKey(kvp.Key))
                {
                    ReportFilterItemCfg filterItemCfg = new ReportFilterItemCfg(filterMappings[kvp.Key]);
                    filterItemCfg.FrequencyRuleCfg.Enabled = true;
                    filterItemCfg.FrequencyRuleCfg.Value = kvp.Value.Value;
                    filterItemCfg.FrequencyRuleCfg.Period = kvp.Value.Period;
                    filterItemCfg.FrequencyRuleCfg.PeriodUnits = kvp.Value.PeriodUnits;
                    filterItemCfgs.Add(filterItemCfg);
                }
            }

            foreach (uint id in cfg.ActionIds)
            {
                if (actionMappings.ContainsKey(id))
                    reportCfg.CompleteActionIdsCfg.AddId(actionMappings[id].Id);
            }
        }

        public override ReportTypes Type    { get { return ReportTypes.Syslog; } }
        public override IReportDefinition Definition { get { return new SyslogDefinition(); } }

        /// <summary>
        /// True when this level changed, when any filter item reports its own change, or when the
        /// base configuration does; the checks stop at the first hit.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (isDirty)
                    return true;

                foreach (ReportFilterItemCfg item in filterItemCfgs)
                {
                    if (item.IsDirty)
                        return true;
                }

                return base.IsDirty;
            }
        }

        /// <summary>
        /// True as soon as one item has an enabled frequency rule, and false for an empty list.
        /// Execute uses it to pick the duplicate-hiding template, and the CSV export uses it to add
        /// a Count column.
        /// </summary>
        public bool ShowCount
        {
            get
            {
                foreach (ReportFilterItemCfg i in filterItemCfgs)
                {
                    if (i.FrequencyRuleCfg.Enabled)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Uses the same test as ShowCount: true when at least one item has an enabled frequency
        /// rule.
        /// </summary>
        public bool ShowFrequency
        {
            get
            {
                foreach (ReportFilterItemCfg i in filterItemCfgs)
                {
                    if (i.FrequencyRuleCfg.Enabled)
                        return true;
                }
                return false;
            }
        }

        public FilterOptionTypes FilterOption
        {
            get { return filterOption; }
            set
            {
                // Assigning the current value again leaves the dirty flag untouched.
                if (filterOption != value)
                {
                    filterOption = value;
                    isDirty = true;
                }
            }
        }

        public bool AddFilter(FilterCfg newItem)
        {
            // 255 is the most that the single count byte in SerializeOut can record.
            if (filterItemCfgs.Count == byte.MaxValue)
                throw new Exception("The maximum number of filters has already been assigned.");

            // An existing item whose Equals accepts the new FilterCfg makes the call return false
            // and leaves the list and dirty flag unchanged.
            foreach (ReportFilterItemCfg cfg in filterItemCfgs)
            {
                if (cfg.Equals(newItem))
                    return false;
            }

            filterItemCfgs.Add(new ReportFilterItemCfg(newItem));
            isDirty = true;
            return true;
        }

        public bool RemoveFilter(FilterCfg filterCfg)
        {
            bool result = false;
            // Iterates over a snapshot so items can be removed mid-loop. Every item with the
            // matching id goes, so duplicates are all removed, and the result is true if any were.
            foreach (ReportFilterItemCfg cfg in filterItemCfgs.ToList())
            {
                if (cfg.FilterCfgId == filterCfg.Id)
                {
                    filterItemCfgs.Remove(cfg);
                    isDirty = true;
                    result = true;
                }
            }

            return result;
        }

        public FilterCfg FilterCfg
        {
            get
            {
                // Returns the first item in insertion order, not the alphabetical order of
                // FilterItemCfgs, and null when no filters are set.
                if (filterItemCfgs.Count > 0)
                    return filterItemCfgs[0].filterCfg;
                else
                    return null;
            }
        }

        public string FilterName
        {
            get 
            {
                // A single item returns its name as is, even when that name is null or empty.
                if (filterItemCfgs.Count == 1)
                    return filterItemCfgs[0].FilterName;

                string result = null;
                // Otherwise the non-empty names are joined with ", " in sorted order: names "B",
                // "" and "A" give "A, B". If no names are non-empty, the result is null.
                foreach (ReportFilterItemCfg filterItemCfg in FilterItemCfgs)
                {
                    if (!string.IsNullOrEmpty(filterItemCfg.FilterName))
                    {
                        if (result == null)
                            result = filterItemCfg.FilterName;
                        else
                            result += ", " + filterItemCfg.FilterName;
                    }
                }

                return result;
            }
        }

        public List<ReportFilterItemCfg> FilterItemCfgs
        {
            get
            {
                // Builds a new list on every call, so adding to or removing from it does not
                // change the configuration.
                return filterItemCfgs.OrderBy(i => i.FilterName).ToList();
            }
        }

        public override bool References(FilterCfg filterCfg)
        {
            foreach (ReportFilterItemCfg filterItemCfg in filterItemCfgs)
            {
                if (filterItemCfg.FilterCfgId == filterCfg.Id)
                    return true;
            }

            return false;
        }

        public override void RemoveReferences(FilterCfg cfg)
        {
            // Removing references means dropping every filter item that uses this filter's id.
            RemoveFilter(cfg);
        }

        /// <summary>
        /// Layout: the base data, then version byte 3, a one-byte item count, each item, and
        /// finally the filter option byte, which is the order the stream constructor's version 3
        /// path expects. Only this level's new and dirty flags are cleared here.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_3);

            bw.Write((byte)filterItemCfgs.Count);
            foreach (ReportFilterItemCfg filterItemCfg in filterItemCfgs)
                filterItemCfg.SerializeOut(bw);

            bw.Write((byte)filterOption);

            isNew = false;
            isDirty = false;
        }

        public SyslogEntry[] GetEntries(ref bool cancel)
        {
            List<SyslogEntry> entries = new List<SyslogEntry>();
            // The date range is recomputed from the current time so that relative ranges are
            // correct for this run.
            DateCriteriaCfg.UpdateTimes(DateTime.Now);
            Status(Priority.Info, string.Format("Starting...  Date Range: {0}", DateCriteriaCfg));

            // Cancellation is checked only between logs and is raised as an exception for Execute
            // to catch. A failure querying one log is reported through Status and the remaining
            // logs are still queried into the same list.
            foreach (var repLogId in GetRepLogIds())
            {
                if (cancel)
                    throw new Exception(CANCELED_MSG);

                try
                {
                    Status(Priority.Info, string.Format("Querying {0}...", repLogId.FullName));
                    IRepositorySyslog repositoryLog = SyslogRepositoryFactory.Create(repLogId.Host, repLogId.DataProviderCfg);
                    GetEntries(repositoryLog, entries);

                    Status(Priority.Info, string.Format("Retreived.  Total Count: {0}", entries.Count));
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, ex.Message);
                }
            }

            // Entries from all logs are merged, then sorted newest first by date.
            return entries.OrderByDescending(i => i.DateTime).ToArray();
        }

        public override ReportResult Execute()
        {
            // signalStop is passed by reference below, so a stop request that sets the field
            // during the run is seen inside GetEntries.
            signalStop = false;
            ReportResult result = new ReportResult();

            try
            {
                SyslogReportActionData actionData = new SyslogReportActionData(this);
                actionData.Entries = GetEntries(ref signalStop);

                // An empty result with DropEmptyReports set returns a result without an exception
                // and without running any action.
                if (reportCfg.DropEmptyReports)
                {
                    if (actionData.Entries == null ||
                        actionData.Entries.Length == 0)
                    {
                        Status(Priority.Notice, ServerManager.Lib.Properties.Resources.STR_DROPPED_EMPTY_REPORT);
                        return result;
                    }
                }

                foreach (uint id in reportCfg.CompleteActionIdsCfg.Ids)
                {
                    // Cancellation between actions throws, and the outer catch stores it in the
                    // result.
                    if (signalStop)
                        throw new Exception(CANCELED_MSG);

                    try
                    {
                        actionData.ActionId = id;
                        // An action id that no longer resolves to an ActionCfg is skipped without
                        // error.
                        ActionCfg cfg = reportCfg.Dats.ActionsDat.GetItem(id);
                        if (cfg != null)
                        {
                            if (ShowCount == false)
                                cfg.Execute(actionData, reportCfg.Dats.CommonHtmlTemplatesDat.SyslogReport.FullPath, this);
                            else
                                cfg.Execute(actionData, reportCfg.Dats.CommonHtmlTemplatesDat.SyslogHideDuplicatesReport.FullPath, this);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing action is reported and the remaining actions still run.
                        Status(Priority.Error, string.Format("Unable to fire action.  {0}", ex.Message));
                        // Soak and move on
                    }
                }


            }
            catch (Exception ex)
            {
                // Any other failure, cancellation included, is returned in the result rather than
                // thrown.
                result.Exception = ex;
            }

            return result;
        }

        /// <summary>
        /// Reads one repository log and appends the entries that pass the filters to the shared
        /// list.
        /// </summary>
        void GetEntries(IRepositorySyslog repLog, List<SyslogEntry> entries)
        {
            // Each enabled frequency rule gets a fresh cache per log, so counts never carry over
            // from one log to the next.
            foreach (ReportFilterItemCfg filterItemCfg in filterItemCfgs)
            {
                if (filterItemCfg.FrequencyRuleCfg.Enabled)
                {
                    filterItemCfg.cache = new FrequencyRuleCache(filterItemCfg.FrequencyRuleCfg);
                }
            }

            repLog.Open(dateCriteriaCfg.After, dateCriteriaCfg.Before);
            try
            {
                // Reads until GetNext returns null.
                for (SyslogEntry entry = repLog.GetNext() ; entry != null ; entry = repLog.GetNext())
                {
                    // When the date criteria say reading can stop, the loop ends at once. The
                    // finally block still closes the log, and the trailing cache flush below still
                    // runs.
                    if (!dateCriteriaCfg.ContinueReading(entry.DateTime))
                        break;

                    // Only entries inside the date range that are not matched by the day/time
                    // exclusion are checked against the filters.
                    if (dateCriteriaCfg.IsMatch(entry.DateTime) && !dayTimeXCfg.IsMatch(entry.DateTime))
                    {
                        // With no filter items at all, every entry in range is kept.
                        if (filterItemCfgs == null || filterItemCfgs.Count == 0)
                        {
                            entries.Add(entry);
                        }
                        else
                        {
                            switch (filterOption)
                            {
                                // All: every item must accept the entry, and an item with no
                                // filterCfg counts as a match. The first rejecting item clears
                                // Filtered and stops the loop, and the entry is added only if
                                // Filtered is still true after the loop.
                                case FilterOptionTypes.All:
                                    foreach (ReportFilterItemCfg filterItemCfg in filterItemCfgs)
                                    {
                                        if (filterItemCfg.filterCfg == null||
                                            filterItemCfg.filterCfg.BaseCfg.IsMatch(entry) )
                                        {
                                            if (!filterItemCfg.FrequencyRuleCfg.Enabled)    // No frequency rule
                                            {
                                                entry.Filtered = true;
                                            }
                                            else
                                            {
                                                // Only whether the cache returns something is tested
                                                // here; the entry read from the log is what gets
                                                // kept, and a null result rejects it.
                                                SyslogEntry e = filterItemCfg.cache.HandleEntry(entry) as SyslogEntry;
                                                if (e != null)
                                                {
                                                    entry.Filtered = true;
                                                }
                                                else
                                                {
                                                    entry.Filtered = false;
                                                    break;
                                                }
                                            }   
                                        }
                                        else
                                        {
                                            entry.Filtered = false;
                                            break;
                                        }
                                    }

                                    if (entry.Filtered)
                                        entries.Add(entry);

                                    break;

                                // Any: the first accepting item without a frequency rule adds the
                                // entry, and its Filtered flag stops later items from adding it
                                // again.
                                case FilterOptionTypes.Any:
                                    foreach (ReportFilterItemCfg filterItemCfg in filterItemCfgs)
                                    {
                                        if (filterItemCfg.filterCfg == null || 
                                            filterItemCfg.filterCfg.BaseCfg.IsMatch(entry))
                                        {
                                            if (!filterItemCfg.FrequencyRuleCfg.Enabled)    // No frequency rule
                                            {
                                                if (!entry.Filtered)
                                                {
                                                    entries.Add(entry);
                                                    entry.Filtered = true;
                                                } 
                                            }
                                            else
                                            {
                                                // With a frequency rule, the cache's returned entry
                                                // is added instead of the current one, guarded by
                                                // that entry's own Filtered flag so it is added
                                                // once.
                                                SyslogEntry e = filterItemCfg.cache.HandleEntry(entry) as SyslogEntry;
                                                if (e != null && !e.Filtered)
                                                {
                                                    entries.Add(e);
                                                    e.Filtered = true;
                                                }
                                            }
                                        }
                                    }
                                    break;

                                // None: the entry is kept unless some item with a non-null
                                // filterCfg matches it. Items without a filterCfg are ignored
                                // here, unlike in All and Any.
                                case FilterOptionTypes.None:
                                    foreach (ReportFilterItemCfg filterItemCfg in filterItemCfgs)
                                    {
                                        if (filterItemCfg.filterCfg != null && filterItemCfg.filterCfg.BaseCfg.IsMatch(entry))
                                        {
                                            entry.Filtered = true;
                                            break;
                                        }
                                    }

                                    if (!entry.Filtered)
                                        entries.Add(entry);

                                    break;

                                // An unrecognized option applies no filtering.
                                default:
                                    entries.Add(entry);
                                    break;
                            }
                        }
                    }
                }
            }
            finally
            {
                // The log is closed even when reading throws, before the exception reaches the
                // caller's per-log catch.
                repLog.Close();
            }

            // After the log is closed, each cache is asked for a last entry through GetLast. A
            // non-null result is appended, and the cache is cleared so the item does not keep it.
            // These entries land at the end of the list until the final sort by date.
            foreach (ReportFilterItemCfg filterItemCfg in filterItemCfgs)
            {
                if (filterItemCfg.cache != null)
                {
                    SyslogEntry e = filterItemCfg.cache.GetLast() as SyslogEntry;
                    filterItemCfg.cache = null;
                    if (e != null)
                        entries.Add(e);
                }    
            }
        }
    }

    /// <summary>
    /// Carries the report settings and the entries it produced to each action.
    /// </summary>
    public class SyslogReportActionData : ReportActionData
    {
        public SyslogReportCfg SyslogReportCfg;
        public SyslogEntry[] Entries;

        public SyslogReportActionData(SyslogReportCfg cfg)
            : base(cfg.ReportCfg, ReportStates.Idle)
        {
            this.SyslogReportCfg = cfg;
        }

        public override string HostsString
        {
            get
            {
                // Full host names of every repository log, sorted and de-duplicated, then joined
                // with ", ": hosts b, a and b give "a, b".
                var hosts = from i in SyslogReportCfg.GetRepLogIds()
                            orderby i.FullHost
                            select i.FullHost;
                return string.Join(", ", hosts.Distinct().ToArray());
            }
        }

        public string LogsString
        { 
            get 
            {
                return "Syslog";
            }
        }

        public override string Message
        {
            get
            {
                // Plain-text body: header lines with the current time, report name, date range and
                // hosts, a blank line, then one line per entry. With no entries, only the header
                // is produced.
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("Fabrikam Server Manager - " + SyslogDefinition.NAME);
                sb.AppendLine("Time:       " + DateTime.Now.ToString());
                sb.AppendLine("Report:     " + ReportCfg.Name);
                sb.AppendLine("Date Range: " + SyslogReportCfg.DateCriteriaCfg.ToString());
                sb.AppendLine("Hosts:      " + this.HostsString);
                sb.AppendLine();

                if (Entries != null)
                {
                    foreach (ServerManager.Lib.Logs.Syslogs.Entries.SyslogEntry entry in Entries)
                    {
                        sb.AppendLine(entry.ToString());
                    }
                }
                return sb.ToString();
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            // The writer is disposed when the export ends. Header rows use a "key,value" layout,
            // and only the host list is passed through CsvHelper.Escape.
            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                sw.WriteLine("Fabrikam Server Manager - " + SyslogDefinition.NAME);
                sw.WriteLine("Time," + DateTime.Now.ToString());
                sw.WriteLine("Report," + SyslogReportCfg.ReportCfg.Name);
                sw.WriteLine("Date Range," + SyslogReportCfg.DateCriteriaCfg.ToString());
                sw.WriteLine("Hosts," + CsvHelper.Escape(this.HostsString));
                sw.WriteLine();

                // ShowCount is read once so the header and every row agree on whether the Count
                // column is present.
                bool showCount = SyslogReportCfg.ShowCount;
                if (showCount == false)
                    sw.WriteLine("Date,Time,Host,Priority,Facility,Message");
                else
                    sw.WriteLine("Date,Time,Host,Priority,Facility,Message,Count");

                if (Entries != null)
                {
                    foreach (ServerManager.Lib.Logs.Syslogs.Entries.SyslogEntry entry in Entries)
                    {
                        entry.ToCsv(sw, showCount);
                    }
                }
                sw.WriteLine();

                // The closing line names the machine that produced the export.
                string str = "This report was automatically generated by Fabrikam Server Manager.\r\n" +
                             "Installation location: " + System.Environment.MachineName;
                sw.WriteLine(str);
            }
        }

        public override void Export(Html html)
        {
            // The HTML exporter builds the page from this object.
            html.Export(this);
        }

        public override string ReplaceTags(string buf)
        {
            // Template tags in the given text are replaced using this report's data.
            TextMessageParser parser = new TextMessageParser(buf);
            return parser.ReplaceTags(this);
        }
    }

    public class SyslogDefinition : BaseReportDefinition, IReportDefinition
    {
        /// <summary>
        /// A public static field rather than a constant; it supplies both the Name property and the
        /// title line of the text and CSV output.
        /// </summary>
        public static string NAME = "Syslog";

        public override string Name
        {
            get { return NAME; }
        }

        public string Description
        {
            get { return ServerManager.Lib.Properties.Resources.REPORT_DESC_SYSLOG; }
        }

        public override ReportTypes Type { get { return ReportTypes.Syslog; } }
    }
}
