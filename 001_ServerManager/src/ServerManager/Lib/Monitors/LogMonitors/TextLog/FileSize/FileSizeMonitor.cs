/*
 * Measures the size of every file matched by the template's masks and raises an alert when a file
 * is over a maximum size or has changed too much since the last run. The public Execute calls the
 * private Execute, which opens either an SFTP client or an impersonation for the host and builds
 * one result item per file through GetResultItem. Each item is compared with the same file's item
 * in the saved state, so the size change is measured between consecutive runs. Execute then saves
 * state and fires recovery, critical or error actions. The fileName and maskCfg fields are set
 * only while a file or mask is being scanned, so Status can prefix its messages with them.
 */
using System;
using System.IO;
using Renci.SshNet.Sftp;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize
{
	public class FileSizeMonitor : BaseMonitor
	{
		private FileSizeTemplateCfg typeCfg;
		private StateDat state;

		private string fileName;
		private MaskCfg maskCfg;
		private Renci.SshNet.SftpClient sftpClient;
		private Impersonation imp;

		/// <summary>
		/// Initialize(false) runs before any Execute call, so typeCfg and state are loaded when the
		/// monitor is built.
		/// </summary>
		public FileSizeMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base(hostCfg, templateCfg, startDateTime, observer)
		{
			Initialize(false);
		}

		/// <summary>
		/// Reloads the typed template settings and the saved state for this host and template, then
		/// resets the execution interval.
		/// </summary>
		protected override void Initialize(bool controlThread)
		{
			typeCfg = (FileSizeTemplateCfg)templateCfg.BaseCfg;
			state = (StateDat)TemplateFactory.GetState(hostCfg, templateCfg);
			SetIntervalTicks(controlThread);
		}

		protected override MonitorStates GetMonitorState()
		{
			return state.MonitorState;
		}

		protected override long GetNextTimeToExecute()
		{
			return state.NextTimeExecute;
		}

		/// <summary>
		/// A Warning is cleared with the critical action rules, the same as Critical, because this
		/// monitor fires critical actions for both states; any other state leaves nothing to clear.
		/// </summary>
		public override void ClearMonitorState(DateTime now)
		{
			switch(state.MonitorState)
			{
				case MonitorStates.Error:
					ClearMonitorState(typeCfg.ErrorActionsCfg.ActionRulesCfg, state, now);
					break;
				case MonitorStates.Warning:
				case MonitorStates.Critical:
					ClearMonitorState(typeCfg.CriticalActionsCfg.ActionRulesCfg, state, now);
					break;
			}
		}

		/// <summary>
		/// Runs one scan and turns its outcome into state changes and actions. An item-level alert
		/// reaches the inner catch by rethrowing result.Exception, so the success path is taken
		/// only when the scan raised nothing. Any exception escaping both paths is logged by the
		/// outer catch, and the result is still returned.
		/// </summary>
		public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime)
		{
			FileSizeResult result = new FileSizeResult();

			try
			{
				if (saveStateAndFireActions) MonitorStateSubscriptions.Fire(hostCfg, templateCfg, state.MonitorState, true);

				bool auto = true;
				// When e is not a bool, auto stays true; auto decides whether observer.Complete is
				// called on every exit.
				if (e is bool) auto = (bool)e;

				try
				{
					Status(Priority.Debug, "Executing...");

					result = Execute();
					if (result.Exception != null) throw result.Exception;

					result.MonitorState = MonitorStates.OK;
					result.EndTime = DateTime.Now;

					if (saveStateAndFireActions)
					{
						MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);
						bool recovered = false;
						bool stateCleared = false;

						// An OK state matches no case, so a run that was already OK builds no
						// recovery data and notifies no listeners.
						switch(state.MonitorState)
						{
							case MonitorStates.Disabled:
							case MonitorStates.Initialized:
							case MonitorStates.Clear:
								//If it is the initialize state, mark them as Recovered anyway in case we
								//missed a critical or warning alert.  For example, if a server restarts while
								//our monitor is in a warning or critical state.  This will help prevent stranded 
								//alerts.
								stateCleared = true;
								break;
							case MonitorStates.Warning:
							case MonitorStates.Critical:
							case MonitorStates.Error:
								recovered = true;
								break;
						}

						// The flag is read before SaveState runs, so the decision uses its value
						// as it stood before this run's state was saved.
						bool dropNextRecoveryAction = state.DropNextRecoveryAction;

						SaveState(state, result, recovered, updateNextTime);

						if (recovered || stateCleared)
						{
							MonitorActionData actionData = CreateRecoveryActionData(result);

							if (recovered)
							{
								if (dropNextRecoveryAction)
								{
									Status(Priority.Notice, Resources.STR_SUPPRESSING_RECOVERY_ACTIONS);
								}
								else
								{
									FireRecoveryActions(actionData);
								}

								HierarchyHelper.MonitorRecovered(this);
							}

							NotifyListeners(actionData);
						}
					}
					if (auto) observer.Complete(this);
				}
				catch(Exception ex)
				{
					//Shutting down... exit quietly...
					if (CheckIsShuttingDown(result, auto)) return result;

					if (CheckIsTargetShuttingDown(ex, result, auto)) return result;

					// With result.Exception already set, the result came back from the scan with
					// its own monitor state and message, so only the end time is filled in.
					CheckManagementScope(ex);

					if (result.Exception == null)
					{
						Status(Priority.Error, ex.Message);
						result.Exception = ex;
					}
					else
					{
						result.EndTime = DateTime.Now;
					}

					MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);

					if (signalStop)
					{
						if (auto) observer.Complete(this);
						return result;
					}

					bool fireDelegate = false;
					bool factoryCall = false;

					// Actions fire either when the matching rules do not suppress them, or when
					// state.ShouldTrigger still allows this result; a suppressed result is passed
					// to listeners only if its message differs from the saved one.
					if (saveStateAndFireActions)
					{
						bool suppressActions = false;
						switch(result.MonitorState)
						{
							case MonitorStates.Warning:
							case MonitorStates.Critical:
								suppressActions = typeCfg.CriticalActionsCfg.ActionRulesCfg.SuppressActions;
								break;
							case MonitorStates.Error:
								suppressActions = typeCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions;
								break;
						}

						if (!suppressActions || state.ShouldTrigger(result))
						{
							Status(Priority.Notice, "Firing actions...");
							fireDelegate = true;
							factoryCall = true;
						}
						else
						{
							Status(Priority.Notice, "Suppressing actions.");
							if (state.Message != result.Message) factoryCall = true;
						}
					}

					if (saveStateAndFireActions)
					{
						// SaveTriggerState can still suppress actions that were allowed above,
						// when the host or group is already in an equal or higher state.
						ActionSuppressionReaons actionSuppressedReason = SaveTriggerState(state, result, fireDelegate, updateNextTime);

						if (fireDelegate || factoryCall)
						{
							FileSizeActionData actionData = new FileSizeActionData(this, result);

							if (fireDelegate)
							{
								switch (actionSuppressedReason)
								{
									case ActionSuppressionReaons.HostIsTriggered:
										Status(Priority.Notice, "Suppressing actions.  Host state is higher or equal to monitor state.");
										break;
									case ActionSuppressionReaons.GroupIsTriggered:
										Status(Priority.Notice, "Suppressing actions.  Group state is higher or equal to monitor state.");
										break;
									default:
										// Warning and Critical both fire the critical actions;
										// only an Error also marks the monitor as triggered in the
										// hierarchy.
										switch(result.MonitorState)
										{
											case MonitorStates.Warning:
											case MonitorStates.Critical:
												FireCriticalActions(actionData);
												break;
											case MonitorStates.Error:
												FireErrorActions(actionData);
												HierarchyHelper.MonitorTriggered(this);
												break;
										}
										break;
								}
							}

							NotifyListeners(actionData);
						}
					}
					if (auto) observer.Complete(this);
				}

				if (saveStateAndFireActions) NotifyListeners(state);
			}
			catch(Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}

			return result;
		}

		/// <summary>
		/// Every mask is expanded to its matching files, and each file adds one item to the result.
		/// signalStop is checked before each mask and each file, and it throws the cancel message
		/// so the caller's catch handles the stop. The finally block disconnects whichever
		/// connection was opened, even on failure or cancel.
		/// </summary>
		private FileSizeResult Execute()
		{
			try
			{
				FileSizeResult result = new FileSizeResult();

				if (hostCfg.SftpClientCfg.Enabled)
				{
					sftpClient = hostCfg.CreateSftpClient();
				}
				else
				{
					//Impersonate Agent
					imp = new Impersonation(hostCfg);
				}

				//For each mask
				foreach(MaskCfg maskCfg in typeCfg.MaskCfgs)
				{
					if (signalStop) throw new Exception(CANCELED_MSG);
                
					try
					{
						// Stored in the field so GetResultItem can read it and Status can prefix
						// messages; the finally resets it so later messages are not tagged with a
						// stale mask.
						this.maskCfg = maskCfg;

						//Determine Matching Set of Files
						System.Collections.Generic.List<string> files = hostCfg.SftpClientCfg.Enabled ? 
							maskCfg.GetMatchingFiles(sftpClient, typeCfg.IgnoreFileNotFoundErrors) :
							maskCfg.GetMatchingFiles(hostCfg, typeCfg.IgnoreFileNotFoundErrors);

						foreach(string fileName in files)
						{
							if (signalStop) throw new Exception(CANCELED_MSG);

							try
							{
								this.fileName = fileName;

								//Add files info to result
								result.Add(GetResultItem());
							}
							finally
							{
								this.fileName = null;
							}
						}

					}
					finally
					{
						this.maskCfg = null;
					}
				}

				result.SetMonitorState();

				return result;
			}
			finally
			{
				if (imp != null)
				{
					imp.Disconnect();						
					imp = null;
				}			
				if (sftpClient != null)
				{
					sftpClient.Disconnect();					
					sftpClient = null;
				}
			}
		}

		/// <summary>
		/// Builds one file's item. Any failure is recorded on the item as Error, so one bad file
		/// does not stop the other files from being scanned.
		/// </summary>
		private FileSizeResultItem GetResultItem()
		{
			if (Logger.LogDebug) Status(Priority.Debug, "Scanning...");

			FileSizeResultItem resultItem = new FileSizeResultItem(maskCfg.Key, fileName);
			try
			{
				if (hostCfg.SftpClientCfg.Enabled)
				{
					SftpFile d = null;
					try
					{
						d = sftpClient.Get(fileName);
					}
					catch(Exception)
					{
						// With IgnoreFileNotFoundErrors set, any exception from Get is swallowed
						// and Size stays 0.
						if (!typeCfg.IgnoreFileNotFoundErrors) throw;
					}

					if (d != null)
					{
						resultItem.Size = (ulong)d.Length;
					}
				}
				else
				{
					//Get file info for the current file.
					FileInfo fi = new FileInfo(fileName);
					// A missing local file is an error unless IgnoreFileNotFoundErrors is set;
					// when it is set, the item keeps Size 0.
					if (!typeCfg.IgnoreFileNotFoundErrors && !fi.Exists) throw new FileNotFoundException();
					if (fi.Exists) resultItem.Size = (ulong)fi.Length;
				}

				//Get Delta from current state file.
				FileSizeResultItem lastResultItem = (FileSizeResultItem)state.GetLastItemResult(maskCfg.Key, fileName);
				// With no earlier item for this mask and file, the current size is used as the
				// previous one, so a file's first scan gives a change of 0 bytes and 0%.
				resultItem.LastKnownSize = lastResultItem != null ? lastResultItem.Size : resultItem.Size;

				if (resultItem.LastKnownSize > 0)
				{
					// The percentage is taken against the previous size: growing from 50 to 100
					// bytes gives 100%, and shrinking from 100 to 50 gives -50%. It is skipped at a
					// previous size of 0 to avoid dividing by zero.
					resultItem.DeltaPercent = (int)(100 * ((decimal)resultItem.Size / resultItem.LastKnownSize - 1));
				}

				// In an unchecked context, the ulong subtraction wraps when the file shrank, and
				// the cast to long turns it back into the negative difference: 100 to 50 bytes
				// gives -50.
				resultItem.DeltaSize = (long)(resultItem.Size - resultItem.LastKnownSize);

				// Only the critical size settings are checked, so this method sets an item to
				// Critical, Error or OK but never to Warning.
				SizeCfg sizeCfg = maskCfg.CriticalSizeCfg;

				//*** Size Evaluation ***
				if (sizeCfg.MaxEnabled)
				{
					// This exception is caught below and turns the item into Error.
					if (sizeCfg.MaxUnits == SizeThresholdUnits.Percent)
						throw new NotSupportedException("A percentage is not supported for the maximum size threshold.");

					resultItem.Threshold = string.Format("{0} {1}", sizeCfg.MaxThreshold, sizeCfg.MaxUnits.ToString());
					ulong sizeInBytes = BinarySize.ConvertToBytes(sizeCfg.MaxThreshold, sizeCfg.MaxUnits.ToString());
					if (resultItem.Size > sizeInBytes)
					{
						resultItem.MonitorState = MonitorStates.Critical;
						resultItem.Exception = new MonitorException(string.Format("Consuming {0} of disk space.  Critical maximum size threshold of >{1} triggered.",
							resultItem.SizeString, resultItem.Threshold));
						Status(Priority.Alert, resultItem.Message);
					}
				}

				// The change check runs only when the maximum-size check did not already set
				// Critical, so the maximum-size alert message is the one kept.
				if (resultItem.MonitorState < MonitorStates.Critical)
				{
					//***Delta Size Evaluation***
					sizeCfg = maskCfg.CriticalSizeCfg;
					if (sizeCfg.DeltaEnabled)
					{
						if (sizeCfg.DeltaUnits == SizeThresholdUnits.Percent)
						{
							resultItem.Threshold = string.Format("{0}%", sizeCfg.DeltaThreshold);

							// Growth and shrinkage count alike: with a threshold of 20, going from
							// 100 to 130 bytes gives DeltaPercent 30, which is at least 20, so the
							// item becomes Critical and reads "Increased in size by 30%.".
							if (Math.Abs(resultItem.DeltaPercent) >= (int)sizeCfg.DeltaThreshold)
							{
								resultItem.MonitorState = MonitorStates.Critical;
								resultItem.Exception = new MonitorException(string.Format("{0} in size by {1}%.",
									resultItem.DeltaPercent >= 0 ? "Increased" : "Decreased", resultItem.DeltaPercent)); 
								Status(Priority.Alert, resultItem.Message);
							}
						}
						else
						{
							string units = sizeCfg.DeltaUnits.ToString();
							ulong sizeInBytes = BinarySize.ConvertToBytes(sizeCfg.DeltaThreshold, units);
							resultItem.Threshold = string.Format("{0} {1}", sizeCfg.DeltaThreshold, sizeCfg.DeltaUnits.ToString());

							// The absolute byte change is compared with the threshold after it is
							// converted to bytes, so a drop of the same size triggers just as a
							// rise would.
							if (Math.Abs((decimal)resultItem.DeltaSize) >= sizeInBytes)
							{
								resultItem.MonitorState = MonitorStates.Critical;
								resultItem.Exception = new MonitorException(string.Format("{0} in size by {1}.",
									resultItem.DeltaSize >= 0 ? "Increased" : "Decreased", BinarySize.Format((ulong)Math.Abs(resultItem.DeltaSize))));
								Status(Priority.Alert, resultItem.Message);
							}
						}
					}
				}

				// The Critical paths always set an Exception, so only an item that passed all
				// checks is marked OK here.
				if (resultItem.Exception == null)
				{
					resultItem.MonitorState = MonitorStates.OK;
					resultItem.EndTime = DateTime.Now;
				}
			}
			catch(Exception ex)
			{
				resultItem.MonitorState = MonitorStates.Error;
				resultItem.Exception = ex;
				Status(Priority.Error, resultItem.Message);
			}

			return resultItem;
		}

		/// <summary>
		/// History is written only when the template retains it; a failure is reported through
		/// Status and is not rethrown.
		/// </summary>
		protected override void SaveToHistory(MonitorResult result)
		{
			try
			{
				if (typeCfg.RetainHistory)
				{
					History.FileSizeHistoryFactory.Create(this, this).Append(result);
				}
			}
			catch(Exception ex)
			{
				Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
			}
		}

		private FileSizeActionData CreateRecoveryActionData(FileSizeResult result)
		{
			return new FileSizeActionData(this, result)
			{
				ShortMessage = string.Format("The {0} monitor has recovered.", this.ToString()),
			};
		}

		private void FireCriticalActions(FileSizeActionData actionData)
		{
			typeCfg.CriticalActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.FileSizeCritical, this);
		}

		/// <summary>
		/// Uses the file name while a file is being scanned, otherwise the mask while a mask is
		/// being expanded; outside a scan both fields are cleared, so the message is passed on
		/// unchanged.
		/// </summary>
		public override void Status(Priority pri, string msg)
		{
			if (!string.IsNullOrEmpty(fileName))
			{
				msg = string.Format("{0} - {1}", fileName, msg);
			}
			else if (maskCfg != null)
			{
				msg = string.Format("{0} - {1}", maskCfg, msg);
			}

			base.Status (pri, msg);
		}
	}
}
