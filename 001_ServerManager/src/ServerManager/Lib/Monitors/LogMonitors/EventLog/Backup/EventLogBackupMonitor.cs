/*
 * Backs up, clears, or both, each configured Windows event log on a host over a WMI scope. It can
 * then compress, encrypt and sign the backup file and prune old files beside it. Execute runs
 * every configured log into a fresh result, while ExecuteCollectionItemImpl runs one log and
 * merges its item into the last stored result. Both set the logCfg field before calling BackupLog,
 * which reads it, as do CreateMutex, DeleteFiles and Status. BackupLog holds a named mutex per
 * host and log for its whole run, and before clearing it may first run a matching consolidation
 * template.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Threading;
using System.Management;
using System.Management.Instrumentation;
using System.ServiceProcess;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Wmi;

using ServerManager.Lib.Templates.LogMonitors.EventLog.Backup;

using ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.History;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup
{
    /// <summary>
    /// Monitors and maintains the Windows Event Logs.
    /// </summary>
    public class EventLogBackupMonitor : BaseFunctionMonitor, IStatus
    {
        /// <summary>
        /// Set in Initialize from the template's base config; Execute iterates its LogCfgs.
        /// </summary>
        private EventLogBackupTemplateCfg typeCfg;
        /// <summary>
        /// Mutex for the current BackupLog call; CreateMutex replaces it on each call and
        /// BackupLog's finally releases it.
        /// </summary>
        private Mutex m = null;
        /// <summary>
        /// The log being processed; it is null outside a run, so Status then falls back to
        /// unprefixed messages.
        /// </summary>
        private LogCfg logCfg;
        /// <summary>
        /// Set by ExecuteCollectionItemImpl and not reset in this class; while it is true,
        /// BackupLog skips the consolidation step.
        /// </summary>
        private bool calledFromConsolidationMonitor;
        private ManagementScope ms;


        public EventLogBackupMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) :
            base(hostCfg, templateCfg, startDateTime, observer)
        { }

        protected override void Initialize(bool controlThread)
        {
            base.Initialize(controlThread);
            typeCfg = (EventLogBackupTemplateCfg)templateCfg.BaseCfg;
        }

        #region RequiresManagementScope Overload
        public override bool RequiresManagementScope
        {
            get { return true; }
        }
        #endregion

        #region CreateCompleteActionData Overload
        protected override MonitorActionData CreateCompleteActionData(MonitorResult result)
        {
            return new EventLogBackupActionData(this, (EventLogBackupResult)result);
        }
        #endregion

        #region CreateErrorActionData Overload
        protected override MonitorActionData CreateErrorActionData(MonitorResult result)
        {
            // Errors use the same action data type as completion, so alerts and exports show
            // per-log items in both cases.
            return new EventLogBackupActionData(this, (EventLogBackupResult)result);
        }
        #endregion

        #region GetCompleteHtmlTemplate Overload
        protected override HtmlTemplateCfg GetCompleteHtmlTemplate()
        {
            return templateCfg.Dats.CommonHtmlTemplatesDat.EventLogBackupComplete;
        }
        #endregion

        #region Execute Overload
        /// <summary>
        /// Maintain the Windows Event Logs.
        /// </summary>
        protected override MonitorResult Execute()
        {
            EventLogBackupResult result = new EventLogBackupResult();
            Dat.Dats dats = templateCfg.Dats;

            foreach (LogCfg lcfg in typeCfg.LogCfgs)
            {
                logCfg = lcfg;

                // The stop flag is checked only between logs; a log already inside BackupLog runs
                // to the end before the stop takes effect.
                if (signalStop)
                {
                    break;
                }

                result.Add(BackupLog());
            }

            // Cleared so later Status calls are not prefixed with the last log.
            logCfg = null;
            result.SetMonitorState();
            return result;
        }
        #endregion

        #region ExecuteCollectionItemImpl Overload
        protected override MonitorResult ExecuteCollectionItemImpl(object item)
        {
            logCfg = (LogCfg)item;
            calledFromConsolidationMonitor = true;
            EventLogBackupResultItem itemResult = BackupLog();
            EventLogBackupResult result = (EventLogBackupResult)state.Result;
            // Starts from a copy of the last stored result, or an empty one, so other logs' items
            // are kept. For example, with stored items A and B and only A re-run, the result holds
            // B's old item and A's new one.
            result = result == null ? new EventLogBackupResult() : new EventLogBackupResult(result);
            result.RemoveItem(logCfg.Name);
            result.Add(itemResult);
            // Message is set to null so the stored result's summary text is not carried into this
            // result.
            result.Message = null;
            result.SetMonitorState();
            return result;
        }
        #endregion

        private EventLogBackupResultItem BackupLog()
        {
            // The item is keyed by the log name, which ExecuteCollectionItemImpl and StateDat use
            // to find it.
            EventLogBackupResultItem result = new EventLogBackupResultItem(logCfg.Name);

            // The mutex is taken before any WMI work and released in the finally, so runs on this
            // machine using the same host and log name wait for one another.
            this.CreateMutex();
            this.WaitForMutex();

            try
            {
                ms = WmiHelper.GetManagementScope(hostCfg);
                
                // Defaults to true and is lowered only when a consolidation run reports OK. It
                // gates only the clear-only branch below, not backup-and-clear.
                bool clearLog = true;
                // A consolidation template active on this host for the same log is looked up only
                // when clearing is requested and this is not a single-item run.
                if (logCfg.Clear && !calledFromConsolidationMonitor)
                {
                    ServerManager.Lib.Templates.LogMonitors.EventLog.ILogCfg cvLogCfg;
                    TemplateCfg cvTemplateCfg = hostCfg.GetActiveEventLogTemplateCfg(TemplateTypes.EventLogConsolidation, logCfg.Name, out cvLogCfg);

                    ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.LogCfg logCfgCv = cvLogCfg as
                         ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.LogCfg;

                    if (cvTemplateCfg != null)
                    {
                        Status(Priority.Info, "Download required.");

                        try
                        {
                            // Consolidate returns true for an OK run, so a successful download
                            // leaves clearLog false.
                            clearLog = !Consolidate(cvTemplateCfg, logCfgCv);
                        }
                        catch (Exception ex)
                        {
                            // The new exception is raised without an inner exception, so the catch
                            // below reports this combined message.
                            throw new Exception(string.Format("Errored while running required download. {0}",
                                ex.Message));
                        }
                    }
                }

                string filename = null;

                if (logCfg.Backup)
                {
                    if (logCfg.Clear)
                    {
                        Status(Priority.Debug, "Backing up and clearing...");
                    }
                    else
                    {
                        Status(Priority.Debug, "Backing up...");
                    }

                    // Tags in the configured file name are replaced using the host and log name,
                    // giving the backup target.
                    string fn = BackupLogFileNameReplacementTag.ReplaceTags(Dats, hostCfg.Host, logCfg.Name, logCfg.FileName);

                    if (logCfg.Clear)
                    {
                        // With Clear set, the clear call is given the target name, and the path it
                        // returns is used as the backup file.
                        filename = RemoteEventLogManager.Clear(ms, hostCfg, logCfg, fn);
                    }
                    else
                    {
                        filename = RemoteEventLogManager.BackUp(ms, hostCfg, logCfg, fn);
                    }

                    if (logCfg.Compress)
                    {
                        filename = CBFile.Compress(filename);
                    }

                    // Encryption and signing each produce a new file and delete their input, so
                    // filename names the output of the last step that ran. Each of these steps
                    // runs only when its key or certificate setting is non-empty.
                    if (logCfg.Encrypt && !String.IsNullOrEmpty(logCfg.EncryptKey))
                    {
                        string efn = CryptographyHelper.Encrypt(filename, logCfg.EncryptKey);
                        CBFile.Delete(filename);
                        filename = efn;
                    }

                    if (logCfg.Sign && !string.IsNullOrEmpty(logCfg.SignCertificate))
                    {
                        try
                        {
                            string sfn = SignFileHelper.Sign(logCfg.SignCertificate, logCfg.SignCertificatePassword, filename);
                            CBFile.Delete(filename);
                            filename = sfn;
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(string.Format("Unable to sign consolidated file. {0}",
                                ex.Message));
                        }
                    }

                    result.Message = String.Format("Backed up Event Log file to: {0}", filename);
                }
                else if (logCfg.Clear)
                {
                    if (clearLog)
                    {
                        Status(Priority.Debug, "Clearing...");
                        RemoteEventLogManager.Clear(ms, hostCfg, logCfg, null);
                        result.Message = "Cleared Event Log file contents.";
                    }
                }

                // filename is set only in the backup branch, so a clear-only run never prunes
                // files.
                if (filename != null && logCfg.TargetDeleteFiles)
                {
                    FileInfo fiTargetFile = new FileInfo(filename);
                    DeleteFiles(fiTargetFile.Directory, result);
                }

                // OK is set only after every step has returned; any exception skips this and goes
                // to the catch.
                result.MonitorState = MonitorStates.OK;
                Status(Priority.Info, result.Message);
            }
            catch (Exception e)
            {
                // The inner exception, when present, is stored as the item's error. The status
                // line shows the full formatted exception only when debug logging is on.
                result.Exception = (e.InnerException != null) ? e.InnerException : e;
                Status(Priority.Error, Logger.LogDebug ? Logger.FormatException(e) : result.Exception.Message);
            }
            finally
            {
                this.ReleaseMutex();
            }

            // EndTime is stamped after the mutex is released, on success and failure alike.
            result.EndTime = DateTime.Now;
            return result;
        }

        private bool Consolidate(TemplateCfg consolidationTemplateCfg, ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.LogCfg consolidationLogCfg)
        {
            // A separate consolidation monitor runs synchronously for this one log, sharing this
            // monitor's UI observer so its progress shows here.
            EventLogConsolidationMonitor m = new EventLogConsolidationMonitor(hostCfg, consolidationTemplateCfg,
                DateTime.Now, null);
            m.UIMonitorObserver = this.uiMonitorObserver;
            MonitorResult result = m.ExecuteCollectionItem(consolidationLogCfg);
            MonitorStates state = result.MonitorState;

            // Only OK counts as success; any other state returns false.
            if (state == MonitorStates.OK)
            {
                return true;
            }
            return false;
        }

        private void DeleteFiles(DirectoryInfo di, EventLogBackupResultItem targetItem)
        {
            long deletedBytes = 0;
            // Files in the backup folder last written before the cutoff computed from
            // TargetMaxDays are deleted. Every file in that folder is checked, not only backup
            // files.
            DateTime targetLastWriteDateTime = ScheduleHelper.GetMinimumTicks(logCfg.TargetMaxDays);

            foreach (FileInfo fi in di.GetFiles())
            {
                if (fi.LastWriteTime < targetLastWriteDateTime)
                {
                    deletedBytes += fi.Length;
                    CBFile.Delete(fi.FullName);
                }
            }
        }

        #region IStatus methods
        /// <summary>
        /// Builds one mutex name per host and log. For example, log "Apps\Custom" on host "srv1"
        /// gives Global\SELTANIAEvtMgmt_srv1_Apps_Custom, and the Global\ prefix makes it
        /// machine-wide across sessions.
        /// </summary>
        private void CreateMutex()
        {
            // Mutex name cannot have '\' in it
            string logName = logCfg.Name;

            if (logName.Contains(@"\"))
            {
                logName = logName.Replace(@"\", "_");
            }

            string s = string.Format(@"Global\SELTANIAEvtMgmt_{0}_{1}",
                hostCfg.Host, logName);

            // Longer names are cut to 260 characters, so two long host and log pairs sharing that
            // prefix would share one mutex.
            if (s.Length > 260)
            {
                s = s.Substring(0, 260);
            }

            bool mutexCreatedNew = false;
            // initiallyOwned is false, so ownership is taken only in WaitForMutex; whether the
            // name was newly created is not used.
            m = new Mutex(false, s, out mutexCreatedNew);
        }

        private void WaitForMutex()
        {
            try
            {
                if (m != null)
                {
                    // Waits with no timeout until any other holder of the same name releases it.
                    m.WaitOne();
                }
            }
            catch (AbandonedMutexException aex)
            {
                // An abandoned mutex still passes ownership to this thread, so the run continues
                // after logging and the finally still releases it.
                Status(Priority.Error, string.Format("{0}\r\nStacktrace:\r\n{1}",
                    aex.Message, aex.StackTrace));
            }
        }

        private void ReleaseMutex()
        {
            if (m != null)
            {
                m.ReleaseMutex();
            }
        }

        public override void Status(Priority pri, string msg)
        {
            // While a log is being processed, every status line is prefixed with it through
            // LogStatus.
            if (logCfg != null)
            {
                LogStatus(pri, msg, logCfg);
            }
            else
            {
                base.Status(pri, msg);
            }
        }

        private void LogStatus(Priority pri, string msg, LogCfg logCfg)
        {
            // The log config's string form comes first, giving lines such as "<log> -
            // Clearing...".
            msg = string.Format("{0} - {1}", logCfg, msg);
            base.Status(pri, msg);
        }
        #endregion
    }

}
