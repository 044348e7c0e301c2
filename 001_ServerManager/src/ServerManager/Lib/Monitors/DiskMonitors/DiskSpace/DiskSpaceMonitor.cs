using System;
using System.Collections.Generic;

using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;

namespace ServerManager.Lib.Monitors.DiskMonitors.DiskSpace
{
    /// <summary>
    /// Monitor that reads the capacity and free space of each configured disk share of the host
    /// and raises Critical or Warning per share when the free space falls under the share's
    /// minimum, or the used space grew by more than its delta since the last run.
    /// </summary>
    public class DiskSpaceMonitor : BaseMonitor
    {
        private DiskSpaceTemplateCfg typeCfg;
        private StateDat state;

        #region *** Constructors ***

        public DiskSpaceMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base(hostCfg, templateCfg, startDateTime, observer)
        {
            Initialize(false);
        }

        #endregion

        /// <summary>
        /// Runs from the constructor with controlThread false; the config cast assumes the
        /// template's BaseCfg is a DiskSpaceTemplateCfg and will throw otherwise.
        /// </summary>
        protected override void Initialize(bool controlThread)
        {
            typeCfg = (DiskSpaceTemplateCfg)templateCfg.BaseCfg;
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
        /// Clears using the action rules of the current alert state; in any other state nothing is
        /// cleared.
        /// </summary>
        public override void ClearMonitorState(DateTime now)
        {
            switch (state.MonitorState)
            {
                case MonitorStates.Warning:
                    base.ClearMonitorState(typeCfg.WarningActionsCfg.ActionRulesCfg, state, now);
                    break;
                case MonitorStates.Critical:
                    base.ClearMonitorState(typeCfg.CriticalActionsCfg.ActionRulesCfg, state, now);
                    break;
                case MonitorStates.Error:
                    base.ClearMonitorState(typeCfg.ErrorActionsCfg.ActionRulesCfg, state, now);
                    break;
            }
        }

        #region *** Executuion ***

        /// <summary>
        /// A bool passed in e decides whether observer.Complete is called; any other value leaves
        /// completeNotify true. A threshold breach or scan error reaches this method as
        /// result.Exception and is handled in the catch block as the triggered path.
        /// </summary>
        public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime)
        {
            DiskSpaceResult result = new DiskSpaceResult();

            try
            {
                if (saveStateAndFireActions)
                {
                    // Announces the state held before this run, so subscribers see the transition
                    // start.
                    MonitorStateSubscriptions.Fire(hostCfg, templateCfg, state.MonitorState, true);
                }

                bool completeNotify = true;

                if (e is bool)
                {
                    completeNotify = (bool)e;
                }

                try
                {
                    Status(Logging.Priority.Debug, "Executing...");

                    // Per-directory errors are gathered into the result rather than thrown, so
                    // they are rethrown here to take the trigger path.
                    result = Execute();

                    if (result.Exception != null)
                    {
                        throw result.Exception;
                    }

                    result.MonitorState = MonitorStates.OK;
                    result.EndTime = DateTime.Now;

                    if (saveStateAndFireActions)
                    {
                        MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);

                        bool newTrigOrStateChange = false;
                        bool triggerCleared = false;

                        // Decided from the saved state before SaveState overwrites it: a prior
                        // alert state means this OK run is a recovery, while a prior quiet state
                        // only notifies listeners.
                        switch (state.MonitorState)
                        {
                            case MonitorStates.Disabled:
                            case MonitorStates.Initialized:
                            case MonitorStates.Clear:
                                triggerCleared = true;
                                break;

                            case MonitorStates.Warning:
                            case MonitorStates.Critical:
                            case MonitorStates.Error:
                                newTrigOrStateChange = true;
                                break;
                        }

                        // Read before SaveState, which may reset the suppression flag for the next
                        // cycle.
                        bool nextTimeOnly = state.DropNextRecoveryAction;

                        // Captured before saving so the recovery data can include the result that
                        // raised the alert.
                        DiskSpaceResult oldResult = state.Result as DiskSpaceResult;


                        SaveState(state, result, newTrigOrStateChange, updateNextTime);

                        if (newTrigOrStateChange | triggerCleared)
                        {
                            DiskSpaceActionData recoveryActionData = CreateRecoveryActionData(result);

                            recoveryActionData.PreviousResult = oldResult;

                            if (newTrigOrStateChange)
                            {
                                if (nextTimeOnly)
                                {
                                    Status(Logging.Priority.Notice, ServerManager.Lib.Properties.Resources.STR_SUPPRESSING_RECOVERY_ACTIONS);
                                }
                                else
                                {
                                    FireRecoveryActions(recoveryActionData);
                                }

                                // The hierarchy is told of the recovery even when recovery actions
                                // are suppressed.
                                HierarchyHelper.MonitorRecovered(this);
                            }

                            NotifyListeners(recoveryActionData);
                        }
                    }

                    if (completeNotify)
                    {
                        observer.Complete(this);
                    }
                }
                catch (Exception e1)
                {
                    // The shutdown checks return before any state is saved, so a cancelled scan
                    // never records an alert.
                    if (CheckIsShuttingDown(result, completeNotify))
                    {
                        return result;
                    }

                    if (CheckIsTargetShuttingDown(e1, result, completeNotify))
                    {
                        return result;
                    }

                    CheckManagementScope(e1);

                    // A null Exception here means the failure came from this code, not from a
                    // threshold, so it is recorded and logged; a threshold result already carries
                    // its own message and state.
                    if (result.Exception == null)
                    {
                        Status(Logging.Priority.Error, e1.Message);

                        result.Exception = e1;
                    }
                    else
                    {
                        result.EndTime = DateTime.Now;
                    }

                    MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);

                    // A stop request ends the run without saving trigger state or firing actions.
                    if (signalStop)
                    {
                        if (completeNotify)
                        {
                            observer.Complete(this);
                        }

                        return result;
                    }

                    bool newTrigOrStateChange = false;
                    bool fireActions = false;

                    if (saveStateAndFireActions)
                    {
                        bool suppressActions = false;

                        switch (result.MonitorState)
                        {
                            case MonitorStates.Warning:
                                suppressActions = typeCfg.WarningActionsCfg.ActionRulesCfg.SuppressActions;
                                break;
                            case MonitorStates.Critical:
                                suppressActions = typeCfg.CriticalActionsCfg.ActionRulesCfg.SuppressActions;
                                break;
                            case MonitorStates.Error:
                                suppressActions = typeCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions;
                                break;
                        }

                        // With suppression on, actions still fire when the state says this result
                        // should trigger. Otherwise a changed message still notifies listeners
                        // without firing actions.
                        if (!suppressActions || state.ShouldTrigger(result))
                        {
                            Status(Logging.Priority.Notice, "Firing actions...");

                            newTrigOrStateChange = true;
                            fireActions = true;
                        }
                        else
                        {
                            Status(Logging.Priority.Notice, "Suppressing actions.");

                            if (state.Message != result.Message)
                            {
                                fireActions = true;
                            }
                        }
                    }

                    if (saveStateAndFireActions)
                    {
                        // Saving also reports whether a host or group in an equal or higher state
                        // suppresses this monitor's actions.
                        ActionSuppressionReaons asr = SaveTriggerState(state, result, newTrigOrStateChange, updateNextTime);

                        if (newTrigOrStateChange | fireActions)
                        {
                            DiskSpaceActionData actionData = new DiskSpaceActionData(this, result);

                            if (newTrigOrStateChange)
                            {
                                if (asr == ActionSuppressionReaons.HostIsTriggered)
                                {
                                    Status(Logging.Priority.Notice, "Suppressing actions.  Host state is higher or equal to monitor state.");
                                }
                                else if (asr == ActionSuppressionReaons.GroupIsTriggered)
                                {
                                    Status(Logging.Priority.Notice, "Suppressing actions.  Group state is higher or equal to monitor state.");
                                }
                                else
                                {
                                    switch (result.MonitorState)
                                    {
                                        case MonitorStates.Warning:
                                            FireWarningActions(actionData);
                                            break;
                                        case MonitorStates.Critical:
                                            FireCriticalActions(actionData);
                                            break;
                                        case MonitorStates.Error:
                                            FireErrorActions(actionData);

                                            // Only the Error path reports the trigger to the
                                            // hierarchy; Warning and Critical do not.
                                            HierarchyHelper.MonitorTriggered(this);
                                            break;
                                    }
                                }
                            }

                            NotifyListeners(actionData);
                        }
                    }

                    if (completeNotify)
                    {
                        observer.Complete(this);
                    }
                }

                if (saveStateAndFireActions)
                {
                    NotifyListeners(state);
                }
            }
            catch (Exception e2)
            {
                Logger.LogUnhandledException(e2);
            }

            return result;
        }

        /// <summary>
        /// Impersonates the host's credentials for the whole scan. A stop request is checked before
        /// and after each directory so a cancel never leaves a half-counted result.
        /// </summary>
        /// <summary>
        /// Impersonates the host's credentials while the shares are read.
        /// </summary>
        private DiskSpaceResult Execute()
        {
            DiskSpaceResult result = new DiskSpaceResult();

            using (new Impersonation(hostCfg))
            {
                foreach (NetNameCfg netNameCfg in typeCfg.NetNameCfgs)
                {
                    foreach (MyDriveInfo di in netNameCfg.GetConfiguredNetNames(hostCfg, typeCfg.IgnoreNetNameNotFoundErrors, typeCfg.Exclusions, this))
                    {
                        if (signalStop)
                        {
                            throw new Exception(CANCELED_MSG);
                        }

                        Execute(result, di);
                    }
                }
            }

            result.SetMonitorState();

            return result;
        }

        private void Execute(DiskSpaceResult result, MyDriveInfo di)
        {
            string netName = di.Share.NetName;

            try
            {
                Status(Logging.Priority.Debug, string.Format("Scanning '{0}'...", netName));

                di.Scan();

                if (di.Exception != null)
                {
                    throw di.Exception;
                }

                DiskSpaceResultItem itemResult = new DiskSpaceResultItem(di);
                DiskSpaceResultItem lastItemResult = (DiskSpaceResultItem)state.GetLastItemResult(netName);

                if (lastItemResult != null)
                {
                    itemResult.LastKnownUsedSpace = lastItemResult.UsedSpace;
                    itemResult.DeltaSize = (long)itemResult.UsedSpace - (long)lastItemResult.UsedSpace;
                    itemResult.DeltaPercent = itemResult.Size == 0 ? 0 : (int)(itemResult.DeltaSize * 100 / (long)itemResult.Size);
                }

                NetNameCfg netNameCfg = typeCfg.GetNetName(netName);

                // Critical is tested first; Warning only when Critical did not trigger.
                string message = Check(itemResult, netNameCfg.CriticalSizeCfg, lastItemResult != null);

                if (message != null)
                {
                    itemResult.MonitorState = MonitorStates.Critical;
                    itemResult.Exception = new MonitorException(string.Format("'{0}': {1}  Critical threshold triggered.", netName, message));
                }
                else
                {
                    message = Check(itemResult, netNameCfg.WarningSizeCfg, lastItemResult != null);

                    if (message != null)
                    {
                        itemResult.MonitorState = MonitorStates.Warning;
                        itemResult.Exception = new MonitorException(string.Format("'{0}': {1}  Warning threshold triggered.", netName, message));
                    }
                }

                if (itemResult.Exception == null)
                {
                    itemResult.MonitorState = MonitorStates.OK;
                    itemResult.EndTime = DateTime.Now;
                    Status(Logging.Priority.Info, string.Format("'{0}': {1} free of {2}", netName, itemResult.FreeSpaceString, itemResult.SizeString));
                }
                else
                {
                    Status(Logging.Priority.Alert, itemResult.Message);
                }

                result.Add(itemResult);
            }
            catch (Exception e)
            {
                if (!Canceled)
                {
                    Status(Logging.Priority.Error, string.Format("'{0}': {1}", netName, e.Message));
                }

                result.Add(netName, e);
            }
        }

        /// <summary>
        /// The message of the limit that the share breaks, or null. The minimum applies to the
        /// free space; the delta to the growth of the used space since the last run.
        /// </summary>
        private static string Check(DiskSpaceResultItem item, SizeCfg sizeCfg, bool hasLast)
        {
            if (sizeCfg.MaxEnabled)
            {
                if (sizeCfg.MaxUnits == SizeThresholdUnits.Percent)
                {
                    if (item.PercentFree < sizeCfg.MaxThreshold)
                    {
                        item.Threshold = string.Format("{0}% free", sizeCfg.MaxThreshold);
                        return string.Format("{0} free is under the minimum of {1}.", item.PercentFreeString, item.Threshold);
                    }
                }
                else if (item.FreeSpace < sizeCfg.GetMaxThresholdBytes())
                {
                    item.Threshold = string.Format("{0} free", BinarySize.Format(sizeCfg.GetMaxThresholdBytes()));
                    return string.Format("{0} free is under the minimum of {1}.", item.FreeSpaceString, item.Threshold);
                }
            }

            if (sizeCfg.DeltaEnabled && hasLast)
            {
                bool grew = sizeCfg.DeltaUnits == SizeThresholdUnits.Percent
                    ? item.DeltaPercent > sizeCfg.DeltaThreshold
                    : item.DeltaSize > 0 && (ulong)item.DeltaSize > sizeCfg.GetDeltaThresholdBytes();

                if (grew)
                {
                    item.Threshold = sizeCfg.DeltaUnits == SizeThresholdUnits.Percent
                        ? string.Format("{0}% growth", sizeCfg.DeltaThreshold)
                        : string.Format("{0} growth", BinarySize.Format(sizeCfg.GetDeltaThresholdBytes()));
                    return string.Format("The used space grew by {0} ({1}), more than {2}.", item.DeltaSizeString, item.DeltaPercentString, item.Threshold);
                }
            }

            return null;
        }

        private DiskSpaceActionData CreateRecoveryActionData(DiskSpaceResult result)
        {
            DiskSpaceActionData actionData = new DiskSpaceActionData(this, result);

            actionData.ShortMessage = string.Format("The {0} monitor has recovered.", ToString());

            return actionData;
        }

        private void FireWarningActions(DiskSpaceActionData actionData)
        {
            typeCfg.WarningActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.FreeDiskSpaceWarning, this);
        }

        private void FireCriticalActions(DiskSpaceActionData actionData)
        {
            typeCfg.CriticalActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.FreeDiskSpaceCritical, this);
        }

        #endregion
    }
}
