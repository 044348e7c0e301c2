using System;

using ServerManager.Lib.Export;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// A monitor that does a job (clean a directory, back up or consolidate logs, delete temp
    /// files). A run that ends well fires the complete actions (and the recovery actions after a
    /// failure); a failed run fires the error actions. Either way the state is saved and the
    /// listeners are told.
    /// </summary>
    public abstract class BaseFunctionMonitor : BaseMonitor
    {
        protected BaseMonitorStateDat state;
        /// <summary>
        /// Set by ExecuteCollectionItem: the next run does this one item instead of the whole job.
        /// </summary>
        protected object collectionItem;

        protected BaseFunctionMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
            Initialize(false);
        }

        protected abstract MonitorResult Execute();

        protected virtual MonitorResult ExecuteCollectionItemImpl(object item)
        {
            return Execute();
        }

        /// <summary>
        /// Runs the job for one item (a log, a file set) and saves and reports it like a run.
        /// </summary>
        public virtual MonitorResult ExecuteCollectionItem(object item)
        {
            this.collectionItem = item;
            return Execute(false, true, true);
        }

        protected virtual MonitorActionData CreateCompleteActionData(MonitorResult result)
        {
            return new MonitorActionData(this, result);
        }

        protected virtual MonitorActionData CreateErrorActionData(MonitorResult result)
        {
            return new MonitorActionData(this, result);
        }

        /// <summary>
        /// The report template of the complete actions; null sends no complete actions.
        /// </summary>
        protected virtual HtmlTemplateCfg GetCompleteHtmlTemplate()
        {
            return null;
        }

        protected override void Initialize(bool controlThread)
        {
            state = TemplateFactory.GetState(hostCfg, templateCfg);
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
                    result = collectionItem != null ? ExecuteCollectionItemImpl(collectionItem) : Execute();
                    if (result.Exception != null && result.MonitorState < MonitorStates.Warning)
                    {
                        result.MonitorState = MonitorStates.Error;
                    }
                    else if (result.MonitorState == MonitorStates.Initialized)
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
                finally
                {
                    collectionItem = null;
                }
                result.EndTime = DateTime.Now;

                if (saveStateAndFireActions)
                {
                    MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);
                    if (!signalStop)
                    {
                        if (result.MonitorState < MonitorStates.Warning)
                        {
                            OnSuccess(result, updateNextTime);
                        }
                        else
                        {
                            OnFailure(result, updateNextTime);
                        }
                        NotifyListeners(state, result);
                    }
                    if (synchronousCall && observer != null)
                    {
                        observer.Complete(this);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
            return result;
        }

        private void OnSuccess(MonitorResult result, bool updateNextTime)
        {
            bool recovered = state.MonitorState >= MonitorStates.Warning;
            bool dropRecovery = state.DropNextRecoveryAction;
            SaveState(state, result, false, updateNextTime);

            MonitorActionData actionData = CreateCompleteActionData(result);
            HtmlTemplateCfg htmlTemplateCfg = GetCompleteHtmlTemplate();
            if (htmlTemplateCfg != null)
            {
                FireCompleteActions(templateCfg.BaseCfg.CompleteActionIdsCfg, actionData, htmlTemplateCfg);
            }
            if (recovered)
            {
                if (dropRecovery)
                {
                    Status(Priority.Notice, Resources.STR_SUPPRESSING_RECOVERY_ACTIONS);
                }
                else
                {
                    FireRecoveryActions(actionData);
                }
            }
            NotifyListeners(actionData);
        }

        private void OnFailure(MonitorResult result, bool updateNextTime)
        {
            bool suppress = templateCfg.BaseCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions;
            bool fire = !suppress || state.ShouldTrigger(result);
            bool notify = fire || state.Message != result.Message;
            ActionSuppressionReaons reason = SaveTriggerState(state, result, fire, updateNextTime);

            if (notify)
            {
                MonitorActionData actionData = CreateErrorActionData(result);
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
    }
}
