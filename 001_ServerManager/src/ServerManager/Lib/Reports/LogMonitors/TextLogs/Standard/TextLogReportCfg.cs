/*
 * Holds the settings of a text log report and runs it: a list of filter items, each optionally
 * carrying a frequency rule, plus an option saying how those filters combine. The settings are
 * built new, copied, read from a versioned binary stream or converted from SM.LogManager report
 * configs, and SerializeOut writes the layout the stream constructor reads. Execute calls the
 * public GetEntries, which opens each repository log in turn and passes its entries through the
 * private GetEntries for date, day-time and filter checks, then hands the sorted result to each
 * configured action. AddFilter, RemoveFilter and FilterOption set the dirty flag that SerializeOut
 * clears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Data;
using ServerManager.Lib.IO;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.TextLogs.Entries;

namespace ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard
{
    [Serializable]
	public class TextLogReportCfg : BaseTextLogReportCfg
	{
		/// <summary>
		/// Decides how the filter items combine in the private GetEntries: All, Any or None.
		/// </summary>
		private FilterOptionTypes filterOption;

        private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;

		/// <summary>
		/// Kept in insertion order and written as a one-byte count, so it may hold at most 255
		/// items; FilterItemCfgs exposes a sorted copy.
		/// </summary>
		private List<ReportFilterItemCfg> filterItemCfgs = new List<ReportFilterItemCfg>();

		public TextLogReportCfg(ReportCfg reportCfg) : base(reportCfg)
		{
			SetDefaultValues();

			// A new config starts both new and dirty so it is written out the first time it is
			// saved.
			isNew = true;
			isDirty = true;
		}

		public TextLogReportCfg(ReportCfg reportCfg, TextLogReportCfg cfg) :
			base(reportCfg, cfg)
        {
			// A new ReportFilterItemCfg is built from each source item with the target
			// reportCfg.Dats, so the two configs do not share item instances.
			foreach (ReportFilterItemCfg item in cfg.filterItemCfgs)
            {
				filterItemCfgs.Add(new ReportFilterItemCfg(reportCfg.Dats, item));
            }

			this.filterOption = cfg.filterOption;
		}

		public TextLogReportCfg(ReportCfg reportCfg, BinaryReader br) : base(reportCfg, br)
        {
			// After the base data the layout is: version byte, one-byte filter count, the filter
			// items, then the filter option byte in version 2 only.
			byte version = br.ReadByte();

			// Only versions 1 and 2 are understood; 0 or anything newer throws before any filter
			// data is read.
			if(version > VERSION_2 || version == 0)
			{
				throw new Exception("TextLogReportCfg: Invalid version");
			}


			//-- Read frequency filters
			int Count = br.ReadByte();

			for(int i = 0; i < Count; i++)
			{
				filterItemCfgs.Add(new ReportFilterItemCfg(reportCfg.Dats, br));
			}

			//-- Read filter option
			if(version > VERSION_1)
			{
				// Version 1 streams end after the filters, so filterOption keeps the enum's
				// default value there.
				filterOption = (FilterOptionTypes)br.ReadByte();
			}
		}

		/// <summary>
		/// Converts a standard report config: its single FilterCfgId becomes one filter item when
		/// it is above zero and found in filterMappings, and each action id found in actionMappings
		/// is added by its mapped Id; unmapped ids are dropped silently.
		/// </summary>
		public TextLogReportCfg(ReportCfg reportCfg, SM.LogManager.Lib.Reports.TextLogs.StandardReportCfg cfg, HostsDat hostsDat, HostReportLinksDat hostReportLinksDat,  Dictionary<uint, DataProviderCfg> dataProviderMappings, Dictionary<uint, ServerManager.Lib.Filters.FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
            :base(reportCfg,cfg,hostsDat,hostReportLinksDat,dataProviderMappings)
		{
			//-- Filters
			if (cfg.FilterCfgId > 0 && filterMappings.ContainsKey(cfg.FilterCfgId))
			{
				filterItemCfgs.Add(new ReportFilterItemCfg(filterMappings[cfg.FilterCfgId]));
			}

			//-- Actions
			foreach (uint id in cfg.ActionIds)
			{
				if (actionMappings.ContainsKey(id))
				{
					reportCfg.CompleteActionIdsCfg.AddId(actionMappings[id].Id);
				}
			}
		}

		/// <summary>
		/// Converts a frequency report config: each mapped filter id becomes a filter item whose
		/// frequency rule is enabled and takes the source rule's Value, Period and PeriodUnits;
		/// action ids are mapped as in the standard conversion.
		/// </summary>
		public TextLogReportCfg(ReportCfg reportCfg, SM.LogManager.Lib.Reports.TextLogs.FrequencyReportCfg cfg, HostsDat hostsDat, HostReportLinksDat hostReportLinksDat, Dictionary<uint, DataProviderCfg> dataProviderMappings, Dictionary<uint, ServerManager.Lib.Filters.FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
            :base(reportCfg,cfg,hostsDat,hostReportLinksDat,dataProviderMappings)
		{
			//-- Filters
			foreach (KeyValuePair<uint, SM.LogManager.Lib.Reports.FrequencyRuleCfg> kv in cfg.FilterIds)
			{
				if (filterMappings.ContainsKey(kv.Key))
				{
					ReportFilterItemCfg reportFilterItemCfg = new ReportFilterItemCfg(filterMappings[kv.Key]);

					reportFilterItemCfg.FrequencyRuleCfg.Enabled = true;

					reportFilterItemCfg.FrequencyRuleCfg.Value = kv.Value.Value;
					reportFilterItemCfg.FrequencyRuleCfg.Period = kv.Value.Period;
					reportFilterItemCfg.FrequencyRuleCfg.PeriodUnits = kv.Value.PeriodUnits;

					filterItemCfgs.Add(reportFilterItemCfg);
				}
			}

			//-- Actions
			foreach (uint id in cfg.ActionIds)
			{
				if (actionMappings.ContainsKey(id))
				{
					reportCfg.CompleteActionIdsCfg.AddId(actionMappings[id].Id);
				}
			}
		}

        public override ReportTypes Type => ReportTypes.TextLog;

        public override IReportDefinition Definition => new TextLogDefinition();

        /// <summary>
        /// Reports dirty when this config, any one filter item or the base config has unsaved
        /// changes.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                //-- check local dirty
                if (isDirty)
                    return true;

                //-- check filter item dirty
                foreach (ReportFilterItemCfg item in filterItemCfgs)
                    if (item.IsDirty)
                        return true;

                //-- check base dirty
                return base.IsDirty;
            }
        }

		/// <summary>
		/// True as soon as one filter item has its frequency rule enabled; Execute uses it to pick
		/// the hide-duplicates HTML template.
		/// </summary>
		public bool ShowCount
		{
			get
			{
				foreach (ReportFilterItemCfg item in filterItemCfgs)
					if (item.FrequencyRuleCfg.Enabled)
						return true;

				return false;
			}
		}

		public bool ShowFrequency
		{
			get
			{
				foreach (ReportFilterItemCfg item in filterItemCfgs)
					if (item.FrequencyRuleCfg.Enabled)
						return true;

				return false;
			}
		}

		public FilterOptionTypes FilterOption
		{
			get { return filterOption; }

			set
			{
				// Only a real change marks the config dirty.
				if (filterOption != value)
				{
					filterOption = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Throws once 255 items exist because the count is stored as a byte; returns false without
		/// change when an existing item Equals the new filter cfg, otherwise adds it and sets the
		/// dirty flag.
		/// </summary>
		public bool AddFilter(ServerManager.Lib.Filters.FilterCfg newItem)
		{
			if (this.filterItemCfgs.Count == 255)
				throw new Exception("The maximum number of filters has already been assigned.");

			foreach (ReportFilterItemCfg item in this.filterItemCfgs)
				if (item.Equals(newItem))
					return false;

			this.filterItemCfgs.Add(new ReportFilterItemCfg(newItem));

			isDirty = true;

			return true;
		}

		public bool RemoveFilter(ServerManager.Lib.Filters.FilterCfg filterCfg)
		{
			bool removed = false;

			// Iterating a copy lets items be removed from the live list mid-loop; every item with
			// the filter's Id is removed, not just the first.
			List<ReportFilterItemCfg> myFilterItemCfgs = this.filterItemCfgs.ToList();

			foreach (ReportFilterItemCfg item in myFilterItemCfgs)
			{
				if (item.FilterCfgId == filterCfg.Id)
				{
					filterItemCfgs.Remove(item);
					isDirty = true;
					removed = true;
				}
			}

			return removed;
		}

		/// <summary>
		/// Only the first item in insertion order is returned, or null when there are none, however
		/// many filters exist.
		/// </summary>
		public FilterCfg FilterCfg
		{
			get
			{
				if (filterItemCfgs.Count <= 0)
					return null;

				return filterItemCfgs[0].filterCfg;
			}
		}

		/// <summary>
		/// With exactly one item its name is returned as is, even if empty; otherwise non-empty
		/// names are joined in FilterName order, so items named "B", "" and "A" give "A, B", and no
		/// items give null.
		/// </summary>
		public string FilterName
		{
			get
			{
				if (filterItemCfgs.Count == 1)
					return filterItemCfgs[0].FilterName;

				else
				{
					string s = null;

					foreach (ReportFilterItemCfg filterItemCfg in this.FilterItemCfgs)
					{
						if (! string.IsNullOrEmpty(filterItemCfg.FilterName))
						{
							if (s == null)
								s = filterItemCfg.FilterName;
							else
								s += ", " + filterItemCfg.FilterName;
						}
					}

					return s;
				}
			}
		}

		public List<ReportFilterItemCfg> FilterItemCfgs
		{
			// Returns a new sorted list on each call, so adding to or removing from it leaves the
			// config unchanged; AddFilter and RemoveFilter edit the real list.
			get { return filterItemCfgs.OrderBy(i => i.FilterName).ToList(); }
		}

		public override bool References(FilterCfg filterCfg)
		{
			foreach (ReportFilterItemCfg item in filterItemCfgs)
				if (item.FilterCfgId == filterCfg.Id)
					return true;

			return false;
		}

		public override void RemoveReferences(FilterCfg cfg)
		{
			// Removes every item pointing at the filter and marks the config dirty when any was
			// found.
			RemoveFilter(cfg);
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			//-- Version
			bw.Write(VERSION_2);


			//-- Write frequency item cfgs
			bw.Write((byte)filterItemCfgs.Count);

			foreach (ReportFilterItemCfg cfg in filterItemCfgs)
				cfg.SerializeOut(bw);

			//-- Filter option (added for VERSION_2)
			bw.Write((byte)filterOption);

			// Once written, the config counts as saved.
			isNew = false;
			isDirty = false;
		}

		/// <summary>
		/// Refreshes the date range against the current time, then queries each repository log in
		/// turn into one shared list; a failure on one log is reported through Status and the next
		/// log is still tried, while cancel, checked before each log, throws CANCELED_MSG. The
		/// combined list comes back newest first.
		/// </summary>
		public TextLogEntry[] GetEntries(ref bool cancel)
		{
			List<TextLogEntry> entries = new List<TextLogEntry>();

			this.DateCriteriaCfg.UpdateTimes(DateTime.Now);

			Status(Priority.Info, string.Format("Starting...  Date Range: {0}", DateCriteriaCfg));

			foreach (RepositoryTextLogId repLogId in repLogIds)
			{
				if (cancel)
					throw new Exception(CANCELED_MSG);

				try
				{
                    Status(Priority.Info, string.Format("Querying {0}...", repLogId.FullName));
					IRepositoryTextLog repLog = TextLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);

					GetEntries(repLog, entries);

					Status(Priority.Info, string.Format("Retreived.  Total Count: {0}", entries.Count));
				}

				catch (Exception ex)
				{
					Status(Priority.Error, ex.Message);
				}
			}

			return entries.OrderByDescending(i => i.DateTime).ToArray<TextLogEntry>();
		}

		public override ReportResult Execute()
		{
			// signalStop is reset here and passed by reference into GetEntries, so a stop raised
			// while logs are queried ends the run before the next log.
			signalStop = false;

			ReportResult result = new ReportResult();

			try
			{
				TextLogReportActionData actionData = new TextLogReportActionData(this);

				actionData.Entries = GetEntries(ref signalStop);

				// An empty run under DropEmptyReports returns a result with no exception and fires
				// no actions.
				if (reportCfg.DropEmptyReports)
				{
					if (actionData.Entries == null || actionData.Entries.Length == 0)
					{
						Status(Priority.Notice, Resources.STR_DROPPED_EMPTY_REPORT);
						return result;
					}
				}

				// Actions run in stored order; an unknown action id is skipped, one action's
				// failure is logged while the rest still run, and a stop signal aborts the
				// remaining ones.
				foreach (uint actionId in reportCfg.CompleteActionIdsCfg.Ids)
				{
					if (signalStop)
						throw new Exception(CANCELED_MSG);

					try
					{
						actionData.ActionId = actionId;

						ActionCfg actionCfg = reportCfg.Dats.ActionsDat.GetItem(actionId);

						if (actionCfg != null)
						{
							// When any frequency rule is enabled the hide-duplicates template
							// replaces the plain text log template.
							if (!ShowCount)
								actionCfg.Execute(actionData, reportCfg.Dats.CommonHtmlTemplatesDat.TextLogReport.FullPath, this);
							else
								actionCfg.Execute(actionData, reportCfg.Dats.CommonHtmlTemplatesDat.TextLogHideDuplicatesReport.FullPath, this);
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
				// Cancellation and any failure outside the per-action handler land in
				// result.Exception instead of propagating.
				result.Exception = ex;
			}

			return result;
		}

		/// <summary>
		/// Reads one log through date, day-time and filter checks, appending kept entries to the
		/// shared list.
		/// </summary>
		private void GetEntries(IRepositoryTextLog repLog, List<TextLogEntry> entries)
		{
			foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
			{
				if (itemCfg.FrequencyRuleCfg.Enabled)
				{
					// Each log gets fresh frequency caches, so frequency counts never carry over
					// from one log to the next.
					itemCfg.cache = new FrequencyRuleCache(itemCfg.FrequencyRuleCfg);
				}
			}

				// The log is opened for the After to Before window; the finally block closes it
				// even when reading throws.
				repLog.Open(dateCriteriaCfg.After, dateCriteriaCfg.Before);

				try
				{
					var nextEntry = repLog.GetNext();
					while (nextEntry != null)
                    {
                        TextLogEntry entry = nextEntry;

                        // ContinueReading returning false ends the whole log early, unlike IsMatch
                        // returning false, which only skips this entry.
                        if (!dateCriteriaCfg.ContinueReading(entry.DateTime))
                            break;

						if (dateCriteriaCfg.IsMatch(entry.DateTime))
						{
							// Entries for which dayTimeXCfg matches are dropped; only the else
							// branch collects entries.
							if (dayTimeXCfg.IsMatch(entry.DateTime))
							{
							}
							else
							{
								// With no filters every entry in range is kept.
								if (filterItemCfgs == null || filterItemCfgs.Count == 0)
								{
									entries.Add(entry);
								}

								else
								{
									switch (filterOption)
									{
										case FilterOptionTypes.All :
				
											// All: every item must match, a null filterCfg
											// counting as a match, and a matching frequency item
											// also needs its cache to return a TextLogEntry; the
											// first miss clears Filtered and stops the loop.
											foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
											{
                                                if (itemCfg.filterCfg == null || itemCfg.filterCfg.BaseCfg.IsMatch(entry))
												{
													if (itemCfg.FrequencyRuleCfg.Enabled)
													{
														if (itemCfg.cache.HandleEntry(entry) is TextLogEntry)
															entry.Filtered = true;
														else
														{
															entry.Filtered = false;
															break;
														}
													}
													
													else
													{
														entry.Filtered = true;
													}
												}
												
												else
												{
													entry.Filtered = false;
													break;
												}
											}
											
											if (entry.Filtered)
											{
													entries.Add(entry);
											}

											break;
		
										case FilterOptionTypes.Any :

											// Any: the first matching item adds the entry, and
											// Filtered stops later matches from adding it twice; a
											// frequency item adds whatever entry its cache
											// returns, which need not be the current one.
											foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
											{
												if (itemCfg.filterCfg == null || itemCfg.filterCfg.BaseCfg.IsMatch(nextEntry))
												{
													if (! itemCfg.FrequencyRuleCfg.Enabled)
													{
														if (!entry.Filtered)
														{
														entries.Add(entry);
														entry.Filtered = true;

                                                       }
													}

													else
													{
														TextLogEntry tlEntry = itemCfg.cache.HandleEntry(entry) as TextLogEntry;

														if (tlEntry != null && !tlEntry.Filtered)
														{
															entries.Add(tlEntry);

															tlEntry.Filtered = true;
														}
													}
												}
											}	

											break;

										case FilterOptionTypes.None :

											// None: the entry is kept only if no item with a
											// filterCfg matches it; here a null filterCfg is
											// ignored instead of matching.
											foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
											{
                                                if(itemCfg.filterCfg != null && itemCfg.filterCfg.BaseCfg.IsMatch(entry))
												{
													entry.Filtered = true;
													break;
												}									
											}
											
											if (!entry.Filtered)
											{
												entries.Add(entry);
											}

											break;

										default :

											// An unrecognised option keeps every entry in range.
											entries.Add(entry);
											break;
									}
								}
							}
						}

						nextEntry = repLog.GetNext();
					}
				}

				finally
				{
					repLog.Close();
				}

			//-- Grab any cached entries due to frequency filters
			foreach (ReportFilterItemCfg itemCfg in filterItemCfgs)
			{
				// After the log is read, each cache's last held entry is added and the cache
				// cleared, so entries held back by a frequency rule are not lost.
				if (itemCfg.cache != null)
				{
					TextLogEntry tlEntry = itemCfg.cache.GetLast() as TextLogEntry;

					itemCfg.cache = null;

					if (tlEntry != null)
					{
						entries.Add(tlEntry);
					}
				}
			}
		}
	}
}
