using System;
using System.Collections.Generic;
using System.Linq;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates.LogMonitors;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor
{
	/// <summary>
	/// One filter/action assignment of an event log: the entries the filter matched, the
	/// frequency rule over them, and the actions fired. Works as the syslog monitor's ActionImpl.
	/// </summary>
	public class ActionImpl : BaseActionImpl
	{
		private FilterImpl parent;
		private List<CBEventLogEntry> cachedEntries = new List<CBEventLogEntry>();
		private List<CBEventLogEntry> filteredEntries = new List<CBEventLogEntry>();

		public ActionImpl(Dat.Dats dats, FilterImpl parent, BaseFilterActionAssignmentCfg faaCfg, IStatus observer) : base(dats, faaCfg, observer)
		{
			this.parent = parent;
		}

		public BaseFilterActionAssignmentCfg FilterActionAssignementCfg
		{
			get { return this.faaCfg; }
			// Changing the assignment resets the cache, the fire times and the window start, so
			// counts from the old rule do not carry over.
			set 
			{ 
				ResetCallbackVariables();
				this.faaCfg = value; 
			}
		}

		public void ResetCallbackVariables()
		{
			cachedEntries.Clear();
			lastFiredActions.Clear();
			oldestDT = DateTime.Now;
		}

		public virtual void AddEntry(CBEventLogEntry e)
		{
			filteredEntries.Add(e);
		}

		public MonitorStatus Execute(IStatus observer)
		{
			MonitorStatus mntrState = null;

			List<CBEventLogEntry> toFire = new List<CBEventLogEntry>();
			CBEventLogEntry entryToFire = null;

			if (parent.SortEntries)
			{
				filteredEntries = filteredEntries.OrderBy(i => i.DateTime).ToList();
			}

			foreach (CBEventLogEntry e in filteredEntries)
			{
				if (faaCfg.FrequencyEnabled) cachedEntries.Add(e);

				if (faaCfg.FrequencyEnabled)
				{
					entryToFire = GetEntryToFire(cachedEntries, e);
				}
				else
				{
					entryToFire = e;
				}

				if (entryToFire != null) toFire.Add(entryToFire);
			}

			// After the loop, whatever GetLast returns is fired together with the per-entry
			// results, so one pass can add a summary entry on top of single matches.
			entryToFire = GetLast(cachedEntries);
			if (entryToFire != null) toFire.Add(entryToFire);

			if (toFire != null && toFire.Count > 0)
			{
				Fire(toFire, cachedEntries, dats.CommonHtmlTemplatesDat.EventLogAlert, observer);
				if (faaCfg.SetMonitorState)
				{
					CBEventLogEntry s = toFire[0];
					mntrState = new MonitorStatus(faaCfg.MonitorState, string.Format("Received: '{0}\\{1}'", s.Source, s.Message));
				}
			}

			// filteredEntries holds only entries queued since the last pass. cachedEntries, which
			// Fire clears, is the state that carries across passes.
			filteredEntries.Clear();

			return mntrState;
		}

		/// <summary>
		/// Timer-driven check for "&lt;" rules: alerts when fewer entries than expected arrived
		/// within the period. Other operands always return null.
		/// </summary>
		public MonitorStatus ExecuteLessThanRules(DateTime dt, IStatus observer)
		{
			MonitorStatus mntrState = null;
			if (faaCfg.FrequencyEnabled && faaCfg.FrequencyOperand == "<")
			{
				// The period is measured from the oldest cached entry, or from the last reset or
				// alert if the cache is empty.
				if (cachedEntries != null && cachedEntries.Count > 0)
				{
					oldestDT = cachedEntries[0].DateTime;
				}

				TimeSpan ts = faaCfg.GetFrequencyTimeSpan();

				// Example: a 1 hour period with the oldest entry 70 minutes back runs the alert.
				// The alert counts only entries that fall inside the last hour.
				if (dt - oldestDT >= ts)
				{
					RemoveExpiredEntries(dt, ts);
					int qtyEntriesFound = (cachedEntries != null && cachedEntries.Count > 0) ? cachedEntries.Count : 0;

					EntryNotFoundActionData fad = new EventLogEntryNotFoundActionData(parent.Container, parent.LogCfg.Name, parent.FilterCfg, ts, faaCfg.FrequencyValue, qtyEntriesFound);

					if (faaCfg.SetMonitorState)
					{
						if (faaCfg.FrequencyValue == 1)
						{
							mntrState = new MonitorStatus(faaCfg.MonitorState, "Log entry not received.");
						}
						else
						{
							mntrState = new MonitorStatus(faaCfg.MonitorState, "Log entries not received.");
						}
					}

					observer.Status(Priority.Alert, fad.Message);

					if (!this.SuppressAction())
					{
						foreach (ActionCfg action in faaCfg.ActionCfgs)
						{
							fad.ActionId = action.Id;
							action.Execute(fad, dats.CommonHtmlTemplatesDat.EntryNotFoundAlert.FullPath, observer);
							lastFiredActions.Add(DateTime.Now);
						}
					}

					// After an alert the window restarts at dt with an empty cache, so the same
					// shortfall alerts at most once per period.
					if (cachedEntries != null && cachedEntries.Count > 0) cachedEntries.Clear();
					oldestDT = dt;
				}
				else
				{
					// Before the period ends, reaching FrequencyValue entries reports OK, which
					// lets a monitor recover from an earlier shortfall alert.
					if (cachedEntries != null && cachedEntries.Count >= faaCfg.FrequencyValue && faaCfg.SetMonitorState)
					{
						if (faaCfg.FrequencyValue == 1)
						{
							mntrState = new MonitorStatus(MonitorStates.OK, "Log entry received.");
						}
						else
						{
							mntrState = new MonitorStatus(MonitorStates.OK, "Log entries received.");
						}
					}
				}
			}

			return mntrState;
		}

		private void RemoveExpiredEntries(DateTime dt, TimeSpan ts)
		{
			// Entries older than dt minus the period are dropped. They are gathered first because
			// a List cannot be changed while it is enumerated.
			dt = dt - ts;
			if (cachedEntries == null) return;

			List<CBEventLogEntry> l = null;
			foreach (CBEventLogEntry e in cachedEntries)
			{
				if (e.DateTime < dt)
				{
					if (l == null) l = new List<CBEventLogEntry>();
					l.Add(e);
				}
			}

			if (l != null)
			{
				foreach (CBEventLogEntry e in l)
				{
					cachedEntries.Remove(e);
				}
			}
		}

		private CBEventLogEntry GetEntryToFire(List<CBEventLogEntry> cachedEntries, CBEventLogEntry e)
		{
			if (faaCfg.FrequencyOperand == "<")
			{
				// For a "<" rule, once at least FrequencyValue entries have arrived in the window
				// only the newest is kept, so ExecuteLessThanRules measures the next period from
				// that entry's time. No entry is ever fired from here.
				if (cachedEntries.Count >= faaCfg.FrequencyValue)
				{
					while (cachedEntries.Count > 1) cachedEntries.RemoveAt(0);
				}

				return null;
			}
			else
			{
				if (cachedEntries.Count <= faaCfg.FrequencyValue)
				{
					return null;
				}
				else
				{
					// With more than FrequencyValue entries cached, the span from oldest to newest
					// is compared with the period. Example: value 3, period 10 seconds, four
					// entries 4 seconds apart span 12 seconds, so nothing fires and the oldest
					// entry is dropped to slide the window.
					long leftDTTicks = cachedEntries[0].DateTime.Ticks;
					long rightDTTicks = cachedEntries[cachedEntries.Count - 1].DateTime.Ticks;
					TimeSpan tsEntriesDiff = new TimeSpan(Math.Abs(leftDTTicks - rightDTTicks));
					CBEventLogEntry toFireEntry = null;

					switch (faaCfg.FrequencyPeriodUnits)
					{
						case PeriodUnits.Seconds:
							if (tsEntriesDiff.TotalSeconds < faaCfg.FrequencyPeriod)
							{
								toFireEntry = e;
							}
							break;
						case PeriodUnits.Minutes:
							if (tsEntriesDiff.TotalMinutes < faaCfg.FrequencyPeriod)
							{
								toFireEntry = e;
							}
							break;
						case PeriodUnits.Hours:
							if (tsEntriesDiff.TotalHours < faaCfg.FrequencyPeriod)
							{
								toFireEntry = e;
							}
							break;
						case PeriodUnits.Days:
							if (tsEntriesDiff.TotalDays < faaCfg.FrequencyPeriod)
							{
								toFireEntry = e;
							}
							break;
					}

					// A match raises fireCachedItems, so the entry returned here and later
					// GetPending or GetLast can report the entries that built up.
					if (toFireEntry != null)
					{
						fireCachedItems = true;
					}
					else
					{
						// Without a pending match the window just slides forward by one entry.
						// With one pending, the batch is closed and returned.
						if (!fireCachedItems)
						{
							cachedEntries.RemoveAt(0);
						}
						else
						{
							return GetPending(cachedEntries);
						}
					}
				}

				return null;
			}
		}

		private CBEventLogEntry GetPending(List<CBEventLogEntry> cachedEntries)
		{
			if (!fireCachedItems) return null;

			fireCachedItems = false;
			if (cachedEntries.Count <= 0) return null;

			// The newest entry stands for the batch. Its Count holds how many cached entries came
			// before it. Example: five cached entries give Count 4, and only that entry stays
			// cached.
			CBEventLogEntry pending = cachedEntries[cachedEntries.Count - 1];
			pending.Count = cachedEntries.Count - 1;
			cachedEntries.Clear();
			cachedEntries.Add(pending);
			return pending;
		}

		private CBEventLogEntry GetLast(List<CBEventLogEntry> cachedEntries)
		{
			CBEventLogEntry retEntry = null;
			// With FrequencyValue 0, every Execute pass that leaves entries cached reports them as
			// one entry whose Count is the cache size. A pending flag does the same. The flag is
			// cleared in every case, so one match reports at most once.
			if ((faaCfg.FrequencyValue == 0 && cachedEntries != null && cachedEntries.Count > 0)
				|| (fireCachedItems && cachedEntries != null && cachedEntries.Count > 0))
			{
				retEntry = cachedEntries[cachedEntries.Count - 1];
				retEntry.Count = cachedEntries.Count;
			}

			fireCachedItems = false;
			if (retEntry != null && cachedEntries != null) cachedEntries.Clear();
			return retEntry;
		}

		private void Fire(List<CBEventLogEntry> entries, List<CBEventLogEntry> cachedEntries, HtmlTemplateCfg htmlTemplateCfg, IStatus observer)
		{
			try
			{
				EventLogActionData fad = new EventLogActionData(parent.Container, parent.LogCfg, faaCfg, entries);

				// An assignment with no actions that also sets no monitor state throws. The
				// finally block still clears the cache.
				if (faaCfg.ActionCfgs.Count == 0 && faaCfg.SetMonitorState == false)
				{
					throw new Exception(Resources.STR_FILTER_ACTION_CFG_ACTION_NOT_FOUND);
				}

				if (!this.SuppressAction())
				{
					foreach (ActionCfg action in faaCfg.ActionCfgs)
					{
						fad.ActionId = action.Id;
						action.Execute(fad, htmlTemplateCfg.FullPath, observer);
						lastFiredActions.Add(DateTime.Now);
					}
				}
			}
			finally
			{
				if (cachedEntries != null) cachedEntries.Clear();
			}
		}
	}

	/// <summary>
	/// One filter of an event log with its action assignments. Works as the syslog monitor's
	/// FilterImpl; entries of a log read out of order are sorted by time before the frequency
	/// rules see them when SortEntries is set.
	/// </summary>
	public class FilterImpl
	{
		private Dat.Dats dats;
		private HostTemplateContainer container;
		private FilterCfg filterCfg;
		private IStatus observer;
		private List<ActionImpl> actionImpls = new List<ActionImpl>();
		private object synchObject = new object();

		private ILogCfg logCfg;

		public FilterImpl(Dat.Dats dats, HostTemplateContainer container, ILogCfg logCfg, FilterCfg filterCfg, IStatus observer)
		{
			this.dats = dats;
			this.container = container;
			this.logCfg = logCfg;
			this.filterCfg = filterCfg;
			this.observer = observer;
		}

		public HostTemplateContainer Container
		{
			get { return this.container; }
		}

		public ILogCfg LogCfg
		{
			get { return this.logCfg; }
		}

		public bool SortEntries;

		public FilterCfg FilterCfg
		{
			get { return this.filterCfg; }
		}

		public void AddFilterActionAssignmentCfg(BaseFilterActionAssignmentCfg faaCfg)
		{
			lock (synchObject)
			{
				FilterCfg fCfg = faaCfg.FilterCfg;
				ActionImpl i = new ActionImpl(dats, this, faaCfg, observer);
				actionImpls.Add(i);
			}
		}

		public bool ContainsFilterActionAssignmentCfg(BaseFilterActionAssignmentCfg faaCfg)
		{
			lock (synchObject)
			{

				foreach (var i in actionImpls)
				{
					if (i.FilterActionAssignementCfg.Equals(faaCfg))
					{
						return true;
					}
				}

				return false;
			}
		}

		public void RemoveFilterActionAssignmentCfg(BaseFilterActionAssignmentCfg faaCfg)
		{
			lock (synchObject)
			{

				foreach (var i in actionImpls.ToList())
				{
					if (i.FilterActionAssignementCfg.Equals(faaCfg))
					{
						actionImpls.Remove(i);
					}
				}
			}
		}

		public List<EventLogFilterActionAssignmentCfg> FilterActionAssignmentCfgs
		{
			get
			{
				lock (synchObject)
				{
					return actionImpls.Select(i => i.FilterActionAssignementCfg as EventLogFilterActionAssignmentCfg).ToList();
				}
			}
		}

		public void SynchronizeObjectPointer(HostTemplateContainer container, ILogCfg logCfg, EventLogFilterActionAssignmentCfg newFaaCfg)
		{
			lock (synchObject)
			{
				this.container = container;
				this.logCfg = logCfg;

				if (!filterCfg.Equals(newFaaCfg.FilterCfg))
				{
					filterCfg = newFaaCfg.FilterCfg;
				}

				foreach (ActionImpl i in actionImpls)
				{
					if (!i.FilterActionAssignementCfg.ActionIdsCfg.Equals(newFaaCfg.ActionIdsCfg)) continue;
					if (!i.FilterActionAssignementCfg.Equals(newFaaCfg))
					{
						i.FilterActionAssignementCfg = newFaaCfg;
					}
				}
			}

		}

		/// <summary>
		/// Called for each incoming entry. Matches are only queued here. Actions run later in
		/// Execute.
		/// </summary>
		public bool HandleEntry(CBEventLogEntry e)
		{
			if (filterCfg.BaseCfg.IsMatch(e))
			{
				foreach (ActionImpl i in actionImpls)
				{
					i.AddEntry(e);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Across all assignments, the status with the highest MonitorState value wins. Ties keep
		/// the earlier one.
		/// </summary>
		public MonitorStatus Execute(IStatus observer)
		{
			MonitorStatus mntrState = null;

			foreach (ActionImpl aci in actionImpls)
			{
				MonitorStatus tmpMntrState = aci.Execute(observer);
				if (tmpMntrState != null)
				{
					if (mntrState == null || tmpMntrState.MonitorState > mntrState.MonitorState)
					{
						mntrState = tmpMntrState;
					}
				}
			}

			return mntrState;
		}

		public MonitorStatus ExecuteLessThanRules(DateTime dt, IStatus observer)
		{
			MonitorStatus mntrState = null;

			foreach (ActionImpl aci in actionImpls)
			{
				MonitorStatus tmpMntrState = aci.ExecuteLessThanRules(dt, observer);
				if (tmpMntrState != null)
				{
					if (mntrState == null || tmpMntrState.MonitorState > mntrState.MonitorState)
					{
						mntrState = tmpMntrState;
					}
				}
			}

			return mntrState;
		}

		public void ResetCallbackVariables()
		{
			foreach (ActionImpl i in actionImpls)
			{
				i.ResetCallbackVariables();
			}
		}

		public override string ToString()
		{
			return filterCfg.Name;
		}
	}
}
