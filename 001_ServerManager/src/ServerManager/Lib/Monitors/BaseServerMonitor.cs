using System;
using System.Collections.Generic;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors;

namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// A monitor that checks one service of a host (ping, TCP, HTTP, CPU, ...). The subclass
    /// takes one sample in Execute(); this class turns the sample into a state: OK, or an alert
    /// once the template's failure rate is reached, fires the error or recovery actions, saves
    /// the state and tells the listeners.
    /// </summary>
    public abstract class BaseServerMonitor : BaseMonitor
    {
        protected ServerMonitorStateDat state;

        protected BaseServerMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
            Initialize(false);
        }

        /// <summary>
        /// Takes one sample. A failure is a result whose state is Warning or worse, a result
        /// carrying an exception, or a thrown exception.
        /// </summary>
        protected abstract MonitorResult Execute();

        protected override void Initialize(bool controlThread)
        {
            state = (ServerMonitorStateDat)TemplateFactory.GetState(hostCfg, templateCfg);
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
        /// The failure schedule while the monitor is alerting (when the template has one), else
        /// the normal schedule.
        /// </summary>
        public override ScheduleCfg GetCurrentScheduleCfg()
        {
            SchedulesCfg schedulesCfg = templateCfg.BaseCfg.SchedulesCfg;
            if (schedulesCfg.FailureFrequencyEnabled && state.MonitorState >= MonitorStates.Warning)
            {
                return Dats.SchedulesDat.GetItem(schedulesCfg.FailureScheduleId);
            }
            return Dats.SchedulesDat.GetItem(schedulesCfg.ScheduleId);
        }

        public override void ClearMonitorState(DateTime now)
        {
            if (state.MonitorState >= MonitorStates.Warning)
            {
                ClearMonitorState(templateCfg.BaseCfg.ErrorActionsCfg.ActionRulesCfg, state, now);
            }
        }

        public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime)
        {
            // Only a boxed false (the dedicated thread) makes the call asynchronous: the thread
            // tells the observer itself when it ends.
            bool synchronousCall = !(e is bool) || (bool)e;
            MonitorResult result = null;
            try
            {
                if (saveStateAndFireActions)
                {
                    MonitorStateSubscriptions.Fire(hostCfg, templateCfg, state.MonitorState, true);
                }

                Status(Priority.Debug, "Executing...");
                try
                {
                    result = Execute();
                    if (result.Exception != null && result.MonitorState < MonitorStates.Warning)
                    {
                        result.MonitorState = MonitorStates.Error;
                    }
                    else if (result.MonitorState < MonitorStates.Warning)
                    {
                        result.MonitorState = MonitorStates.OK;
                    }
                }
                catch (Exception ex)
                {
                    if (result == null)
                    {
                        result = templateCfg.BaseCfg.CreateResult();
                    }
                    if (CheckIsShuttingDown(result, synchronousCall)) return result;
                    if (CheckIsTargetShuttingDown(ex, result, synchronousCall)) return result;
                    CheckManagementScope(ex);
                    result.Exception = ex;
                    result.MonitorState = MonitorStates.Error;
                    if (!(ex is MonitorException))
                    {
                        Status(Priority.Error, ex.Message);
                    }
                }
                result.EndTime = DateTime.Now;

                if (saveStateAndFireActions)
                {
                    MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);
                }

                if (signalStop || !saveStateAndFireActions)
                {
                    if (synchronousCall && saveStateAndFireActions) observer.Complete(this);
                    return result;
                }

                if (result.MonitorState == MonitorStates.OK)
                {
                    OnSuccess(result, updateNextTime);
                }
                else
                {
                    OnFailure(result, updateNextTime);
                }

                NotifyListeners(state, result);
                if (synchronousCall)
                {
                    observer.Complete(this);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
                // The run has ended all the same: the service waits for every monitor's Complete before it stops.
                if (synchronousCall && saveStateAndFireActions) observer.Complete(this);
            }
            return result;
        }

        #region Dedicated thread
        /// <summary>
        /// An event seen by a monitor's own subscription thread (process or service watchers) is
        /// a failure: it is saved and acted on like the result of a scheduled run.
        /// </summary>
        protected void HandleDedicatedThreadException(Exception ex)
        {
            HandleDedicatedThreadResult(MonitorStates.Error, ex, null);
        }

        /// <summary>
        /// An event seen by the subscription thread that means the watched object is as wanted:
        /// an OK result with the given message, which fires recovery actions after a failure.
        /// </summary>
        protected void HandleDedicatedThreadRecovery(string message)
        {
            HandleDedicatedThreadResult(MonitorStates.OK, null, message);
        }

        private void HandleDedicatedThreadResult(MonitorStates monitorState, Exception ex, string message)
        {
            if (signalStop) return;
            try
            {
                startTime = DateTime.Now;
                MonitorResult result = templateCfg.BaseCfg.CreateResult();
                result.StartTime = startTime;
                if (ex != null)
                {
                    result.Exception = ex;
                    Status(Priority.Alert, ex.Message);
                }
                else
                {
                    result.Message = message;
                    Status(Priority.Info, message);
                }
                result.MonitorState = monitorState;
                result.EndTime = DateTime.Now;
                MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);
                if (result.MonitorState == MonitorStates.OK)
                {
                    OnSuccess(result, false);
                }
                else
                {
                    OnFailure(result, false);
                }
                NotifyListeners(state, result);
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }
        #endregion

        #region Failure rate
        /// <summary>
        /// The earlier results still inside the failure-rate period that ends at startTime.
        /// </summary>
        private List<MonitorResult> GetResultsInPeriod()
        {
            List<MonitorResult> results = new List<MonitorResult>();
            BaseServerMonitorTemplateCfg cfg = templateCfg.BaseCfg as BaseServerMonitorTemplateCfg;
            if (cfg == null || !cfg.ErrorRateCfg.ErrorRateEnabled)
            {
                return results;
            }
            DateTime periodStart = startTime - cfg.ErrorRateCfg.TimeSpan;
            foreach (MonitorResult r in state.FailureRateResults)
            {
                if (r.StartTime > periodStart)
                {
                    results.Add(r);
                }
            }
            return results;
        }

        /// <summary>
        /// True when this failure makes the monitor alert: always without a failure rate, else
        /// once the failures inside the period (this one included) reach the threshold.
        /// </summary>
        protected bool FailureRateReached(List<MonitorResult> priorResults)
        {
            BaseServerMonitorTemplateCfg cfg = templateCfg.BaseCfg as BaseServerMonitorTemplateCfg;
            if (cfg == null || !cfg.ErrorRateCfg.ErrorRateEnabled)
            {
                return true;
            }
            int failures = 1;
            foreach (MonitorResult r in priorResults)
            {
                if (r.MonitorState >= MonitorStates.Warning) failures++;
            }
            return failures >= cfg.ErrorRateCfg.ErrorRateThresholdValue;
        }
        #endregion

        #region Save and actions
        private List<MonitorResult> pendingFailureRateResults;
        private bool pendingDropNextRecoveryAction;

        protected override void SaveState(BaseMonitorStateDat state, MonitorResult result, bool pendingActions, bool updateNextTime)
        {
            if (this.signalStop)
            {
                return;
            }

            if (result != state.Result) SaveToHistory(result);   // a failure below the failure rate keeps the state's result, already in the history

            DateTime nextTime = new DateTime(state.NextTimeExecute);
            if (updateNextTime)
            {
                nextTime = templateCfg.BaseCfg.CalculateNextTime(result.MonitorState, startTime, ref intervalTicks);
            }
            ((ServerMonitorStateDat)state).SaveState(startTime, nextTime, result, pendingFailureRateResults, pendingActions, pendingDropNextRecoveryAction);
        }

        private void OnSuccess(MonitorResult result, bool updateNextTime)
        {
            bool recovered = state.MonitorState >= MonitorStates.Warning;
            bool dropRecovery = state.DropNextRecoveryAction;
            List<MonitorResult> prior = GetResultsInPeriod();
            prior.Add(result);
            pendingFailureRateResults = prior;
            pendingDropNextRecoveryAction = false;
            SaveState(state, result, false, updateNextTime);

            if (recovered)
            {
                MonitorActionData actionData = new MonitorActionData(this, result);
                if (dropRecovery)
                {
                    Status(Priority.Notice, Resources.STR_SUPPRESSING_RECOVERY_ACTIONS);
                }
                else
                {
                    FireRecoveryActions(actionData);
                }
                NotifyListeners(actionData);
            }
        }

        private void OnFailure(MonitorResult result, bool updateNextTime)
        {
            List<MonitorResult> prior = GetResultsInPeriod();
            bool rateReached = FailureRateReached(prior);
            prior.Add(result);
            pendingFailureRateResults = prior;
            pendingDropNextRecoveryAction = state.DropNextRecoveryAction;

            if (!rateReached)
            {
                // Below the failure rate the failure is only recorded; the state stays as it was.
                Status(Priority.Notice, "Failure rate not reached.  " + result.Message);
                MonitorResult kept = state.Result ?? new MonitorResult(startTime);
                SaveState(state, kept, false, updateNextTime);
                return;
            }

            bool suppress = templateCfg.BaseCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions;
            bool fire = !suppress || state.ShouldTrigger(result);
            bool notify = fire || state.Message != result.Message;
            ActionSuppressionReaons reason = SaveTriggerState(state, result, fire, updateNextTime);

            if (notify)
            {
                MonitorActionData actionData = new MonitorActionData(this, result);
                if (fire)
                {
                    if (reason == ActionSuppressionReaons.HostIsTriggered)
                    {
                        Status(Priority.Notice, "Suppressing actions.  Host state is higher or equal to monitor state.");
                    }
                    else if (reason == ActionSuppressionReaons.GroupIsTriggered)
                    {
                        Status(Priority.Notice, "Suppressing actions.  Group state is higher or equal to monitor state.");
                    }
                    else
                    {
                        Status(Priority.Notice, "Firing actions...");
                        FireErrorActions(actionData);
                    }
                }
                else
                {
                    Status(Priority.Notice, "Suppressing actions.");
                }
                NotifyListeners(actionData);
            }
        }
        #endregion
    }
}
