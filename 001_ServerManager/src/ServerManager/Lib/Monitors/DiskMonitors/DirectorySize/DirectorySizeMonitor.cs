/*
 * Measures the size of each configured directory on a host and turns the numbers into a monitor
 * state. The public Execute runs the private Execute, which visits each configured path, scans its
 * volume, totals the tree with RecurseSize and rates the total against absolute, percent-of-disk
 * and change-since-last-run thresholds, adding one item per path. The combined result then takes
 * one of two paths. An OK result saves state and may fire recovery actions, while any exception,
 * including one placed in result.Exception, goes to the catch path that picks warning, critical or
 * error actions. The shared state object supplies the previous run's per-path sizes and the
 * suppression flags.
 */
using System;
using System.Collections.Generic;
using ServerManager.Lib.Logging;
using ServerManager.Lib.IO;
using ServerManager.Lib.Security;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.History;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectorySize
{
    public class DirectorySizeMonitor : BaseMonitor
    {
        /// <summary>
        /// Directory-size settings taken from the template's BaseCfg in Initialize; they hold the
        /// path list, the exclusions and both threshold sets.
        /// </summary>
        private DirectorySizeTemplateCfg typeCfg;
        /// <summary>
        /// Hides the base state field so this class works with the directory-size state type;
        /// GetMonitorState, GetNextTimeToExecute and ClearMonitorState all read it.
        /// </summary>
        private new StateDat state;

        public DirectorySizeMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
            Initialize(false);
        }

        protected override void Initialize(bool controlThread)
        {
            // The cast throws InvalidCastException if the template's BaseCfg is not a
            // DirectorySizeTemplateCfg.
            typeCfg = (DirectorySizeTemplateCfg)templateCfg.BaseCfg;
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
        /// Only Warning, Critical and Error states clear anything, each with the action rules of
        /// its own severity; any other state leaves the state untouched.
        /// </summary>
        public override void ClearMonitorState(DateTime now)
        {
            switch (state.MonitorState)
            {
                case MonitorStates.Warning:
                    ClearMonitorState(typeCfg.WarningActionsCfg.ActionRulesCfg, state, now);
                    break;

                case MonitorStates.Critical:
                    ClearMonitorState(typeCfg.CriticalActionsCfg.ActionRulesCfg, state, now);
                    break;

                case MonitorStates.Error:
                    ClearMonitorState(typeCfg.ErrorActionsCfg.ActionRulesCfg, state, now);
                    break;
            }
        }

        public override void Execute(object e)
        {
            Execute(e, true, true);
        }

        /// <summary>
        /// Runs one scan and records it. saveStateAndFireActions gates the start event, every state
        /// write, action and listener call, so false gives a run that only returns the result.
        /// updateNextTime is handed to SaveState and SaveTriggerState. A result is returned even on
        /// unexpected errors, which the outer catch logs.
        /// </summary>
        public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime)
        {
            DirectorySizeResult result = new DirectorySizeResult();
            try
            {
                // Signals that a run is starting, tagged with the state left by the previous run.
                if (saveStateAndFireActions)
                    MonitorStateSubscriptions.Fire(hostCfg, templateCfg, state.MonitorState, true);

                // Null or a non-bool argument keeps full logging; only a bool false stops the
                // observer.Complete calls.
                bool comprehensiveLogging = true;
                if (e != null && e is bool)
                    comprehensiveLogging = (bool)e;

                try
                {
                    Status(Priority.Debug, "Executing...");

                    // If this throws, result stays the empty one created above and the catch
                    // stores the exception in it.
                    result = Execute();

                    // A failure the scan recorded itself is rethrown so both kinds of failure
                    // share the catch path, which keeps that result's state and message.
                    if (result.Exception != null)
                        throw result.Exception;

                    result.MonitorState = MonitorStates.OK;
                    result.EndTime = DateTime.Now;

                    // Save the state returned from the monitor.  Fire monitor recovery actions if necessary.
                    if (saveStateAndFireActions)
                    {
                        MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);
                        bool actionsEnabled = false;
                        bool dueForRecoveryAction = false;
                        // Recovery depends on the previous state. Coming from Disabled,
                        // Initialized or Clear only notifies listeners, while coming from Warning,
                        // Critical or Error also fires recovery actions and tells the hierarchy
                        // the monitor recovered. An OK run after an OK run does neither.
                        switch (state.MonitorState)
                        {
                            case MonitorStates.Disabled:
                            case MonitorStates.Initialized:
                            case MonitorStates.Clear:
                                dueForRecoveryAction = true;
                                break;

                            case MonitorStates.Warning:
                            case MonitorStates.Critical:
                            case MonitorStates.Error:
                                actionsEnabled = true;
                                break;
                        }

                        // Both are read before SaveState so they describe the run before this one;
                        // actionsEnabled tells SaveState whether a recovery is being recorded.
                        bool suppressRecoveryAction = state.DropNextRecoveryAction;
                        DirectorySizeResult prevResult = state.Result as DirectorySizeResult;
                        SaveState(state, result, actionsEnabled, updateNextTime);

                        if (actionsEnabled || dueForRecoveryAction)
                        {
                            DirectorySizeActionData actionData = CreateRecoveryActionData(result);
                            actionData.PreviousResult = prevResult;

                            if (actionsEnabled)
                            {
                                // A pending DropNextRecoveryAction skips only the actions; the
                                // hierarchy and the listeners are still told.
                                if (suppressRecoveryAction)
                                    Status(Priority.Notice, Resources.STR_SUPPRESSING_RECOVERY_ACTIONS);
                                else
                                    FireRecoveryActions(actionData);

                                HierarchyHelper.MonitorRecovered(this);
                            }

                            NotifyListeners(actionData);
                        }
                    }

                    if (comprehensiveLogging)
                        observer.Complete(this);
                }
                catch (Exception ex)
                {
                    // Shutdown of this service or of the target host ends the run here, before any
                    // state is saved or actions fire.
                    if (CheckIsShuttingDown(result, comprehensiveLogging))
                        return result;
                    if (CheckIsTargetShuttingDown(ex, result, comprehensiveLogging))
                        return result;

                    // Don't catch non-impersonated exceptions
                    CheckManagementScope(ex);
                    // Throw result away.  Use the result from the monitor if it exists.
                    if (result.Exception == null)
                    {
                        // An exception from outside the scan becomes the result's error; a
                        // rethrown scan error already carries its message and state, so only
                        // EndTime is set.
                        Status(Priority.Error, ex.Message);
                        result.Exception = ex;
                    }
                    else
                        result.EndTime = DateTime.Now;

                    // Fired whether or not saveStateAndFireActions is set, unlike the start event.
                    MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);

                    //.........................................................
                    // Some things happened that need us to stop immediately

                    if (signalStop)
                    {
                        if (comprehensiveLogging)
                            observer.Complete(this);
                        return result;
                    }

                    //.........................................................

                    bool fireActions = false;
                    bool saveState = false;
                    if (saveStateAndFireActions)
                    {
                        // With suppression off for the severity, every failing run fires actions.
                        // With it on, actions fire only when state.ShouldTrigger accepts the
                        // result; otherwise state is still saved when the message text changed, so
                        // listeners see the new wording without a repeat alert.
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

                        if (!suppressActions || state.ShouldTrigger(result))
                        {
                            Status(Priority.Notice, "Firing actions...");
                            fireActions = true;
                            saveState = true;
                        }
                        else
                        {
                            Status(Priority.Notice, "Suppressing actions.");
                            if (state.Message != result.Message)
                                saveState = true;
                        }
                    }

                    if (saveStateAndFireActions)
                    {
                        // Runs on every failing run with saving on, even when nothing fires; its
                        // return says whether a host or group already at this level or higher
                        // mutes the actions.
                        ActionSuppressionReaons actionSuppressionReason = SaveTriggerState(state, result, fireActions, updateNextTime);

                        if (fireActions || saveState)
                        {
                            DirectorySizeActionData actionData = new DirectorySizeActionData(this, result);
                            if (fireActions)
                            {
                                // Host or group suppression only logs; listeners are still
                                // notified below.
                                switch (actionSuppressionReason)
                                {
                                    case ActionSuppressionReaons.HostIsTriggered:
                                        Status(Priority.Notice, "Suppressing actions.  Host state is higher or equal to monitor state.");
                                        break;

                                    case ActionSuppressionReaons.GroupIsTriggered:
                                        Status(Priority.Notice, "Suppressing actions.  Group state is higher or equal to monitor state.");
                                        break;

                                    default:
                                        switch (result.MonitorState)
                                        {
                                            case MonitorStates.Warning:
                                                FireWarningActions(actionData);
                                                break;

                                            case MonitorStates.Critical:
                                                FireCriticalActions(actionData);
                                                break;

                                            // Only an Error also marks the monitor as triggered in
                                            // the hierarchy.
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

                    if (comprehensiveLogging)
                        observer.Complete(this);
                }

                // Listeners get the updated state after either path, except after the early
                // returns above.
                if (saveStateAndFireActions)
                    NotifyListeners(state);
            }
            catch (Exception ex)
            {
                // Last resort so a fault in state handling or actions does not reach the caller;
                // the partly filled result is still returned.
                Logger.LogUnhandledException(ex);
            }
            return result;
        }

        /// <summary>
        /// Scans each configured path in turn inside an Impersonation scope built from hostCfg,
        /// disposed after the last path, and collects one item per path into a fresh result.
        /// </summary>
        private DirectorySizeResult Execute()
        {
            DirectorySizeResult result = new DirectorySizeResult();

            using (new Impersonation(hostCfg))
            {
                foreach (string uncPath in typeCfg.DirectoriesCfg.GetConfiguredDirectories(hostCfg))
                {
                    // A stop request aborts between paths with the cancel message; the exception
                    // leaves this method and is handled by the public Execute.
                    if (signalStop)
                        throw new Exception(CANCELED_MSG);

                    // When subdirectories are not monitored, excluded paths are skipped here;
                    // otherwise RecurseSize checks exclusion for each directory it enters.
                    if (!typeCfg.DirectoriesCfg.MonitorSubDirectories && typeCfg.DirectoriesCfg.Exclude(uncPath))
                        continue;

                    Status(Priority.Debug, string.Format("Scanning '{0}'...", uncPath));
                    MyDriveInfo drive = new MyDriveInfo(new Share(uncPath));
                    Execute(result, drive, uncPath);
                }
            }
            // Called once every item is added so the overall state covers all paths.
            result.SetMonitorState();
            return result;
        }

        /// <summary>
        /// Builds the item for one path. Any exception here becomes an error item for that path
        /// through the catch at the end, so one bad path does not stop the others.
        /// </summary>
        private void Execute(DirectorySizeResult result, MyDriveInfo di, string uncPath)
        {
            try
            {
                DirectorySizeResultItem item = new DirectorySizeResultItem(uncPath, di);

                // Scan the network volume for size info
                di.Scan();

                // A volume scan error is rethrown into the catch below and turns the path into an
                // error item.
                if (di.Exception != null)
                {
                    throw di.Exception;
                }

                MyDirectoryInfo di2 = new MyDirectoryInfo(new System.IO.DirectoryInfo(uncPath), false);
                // A missing directory also becomes an error item rather than a zero size.
                if (!System.IO.Directory.Exists(di2.AccessPath))
                    throw new System.IO.DirectoryNotFoundException();

                // Block size is 0 when size-on-disk is off; RecurseSize passes it to
                // AppendSizeInfo for each file.
                ulong blockSize = typeCfg.CalculateSizeOnDisk ? di.Share.GetBlockSize(Dats) : 0;

                RecurseSize recurse = new RecurseSize(typeCfg, blockSize, this);
                List<MyDirectoryInfo> subDirectories = new List<MyDirectoryInfo>();

                // False means the root itself is excluded, and the path then adds no item at all,
                // neither OK nor error. signalStop is passed by reference so a stop request is
                // seen during the walk.
                if (!recurse.Recurse(di2, subDirectories, false, ref signalStop))
                    return;

                item.Update(di2);
                item.SubDirectories = subDirectories;

                //--------------------------------------------------------------
                // Store title, and subtitle, Threshold strings and detect change
                //--------------------------------------------------------------
                Status(Priority.Info, string.Format("'{0}': {1}", uncPath, item.Message));

                // Show how much the directory is changing
                DirectorySizeResultItem lastItemResult = (DirectorySizeResultItem)state.GetLastItemResult(uncPath);
                // With no stored item for the path, as on its first scan, both values are 0, which
                // turns off the change checks below.
                item.LastKnownUsedSpace = lastItemResult != null ? lastItemResult.UsedSpace : 0;
                item.LastKnownDirectorySize = lastItemResult != null ? lastItemResult.DirectorySize : 0;

                // Compares the new size with the last one: a 100 MB last size and a 200 MB new
                // size give 100. A shrink from 200 to 100 gives -50. When the last
                // size is 0, the percentage stays unchanged.
                if (item.LastKnownDirectorySize > 0)
                    item.DeltaPercent = (int)(100 * (((decimal)di2.Size / item.LastKnownDirectorySize) - 1));

                // Signed byte change: 500 MB last time and 300 MB now gives minus 200 MB, whose
                // absolute value the change checks compare.
                item.DeltaSize = (long)(di2.Size - item.LastKnownDirectorySize);

                // Share of the volume's capacity, used when threshold units are Percent.
                item.DirectorySizePercent = di2.GetPercentOf(di.Capacity);

                ulong maxBytes;

                SizeCfg cfg;
                //---------------------
                // CRITICAL thresholds
                //--------------------
                cfg = typeCfg.CriticalSizeCfg;
                // Critical is checked first; the warning max check below runs only when critical
                // has not triggered. Max checks fire only on strictly greater values: with an 80%
                // threshold, 80% passes and 81% triggers.
                if (cfg.MaxEnabled)
                {
                    if (cfg.MaxUnits == SizeThresholdUnits.Percent)
                    {
                        // Threshold is written by every enabled check whether or not it triggers,
                        // so the item keeps the text of the last check evaluated.
                        item.Threshold = string.Format("{0}%", cfg.MaxThreshold);
                        if ((ulong)item.DirectorySizePercent > cfg.MaxThreshold)
                        {
                            item.MonitorState = MonitorStates.Critical;
                            item.Exception = new MonitorException(string.Format("Consuming {0}% of the disk.  Critical maximum size threshold of >{1} triggered.", item.DirectorySizePercent, item.Threshold));
                            Status(Priority.Alert, item.ItemMessage);
                        }
                    }
                    else
                    {
                        item.Threshold = string.Format("{0} {1}", cfg.MaxThreshold, cfg.MaxUnits.ToString());

                        // Converts the configured number and unit name to bytes for comparison
                        // with the raw directory size.
                        maxBytes = BinarySize.ConvertToBytes(cfg.MaxThreshold, cfg.MaxUnits.ToString());
                        if (di2.Size > maxBytes)
                        {
                            item.MonitorState = MonitorStates.Critical;
                            item.Exception = new MonitorException(string.Format("Consuming {0} of disk space.  Critical maximum size threshold of >{1} triggered.", BinarySize.Format(di2.Size), item.Threshold));
                            Status(Priority.Alert, item.ItemMessage);
                        }
                    }
                }

                //------------------
                // WARNING threshold
                //------------------
                cfg = typeCfg.WarningSizeCfg;
                if (item.MonitorState < MonitorStates.Critical && cfg.MaxEnabled)
                {
                    if (cfg.MaxUnits == ServerManager.Lib.IO.SizeThresholdUnits.Percent)
                    {
                        item.Threshold = string.Format("{0}%", cfg.MaxThreshold);
                        if ((ulong)item.DirectorySizePercent > cfg.MaxThreshold)
                        {
                            item.MonitorState = MonitorStates.Warning;

                            item.Exception = new MonitorException(string.Format("Consuming {0}% of the disk.  Warning maximum size threshold of >{1} triggered.", item.DirectorySizePercent, item.Threshold));
                            Status(Priority.Alert, item.ItemMessage);
                        }
                    }
                    else
                    {
                        item.Threshold = string.Format("{0} {1}", cfg.MaxThreshold, cfg.MaxUnits.ToString());

                        maxBytes = BinarySize.ConvertToBytes(cfg.MaxThreshold, cfg.MaxUnits.ToString());
                        if (di2.Size > maxBytes)
                        {
                            item.MonitorState = MonitorStates.Warning;

                            item.Exception = new MonitorException(string.Format("Consuming {0} of disk space.  Warning maximum size threshold of >{1} triggered.", BinarySize.Format(di2.Size), item.Threshold));
                            Status(Priority.Alert, item.ItemMessage);
                        }
                    }
                }

                // Only check for changes when there is a previous measurement.
                if (item.MonitorState <= MonitorStates.Critical && item.LastKnownUsedSpace > 0)
                {
                    //---------------------
                    // CRITICAL thresholds
                    //--------------------
                    cfg = typeCfg.CriticalSizeCfg;
                    // Change checks run after the max checks and can raise a Warning item to
                    // Critical or replace a Critical message. Unlike the max checks they trigger
                    // at equality and use the absolute change, so a 20% shrink trips a 20%
                    // threshold just as a 20% growth does.
                    if (cfg.DeltaEnabled)
                    {
                        if (cfg.DeltaUnits == SizeThresholdUnits.Percent)
                        {
                            item.Threshold = string.Format("{0}%", cfg.DeltaThreshold);
                            // DeltaPercent was truncated to a whole percent, so a 19.9% change
                            // counts as 19.
                            if (Math.Abs(item.DeltaPercent) >= (int)cfg.DeltaThreshold)
                            {
                                item.MonitorState = MonitorStates.Critical;
                                item.Exception = new MonitorException(string.Format("{0} in size by {1}%.", item.DeltaPercent >= 0 ? "Increased" : "Decreased", item.DeltaPercent));
                                Status(Priority.Alert, item.ItemMessage);
                            }
                        }
                        else
                        {
                            ulong diff = BinarySize.ConvertToBytes(cfg.DeltaThreshold, cfg.DeltaUnits.ToString());
                            item.Threshold = string.Format("{0} {1}", cfg.DeltaThreshold, cfg.DeltaUnits.ToString());
                            if (Math.Abs((decimal)item.DeltaSize) >= diff)
                            {
                                item.MonitorState = MonitorStates.Critical;
                                item.Exception = new MonitorException(string.Format("{0} in size by {1}.", item.DeltaSize >= 0 ? "Increased" : "Decreased", BinarySize.Format((ulong)Math.Abs(item.DeltaSize))));
                                Status(Priority.Alert, item.ItemMessage);
                            }
                        }
                    }

                    //------------------
                    // WARNING threshold
                    //------------------
                    cfg = typeCfg.WarningSizeCfg;
                    // The warning change check is skipped once any check has made the item
                    // Critical.
                    if (item.MonitorState < MonitorStates.Critical && cfg.DeltaEnabled)
                    {
                        if (cfg.DeltaUnits == SizeThresholdUnits.Percent)
                        {
                            item.Threshold = string.Format("{0}%", cfg.DeltaThreshold);
                            if (Math.Abs(item.DeltaPercent) >= (int)cfg.DeltaThreshold)
                            {
                                item.MonitorState = MonitorStates.Warning;
                                item.Exception = new MonitorException(string.Format("{0} in size by {1}%.", item.DeltaPercent >= 0 ? "Increased" : "Decreased", item.DeltaPercent));
                                Status(Priority.Alert, item.ItemMessage);
                            }
                        }
                        else
                        {
                            ulong diff = BinarySize.ConvertToBytes(cfg.DeltaThreshold, cfg.DeltaUnits.ToString());
                            item.Threshold = string.Format("{0} {1}", cfg.DeltaThreshold, cfg.DeltaUnits.ToString());
                            if (Math.Abs((decimal)item.DeltaSize) >= diff)
                            {
                                item.MonitorState = MonitorStates.Warning;
                                item.Exception = new MonitorException(string.Format("{0} in size by {1}.", item.DeltaSize >= 0 ? "Increased" : "Decreased", BinarySize.Format((ulong)Math.Abs(item.DeltaSize))));
                                Status(Priority.Alert, item.ItemMessage);
                            }
                        }
                    }
                }

                // An item with no exception is OK; otherwise it keeps the state set by the last
                // check that triggered.
                if (item.Exception == null)
                {
                    item.MonitorState = MonitorStates.OK;
                    item.EndTime = DateTime.Now;
                }

                result.Add(item);
            }
            catch (Exception ex)
            {
                // A canceled scan still adds the error item but does not log it.
                if (!Canceled)
                    Status(Priority.Error, string.Format("'{0}': {1}", uncPath, ex.Message));
                result.Add(uncPath, ex);
            }
        }

        /// <summary>
        /// Used on the OK path both for the recovery actions and for the listener notification.
        /// </summary>
        private DirectorySizeActionData CreateRecoveryActionData(DirectorySizeResult result)
        {
            DirectorySizeActionData actionData = new DirectorySizeActionData(this, result);
            actionData.ShortMessage = string.Format("The {0} monitor has recovered.", this.ToString());
            return actionData;
        }

        /// <summary>
        /// Hides the base method to send warning actions with the directory-size warning HTML
        /// template.
        /// </summary>
        private new void FireWarningActions(DirectorySizeActionData actionData)
        {
            typeCfg.WarningActionsCfg.FireActions(actionData,
                Dats.CommonHtmlTemplatesDat.DirectorySizeWarning,
                this);
        }

        /// <summary>
        /// Hides the base method to send critical actions with the directory-size critical HTML
        /// template.
        /// </summary>
        private new void FireCriticalActions(DirectorySizeActionData actionData)
        {
            typeCfg.CriticalActionsCfg.FireActions(actionData,
                Dats.CommonHtmlTemplatesDat.DirectorySizeCritical,
                this);
        }

    }
}
