/*
 * Keeps the runtime state of a syslog monitor for one host and template and drives its filter
 * rules. StateDat holds one FilterImpl per filter id and rebuilds that set from the current host
 * and template configuration in SynchronizeObjectPointer. Each FilterImpl owns one ActionImpl per
 * filter/action assignment. An entry passed to HandleEntry that matches the filter is queued in
 * every one of those ActionImpls, and Execute later drains the queue, fires actions and clears it.
 * OnTimerCallback runs the "<" frequency rules under a per host/template mutex, then saves and
 * publishes a result when one of them yields a status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;

using ServerManager.Lib;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors;
using ServerManager.Lib.Threading;
using ServerManager.Lib.Templates.LogMonitors.Syslog;
using ServerManager.Lib.Export;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.History;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Monitors.LogMonitors.Syslog.Monitor
{
	public class ActionImpl : BaseActionImpl
	{
		private FilterImpl parent;
		/// <summary>
		/// Sliding window of entries used by frequency rules. It is cleared on reset, whenever Fire
		/// runs, and when a "&lt;" rule raises its alert.
		/// </summary>
		private List<SyslogEntry> cachedEntries = new List<SyslogEntry>();
		/// <summary>
		/// Entries matched since the last Execute. Execute clears it after processing them.
		/// </summary>
		private List<SyslogEntry> filteredEntries = new List<SyslogEntry>();

		public ActionImpl(Dat.Dats dats, FilterImpl parent, BaseFilterActionAssignmentCfg faaCfg, IStatus observer) : base(dats, faaCfg, observer)
		{
			this.parent = parent;
		}

		/// <summary>
		/// The setter resets the cached entries and the window before swapping the assignment, so
		/// counts gathered under the old rule never carry into the new one.
		/// </summary>
		public BaseFilterActionAssignmentCfg FilterActionAssignementCfg
		{
			get { return this.faaCfg; }
			set 
			{ 
				ResetCallbackVariables();
				this.faaCfg = value; 
			}
		}

		/// <summary>
		/// Restarts the "&lt;" window at the current time. Entries already queued in
		/// filteredEntries are kept.
		/// </summary>
		public void ResetCallbackVariables()
		{
			cachedEntries.Clear();
			lastFiredActions.Clear();
			oldestDT = DateTime.Now;
		}

		public virtual void AddEntry(SyslogEntry e)
		{
			filteredEntries.Add(e);
		}

		/// <summary>
		/// Without a frequency rule, every queued entry fires. With one, each entry is first
		/// appended to the cache, and GetEntryToFire decides whether it fires. GetLast may then add
		/// a summary entry. The status message is built from the first entry that fires, and when
		/// SetMonitorState is off the result is null.
		/// </summary>
		public MonitorStatus Execute(IStatus observer)
		{
			MonitorStatus mntrState = null;

			List<SyslogEntry> toFire = new List<SyslogEntry>();
			SyslogEntry entryToFire = null;

			foreach (SyslogEntry e in filteredEntries)
			{
				// The entry is cached before GetEntryToFire runs, so the count it checks already
				// includes the current entry.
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

			// GetLast runs even without a frequency rule, but it returns an entry only when
			// FrequencyValue is 0 or a batch was flagged, and only if the cache is not empty.
			entryToFire = GetLast(cachedEntries);
			if (entryToFire != null) toFire.Add(entryToFire);

			if (toFire != null && toFire.Count > 0)
			{
				// Fire clears cachedEntries in its finally block. If Fire throws, the exception
				// leaves Execute before filteredEntries is cleared.
				Fire(toFire, cachedEntries, dats.CommonHtmlTemplatesDat.SyslogAlert, observer);
				if (faaCfg.SetMonitorState)
				{
					SyslogEntry s = toFire[0];
					mntrState = new MonitorStatus(faaCfg.MonitorState, string.Format("Received: '{0}\\{1}'", s.Facility, s.Message));
				}
			}

			filteredEntries.Clear();

			return mntrState;
		}

		/// <summary>
		/// Handles "&lt;" rules, which alert when too few entries arrive within the period. The
		/// window starts at oldestDT. Once dt is at least one period past it, entries older than dt
		/// minus the period are pruned, the alert runs, and the window restarts at dt. Example: a
		/// 10 minute period with the oldest cached entry at minute 0 alerts on the first timer call
		/// at minute 10 or later.
		/// </summary>
		public MonitorStatus ExecuteLessThanRules(DateTime dt, IStatus observer)
		{
			MonitorStatus mntrState = null;
			if (faaCfg.FrequencyEnabled && faaCfg.FrequencyOperand == "<")
			{
				if (cachedEntries != null && cachedEntries.Count > 0)
				{
					// The window start follows the oldest cached entry. With an empty cache it
					// stays at the last reset or alert time.
					oldestDT = cachedEntries[0].DateTime;
				}

				TimeSpan ts = faaCfg.GetFrequencyTimeSpan();

				if (dt - oldestDT >= ts)
				{
					RemoveExpiredEntries(dt, ts);
					// Counts only the entries left after pruning, so the alert reports how many
					// arrived inside the last period.
					int qtyEntriesFound = (cachedEntries != null && cachedEntries.Count > 0) ? cachedEntries.Count : 0;

					EntryNotFoundActionData fad = new SyslogEntryNotFoundActionData(parent.Container, "Syslog", parent.FilterCfg, ts, faaCfg.FrequencyValue, qtyEntriesFound);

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

					// When SuppressAction returns true, the alert status is still reported and the
					// state still returned, but no action runs.
					if (!this.SuppressAction())
					{
						foreach (ActionCfg action in faaCfg.ActionCfgs)
						{
							fad.ActionId = action.Id;
							action.Execute(fad, dats.CommonHtmlTemplatesDat.EntryNotFoundAlert.FullPath, observer);
							// Each executed action appends a timestamp to lastFiredActions.
							lastFiredActions.Add(DateTime.Now);
						}
					}

					if (cachedEntries != null && cachedEntries.Count > 0) cachedEntries.Clear();
					// Restarting the window at dt means a further alert needs another full period
					// to pass.
					oldestDT = dt;
				}
				else
				{
					// Inside the period, an OK status is returned only when SetMonitorState is on
					// and at least FrequencyValue entries are cached.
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

		/// <summary>
		/// Removes entries strictly older than dt minus ts. Matches are collected first and removed
		/// in a second pass, because removing from a List while enumerating it with foreach throws
		/// InvalidOperationException.
		/// </summary>
		private void RemoveExpiredEntries(DateTime dt, TimeSpan ts)
		{
			dt = dt - ts;
			if (cachedEntries == null) return;

			List<SyslogEntry> l = null;
			foreach (SyslogEntry e in cachedEntries)
			{
				if (e.DateTime < dt)
				{
					if (l == null) l = new List<SyslogEntry>();
					l.Add(e);
				}
			}

			if (l != null)
			{
				foreach (SyslogEntry e in l)
				{
					cachedEntries.Remove(e);
				}
			}
		}

		/// <summary>
		/// For "&lt;" this never returns an entry. Once the count reaches FrequencyValue, it trims
		/// the cache to the newest entry so the timer window restarts there. For other operands it
		/// fires the entry when more than FrequencyValue entries span less than FrequencyPeriod
		/// units. Example: value 2, period 60 seconds, entries at 0s, 20s and 50s give a count of 3
		/// and a 50s span, so the entry at 50s fires.
		/// </summary>
		private SyslogEntry GetEntryToFire(List<SyslogEntry> cachedEntries, SyslogEntry e)
		{
			if (faaCfg.FrequencyOperand == "<")
			{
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
					long leftDTTicks = cachedEntries[0].DateTime.Ticks;
					long rightDTTicks = cachedEntries[cachedEntries.Count - 1].DateTime.Ticks;
					// Math.Abs makes the span independent of which end holds the later timestamp.
					TimeSpan tsEntriesDiff = new TimeSpan(Math.Abs(leftDTTicks - rightDTTicks));
					SyslogEntry toFireEntry = null;

					// A unit not listed here leaves toFireEntry null and the entry is treated as
					// not matching.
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

					if (toFireEntry != null)
					{
						// The flag lets GetLast, after Execute's loop, emit the newest cached
						// entry as a summary of the batch.
						fireCachedItems = true;
					}
					else
					{
						if (!fireCachedItems)
						{
							// Slides the window by dropping one oldest entry per unmatched call.
							cachedEntries.RemoveAt(0);
						}
						else
						{
							// After a matching run ends, the batch collected so far is returned as
							// one summary entry.
							return GetPending(cachedEntries);
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// The newest entry becomes the summary, with Count set to the number of entries before it.
		/// The cache then holds only that entry, so it seeds the next window. Example: 4 cached
		/// entries give Count 3 and a cache of 1.
		/// </summary>
		private SyslogEntry GetPending(List<SyslogEntry> cachedEntries)
		{
			if (!fireCachedItems) return null;

			fireCachedItems = false;
			if (cachedEntries.Count <= 0) return null;

			SyslogEntry pending = cachedEntries[cachedEntries.Count - 1];
			pending.Count = cachedEntries.Count - 1;
			cachedEntries.Clear();
			cachedEntries.Add(pending);
			return pending;
		}

		/// <summary>
		/// Unlike GetPending, Count here is the full cache size. The flag is always reset, and the
		/// cache is cleared only when an entry is returned.
		/// </summary>
		private SyslogEntry GetLast(List<SyslogEntry> cachedEntries)
		{
			SyslogEntry retEntry = null;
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

		/// <summary>
		/// Throws when the assignment has neither actions nor a monitor state. Even then the
		/// finally block clears the cache.
		/// </summary>
		private void Fire(List<SyslogEntry> entries, List<SyslogEntry> cachedEntries, HtmlTemplateCfg htmlTemplateCfg, IStatus observer)
		{
			try
			{
				// One action data object is shared by every action, and ActionId is overwritten
				// before each Execute call.
				SyslogActionData fad = new SyslogActionData(parent.Container, faaCfg, entries);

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
	/// Binds one filter configuration to its ActionImpls. The add, contains, remove, list and
	/// synchronize members take synchObject.
	/// </summary>
	public class FilterImpl
	{
		private Dat.Dats dats;
		private HostTemplateContainer container;
		private FilterCfg filterCfg;
		private IStatus observer;
		private List<ActionImpl> actionImpls = new List<ActionImpl>();
		private object synchObject = new object();

		public FilterImpl(Dat.Dats dats, HostTemplateContainer container, FilterCfg filterCfg, IStatus observer)
		{
			this.dats = dats;
			this.container = container;
			this.filterCfg = filterCfg;
			this.observer = observer;
		}

		public HostTemplateContainer Container
		{
			get { return this.container; }
		}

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
					// Matches are made by Equals on the assignment configuration.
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

				// Iterates over a copy so that removal is allowed inside the loop. Every equal
				// assignment is removed, not just the first.
				foreach (var i in actionImpls.ToList())
				{
					if (i.FilterActionAssignementCfg.Equals(faaCfg))
					{
						actionImpls.Remove(i);
					}
				}
			}
		}

		public List<SyslogFilterActionAssignmentCfg> FilterActionAssignmentCfgs
		{
			get
			{
				lock (synchObject)
				{
					// The `as` cast yields null entries for assignments that are not syslog
					// assignments.
					return actionImpls.Select(i => i.FilterActionAssignementCfg as SyslogFilterActionAssignmentCfg).ToList();
				}
			}
		}

		/// <summary>
		/// Replaces the container and, when it differs, the filter configuration. An ActionImpl is
		/// repointed only if the template's assignment, looked up by the old filter and that
		/// action's ids, equals newFaaCfg. The old filter is captured before replacement because
		/// the lookup needs it. Repointing goes through the property setter, which resets that
		/// action's window.
		/// </summary>
		public void SynchronizeObjectPointer(HostTemplateContainer container, SyslogFilterActionAssignmentCfg newFaaCfg)
		{
			lock (synchObject)
			{
				this.container = container;
				FilterCfg oldFilterCfg = filterCfg;
				SyslogMonitorTemplateCfg syMntrCfg = container.TemplateCfg.BaseCfg as SyslogMonitorTemplateCfg;

				if (!filterCfg.Equals(newFaaCfg.FilterCfg))
				{
					filterCfg = newFaaCfg.FilterCfg;
				}

				foreach (ActionImpl i in actionImpls)
				{
					SyslogFilterActionAssignmentCfg cur = i.FilterActionAssignementCfg as SyslogFilterActionAssignmentCfg;
					if (syMntrCfg == null || cur == null || !newFaaCfg.Equals(syMntrCfg.GetFilterActionAssignmentCfg(oldFilterCfg, cur.ActionIdsCfg))) continue;
					if (!i.FilterActionAssignementCfg.Equals(newFaaCfg))
					{
						i.FilterActionAssignementCfg = newFaaCfg;
					}
				}
			}

		}

		/// <summary>
		/// Returns whether the entry matched. A matching entry is queued in every ActionImpl.
		/// </summary>
		public bool HandleEntry(SyslogEntry e)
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
		/// Keeps the most severe status by comparing MonitorState values. On ties the earlier
		/// action's status wins, and the result is null if no action returns one.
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

		/// <summary>
		/// Same severity selection as Execute, applied to the "&lt;" rules at time dt.
		/// </summary>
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
			// Used as the filter label in the status messages StateDat writes.
			return filterCfg.Name;
		}
	}

	public class StateDat : BaseMonitorStateDat, ITimerCallback
	{
		private Dat.Dats dats;
		private const byte VERSION_1 = 1;
		/// <summary>
		/// Mutex is created lazily in Lock and named after the host and template ids. isLocked is
		/// this instance's own flag that a run is in progress.
		/// </summary>
		protected Mutex m;
		protected bool isLocked;

		/// <summary>
		/// Keyed by filter configuration id. Access is guarded by locking the dictionary itself.
		/// </summary>
		private Dictionary<uint, FilterImpl> filterImpls = new Dictionary<uint, FilterImpl>();
		protected object synchObject = new object();

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg)
			: base(hostCfg, templateCfg)
		{
			this.dats = hostCfg.Dats;
		}

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br)
			: base(hostCfg, templateCfg, version, br)
		{
			this.dats = hostCfg.Dats;
		}

		protected override void Initialize()
		{
			// The starting result is an empty SyslogMonitorResult.
			this.result = new SyslogMonitorResult();
		}

		protected override byte Version
		{
			get { return StateDat.VERSION_1; }
		}

		public override DatFileTypes FileType
		{
			get
			{
				return DatFileTypes.SyslogMonitorStateDat;
			}
		}

		protected override MonitorResult ReadResult(BinaryReader br)
		{
			return new SyslogMonitorResult(br);
		}

		protected override MonitorResult CreateClearMonitorResult(DateTime now, string message)
		{
			SyslogMonitorResult res = new SyslogMonitorResult(now);
			res.ClearState(message);

			return res;
		}

		public FilterImpl[] FilterImpls
		{
			// Returns an array snapshot, so callers can iterate without holding the dictionary
			// lock.
			get
			{
				lock (filterImpls)
				{
					return filterImpls.Values.ToArray();
				}
			}
		}

		/// <summary>
		/// Takes the lock without blocking and drops this tick if a run is in progress. It
		/// resynchronizes first, so a deleted host or template clears all filters. It stops if
		/// either is disabled or the template is not in the host's assigned tree. Otherwise it
		/// picks the most severe "&lt;" status, and when there is one, it saves, records and
		/// publishes a new result.
		/// </summary>
		public void OnTimerCallback(DateTime dt, IStatus observer)
		{
			if (!this.Lock(false))
			{
				this.Status(Priority.Debug, "Monitor in progress...Less than rule execution dropped.");
				return;
			}

			try
			{
				lock (filterImpls)
				{
					this.SynchronizeObjectPointer(observer);

					// Returns inside the try still reach the finally block, so the mutex is always
					// released.
					if (!hostCfg.EnableDisableCfg.Enabled || hostCfg.EnableDisableCfg.Disabled) return;
					if (!templateCfg.EnableDisableCfg.Enabled || templateCfg.EnableDisableCfg.Disabled) return;

					bool founded = false;
					foreach (TemplateCfg t in hostCfg.GetAssignedTemplateTree())
					{
						if (t.Id == templateCfg.Id)
						{
							founded = true;
							break;
						}
					}

					if (!founded) return;

					MonitorStatus mntrState = null;

					foreach (FilterImpl i in filterImpls.Values)
					{
						MonitorStatus tmpMntrState = i.ExecuteLessThanRules(dt, observer);
						if (tmpMntrState != null)
						{
							if (mntrState == null || tmpMntrState.MonitorState > mntrState.MonitorState)
							{
								mntrState = tmpMntrState;
							}
						}
					}

					if (mntrState != null)
					{
						// OK following OK is not saved again, so repeated healthy ticks produce no
						// new history or notifications.
						if (result.MonitorState == MonitorStates.OK && mntrState.MonitorState == MonitorStates.OK) return;

						SyslogMonitorResult res = (SyslogMonitorResult)result;
						// A new result is built from the current one and then modified, so the
						// stored result is not changed in place.
						if (res == null) res = new SyslogMonitorResult();
						else res = new SyslogMonitorResult(res);
						res.MonitorState = mntrState.MonitorState;
						res.Message = mntrState.Message;
						res.EndTime = res.StartTime = System.DateTime.Now;

						try
						{
							// A history failure is only logged; the state is still saved and
							// subscribers are still notified.
							if (templateCfg.BaseCfg.RetainHistory) HistoryFactory.Create(hostCfg, templateCfg, this).Append(res);
						}
						catch (Exception ex)
						{
							this.Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
						}
						base.SaveState(res.StartTime, res, true);
						MonitorStateSubscriptions.Fire(new MonitorStateUpdateData(hostCfg.GetMonitorState(), templateCfg.Id, res.MonitorState, res.ShortMessage));
						MonitorCompleteSubscriptions.Fire(this);
					}
				}
			}
			finally
			{
				this.UnLock();
			}
		}

		public void ResetCallbackVariables()
		{
			lock (filterImpls)
			{
				foreach (FilterImpl i in filterImpls.Values)
				{
					i.ResetCallbackVariables();
				}
			}
		}

		public void SynchronizeObjectPointer(IStatus observer)
		{
			// Reloads the host and template by id and clears every filter if either no longer
			// exists. A disabled template stops after the reload and keeps its filters. Otherwise
			// it removes filters with no assignments, drops assignments that are gone or do
			// nothing, repoints changed ones, and then adds new filters and assignments.
			lock (filterImpls)
			{
				//Synchronize host tree object
				HostCfg hCfg = dats.HostsDat.GetItem(hostCfg.Id);
				if (hCfg == null)
				{
					filterImpls.Clear();
					return;
				}
				else
				{
					hostCfg = hCfg;
				}

				//Synchronize template tree object
				TemplateCfg tCfg = dats.TemplatesDat.GetItem(templateCfg.Id);
				if (tCfg == null)
				{
					filterImpls.Clear();
					return;
				}
				else
				{
					templateCfg = tCfg;
				}

				//Check if template is disabled
				if (!templateCfg.EnableDisableCfg.Enabled || templateCfg.EnableDisableCfg.Disabled) return;

				//Get syslog monitor template
				SyslogMonitorTemplateCfg syMntrCfg = (SyslogMonitorTemplateCfg)templateCfg.BaseCfg;

				//Create empty list to collect filters for removal
				List<FilterImpl> toRemove = null;

				//Find filters to remove.  (That is filters in here that are not longer in the template config).
				foreach (FilterImpl fi in filterImpls.Values)
				{
					List<SyslogFilterActionAssignmentCfg> syFaaCfgs = syMntrCfg.GetFilterActionAssignmentCfgs(fi.FilterCfg);

					if (syFaaCfgs == null || syFaaCfgs.Count == 0)
					{
						if (toRemove == null) toRemove = new List<FilterImpl>();
						toRemove.Add(fi);
					}
					else
					{
						List<BaseFilterActionAssignmentCfg> l = null;
						foreach (SyslogFilterActionAssignmentCfg faaCfg in fi.FilterActionAssignmentCfgs)
						{
							// Assignments with no actions and no monitor state would make Fire
							// throw, so they are removed.
							if (faaCfg.ActionCfgs.Count == 0 && faaCfg.SetMonitorState == false)
							{
								if (l == null) l = new List<BaseFilterActionAssignmentCfg>();
								l.Add(faaCfg);
							}
							else
							{
								SyslogFilterActionAssignmentCfg syFaaCfg = syMntrCfg.GetFilterActionAssignmentCfg(fi.FilterCfg, faaCfg.ActionIdsCfg);
								if (syFaaCfg == null)
								{
									if (l == null) l = new List<BaseFilterActionAssignmentCfg>();
									l.Add(faaCfg);
								}
								else if (!faaCfg.Equals(syFaaCfg) || !fi.FilterCfg.Equals(syFaaCfg.FilterCfg))
								{
									fi.SynchronizeObjectPointer(new HostTemplateContainer(hostCfg, templateCfg), syFaaCfg);
									Status(Priority.Debug, string.Format("Updated filter/action configuration.  Filter: '{0}'  Action(s): '{1}'", fi.FilterCfg, syFaaCfg.ActionNames));
								}
								else if (!fi.Container.TemplateCfg.Equals(templateCfg) || !fi.Container.HostCfg.Equals(hostCfg))
								{
									fi.SynchronizeObjectPointer(new HostTemplateContainer(hostCfg, templateCfg), syFaaCfg);
									Status(Priority.Debug, string.Format("Updated filter/action template pointer.  Filter: '{0}'  Action(s): '{1}'", fi.FilterCfg, syFaaCfg.ActionNames));
								}
							}
						}

						if (l != null)
						{
							foreach (SyslogFilterActionAssignmentCfg faaCfg in l)
							{
								fi.RemoveFilterActionAssignmentCfg(faaCfg);
								Status(Priority.Debug, string.Format("Removed filter/action from list.  Filter: '{0}'  Action(s): '{1}'", faaCfg.FilterCfg, faaCfg.ActionNames));
							}
						}
					}
				}

				//Remove filters collected in the above code block (i.e. toRemove generic list).
				if (toRemove != null)
				{
					foreach (FilterImpl fi in toRemove)
					{
						// Entries are removed by filter id, which is the dictionary key.
						filterImpls.Remove(fi.FilterCfg.Id);
						Status(Priority.Info, string.Format("Removed filter from list.  Filter: '{0}'  Filter Count: '{1}'", fi.ToString(), filterImpls.Count));
					}
				}

				//Synchronize/Add
				foreach (SyslogFilterActionAssignmentCfg syFaaCfg in syMntrCfg.FilterActionAssignmentCfgCollection.Items)
				{
					FilterCfg fCfg = syFaaCfg.FilterCfg;
					if (fCfg != null)
					{
						FilterImpl fi = null;
						if (!filterImpls.ContainsKey(fCfg.Id))
						{
							fi = new FilterImpl(dats, new HostTemplateContainer(hostCfg, templateCfg), fCfg, this);
							filterImpls.Add(fCfg.Id, fi);
						}
						else
						{
							fi = filterImpls[fCfg.Id];
						}

						if (!fi.ContainsFilterActionAssignmentCfg(syFaaCfg))
						{
							try
							{
								fi.AddFilterActionAssignmentCfg(syFaaCfg);
								Status(Priority.Info, string.Format("Added filter/action to list.  Filter: '{0}'  Action(s): '{1}'  Filter Count: '{2}'", syFaaCfg.FilterCfg, syFaaCfg.ActionNames, filterImpls.Count));
							}
							catch (Exception ex)
							{
								Status(Priority.Error, string.Format("Unable to add filter/action to list.  Filter: '{0}'  Filter Count: '{1}'  Error: {2}", fi.FilterCfg, filterImpls.Count, ex.Message));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// On its first call it creates the mutex. When not blocking, it returns false if this
		/// instance already has isLocked set. Otherwise it waits on the mutex, even when the flag
		/// is set and block is true, and then sets the flag.
		/// </summary>
		public bool Lock(bool block)
		{
			if (m == null)
			{
				m = CBThread.CreateMutex("SELTANIAMntr_", string.Format("{0}_{1}", hostCfg.Id, templateCfg.Id));
			}

			if (isLocked && !block) return false;

			if (!isLocked || block)
			{
				m.WaitOne();
			}

			isLocked = true;
			return true;
		}

		/// <summary>
		/// Clears the flag and releases the mutex. This must run on the thread that acquired it,
		/// because ReleaseMutex throws ApplicationException for a thread that does not own the
		/// mutex.
		/// </summary>
		public void UnLock()
		{
			isLocked = false;
			if (m != null) m.ReleaseMutex();
		}
	}

}
