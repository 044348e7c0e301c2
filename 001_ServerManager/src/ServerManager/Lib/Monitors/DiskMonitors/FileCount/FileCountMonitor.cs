/*
 * Scans every configured directory for a host, counting files, sub-directories and size per
 * directory. It turns each count into an OK, Warning or Critical state against the configured
 * limits. The public Execute runs the private scan and then takes one of two paths. On success it
 * saves the state, and if the previous saved state was triggered it fires recovery actions. If the
 * scan result carries an exception or anything throws, it saves the trigger state and fires
 * warning, critical or error actions unless they are suppressed. Both paths then notify listeners.
 * The per-path Execute stores every directory, failed or not, as an item of one shared result. The
 * state loaded in Initialize holds the previous result and next run time and is read and updated
 * by all of these.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.FileCount;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Reports;
using ServerManager.Lib.IO;
using ServerManager.Lib.History;

namespace ServerManager.Lib.Monitors.DiskMonitors.FileCount
{
    public class FileCountMonitor : BaseMonitor
    {
        /// <summary>
        /// Template settings for this monitor type: the directories to scan, the count limits and
        /// the action set for each state. It is cast from templateCfg.BaseCfg in Initialize.
        /// </summary>
        private FileCountTemplateCfg typeCfg;
        /// <summary>
        /// Persisted state for this host and template. It supplies the current monitor state, the
        /// next run time and the previous result, and SaveState or SaveTriggerState update it after
        /// each run.
        /// </summary>
        private StateDat state;

        #region *** Constructors ***

        public FileCountMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base(hostCfg, templateCfg, startDateTime, observer)
        {
            // Config and state are loaded here because every other member reads typeCfg and state.
            // The false flag is passed through to SetIntervalTicks.
            Initialize(false);
        }

        #endregion

        /// <summary>
        /// Must run before any scan or state query. Reloading replaces typeCfg and state with fresh
        /// copies from the template and the factory.
        /// </summary>
        protected override void Initialize(bool controlThread)
        {
            typeCfg = (FileCountTemplateCfg)templateCfg.BaseCfg;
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
        /// Clears only the triggered states, passing the action rules of the current state to the
        /// base clear. OK, Clear, Disabled and any other state fall through the switch and nothing
        /// happens.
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
        /// When e is a bool, it decides whether observer.Complete is called at the end; any other
        /// object leaves that on. With saveStateAndFireActions false, the scan runs and its result
        /// is returned, but no state is saved and no actions fire. Exceptions that escape both
        /// handlers are logged, and the result is still returned.
        /// </summary>
        public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime)
        {
            FileCountResult result = new FileCountResult();

            try
            {
                if (saveStateAndFireActions)
                {
                    // Fires with the saved state and true before scanning. Calls with the new
                    // state and false follow on both the success path and the failure path.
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

                    // The scan stores per-path errors in its items instead of throwing, so an
                    // overall failure arrives in result.Exception. Rethrowing it here routes the
                    // run to the failure path below.
                    result = Execute();

                    if (result.Exception != null)
                    {
                        throw result.Exception;
                    }

                    // Reaching this line means the scan produced no exception, so the whole run is
                    // OK.
                    result.MonitorState = MonitorStates.OK;
                    result.EndTime = DateTime.Now;

                    if (saveStateAndFireActions)
                    {
                        MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);

                        bool newTrigOrStateChange = false;
                        bool triggerCleared = false;

                        // Classifies the previous saved state. Disabled, Initialized and Clear
                        // count as a cleared trigger; Warning, Critical and Error mean this run is
                        // a recovery. OK leaves both flags false, so repeated OK runs notify
                        // nobody.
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

                        // The drop-recovery flag and the old result are captured before SaveState
                        // overwrites the state with this run, so they still describe the previous
                        // run.
                        bool nextTimeOnly = state.DropNextRecoveryAction;

                        FileCountResult oldResult = state.Result as FileCountResult;


                        SaveState(state, result, newTrigOrStateChange, updateNextTime);

                        // Listeners hear about both a recovery and the first OK after a cleared or
                        // initial state. Only a real recovery fires actions and reports to the
                        // hierarchy.
                        if (newTrigOrStateChange | triggerCleared)
                        {
                            FileCountActionData recoveryActionData = CreateRecoveryActionData(result);

                            recoveryActionData.PreviousResult = oldResult;

                            if (newTrigOrStateChange)
                            {
                                // When the state asks to drop the next recovery action, only the
                                // recovery actions are skipped. The hierarchy and listeners are
                                // still updated.
                                if (nextTimeOnly)
                                {
                                    Status(Logging.Priority.Notice, Properties.Resources.STR_SUPPRESSING_RECOVERY_ACTIONS);
                                }
                                else
                                {
                                    FireRecoveryActions(recoveryActionData);
                                }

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
                    // If either shutdown check reports true, the run returns at once without
                    // saving state, firing actions or notifying listeners.
                    if (CheckIsShuttingDown(result, completeNotify))
                    {
                        return result;
                    }

                    if (CheckIsTargetShuttingDown(e1, result, completeNotify))
                    {
                        return result;
                    }

                    CheckManagementScope(e1);

                    // A null exception means the failure came from outside the scan result, so it
                    // is logged and attached. Otherwise the exception came from the scan result
                    // and only the end time is stamped.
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

                    // A stop request ends the run here, so a canceled scan never saves trigger
                    // state or fires actions.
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

                        // Suppression is taken from the action rules of the new state. OK or any
                        // other state leaves it false.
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

                        // Actions fire when suppression is off or when the state says this result
                        // should trigger. While actions are suppressed, a changed message still
                        // notifies listeners without firing any actions.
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
                        // The trigger state is saved even when actions are suppressed. The
                        // returned reason lets a host or group that is already triggered at an
                        // equal or higher level silence this monitor's actions.
                        ActionSuppressionReaons asr = SaveTriggerState(state, result, newTrigOrStateChange, updateNextTime);

                        if (newTrigOrStateChange | fireActions)
                        {
                            FileCountActionData actionData = new FileCountActionData(this, result);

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
                                    // Only the Error case reports the trigger to the hierarchy.
                                    // Warning and Critical fire their actions alone.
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

                // Listeners get the updated state after either path, unless an early return above
                // skipped it.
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
        /// Scans every configured directory under the host's impersonation, adding one item per
        /// path to a single result. The overall state is then derived from the items.
        /// </summary>
        private FileCountResult Execute()
        {
            FileCountResult result = new FileCountResult();

            using (new Impersonation(hostCfg))
            {
                // signalStop is checked before and after each path, so a stop request aborts
                // between directories by throwing the cancel message.
                foreach (string path in typeCfg.DirectoriesCfg.GetConfiguredDirectories(hostCfg))
                {
                    if (signalStop)
                    {
                        throw new Exception(CANCELED_MSG);
                    }

                    // With sub-directory monitoring on, every configured path is passed on even if
                    // excluded, and RecurseSize then drops excluded heads. With it off, excluded
                    // paths are skipped here.
                    if (typeCfg.DirectoriesCfg.MonitorSubDirectories || !typeCfg.DirectoriesCfg.Exclude(path))
                    {
                        Status(Logging.Priority.Debug, string.Format("Scanning '{0}'...", path));

                        MyDriveInfo di = new MyDriveInfo(new Share(path));

                        Execute(result, di, path);

                        if (signalStop)
                        {
                            throw new Exception(CANCELED_MSG);
                        }
                    }
                }
            }

            // Derives the overall state from the items added above, including the error items.
            result.SetMonitorState();

            return result;
        }

        /// <summary>
        /// Any failure for this path is caught and stored as an error item keyed by the path, so
        /// one bad directory doesn't stop the caller's loop.
        /// </summary>
        private void Execute(FileCountResult result, MyDriveInfo di, string path)
        {
            try
            {
                di.Scan();

                if (di.Exception != null)
                {
                    throw di.Exception;
                }

                DirectoryInfo directoryInfo = new DirectoryInfo(path);

                // A missing directory is an error unless the config says to ignore it. In that
                // case it skips the recursion but still gets an item built from the unscanned
                // directory info.
                if (!typeCfg.DirectoriesCfg.IgnoreDirectoryNotFoundErrors && !directoryInfo.Exists)
                {
                    throw new DirectoryNotFoundException();
                }

                MyDirectoryInfo myDirInfo = new MyDirectoryInfo(directoryInfo, false);

                if (directoryInfo.Exists)
                {
                    // The block size is fetched only when size on disk is wanted; otherwise 0 is
                    // passed through to the size calculation.
                    ulong blockSize = typeCfg.CalculateSizeOnDisk ? di.Share.GetBlockSize(Dats) : 0;

                    RecurseSize recurseSize = new RecurseSize(typeCfg, blockSize, this);

                    // False means the head path is excluded, so no item is added for it.
                    if (!recurseSize.Recurse(myDirInfo, true, false, ref signalStop))
                    {
                        return;
                    }
                }

                FileCountResultItem itemResult = new FileCountResultItem(path, di, myDirInfo);
                string statusMessage = string.Format("'{0}': {1}", path, itemResult.Message);

                Status(Logging.Priority.Info, statusMessage);

                FileCountResultItem lastItemResult = (FileCountResultItem)state.GetLastItemResult(path);

                // The previous count comes from the saved item for the same path, or 0 when the
                // state has no earlier item for it.
                itemResult.LastKnownFileCount = lastItemResult != null ? lastItemResult.FileCount : 0;

                // Critical is checked first, and the warning check runs only if the item isn't
                // already Critical. Both use a strict greater-than. Example: with Critical 1000
                // and Warning 500, 750 files gives Warning, 1200 gives Critical, and exactly 1000
                // stays at Warning.
                CountCfg limitCfg = typeCfg.CriticalCountCfg;

                if (limitCfg.Enabled)
                {
                    itemResult.Threshold = string.Format("{0} files", limitCfg.Count);

                    if (myDirInfo.FileCount > limitCfg.Count)
                    {
                        itemResult.MonitorState = MonitorStates.Critical;
                        itemResult.Exception = new MonitorException(string.Format("'{0}': Contains {1} files.  Critical maximum count threshold of {2} triggered.", path, myDirInfo.FileCount, itemResult.Threshold));

                        Status(Logging.Priority.Alert, itemResult.Message);
                    }
                }

                limitCfg = typeCfg.WarningCountCfg;

                // The warning limit overwrites Threshold here. So whenever warning is enabled and
                // the item isn't Critical, the warning limit is the one reported.
                if (itemResult.MonitorState < MonitorStates.Critical)
                {
                    if (limitCfg.Enabled && limitCfg.Enabled)
                    {
                        itemResult.Threshold = string.Format("{0} files", limitCfg.Count);

                        if (myDirInfo.FileCount > limitCfg.Count)
                        {
                            itemResult.MonitorState = MonitorStates.Warning;
                            itemResult.Exception = new MonitorException(string.Format("'{0}': Contains {1} files.  Warning maximum count threshold of {2} triggered.", path, myDirInfo.FileCount, itemResult.Threshold));

                            Status(Logging.Priority.Alert, itemResult.Message);
                        }
                    }
                }

                // No threshold exception means the directory is within its limits.
                if (itemResult.Exception == null)
                {
                    itemResult.MonitorState = MonitorStates.OK;
                    itemResult.EndTime = DateTime.Now;
                }

                result.Add(itemResult);
            }
            catch (Exception e)
            {
                // Canceled runs aren't logged as path errors, but the exception is still recorded
                // against the path.
                if (!Canceled)
                {
                    Status(Logging.Priority.Error, string.Format("'{0}': {1}", path, e.Message));
                }

                result.Add(path, e);
            }
        }

        /// <summary>
        /// Builds the action data for the recovery path, whose short message names this monitor
        /// through ToString.
        /// </summary>
        private FileCountActionData CreateRecoveryActionData(FileCountResult result)
        {
            string shortMessage;

            FileCountActionData actionData = new FileCountActionData(this, result);

            shortMessage = string.Format("The {0} monitor has recovered.", ToString());

            actionData.ShortMessage = shortMessage;

            return actionData;
        }

        /// <summary>
        /// Fires the configured warning action set with the file-count warning HTML template. The
        /// critical method below does the same with the critical set and template.
        /// </summary>
        private void FireWarningActions(FileCountActionData actionData)
        {
            typeCfg.WarningActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.FileCountWarning, this);
        }

        private void FireCriticalActions(FileCountActionData actionData)
        {
            typeCfg.CriticalActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.FileCountCritical, this);
        }

        #endregion
    }
}
