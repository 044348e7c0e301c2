/*
 * Watches Windows event logs on a host in one of two modes, chosen by the template's Scan flag. In
 * scan mode the base class schedules Execute, which walks each configured log. For each log it
 * downloads the entries since the cached newest entry, reading them through an event log reader
 * for logs flagged IsMsAppLog or a WMI Win32_NTLogEvent query otherwise. It sorts them newest
 * first, drops duplicates and runs the log's filters to build one result item per log. In
 * subscription mode Start runs a thread that blocks on a WMI creation-event watcher and sends each
 * new entry through the matching log's filters. The fields logCfg, reader, mgmtObjEnumerator and
 * drsEnumerator carry iteration state from InitializeEntryIteration to GetNextEntry.
 */
using ServerManager.Lib.Hosts;
using ServerManager.Lib.History;
using ServerManager.Lib.Export;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Wmi;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Management;
using System.Threading;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor
{
	public class EventLogMonitor : BaseFunctionMonitor
	{
		#region Private Fields

		/// <summary>
		/// Subscription thread created by Start when Scan is off.
		/// </summary>
		Thread t;
		Templates.LogMonitors.EventLog.Monitor.EventLogMonitorTemplateCfg typeCfg;
		StateDat typeState;
		/// <summary>
		/// Management scope shared by the subscription watcher and the WMI download branch; each of
		/// those paths reassigns it before use.
		/// </summary>
		ManagementScope ms;
		ManagementEventWatcher watcher;
		/// <summary>
		/// Query text the watcher subscribed with; null before Start and after SignalStop, which
		/// makes Refresh skip its comparison.
		/// </summary>
		string wmiCmd;
		/// <summary>
		/// Non-null only while SetResultItem runs SaveState, so SaveToHistory appends just the
		/// changed log's item instead of the whole result.
		/// </summary>
		EventLogMonitorResultItem lastResultItem;
		/// <summary>
		/// Count of distinct entries sorted by InitializeEntryIteration; reported as the downloaded
		/// count, and as the duplicate count when the newest entry matches the cache.
		/// </summary>
		int sortedCount;
		// Typed by its interface: a field of the reader's own type keeps the class from loading where
		// the runtime has no System.Diagnostics.Eventing.Reader (Mono).
		IDisposable reader;
		/// <summary>
		/// Live WMI enumerator set by GetEnumerator; InitializeEntryIteration drains it into a
		/// table and nulls it afterwards.
		/// </summary>
		ManagementObjectCollection.ManagementObjectEnumerator mgmtObjEnumerator;
		/// <summary>
		/// Enumerator over the sorted rows; GetNextEntry falls back to it once reader and
		/// mgmtObjEnumerator are null.
		/// </summary>
		IEnumerator drsEnumerator;
		/// <summary>
		/// True when the current log's name is exactly "Security"; passed to the WMI entry
		/// constructor.
		/// </summary>
		bool isSecurityLog;
		/// <summary>
		/// Log being downloaded during Execute; while it is non-null, Status prefixes every message
		/// with it.
		/// </summary>
		Templates.LogMonitors.EventLog.Monitor.LogCfg logCfg;
		/// <summary>
		/// Progress is reported once per 1000 newly added entries.
		/// </summary>
		const int MESSAGE_OUTPUT_FREQ = 1000;

		#endregion

		#region Constructors

		public EventLogMonitor(HostCfg hostCfg, Templates.TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) :
			base(hostCfg, templateCfg, startDateTime, observer)
		{
			Initialize(false);
		}

		protected override void Initialize(bool controlThread)
		{
			base.Initialize(controlThread);

			// These casts assume the template's BaseCfg and the base state are the event-log
			// types; any other type throws InvalidCastException here.
			typeCfg = (Templates.LogMonitors.EventLog.Monitor.EventLogMonitorTemplateCfg)templateCfg.BaseCfg;
			typeState = (StateDat)state;
		}
		#endregion

		#region Public Properties

		public override bool RequiresManagementScope
		{
			get { return true; }
		}

		#endregion

		#region Protected Methods

		protected override MonitorStates GetMonitorState()
		{
			return typeState.MonitorState;
		}

		protected override long GetNextTimeToExecute()
		{
			return typeState.NextTimeExecute;
		}


		public override void ClearMonitorState(DateTime now)
		{
			// Only an Error state is cleared, using the error action rules; every other state is
			// left unchanged.
			switch (typeState.MonitorState)
			{
				case MonitorStates.Error:
					ClearMonitorState(typeCfg.ErrorActionsCfg.ActionRulesCfg, typeState, now);
					break;
			}
			return;
		}

		public override void Refresh(DateTime now)
		{
			base.Refresh(now);

			if (signalStop)
				return;

			// wmiCmd is null when there is no active subscription. Otherwise a query rebuilt from
			// the current config that differs means the log list changed, so the thread is
			// stopped; once it exits it clears isRunning, and a later Start subscribes with the
			// new query.
			if ((wmiCmd != null) && WmiCmd != wmiCmd)
			{
				Log(MonitorStates.Disabled, "Monitored log list changed.  Re-subscribing...");
				SignalStop();
				return;
			}
		}


		public override void Start()
		{
			// Scan mode uses the base class's timed execution, which reaches Execute; no
			// subscription thread is made.
			if (typeCfg.Scan)
			{
				base.Start();
				return;
			}

			if (!isRunning)
			{
				// The query is recorded before the thread starts so Refresh can compare against it
				// at once.
				wmiCmd = WmiCmd;
				t = new Thread(EventSubscriptionThread);
				// isRunning is set before the thread runs so a repeated Start does not spawn a
				// second subscription.
				isRunning = true;
				t.Start();
			}

			return;
		}

		public override void SignalStop()
		{
			if (isRunning)
			{
				signalStop = true;
				// Clearing wmiCmd together with signalStop stops Refresh from comparing queries
				// while the thread winds down.
				wmiCmd = null;
			}
		}

		private void EventSubscriptionThread()
		{
			try
			{
				try
				{
					// The connect happens first, and CreateWatcher then publishes an initial OK
					// item for every configured log before any event arrives.
					ms = WmiHelper.GetManagementScope(hostCfg);
					ms.Connect();

					CreateWatcher();

					IEnumerable<string> logs = typeCfg.LogCfgs.Select(i => i.Name);
					Status(Priority.Info, string.Format("Monitoring Event Logs: '{0}'", string.Join(", ", logs.ToArray())));

					// WaitForNextEvent returns null on its 3-second timeout, so signalStop is
					// rechecked at least that often even when no events arrive.
					while (!signalStop)
					{
						CBEventLogEntry e = WaitForNextEvent();

						if (e == null)
							continue;

						// Events from logs with no matching configuration are dropped.
						Templates.LogMonitors.EventLog.Monitor.LogCfg cfg = GetLogCfg(e);

						if (cfg == null)
							continue;

						// The lock guards filter state and the stored result; the continue inside
						// the try still runs the finally, so the lock is always released.
						typeState.Lock(true);

						try
						{
							LogCfgFilterImpls logCfgFilterImpls = typeState.GetLogCfgFilterImpls(cfg);

							if (logCfgFilterImpls == null)
								continue;

							MonitorStatus maxMonitorStatus = null;

							// Each filter first receives the entry and is then evaluated. The
							// status whose MonitorState has the largest enum value wins, so if one
							// filter returns a higher state than another, the higher one is saved.
							foreach (FilterImpl f in logCfgFilterImpls.FilterImpls)
							{
								f.HandleEntry(e);

								MonitorStatus monitorStatus = f.Execute(this);

								if (monitorStatus != null)
								{
									if ((maxMonitorStatus == null) ||
										(monitorStatus.MonitorState > maxMonitorStatus.MonitorState))
									{
										maxMonitorStatus = monitorStatus;
									}
								}
							}

							EventLogMonitorResult result = (EventLogMonitorResult)typeState.Result;

							// With no filter status, a log item that was cleared is put back to OK
							// "Monitoring..."; otherwise the stored result is left as it is.
							if (maxMonitorStatus != null)
								SetResultItem(cfg, result, maxMonitorStatus.MonitorState, maxMonitorStatus.Message);

							else if (result != null && 
								((EventLogMonitorResultItem)result.GetResult(cfg.Name)).MonitorState == MonitorStates.Clear)
								SetResultItem(cfg, result, MonitorStates.OK, "Monitoring...");
						}
						finally
						{
							typeState.UnLock();
						}
					}
				}
				catch (Exception ex)
				{
					HandleException(ex);
				}
				finally
				{
					// Whether the loop ended normally or by an exception, the watcher is stopped
					// and the observer is told the run is complete.
					if (watcher != null)
						watcher.Stop();
					Status(Priority.Info, "Stopped.");
					if (observer != null)
						observer.Complete(this);
				}
			}
			catch (Exception ex)
			{
				// The outer handler catches failures raised by HandleException or by the inner
				// finally.
				Logger.LogUnhandledException(ex);
			}
			finally
			{
				// Clearing isRunning lets a later Start create a new subscription thread.
				isRunning = false;
			}
		}

		void HandleException(Exception ex)
		{
			EventLogMonitorResult result = new EventLogMonitorResult();

			// Each check returns true when it has handled the exception (monitor or target
			// shutting down), in which case nothing else is done.
			if (CheckIsShuttingDown(result, true))
				return;

			if (CheckIsTargetShuttingDown(ex, result, true))
				return;

			CheckManagementScope(ex);

			// If no check recorded an exception, this one is stored; the full formatted exception
			// is logged only when debug logging is on.
			if (result.Exception == null)
			{
				if (Logger.LogDebug)
					Status(Priority.Error, Logger.FormatException(ex));
				else
					Status(Priority.Error, ex.Message);

				result.Exception = ex;
			}
			else
			{
				result.EndTime = DateTime.Now;
			}

			MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);

			// When a stop was requested, the observer is completed and no actions fire.
			if (signalStop)
			{
				observer.Complete(this);
				return;
			}

			bool fireActions = false, recordError = false;

			// Actions fire unless suppression is on and the saved state already equals the new
			// one. Even while suppressed, a changed message still gets the error recorded.
			if (!(typeCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions && state.MonitorState == result.MonitorState))
			{
				Status(Priority.Notice, "Firing actions...");

				fireActions = true;
				recordError = true;
			}
			else
			{
				Status(Priority.Notice, "Suppressing actions.  Monitor has already triggered.");

				if (state.Message != result.Message)
					recordError = true;
			}

			ActionSuppressionReaons actionSuppressionReason = SaveTriggerState(state, result, fireActions, false);

			if (fireActions || recordError)
			{
				MonitorActionData monitorActionData = CreateErrorActionData(result);

				if (fireActions)
				{
					switch (actionSuppressionReason)
					{
						case ActionSuppressionReaons.GroupIsTriggered:
							Status(Priority.Notice, "Suppressing actions.  Group state is higher or equal to monitor state.");
							break;

						case ActionSuppressionReaons.HostIsTriggered:
							Status(Priority.Notice, "Suppressing actions.  Host state is higher or equal to monitor state.");
							break;

						default:
							// Error actions run and the hierarchy is marked triggered only for an
							// Error state that no group or host state already covers.
							if (monitorActionData.MonitorState == MonitorStates.Error)
							{
								FireErrorActions(monitorActionData);

								HierarchyHelper.MonitorTriggered(this);
							}
							break;
					}
				}

				NotifyListeners(monitorActionData);
			}

			NotifyListeners(state, result);
			return;
		}

		void SetResultItem(Templates.LogMonitors.EventLog.Monitor.LogCfg logCfg, EventLogMonitorResult result, MonitorStates monitorState, string message)
		{
			// The update is made on a new result built from the current one, so the instance held
			// by typeState is not changed before SaveState.
			if (result == null)
				result = new EventLogMonitorResult();

			else
				result = new EventLogMonitorResult(result);

			EventLogMonitorResultItem resultItem = (EventLogMonitorResultItem)result.GetResult(logCfg.Name);

			// An item still in the Initialized state is swapped for a fresh one carrying this
			// log's name.
			if (resultItem.MonitorState == MonitorStates.Initialized)
			{
				result.RemoveItem(logCfg.Name);
				resultItem = new EventLogMonitorResultItem(logCfg.Name);
				result.Add(resultItem);
			}

			resultItem.MonitorState = monitorState;
			resultItem.Message = message;
			resultItem.EndTime = resultItem.StartTime = DateTime.Now;

			// The overall message is cleared and SetMonitorState derives the overall state from
			// the per-log items.
			result.Message = null;
			result.SetMonitorState();
			result.EndTime = result.StartTime = DateTime.Now;

			// lastResultItem is set only for the duration of SaveState, so SaveToHistory can
			// append just this item.
			lastResultItem = resultItem;

			SaveState(typeState, result, true, false);

			lastResultItem = null;

			NotifyListeners(templateCfg, result.MonitorState, result.ShortMessage);
			NotifyListeners(typeState);
		}

		Templates.LogMonitors.EventLog.Monitor.LogCfg GetLogCfg(CBEventLogEntry e)
		{
			// Returns the first config whose Name equals the entry's log name exactly, or null
			// when none matches.
			foreach (Templates.LogMonitors.EventLog.Monitor.LogCfg cfg in typeCfg.LogCfgs)
			{
				if (cfg.Name == e.Log)
					return cfg;
			}

			return null;
		}

		CBEventLogEntry WaitForNextEvent()
		{
			try
			{
				return new CBEventLogEntry(watcher.WaitForNextEvent());
			}
			catch (ManagementException ex)
			{
				// A watcher timeout is normal polling and yields null; any other management error
				// propagates to the thread's handler.
				if (ex.ErrorCode == ManagementStatus.Timedout)
					return null;

				else
					throw;
			}
			catch (AccessViolationException)
			{
				// An access violation raised while stopping is treated as the end of the wait; at
				// any other time it propagates.
				if (signalStop)
					return null;

				throw;
			}
		}

		void CreateWatcher()
		{
			wmiCmd = WmiCmd;

			watcher = new ManagementEventWatcher(ms, new EventQuery(wmiCmd));
			// The 3-second timeout bounds how long the thread can take to notice signalStop.
			watcher.Options.Timeout = new TimeSpan(0, 0, 3);

			// The initial result holds one OK "Monitoring..." item for each configured log.
			EventLogMonitorResult result = new EventLogMonitorResult(startTime);

			foreach (Templates.LogMonitors.EventLog.Monitor.LogCfg cfg in typeCfg.LogCfgs)
				result.Add(new EventLogMonitorResultItem(cfg.Name, MonitorStates.OK, "Monitoring..."));

			result.SetMonitorState();

			result.EndTime = result.StartTime = DateTime.Now;
			SaveState(typeState, result, false, false);

			NotifyListeners(templateCfg, result.MonitorState, result.ShortMessage);
			NotifyListeners(typeState);
		}

		string WmiCmd
		{
			get
			{
				// "within 1" makes WMI poll for new Win32_NTLogEvent instances once a second. Each
				// log is matched on its config's ToString text, escaped by WmiHelper.Escape.
				string eventQuery = "Select * from __InstanceCreationEvent within 1 Where TargetInstance ISA 'Win32_NTLogEvent' and ";

				// A single log yields one equality test. For logs whose text is A and B, the
				// clause becomes "(TargetInstance.LogFile = 'A' or TargetInstance.LogFile = 'B')".
				if (typeCfg.LogCfgs.Count == 1)
				{
					eventQuery += string.Format("TargetInstance.LogFile = '{0}'", WmiHelper.Escape(typeCfg.LogCfgs[0].ToString()));
				}
				else
				{
					eventQuery += "(";

					for (int i = 0; i < typeCfg.LogCfgs.Count; i++)
					{
						if (i == 0)
							eventQuery += string.Format("TargetInstance.LogFile = '{0}'", WmiHelper.Escape(typeCfg.LogCfgs[i].ToString()));
						else
							eventQuery += string.Format(" or TargetInstance.LogFile = '{0}'", WmiHelper.Escape(typeCfg.LogCfgs[i].ToString()));
					}

					eventQuery += ")";
				}

				return eventQuery;
			}
		}

		protected override MonitorResult Execute()
		{
			// The lock is held across every log's download; after release, OnTimerCallback runs
			// even if a download threw.
			typeState.Lock(true);

			try
			{
				EventLogMonitorResult result = new EventLogMonitorResult();

				foreach (Templates.LogMonitors.EventLog.Monitor.LogCfg cfg in typeCfg.LogCfgs)
				{
					// logCfg and isSecurityLog are shared state read by DownloadLog,
					// InitializeEntryIteration, GetNextEntry and Status.
					logCfg = cfg;
					isSecurityLog = cfg.Name == "Security";

					// After a stop request the remaining logs are left out of the result.
					if (signalStop)
						break;

					result.Add(DownloadLog());
				}

				// Resetting logCfg ends the per-log prefix on status messages.
				logCfg = null;

				result.SetMonitorState();

				return result;
			}
			finally
			{
				typeState.UnLock();
				typeState.OnTimerCallback(DateTime.Now, this);
			}
		}

		EventLogMonitorResultItem DownloadLog()
		{
			EventLogMonitorResultItem result = new EventLogMonitorResultItem(logCfg.Name);

			sortedCount = 0;

			LogCfgFilterImpls logCfgFilterImpls = null;

			try
			{
				Status(Priority.Debug, "Downloading...");

				List<CBEventLogEntry> lastDownloadedEntries = null;

				// Cached entries from the previous run are held newest first, so index 0 is the
				// latest entry already seen.
				EventLogMonitorResultItem lastResult = (EventLogMonitorResultItem)typeState.GetLastItemResult(logCfg.Name);

				if (lastResult != null)
					lastDownloadedEntries = lastResult.LastEntries;

				if (lastDownloadedEntries != null)
					result.LastEntries = lastDownloadedEntries.ToList();

				CBEventLogEntry lastEntry = null;

				if (lastDownloadedEntries != null && lastDownloadedEntries.Count > 0)
					lastEntry = lastDownloadedEntries[0];

				// The query starts at the cached entry's own timestamp, so entries sharing that
				// time come back again and are caught as duplicates below.
				DateTime startDT = GetStartDT(lastEntry);

				result.DownloadFromDT = startDT;

				logCfgFilterImpls = typeState.GetLogCfgFilterImpls(logCfg);

				InitializeEntryIteration(startDT);

				if (signalStop)
					throw new Exception("Download cancelled by user.");

				result.NumberOfEntriesDownloaded = (uint)sortedCount;

				Status(Priority.Debug, "Synchronizing entries and applying filters...");

				CBEventLogEntry nextEntry = null;
				int entriesDownloaded = 0;

				bool startedAddingItems = false;

				while ((nextEntry = GetNextEntry()) != null)
				{
					if (signalStop)
						throw new Exception(CANCELED_MSG);

					// Entries older than the requested start are counted as filtered and skipped.
					if (nextEntry.DateTime.Ticks < startDT.Ticks)
					{
						Status(Priority.Warning, string.Format("The remote computer sent an entry outside the requested date/time range.  Time Generated: {0} {1}  Minimum Requested Time: {2} {3}", nextEntry.DateTime.ToShortDateString(), nextEntry.DateTime.ToString("hh:mm:ss.fff tt"), startDT.ToShortDateString(), startDT.ToString("hh:mm:ss.fff tt")));
						result.NumberOfEntriesFiltered++;
						continue;
					}

					entriesDownloaded++;

					if (entriesDownloaded == MESSAGE_OUTPUT_FREQ)
						entriesDownloaded = 0;

					// Only the first, newest entry is compared with the cache. A cached entry
					// newer than it means the remote clock went back, so the download fails.
					if (!startedAddingItems)
					{
						if (lastEntry != null)
						{
							if (lastEntry.DateTime.Ticks > nextEntry.DateTime.Ticks)
							{
								throw new Exception(string.Format("The cached {1} log for {0} contains an entry that has a later date than the latest entry in the remote log.\r\n\r\nThis is typically caused when the remote system's clock is moved back in time.  This log will not be \r\ndownloaded until either the downloaded log and remote logs are both cleared or an entry is written with a\r\nlater time stamp. Entry:\r\n\r\n{2}", hostCfg, logCfg.Name, lastEntry.ToString()));
							}

							// An equal entry means nothing new arrived: all sortedCount entries
							// are counted as duplicates. For example, 5 sorted entries with the
							// newest matching the cache report 5 duplicates and return early.
							if (nextEntry.Equals(lastEntry))
							{
								result.NumberOfDuplicateEntriesDownloaded = (uint)sortedCount;
								result.SetDownloadMessage();
								Status(Priority.Info, result.Message);
								return result;
							}
						}

						startedAddingItems = true;
					}

					// Later entries already in the cache are skipped as duplicates.
					if (lastDownloadedEntries != null && lastDownloadedEntries.Contains(nextEntry))
					{
						result.NumberOfDuplicateEntriesDownloaded++;
						continue;
					}

					if (logCfgFilterImpls != null)
					{
						foreach (FilterImpl f in logCfgFilterImpls.FilterImpls)
						{
							// An entry is counted as filtered once for each filter that returns
							// true, so one entry can add more than 1.
							if (f.HandleEntry(nextEntry))
								result.NumberOfEntriesFiltered++;
						}
					}

					result.NumberOfEntriesWritten++;
					result.AddToLatestEntryList(nextEntry);
				}

				// Filters are evaluated only when new entries were written; the highest status
				// returns at once without the download message.
				if (result.NumberOfEntriesWritten > 0)
				{
					Status(Priority.Debug, string.Format("Committing {0} entries...", result.NumberOfEntriesWritten, logCfg));

					if (logCfgFilterImpls != null)
					{
						MonitorStatus maxMonitorStatus = null;

						foreach (FilterImpl f in logCfgFilterImpls.FilterImpls)
						{
							MonitorStatus monitorStatus = f.Execute(this);

							if (monitorStatus != null)
							{
								if ((maxMonitorStatus == null) ||
									(monitorStatus.MonitorState > maxMonitorStatus.MonitorState))
								{
									maxMonitorStatus = monitorStatus;
								}
							}
						}

						if (maxMonitorStatus != null)
						{
							result.MonitorState = maxMonitorStatus.MonitorState;
							result.Message = maxMonitorStatus.Message;

							result.StartTime = result.EndTime = DateTime.Now;
							return result;
						}
					}
				}

				result.SetDownloadMessage();
				Status(Priority.Info, result.Message);
			}
			catch (Exception ex)
			{
				// The inner exception is preferred because it usually carries the underlying
				// cause.
				result.Exception = ex.InnerException != null ? ex.InnerException : ex;
				Status(Priority.Error, result.Exception.Message);
			}
			finally
			{
				// The enumerators are cleared so the next log in Execute cannot read this log's
				// leftovers.
				mgmtObjEnumerator = null;
				drsEnumerator = null;
			}

			return result;
		}


		DateTime GetStartDT(CBEventLogEntry lastEntry)
		{
			DateTime startDT = new DateTime();

			// The start time is the cached newest entry's time. With no cache it is now on the
			// first run (LastTimeExecutedDT ticks are 0), otherwise the last execution time.
			if (lastEntry != null)
				startDT = new DateTime(lastEntry.DateTime.Ticks);

			else if (typeState.LastTimeExecutedDT.Ticks == 0)
				startDT = DateTime.Now;

			else
				startDT = typeState.LastTimeExecutedDT;

			Status(Priority.Info, string.Format("Downloading entries since {0}...", startDT.ToString()));

			return startDT;
		}

		void InitializeEntryIteration(DateTime startDT)
		{
			if (logCfg.IsMsAppLog)
			{
				// The elapsed span is converted to milliseconds for timediff, so 90 seconds
				// becomes 90000. The "&lt;" escape is needed because the select is embedded in
				// XML.
				TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - startDT.Ticks);

				string select = string.Format("*[System[TimeCreated[timediff(@SystemTime) &lt;= {0}]]]", ts.Ticks / TimeSpan.TicksPerMillisecond);
				string query = string.Format("<QueryList><Query Id=\"0\" Path=\"{0}\"><Select Path=\"{0}\">{1}</Select></Query></QueryList>", logCfg.Name, select);

				// Remote session for this host; BatchSize sets how many records each read fetches.
				EventLogSession session = RemoteEventLogManager.GetEventLogSession(hostCfg);
				EventLogQuery eventsQuery = new EventLogQuery(logCfg.Name, PathType.LogName, query);
				eventsQuery.Session = session;

				reader = new EventLogReader(eventsQuery);
				((EventLogReader)reader).BatchSize = Dats.WmiDat.BlockSize;

				try
				{
					// The table is keyed by record number so a repeated record is reported and
					// dropped rather than added twice.
					DataTable dt = new DataTable();

					DataColumn dcRecordNumber = dt.Columns.Add("recordNumber", typeof(uint));
					dt.PrimaryKey = new DataColumn[1] { dcRecordNumber };

					dt.Columns.Add("dateTime", typeof(DateTime));
					dt.Columns.Add("entry", typeof(CBEventLogEntry));

					int entriesDownloaded = 0;
					int itemsDownloaded = 0;

					for (EventRecord entry = ((EventLogReader)reader).ReadEvent(); entry != null; entry = ((EventLogReader)reader).ReadEvent())
					{
						CBEventLogEntry nextEntry = new CBEventLogEntry(entry, false);

						if (!dt.Rows.Contains(nextEntry.RecordNumber))
						{
							dt.Rows.Add(new object[] { nextEntry.RecordNumber, nextEntry.DateTime, nextEntry });
							itemsDownloaded++;
							entriesDownloaded++;

							if (entriesDownloaded == MESSAGE_OUTPUT_FREQ)
							{
								Status(Priority.Info, string.Format("Downloaded {0} events...", itemsDownloaded, logCfg));
								entriesDownloaded = 0;
							}
						}
						else
							Status(Priority.Notice, string.Format("Received duplicate entry.  Record Number: {0}", nextEntry.RecordNumber, logCfg));

						// Stopping returns before drsEnumerator is set; DownloadLog then sees
						// signalStop and throws.
						if (signalStop)
							return;
					}

					if (dt.Rows.Count > 1)
						Status(Priority.Info, string.Format("Sorting {0} entries...", dt.Rows.Count, logCfg));

					// Sorted newest first, with ties broken by record number; two entries at the
					// same time with records 10 and 11 come out as 11, then 10.
					DataRow[] drsFinal = dt.Select("", "dateTime desc, recordNumber desc", DataViewRowState.CurrentRows);
					this.sortedCount = drsFinal.Length;
					this.drsEnumerator = drsFinal.GetEnumerator();
				}
				finally
				{
					// Nulling reader makes GetNextEntry read the sorted rows instead of the
					// reader.
					this.reader = null;
				}
			}
			else
			{
				// A fresh scope is taken for each WMI download.
				ms = WmiHelper.GetManagementScope(hostCfg);

				GetEnumerator(startDT);

				try
				{
					DataTable dt = new DataTable();

					DataColumn dcRecordNumber = dt.Columns.Add("recordNumber", typeof(uint));
					dt.PrimaryKey = new DataColumn[1] { dcRecordNumber };

					dt.Columns.Add("dateTime", typeof(DateTime));
					dt.Columns.Add("entry", typeof(CBEventLogEntry));


					int entriesDownloaded = 0;
					int itemsDownloaded = 0;

					while (mgmtObjEnumerator.MoveNext())
					{
						ManagementObject entry = (ManagementObject)mgmtObjEnumerator.Current;

						CBEventLogEntry nextEntry = new CBEventLogEntry(logCfg.Name, entry, this.isSecurityLog);

						if (!dt.Rows.Contains(nextEntry.RecordNumber))
						{
							dt.Rows.Add(new object[] { nextEntry.RecordNumber, nextEntry.DateTime, nextEntry });
							itemsDownloaded++;
							entriesDownloaded++;

							if (entriesDownloaded == MESSAGE_OUTPUT_FREQ)
							{
								Status(Priority.Info, string.Format("Downloaded {0} events...", itemsDownloaded, logCfg));
								entriesDownloaded = 0;
							}
						}
						else
							Status(Priority.Notice, string.Format("Received duplicate entry.  Record Number: {0}", nextEntry.RecordNumber, logCfg));

						if (signalStop)
							return;
					}

					if (dt.Rows.Count > 1)
						Status(Priority.Info, string.Format("Sorting {0} entries...", dt.Rows.Count, logCfg));

					else if (Logger.LogDebug)
						Status(Priority.Debug, "No entries downloaded");

					// Same ordering as the reader branch, so DownloadLog always sees the newest
					// entry first.
					DataRow[] drsFinal = dt.Select("", "dateTime desc, recordNumber desc", DataViewRowState.CurrentRows);
					this.sortedCount = drsFinal.Length;
					this.drsEnumerator = drsFinal.GetEnumerator();
				}
				finally
				{
					mgmtObjEnumerator = null;
				}
			}
		}

		void GetEnumerator(DateTime startDT)
		{
			// The start time is converted to UTC and written in WMI datetime form
			// (yyyyMMddHHmmss.000000+000), so the +000 offset matches the UTC value.
			string wmiCmd = string.Format("Select * from Win32_NTLogEvent Where Logfile = '{0}' and TimeGenerated >= '{1}'", WmiHelper.Escape(logCfg.Name), startDT.ToUniversalTime().ToString("yyyyMMddHHmmss.000000+000"));

			if (Logger.LogDebug)
				Status(Priority.Debug, string.Format("WMI Command: {0}", wmiCmd));

			SelectQuery selQry = new SelectQuery(wmiCmd);

			ManagementObjectSearcher s = new ManagementObjectSearcher(ms, selQry);
			s.Options.BlockSize = Dats.WmiDat.BlockSize;
			// ReturnImmediately with a non-rewindable, forward-only enumerator streams results in
			// blocks of BlockSize instead of waiting for the whole set.
			s.Options.DirectRead = false;
			s.Options.EnumerateDeep = false;
			s.Options.ReturnImmediately = true;
			s.Options.Rewindable = false;
			s.Options.UseAmendedQualifiers = false;

			Status(Priority.Debug, "Requesting entries...");
			this.mgmtObjEnumerator = s.Get().GetEnumerator();
		}

		CBEventLogEntry GetNextEntry()
		{
			CBEventLogEntry result = null;

			// Sources are tried in order: reader, then WMI enumerator, then sorted rows. Null
			// marks the end of the entries.
			if (this.reader != null)
			{
				EventRecord entry = ((EventLogReader)this.reader).ReadEvent();

				if (entry != null)
					result = new CBEventLogEntry(entry, false);

				return result;
			}
			else if (this.mgmtObjEnumerator != null)
			{
				if (this.mgmtObjEnumerator.MoveNext())
				{
					ManagementObject entry = (ManagementObject)this.mgmtObjEnumerator.Current;
					result = new CBEventLogEntry(logCfg.Name, entry, this.isSecurityLog);
				}

				return result;
			}
			else if (this.drsEnumerator != null)
			{
				if (this.drsEnumerator.MoveNext())
					result = (CBEventLogEntry)((DataRow)this.drsEnumerator.Current)["entry"];

				return result;
			}

			return null;
		}

		protected override void SaveToHistory(MonitorResult result)
		{
			try
			{
				if (typeCfg.RetainHistory)
				{
					// Inside SetResultItem only the changed log's item is appended; otherwise the
					// whole result is.
					if (lastResultItem != null)
						EventLogMonitorHistoryFactory.Create(this, this).Append(lastResultItem);

					else
						EventLogMonitorHistoryFactory.Create(this, this).Append(result);
				}
			}
			catch (Exception e)
			{
				// History failures are reported as status and never propagate.
				Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, e.Message));
			}
		}

		protected override MonitorActionData CreateCompleteActionData(MonitorResult result)
		{
			return new MonitorActionData(this, result);
		}


		protected override MonitorActionData CreateErrorActionData(MonitorResult result)
		{
			return new MonitorActionData(this, result);
		}

		protected override HtmlTemplateCfg GetCompleteHtmlTemplate()
		{
			return null;
		}

		public override void Status(Priority pri, string msg)
		{
			// While a log is being downloaded, messages are routed through LogStatus so they carry
			// that log's config text.
			if (logCfg != null)
			{
				LogStatus(pri, msg, logCfg);
				return;
			}

			base.Status(pri, msg);
		}

		void LogStatus(Priority pri, string msg, Templates.LogMonitors.EventLog.Monitor.LogCfg logCfg)
		{
			// The message becomes "<log config> - <message>" before reaching the base status.
			msg = string.Format("{0} - {1}", logCfg, msg);
			base.Status(pri, msg);
		}
		#endregion
	}
}
