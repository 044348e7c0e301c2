/*
 * Checks the signing certificate in each file matched by the template's masks and rates it against
 * its validity window and a warning threshold in days. Files are read from a local path under
 * impersonation, or downloaded to a temporary copy when the host uses SFTP. The public Execute
 * runs one check by calling the private Execute, which loops over masks and files and hands the
 * current mask and file to GetResultItem through fields. It then takes a recovery path when the
 * check passes or a trigger path when it fails. StateDat persists the state that decides whether
 * actions fire, are suppressed or report a recovery, and listeners and the observer are told of
 * the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.ServiceProcess;

using Renci.SshNet;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DigitalSignatureExpiration;
using ServerManager.Lib.Properties;
using ServerManager.Lib.History;

namespace ServerManager.Lib.Monitors.DigitalSignatureExpiration
{
    public class DigitalSignatureExpirationMonitor : BaseMonitor
	{
        /// <summary>
        /// Both are loaded in Initialize from the template and the persisted host state, and every
        /// later decision reads them.
        /// </summary>
        private DigitalSignatureExpirationTemplateCfg typeCfg;
        private StateDat state;

        /// <summary>
        /// The file and mask being scanned. The private Execute sets them before each GetResultItem
        /// call and sets them back to null in finally blocks, so they hold values only during the
        /// loop.
        /// </summary>
        private string fileName;
        private MaskCfg maskCfg;

        /// <summary>
        /// These live only during the private Execute: the SFTP client is created when the host
        /// enables SFTP, otherwise the impersonation object is. Both are disconnected and set to
        /// null in its finally block.
        /// </summary>
        private SftpClient sftpClient;

        private Security.Impersonation imp;

        #region Constructor

        public DigitalSignatureExpirationMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
            Initialize(false);
        }

        #endregion


        #region Methods

        protected override void Initialize(bool controlThread)
        {
            // The cast assumes the template belongs to this monitor type; a template of another
            // type would throw here.
            typeCfg = (DigitalSignatureExpirationTemplateCfg)templateCfg.BaseCfg;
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

        public override void ClearMonitorState(DateTime now)
        {
            // Clears with the action rules for the current trigger level; in any other state there
            // is nothing to clear and the call does nothing.
            switch (state.MonitorState)
            {
                case MonitorStates.Warning:
                    {
                        ClearMonitorState(typeCfg.WarningActionsCfg.ActionRulesCfg, state, now);
                    } break;
                case MonitorStates.Critical:
                    {
                        ClearMonitorState(typeCfg.CriticalActionsCfg.ActionRulesCfg, state, now);
                    } break;
                case MonitorStates.Error:
                    {
                        ClearMonitorState(typeCfg.ErrorActionsCfg.ActionRulesCfg, state, now);
                    } break;
            }
        }

        /// <summary>
        /// When saveStateAndFireActions is false, the check runs and a result is returned, but no
        /// state is saved and no actions or listener notices are sent. A bool passed as e says
        /// whether observer.Complete is called. An exception that escapes both branches is only
        /// logged, and whatever result exists at that point is returned.
        /// </summary>
        public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime)
        {
            DigitalSignatureExpirationResult result = new DigitalSignatureExpirationResult();
            try
            {
                if (saveStateAndFireActions)
                {
                    // The start-of-run notice passes true; the notices after the outcome is known
                    // pass false.
                    MonitorStateSubscriptions.Fire(hostCfg, templateCfg, state.MonitorState, true);
                }
                bool updateGroupAndHostSummary = true;
                if (e is bool)
                {
                    updateGroupAndHostSummary = (bool)e;
                }
                try
                {
                    Status(Priority.Debug, "Executing...");
                    // Rethrowing a result that carries an Exception sends it into the failure
                    // branch below, which keeps that result's state rather than setting it to OK.
                    result = Execute();
                    if (result.Exception != null)
                    {
                        throw result.Exception;
                    }
                    // Reached only when the check reported no Exception, so the whole run counts
                    // as OK.
                    result.MonitorState = MonitorStates.OK;
                    result.EndTime = DateTime.Now;
                    if (saveStateAndFireActions)
                    {
                        MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);
                        bool triggered = false;
                        bool cleared = false;
                        // The previous state picks the path. From Disabled, Initialized or Clear,
                        // the run is reported as a clear. From Warning, Critical or Error, it is a
                        // recovery. From OK it is neither, so the state is saved but nothing is
                        // fired or notified.
                        switch (state.MonitorState)
                        {
                            case MonitorStates.Disabled:
                            case MonitorStates.Initialized:
                            case MonitorStates.Clear:
                                cleared = true;
                                break;
                            case MonitorStates.Warning:
                            case MonitorStates.Critical:
                            case MonitorStates.Error:
                                triggered = true;
                                break;
                        }
                        // Read before SaveState runs, so the choice to suppress recovery actions
                        // uses the flag as it stood before this result was saved.
                        bool droppingNextRecoveryAction = state.DropNextRecoveryAction;
                        SaveState(state, result, triggered, updateNextTime);
                        if (triggered || cleared)
                        {
                            // Built for both clear and recovery so that listeners get it either
                            // way, but recovery actions and the hierarchy notice are sent only on
                            // a recovery.
                            MonitorActionData actionData = CreateRecoveryActionData(result);
                            if (triggered)
                            {
                                if (droppingNextRecoveryAction)
                                {
                                    Status(Priority.Notice, Resources.STR_SUPPRESSING_RECOVERY_ACTIONS);
                                }
                                else
                                {
                                    FireRecoveryActions(actionData);
                                }
                                HierarchyHelper.MonitorRecovered(this);
                            }
                            NotifyListeners(actionData);
                        }
                    }
                    if (updateGroupAndHostSummary)
                    {
                        observer.Complete(this);
                    }
                }
                catch (Exception exception)
                {
                    // During an application or target shutdown, the method returns at once without
                    // saving state or firing actions.
                    if (CheckIsShuttingDown(result, updateGroupAndHostSummary))
                    {
                        return result;
                    }
                    if (CheckIsTargetShuttingDown(exception, result, updateGroupAndHostSummary))
                    {
                        return result;
                    }
                    CheckManagementScope(exception);
                    // An Exception already on the result came from the scan, and that result keeps
                    // its own state and message. Otherwise the exception was thrown by the scan
                    // itself, such as the cancellation, and is recorded on the result here.
                    if (result.Exception == null)
                    {
                        Status(Priority.Error, exception.Message);
                        result.Exception = exception;
                    }
                    else
                    {
                        result.EndTime = DateTime.Now;
                    }
                    MonitorStateSubscriptions.Fire(hostCfg, templateCfg, result.MonitorState, false);
                    // On a stop signal, the observer may still be told the run is complete, but no
                    // trigger state is saved and no actions fire.
                    if (signalStop)
                    {
                        if (updateGroupAndHostSummary)
                        {
                            observer.Complete(this);
                        }
                        return result;
                    }
                    bool fireActions = false;
                    bool saveLastResultMessage = false;
                    if (saveStateAndFireActions)
                    {
                        bool suppressActions = false;
                        // Example: a Critical result whose Critical rules have SuppressActions set
                        // fires only if state.ShouldTrigger allows it. Otherwise actions are
                        // suppressed, and the message is saved only if it differs from the stored
                        // one.
                        switch (result.MonitorState)
                        {
                            case MonitorStates.Warning:
                                {
                                    suppressActions = typeCfg.WarningActionsCfg.ActionRulesCfg.SuppressActions;
                                }
                                break;
                            case MonitorStates.Critical:
                                {
                                    suppressActions = typeCfg.CriticalActionsCfg.ActionRulesCfg.SuppressActions;
                                }
                                break;
                            case MonitorStates.Error:
                                {
                                    suppressActions = typeCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions;
                                }
                                break;
                        }
                        if (!suppressActions || state.ShouldTrigger(result))
                        {
                            Status(Priority.Notice, "Firing actions...");
                            fireActions = true;
                            saveLastResultMessage = true;
                        }
                        else
                        {
                            Status(Priority.Notice, "Suppressing actions.");
                            if (state.Message != result.Message)
                            {
                                saveLastResultMessage = true;
                            }
                        }
                    }
                    if (saveStateAndFireActions)
                    {
                        // SaveTriggerState persists the result and reports whether the host or
                        // group level already blocks actions for this run.
                        ActionSuppressionReaons actionSuppressionReason = SaveTriggerState(state, result, fireActions, updateNextTime);
                        if (fireActions || saveLastResultMessage)
                        {
                            DigitalSignatureExpirationActionData actionData = new DigitalSignatureExpirationActionData(this, result);
                            if (fireActions)
                            {
                                // Even when fireActions is true, a host or group already at an
                                // equal or higher state suppresses the actions; only the status
                                // line is written.
                                switch (actionSuppressionReason)
                                {
                                    case ActionSuppressionReaons.HostIsTriggered:
                                        Status(Priority.Notice, "Suppressing actions.  Host state is higher or equal to monitor state.");
                                        break;
                                    case ActionSuppressionReaons.GroupIsTriggered:
                                        Status(Priority.Notice, "Suppressing actions.  Group state is higher or equal to monitor state.");
                                        break;
                                    default:
                                        {
                                            switch (actionData.MonitorState)
                                            {
                                                case MonitorStates.Warning:
                                                    {
                                                        FireWarningActions(actionData);
                                                    } break;
                                                case MonitorStates.Critical:
                                                    {
                                                        FireCriticalActions(actionData);
                                                    } break;
                                                case MonitorStates.Error:
                                                    {
                                                        FireErrorActions(actionData);
                                                        // Only the Error case also marks the monitor as
                                                        // triggered in the hierarchy.
                                                        HierarchyHelper.MonitorTriggered(this);
                                                    } break;
                                            }
                                        } break;
                                }
                            }
                            // Listeners are told whether actions fired or only a changed message
                            // was saved.
                            NotifyListeners(actionData);
                        }
                    }
                    if (updateGroupAndHostSummary)
                    {
                        observer.Complete(this);
                    }
                }
                if (saveStateAndFireActions)
                {
                    // The saved state goes to listeners once per run on both the recovery and
                    // trigger paths.
                    NotifyListeners(state);
                }
            }
            catch (Exception exception)
            {
                Logger.LogUnhandledException(exception);
            }
            return result;
        }

        /// <summary>
        /// Builds one result holding an item for each matched file and returns it after a summary
        /// state has been set from those items. Connections are opened first and always released in
        /// the finally block, even when a mask, the cancellation or a file throws.
        /// </summary>
        private DigitalSignatureExpirationResult Execute()
        {
            try
            {
                DigitalSignatureExpirationResult result = new DigitalSignatureExpirationResult();
                if (hostCfg.SftpClientCfg.Enabled)
                {
                    sftpClient = hostCfg.CreateSftpClient();
                }
                else
                {
                    imp = new Impersonation(hostCfg);
                }
                foreach (MaskCfg maskCfg in typeCfg.MaskCfgs)
                {
                    // Cancellation is checked before each mask and each file; the thrown message
                    // is handled by the caller's failure branch.
                    if (signalStop)
                    {
                        throw new Exception(CANCELED_MSG);
                    }
                    try
                    {
                        this.maskCfg = maskCfg;
                        // The ignore flag is passed to the file lookup too, so missing paths can
                        // be tolerated there as well as when each file is read.
                        List<string> files = hostCfg.SftpClientCfg.Enabled ? maskCfg.GetMatchingFiles(sftpClient, typeCfg.IgnoreFileNotFoundErrors) : maskCfg.GetMatchingFiles(hostCfg, typeCfg.IgnoreFileNotFoundErrors);
                        foreach (string fileName in files)
                        {
                            if (signalStop)
                            {
                                throw new Exception(CANCELED_MSG);
                            }
                            try
                            {
                                this.fileName = fileName;
                                // GetResultItem catches errors while reading a file into an Error
                                // item, so one bad file does not stop the rest of the scan.
                                result.Add(GetResultItem());
                            }
                            finally
                            {
                                this.fileName = null;
                            }
                        }
                    }
                    finally
                    {
                        this.maskCfg = null;
                    }
                }
                result.SetMonitorState();
                return result;
            }
            finally
            {
                if (imp != null)
                {
                    imp.Disconnect();
                    imp = null;
                }
                if (sftpClient != null)
                {
                    sftpClient.Disconnect();
                    sftpClient = null;
                }
            }
        }

        /// <summary>
        /// Reads the certificate of the current fileName and rates it. A missing file or a failed
        /// download under the ignore flag yields an OK item with a message. A date problem yields
        /// Warning or Critical, and any exception thrown while reading yields an Error item.
        /// </summary>
        private DigitalSignatureExpirationResultItem GetResultItem()
        {
            if (Logger.LogDebug)
            {
                Status(Priority.Debug, string.Format("Scanning '{0}'...", fileName));
            }
            DigitalSignatureExpirationResultItem resultItem = new DigitalSignatureExpirationResultItem(maskCfg.Key, fileName);

            try
            {
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert = null;
                if (hostCfg.SftpClientCfg.Enabled)
                {
                    string tempFileLocalPath = null;
                    try
                    {
                        // Certificate extraction here needs a local path, so the SFTP file is
                        // copied to a temp file that the finally block deletes.
                        tempFileLocalPath = Path.GetTempFileName();
                        bool downloaded = false;
                        try
                        {
                            using (FileStream fileStream = ServerManager.Lib.IO.CBFile.Open(tempFileLocalPath, FileMode.Create, FileAccess.Write, FileShare.None))
                            {
                                sftpClient.DownloadFile(fileName, fileStream);
                            }
                            downloaded = true;
                        }
                        catch (Exception e)
                        {
                            // Without the ignore flag, a download failure is rethrown and ends up
                            // as an Error item; with it, the item only records the message.
                            if (!typeCfg.IgnoreFileNotFoundErrors)
                            {
                                throw;
                            }
                            resultItem.Message = String.Format("Unable to download file.  {0}", e.Message);
                        }
                        if (downloaded)
                        {
                            cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(
                                System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromSignedFile(tempFileLocalPath));
                        }
                    }
                    finally
                    {
                        IO.CBFile.Delete(tempFileLocalPath);
                    }
                }
                else
                {
                    FileInfo fileInfo = new FileInfo(fileName);
                    // A missing file throws only when the ignore flag is off; with the flag on,
                    // the item records "File not found." and has no certificate.
                    if ((!typeCfg.IgnoreFileNotFoundErrors) && (!fileInfo.Exists))
                    {
                        throw new FileNotFoundException();
                    }
                    if (fileInfo.Exists)
                    {
                        cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(
                            System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromSignedFile(fileName));
                    }
                    else
                    {
                        resultItem.Message = "File not found.";
                    }
                }
                resultItem.Cert = cert;
                // A null certificate means the file was skipped, so no date checks run and the
                // item becomes OK below.
                if (cert != null)
                {
                    if (uiMonitorObserver != null)
                    {
                        uiMonitorObserver.ResponseReceived(commandId, String.Format("Subject: {0}", cert.Subject));
                        uiMonitorObserver.ResponseReceived(commandId, String.Format("Issuer: {0}", cert.Issuer));
                        uiMonitorObserver.ResponseReceived(commandId, String.Format("Friendly Name: {0}", cert.FriendlyName));
                        uiMonitorObserver.ResponseReceived(commandId, String.Format("Effective Date: {0}", cert.GetEffectiveDateString()));
                        uiMonitorObserver.ResponseReceived(commandId, String.Format("Expiration Date: {0}", cert.GetExpirationDateString()));
                    }
                    DateTime now = DateTime.Now;
                    // Checked in order: not yet valid gives Warning and already expired gives
                    // Critical; only a certificate inside its window is measured against the day
                    // threshold.
                    if (now < cert.NotBefore)
                    {

                        resultItem.MonitorState = MonitorStates.Warning;
                        resultItem.Exception = new MonitorException(String.Format("Not valid until {0}.", cert.NotBefore));
                        Status(Priority.Alert, resultItem.Message);
                    }
                    else if (now > cert.NotAfter)
                    {
                        resultItem.MonitorState = MonitorStates.Critical;
                        resultItem.Exception = new MonitorException(String.Format("Expired on {0}.", cert.NotAfter));
                        Status(Priority.Alert, resultItem.Message);
                    }
                    else
                    {
                        // Example: with Days set to 30 and NotAfter 20.5 days away, TotalDays is
                        // 20.5, which is at most 30, so the item is Warning with "Expires in 20
                        // days."; at 45 days it stays OK with only a message.
                        TimeSpan timeSpan = new TimeSpan(cert.NotAfter.Ticks - DateTime.Now.Ticks);
                        if (timeSpan.TotalDays <= typeCfg.Days)
                        {
                            resultItem.MonitorState = MonitorStates.Warning;
                            resultItem.Exception = new MonitorException(String.Format("Expires in {0} days.", (int)timeSpan.TotalDays));
                            Status(Priority.Alert, resultItem.Message);
                        }
                        else
                        {
                            resultItem.Message = String.Format("Expires in {0} days", (int)timeSpan.TotalDays);
                        }
                    }
                }
                // Items with no Exception are OK, including skipped files and certificates outside
                // the threshold.
                if (resultItem.Exception == null)
                {
                    resultItem.MonitorState = MonitorStates.OK;
                    resultItem.EndTime = DateTime.Now;
                }
            }
            catch (Exception e)
            {
                // Any failure while reading a file makes that item Error without affecting the
                // other files.
                resultItem.MonitorState = MonitorStates.Error;
                resultItem.Exception = e;
                Status(Priority.Error, resultItem.Message);
            }
            return resultItem;
        }

        private DigitalSignatureExpirationActionData CreateRecoveryActionData(DigitalSignatureExpirationResult result)
        {
            // Same data as a trigger, but the short message is replaced with the recovery text
            // naming this monitor.
            return new DigitalSignatureExpirationActionData(this, result)
            {
                ShortMessage = String.Format("The {0} monitor has recovered.", ToString())
            };
        }

        private void FireWarningActions(DigitalSignatureExpirationActionData actionData)
        {
            // Each level fires its own configured actions with that level's HTML template.
            typeCfg.WarningActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.WindowsSslCertificateExpirationWarning, this);
        }

        private void FireCriticalActions(DigitalSignatureExpirationActionData actionData)
        {
            typeCfg.CriticalActionsCfg.FireActions(actionData, Dats.CommonHtmlTemplatesDat.WindowsSslCertificateExpirationCritical, this);
        }

        #endregion
    }
}
