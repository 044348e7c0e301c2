using System;
using System.ServiceProcess;
using System.Management;
using ServerManager.Lib;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Smart;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.History;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.Smart;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.Smart;
using ServerManager.Lib.Web;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Security;

namespace ServerManager.Lib.Monitors.DiskMonitors.Smart
{
	/// <summary>
	/// Checks the SMART status of each configured drive on the host. Drive problems become Warning
	/// or Critical items, and a failed run becomes Error, which fires trigger, error or recovery
	/// actions.
	/// </summary>
	public class SmartMonitor : BaseMonitor
	{
		private SmartTemplateCfg	typeCfg;
		private StateDat			state;

		public SmartMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base(hostCfg, templateCfg, startDateTime, observer)
		{
			// Passes false to Initialize, which hands it to SetIntervalTicks as controlThread.
			Initialize(false);
		}

		protected override void Initialize(bool controlThread)
		{
			this.typeCfg		= (SmartTemplateCfg) templateCfg.BaseCfg;
			this.state			= (StateDat) TemplateFactory.GetState(hostCfg, templateCfg);
			this.SetIntervalTicks(controlThread);
		}

		#region overrides required by BaseMonitor
		public override bool RequiresManagementScope { get { return true; } }
		protected override MonitorStates GetMonitorState()
		{
			return state.MonitorState;
		}
		protected override long GetNextTimeToExecute()
		{
			return state.NextTimeExecute;
		}
		public override void ClearMonitorState(DateTime now)
		{
			// Warning and Critical are cleared under the trigger action rules and Error under the
			// error action rules. Any other state is left as it is.
			switch (state.MonitorState)
			{
				case MonitorStates.Warning:
				case MonitorStates.Critical:
					ClearMonitorState(typeCfg.TriggerActionsCfg.ActionRulesCfg, state, now);
					break;
				case MonitorStates.Error:
					ClearMonitorState(typeCfg.ErrorActionsCfg.ActionRulesCfg, state, now);
					break;
			}
		}
		/// <summary>
		/// Executes the monitor and depending on the saveStateAndFireActions flag, may also update the state and execute any actions.
		/// </summary>
		/// <param name="e">Pass false if object will not be synchronously waited on, otherwise pass null/true.</param>
		/// <param name="saveStateAndFireActions">True if result state should be saved and configured actions should be fired.</param>
		/// <param name="updateNextTime">True if next execution time should be updated, false otherwise.  if saveStateAndFireActions is false then this argument is irrelevant.</param>
		/// <returns>MonitorResult for result of execution.</returns>
		public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime)
		{
			// Always execute, this way the dat file will never be stale.
			SmartResult result = new SmartResult();

			try
			{
				// Fired with the stored state and true before the run, and again with the new
				// state and false once a result exists.
				if (saveStateAndFireActions)
					MonitorStateSubscriptions.Fire(hostCfg, templateCfg, state.MonitorState, true);

				bool signalObserver = true;

				// Only a boxed bool changes this. Null or any other object keeps signalling the
				// observer.
				if (e is Boolean)
					signalObserver = (Boolean) e;

				try
				{
					Status(Priority.Debug, "Executing...");

					result = Execute();

					// Treat 1 unexpected result of an expected N results as a monitor exception.
					// This will make sure the dat's monitor status is Error and that we fire the proper actions, etc.
					if (result.Exception != null)
						throw result.Exception; // handled below

					result.MonitorState = MonitorStates.OK;
					result.EndTime = DateTime.Now;

					// Told to manage dat state and fire actions?
					if (saveStateAndFireActions)
					{
						MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);

						bool isTriggered = false;
						bool findRecoveries = false;
						// Clear, Initialized and Disabled look for recoveries, and the not-OK
						// states count as triggered. OK sets neither, so nothing is fired or
						// notified below.
						switch (state.MonitorState)
						{
							case MonitorStates.Disabled:
							case MonitorStates.Initialized:
							case MonitorStates.Clear:
								findRecoveries = true;
								break;
							case MonitorStates.Warning:
							case MonitorStates.Critical:
							case MonitorStates.Error:
								isTriggered = true;
								break;
						}

						// Read before SaveState so the check uses the flag as it was before the
						// new result was stored.
						bool dropNextRecoveryAction = state.DropNextRecoveryAction;

						// Save new result.
						SaveState(state, result, isTriggered, updateNextTime);

						if (isTriggered || findRecoveries)
						{
							MonitorActionData actionData = CreateRecoveryActionData(result);
							
							// Optionally fire recovery actions.
							if (isTriggered)
							{
								// Standard situation: status is going from not-OK -> OK

								if (dropNextRecoveryAction)
								{
									Status(Priority.Notice, Properties.Resources.STR_SUPPRESSING_RECOVERY_ACTIONS);
								}
								else
								{
									FireRecoveryActions(actionData); 
								}

								// Clear if parent
								HierarchyHelper.MonitorRecovered(this);
							}
							
							NotifyListeners(actionData);
						}
					}

					if (signalObserver)
						observer.Complete(this);
				}
				catch (Exception ex)
				{
					// Shutdown checks come first, so a stop returns without recording the
					// exception or firing actions.
					if (CheckIsShuttingDown(result, signalObserver))
						return result;

					if (CheckIsTargetShuttingDown(ex, result, signalObserver))
						return result;

					CheckManagementScope(ex);

					// A non-null Exception was rethrown from the result and is already reported,
					// so only the end time is stamped.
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

					// On a stop, the observer is completed but no state is saved and no actions
					// fire.
					if (this.signalStop)
					{
						if (signalObserver)
							observer.Complete(this);
						
						return result;
					}

					// Determine action state and message based on monitor status.
					bool tryFireActions = false;
					bool checkForActionSuppression = false;

					// Told to manage dat state and fire actions?
					if (saveStateAndFireActions)
					{
						bool suppressActions = false;
						
						switch (result.MonitorState)
						{
							case MonitorStates.Warning:
							case MonitorStates.Critical:
								suppressActions = typeCfg.TriggerActionsCfg.ActionRulesCfg.SuppressActions;
								break;
							case MonitorStates.Error:
								suppressActions = typeCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions;		
								break;
						}
						
						// Actions are attempted when suppression is off or the state says this
						// result should trigger. Otherwise listeners are notified only if the
						// message changed.
						if (!suppressActions || state.ShouldTrigger(result))
						{
							// Attempt to trigger actions regardless.
							Status(Priority.Notice, "Firing actions...");
							tryFireActions = true;
							checkForActionSuppression = true;
						}
						else
						{
							Status(Priority.Notice, "Suppressing actions.");

							// Maintain previous state, but update message if different.
							if (state.Message != result.Message)
								checkForActionSuppression = true;
						}
					}
						
					if (saveStateAndFireActions)
					{
						// The trigger state is saved either way. The returned reason says whether
						// host or group state blocks the actions.
						ActionSuppressionReaons reason = SaveTriggerState(state, result, tryFireActions, updateNextTime);
										
						if (tryFireActions || checkForActionSuppression)
						{
							SmartActionData actionData = new SmartActionData(this, result);
								
							if (tryFireActions)
							{
								switch (reason)
								{
									case ActionSuppressionReaons.HostIsTriggered:
										Status(Priority.Notice, "Suppressing actions.  Host state is higher or equal to monitor state.");
										break;
									case ActionSuppressionReaons.GroupIsTriggered:
										Status(Priority.Notice, "Suppressing actions.  Group state is higher or equal to monitor state.");
										break;
									default:
										// Error fires error actions and marks the hierarchy as
										// triggered. Warning and Critical fire trigger actions
										// only.
										switch (actionData.MonitorState)
										{
											case MonitorStates.Warning:
											case MonitorStates.Critical:
												FireTriggerActions(actionData);
												break;
											case MonitorStates.Error:
												FireErrorActions(actionData);
												HierarchyHelper.MonitorTriggered(this);
												break;
										}
										break;
								}
							}
							
							// By now, state is set as new or previous depending on tryFireActions...so notify using appropriate monitorstate and triggered count.
							NotifyListeners(actionData);
						}
					}

					if (signalObserver)
						observer.Complete(this);
				} // catch...
				
				// By now, state is set as new or previous...so notify using appropropriate monitorstate and triggered count.
				if (saveStateAndFireActions)
					NotifyListeners(state);
 			}
			catch (Exception ex)
			{
				// Anything escaping the handling above is logged, and the result is still
				// returned.
				Logger.LogUnhandledException(ex);
			}

			return result;
		}
		#endregion

		/// <summary>
		/// Scans every configured drive and collects one item per drive. Per-drive failures become
		/// error items instead of ending the scan.
		/// </summary>
		private SmartResult Execute()
		{
			var result = new SmartResult();

			var managementScopeConnected = ConnectToManagementScope();

			// Impersonate this monitor if specified.
			using (new Impersonation(hostCfg))
			{
				// True only when ConnectToManagementScope returned false. It stays true until one
				// status call succeeds.
				bool firstIteration = !managementScopeConnected;

				foreach (NetNameCfg netNameCfg in typeCfg.NetNameCfgs)
				{
					// Cancellation is checked per net name and per drive. The throw is handled by
					// the caller's catch.
					if (this.signalStop)
						throw new Exception(CANCELED_MSG);

					// Find net names configured and matching exclusions.
					foreach (MyDriveInfo drive in netNameCfg.GetConfiguredNetNames(hostCfg, typeCfg.IgnoreNetNameNotFoundErrors, typeCfg.Exclusions, this))
					{
						if (this.signalStop)
							throw new Exception(CANCELED_MSG);

						string netName = drive.Share.NetName;

						Status(Priority.Debug, string.Format("Scanning '{0}'...", netName));

						try
						{
							// The scope is passed by ref, so the helper can replace it for later
							// drives.
							string status = SmartHelper.Status(hostCfg, drive.Share, ref managementScope, firstIteration);
							firstIteration = false;

							SmartResultItem itemResult = new SmartResultItem(netName, status);
							string message = string.Format("'{0}': {1}", netName, itemResult.Message);

							switch (itemResult.MonitorState)
							{
								case MonitorStates.Warning:
									Status(Priority.Warning, message);
									break;
								case MonitorStates.Critical:
									Status(Priority.Alert, message);
									break;
								default:
									Status(Priority.Info, message);
									break;
							}						
	
							result.Add(itemResult);
						}
						catch (Exception ex)
						{
							Status(Priority.Error, string.Format("{0}: {1}", drive.Share.NetName, ex.Message));
							// The failure is stored on this drive's item and scanning moves on to
							// the next drive.
							result.Add(drive.Share.NetName, ex);
						}
					}
				}
			}

			// The overall state is derived from all items only after every drive has been scanned.
			result.SetMonitorState();

			return result;
		}

		private SmartActionData CreateRecoveryActionData(SmartResult result)
		{
			return new SmartActionData(this, result) { ShortMessage = string.Format("The SMART status on '{0}' has recovered.", this.hostCfg.LongDisplay) };
		}

		private void FireTriggerActions(ActionData actionData)
		{
			this.typeCfg.TriggerActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.SmartTrigger, this);
		}
	}
}
