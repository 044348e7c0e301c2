/*
 * Abstract base for a monitor that checks one host against one template, either in passes started
 * from outside through Execute(object) or on its own dedicated thread. Start launches that thread,
 * which loops Execute and then sleeps for intervalTicks until signalStop is set. Refresh reloads
 * the host and template settings and sets the stop flag when either is removed, disabled or
 * unassigned, or when the schedule or scan setting no longer calls for the thread; otherwise it
 * re-runs Initialize(true) and ClearMonitorState. Status text goes to the UI observer when one is
 * attached and to the logger when not. Results flow through UpdateResult,
 * SaveTriggerState/SaveState and NotifyListeners, and the last three share startTime,
 * intervalTicks and signalStop with the thread loop.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Export;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Threading;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Monitors
{
    public abstract class BaseMonitor : HostTemplateContainer, IStatus
    {
        /// <summary>
        /// Start of the current pass, reset on each loop of DedicatedThread; SaveState and
        /// PendingExecution measure from it, while startUpTime keeps the construction time that
        /// StartTime returns.
        /// </summary>
        protected DateTime startTime;
        protected DateTime startUpTime;
        /// <summary>
        /// Asked by CheckIsShuttingDown whether the whole service is stopping, and told Complete
        /// when a pass or the dedicated thread ends.
        /// </summary>
        protected IMonitorObserver observer;
        /// <summary>
        /// One-way stop flag: only SignalStop writes it, setting it to true. It is read by the
        /// thread loop, SaveState and Refresh, and CBThread.Sleep receives it by ref.
        /// </summary>
        protected bool signalStop = false;
        /// <summary>
        /// Sleep length of the dedicated thread, in ticks. SetIntervalTicks sets it, and
        /// CalculateNextTime and CBThread.Sleep take it by ref and may change it. Example: a fixed
        /// 30-second schedule gives 30 × 10,000,000 = 300,000,000.
        /// </summary>
        protected long intervalTicks = 0L;
        /// <summary>
        /// True only while the body of DedicatedThread runs; the finally block there clears it.
        /// Refresh and SetIntervalTicks read it to decide whether to stop or start the thread.
        /// </summary>
        protected bool isRunning = false;
        /// <summary>
        /// The dedicated thread. Start creates it only when this is null, and nothing here resets
        /// it, so one instance starts at most one thread.
        /// </summary>
        Thread t = null;
        /// <summary>
        /// Cached WMI connection. It is set to null after certain errors so that
        /// ConnectToManagementScope builds a new one.
        /// </summary>
        protected ManagementScope managementScope = null;
        protected IClientObserver uiMonitorObserver;
        protected const string CANCELED_MSG = "Scan canceled.";
        /// <summary>
        /// When above zero, Status and StatusVerbose send messages through ClientStatus tagged with
        /// this id instead of plain Status.
        /// </summary>
        protected ushort commandId = 0;
        #region Constructors
        protected BaseMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg)
        {
            // Both start times begin at the same value; only startTime is moved forward later.
            this.startUpTime = this.startTime = startDateTime;
            this.observer = observer;
        }
        /// <summary>
        /// Refresh calls this with true, which lets a subclass start or stop the dedicated thread
        /// (see SetIntervalTicks).
        /// </summary>
        protected abstract void Initialize(bool controlThread);
        #endregion

        #region Monitors
        public abstract MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime);

        /// <summary>
        /// Current state of this monitor, used to ask the template whether a dedicated thread is
        /// required or due.
        /// </summary>
        protected abstract MonitorStates GetMonitorState();
        #endregion

        #region Public
        public ushort CommandId
        {
            set
            {
                this.commandId = value;
            }
        }

        #region ServerManager.Lib.Logging.IStatus Members
        public IClientObserver UIMonitorObserver
        {
            set
            {
                this.uiMonitorObserver = value;
            }
        }

        /// <summary>
        /// Without a UI observer the message goes to Logger; with one it goes to the observer
        /// instead, never to both. In each case the text is "{ToString()} - {msg}".
        /// </summary>
        public virtual void Status(Priority pri, String msg)
        {
            if (uiMonitorObserver == null)
            {
                Logger.Log(pri, string.Format("{0} - {1}", ToString(), msg));
            }
            if (uiMonitorObserver != null)
            {
                if (commandId > 0)
                {
                    uiMonitorObserver.ClientStatus(pri, string.Format("{0} - {1}", ToString(), msg), this.commandId);
                }
                else
                {
                    uiMonitorObserver.Status(pri, string.Format("{0} - {1}", ToString(), msg));
                }
            }
        }

        /// <summary>
        /// Same routing as Status, except the message is dropped when no UI observer is attached;
        /// nothing is logged.
        /// </summary>
        public void StatusVerbose(Priority pri, String msg)
        {
            if (uiMonitorObserver != null)
            {
                if (commandId > 0)
                {
                    uiMonitorObserver.ClientStatus(pri, string.Format("{0} - {1}", ToString(), msg), this.commandId);
                }
                else
                {
                    uiMonitorObserver.Status(pri, string.Format("{0} - {1}", ToString(), msg));
                }
            }
        }
        #endregion
        /// <summary>
        /// Reports the message at Info, appends it to the monitor's history under the given state,
        /// then fires the monitor-complete subscriptions, in that order.
        /// </summary>
        protected void Log(MonitorStates monitorState, String message)
        {
            Status(Priority.Info, message);
            HistoryFactory.Create(this, this).Log(monitorState, message);
            MonitorCompleteSubscriptions.Fire(HostCfg, TemplateCfg, monitorState, message);
        }
        #endregion

        #region Properties
        public bool IsRunning
        {
            get { return this.isRunning; }
        }

        public virtual ManagementScope ManagementScope
        {
            get { return this.managementScope; }
            set { this.managementScope = value; }
        }

        /// <summary>
        /// Re-evaluated on each read, because the answer depends on the monitor's current state.
        /// </summary>
        public bool RequiresDedicatedThread 
        { 
            get { return templateCfg.BaseCfg.RequiresDedicatedThread(this.GetMonitorState());  }
        }

        public virtual bool RequiresManagementScope
        {
            get { return false; }
        }

        public DateTime StartTime
        {
            get { return startUpTime; }
        }

        /// <summary>
        /// Display text for the schedule in force. With Scan off it returns the fixed text.
        /// Otherwise it picks the failure schedule when failure frequency is enabled and the stored
        /// state is Warning or worse, and the normal schedule in all other cases. It falls back to
        /// "No schedule assigned" when the chosen id resolves to nothing.
        /// </summary>
        public string Schedule
        {
            get
            {
                string ret;
                BaseTemplateTypeCfg basecfg = templateCfg.BaseCfg;
                if (!basecfg.Scan)
                {
                    ret = "Requires Dedicated Thread";
                }
                else
                {
                    SchedulesCfg schedulescfg = basecfg.SchedulesCfg;
                    ScheduleCfg schedulecfg = null;
                    BaseMonitorStateDat state = TemplateFactory.GetState(hostCfg, templateCfg);
                    // Relies on MonitorStates being ordered so that worse states compare greater
                    // than Warning.
                    if (schedulescfg.FailureFrequencyEnabled &&
                        state.MonitorState >= MonitorStates.Warning)
                    {
                        schedulecfg = Dats.SchedulesDat.GetItem(schedulescfg.FailureScheduleId);
                    }
                    else
                    {
                        schedulecfg = Dats.SchedulesDat.GetItem(schedulescfg.ScheduleId);
                    }
                    if (schedulecfg == null)
                    {
                        ret = "No schedule assigned";
                    }
                    else
                    {
                        ret = schedulecfg.ToString();
                    }
                }

                return ret;
            }
        }
        #endregion

        #region Protected
        /// <summary>
        /// Does nothing here; Refresh calls it last, after Initialize(true).
        /// </summary>
        public virtual void ClearMonitorState(DateTime now)
        {

        }

        /// <summary>
        /// Called on a running monitor just before a user clears its alert, and PostReset just
        /// after; key names the item cleared, or is null for the whole template. Monitors that keep
        /// alert state of their own override these.
        /// </summary>
        public virtual void PreReset(string key)
        {
        }

        public virtual void PostReset(string key)
        {
        }

        /// <summary>
        /// Auto-clears a raised state once cfg.Interval ticks have passed since actions last fired.
        /// Example: Interval 3,000,000,000 (5 minutes) and actions last fired 6 minutes ago gives a
        /// gap of 3,600,000,000, so the state is cleared; at 4 minutes it is kept. Nothing happens
        /// when AutoClear is off.
        /// </summary>
        protected void ClearMonitorState(ActionRulesCfg cfg, BaseMonitorStateDat state, DateTime now)
        {
            if (cfg.AutoClear)
            {
                if (now.Ticks - state.LastTimeActionsFired >= cfg.Interval)
                {
                    // Built before the clear, so the text names the state being cleared.
                    string message = string.Format("{0} state automatically cleared at {1}", state.MonitorState, now);
                    state.ClearMonitorState(now, message, this);
                    Status(Priority.Notice, message);
                    // Fired after the clear, so subscribers receive the state as it stands after
                    // clearing.
                    MonitorStateSubscriptions.Fire(new MonitorStateUpdateData(hostCfg.GetMonitorState(), templateCfg.Id, state.MonitorState, message));
                }
            }
        }

        /// <summary>
        /// Runs a full pass that saves state, fires actions and moves the next run time. Any
        /// exception is logged and swallowed, so one failed pass does not end the dedicated
        /// thread's loop.
        /// </summary>
        public virtual void Execute(object e)
        {
            try
            {
                this.Execute(e, true, true);
                if (this.signalStop)
                {
                    Status(Priority.Debug, CANCELED_MSG);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        public MonitorThreadStates PendingDedicatedThreadExecution(DateTime now)
        {
            return templateCfg.BaseCfg.PendingDedicatedThreadExecution(GetMonitorState(), now);
        }

        /// <summary>
        /// A next time of zero or less means nothing is scheduled, so the result is false.
        /// Otherwise the monitor is due when the next time is at or before startTime. Example: next
        /// 100 and start 150 gives true; next 200 and start 150 gives false. The base
        /// GetNextTimeToExecute returns 0, so this is false unless a subclass overrides it.
        /// </summary>
        public bool PendingExecution()
        {
            long nextTime = this.GetNextTimeToExecute();
            return nextTime <= 0 ? false : !(nextTime > startTime.Ticks);
        }

        /// <summary>
        /// Reloads fresh copies of the host and template by id, then runs a chain of checks. Most
        /// checks signal a stop only when the thread is running, and every check that fails
        /// returns, so Initialize is skipped.
        /// </summary>
        public virtual void Refresh(DateTime now)
        {
            HostCfg hostcfg = Dats.HostsDat.GetItem(hostCfg.Id);
            TemplateCfg tmplctfg = Dats.TemplatesDat.GetItem(templateCfg.Id);
            if (hostcfg == null)
            {
                if (this.isRunning)
                {
                    Status(Priority.Info, "Host has been removed.  Shutting down monitor...");
                    SignalStop();
                }
                return;
            }
            if (tmplctfg == null)
            {
                if (this.isRunning)
                {
                    Status(Priority.Info, "Template has been removed.  Shutting down monitor...");
                    SignalStop();
                }
                return;
            }

            // Scan was off and is now on: the stop is signalled even when the thread is not
            // running.
            if (!templateCfg.BaseCfg.Scan && tmplctfg.BaseCfg.Scan)
            {
                Status(Priority.Info, Resources.STR_THREAD_SUBSCRIPTION_NO_LONGER_REQ);
                SignalStop();
                return;
            }

            // Scan turned off while the dedicated thread is still alive.
            if (!tmplctfg.BaseCfg.Scan && this.t != null && t.IsAlive)
            {
                Status(Priority.Info, Resources.STR_THREAD_SCAN_NO_LONGER_REQ);
                SignalStop();
                return;
            }

            // The reloaded settings are adopted only here, because the two checks above compare
            // the old templateCfg with the new one.
            hostCfg = hostcfg;
            templateCfg = tmplctfg;

            if (!hostCfg.IsAssignedToTemplate(templateCfg))
            {
                if (this.isRunning)
                {
                    Status(Priority.Info, "Template no longer assinged to host.  Shutting down monitor...");
                    SignalStop();
                }
                return;
            }

            if (!hostCfg.EnableDisableCfg.Enabled)
            {
                if (this.isRunning)
                {
                    Status(Priority.Info, "Host has been disabled.  Shutting down monitor...");
                    SignalStop();
                }
                return;
            }

            if (hostCfg.EnableDisableCfg.Disabled)
            {
                if (this.isRunning)
                {
                    Status(Priority.Info, "Host has been temporarily disabled.  Shutting down monitor...");
                    SignalStop();
                }
                return;
            }

            if (!templateCfg.EnableDisableCfg.Enabled)
            {
                if (this.isRunning)
                {
                    Status(Priority.Info, "Template has been disabled.  Shutting down monitor...");
                    SignalStop();
                }
                return;
            }

            if (templateCfg.EnableDisableCfg.Disabled)
            {
                if (this.isRunning)
                {
                    Status(Priority.Info, "Template has been temporarily disabled.  Shutting down monitor...");
                    SignalStop();
                }
                return;
            }

            if (this.isRunning)
            {
                BaseTemplateTypeCfg baseCfg = templateCfg.BaseCfg;
                if (baseCfg != null)
                {
                    // While running, the template's schedule or exclusion period can demand
                    // shutdown; that is recorded in history as Disabled.
                    switch (baseCfg.PendingDedicatedThreadExecution(GetMonitorState(), now))
                    {
                        case MonitorThreadStates.SHUTDOWN_PER_SCHEDULE:
                            {
                                Log(MonitorStates.Disabled, "Dedicated thread no longer required.  Shutting down...");
                                SignalStop();
                                return;
                            }
                        case MonitorThreadStates.SHUTDOWN_PER_EXCLUSION:
                            {
                                Log(MonitorStates.Disabled, "Exclusion period detected.  Shutting down dedicated thread...");
                                SignalStop();
                                return;
                            }
                    }
                }
            }

            // Once a stop has been signalled, the monitor is not re-initialized.
            if (this.signalStop)
            {
                return;
            }

            Initialize(true);
            ClearMonitorState(now);
        }

        /// <summary>
        /// Setting the flag again is harmless: the debug message is written only on the first call.
        /// The loop notices the flag only between passes or through CBThread.Sleep, which holds it
        /// by ref.
        /// </summary>
        public virtual void SignalStop()
        {
            if (!signalStop)
            {
                Status(Priority.Debug, "Signaled to terminate...");
                signalStop = true;
            }
        }

        public Boolean SignaledToStop
        {
            get { return signalStop; }
        }

        public bool Canceled
        {
            get { return this.signalStop; }
        }

        /// <summary>
        /// Does nothing if a thread was already created, even one that has since exited.
        /// </summary>
        public virtual void Start()
        {
            if (this.t == null)
            {
                this.t = new Thread(new ThreadStart(this.DedicatedThread));
                t.Start();
            }
        }

        public virtual ScheduleCfg GetCurrentScheduleCfg()
        {
            return null;
        }

        protected virtual long GetNextTimeToExecute()
        {
            return 0L;
        }

        /// <summary>
        /// Does nothing when the template's Scan flag is false or no schedule is returned. Only a
        /// Fixed schedule measured in seconds sets intervalTicks, and with controlThread it starts
        /// a stopped thread. Any other schedule type or frequency stops a running thread. Example:
        /// EveryXSeconds 15 gives 150,000,000 ticks.
        /// </summary>
        protected void SetIntervalTicks(bool controlThread)
        {
            BaseTemplateTypeCfg baseCfg = templateCfg.BaseCfg;
            if (baseCfg != null)
            {
                if (!baseCfg.Scan)
                {
                    return;
                }
            }

            ScheduleCfg scheduleCfg = GetCurrentScheduleCfg();
            if (scheduleCfg != null)
            {
                switch (scheduleCfg.Type)
                {
                    case ScheduleTypes.Fixed:
                        {
                            switch (scheduleCfg.FixedCfg.FrequencyType)
                            {
                                case FrequencyTypes.Seconds:
                                    {
                                        this.intervalTicks = scheduleCfg.FixedCfg.EveryXSeconds * TimeSpan.TicksPerSecond;
                                        if (controlThread && !isRunning)
                                        {
                                            this.Start();
                                        }
                                    }
                                    break;

                                default:
                                    {
                                        if (controlThread && isRunning)
                                        {
                                            SignalStop();
                                        }
                                    }
                                    break;

                            }
                        }
                        break;

                    default:
                        {
                            if (controlThread && isRunning)
                            {
                                SignalStop();
                            }
                        }
                        break;
                }
            }
        }

        #region Update Result
        /// <summary>
        /// A MonitorException is left as it is. For any other exception an existing
        /// result.Exception is kept; otherwise a message is built. With debug logging it is "Type:
        /// message" plus the inner exception on a second line. Without it, the inner message is
        /// used when present and the outer message when not. The result is then marked Error.
        /// </summary>
        protected void UpdateResult(MonitorResult result, Exception ex)
        {
            if (!(ex is MonitorException))
            {
                if (result.Exception == null)
                {
                    string errmsg;
                    if (Logger.LogDebug)
                    {
                        errmsg = string.Format("{0}: {1}", ex.GetType().ToString(), ex.Message);
                        if (ex.InnerException != null)
                        {
                            errmsg += string.Format("\r\n{0}: {1}", ex.InnerException.GetType().ToString(), ex.InnerException.Message);
                        }
                    }
                    else
                    {
                        errmsg = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                    }

                    result.Exception = new Exception(errmsg);
                }
                result.MonitorState = MonitorStates.Error;
                Status(Priority.Error, result.Exception.Message);
            }
        }
        #endregion

        #region Exception
        /// <summary>
        /// Returns true when the service is stopping; it then records the shutdown text as the
        /// result's exception and optionally reports completion.
        /// </summary>
        protected bool CheckIsShuttingDown(BaseResult result, bool bFireOnComplete)
        {
            if (observer != null &&
                 observer.IsShuttingDown())
            {
                Status(Priority.Notice, Resources.STR_SHUTTING_DOWN);
                result.Exception = new Exception(Resources.STR_SHUTTING_DOWN);
                if (bFireOnComplete)
                {
                    observer.Complete(this);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats a WMI ShuttingDown error from the target as the end of the pass. The exception is
        /// stored on the result and true is returned; any other exception gives false.
        /// </summary>
        public bool CheckIsTargetShuttingDown(Exception ex, BaseResult result, bool bFireOnComplete)
        {
            ManagementException mex = ex as ManagementException;
            if (mex != null &&
                 mex.ErrorCode == ManagementStatus.ShuttingDown)
            {
                Status(Priority.Error, ex.Message);
                result.Exception = ex;
                if (bFireOnComplete)
                {
                    observer.Complete(this);
                }
                return true;
            }
            return false;
        }
        #endregion

        public long IntervalTicks
        {
            get { return intervalTicks; }
        }
        #endregion

        #region Private
        /// <summary>
        /// The time is taken once before the loop. Each pass stamps startTime with it, and
        /// CBThread.Sleep returns the time for the next pass. An exception ends the loop and is
        /// reported; observer.Complete is reached only when the loop exits on the stop flag.
        /// </summary>
        private void DedicatedThread()
        {
            try
            {
                Status(Priority.Info, "Started");
                isRunning = true;
                long now = DateTime.Now.Ticks;
                while (!signalStop)
                {
                    startTime = new DateTime(now);
                    // A boxed false matches Execute(object), so each pass runs the full
                    // save-and-fire path.
                    Execute(false);
                    now = CBThread.Sleep(now, ref intervalTicks, ref signalStop);
                }
                Status(Priority.Info, "Shutdown");
                observer.Complete(this);
            }
            catch (Exception ex)
            {
                Status(Priority.Error, string.Format("Unhandled exception. {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
            finally
            {
                isRunning = false;
            }
        }

        protected void NotifyListeners(MonitorActionData actionData)
        {
            HostState hstate = hostCfg.GetMonitorState();
            MonitorStateUpdateData data;
            // An OK state is published with the short message; any other state is published with
            // the trigger message.
            if (actionData.MonitorState == MonitorStates.OK)
            {
                data = new MonitorStateUpdateData(hstate, templateCfg.Id, actionData.MonitorState, actionData.ShortMessage);
            }
            else
            {
                data = new MonitorStateUpdateData(hstate, templateCfg.Id, actionData.MonitorState, actionData.TriggerMessage);
            }
            MonitorStateSubscriptions.Fire(data);
        }

        /// <summary>
        /// Uses the templateCfg parameter, not the field, for the template id.
        /// </summary>
        protected void NotifyListeners(TemplateCfg templateCfg, MonitorStates monitorState, string shortMessage)
        {
            MonitorStateSubscriptions.Fire(new MonitorStateUpdateData(hostCfg.GetMonitorState(), templateCfg.Id, monitorState, shortMessage));
        }

        protected void NotifyListeners(BaseMonitorStateDat state)
        {
            MonitorCompleteSubscriptions.Fire(state);
        }

        protected void NotifyListeners(BaseMonitorStateDat state, BaseResult result)
        {
            MonitorCompleteSubscriptions.Fire(state, result);
        }

        /// <summary>
        /// Skipped entirely once a stop is signalled. History is written first. The stored
        /// NextTimeExecute is kept unless updateNextTime is set, in which case it is recalculated
        /// from startTime, which may also change intervalTicks.
        /// </summary>
        protected virtual void SaveState(BaseMonitorStateDat state, MonitorResult result, bool pendingActions, bool updateNextTime)
        {
            if (this.signalStop)
            {
                return;
            }

            this.SaveToHistory(result);

            DateTime nextTime = new DateTime(state.NextTimeExecute);
            if (updateNextTime)
            {
                nextTime = templateCfg.BaseCfg.CalculateNextTime(result.MonitorState, startTime, ref intervalTicks);
            }
            state.SaveState(startTime, nextTime, result, pendingActions, false);
        }

        /// <summary>
        /// State is saved in every branch; the return value only tells the caller why actions
        /// should be suppressed. When the hierarchy rules deny trigger actions the result is
        /// GroupIsTriggered. With OnlyFireWhenSiblingsAreOK, the host mutex is held across the
        /// comparison and the save. HostIsTriggered is returned when the host is already at or
        /// above this result's state.
        /// </summary>
        protected ActionSuppressionReaons SaveTriggerState(BaseMonitorStateDat state, MonitorResult result, bool pendingActions, bool updateNextTime)
        {
            ActionSuppressionReaons retval = ActionSuppressionReaons.None;

            if (pendingActions)
            {
                if (!QueryFireTriggerActions())
                {
                    retval = ActionSuppressionReaons.GroupIsTriggered;
                    SaveState(state, result, pendingActions, updateNextTime);
                }
                else
                {
                    if (templateCfg.BaseCfg.OnlyFireWhenSiblingsAreOK)
                    {
                        try
                        {
                            hostCfg.CreateMutex();
                            hostCfg.WaitForMutex();
                            if (hostCfg.MonitorState >= result.MonitorState)
                            {
                                retval = ActionSuppressionReaons.HostIsTriggered;
                            }
                            SaveState(state, result, pendingActions, updateNextTime);
                        }
                        finally
                        {
                            // Released in finally so that a failed save does not leave the host
                            // mutex held.
                            hostCfg.ReleaseMutex();
                        }
                    }
                    else
                    {
                        SaveState(state, result, pendingActions, updateNextTime);
                    }
                }
            }
            else
            {
                SaveState(state, result, pendingActions, updateNextTime);
            }

            return retval;
        }

        /// <summary>
        /// A history write failure is reported as an error but does not fail the pass.
        /// </summary>
        protected virtual void SaveToHistory(MonitorResult result)
        {
            try
            {
                if (templateCfg.BaseCfg.RetainHistory)
                {
                    HistoryFactory.Create(this, this).Append(result);
                }
            }
            catch (Exception ex)
            {
                Status(Priority.Error, string.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
            }
        }

        /// <summary>
        /// Returns true only when it built and connected a new scope, and false when the cached
        /// scope is already connected. If the connect fails, the cache is cleared and the exception
        /// is rethrown.
        /// </summary>
        protected bool ConnectToManagementScope()
        {
            bool ce = false;
            if (managementScope == null || !managementScope.IsConnected)
            {
                managementScope = WmiHelper.GetManagementScope(hostCfg);
                try
                {
                    managementScope.Connect();
                    ce = true;
                }
                catch (Exception)
                {
                    managementScope = null;
                    throw;
                }
            }
            else
            {
                return false;
            }
            return ce;
        }

        /// <summary>
        /// Drops the cached scope on access-denied or on any of the listed COM error codes, so the
        /// next ConnectToManagementScope builds a new connection; other errors keep it.
        /// </summary>
        protected void CheckManagementScope(Exception ex)
        {
            if (ex is System.UnauthorizedAccessException)
            {
                managementScope = null;
            }
            else
            {
                COMException cex = ex as COMException;
                if (cex != null)
                {
                    switch (cex.ErrorCode)
                    {
                        case -2147417848:
                        case -2147023174:
                        case -2147023170:
                            {
                                managementScope = null;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// For the same errors as CheckManagementScope it reconnects at once; any other exception
        /// is rethrown to the caller.
        /// </summary>
        protected void Reconnect(Exception ex)
        {
            if (ex is System.UnauthorizedAccessException)
            {
                managementScope = null;
                ConnectToManagementScope();
                return;
            }

            COMException cex = ex as COMException;
            if (cex != null)
            {
                switch (cex.ErrorCode)
                {
                    case -2147417848:
                    case -2147023174:
                    case -2147023170:
                        {
                            managementScope = null;
                            ConnectToManagementScope();
                            return;
                        }
                }
            }
            throw ex;
        }

        protected void FireErrorActions(ActionData actionData)
        {
            templateCfg.BaseCfg.ErrorActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.MonitorError, this);
        }

        /// <summary>
        /// Runs each configured action in turn, writing its id into the shared actionData before
        /// each call. Ids with no matching action are skipped, and a failing action is reported
        /// without stopping the rest.
        /// </summary>
        protected void FireCompleteActions(FkIdsCfg completeActionIdsCfg, ActionData actionData, HtmlTemplateCfg htmlTemplateCfg)
        {
            foreach (uint completeActionId in completeActionIdsCfg.Ids)
            {
                try
                {
                    actionData.ActionId = completeActionId;
                    ActionCfg actionCfg = Dats.ActionsDat.GetItem(completeActionId);
                    if (actionCfg != null)
                    {
                        actionCfg.Execute(actionData, htmlTemplateCfg.FullPath, this);
                    }
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, string.Format("Unable to fire action.  {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Same per-action loop as FireCompleteActions, using the template's recovery action ids
        /// and the common recovery HTML template.
        /// </summary>
        protected virtual void FireRecoveryActions(ActionData actionData)
        {
            foreach (uint recoveryActionId in templateCfg.BaseCfg.RecoveryActionIdsCfg.Ids)
            {
                try
                {
                    actionData.ActionId = recoveryActionId;
                    ActionCfg actionCfg = Dats.ActionsDat.GetItem(recoveryActionId);
                    if (actionCfg != null)
                    {
                        actionCfg.Execute(actionData, Dats.CommonHtmlTemplatesDat.ServerMonitorRecovery.FullPath, this);
                    }
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, string.Format("Unable to fire recovery action.  {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Allows trigger actions unless every assigned group has a parent that drops trigger
        /// actions and all monitors under that parent are Critical or worse. The first group
        /// without a parent, whose parent does not drop, whose parent has no monitors, or that has
        /// any monitor below Critical returns true at once. No groups gives true. Example: one
        /// group whose dropping parent has two Critical monitors gives false.
        /// </summary>
        public bool QueryFireTriggerActions()
        {
            bool ret = true;
            List<MonitorGroupCfg> monitorGroupCfgs = Dats.MonitorHierarchyLinksDat.GetAssignedGroups(this);
            foreach (MonitorGroupCfg monitorGroupCfg in monitorGroupCfgs)
            {
                MonitorGroupCfg parentCfg = monitorGroupCfg.ParentCfg;
                if (parentCfg != null)
                {
                    if (parentCfg.DropTriggerActions)
                    {
                        List<HostTemplateContainer> siblings = Dats.MonitorHierarchyLinksDat.GetAssignedMonitors(parentCfg);
                        if (siblings.Count == 0)
                        {
                            return true;
                        }
                        else
                        {
                            foreach (HostTemplateContainer sibling in siblings)
                            {
                                BaseMonitorStateDat state = TemplateFactory.GetState(sibling.HostCfg, sibling.TemplateCfg);
                                if (state.MonitorState < MonitorStates.Critical)
                                {
                                    return true;
                                }
                            }
                            ret = false;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return ret;
        }
        #endregion
    }
}
