/*
 * Checks the expiration of SSL certificates in a Windows host's certificate store and turns the
 * outcome into monitor states and actions. The private Execute skips excluded certificates and
 * classifies the rest as not yet valid, expired, near expiry or OK, optionally validating the
 * chain, then rolls the items into one result. The public Execute wraps it: it saves state, fires
 * recovery actions when a previously failing or cleared monitor succeeds, and fires warning,
 * critical or error actions on failure unless they are suppressed. State comes from the template
 * factory in Initialize, which the constructor calls before any execution.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.WindowsSslCertExpiration;

namespace ServerManager.Lib.Monitors.WindowsSslCertExpiration {
	public class WindowsSslCertExpirationMonitor : BaseMonitor {
		private WindowsSslCertExpirationTemplateCfg typeCfg;
		private StateDat state;

		public WindowsSslCertExpirationMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) :
			base(hostCfg, templateCfg, startDateTime, observer) {
			Initialize(false);
		}

		protected override void Initialize(bool controlThread) {
			this.typeCfg = (WindowsSslCertExpirationTemplateCfg)templateCfg.BaseCfg;
			this.state = (StateDat)TemplateFactory.GetState(hostCfg, templateCfg);
			SetIntervalTicks(controlThread);
		}
		
		protected override MonitorStates GetMonitorState() { return state.MonitorState; }
		protected override long GetNextTimeToExecute() { return state.NextTimeExecute; }
		
		#region "Execute"

		/// <summary>
		/// Clears only from Warning, Critical or Error, using the action rules of the matching
		/// severity; any other state is left as it is.
		/// </summary>
		public override void ClearMonitorState(DateTime now) {
			switch (state.MonitorState) {
				case MonitorStates.Warning: ClearMonitorState(typeCfg.WarningActionsCfg.ActionRulesCfg, state, now); break;
				case MonitorStates.Critical: ClearMonitorState(typeCfg.CriticalActionsCfg.ActionRulesCfg, state, now); break;
				case MonitorStates.Error: ClearMonitorState(typeCfg.ErrorActionsCfg.ActionRulesCfg, state, now); break;
			}
		}

		/// <summary>
		/// A bool passed as e decides whether the observer is told of completion; any other object
		/// leaves that on. Exceptions that escape both levels are logged, and the result built so
		/// far is returned.
		/// </summary>
		public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime) {
			WindowsSslCertExpirationResult result = new WindowsSslCertExpirationResult();
			try {
				if (saveStateAndFireActions) MonitorStateSubscriptions.Fire(hostCfg, templateCfg, state.MonitorState, true);
				bool updateListeners = true;
				if (e is bool) updateListeners = (bool)e;
				try {
					Status(Priority.Debug, "Executing...");
					result = Execute();
					// A failure recorded in the aggregate result is rethrown so that it takes the
					// same failure path as an exception from the check itself.
					if (result.Exception != null) throw result.Exception;
					result.MonitorState = MonitorStates.OK;
					result.EndTime = DateTime.Now;
					if (saveStateAndFireActions) {
						MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);
						// A previous state of Initialized or Disabled counts as initializing, and
						// Clear, Warning, Critical or Error counts as clearing. Listeners hear of
						// both, but recovery actions and the hierarchy recovery notice follow only
						// clearing.
						bool clearing = false, initializing = false;
						switch (state.MonitorState) {
							case MonitorStates.Initialized:
							case MonitorStates.Disabled: initializing = true; break;
							case MonitorStates.Clear:
							case MonitorStates.Warning:
							case MonitorStates.Critical:
							case MonitorStates.Error: clearing = true; break;
						}
						// Read before SaveState so the decision uses the flag as it stood before
						// this result was saved.
						bool dropNextRecoveryAction = state.DropNextRecoveryAction;
						SaveState(state, result, clearing, updateNextTime);
						if (clearing || initializing) {
							MonitorActionData data = CreateRecoveryActionData(result);
							if (clearing) {
								if (dropNextRecoveryAction) Status(Priority.Notice, Resources.STR_SUPPRESSING_RECOVERY_ACTIONS);
								else FireRecoveryActions(data);
								HierarchyHelper.MonitorRecovered(this);
							} NotifyListeners(data);
						}
					}
					if (updateListeners) observer.Complete(this);
				}
				catch (Exception e2) {
					// When either shutdown check reports true, the result is returned at once,
					// before any state is saved or actions are fired.
					if (CheckIsShuttingDown(result, updateListeners)) return result;
					if (CheckIsTargetShuttingDown(e2, result, updateListeners)) return result;
					CheckManagementScope(e2);
					// An exception already on the result came from the rethrow above, so only its
					// end time is set; otherwise the caught exception is reported as a status and
					// stored.
					if (result.Exception == null) {
						Status(Priority.Error, e2.Message);
						result.Exception = e2;
					}
					else {
						result.EndTime = DateTime.Now;
					}
					MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);
					if (signalStop) {
						if (updateListeners) observer.Complete(this);
						return result;
					}
					bool triggered = false, updateStateDat = false;
					if (saveStateAndFireActions) {
						bool suppressActions = false;
						switch (result.MonitorState) {
							case MonitorStates.Warning: suppressActions = typeCfg.WarningActionsCfg.ActionRulesCfg.SuppressActions; break;
							case MonitorStates.Critical: suppressActions = typeCfg.CriticalActionsCfg.ActionRulesCfg.SuppressActions; break;
							case MonitorStates.Error: suppressActions = typeCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions; break;
						}
						// Actions fire when the severity's rules do not suppress them, or when
						// suppressing rules still let state.ShouldTrigger accept this result.
						if (!suppressActions || state.ShouldTrigger(result)) {
							Status(Priority.Notice, "Firing actions...");
							triggered = updateStateDat = true;
						}
						else {
							Status(Priority.Notice, "Suppressing actions.");
							// Need to update the state dat if this is the first failure to get the failure message in the state dat...
							if (state.Message != result.Message) updateStateDat = true;
						}
					}
					if (saveStateAndFireActions) {
						// SaveTriggerState reports whether the host or group is already triggered.
						// In those cases actions are withheld with a status message, but listeners
						// still get the action data.
						ActionSuppressionReaons reason = SaveTriggerState(state, result, triggered, updateNextTime);
						if (triggered || updateStateDat) {
							WindowsSslCertExpirationActionData data = new WindowsSslCertExpirationActionData(this, result);
							if (triggered) {
								switch(reason) {
									case ActionSuppressionReaons.HostIsTriggered: Status(Priority.Notice, "Suppressing actions.  Host state is higher or equal to monitor state."); break;
									case ActionSuppressionReaons.GroupIsTriggered: Status(Priority.Notice, "Suppressing actions.  Group state is higher or equal to monitor state."); break;
									default: {
										switch (data.MonitorState) {
											case MonitorStates.Warning: FireWarningActions(data); break;
											case MonitorStates.Critical: FireCriticalActions(data); break;
											case MonitorStates.Error:
												FireErrorActions(data);
												// Only error results also mark the monitor as
												// triggered in the hierarchy.
												HierarchyHelper.MonitorTriggered(this);
												break;
										}
									} break;
								}
							}
							NotifyListeners(data);
						}
						if (updateListeners) observer.Complete(this);
					}
				}
				if (saveStateAndFireActions) NotifyListeners(state);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
			return result;
		}

		private WindowsSslCertExpirationResult Execute() {
			WindowsSslCertExpirationResult result = new WindowsSslCertExpirationResult();
			WindowsSslCertExpirationTemplateCfg type = (WindowsSslCertExpirationTemplateCfg)templateCfg.BaseCfg;
			Status(Priority.Info, "Discovering and checking SSL certificate expiration dates...");
			X509Certificate2[] certs = WindowsSslCertificateHelper.GetCertificates(hostCfg);
			DateTime NOW = DateTime.Now;
			foreach (X509Certificate2 cert in certs) {
				// Cancellation stops the whole scan by throwing, and the caller's catch handles it
				// through its stop checks.
				if (signalStop) throw new Exception(CANCELED_MSG);
				if (type.ContainsExclusion(cert)) {
					Status(Priority.Debug, string.Format("Ignoring '{0}' per exclusion list.", cert.Thumbprint));
					continue;
				}
				Status(Priority.Debug, string.Format("Scanning '{0}'...", cert.Thumbprint));
				try {
					WindowsSslCertExpirationResultItem item = new WindowsSslCertExpirationResultItem(cert);
					if (uiMonitorObserver != null) {
						uiMonitorObserver.ResponseReceived(commandId, string.Format("Subject: {0}", cert.Subject));
						uiMonitorObserver.ResponseReceived(commandId, string.Format("Issuer: {0}", cert.Issuer));
						uiMonitorObserver.ResponseReceived(commandId, string.Format("Friendly Name: {0}", cert.FriendlyName));
						uiMonitorObserver.ResponseReceived(commandId, string.Format("Effective Date: {0}", cert.GetEffectiveDateString()));
						uiMonitorObserver.ResponseReceived(commandId, string.Format("Expiration Date: {0}", cert.GetExpirationDateString()));
						uiMonitorObserver.ResponseReceived(commandId, string.Empty);
					}
					// Not-yet-valid is tested before expired, and the days threshold applies only
					// to certificates inside their validity period.
					if (NOW < cert.NotBefore) {
						item.MonitorState = MonitorStates.Warning;
						item.Exception = new MonitorException(string.Format("Not valid until {0}.", cert.NotBefore));
						Status(Priority.Alert, string.Format("'{0}': {1}", cert.Thumbprint, item.Message));
					}
					else if (NOW > cert.NotAfter) {
						item.MonitorState = MonitorStates.Critical;
						item.Exception = new MonitorException(string.Format("Expired on {0}.", cert.NotAfter));
						Status(Priority.Alert, string.Format("'{0}': {1}", cert.Thumbprint, item.Message));
					}
					else {
						// The threshold compares fractional days, but the message truncates them.
						// With Days 30, 30.5 days left passes as OK with "Expires in 30 days",
						// while 12.7 days gives a Warning with "Expires in 12 days".
						TimeSpan time = new TimeSpan(cert.NotAfter.Ticks - DateTime.Now.Ticks);
						if (time.TotalDays <= type.Days) {
							item.MonitorState = MonitorStates.Warning;
							item.Exception = new MonitorException(string.Format("Expires in {0} days.", (int)time.TotalDays));
							Status(Priority.Alert, string.Format("'{0}': {1}", cert.Thumbprint, item.Message));
						}
						else {
							item.Message = string.Format("Expires in {0} days", (int)time.TotalDays);
							// Chain building checks revocation online for every certificate in the
							// chain. Each status other than NoError overwrites item.Exception, so
							// the last such status is the one kept.
							if (typeCfg.ValidateChain) {
								X509Chain chain = new X509Chain();
								chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
								chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
								chain.ChainPolicy.VerificationTime = DateTime.Now;
								if (!chain.Build(cert)) {
									foreach (X509ChainStatus status in chain.ChainStatus) {
										if (status.Status != X509ChainStatusFlags.NoError) {
											item.Exception = new MonitorException(string.Format("Chain Error: {0}", status.StatusInformation));
											Status(Priority.Alert, string.Format("'{0}': {1}", cert.Thumbprint, item.Message));
										}
									}
								}
							}
						}
					}
					// Any item without an exception, including one whose chain validated, is
					// marked OK.
					if (item.Exception == null) {
						item.MonitorState = MonitorStates.OK;
						item.EndTime = DateTime.Now;
					}
					result.Add(item);
				}
				catch(Exception e2) {
					Status(Priority.Error, string.Format("'{0}': {1}", cert.Thumbprint, e2.Message));
					result.Add(cert.Thumbprint, e2);
				}
			}
			result.SetMonitorState();
			return result;
		}
		
		/// <summary>
		/// Recovery data carries the full result plus a short message naming the host.
		/// </summary>
		private WindowsSslCertExpirationActionData CreateRecoveryActionData(WindowsSslCertExpirationResult result) {
			WindowsSslCertExpirationActionData actionData = new WindowsSslCertExpirationActionData(this, result);
			actionData.ShortMessage = string.Format("The SSL Certificate monitor on '{0}' has recovered.", hostCfg.LongDisplay);
			return actionData;
		}

		private void FireWarningActions(WindowsSslCertExpirationActionData actionData) {
			typeCfg.WarningActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.WindowsSslCertificateExpirationWarning, this);
		}

		private void FireCriticalActions(WindowsSslCertExpirationActionData actionData) {
			typeCfg.CriticalActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.WindowsSslCertificateExpirationCritical, this);
		}

		#endregion
	}
}
