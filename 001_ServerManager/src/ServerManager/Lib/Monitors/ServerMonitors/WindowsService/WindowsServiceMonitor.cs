/*
 * Watches a Windows service on the host through WMI in one of two modes. With cfg.Scan set, Start
 * defers to the base class and Execute performs a one-shot check of the service state. Otherwise
 * Start launches a dedicated thread that subscribes to WMI modification events for the service and
 * reacts each time its state changes. In both modes the configured option decides whether a
 * Running or Stopped state raises an alert, stops or starts the service, or is reported as a
 * recovery. Refresh rereads the configuration and signals a stop when the mode, option or service
 * key no longer match.
 */
using System;
using System.Globalization;
using System.Management;
using System.Threading;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.WindowsService;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Wmi.WindowsService;

namespace ServerManager.Lib.Monitors.ServerMonitors.WindowsService {
	public class WindowsServiceMonitor : BaseServerMonitor {
		#region Private Member Variables
		private object			synchObject = new object();
		/// <summary>
		/// This is the subscription thread. It stays null in scan mode, which Refresh uses to tell
		/// which mode was started.
		/// </summary>
		private Thread			t;
		private ManagementEventWatcher watcher;
		/// <summary>
		/// Cached configuration, taken in the constructor and replaced on each Refresh so the
		/// thread reads current options.
		/// </summary>
		private WindowsServiceTemplateCfg cfg;
		#endregion Private Member Variables

		#region Constructors
		public WindowsServiceMonitor(	HostCfg hostCfg,
										TemplateCfg templateCfg,
										DateTime startDateTime,
										IMonitorObserver observer)
							: base(		hostCfg,
										templateCfg,
										startDateTime,
										observer) {
			cfg = (WindowsServiceTemplateCfg)this.templateCfg.BaseCfg;
		} // WindowsServiceMonitor
		#endregion Constructors

		#region Public Properties
		public override bool RequiresManagementScope {
			get { return true; }
		}
		#endregion Public Properties

		#region Public Methods
		public override void Refresh(DateTime now) {
			base.Refresh(now);
			if(signalStop) {
				return;
			}
			// The previous key and option are captured before cfg is reloaded, so that changes can
			// be detected below.
			string serviceKey = cfg.ServiceKey;
			bool runningToPreventFailure = cfg.IsRunningToPreventFailure;
			cfg = (WindowsServiceTemplateCfg)this.templateCfg.BaseCfg;
			// Two cases mean the running mode no longer matches the configuration, so it is
			// signalled to stop. In one, scan is now requested while the subscription thread is
			// alive; in the other, subscription is requested but no thread was ever created.
			if(cfg.Scan && t != null && t.IsAlive) {
				Log(MonitorStates.Disabled, Properties.Resources.STR_THREAD_SUBSCRIPTION_NO_LONGER_REQ);
				SignalStop();
				return;
			} else if(!cfg.Scan && t == null) {
				Log(MonitorStates.Disabled, Properties.Resources.STR_THREAD_SCAN_NO_LONGER_REQ);
				SignalStop();
				return;
			}

			// A change of either value also stops the current run, as the status text announces a
			// re-subscription.
			if(runningToPreventFailure != cfg.IsRunningToPreventFailure) {
				Status(Priority.Notice, "Options changed.  Re-subscribing...");
				SignalStop();
				return;
			} else if(string.Compare(serviceKey, cfg.ServiceKey) != 0) {
				Status(Priority.Notice, (string.Format(CultureInfo.CurrentCulture,
					"Service key changed from '{0}' to '{1}'.  Re-subscribing...", serviceKey, cfg.ServiceKey)));
				SignalStop();
				return;
			}
		} // Refresh

		public override void Start() {
			if(cfg.Scan) {
				base.Start();
			} else if(!isRunning) {
				// isRunning is set before the thread starts and is cleared only at the very end of
				// the thread, so a second Start while it runs does nothing.
				t = new Thread(new ThreadStart(EventSubscriptionThread));
				isRunning = true;
				t.Start();
			}
		} // Start

		public override void SignalStop() {
			// Only a running monitor gets the stop flag. The thread checks it after each event or
			// three-second wait timeout.
			if(isRunning) {
				signalStop = true;
			}
		} // SignalStop
		#endregion Public Methods

		#region Private Methods
		private void EventSubscriptionThread() {
			try {
				try {
					// A connected scope is reused, while a failed connect or subscribe clears it
					// so that the next run builds a fresh one.
					if(managementScope == null || !managementScope.IsConnected) {
						managementScope = WmiHelper.GetManagementScope(hostCfg);
					}
					try {
						managementScope.Connect();
						Subscribe();
					} catch {
						managementScope = null;
						throw;
					}

					Status(Priority.Info, string.Format(CultureInfo.CurrentCulture,
						"Monitoring the '{0}' service.", cfg.ServiceName));
					// The first pass handles the state read directly from WMI; later passes use
					// the instance carried by each event.
					Service s = new Service(managementScope, cfg.ServiceKey);

					while(!signalStop) {
						if(s != null) {
							string msg;
							if(IsServiceRunning(s)) {
								switch(cfg.Options) {
									case WindowsServiceOptions.STOP_AND_FIRE:
										msg = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_RUNNING + "  Stopping...", cfg.ServiceName);
										// The service is rebuilt from the scope and key rather
										// than the event instance before it is stopped; the start
										// branch does the same.
										s = new Service(managementScope, cfg.ServiceKey);
										s.StopService();
										HandleDedicatedThreadException(new MonitorException(msg));
										break;
									case WindowsServiceOptions.FIRE_RUNNING:
										msg = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_RUNNING, cfg.ServiceName);
										HandleDedicatedThreadException(new MonitorException(msg));
										break;
									default:	// RESTORE
										msg = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_RUNNING, cfg.ServiceName);
										HandleDedicatedThreadRecovery(msg);
										break;
								}
							} else if(IsServiceStopped(s)) {
								switch(cfg.Options) {
									case WindowsServiceOptions.START_AND_FIRE:
										msg = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_NOT_RUNNING + "  Starting...", cfg.ServiceName);
										s = new Service(managementScope, cfg.ServiceKey);
										s.StartService();
										HandleDedicatedThreadException(new MonitorException(msg));
										break;
									case WindowsServiceOptions.FIRE_STOPPED:
										msg = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_NOT_RUNNING, cfg.ServiceName);
										HandleDedicatedThreadException(new MonitorException(msg));
										break;
									default:	// RESTORE
										msg = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_NOT_RUNNING, cfg.ServiceName);
										HandleDedicatedThreadRecovery(msg);
										break;
								}
							} else {
								// States other than Running or Stopped, such as a pending
								// transition, are only reported as a Notice.
								msg = string.Format(CultureInfo.CurrentCulture,
									"'{0}' is {1}.", cfg.ServiceName, s.State);
								Status(Priority.Notice, msg);

							}
						}
						// A timeout returns null, which skips the state handling and rechecks
						// signalStop.
						s = WaitForNextEvent(watcher);
					}
				} catch(Exception e) {
					Status(Priority.Error, e.Message);
				} finally {
					// Cleanup stops the watcher, reports Stopped and notifies the observer, even
					// when connecting failed.
					if(watcher != null) {
						watcher.Stop();
					}
					Status(Priority.Info, "Stopped.");
					if(observer != null) {
						observer.Complete(this);
					}
				}
			} catch(Exception ex) {
				Logger.LogUnhandledException(ex);
			} finally {
				// This is cleared last, so Start can launch a new thread only after cleanup has
				// finished.
				isRunning = false;
			}
		} // EventSubscriptionThread

		private Service WaitForNextEvent(ManagementEventWatcher watcher) {
			try {
				return(new Service((ManagementBaseObject)watcher.WaitForNextEvent()["TargetInstance"]));
			} catch(ManagementException e) {
				// A timeout is the normal idle case and returns null so the loop can poll the stop
				// flag.
				if(e.ErrorCode == ManagementStatus.Timedout) {
					return null;
				} else {
					throw;
				}
			} catch(AccessViolationException) {
				// An access violation while stopping ends the wait quietly; at any other time it
				// is rethrown.
				if(signalStop) {
					return null;
				} else {
					throw;
				}
			}
		} // WaitForNextEvent

		private void Subscribe() {
			// Note that cfg.DisplayName is not supported
			string s = string.Format(CultureInfo.InvariantCulture,
				"Select * from __InstanceModificationEvent within 1 Where TargetInstance ISA 'Win32_Service' AND TargetInstance.Name = '{0}'",
				this.cfg.ServiceKey);
			// WITHIN 1 makes WMI poll for changes every second, and the query matches only the
			// Win32_Service whose Name equals the service key. The three-second timeout bounds
			// each WaitForNextEvent call.
			watcher = new ManagementEventWatcher(managementScope, new EventQuery(s));
			watcher.Options.Timeout = new TimeSpan(0,0,3);
		} // Subscribe

		private bool IsServiceRunning(Service s) {
			// The comparison is case-sensitive against the WMI State text.
			return (string.Compare(s.State,"Running",false,CultureInfo.InvariantCulture) == 0);
		} // IsServiceRunning

		private bool IsServiceStopped(Service s) {
			return (string.Compare(s.State, "Stopped", false, CultureInfo.InvariantCulture) == 0);
		} // IsServiceStopped
		#endregion Private Methods

		protected override MonitorResult Execute() {
			MonitorResult result = new MonitorResult();

			try {
				WindowsServiceTemplateCfg cfg = (WindowsServiceTemplateCfg)this.templateCfg.BaseCfg;
				Status(Priority.Info, string.Format(CultureInfo.CurrentCulture, "Checking '{0}' ...", cfg.ServiceName));

				// Each call builds its own scope from the host instead of using the shared field.
				ManagementScope managementScope = WmiHelper.GetManagementScope(this.hostCfg);
				Service s = new Service(managementScope, cfg.ServiceKey);

				if(IsServiceRunning(s)) {
					switch(cfg.Options) {
						case WindowsServiceOptions.STOP_AND_FIRE:
							result.Message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_RUNNING + "  Stopping...", cfg.ServiceName);
							s = new Service(managementScope, cfg.ServiceKey);
							s.StopService();
							throw new MonitorException(result.Message);
						case WindowsServiceOptions.FIRE_RUNNING:
							result.Message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_RUNNING, cfg.ServiceName);
							throw new MonitorException(result.Message);
						default:	// RESTORE
							result.Message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_RUNNING, cfg.ServiceName);
							break;
					}
				} else if(IsServiceStopped(s)) {
					switch(cfg.Options) {
						case WindowsServiceOptions.START_AND_FIRE:
							result.Message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_NOT_RUNNING + "  Starting...", cfg.ServiceName);
							s = new Service(managementScope, cfg.ServiceKey);
							s.StartService();
							throw new MonitorException(result.Message);
						case WindowsServiceOptions.FIRE_STOPPED:
							result.Message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_NOT_RUNNING, cfg.ServiceName);
							throw new MonitorException(result.Message);
						default:	// RESTORE
							result.Message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.STR_MONITOR_SERVICE_NOT_RUNNING, cfg.ServiceName);
							break;
					}
				} else {
					// Unlike the subscription thread, Execute treats any other state as a failure
					// and reports it Critical. RESTORE cases just report the state without an
					// alert.
					result.Message = string.Format(CultureInfo.CurrentCulture,
						"'{0}' is {1}", cfg.ServiceName, s.State);
					throw new MonitorException(result.Message);
				}

				Status(Priority.Info, result.Message);
			} catch(MonitorException ex) {
				result.Exception = ex;
				result.MonitorState = MonitorStates.Critical;
				Status(Priority.Alert, result.Exception.Message);
			}
			return result;
		} // Execute
	} // WindowsServiceMonitor
} // ServerManager.Lib.Monitors.ServerMonitors.WindowsService
