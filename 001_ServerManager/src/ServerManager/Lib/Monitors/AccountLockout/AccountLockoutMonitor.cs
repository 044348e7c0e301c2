/*
 * Checks a host for locked-out user accounts and turns the findings into per-account result items.
 * It reads accounts either from a directory over LDAP or from the machine itself through the WMI
 * Win32_UserAccount class. The public Execute drives each run: the private Execute compares
 * current accounts with the previous result held in StateDat, then the public method splits the
 * items into locked and unlocked, saves state, fires lockout, unlock, recovery or error actions,
 * and publishes state to subscribers. AccountLockoutResult gathers the items and builds the text
 * messages and reports. AccountLockoutResultItem carries one account's lock flag and lockout time
 * and serializes them after the base fields. Initialize must run before any other member, since it
 * loads the typeCfg and state that they all read.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Management;
using System.Text;
using ServerManager.Lib.Actions;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.AccountLockout;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Monitors.AccountLockout
{
    /// <summary>
    /// Monitor whose configuration comes from an AccountLockoutTemplateCfg and whose run history
    /// lives in a StateDat obtained from TemplateFactory for this host and template pair.
    /// </summary>
    public class AccountLockoutMonitor : BaseMonitor
    {
        /// <summary>
        /// Template settings cast from templateCfg.BaseCfg; they supply the domain flag, the
        /// directory service id and the trigger and error action rules read throughout a run.
        /// </summary>
        private AccountLockoutTemplateCfg typeCfg;
        /// <summary>
        /// Persisted state for this host and template: the previous result that each run compares
        /// against, the current monitor state, the next execution time, suppression data and the
        /// drop-recovery flag.
        /// </summary>
        private StateDat state;

        public AccountLockoutMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
            // Fills typeCfg and state at construction, because every other member dereferences
            // them.
            Initialize(false);
        }

        protected override void Initialize(bool controlThread)
        {
            // The cast throws InvalidCastException if the template's BaseCfg is not an
            // AccountLockoutTemplateCfg.
            typeCfg = (AccountLockoutTemplateCfg)templateCfg.BaseCfg;
            // Later code casts state.Result to AccountLockoutResult, so the state returned here
            // must hold a result of that type.
            state = (StateDat)TemplateFactory.GetState(hostCfg, templateCfg);
            SetIntervalTicks(controlThread);
        }

        /// <summary>
        /// Returns true whatever IsDomainMonitor says; only the local-account branch of the private
        /// Execute actually connects to the management scope.
        /// </summary>
        public override bool RequiresManagementScope
        {
            get
            {
                // local accounts gets its state from windows management
                // domain requires connecting to LDAP and supplying directory service cfg credientials
                return true;
            }
        }

        protected override MonitorStates GetMonitorState() { return state.MonitorState; }
        protected override long GetNextTimeToExecute() { return state.NextTimeExecute; }

        /// <summary>
        /// Clears with the rule set that matches the current state: trigger rules for Trigger and
        /// PrevTrigger, error rules for Error. Any other state passes through this method without a
        /// call.
        /// </summary>
        public override void ClearMonitorState(DateTime now)
        {
            switch (state.MonitorState)
            {
                case MonitorStates.Trigger:
                case MonitorStates.PrevTrigger:
                    ClearMonitorState(typeCfg.TriggerActionsCfg.ActionRulesCfg, state, now);
                    break;

                case MonitorStates.Error:
                    ClearMonitorState(typeCfg.ErrorActionsCfg.ActionRulesCfg, state, now);
                    break;
            }
        }

        /// <summary>
        /// Runs one check and, when saveStateAndFireActions is true, persists it and fires actions.
        /// If e is a boxed bool, it decides whether observer.Complete is called; any other object
        /// leaves completion on. Failures from the check go to the error path, anything escaping
        /// that path is logged by the outer catch, and the result is still returned.
        /// </summary>
        public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime)
        {
            // Starts as an empty result, so a throw from the private Execute before the assignment
            // still leaves a non-null result for the error path and the final return.
            AccountLockoutResult result = new AccountLockoutResult();
            try
            {
                if (saveStateAndFireActions)
                {
                    // give monitor a chance to show it's in the middle of executing
                    MonitorStateSubscriptions.Fire(hostCfg, templateCfg, state.MonitorState, true);
                }

                // Completion is signalled by default; only a bool argument can turn it off. For
                // example, Execute(false, ...) runs without calling observer.Complete.
                bool signalComplete = true;
                if (e is bool)
                {
                    // block and don't signal complete
                    signalComplete = (bool)e;
                }

                try
                {
                    Status(Priority.Debug, "Executing...");

                    // Execute actions
                    result = Execute();
                    // An exception stored in the result is rethrown, so thrown and recorded
                    // failures share the catch block below; that block then finds result.Exception
                    // already set and only stamps EndTime.
                    if (result.Exception != null) { throw result.Exception; }

                    // resolve actions
                    if (saveStateAndFireActions)
                    {
                        // give monitor a chance to show it's results and signal that it's done
                        MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);

                        // The previous run's result, read before SaveState is called below; the
                        // cast requires the stored result to be an AccountLockoutResult.
                        AccountLockoutResult lastResult = (AccountLockoutResult)state.Result;

                        bool dropNextRecoveryAction = state.DropNextRecoveryAction;

                        // note that this is the last state, not the current item state
                        // since the latest entry will be 'Clear'.
                        bool firedRecoveryAction = lastResult.MonitorState == MonitorStates.Error;

                        bool fireTriggerAction = false;
                        // A notification goes out whenever the combined message text differs from
                        // last time, even if no action fires. For example, an account moving from
                        // Locked to Unlocked changes the text.
                        bool fireNotification = result.Message != lastResult.Message;

                        // Splits the current items by IsLocked; the type test skips any item that
                        // is not an AccountLockoutResultItem. Both are lazy LINQ queries, so Count
                        // and the foreach below each enumerate result.Items again.
                        IEnumerable<AccountLockoutResultItem> locked = result.Items.Where(i => i is AccountLockoutResultItem && ((AccountLockoutResultItem)i).IsLocked).Select(i => i as AccountLockoutResultItem);
                        IEnumerable<AccountLockoutResultItem> unlocked = result.Items.Where(i => i is AccountLockoutResultItem && !((AccountLockoutResultItem)i).IsLocked).Select(i => i as AccountLockoutResultItem);
                        // Any locked account counts as a trigger, whatever result.MonitorState
                        // says, and SetMonitorState reports OK when the worst item is Critical.
                        bool firedTriggerAction = locked.Count() > 0;
                        bool firedUnlockActions = unlocked.Count() > 0;

                        // Built from the full result, so lockout actions and listener
                        // notifications see both the locked and the unlocked items.
                        AccountLockoutActionData actionData = new AccountLockoutActionData(this, result);

                        // if triggered, need to determine if actions need to be suppressed
                        if (firedTriggerAction)
                        {
                            if (saveStateAndFireActions)
                            {
                                // fire actions
                                if (!typeCfg.TriggerActionsCfg.ActionRulesCfg.SuppressActions || state.ShouldTrigger(result))
                                {
                                    // Actions fire when suppression is off or when
                                    // state.ShouldTrigger accepts this result; firing also forces
                                    // a notification.
                                    Status(Priority.Notice, "Firing actions...");
                                    fireTriggerAction = true;
                                    fireNotification = true;
                                }
                                else
                                {
                                    Status(Priority.Notice, "Suppressing actions.");
                                    // While actions are suppressed, only a changed message still
                                    // reaches listeners; an unchanged message produces no
                                    // notification from this branch.
                                    if (state.Message != result.Message)
                                    {
                                        // message has changed, results in an updated 'last run' and email silence period ended
                                        fireNotification = true;
                                    }
                                }
                            }
                        }

                        // State is saved before any action runs. The flag passed says whether any
                        // account is locked, not whether actions survived suppression.
                        SaveState(state, result, firedTriggerAction, updateNextTime);
                        if (fireTriggerAction) { FireTriggerActions(actionData); }
                        // Unlock actions get their own result holding only the unlocked items,
                        // stamped now and set to OK, so their alert lists only the accounts that
                        // came back.
                        if (firedUnlockActions)
                        {
                            // alert that users have been unlocked
                            AccountLockoutResult unlockResult = new AccountLockoutResult();
                            foreach (AccountLockoutResultItem item in unlocked)
                            {
                                unlockResult.Add(item);
                            }
                            unlockResult.StartTime = unlockResult.EndTime = DateTime.Now;
                            unlockResult.MonitorState = MonitorStates.OK;
                            AccountLockoutActionData locksOkActionData = new AccountLockoutActionData(this, unlockResult);
                            // Uses the template's complete-action ids and the unlocked alert
                            // template, not the trigger ids.
                            FireUnlockedActions(locksOkActionData);
                        }
                        // Recovery depends only on the previous run having ended in Error; a
                        // previous state such as Critical or Trigger does not lead here.
                        if (firedRecoveryAction)
                        {
                            // don't fire recovery if the monitor is disabled
                            if (dropNextRecoveryAction)
                            {
                                Status(Priority.Notice, Resources.STR_SUPPRESSING_RECOVERY_ACTIONS);
                            }
                            else
                            {
                                // fire recovery actions since state was recovered to OK.
                                AccountLockoutActionData recoveryActionData = CreateRecoveryActionData(result);
                                // The recovery data is a copy of this result with its items
                                // removed and its message set to RECOVERED, which LongMessage
                                // renders as the recovered banner.
                                FireRecoveryActions(recoveryActionData);
                                HierarchyHelper.MonitorRecovered(this);
                            }
                        }
                        // Listeners hear about this run only if something changed or fired; the
                        // state itself is still published after the try block whenever
                        // saveStateAndFireActions is true.
                        if (fireNotification || firedTriggerAction || firedUnlockActions || firedRecoveryAction) { NotifyListeners(actionData); }
                    }

                    if (signalComplete) { observer.Complete(this); }
                }
                catch (Exception ex)
                {
                    // ignore exceptions from shutdown
                    if (CheckIsShuttingDown(result, signalComplete)) { return result; }
                    // When the service or the monitored host is shutting down, the run returns its
                    // result here without saving state or firing actions.
                    if (CheckIsTargetShuttingDown(ex, result, signalComplete)) { return result; }

                    // Every exception that gets past the shutdown checks is passed here before it
                    // is recorded on the result.
                    CheckManagementScope(ex);

                    // A fresh exception is logged and stored on the result. One rethrown from
                    // result.Exception is already there, so only EndTime is set.
                    if (result.Exception == null)
                    {
                        Status(Priority.Error, ex.Message);
                        result.Exception = ex;
                    }
                    else
                    {
                        result.EndTime = DateTime.Now;
                    }

                    // give monitor a chance to show it's results and signal that it's done
                    MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);

                    // signalStop is inherited; when it is set, the run ends after completion is
                    // signalled, without saving state or firing error actions.
                    if (signalStop)
                    {
                        if (signalComplete) { observer.Complete(this); }
                        return result;
                    }

                    // Both flags stay false when saveStateAndFireActions is false, so nothing is
                    // saved, fired or notified on this path.
                    bool fireErrorAction = false;
                    bool fireNotification = false;

                    if (saveStateAndFireActions)
                    {
                        // Only an Error result can be suppressed by the error rules; for any other
                        // state suppressActions stays false, so actions are considered for firing.
                        bool suppressActions = false;

                        switch (result.MonitorState)
                        {
                            case MonitorStates.Error:
                                suppressActions = typeCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions;
                                break;

                            default:
                                break;
                        }

                        // if in error state, need to determine if actions need to be suppressed
                        if (!suppressActions || state.ShouldTrigger(result))
                        {
                            // Firing is chosen when suppression is off or ShouldTrigger accepts
                            // the result, and it also forces a notification.
                            Status(Priority.Notice, "Firing actions...");
                            fireErrorAction = true;
                            fireNotification = true;
                        }
                        else
                        {
                            Status(Priority.Notice, "Suppressing actions.");
                            if (state.Message != result.Message)
                            {
                                // message has changed, results in an updated 'last run' and email silence period ended
                                fireNotification = true;
                            }
                        }
                    }

                    if (saveStateAndFireActions)
                    {
                        // SaveTriggerState records the run and returns a reason. When the host or
                        // group is already triggered, error actions are only logged as suppressed.
                        ActionSuppressionReaons actionSuppressionReaon = SaveTriggerState(state, result, fireErrorAction, updateNextTime);

                        if (fireErrorAction || fireNotification)
                        {
                            AccountLockoutActionData actionData = new AccountLockoutActionData(this, result);

                            if (fireErrorAction)
                            {
                                switch (actionSuppressionReaon)
                                {
                                    case ActionSuppressionReaons.HostIsTriggered:
                                        Status(Priority.Notice, "Suppressing actions.  Host state is higher or equal to monitor state.");
                                        break;

                                    case ActionSuppressionReaons.GroupIsTriggered:
                                        Status(Priority.Notice, "Suppressing actions.  Group state is higher or equal to monitor state.");
                                        break;

                                    default:
                                        // Even when firing is allowed, error actions run only for
                                        // an Error result; other states only reach the
                                        // notification below.
                                        switch (actionData.MonitorState)
                                        {
                                            case MonitorStates.Error:
                                                FireErrorActions(actionData);
                                                // Called only after error actions actually fire,
                                                // matching MonitorRecovered on the recovery path.
                                                HierarchyHelper.MonitorTriggered(this);
                                                break;

                                            default:
                                                break;
                                        }
                                        break;
                                }
                            }

                            // Notifies whenever firing was chosen or the message changed,
                            // including when the host or group suppressed the actions.
                            NotifyListeners(actionData);
                        }
                    }

                    if (signalComplete) { observer.Complete(this); }
                }

                // Published after both the success and the error path, including runs where no
                // result-based notification went out.
                if (saveStateAndFireActions)
                {
                    // always send state
                    NotifyListeners(state);
                }
            }
            catch (Exception exc)
            {
                // Catches everything else, such as failures in state saving, action code or
                // notifications; the possibly partial result is still returned.
                Logger.LogUnhandledException(exc);
            }

            return result;
        }

        /// <summary>
        /// Adds an unlocked item for name only if the previous result had it locked, so accounts
        /// that were never locked produce no item. The loop ends at the first locked match whether
        /// or not a lockout time is known; with lockoutTime null no debug line is written.
        /// </summary>
        private void ClearLock(AccountLockoutResult result, AccountLockoutResult lastResult, string name, DateTime? lockoutTime)
        {
            foreach (AccountLockoutResultItem item in lastResult.Items)
            {
                if (item.Key == name && item.IsLocked)
                {
                    // The single-argument constructor builds an unlocked item: IsLocked false,
                    // state OK, message "Unlocked".
                    AccountLockoutResultItem resultItem = new AccountLockoutResultItem(name);
                    Status(Priority.Alert, string.Format("'{0}': {1}", name, resultItem.Message));
                    result.Add(resultItem);
                    if (lockoutTime.HasValue)
                    {
                        Status(Priority.Debug, string.Format("{0} last locked out at: {1} {2}.", name, lockoutTime.Value.ToShortDateString(), lockoutTime.Value.ToShortTimeString()));
                    }
                    else { break; }
                    return;
                }
            }
        }

        /// <summary>
        /// Always adds a Critical locked item, even if the account was already locked in the
        /// previous run; lastResult is not consulted, so repeated lockouts appear every run and are
        /// left to the suppression rules.
        /// </summary>
        private void SetLock(AccountLockoutResult result, AccountLockoutResult lastResult, string name, DateTime lockoutTime)
        {
            AccountLockoutResultItem resultItem = new AccountLockoutResultItem(name, lockoutTime);
            Status(Priority.Alert, string.Format("'{0}': {1}", name, resultItem.Message));
            result.Add(resultItem);
            Status(Priority.Debug, string.Format("{0} locked out since: {1} {2}.", name, lockoutTime.ToShortDateString(), lockoutTime.ToShortTimeString()));
        }

        /// <summary>
        /// Decides for each directory user whether to add a locked item or a recovery item, using
        /// the lockout duration chosen by the caller.
        /// </summary>
        private void ApplyDuration(AccountLockoutResult result, AccountLockoutResult lastResult, SearchResult user, TimeSpan lockoutDuration)
        {
            // The user name becomes the item key; keys must match across runs for ClearLock to
            // find the earlier lock.
            string name = DirectoryServicesHelper.GetUserName(user);
            // With no lockoutTime attribute there is nothing to compare, but ClearLock still runs,
            // so a user locked last time is reported as unlocked.
            if (!user.Properties.Contains("lockouttime"))
            {
                Status(Priority.Debug, string.Format("{0} never locked.", name));
                ClearLock(result, lastResult, name, null);
                return;
            }

            DateTime lockoutTime;
            // IsAccountLocked gets the PSO or default duration and outputs the lockout time used
            // for logging in either branch.
            if (DirectoryServicesHelper.IsAccountLocked(user, lockoutDuration, out lockoutTime))
            {
                SetLock(result, lastResult, name, lockoutTime);
            }
            else
            {
                ClearLock(result, lastResult, name, lockoutTime);
            }
        }

        /// <summary>
        /// Builds a result holding only changes worth reporting: accounts locked now and accounts
        /// that were locked last run but are unlocked now. Unlocked accounts that were not locked
        /// before never appear, so an empty result means nothing is locked and nothing recovered.
        /// </summary>
        private AccountLockoutResult Execute()
        {
            AccountLockoutResult result = new AccountLockoutResult();

            // Both the directory path, through ClearLock, and the local recovery pass compare
            // against this previous result.
            AccountLockoutResult lastResult = (AccountLockoutResult)state.Result;

            if (typeCfg.IsDomainMonitor)
            {
                string adsPath = null;
                DirectoryEntry adEntry;
                // Looks up the configured directory service; a missing item falls back to the
                // default directory entry, which may also fill dsCfg.
                DirectoryServiceCfg dsCfg = Dats.DirectoryServicesDat.GetItem(typeCfg.DirectoryServiceCfgId);
                // default to default domain if not configured
                if (dsCfg == null)
                {
                    adEntry = Dats.DirectoryServicesDat.GetDefaultDirectoryEntry(this, out dsCfg);
                }
                else
                {
                    adEntry = dsCfg.GetDirectoryEntry(this);
                }
                if (dsCfg != null)
                {
                    adsPath = string.Format("LDAP://{0}/", dsCfg.Host);
                }
                else
                {
                    adsPath = "LDAP://";
                }

                // Domain-wide duration, used for users without a resultant PSO and as the fallback
                // when that object cannot be read.
                TimeSpan defaultLockoutDuration = DirectoryServicesHelper.GetDefaultLockoutDuration(adEntry);
                Status(Priority.Debug, "Default Lockout Duration: " + defaultLockoutDuration.ToString());

                // The using block disposes the SearchResultCollection after the loop, releasing
                // its search resources.
                using (SearchResultCollection users = DirectoryServicesHelper.GetUserAccountsWithLockoutHistory(adEntry).FindAll())
                foreach (SearchResult user in users)
                {
                    // get lockout duration to determine if account lockout is still in duration time span
                    // this can be overwritten by a 'Fined-Grained Password Policy' that overwrites
                    // account lockout policy.
                    TimeSpan lockoutDuration;
                    if (user.Properties.Contains("msDS-ResultantPSO"))
                    {
                        // The attribute value is the PSO's distinguished name; it is appended to
                        // adsPath and bound with the directory service credentials.
                        string psoCN = (string)user.Properties["msDS-ResultantPSO"][0];
                        DirectoryEntry psoResultant = new DirectoryEntry(string.Format(adsPath + psoCN), dsCfg.User, dsCfg.Pswd);
                        try
                        {
                            long ldt = DirectoryServicesHelper.GetInt64(psoResultant, "msDS-LockoutDuration");
                            // A stored -1 becomes 0 before the absolute value is taken. Other
                            // values are negative tick counts; for example, -18000000000 becomes
                            // 18000000000 ticks, which is 30 minutes.
                            if (ldt == -1) { ldt = 0; }
                            lockoutDuration = new TimeSpan(Math.Abs(ldt));

                            Status(Priority.Debug, "PSO Lockout Duration: " + lockoutDuration.ToString());
                        }
                        catch (System.Runtime.InteropServices.COMException exc)
                        {
                            // if the object is gone, use default lockout duration
                            if (exc.ErrorCode == -2147016694)
                            {
                                // Only this one COM error code falls back to the default duration;
                                // any other COMException is rethrown and fails the whole run.
                                lockoutDuration = defaultLockoutDuration;
                            }
                            else { throw; }
                        }
                    }
                    else
                    {
                        lockoutDuration = defaultLockoutDuration;
                    }

                    // add result item
                    ApplyDuration(result, lastResult, user, lockoutDuration);
                }
            }
            else
            {
                // Local mode connects through WMI; the returned availability decides whether a
                // failed first query is retried.
                bool hostAvailable = ConnectToManagementScope();

                List<AccountLockoutResultItem> userAccounts;

                try
                {
                    userAccounts = GetLocalAccounts();
                }
                catch (Exception exc)
                {
                    // it's possible the first call to get the local accounts failed from a lost connection,
                    // in that case, retry the connection and if it worked, try again to execute
                    if (!hostAvailable) { throw; }

                    // Only when the host was reachable at connect time is the scope rebuilt from
                    // the exception and the query run once more; a second failure goes to the
                    // public Execute's error path.
                    managementScope = WmiHelper.Reconnect(hostCfg, managementScope, exc);
                    userAccounts = GetLocalAccounts();
                }

                // first see what accounts are in a recover state
                foreach (AccountLockoutResultItem lastResultItem in lastResult.Items)
                {
                    // Recovery pass: for each previous item, the first current account with the
                    // same key is checked, and break stops once it has been added.
                    foreach (AccountLockoutResultItem curResultItem in userAccounts)
                    {
                        // All three conditions must hold; an account locked in both runs is
                        // skipped here and added by the locked pass below.
                        if (lastResultItem.Key == curResultItem.Key && lastResultItem.IsLocked && !curResultItem.IsLocked)
                        {
                            Status(Priority.Alert, string.Format("'{0}': {1}", curResultItem.Key, curResultItem.Message));
                            curResultItem.MonitorState = MonitorStates.OK;
                            curResultItem.EndTime = DateTime.Now;
                            result.Add(curResultItem);
                            break;
                        }
                    }
                }

                // now see what accounts are in a triggered state
                foreach (AccountLockoutResultItem curResultItem in userAccounts)
                {
                    // Every currently locked account is added, whether or not it was locked
                    // before, so the locked set is reported on each run.
                    if (curResultItem.IsLocked)
                    {
                        Status(Priority.Alert, string.Format("'{0}': {1}", curResultItem.Key, curResultItem.Message));
                        curResultItem.MonitorState = MonitorStates.Critical;
                        curResultItem.EndTime = DateTime.Now;
                        result.Add(curResultItem);
                    }
                }
            }

            // Must follow all the Add calls, since it derives the monitor state from the items and
            // stamps EndTime.
            result.SetMonitorState();
            return result;
        }

        private List<AccountLockoutResultItem> GetLocalAccounts()
        {
            List<AccountLockoutResultItem> accounts = new List<AccountLockoutResultItem>();

            // WMI query over every user account in the scope; each object's name and Lockout
            // properties feed the item constructor.
            SelectQuery query = new SelectQuery(string.Format("Select * from Win32_UserAccount"));
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(managementScope, query);
            // Unlocked accounts are included in the list too; the caller picks out recoveries and
            // locks.
            foreach (ManagementObject mo in searcher.Get())
            {
                accounts.Add(new AccountLockoutResultItem(mo));
            }

            return accounts;
        }

        private AccountLockoutActionData CreateRecoveryActionData(AccountLockoutResult result)
        {
            // Copies the result and then clears its items, so the recovery notice has no
            // per-account entries; with message set, Message and the other texts return RECOVERED.
            AccountLockoutResult recoveryResult = new AccountLockoutResult(result);
            recoveryResult.Items.Clear();
            recoveryResult.Message = AccountLockoutResult.RECOVERED;

            AccountLockoutActionData recoveryActionData = new AccountLockoutActionData(this, recoveryResult)
            {
                ShortMessage = string.Format("The {0} monitor has recovered.", this.ToString())
            };

            return recoveryActionData;
        }

        /// <summary>
        /// Each complete-action id is tried on its own: a missing action config is skipped, and an
        /// exception is logged so later actions still run. The same actionData is reused, with
        /// ActionId overwritten on each pass.
        /// </summary>
        private void FireUnlockedActions(ActionData actionData)
        {
            foreach (uint actionId in templateCfg.BaseCfg.CompleteActionIdsCfg.Ids)
            {
                try
                {
                    actionData.ActionId = actionId;
                    ActionCfg actionCfg = Dats.ActionsDat.GetItem(actionId);
                    if (actionCfg != null)
                    {
                        actionCfg.Execute(actionData, Dats.CommonHtmlTemplatesDat.AccountUnlockedAlert.FullPath, this);
                    }
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, string.Format("Unable to fire account unlocked action.  {0}", ex.Message));
                }
            }
        }

        private void FireTriggerActions(ActionData actionData)
        {
            // Same per-action handling as FireUnlockedActions, but with the trigger action ids and
            // the lockout alert template.
            foreach (uint actionId in ((AccountLockoutTemplateCfg)templateCfg.BaseCfg).TriggerActionsCfg.ActionIdsCfg.Ids)
            {
                try
                {
                    actionData.ActionId = actionId;
                    ActionCfg actionCfg = Dats.ActionsDat.GetItem(actionId);
                    if (actionCfg != null)
                    {
                        actionCfg.Execute(actionData, Dats.CommonHtmlTemplatesDat.AccountLockoutAlert.FullPath, this);
                    }
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, string.Format("Unable to fire account lockout action.  {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Publishes the result's monitor state and trigger message together with the host's
        /// overall state, which hostCfg reports.
        /// </summary>
        private void NotifyListeners(AccountLockoutActionData actionData)
        {
            MonitorStateSubscriptions.Fire(new MonitorStateUpdateData(hostCfg.GetMonitorState(),
                templateCfg.Id, actionData.Result.MonitorState, actionData.TriggerMessage));
        }
    }

    /// <summary>
    /// Result of one run whose items are AccountLockoutResultItem instances; it renders them into
    /// the message, short message, trigger message, text table rows and a long report.
    /// </summary>
    public class AccountLockoutResult : BaseCollectionMonitorResult
    {
        public const string NO_ACCOUNTS_LOCKED = "No accounts locked.";
        /// <summary>
        /// Set by CreateRecoveryActionData and recognised by LongMessage, which then prints the
        /// recovery banner.
        /// </summary>
        public const string RECOVERED = "Recovered.";

        public AccountLockoutResult()
            : base()
        {
        }

        public AccountLockoutResult(DateTime startTime)
            : base(startTime)
        {
        }

        public AccountLockoutResult(System.IO.BinaryReader br)
            : base(br)
        {
        }

        public AccountLockoutResult(BaseResult result)
            : base(result)
        {
        }

        public override MonitorResult CreateCopy()
        {
            return new AccountLockoutResultItem(this);
        }

        public override ResultTypes Type
        {
            get
            {
                return ResultTypes.AccountLockout;
            }
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new AccountLockoutResultItem(key, ex);
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
        {
            return new AccountLockoutResultItem(key, MonitorStates.OK, null);
        }

        public override BaseCollectionMonitorResultItem ReadResultItem(System.IO.BinaryReader br)
        {
            return new AccountLockoutResultItem(br);
        }

        /// <summary>
        /// An explicit message wins. With no items, OK gives NO_ACCOUNTS_LOCKED and any other state
        /// gives null. Otherwise each item becomes one line, such as "'svc01': Locked".
        /// </summary>
        public override string Message
        {
            get
            {
                if (!string.IsNullOrEmpty(message)) { return message; }
                if (items == null || items.Count == 0)
                {
                    if (MonitorState == MonitorStates.OK)
                    {
                        return NO_ACCOUNTS_LOCKED;
                    }

                    return null;
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < items.Count; i++)
                {
                    BaseCollectionMonitorResultItem currentItem = items[i];
                    if (sb.Length > 0) { sb.AppendLine(); }
                    string itemMessage = currentItem.Message;

                    // format items as: 'key': message
                    if (itemMessage.StartsWith(string.Format("'{0}':", currentItem.Key)))
                    {
                        // The prefix check keeps the key from being doubled when an item message
                        // already starts with "'key':".
                        sb.Append(itemMessage);
                    }
                    else
                    {
                        sb.Append(string.Format("'{0}': {1}", currentItem.Key, itemMessage));
                    }
                }

                return sb.ToString();
            }
        }

        public override string ShortMessage
        {
            get
            {
                if (!string.IsNullOrEmpty(message)) { return message; }
                if (items == null || items.Count == 0)
                {
                    if (MonitorState == MonitorStates.OK)
                    {
                        return NO_ACCOUNTS_LOCKED;
                    }

                    return null;
                }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < items.Count; i++)
                {
                    BaseCollectionMonitorResultItem currentItem = items[i];
                    if (sb.Length > 0) { sb.AppendLine(); }
                    string itemMessage = currentItem.Message;

                    // format items as: 'key': message
                    if (itemMessage.StartsWith(string.Format("'{0}':", currentItem.Key)))
                    {
                        sb.Append(itemMessage);
                    }
                    else
                    {
                        sb.Append(string.Format("'{0}': {1}", currentItem.Key, itemMessage));
                    }

                    // After the third item, if more remain, a "..." line is added and the loop
                    // stops; for example, five locked accounts show three lines plus "...".
                    if (i == 2 && items.Count > 3)
                    {
                        sb.AppendLine("\r\n...");
                        break;
                    }
                }

                return sb.ToString();
            }
        }

        public override string TriggerMessage
        {
            get
            {
                if (!string.IsNullOrEmpty(message)) { return message; }
                if (items == null || items.Count == 0)
                {
                    if (MonitorState == MonitorStates.OK)
                    {
                        return NO_ACCOUNTS_LOCKED;
                    }

                    return null;
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < items.Count; i++)
                {
                    BaseCollectionMonitorResultItem currentItem = items[i];

                    // include Critical or Error states
                    if (currentItem.MonitorState > MonitorStates.Warning)
                    {
                        // Only items above Warning are listed, so recovered OK items are left out;
                        // if every item is OK the text is an empty string rather than null.
                        if (sb.Length > 0) { sb.AppendLine(); }
                        string itemMessage = currentItem.Message;

                        // format items as: 'key': message
                        if (itemMessage.Contains(currentItem.Key))
                        {
                            // Unlike Message, this checks whether the key appears anywhere in the
                            // text, not only as a leading "'key':".
                            sb.Append(itemMessage);
                        }
                        else
                        {
                            sb.Append(string.Format("'{0}': {1}", currentItem.Key, itemMessage));
                        }
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Writes one row per item, or a single row with an empty user column and the overall
        /// message when there are no items. The columns are state, host, user, message and start
        /// time.
        /// </summary>
        public override void ToTxt(HostCfg hostCfg, AsciiTable tbl)
        {
            if (items.Count == 0)
            {
                tbl.AddRow(new string[] { MonitorState.ToString(), hostCfg.LongDisplay, string.Empty, this.Message, StartTimeString });
            }
            else
            {
                foreach (AccountLockoutResultItem item in items)
                {
                    tbl.AddRow(new string[] { item.MonitorState.ToString(), hostCfg.LongDisplay, item.Key, item.Message, StartTimeString });
                }
            }
        }

        /// <summary>
        /// Report text for actions. With no items, an OK state and no explicit message it returns
        /// NO_ACCOUNTS_LOCKED alone. A RECOVERED message gives the recovery banner; otherwise it
        /// gives a generic state alert with the stored message, or one block per account.
        /// </summary>
        public string LongMessage(HostTemplateContainer container)
        {
            if (items == null || items.Count == 0)
            {
                if (MonitorState == MonitorStates.OK && (string.IsNullOrEmpty(message)))
                {
                    return NO_ACCOUNTS_LOCKED;
                }
            }

            StringBuilder sb = new StringBuilder(4096);
            if (message == RECOVERED)
            {
                sb.Append("----------------------------------------\r\n");
                sb.Append("Account Lockout Monitor Recovered\r\n");
                sb.Append("----------------------------------------\r\n");
                sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                sb.Append("----------------------------------------\r\n");
            }
            else
            {
                // Reached with no items when the state is not OK or a non-recovery message is set;
                // the header uses the state name, for example "Error Alert".
                if (items.Count == 0)
                {
                    sb.Append("----------------------------------------\r\n");
                    sb.AppendFormat("{0} Alert\r\n", MonitorState.ToString());
                    sb.Append("----------------------------------------\r\n");
                    sb.AppendFormat("Time:     {0}\r\n", DateTime.Now.ToString());
                    sb.AppendFormat("Host:     {0}\r\n", container.HostCfg.LongDisplay);
                    sb.AppendFormat("Template: {0}\r\n", container.TemplateCfg.Name);
                    sb.AppendFormat("Message:  {0}", message);
                }
                else
                {
                    sb.Append("----------------------------------------\r\n");
                    sb.Append("Account Lockout Alert\r\n");
                    sb.Append("----------------------------------------\r\n");
                    sb.AppendFormat("Time:         {0}\r\n", DateTime.Now.ToString());
                    sb.AppendFormat("Host:         {0}\r\n", container.HostCfg.LongDisplay);
                    sb.AppendFormat("Template:     {0}\r\n", container.TemplateCfg.Name);
                    foreach (AccountLockoutResultItem item in items)
                    {
                        // A new borderless two-column table per account keeps each block's label
                        // column aligned on its own.
                        AsciiTable tbl = new AsciiTable();
                        tbl.ShowHeader = false;
                        tbl.ShowBoarders = false;
                        tbl.AddColumn(string.Empty, Alignment.LEFT);
                        tbl.AddColumn(string.Empty, Alignment.LEFT);

                        tbl.AddRow(new string[] { "Status:", item.MonitorState.ToString() });
                        tbl.AddRow(new string[] { "User:", item.Key });
                        tbl.AddRow(new string[] { "Is Locked:", item.IsLocked.ToString() });
                        tbl.AddRow(new string[] { "Lockout Time:", item.LockoutTimeString });

                        sb.AppendLine(tbl.Generate());
                        sb.AppendLine("----------------------------------------");
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Takes the highest item state, starting from OK, then maps Critical back to OK, so a run
        /// whose worst item is a locked account leaves the monitor itself OK while the items carry
        /// the events. Items OK and Critical give Critical, which is stored as OK; any other
        /// maximum is kept, and no items also gives OK.
        /// </summary>
        public override void SetMonitorState()
        {
            MonitorResult[] resultItems = ResultItems;
            if (resultItems != null && resultItems.Length != 0)
            {
                MonitorStates state = MonitorStates.OK;
                for (int i = 0; i < resultItems.Length; i++)
                {
                    state = (MonitorStates)Math.Max((int)resultItems[i].MonitorState, (int)state);
                }

                if (state == MonitorStates.Critical) { state = MonitorStates.OK; }
                MonitorState = state;
            }
            else
            {
                MonitorState = MonitorStates.OK;
            }
            EndTime = DateTime.Now;
        }
    }

    /// <summary>
    /// One account's entry: Key is the account name, and IsLocked and LockoutTime are written after
    /// the base data when serialized.
    /// </summary>
    public class AccountLockoutResultItem : BaseCollectionMonitorResultItem
    {
        public bool IsLocked;
        public DateTime LockoutTime;

        public AccountLockoutResultItem()
            : base()
        {
        }

        /// <summary>
        /// Unlocked item: state OK, and LockoutTime left at zero ticks, so LockoutTimeString is
        /// empty.
        /// </summary>
        public AccountLockoutResultItem(string user)
            : base(user)
        {
            IsLocked = false;
            MonitorState = MonitorStates.OK;
            EndTime = DateTime.Now;
        }

        /// <summary>
        /// Locked item with a known lockout time, in the Critical state.
        /// </summary>
        public AccountLockoutResultItem(string user, DateTime lockoutTime)
            : base(user)
        {
            IsLocked = true;
            LockoutTime = lockoutTime;
            MonitorState = MonitorStates.Critical;
            EndTime = DateTime.Now;
        }

        public AccountLockoutResultItem(string user, Exception ex)
            : base(user, ex)
        {
        }

        public AccountLockoutResultItem(string user, MonitorStates monitorState, string message)
            : base(user, monitorState, message)
        {
        }

        /// <summary>
        /// Reads IsLocked and then the LockoutTime ticks, the same order in which SerializeOut
        /// writes them after the base fields; both must change together.
        /// </summary>
        public AccountLockoutResultItem(System.IO.BinaryReader br)
            : base(br)
        {
            IsLocked = br.ReadBoolean();
            LockoutTime = new DateTime(br.ReadInt64());
        }

        public AccountLockoutResultItem(System.Data.DataRow dr)
            : base(dr)
        {
            // This item's fields are read from columns 6 and 7 in that order, so the row layout
            // must place them there.
            int i = 6; // **Note that when loaded from the Local DB, there won't be a 'result' object
            IsLocked = Data.DBBase.GetBool(dr, i++);
            LockoutTime = Data.DBBase.GetDateTime(dr, i++);
        }

        public AccountLockoutResultItem(AccountLockoutResultItem itemResult)
            : base(itemResult)
        {
            IsLocked = itemResult.IsLocked;
        }

        /// <summary>
        /// Built from a Win32_UserAccount object: name and Lockout set the key and lock flag, and
        /// LockoutTime is not set, so these items show an empty lockout time.
        /// </summary>
        public AccountLockoutResultItem(ManagementObject mo)
        {
            Key = (string)mo["name"];
            IsLocked = (bool)mo["Lockout"];
            if (IsLocked)
            {
                MonitorState = MonitorStates.Critical;
            }
            else
            {
                MonitorState = MonitorStates.OK;
            }
            EndTime = DateTime.Now;
        }

        public AccountLockoutResultItem(SearchResult sr, TimeSpan lockoutDuration)
        {
            Key = (string)sr.Properties["name"][0];
            // The lockoutTime attribute holds a Windows file time, which FromFileTime converts to
            // local time.
            long ldt = (long)sr.Properties["lockoutTime"][0];
            LockoutTime = DateTime.FromFileTime(ldt);
            // With a zero duration any recorded lockout counts as locked; otherwise the lock
            // counts as ended once the duration has passed.
            if (lockoutDuration.Ticks == 0)
            {
                IsLocked = true;
            }
            else
            {
                // For example, a lockout at 10:00 with a 30-minute duration: at 10:20 the cutoff
                // is 09:50, so it is locked; at 10:40 the cutoff is 10:10, so it is unlocked.
                IsLocked = (LockoutTime > DateTime.Now - lockoutDuration);
            }
            if (IsLocked)
            {
                MonitorState = MonitorStates.Critical;
            }
            else
            {
                MonitorState = MonitorStates.OK;
            }
            EndTime = DateTime.Now;
        }

        public AccountLockoutResultItem(BaseCollectionMonitorResult result) : base(result) { }

        public override MonitorResult CreateCopy()
        {
            return new AccountLockoutResultItem(this);
        }

        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(IsLocked);
            bw.Write(LockoutTime.Ticks);
        }

        public override ResultTypes Type
        {
            get
            {
                return ResultTypes.AccountLockoutItem;
            }
        }

        /// <summary>
        /// With no key this is a collection-level item: it returns the explicit message, or
        /// NO_ACCOUNTS_LOCKED when OK. With a key, an OK unlocked item reads "Unlocked" and a
        /// Critical locked item reads "Locked"; any other combination falls back to the stored
        /// message, which may be null.
        /// </summary>
        public override string Message
        {
            get
            {
                if (string.IsNullOrEmpty(Key))
                {
                    // this is a generic all-accounts-ok message
                    if (!string.IsNullOrEmpty(message)) { return message; }

                    if (MonitorState == MonitorStates.OK)
                    {
                        return AccountLockoutResult.NO_ACCOUNTS_LOCKED;
                    }

                    return message;
                }

                switch (MonitorState)
                {
                    case MonitorStates.OK:
                        if (!IsLocked)
                        {
                            return "Unlocked";
                        }
                        break;

                    case MonitorStates.Critical:
                        if (IsLocked)
                        {
                            return "Locked";
                        }
                        break;
                }

                return message;
            }
        }

        /// <summary>
        /// Only Disabled, Initialized, Clear and Error items return the base save message; OK and
        /// Critical lock items return null.
        /// </summary>
        public override string SaveMessage
        {
            get
            {
                // not a state that should be logged
                switch (MonitorState)
                {
                    case MonitorStates.Disabled:
                    case MonitorStates.Initialized:
                    case MonitorStates.Clear:
                    case MonitorStates.Error:
                        return base.SaveMessage;

                    default:
                        return null;
                }
            }
        }

        public string LockoutTimeString
        {
            get
            {
                // Zero ticks marks an item with no lockout time, such as one built by the unlocked
                // or WMI constructors.
                if (LockoutTime.Ticks == 0) { return string.Empty; }
                return LockoutTime.ToShortDateString() + " " + LockoutTime.ToShortTimeString();
            }
        }
    }
}
