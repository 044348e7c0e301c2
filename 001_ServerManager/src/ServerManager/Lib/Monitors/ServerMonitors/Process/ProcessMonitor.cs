/*
 * Watches, through WMI, whether a Windows process identified by its full executable path runs on a
 * host, and acts on the result according to cfg.Options. It can stop the process, start it, or
 * just raise or clear an alert. In scan mode, Start defers to the base class and each Execute call
 * checks once, turning a MonitorException into a Critical result. Otherwise Start runs
 * EventSubscriptionThread, which checks once and then waits in turn on process-creation and
 * process-deletion watchers until signalStop is set. Refresh re-reads the template and calls
 * SignalStop when the mode, the IsRunningToPreventFailure flag or the file name changed.
 */
using System;
using System.Threading;
using System.Management;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Process;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Wmi.Win32Process;
using ServerManager.Lib;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Monitors.ServerMonitors.Process
{
    using Process = ServerManager.Lib.Wmi.Win32Process.Process;

    public class ProcessMonitor : BaseServerMonitor
    {
        /// <summary>
        /// Subscription thread. It is assigned only when Start takes the non-scan path, so a null
        /// value tells Refresh that the monitor was started in scan mode.
        /// </summary>
        private Thread t;
        /// <summary>
        /// Both watchers are created on the subscription thread by MonitorProcessCreate and
        /// MonitorProcessComplete and are stopped in that thread's finally block.
        /// </summary>
        private ManagementEventWatcher createWatcher;
        private ManagementEventWatcher completeWatcher;
        /// <summary>
        /// Hides the base cfg with the typed process settings. Each Refresh replaces it, so the
        /// subscription thread reads the newest FileName and Options on its next loop pass.
        /// </summary>
        private new ProcessTemplateCfg cfg;

        public ProcessMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
            cfg = (ProcessTemplateCfg)templateCfg.BaseCfg;
        }

        public override bool RequiresManagementScope
        {
            get { return true;  }
        }

        public override void Refresh(DateTime now)
        {
            base.Refresh(now);
            // Once a stop is pending, the changes below no longer matter.
            if (signalStop) return;

            // let the monitor re-subscribe to the process to handle process name changes or option flippage
            // The previous values must be captured before cfg is re-read, otherwise the
            // comparisons below would always see equal values.
            string prevFileName = cfg.FileName;
            bool prevIsMakeTransitoryRunning = cfg.IsRunningToPreventFailure;
            cfg = (ProcessTemplateCfg)templateCfg.BaseCfg;
            // The monitor was started with a subscription thread but is now set to scan, so the
            // thread is told to stop.
            if (cfg.Scan && t != null && t.IsAlive)
            {
                Log(MonitorStates.Disabled, Resources.STR_THREAD_SUBSCRIPTION_NO_LONGER_REQ);
                this.SignalStop();
                return;
            }
            else if (!cfg.Scan && t == null)
            {
                // t is null only after a scan-mode Start, so reaching here means scanning was
                // running and the template now asks for a subscription.
                Log(MonitorStates.Disabled, Resources.STR_THREAD_SCAN_NO_LONGER_REQ);
                this.SignalStop();
                return;
            }

            if (prevIsMakeTransitoryRunning != cfg.IsRunningToPreventFailure)
            {
                Status(Logging.Priority.Notice, "Options changed.  Re-subscribing...");
                this.SignalStop();
                return;
            }
            else if (String.Compare(prevFileName, cfg.FileName) != 0)
            {
                // This comparison is case-sensitive, so a change only in letter case also triggers
                // a re-subscribe, even though process matching ignores case.
                Status(Logging.Priority.Notice, String.Format("Process changed from '{0}' to '{1}'.  Re-subscribing...", prevFileName, cfg.FileName));
                this.SignalStop();
                return;
            }
        }

        public override void Start()
        {
            // Scan mode leaves scheduling to the base class; subscription mode starts its own
            // thread once.
            if (cfg.Scan)
            {
                base.Start();
            }
            else
            {
                if (!isRunning)
                {
                    t = new Thread(new ThreadStart(EventSubscriptionThread));
                    // isRunning is set before the thread starts, so a second Start call sees it
                    // and does not create another thread. The thread clears the flag in its last
                    // finally block.
                    isRunning = true;
                    t.Start();
                }
            }
        }

        public override void SignalStop()
        {
            // Only the flag is set. The loop sees it after its current waits, each bounded by the
            // 1-second watcher timeout, so a stop normally takes about two seconds.
            if (isRunning) signalStop = true;
        }

        private void EventSubscriptionThread()
        {
            try
            {
                try
                {    
                    // A scope that is still connected is reused; otherwise a new one is built for
                    // this host.
                    if (managementScope == null || !managementScope.IsConnected)
                    {
                        managementScope = WmiHelper.GetManagementScope(hostCfg);
                    }

                    try
                    {
                        managementScope.Connect();
                        MonitorProcessCreate();
                        MonitorProcessComplete();
                    }
                    catch (Exception)
                    {
                        // Clearing the scope on failure makes the next run build a fresh one
                        // instead of reusing a broken one. The rethrow lands in the catch below,
                        // which logs the message.
                        managementScope = null;
                        throw;
                    }

                    Status(Logging.Priority.Info, String.Format("Monitoring the '{0}' process.", (cfg.FileName)));

                    string returnVal;
                    Process process;

                    #region Intitialize
                    // The initial check covers a process that was already running, or already
                    // absent, before any event could arrive.
                    if ((process = GetProcess()) != null)
                    {
                        // For a running process, only STOP_AND_FIRE and FIRE_RUNNING count as
                        // failures. Any other option, for example FIRE_STOPPED, reports a
                        // recovery.
                        switch (cfg.Options)
                        {
                            case ProcessOptions.STOP_AND_FIRE:
                                returnVal = String.Format(Resources.STR_MONITOR_PROCESS_RUNNING + "  Stopping...", cfg.FileName);
                                process.Terminate(0);
                                HandleDedicatedThreadException(new MonitorException(returnVal));
                                break;

                            case ProcessOptions.FIRE_RUNNING:
                                returnVal = String.Format(Resources.STR_MONITOR_PROCESS_RUNNING, cfg.FileName);
                                HandleDedicatedThreadException(new MonitorException(returnVal));
                                break;

                            default:
                                returnVal = String.Format(Resources.STR_MONITOR_PROCESS_RUNNING, cfg.FileName);
                                HandleDedicatedThreadRecovery(returnVal);
                                break;
                        }
                    }
                    else
                    {
                        uint returnValue;
                        // For a missing process, START_AND_FIRE launches it and FIRE_STOPPED
                        // warns; both report a failure, and every other option reports a recovery.
                        switch (cfg.Options)
                        {
                            case ProcessOptions.START_AND_FIRE:
                                returnVal = String.Format(Resources.STR_MONITOR_PROCESS_NOT_RUNNING + "  Starting...", cfg.FileName);
                                Process.Create(cfg.FileName, null, null, out returnValue);
                                HandleDedicatedThreadException(new MonitorException(returnVal));
                                break;

                            case ProcessOptions.FIRE_STOPPED:
                                returnVal = String.Format(Resources.STR_MONITOR_PROCESS_NOT_RUNNING, cfg.FileName);
                                Status(Logging.Priority.Warning, returnVal);
                                HandleDedicatedThreadException(new MonitorException(returnVal));
                                break;

                            default:
                                returnVal = String.Format(Resources.STR_MONITOR_PROCESS_NOT_RUNNING, cfg.FileName);
                                HandleDedicatedThreadRecovery(returnVal);
                                break;
                        }
                    }
                    #endregion

                    #region Process Subscription Loop
                    // Each pass waits up to one second for a creation event and then up to one
                    // second for a deletion event, and checks signalStop between passes.
                    while (!signalStop)
                    {
                        Process ev;
                        // wait for monitor to catch start
                        ev = WaitForNextEvent(createWatcher);
                        // ev is null when the wait timed out. The query matches every process on
                        // the host, so only events whose path equals cfg.FileName, ignoring case,
                        // are acted on.
                        if (ev != null && String.Compare(ev.ExecutablePath, cfg.FileName, true) == 0) // start event
                        {
                            switch (cfg.Options)
                            {
                                case ProcessOptions.STOP_AND_FIRE:
                                    returnVal = String.Format(Resources.STR_MONITOR_PROCESS_RUNNING + "  Stopping...", cfg.FileName);
                                    // The event carries a new Process object, so GetProcess finds
                                    // the first live instance with the path; it may find none if
                                    // the process has already exited.
                                    process = GetProcess();
                                    if (process != null) process.Terminate(0);
                                    HandleDedicatedThreadException(new MonitorException(returnVal));
                                    break;

                                case ProcessOptions.FIRE_RUNNING:
                                    returnVal = String.Format(Resources.STR_MONITOR_PROCESS_RUNNING, cfg.FileName);
                                    HandleDedicatedThreadException(new MonitorException(returnVal));
                                    break;

                                default:
                                    returnVal = String.Format(Resources.STR_MONITOR_PROCESS_RUNNING, cfg.FileName);
                                    HandleDedicatedThreadRecovery(returnVal);
                                    break;
                            }
                        }

                        ev = WaitForNextEvent(completeWatcher);
                        // wait for process to stop if any and restart if necessary
                        if (ev != null && String.Compare(ev.ExecutablePath, cfg.FileName, true) == 0 && !IsProcessExecuting)
                        {
                            // The deletion is handled only if no other instance with the same path
                            // is still running. For example, when one of two copies exits, nothing
                            // is reported.
                            switch (cfg.Options)
                            {
                                case ProcessOptions.START_AND_FIRE:
                                    returnVal = String.Format(Resources.STR_MONITOR_PROCESS_NOT_RUNNING + "  Starting...", cfg.FileName);
                                    uint returnValue;
                                    Process.Create(cfg.FileName, null, null, out returnValue);
                                    HandleDedicatedThreadException(new MonitorException(returnVal));
                                    break;

                                case ProcessOptions.FIRE_STOPPED:
                                    returnVal = String.Format(Resources.STR_MONITOR_PROCESS_NOT_RUNNING, cfg.FileName);
                                    Status(Logging.Priority.Warning, returnVal);
                                    HandleDedicatedThreadException(new MonitorException(returnVal));
                                    break;

                                default:
                                    returnVal = String.Format(Resources.STR_MONITOR_PROCESS_NOT_RUNNING, cfg.FileName);
                                    HandleDedicatedThreadRecovery(returnVal);
                                    break;
                            }
                        }
                    }
                    #endregion
                }
                catch (Exception e)
                {
                    // these are expected when stopping thread or thread interrupted
                    Status(Logging.Priority.Error, e.Message);
                }
                finally
                {
                    // Stopping both watchers ends their WMI subscriptions on every exit path,
                    // including after a connection failure.
                    if (createWatcher != null) createWatcher.Stop();
                    if (completeWatcher != null) completeWatcher.Stop();
                    Status(Logging.Priority.Info, "Stopped.");
                    // The observer hears of completion only after the watchers are stopped and
                    // "Stopped." is logged.
                    if (observer != null) observer.Complete(this);
                }
            }
            catch (Exception e)
            {
                // Catches anything thrown by the logging or cleanup in the inner catch and finally
                // blocks.
                Logging.Logger.LogUnhandledException(e);
            }
            finally
            {
                // Clearing isRunning lets a later Start create a new subscription thread.
                isRunning = false;
            }
        }

        private Process WaitForNextEvent(ManagementEventWatcher watcher)
        {
            try
            {
                // Blocks up to the watcher's Timeout. TargetInstance of an instance event is the
                // Win32_Process object that was created or deleted.
                ManagementBaseObject pci = watcher.WaitForNextEvent();
                return new Process((ManagementBaseObject)pci["TargetInstance"]);
            }
            catch (ManagementException me)
            {
                // A timeout is the normal case when nothing happened within the second and becomes
                // null. Any other WMI error propagates and ends the subscription thread.
                if (me.ErrorCode == ManagementStatus.Timedout)
                    return null;
                else throw;
            }
            catch (AccessViolationException)
            {
                // this occurs but we don't care because we're shutting down
                if (signalStop) return null;
                else throw;
            }
        }

        private void MonitorProcessCreate()
        {
            // "within 1" asks WMI to poll for new instances every second. The query matches every
            // process, and filtering by path happens in the loop.
            string query = @"Select * from __InstanceCreationEvent within 1 Where TargetInstance ISA 'Win32_Process'";
            createWatcher = new ManagementEventWatcher(managementScope, new EventQuery(query));
            // A 1-second timeout keeps each wait short so that the loop can notice signalStop.
            createWatcher.Options.Timeout = new TimeSpan(0, 0, 1);
            // A subscription begins with its first wait: both are begun here, before the initial check, so that no
            // start or end after the check goes unseen.
            WaitForNextEvent(createWatcher);
        }
        private void MonitorProcessComplete()
        {
            // Mirrors MonitorProcessCreate for process exits, with the same polling interval and
            // timeout.
            string query = @"Select * from __InstanceDeletionEvent within 1 Where TargetInstance ISA 'Win32_Process'";
            completeWatcher = new ManagementEventWatcher(managementScope, new EventQuery(query));
            completeWatcher.Options.Timeout = new TimeSpan(0, 0, 1);
            WaitForNextEvent(completeWatcher);
        }

        protected override MonitorResult Execute()
        {
            MonitorResult result = new MonitorResult();

            try
            {
                ProcessTemplateCfg cfg = (ProcessTemplateCfg)templateCfg.BaseCfg;
                Process process;
               
                // When ConnectToManagementScope returns false, the existing scope is tried first.
                // On any error the scope is rebuilt through WmiHelper.Reconnect and the lookup is
                // retried once; a second failure propagates out of Execute.
                if (ConnectToManagementScope())
                {
                    process = GetProcess();
                }
                else
                {

                    try
                    {
                        process = GetProcess();
                    }
                    catch (Exception e)
                    {
                        managementScope = WmiHelper.Reconnect(hostCfg, managementScope, e);
                        process = GetProcess();
                    }
                }

                // The outcomes by option match the initial check of the subscription thread,
                // except that failures are thrown here rather than passed to
                // HandleDedicatedThreadException.
                if (process != null) // the process is running
                {
                    switch (cfg.Options)
                    {
                        case ProcessOptions.STOP_AND_FIRE:
                            result.Message = String.Format(Resources.STR_MONITOR_PROCESS_RUNNING + "  Stopping...", cfg.FileName);
                            process.Terminate(0);
                            // Throwing skips the info status below. The catch turns the message
                            // into a Critical result logged at Alert priority.
                            throw new MonitorException(result.Message);

                        case ProcessOptions.FIRE_RUNNING:
                            result.Message = String.Format(Resources.STR_MONITOR_PROCESS_RUNNING, cfg.FileName);
                            throw new MonitorException(result.Message);

                        default:
                            result.Message = String.Format(Resources.STR_MONITOR_PROCESS_RUNNING, cfg.FileName);
                            break;
                    }
                }
                else
                {
                    uint returnValue;
                    switch (cfg.Options)
                    {
                        case ProcessOptions.START_AND_FIRE:
                            result.Message = String.Format(Resources.STR_MONITOR_PROCESS_NOT_RUNNING + "  Starting...", cfg.FileName);
                            Process.Create(cfg.FileName, null, null, out returnValue);
                            throw new MonitorException(result.Message);

                        case ProcessOptions.FIRE_STOPPED:
                            result.Message = String.Format(Resources.STR_MONITOR_PROCESS_NOT_RUNNING, cfg.FileName);
                            Status(Logging.Priority.Warning, result.Message);
                            throw new MonitorException(result.Message);

                        default:
                            result.Message = String.Format(Resources.STR_MONITOR_PROCESS_NOT_RUNNING, cfg.FileName);
                            break;
                    }
                }
                Status(Logging.Priority.Info, result.Message);
            }
            catch (MonitorException me)
            {
                // Only MonitorException is caught; WMI or other errors leave Execute unhandled
                // here.
                result.Exception = me;
                result.MonitorState = MonitorStates.Critical;
                Status(Logging.Priority.Alert, result.Exception.Message);
            }

            return result;
        }

        /// <summary>
        /// Compares full paths ignoring case. For example, "C:\App\svc.exe" matches
        /// "c:\app\SVC.EXE", but a bare "svc.exe" never matches.
        /// </summary>
        private bool IsProcessExecuting
        {
            get
            {
                foreach (Process process in Process.GetInstances(managementScope, "ExecutablePath"))
                {
                    if (String.Compare(process.ExecutablePath, cfg.FileName, true) == 0) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Uses the same match as IsProcessExecuting but returns the first matching instance, or
        /// null when none is running.
        /// </summary>
        private Process GetProcess()
        {
            foreach (Process process in Process.GetInstances(managementScope, "ExecutablePath"))
            {
                if (String.Compare(process.ExecutablePath, cfg.FileName, true) == 0) return process;       
            }

            return null;
        }
    }
}
