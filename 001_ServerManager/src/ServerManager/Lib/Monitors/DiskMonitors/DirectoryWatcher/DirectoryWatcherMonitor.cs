/*
 * Watches configured directories for file system changes, keeping one FileSystemWatcher per
 * watched path (subdirectories included when enabled) in the monitors dictionary. Start and
 * Refresh queue SynchronizeSubscriptions on the thread pool, and Execute runs it inline; it
 * reconciles the watchers with the configured directories, records an OK or Error item per
 * directory in a copy of the stored result, saves it and fires error actions. Watcher callbacks
 * filter events by change type and exclusion rules and queue HandleWatcherEvent, which adjusts
 * subdirectory watchers and, for names passing the masks, marks the raising directory's item
 * Warning and fires trigger actions. SynchronizeSubscriptions, HandleWatcherEvent and SignalStop
 * all hold synchObject while touching the dictionary and the state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.History;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher
{

	/// <summary>
	/// One watched directory; Directory is also its key in the monitors dictionary.
	/// </summary>
	public class DWData
	{
		public String Directory;
		public FileSystemWatcher Watcher;
	}

	/// <summary>
	/// Snapshot of one watcher event handed to the thread pool; the Old fields are filled only for
	/// renames, and Sender later identifies which watcher raised it.
	/// </summary>
	public class DWCBData
	{
		public WatcherChangeTypes ChangeType;
		public String Name;
		public String FullPath;
		public String OldName;
		public String OldFullPath;
		public Object Sender;
	}

	public class DirectoryWatcherMonitor : BaseMonitor
	{

		private StateDat state;
		private DirectoryWatcherTemplateCfg typeCfg = null;
		private Object synchObject = new Object();
		/// <summary>
		/// Keyed by full directory path with the default ordinal comparer, so paths differing only
		/// in case are separate entries.
		/// </summary>
		private Dictionary<string, DWData> monitors = new Dictionary<string, DWData>();
		/// <summary>
		/// Working copy rebuilt from state.Result on each synchronization; it is null only before
		/// the first one.
		/// </summary>
		private DirectoryWatcherResult result = null;
		/// <summary>
		/// Compiled from the mask lists and rebuilt only when Initialize sees a different config
		/// object.
		/// </summary>
		private Regex regExMasks = null;
		private Regex regExExclusionMasks = null;

		public DirectoryWatcherMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) :
				base(hostCfg, templateCfg, startDateTime, observer)

		{
			this.state = (StateDat)TemplateFactory.GetState(hostCfg, templateCfg);
			Initialize(false);
		}

		protected override void Initialize(bool controlThread)
		{
			bool caseChanged = false;
			// When the template's config object is unchanged, the compiled regexes are kept as
			// they are.
			if (typeCfg == null || typeCfg != (DirectoryWatcherTemplateCfg)templateCfg.BaseCfg)
			{
				caseChanged = true;
			}
			typeCfg = (DirectoryWatcherTemplateCfg)templateCfg.BaseCfg;
			if (caseChanged)
			{
				LoadRegExValues();
			}
		}

		#region State

		protected override MonitorStates GetMonitorState()
		{
			return state.MonitorState;
		}

		public override void ClearMonitorState(DateTime now)
		{
			// Warning and Critical are cleared with the trigger-action rules, Error with the
			// error-action rules; any other state is left alone.
			switch (state.MonitorState)
			{
				case MonitorStates.Warning:
				case MonitorStates.Critical:
					{
						ClearMonitorState(typeCfg.TriggerActionsCfg.ActionRulesCfg, state, now);
						break;
					}
				case MonitorStates.Error:
					{
						ClearMonitorState(typeCfg.ErrorActionsCfg.ActionRulesCfg, state, now);
						break;
					}
			}
		}

		#endregion

		#region Refresh

		public override void Refresh(DateTime now)
		{
			base.Refresh(now);
			// No resync is queued after a stop; the queued method also checks signalStop itself
			// because earlier work may run late.
			if (signalStop)
			{
				return;
			}
			ThreadPool.QueueUserWorkItem(new WaitCallback(SynchronizeSubscriptions));
		}

		#endregion

		#region SignalStop

		public override void SignalStop()
		{
			base.SignalStop();
			// Holding the lock keeps HandleWatcherEvent and SynchronizeSubscriptions from running
			// while watchers are disabled and the dictionary is cleared.
			lock (synchObject)
			{
				foreach (DWData mi in monitors.Values)
				{
					if (mi.Watcher.EnableRaisingEvents)
					{
						Status(Priority.Info, String.Format("'{0}' - Stopping...", mi.Directory));
						mi.Watcher.EnableRaisingEvents = false;
					}
				}
				monitors.Clear();
				Status(Priority.Info, "Shutdown");
				observer.Complete(this);
				isRunning = false;
			}
		}

		#endregion

		#region Start

		public override void Start()
		{
			Status(Priority.Info, "Queuing...");
			ThreadPool.QueueUserWorkItem(new WaitCallback(SynchronizeSubscriptions));
			// isRunning turns true at once, before the queued synchronization has run.
			isRunning = true;
		}

		#endregion

		#region Execute

		/// <summary>
		/// The watcher reacts to file system events; running it now re-synchronizes its watchers
		/// with the configured directories and returns the result they keep in the state.
		/// </summary>
		public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime)
		{
			// Only a boolean false marks an asynchronous call; null or any non-bool value counts
			// as synchronous, e.g. e = null gives true.
			bool synchronousCall = !(e is bool) || (bool)e;
			SynchronizeSubscriptions(null);
			// state.Result is read only after the synchronization has run.
			MonitorResult r = state.Result;
			if (synchronousCall && saveStateAndFireActions) observer.Complete(this);
			return r;
		}

		#endregion

		#region Event Handlers

		private void watcher_Changed(object sender, FileSystemEventArgs e)
		{
			try
			{
				// Changed, Created and Deleted pass only when their config flag is set; any other
				// change type is dropped here.
				switch (e.ChangeType)
				{
					case WatcherChangeTypes.Changed:
						{
							if (!typeCfg.WatchChange)
							{
								return;
							}
							break;
						}
					case WatcherChangeTypes.Created:
						{
							if (!typeCfg.WatchCreate)
							{
								return;
							}
							break;
						}
					case WatcherChangeTypes.Deleted:
						{
							if (!typeCfg.WatchDelete)
							{
								return;
							}
							break;
						}
					default:
						{
							return;
						}
				}
				// Exclusion rules are checked on the watcher's callback thread, so excluded paths
				// never reach the queue.
				if (IgnoreWatcherEvent(e.FullPath))
				{
					return;
				}
				DWCBData dwcbData = new DWCBData();
				dwcbData.Sender = sender;
				dwcbData.ChangeType = e.ChangeType;
				dwcbData.Name = e.Name;
				dwcbData.FullPath = e.FullPath;
				// The callback itself takes no lock; the queued handler waits on synchObject
				// instead.
				ThreadPool.QueueUserWorkItem(new WaitCallback(HandleWatcherEvent), dwcbData);
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		private void watcher_Renamed(object sender, RenamedEventArgs e)
		{
			try
			{
				// With WatchRename off the whole event is dropped, including the subdirectory
				// watcher updates HandleWatcherEvent would make.
				if (typeCfg.WatchRename)
				{
					if (IgnoreWatcherEvent(e.FullPath))
					{
						return;
					}
					DWCBData dwcbData = new DWCBData();
					dwcbData.Sender = sender;
					dwcbData.ChangeType = e.ChangeType;
					dwcbData.Name = e.Name;
					dwcbData.FullPath = e.FullPath;
					dwcbData.OldName = e.OldName;
					dwcbData.OldFullPath = e.OldFullPath;
					ThreadPool.QueueUserWorkItem(new WaitCallback(HandleWatcherEvent), dwcbData);
				}
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		private void HandleWatcherEvent(object userParam)
		{
			try
			{
				lock (synchObject)
				{
					DWCBData dwcbData = (DWCBData)userParam;
					String nameToCheck;
					DirectoryInfo di = new DirectoryInfo(dwcbData.FullPath);
					// In this branch the last path segment is the name checked, and the switch
					// only changes watchers for a path that is, or was, watched or that exists as
					// a directory.
					if (di.FullName == dwcbData.FullPath)
					{
						nameToCheck = di.Name;
						switch (dwcbData.ChangeType)
						{
							case WatcherChangeTypes.Created:
								{
									// MonitorSubDirectory skips paths already watched, so a
									// repeated Created event adds nothing.
									if (typeCfg.IncludeSubDirectories && di.Exists)
									{
										MonitorSubDirectory(di);
									}
									break;
								}
							case WatcherChangeTypes.Deleted:
								{
									// Stops the watcher for this path and for every watched path
									// beneath it.
									if (monitors.ContainsKey(dwcbData.FullPath))
									{
										StopMonitoringSubDirectory(dwcbData.FullPath);
									}
									break;
								}
							case WatcherChangeTypes.Renamed:
								{
									// A renamed directory loses the watchers under its old path
									// and, if it still exists, is watched again under its new one.
									if (monitors.ContainsKey(dwcbData.OldFullPath))
									{
										StopMonitoringSubDirectory(dwcbData.OldFullPath);
									}
									if (typeCfg.IncludeSubDirectories && di.Exists)
									{
										MonitorSubDirectory(di);
									}
									break;
								}
						}
					}
					else
					{
						FileInfo fi = new FileInfo(dwcbData.FullPath);
						nameToCheck = fi.Name;
					}
					// A null or empty mask list lets every name through; otherwise the name must
					// match the include masks and must not match the exclusion masks.
					if ((typeCfg.Masks == null || typeCfg.Masks.Count == 0 || regExMasks.IsMatch(nameToCheck)) &&
							(typeCfg.ExclusionMasks == null || typeCfg.ExclusionMasks.Count == 0 || !regExExclusionMasks.IsMatch(nameToCheck)))
					{
						String detail;
						if (dwcbData.ChangeType == WatcherChangeTypes.Renamed)
						{
							detail = String.Format("\"{0}\" {1}  New name: \"{2}\"", dwcbData.OldFullPath, dwcbData.ChangeType.ToString(), dwcbData.FullPath);
						}
						else
						{
							detail = String.Format("\"{0}\" {1}", dwcbData.FullPath, dwcbData.ChangeType.ToString());
						}
						Status(Priority.Notice, detail);
						// Only the watcher that raised the event is matched, and the break below
						// stops after it.
						foreach (DWData mi in monitors.Values)
						{
							if (mi.Watcher == dwcbData.Sender)
							{
								// Works on a copy so state.Result is not changed until SaveState
								// stores the new result.
								DirectoryWatcherResult copyResult = new DirectoryWatcherResult((ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher.DirectoryWatcherResult)state.Result);
								DirectoryWatcherResultItem resultItem = (DirectoryWatcherResultItem)copyResult.GetResult(mi.Directory);
								resultItem.MonitorState = MonitorStates.Warning;
								resultItem.Message = detail;
								resultItem.Data = dwcbData;
								resultItem.StartTime = DateTime.Now;
								resultItem.EndTime = resultItem.StartTime;
								copyResult.RemoveItem(mi.Directory);
								copyResult.Add(resultItem);
								copyResult.ItemResult = resultItem;
								copyResult.EndTime = resultItem.EndTime;
								copyResult.SetMonitorState();
								DirectoryWatcherActionData actionData = new DirectoryWatcherActionData(this, copyResult);
								FireTriggerActions(actionData);
								// Trigger actions fire before the state is saved, and the save is
								// marked as having pending actions.
								SaveState(state, copyResult, true, false);
								NotifyListeners(templateCfg, copyResult.MonitorState, copyResult.ShortMessage);
								// A second result holding only the changed item is sent to
								// listeners alongside the full copy.
								DirectoryWatcherResult result = new DirectoryWatcherResult();
								result.Add(resultItem);
								result.EndTime = resultItem.EndTime;
								result.SetMonitorState();
								NotifyListeners(state, result);
								break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		#endregion

		#region Private

		private bool IgnoreWatcherEvent(String fullPath)
		{
			if (typeCfg.DirectoriesCfg.Exclude(fullPath))
			{
				Status(Priority.Debug, String.Format("Ignoring update per exclusion rules.  Full Path: {0}", fullPath));
				return true;
			}
			return false;
		}

		private void LoadRegExValues()
		{
			regExMasks = CBFile.CreateRegEx(typeCfg.Masks);
			regExExclusionMasks = CBFile.CreateRegEx(typeCfg.ExclusionMasks);
		}

		private void MonitorSubDirectory(DirectoryInfo di)
		{
			if (!monitors.ContainsKey(di.FullName))
			{
				try
				{
					DWData dwData = new DWData();
					dwData.Directory = di.FullName;
					dwData.Watcher = new FileSystemWatcher(di.FullName);
					// 64 * 1024 = 65,536 bytes, above the 8 KB default, so more events fit before
					// the watcher's buffer overflows.
					dwData.Watcher.InternalBufferSize = 64 * 1024;
					dwData.Watcher.Changed += watcher_Changed;
					dwData.Watcher.Created += watcher_Changed;
					dwData.Watcher.Deleted += watcher_Changed;
					dwData.Watcher.Renamed += watcher_Renamed;
					// Events raised before the Add below still queue behind synchObject, which
					// every caller of this method already holds.
					dwData.Watcher.EnableRaisingEvents = true;
					monitors.Add(di.FullName, dwData);
					Status(Priority.Info, String.Format("Monitoring sub-directory '{0}'...", di.FullName));
					// Each recursive call has its own try, so a failing subdirectory does not stop
					// its siblings; a failure in GetDirectories here leaves this watcher in place.
					foreach (DirectoryInfo subdi in di.GetDirectories())
					{
						MonitorSubDirectory(subdi);
					}
				}
				catch (Exception ex)
				{
					Status(Priority.Error, String.Format("Unable to monitor '{0}'.  {1}", di.FullName, ex.Message));
				}
			}
		}

		private void StopMonitoringSubDirectory(String path)
		{
			// Matches are collected first because the dictionary cannot be changed while it is
			// enumerated.
			List<DWData> targetMonitors = new List<DWData>();
			foreach (DWData mi in monitors.Values)
			{
				if (mi.Directory == path)
				{
					targetMonitors.Add(mi);
					continue;
				}
				if (mi.Directory.StartsWith(path))
				{
					// The next character must be a backslash: for path C:\Data, C:\Data\Sub is
					// removed but C:\DataOld is kept; equal paths were handled above, so the index
					// is in range.
					if (mi.Directory[path.Length] == '\\')
					{
						targetMonitors.Add(mi);
						continue;
					}
				}
			}
			foreach (DWData mi in targetMonitors)
			{
				mi.Watcher.EnableRaisingEvents = false;
				monitors.Remove(mi.Directory);
				Status(Priority.Info, String.Format("Stopped monitoring sub-directory '{0}'.", mi.Directory));
			}
		}

		private void SynchronizeSubscriptions(Object userData)
		{
			lock (synchObject)
			{
				// Work queued before SignalStop can start afterwards, so the flag is checked again
				// under the lock.
				if (signalStop)
				{
					return;
				}
				try
				{
					bool fireErrorActions = false;
					bool pendingErrorActions = false;
					bool saveRequired = false;
					bool changesOccurred = false;

					// Before the first synchronization the stored result is replaced with an empty
					// one, dropping items saved by an earlier run.
					if (result == null)
					{
						state.Result = new DirectoryWatcherResult();
					}
					// Changes go into this copy; state is updated only when it is saved below.
					result = new DirectoryWatcherResult((DirectoryWatcherResult)state.Result);

					// Directory resolution and watcher creation run inside the Impersonation scope
					// built from hostCfg.
					using (Impersonation impersonation = new Impersonation(hostCfg))
					{

						List<String> resolvedPaths = typeCfg.DirectoriesCfg.GetConfiguredDirectories(hostCfg);

						List<DWData> monitorsToRemove = null;
						foreach (DWData mi in monitors.Values)
						{
							bool exists = false;
							foreach (String dir in resolvedPaths)
							{
								// A watcher is kept only if its path equals a configured directory
								// or, with IncludeSubDirectories, lies beneath one, and the
								// directory still exists.
								if (dir == mi.Directory)
								{
									exists = Directory.Exists(mi.Directory);
									break;
								}
								if (typeCfg.IncludeSubDirectories)
								{
									if (mi.Directory.StartsWith(dir))
									{
										// For configured D:\Logs, D:\Logs\App passes because the
										// character after the prefix is a separator, while
										// D:\LogsOld fails; a configured path ending in a
										// separator passes on the prefix alone.
										if (mi.Directory[dir.Length] == '\\' || mi.Directory[dir.Length] == Path.DirectorySeparatorChar || dir.EndsWith("\\") || dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
										{
											exists = Directory.Exists(mi.Directory);
											break;
										}
									}
								}
							}
							if (!exists)
							{
								if (monitorsToRemove == null)
								{
									monitorsToRemove = new List<DWData>();
								}
								monitorsToRemove.Add(mi);
							}
						}

						if (monitorsToRemove != null)
						{
							// Removed after the scan ends, and their result items are dropped so
							// they no longer count toward the overall state.
							foreach (DWData mi in monitorsToRemove)
							{
								mi.Watcher.EnableRaisingEvents = false;
								monitors.Remove(mi.Directory);
								result.RemoveItem(mi.Directory);
								Status(Priority.Notice, String.Format("'{0}' - Shutdown.", mi.Directory));
								saveRequired = true;
								changesOccurred = true;
							}
						}

						foreach (String dir in resolvedPaths)
						{
							// A newly watched directory gets a fresh OK item, replacing any
							// earlier item for it, including an Error one.
							if (!monitors.ContainsKey(dir))
							{
								try
								{
									DWData mi = new DWData();
									mi.Directory = dir;
									mi.Watcher = new FileSystemWatcher(dir);
									mi.Watcher.InternalBufferSize = 64 * 1024;
									mi.Watcher.Changed += watcher_Changed;
									mi.Watcher.Created += watcher_Changed;
									mi.Watcher.Deleted += watcher_Changed;
									mi.Watcher.Renamed += watcher_Renamed;
									mi.Watcher.EnableRaisingEvents = true;
									monitors.Add(dir, mi);
									DirectoryWatcherResultItem resultItem = new DirectoryWatcherResultItem(dir);
									resultItem.MonitorState = MonitorStates.OK;
									resultItem.EndTime = resultItem.StartTime;
									result.RemoveItem(dir);
									result.Add(resultItem);
									saveRequired = true;
									changesOccurred = true;
									Status(Priority.Info, String.Format("Monitoring '{0}'...", dir));
									if (typeCfg.IncludeSubDirectories)
									{
										DirectoryInfo di = new DirectoryInfo(dir);
										foreach (DirectoryInfo subdi in di.GetDirectories())
										{
											MonitorSubDirectory(subdi);
										}
									}
								}
								catch (Exception ex)
								{
									// With IgnoreDirectoryNotFoundErrors set, any exception here
									// is dropped silently, not only directory-not-found.
									if (!typeCfg.DirectoriesCfg.IgnoreDirectoryNotFoundErrors)
									{
										DirectoryWatcherResultItem resultItem = ((DirectoryWatcherResultItem)result.GetResult(dir));
										// Only the move into Error is reported, saved and acted
										// on; repeated failures of an item already in Error change
										// nothing.
										if (resultItem.MonitorState != MonitorStates.Error)
										{
											Status(Priority.Error, String.Format("Unable to monitor '{0}'.  {1}", dir, ex.Message));
											resultItem = new DirectoryWatcherResultItem(dir);
											resultItem.MonitorState = MonitorStates.Error;
											resultItem.Exception = ex;
											result.RemoveItem(dir);
											result.Add(resultItem);
											saveRequired = true;
											pendingErrorActions = true;
											// Suppressed actions still fire when the new Error
											// state is higher than the stored state, e.g. a
											// monitor currently OK.
											if (!typeCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions || state.MonitorState < resultItem.MonitorState)
											{
												Status(Priority.Debug, "Firing actions...");
												fireErrorActions = true;
											}
										}
									}
								}
							}
						}
					}
					result.SetMonitorState();

					ActionSuppressionReaons suppressionReason = ActionSuppressionReaons.None;

					if (saveRequired)
					{
						// Warning and above are saved through SaveTriggerState, which reports why
						// actions are suppressed; below that, suppressionReason stays None.
						if (result.MonitorState >= MonitorStates.Warning)
						{
							suppressionReason = SaveTriggerState(state, result, fireErrorActions, false);
						}
						else
						{
							SaveState(state, result, fireErrorActions, false);
						}
					}

					// Listeners are told about any change, not only errors.
					if (fireErrorActions || changesOccurred || pendingErrorActions)
					{
						DirectoryWatcherActionData actionData = new DirectoryWatcherActionData(this, result);
						switch (result.MonitorState)
						{
							case MonitorStates.Error:
								{
									if (fireErrorActions)
									{
										// Error actions fire, and the hierarchy is told the
										// monitor triggered, only when the host or group is not
										// already triggered.
										switch (suppressionReason)
										{
											case ActionSuppressionReaons.HostIsTriggered:
												{
													Status(Priority.Notice, "Suppressing actions.  Host state is higher or equal to monitor state.");
													break;
												}
											case ActionSuppressionReaons.GroupIsTriggered:
												{
													Status(Priority.Notice, "Suppressing actions.  Group state is higher or equal to monitor state.");
													break;
												}
											default:
												{
													FireErrorActions(actionData);
													HierarchyHelper.MonitorTriggered(this);
													break;
												}
										}
									}
									NotifyListeners(actionData);
									break;
								}
							default:
								{
									NotifyListeners(actionData);
									break;
								}
						}
						// SaveToHistory leaves LastHistoryResult null when nothing changed, so
						// listeners then receive only the state.
						if (state.LastHistoryResult == null)
						{
							NotifyListeners(state);
						}
						else
						{
							NotifyListeners(state, state.LastHistoryResult);
						}
					}
				}
				catch (Exception ex)
				{
					Logger.LogUnhandledException(ex);
				}
			}
		}

		protected override void SaveState(BaseMonitorStateDat state, MonitorResult result, bool pendingActions, bool updateNextTime)
		{
			// After a stop neither history nor state is written.
			if (signalStop)
			{
				return;
			}
			SaveToHistory(result);
			// History is appended before the state is stored.
			state.SaveState(DateTime.Now, new DateTime(), result, pendingActions, true);
		}

		protected override void SaveToHistory(MonitorResult result)
		{
			try
			{
				if (typeCfg.RetainHistory)
				{
					DirectoryWatcherResult saveResult = (DirectoryWatcherResult)result;
					// ItemResult is set only by HandleWatcherEvent, so a single-event result is
					// appended as one history item.
					if (saveResult.ItemResult != null)
					{
						ICollectionMonitorHistory historyFactory = DirectoryWatcherHistoryFactory.Create(this, this);
						historyFactory.Append(saveResult.ItemResult);
						state.LastHistoryResult = new DirectoryWatcherResultItem(saveResult.ItemResult);
					}
					else
					{
						// Items whose state and SaveMessage match the stored item with the same
						// key are dropped: stored A OK, B Error and new A OK, B OK leave only B.
						saveResult = new DirectoryWatcherResult(saveResult);
						foreach (DirectoryWatcherResultItem saveResultItem in saveResult.ResultItems)
						{
							foreach (DirectoryWatcherResultItem resultItem in ((DirectoryWatcherResult)state.Result).Items)
							{
								if (resultItem.Key == saveResultItem.Key)
								{
									if (resultItem.MonitorState == saveResultItem.MonitorState && resultItem.SaveMessage == saveResultItem.SaveMessage)
									{
										saveResult.RemoveItem(saveResultItem);
									}
									break;
								}
							}
						}
						saveResult.SetMonitorState();
						// An OK result with no remaining items writes no history entry.
						if (saveResult.MonitorState == MonitorStates.OK && saveResult.Items.Count == 0)
						{
							saveResult = null;
						}
						else
						{
							ICollectionMonitorHistory historyFactory = DirectoryWatcherHistoryFactory.Create(this, this);
							historyFactory.Append(saveResult);
						}
						state.LastHistoryResult = saveResult;
					}
				}
			}
			catch (Exception ex)
			{
				// History failures are only reported, so SaveState still stores the state
				// afterwards.
				Status(Priority.Error, String.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
			}
		}

		#endregion

		#region Action Methods

		private void FireTriggerActions(DirectoryWatcherActionData actionData)
		{
			// Trigger actions use the DirectoryWatcher HTML template from the common templates.
			typeCfg.TriggerActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.DirectoryWatcher, this);
		}

		private MonitorActionData CreateRecoveryActionData(DirectoryWatcherResult result)
		{
			MonitorActionData actionData = new MonitorActionData(this);
			actionData.MonitorState = result.MonitorState;
			actionData.ShortMessage = result.Message;
			actionData.Message = String.Format("The '{0}' monitor for '{1}' has recovered.", templateCfg.Name, hostCfg.LongDisplay);
			return actionData;
		}

		#endregion

	}

}
