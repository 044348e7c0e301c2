/*
 * Holds the persisted state of one event log monitor for a host and template, and runs its
 * time-based less-than rules. It keeps one LogCfgFilterImpls per configured log, guarded by a lock
 * on that list. SynchronizeObjectPointer rebuilds the list from the host and template objects
 * currently in dats. OnTimerCallback takes the state lock, resyncs, checks that the host and
 * template are enabled and assigned, then folds each log's strongest rule status into a new
 * result, which it saves, records in history and publishes. ClearMonitorState resets failing
 * per-log items to Clear and records them in the collection history.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using ServerManager.Lib.Dat;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor
{
	//-------------------------------------------------------------------
	public class StateDat : BaseLockStateDat, ITimerCallback
	{
		//---------------------------------------------------------------

		const byte VERSION_1 = 1;

		//---------------------------------------------------------------

		private List<LogCfgFilterImpls> logCfgFilterImplss = new List<LogCfgFilterImpls>();

		//---------------------------------------------------------------

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg)
		{
		}
		//---------------------------------------------------------------

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br)
		{
		}

		//---------------------------------------------------------------

		protected override void Initialize()
		{
			// This is the result type for the monitor; ReadResult builds the same type when state
			// is read back.
			result = new EventLogMonitorResult();
		}

		//---------------------------------------------------------------
		public override void ClearMonitorState(DateTime now, string message, IStatus observer)
		{
			// A null log name means every log's item is eligible to be cleared.
			ClearMonitorState(now, null, message, observer);
		}
		//---------------------------------------------------------------
		public override MonitorResult ClearMonitorState(DateTime now, string logName, string message, IStatus observer)
		{
			List<EventLogMonitorResultItem> reportItems = new List<EventLogMonitorResultItem>();

			EventLogMonitorResult newResult = new EventLogMonitorResult(now);
			newResult.EndTime = now;

			// When the state cannot be opened for writing, nothing changes and the current result
			// is returned.
			if (OpenForWrite())
			{
				lastTimeStateCleared = now.Ticks;

				#region Update last state to ok results items

				dropNextRecoveryAction = false;

				EventLogMonitorResult result = (EventLogMonitorResult)this.result;

				List<EventLogMonitorResultItem> oldItems = new List<EventLogMonitorResultItem>();

				// Items are cloned so the previous result is left as it was; every item is carried
				// over, and only matching items above OK are changed.
				foreach (EventLogMonitorResultItem item in result.Items)
				{
					EventLogMonitorResultItem clonedItem = new EventLogMonitorResultItem(item);
					oldItems.Add(clonedItem);

					if (clonedItem.MonitorState > MonitorStates.OK)
					{
						// Example: with item A in error, item B OK and logName "A", only A becomes
						// Clear with the message; with a null logName, every item above OK would
						// be cleared.
						if (string.IsNullOrEmpty(logName) || clonedItem.Key == logName)
						{
							clonedItem.StartTime = now;
							clonedItem.EndTime = now;
							clonedItem.MonitorState = MonitorStates.Clear;
							clonedItem.Message = message;

							reportItems.Add(clonedItem);
						}
					}

					newResult.Add(clonedItem);
				}

				newResult.SetMonitorState();

				// With no items there is nothing to roll up, so the overall state is set to Clear
				// directly.
				if (newResult.ResultItems == null || newResult.ResultItems.Length == 0)
				{
					newResult.MonitorState = MonitorStates.Clear;
					newResult.Message = message;
				}

				this.result = newResult;

				#endregion

				#region Close

				// Closed before the history is written and subscriptions run.
				Close();

				#endregion

				#region Append History

				ICollectionMonitorHistory collHist = HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);

				foreach (EventLogMonitorResultItem ri in reportItems)
				{
					// Only the items that were actually cleared are logged.
					collHist.Log(ri.Key, MonitorStates.Clear, message);
				}

				#endregion

				#region Publish

				MonitorCompleteSubscriptions.Fire(this);

				#endregion
			}

			return (EventLogMonitorResult)this.result;
		}
		//---------------------------------------------------------------
		protected override byte Version
		{
			get { return VERSION_1; }
		}
		//---------------------------------------------------------------
		public override DatFileTypes FileType
		{
			get { return DatFileTypes.EventLogMonitorStateDat; }
		}
		//---------------------------------------------------------------
		protected override MonitorResult ReadResult(BinaryReader br)
		{
			return new EventLogMonitorResult(br);
		}
		#region LogCfgFilterImpls

		public LogCfgFilterImpls GetLogCfgFilterImpls(LogCfg logCfg)
		{
			// Matches on name only and returns null if no held log has that name.
			lock (logCfgFilterImplss)
			{
				LogCfgFilterImpls existingLogCfgFilterImpls = null;

				foreach (LogCfgFilterImpls logCfgFilterImpls in logCfgFilterImplss)
				{
					if (logCfgFilterImpls.LogCfg.Name == logCfg.Name)
					{
						existingLogCfgFilterImpls = logCfgFilterImpls;
						break;
					}
				}

				return existingLogCfgFilterImpls;
			}
		}

		#endregion
		#region Timer::OnTimerCallback

		//---------------------------------------------------------------
		public void OnTimerCallback(DateTime dt, IStatus observer)
		{
			// When Lock(false) returns false, another download or monitor run holds the state and
			// this run is skipped. Because the try only starts after a successful Lock, UnLock
			// runs only when the lock was taken.
			if (!Lock(false))
			{
				Status(Priority.Debug, "Download/Monitor in progress...Less than rule execution dropped.");
				return;
			}

			try
			{
				lock (logCfgFilterImplss)
				{
					// Resyncs first so the checks below see the host and template objects
					// currently in dats; the lock taken inside is the same monitor already held
					// here, and C# locks may be re-entered.
					SynchronizeObjectPointer(observer);

					if (false == hostCfg.EnableDisableCfg.Enabled || hostCfg.EnableDisableCfg.Disabled)
					{
						return;
					}

					#region Check template assignment

					if (false == templateCfg.EnableDisableCfg.Enabled || templateCfg.EnableDisableCfg.Disabled)
					{
						return;
					}

					bool templateAssigned = false;
					// The template must appear in the host's assigned template tree, not merely
					// exist.
					foreach (TemplateCfg tcfg in hostCfg.GetAssignedTemplateTree())
					{
						if (tcfg.Id == templateCfg.Id)
						{
							templateAssigned = true;
							break;
						}
					}

					if (false == templateAssigned)
					{
						return;
					}

					#endregion

					foreach (LogCfgFilterImpls logCfgFilterImpls in logCfgFilterImplss)
					{
						#region Invoke less than rules

						// Captured before the rules run and passed to SaveState.
						DateTime now = DateTime.Now;
						MonitorStatus mStatus = logCfgFilterImpls.ExecuteLessThanRules(dt, observer);
						// If ms is null, this means that all the configured less than rules are disabled
						// else analyze the ms to determine whether we need to update the rollup state
						if (mStatus != null)
						{
							#region Update results and save

							EventLogMonitorResult tempResult = (EventLogMonitorResult)this.result;

							if (tempResult == null)
							{
								tempResult = new EventLogMonitorResult();
							}
							else
							{
								// Builds a new result from the current one; that new result is
								// what SaveState receives below.
								tempResult = new EventLogMonitorResult(tempResult);
							}

							EventLogMonitorResultItem tempResultItem = (EventLogMonitorResultItem)tempResult.GetResult(logCfgFilterImpls.LogCfg.Name);

							// A log that was OK and stays OK changes nothing and saves nothing;
							// any other combination, including a return to OK, is recorded.
							if (tempResultItem.MonitorState != MonitorStates.OK || mStatus.MonitorState != MonitorStates.OK)
							{
								// An Initialized placeholder is replaced by a fresh item carrying
								// the log's name before its state is set.
								if (tempResultItem.MonitorState == MonitorStates.Initialized)
								{
									tempResult.RemoveItem(logCfgFilterImpls.LogCfg.Name);
									tempResultItem = new EventLogMonitorResultItem(logCfgFilterImpls.LogCfg.Name);
									tempResult.Add(tempResultItem);
								}

								tempResultItem.MonitorState = mStatus.MonitorState;
								tempResultItem.Message = mStatus.Message;
								tempResultItem.EndTime = tempResultItem.StartTime = DateTime.Now;

								tempResult.Message = null;
								tempResult.SetMonitorState();

								tempResult.EndTime = tempResult.StartTime = DateTime.Now;

							#region Append History

								// A history failure is reported but does not stop the save and
								// publish steps.
								try
								{
									if (templateCfg.BaseCfg.RetainHistory)
									{
										HistoryFactory.Create(hostCfg, templateCfg, this).Append(tempResultItem);
									}
								}
								catch (Exception e)
								{
									Status(Priority.Error, string.Format(Lib.Properties.Resources.STR_UNABLE_TO_SAVE_HISTORY, e.Message));
								}

							#endregion
							#region Save To Disk And Publish

								SaveState(now, tempResult, true);

								// Publishes the host's overall state together with this template's
								// new result state and short message.
								MonitorStateSubscriptions.Fire(new MonitorStateUpdateData(hostCfg.GetMonitorState(),
																						  templateCfg.Id,
																						  tempResult.MonitorState,
																						  tempResult.ShortMessage));

								MonitorCompleteSubscriptions.Fire(this);

							#endregion
							}

							#endregion
						}

						#endregion
					}
				}
			}
			finally
			{
				UnLock();
			}
		}

		//---------------------------------------------------------------
		public void ResetCallbackVariables()
		{
			lock (logCfgFilterImplss)
			{
				foreach (LogCfgFilterImpls logCfgFilterImpls in logCfgFilterImplss)
				{
					logCfgFilterImpls.ResetCallbackVariables();
				}
			}
		}

		//---------------------------------------------------------------
		#endregion
		#region SynchronizeObjectPointer

		public void SynchronizeObjectPointer(IStatus observer)
		{
			lock (logCfgFilterImplss)
			{
				#region Check to see if the assigned hostCfg and/or templateCfg are still valid
				
				HostCfg hostCfg = null;

				// If the host or the template was deleted from dats, all per-log filters are
				// discarded and nothing else is synced.
				if (null == (hostCfg = dats.HostsDat.GetItem(this.hostCfg.Id)))
				{
					logCfgFilterImplss.Clear();
					return;
				}
				
				this.hostCfg = hostCfg;

				TemplateCfg templateCfg = null;

				if (null == (templateCfg = dats.TemplatesDat.GetItem(this.templateCfg.Id)))
				{
					logCfgFilterImplss.Clear();
					return;
				}

				this.templateCfg = templateCfg;

				#endregion

				#region Refresh the id cfgs
				
				// A disabled template keeps its existing per-log entries unchanged and returns
				// before the cast to EventLogMonitorTemplateCfg.
				if (false == this.templateCfg.EnableDisableCfg.Enabled || this.templateCfg.EnableDisableCfg.Disabled)
				{
					return;
				}

				EventLogMonitorTemplateCfg eventLogMonitorTemplateCfg= (EventLogMonitorTemplateCfg)this.templateCfg.BaseCfg;
				
				#region Remove the deleted log cfgs

				List<LogCfgFilterImpls> logCfgFilterImplssToBeRemoved = null;

				// Logs the template no longer contains are collected first and removed after the
				// loop, since a List may not change while it is enumerated.
				foreach (LogCfgFilterImpls logCfgFilterImpls in logCfgFilterImplss)
				{
					if (!eventLogMonitorTemplateCfg.ContainsLog(logCfgFilterImpls.LogCfg.Name))
					{
						if (logCfgFilterImplssToBeRemoved == null)
						{
							logCfgFilterImplssToBeRemoved = new List<LogCfgFilterImpls>();
						}

						logCfgFilterImplssToBeRemoved.Add(logCfgFilterImpls);
					}
				}

				if (logCfgFilterImplssToBeRemoved != null)
				{
					foreach (LogCfgFilterImpls logCfgFilterImplsToBeRemoved in logCfgFilterImplssToBeRemoved)
					{
						logCfgFilterImplss.Remove(logCfgFilterImplsToBeRemoved);
					}
				}

				#endregion
				#region Synchronize the rest, or add new log cfg

				foreach (LogCfg logCfg in eventLogMonitorTemplateCfg.LogCfgs)
				{
					bool exists = false;
					foreach(LogCfgFilterImpls logCfgFilterImpls in logCfgFilterImplss)
					{
						// Matches on both IsMsAppLog and Name. An existing entry is repointed;
						// otherwise a new LogCfgFilterImpls is created with this as its status
						// observer.
						if (logCfgFilterImpls.LogCfg.IsMsAppLog == logCfg.IsMsAppLog && logCfgFilterImpls.LogCfg.Name == logCfg.Name)
						{
							logCfgFilterImpls.SynchronizeObjectPointer(this.hostCfg, this.templateCfg, logCfg, this);
							exists = true;
							break;
						}
					}
					if (!exists)
					{
						logCfgFilterImplss.Add(new LogCfgFilterImpls(dats, this.hostCfg, this.templateCfg, logCfg, this));
					}
				}
				#endregion

				#endregion
			}
		}

		#endregion
		//---------------------------------------------------------------
	}
}
