/*
 * Watches or periodically scans text log files on a host, reads only the text added since the last
 * known length, splits it into entries and passes each entry through the configured filters to set
 * a monitor state. When typeCfg.Scan is true, the base class drives the scheduled Execute, which
 * walks every mask config and every file it matches. Otherwise SynchronizeSubscriptions keeps one
 * FileSystemWatcher per mask, and Changed events send the touched file to ExecuteCollectionItem.
 * Both paths end in Execute(MaskCfgFilterImpls, String), which opens the file locally or over
 * SFTP, seeks according to the read method and the stored length, and lets ReadLines and
 * HandleEntry fill the shared resultItem. Because resultItem, currentFileName, currentMaskCfg,
 * sftpClient and imp are per-read fields, the entry points take typeState's lock around a read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using System.IO;
using Renci.SshNet;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor;


namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor
{
    /// <summary>
    /// Subclass of BaseFunctionMonitor that supplies state, scheduling and execution for text logs;
    /// Start chooses between base-timer scanning and file system watchers from typeCfg.Scan.
    /// </summary>
    public class TextLogMonitor : BaseFunctionMonitor
    {
        /*'Step 1 - Initial match on file path/mask
         *Step 2 - Match to each file with matching FilterImpls
         *Step 3 - Check if Monitor condition was fired previously
         *Step 4 - Check For Log file backwards busy
         *Step 5 - Check if eof <= lkfs - read forward from lkfs and return Ok
         *         Pay attention to MaskCfgFilterImpl.MaskCfg.ReadMethod
         *Step 6 - Read data from lkfs to eof
         */

        private TextLogMonitorTemplateCfg typeCfg;
        /// <summary>
        /// Its Lock and UnLock serialise reads, and it resolves masks to files and filter sets and
        /// keeps the last result items used to resume reading.
        /// </summary>
        private StateDat typeState;

        /// <summary>
        /// Stays false until the first SynchronizeSubscriptions pass ends; a READALL mask is only
        /// queued for an immediate read when its watcher is created after that first pass.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Prefixes for Status messages, set while a mask or file is being processed and reset to
        /// null afterwards so later messages carry no stale prefix.
        /// </summary>
        private MaskCfg currentMaskCfg;
        private String currentFileName;
        
        /// <summary>
        /// One DWData per active watcher, pairing a FileSystemWatcher with its MaskCfg; guarded by
        /// synchObject because the thread-pool subscription pass, SignalStop and IsAlive all touch
        /// it.
        /// </summary>
        private List<DWData> monitors = new List<DWData>();
        private object synchObject = new object();

        /// <summary>
        /// msgInc counts entries since the last progress message and msgTotal counts all entries;
        /// neither is reset per file or per read, so totals run across the monitor's life.
        /// </summary>
        private int msgInc;
        private int msgTotal;

        /// <summary>
        /// Item for the file currently being read; ReadLines and HandleEntry write to this field
        /// rather than to a parameter, so only one file can be read at a time.
        /// </summary>
        private TextLogMonitorResultItem resultItem;

        /// <summary>
        /// Created at the start of Execute or ExecuteCollectionItem when SFTP is enabled, and
        /// disconnected and cleared in their finally blocks; the per-file read opens files through
        /// it.
        /// </summary>
        private SftpClient sftpClient;

        /// <summary>
        /// Host impersonation held for a whole scheduled scan when SFTP is off, released in that
        /// scan's finally block.
        /// </summary>
        private Impersonation imp;

        /// <summary>
        /// Number of entries between two "Reading..." progress messages in HandleEntry.
        /// </summary>
        private const Int32 MESSAGE_OUTPUT_FREQ = 1000;


        //Methods
        public TextLogMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
            // typeCfg and typeState are set here, before any other member runs, because every
            // method reads them.
            Initialize(false);
        }

        protected override void Initialize(Boolean controlThread)
        {
            base.Initialize(controlThread);  //General Initialization

            // Throws InvalidCastException if the template's BaseCfg is not a
            // TextLogMonitorTemplateCfg.
            typeCfg = (TextLogMonitorTemplateCfg)templateCfg.BaseCfg;  //Type Specific Initialization
            // The state the base initialisation took, so that one object is saved and registered.
            typeState = (StateDat)state;
        }

        protected override MonitorStates GetMonitorState()
        {
            return typeState.MonitorState;
        }

        protected override Int64 GetNextTimeToExecute()
        {
            return typeState.NextTimeExecute;
        }

        public override void ClearMonitorState(DateTime now)
        {
            // Only the Unavailable, Warning and Disabled states carry error actions to clear. OK and other
            // states are left as they are.
            switch (typeState.MonitorState)
            {
                case MonitorStates.Unavailable:
                case MonitorStates.Warning:
                case MonitorStates.Disabled:
                    // Clearing uses the error actions' rule set together with the shared
                    // typeState.
                    ClearMonitorState(typeCfg.ErrorActionsCfg.ActionRulesCfg, typeState, now);
                    break;
            }
        }

        public override void Refresh(System.DateTime now)
        {
            base.Refresh(now);

            // A stop signalled during the base refresh keeps a new subscription pass from being
            // queued.
            if (signalStop) return;

            // In watcher mode each refresh queues another SynchronizeSubscriptions pass, so the
            // watchers follow masks and files that appeared or went away; in scan mode the base
            // refresh alone applies.
            if (typeCfg.Scan != true)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(SynchronizeSubscriptions));
            }
        }

        public override MonitorResult ExecuteCollectionItem(object item)
        {
            // The state lock is held for the whole read, so a watcher event and a queued or
            // scheduled read cannot share resultItem and sftpClient at the same time.
            typeState.Lock(true);

            try
            {
                if (hostCfg.SftpClientCfg.Enabled)
                {
                    // A fresh SFTP client for this call; the per-file read opens remote files
                    // through it.
                    sftpClient = hostCfg.CreateSftpClient();
                }

                // The item goes through a field, not an argument; Execute(object, bool, bool) is
                // then called with saving and next-time updating on.
                this.collectionItem = item;
                return Execute(false, true, true);
            }
            finally
            {
                // Disconnects even when the read threw, then clears the field so a later read does
                // not find a stale client.
                if (sftpClient != null)
                {
                    sftpClient.Disconnect();
                    sftpClient = null;
                }

                typeState.UnLock();
            }
        }

        public override void Start()
        {
            // Scan mode leaves scheduling to the base class.
            if (typeCfg.Scan == true)
            {
                base.Start();
            }
            else
            {
                // isRunning keeps repeated Start calls from queuing a second subscription pass
                // until SignalStop resets it.
                if (!isRunning)
                {
                    Status(Priority.Info, "Queuing...");
                    ThreadPool.QueueUserWorkItem(new WaitCallback(SynchronizeSubscriptions));
                    isRunning = true;
                }
            }
        }

        public override void SignalStop()
        {
            base.SignalStop();

            // Every watcher is switched off and the list emptied under synchObject, so no further
            // Changed event starts a read and IsAlive turns false.
            lock (this.synchObject)
            {
                if (monitors.Count > 0)
                {
                    foreach (DWData monitor in monitors)
                    {
                        if (monitor.Watcher.EnableRaisingEvents)
                        {
                            monitor.Watcher.EnableRaisingEvents = false;
                            Status(Priority.Info, String.Format("File system watcher shutdown.  Mask: {0}", monitor.MaskCfg));
                        }
                    }

                    monitors.Clear();
                }
            }//lock

            // Only in watcher mode does this method report Shutdown, complete with the observer
            // and clear isRunning, so a later Start can queue a new pass.
            if (this.typeCfg.Scan != true)
            {
                Status(Priority.Info, "Shutdown");
                this.observer.Complete(this);

                isRunning = false;
            }
        }

        /// <summary>
        /// Handles a Changed event: each mask whose matching files include the event's path gets a
        /// read of just that file through ExecuteCollectionItem, and the timer rules run
        /// afterwards.
        /// </summary>
        private void OnChanged(Object sender, FileSystemEventArgs e)
        {
            try
            {
                // Becomes true once any mask claims the file; if no mask does, the event is
                // reported as orphaned.
                Boolean suppressOrphanError = false;

                foreach (MaskCfg maskCfg in typeCfg.MaskCfgs)
                {
                    // Lets Status calls made for this mask carry the mask as their prefix; the
                    // finally block below clears it.
                    this.currentMaskCfg = maskCfg;

                    try
                    {
                        //Step 1 - Check if FileName and MaskCfg Name Match
                        if (typeState.ContainsFileName(maskCfg, e.FullPath) == true)
                        {
                            List<String> fileNamesToRead = new List<string>();
                            fileNamesToRead.Add(e.FullPath);

                            ExecuteCollectionItem(new object[] { maskCfg, fileNamesToRead });
							
							suppressOrphanError = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one mask is reported and the loop goes on with the next
                        // mask.
                        Status(Priority.Error, ex.Message);
                    }
                    finally
                    {
                        this.currentMaskCfg = null;
                    }
                    //end Step 1
                }

                if (!suppressOrphanError)
                {
                    Status(Priority.Error, String.Format("Received orphaned file system changed event.  Filename: {0}", e.FullPath));
                }

                // Execute(object, bool, bool) already runs these rules after each read; this call
                // runs them once more after all masks were tried, including when none matched.
                typeState.OnTimerCallback(DateTime.Now, this);
            }
            catch (Exception ex)
            {
                Status(Priority.Error, ex.Message);
            }
        }

        /// <summary>
        /// Created and Deleted events only re-run SynchronizeObjectPointer under the state lock; no
        /// file is read here.
        /// </summary>
        private void OnDirectoryContentsUpdated(Object sender, FileSystemEventArgs e)
        {
            try
            {
                typeState.Lock(true);

                try
                {
                    typeState.SynchronizeObjectPointer(true, this);
                }
                finally
                {
                    typeState.UnLock();
                }
            }
            catch (Exception ex)
            {
                Status(Priority.Error, ex.Message);
            }
        }

        /// <summary>
        /// Reads every file the mask currently matches as a single collection item.
        /// </summary>
        private void InitialRead(MaskCfg maskCfg)
        {
            //If desired...do an initial read of the existing file(s) only on application startup
            ExecuteCollectionItem(new object[] { maskCfg, typeState.GetMatchingFiles(maskCfg).ToList<String>() });
        }

        /// <summary>
        /// True while at least one watcher is registered; it takes synchObject because the list
        /// changes on other threads.
        /// </summary>
        private Boolean IsAlive
        {
            get
            {
                lock (synchObject)
                {
                    return (monitors.Count > 0);
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread: it drops watchers whose mask or file has gone, starts
        /// watchers for unwatched masks, and then reads the files gathered for them in one
        /// collection item.
        /// </summary>
        private void SynchronizeSubscriptions(object userData)
        {
            try
            {
                typeState.Lock(true);

                try
                {
                    // SynchronizeObjectPointer runs before any watcher is compared against the
                    // state's masks and files.
                    typeState.SynchronizeObjectPointer(true, this);
                   
                    // The watcher lock is taken inside the state lock here, while SignalStop takes
                    // only synchObject.
                    lock (this.synchObject)
                    {
                        //Check If Watcher's MaskCfg object is still being monitored
                        //If MaskCfg no Longer exists then disable FileSystemWatcher
                        List<DWData> removeMonitors = null;
                        // Removals go into a separate list because the monitors list cannot change
                        // while it is being enumerated.
                        foreach (DWData monitorInUse in monitors)
                        {
                            // A watcher whose MaskCfg the state no longer contains is removed.
                            if (!typeState.ContainsMaskCfg(monitorInUse.MaskCfg))
                            {
                                if (removeMonitors == null)
                                {
                                    removeMonitors = new List<DWData>();
                                }

                                removeMonitors.Add(monitorInUse);
                            }
                            else
                            {
                                //Check if still watching a specific file instead of mask
                                if (!CBFile.IsMask(monitorInUse.Watcher.Filter))
                                {
                                    String folderNameOnly;
                                    // Joins the mask's escaped folder and the watcher's filter
                                    // into a full path, e.g. folder C:\logs and filter app.log
                                    // give C:\logs\app.log, to check against the state's file
                                    // list.
                                    String filterFileNameToWatch = monitorInUse.MaskCfg.GetEscapedPath(hostCfg, out folderNameOnly) + "\\" + monitorInUse.Watcher.Filter;
                                    if (!typeState.ContainsFileName(monitorInUse.MaskCfg, filterFileNameToWatch))
                                    {
                                        if (removeMonitors == null)
                                        {
                                            removeMonitors = new List<DWData>();
                                        }

                                        removeMonitors.Add(monitorInUse);
                                    }
                                }
                            }
                        }

                        if (removeMonitors != null)
                        {
                            foreach (DWData removeMonitor in removeMonitors)
                            {
                                // Events are switched off before removal, so a dropped watcher
                                // cannot start another read.
                                removeMonitor.Watcher.EnableRaisingEvents = false;
                                this.monitors.Remove(removeMonitor);

                                Log(MonitorStates.Disabled, String.Format("File system watcher shutdown.  Mask: {0}", removeMonitor.MaskCfg));
                            }
                        }

                        //Start Monitoring new FilterCfgs
                        //Start Monitoring FilterCfgs if file was deleted
                        Dictionary<MaskCfg, List<String>> fileNamesToReadLaterDict = new Dictionary<MaskCfg, List<string>>();
                        foreach (MaskCfg maskCfg in typeCfg.MaskCfgs)
                        {
                            try
                            {
                                // A mask counts as watched when a watcher with the same mask name
                                // exists; for a single-file mask the watcher's filter must also
                                // equal the file's name.
                                Boolean isMaskBeingWatched = false;
                                foreach (DWData monitorInUse in monitors)
                                {
                                    if (monitorInUse.MaskCfg.Name == maskCfg.Name)
                                    {
                                        if (CBFile.IsMask(maskCfg.Name))
                                        {
                                            // A watched mask that currently matches no files is
                                            // queued with null, so its result shows the path as
                                            // not found.
                                            if (typeState.GetMatchingFiles(maskCfg).Length == 0)
                                            {
                                                fileNamesToReadLaterDict.Add(maskCfg, null);
                                            }

                                            isMaskBeingWatched = true;
                                            break;
                                        }
                                        else
                                        {
                                            // FileInfo is used only to split off the file name;
                                            // the file need not exist for this.
                                            FileInfo fi = new FileInfo(maskCfg.Name);
                                            if (monitorInUse.Watcher.Filter == fi.Name)
                                            {
                                                isMaskBeingWatched = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                //Not Monitoring - Setup Monitoring
                                if (isMaskBeingWatched == false)
                                {
                                    DWData monitor = new DWData();
                                    monitor.MaskCfg = maskCfg;
                                    String folderNameOnly;
                                    // The out value is what becomes the watcher's filter, and the
                                    // returned path is the folder being watched.
                                    String watchPath = maskCfg.GetEscapedPath(hostCfg, out folderNameOnly);

                                    // The watcher is created under the host's impersonation, which
                                    // is disposed when this block ends.
                                    using (new Impersonation(hostCfg))
                                    {
                                        try
                                        {
                                            monitor.Watcher = new FileSystemWatcher(watchPath, folderNameOnly);
                                            // Changed events read the file; Created and Deleted
                                            // events only resync the state, so adding or removing
                                            // a file does not by itself trigger a read.
                                            monitor.Watcher.Changed += new FileSystemEventHandler(OnChanged);
                                            monitor.Watcher.Created += new FileSystemEventHandler(OnDirectoryContentsUpdated);
                                            monitor.Watcher.Deleted += new FileSystemEventHandler(OnDirectoryContentsUpdated);
                                            // Events are enabled only after all three handlers are
                                            // attached.
                                            monitor.Watcher.EnableRaisingEvents = true;

                                            monitors.Add(monitor);
                                            Log(MonitorStates.Initialized, String.Format("File system watcher started.  Mask: {0}", monitor.MaskCfg));

                                            ReadMethods readMethod = maskCfg.ReadMethod;

                                            // READALL queues nothing on the first pass, so its
                                            // files are first read on a Changed event; after the
                                            // first pass, a newly watched READALL mask is read
                                            // straight away.
                                            if (readMethod == ReadMethods.READALL)
                                            {
                                                if (this.initialized == true)
                                                {
                                                    fileNamesToReadLaterDict.Add(maskCfg, typeState.GetMatchingFiles(maskCfg).ToList<String>());
                                                }
                                            }
                                            else //ReadMethod  is BOF  or  EOF
                                            {
                                                //New File or Directory - Read All Regardless 
                                                fileNamesToReadLaterDict.Add(maskCfg, typeState.GetMatchingFiles(maskCfg).ToList<String>());
                                            }
                                        }
                                        catch (Exception exInner)
                                        {
                                            // With IgnoreFileNotFoundErrors the failure is logged
                                            // only at Debug level; in either case the mask is
                                            // queued with null so its result records the path as
                                            // not found.
                                            Priority priority = Priority.Error;

                                            if (typeCfg.IgnoreFileNotFoundErrors)
                                            {
                                                priority = Priority.Debug;
                                            }

                                            Status(priority, String.Format("Unable to watch.  Mask: {0}  Error: {1}", maskCfg, exInner.Message));
                                            fileNamesToReadLaterDict.Add(maskCfg, null);
                                        }
                                    }
                                }
                            }
                            catch (Exception exInner)
                            {
                                // Any other failure for this mask is reported and the loop
                                // continues with the next mask.
                                Status(Priority.Error, String.Format("Unable to watch.  Mask: {0}  Error: {1}", maskCfg, exInner.Message));
                            }
                        }

                        //Begin Monitoring new FilterCfgs
                        if (fileNamesToReadLaterDict != null)
                        {
                            // All queued masks are read as one collection item while both locks
                            // are still held.
                            ExecuteCollectionItem(fileNamesToReadLaterDict);
                        }
                    }//lock
                }
                finally
                {
                    typeState.UnLock();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged rather than rethrown because an unhandled exception on a
                // thread-pool thread would end the process.
                Logger.LogUnhandledException(ex);
            }

            // Set even when the pass failed; from now on a newly created READALL watcher triggers
            // an immediate read.
            this.initialized = true;
        }

        /// <summary>
        /// Scheduled scan: walks every mask and every file it matches, collecting one result item
        /// per read, and derives the monitor state from those items.
        /// </summary>
        protected override MonitorResult Execute()
        {
            //Only allow one thread at a time from inside or outside this class
            typeState.Lock(true);

            try
            {
                TextLogMonitorResult result = new TextLogMonitorResult();

                typeState.SynchronizeObjectPointer(true, this);
               
                // SFTP and impersonation are alternatives; whichever is chosen is held for the
                // whole scan and released in the finally block.
                if (hostCfg.SftpClientCfg.Enabled)
                {
                    sftpClient = hostCfg.CreateSftpClient();
                }
                else
                {
                    imp = new Impersonation(hostCfg);
                }

                //Main MaskCfg Loop
                foreach (MaskCfg maskCfg in typeCfg.MaskCfgs)
                {
                    this.currentMaskCfg = maskCfg;

                    try
                    {
                        // Without logical file names, each file is read with the filter set the
                        // state resolves for that file; with them, every filter set of the mask is
                        // applied to every matching file.
                        if (maskCfg.UseLogicalFileName == false)
                        {
                            //Main MaskCfgFilterImpls Loop
                            foreach (String fileNameToScan in typeState.GetMatchingFiles(maskCfg))
                            {
                                if (signalStop)
                                {
                                    // Throwing ends the scan, and the finally block still releases
                                    // the connection and the lock.
                                    throw new Exception(CANCELED_MSG);
                                }

                                //Adding Status message here to prevent errors on GetMatchingFiles()
                                Status(Priority.Debug, String.Format("Scanning '{0}'...", fileNameToScan));

                                // A file for which the state resolves no filter set yields null
                                // and is left out of the result.
                                this.resultItem = Execute(maskCfg, fileNameToScan);

                                if (this.resultItem != null)
                                {
                                    result.Add(resultItem);
                                }
                            }
                        }
                        else
                        {
                            foreach (MaskCfgFilterImpls maskCfgFilterImpls in typeState.GetMaskCfgFilterImpls(maskCfg)) //List of FilterImpl objecs
                            {
                                //Main Files Loop
                                foreach (String fileNameToScan in typeState.GetMatchingFiles(maskCfg))
                                {
                                    if (signalStop)
                                    {
                                        throw new Exception(CANCELED_MSG);
                                    }

                                    //Adding Status message here to prevent errors on GetMatchingFiles()
                                    Status(Priority.Debug, String.Format("Scanning '{0}'...", fileNameToScan));

                                    result.Add(Execute(maskCfgFilterImpls, fileNameToScan));
                                }
                            }
                        }
                    }
                    finally
                    {
                        this.currentMaskCfg = null;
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

                typeState.UnLock();
            }
        }

        public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime)
        {
            MonitorResult result = base.Execute(e, saveStateAndFireActions, updateNextTime);
            // The timer rules run once the read's result is saved, so the state a rule sets stays.
            typeState.OnTimerCallback(DateTime.Now, this);
            return result;
        }

        protected override MonitorResult ExecuteCollectionItemImpl(object item)
        {
            // Starts from the last saved result so files not read this time keep their items; each
            // read then replaces the item for its mask and file.
            TextLogMonitorResult result = (TextLogMonitorResult)state.Result;

            if (result != null)
            {
                result = new TextLogMonitorResult(result);
            }
            else
            {
                result = new TextLogMonitorResult();
            }

            // Two item shapes are accepted: a dictionary of masks to file lists, as built by
            // SynchronizeSubscriptions, or an object array holding a mask and either a file list
            // or a single file name.
            if (item is Dictionary<MaskCfg, List<String>>)
            {
                foreach (KeyValuePair<MaskCfg, List<String>> kvp in (Dictionary<MaskCfg, List<String>>)item)
                {
                    Execute(kvp.Key, kvp.Value, result);
                }
            }
            else
            {
                object[] itemTypes = (object[])item;

                MaskCfg maskCfg = (MaskCfg)itemTypes[0];

                if (itemTypes[1] is List<String>)
                {
                    Execute(maskCfg, (List<String>)itemTypes[1], result);
                }
                else
                {
                    Execute(maskCfg, (String)itemTypes[1], result);
                }
            }

            // Any message carried over from the previous result is cleared before the state is
            // derived.
            result.Message = null;
            result.SetMonitorState();
            return result;
        }

        /// <summary>
        /// A null or empty list marks the whole mask as not found: an OK item with a note when
        /// IgnoreFileNotFoundErrors is set, otherwise an item carrying an exception.
        /// </summary>
        private void Execute(MaskCfg maskCfg, List<String>fileNames, TextLogMonitorResult result)
        {
            if ((fileNames == null) || fileNames.Count == 0)
            {
                if (typeCfg.IgnoreFileNotFoundErrors)
                {
                    TextLogMonitorResultItem resultItem = new TextLogMonitorResultItem(maskCfg.Name);
                    resultItem.MonitorState = MonitorStates.OK;
                    resultItem.Message = Properties.Resources.STR_PATH_OR_FILE_NOT_FOUND;
                    resultItem.EndTime = DateTime.Now;

                    result.RemoveItem(maskCfg.Name); //So the new result replaces the old instead of duplication
                    result.Add(resultItem);
                }
                else
                {
                    TextLogMonitorResultItem resultItem = new TextLogMonitorResultItem(maskCfg.Name, new Exception(Properties.Resources.STR_PATH_OR_FILE_NOT_FOUND));
                    result.RemoveItem(maskCfg.Name); //So the new result replaces the old instead of duplication
                    result.Add(resultItem);
                }
            }
            else
            {
                // Every filter set of the mask is applied to every listed file; each read replaces
                // the earlier item for that mask and file.
                foreach (MaskCfgFilterImpls maskCfgFilterImpls in typeState.GetMaskCfgFilterImpls(maskCfg))
                {
                    foreach (String fileName in fileNames)
                    {
                        if (signalStop)
                        {
                            throw new Exception(CANCELED_MSG);
                        }

                        //Adding Status message here to prevent errors on GetMatchingFiles()
                        Status(Priority.Debug, String.Format("Scanning '{0}'...", fileName));
                        TextLogMonitorResultItem resultItem = Execute(maskCfgFilterImpls, fileName);
                        result.RemoveItem(maskCfg.Name, fileName); //So the new result replaces the old instead of duplication
                        result.Add(resultItem);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the list overload, the filter set is resolved per file, and a file with no filter
        /// set only loses its old item.
        /// </summary>
        private void Execute(MaskCfg maskCfg, String fileName, TextLogMonitorResult result)
        {
            //Adding Status message here to prevent errors on GetMatchingFiles()
            Status(Priority.Debug, String.Format("Scanning '{0}'...", fileName));

            TextLogMonitorResultItem resultItem = Execute(maskCfg, fileName);
            result.RemoveItem(maskCfg.Name, fileName); //So the new result replaces the old instead of duplication

            if (resultItem != null)
            {
                result.Add(resultItem);
            }
        }

        /// <summary>
        /// Returns null when the state resolves no filter set for this mask and file.
        /// </summary>
        private TextLogMonitorResultItem Execute(MaskCfg maskCfg, String fileName)
        {
            //Single MaskCfg
            MaskCfgFilterImpls maskCfgFilterImpls = typeState.GetMaskCfgFilterImpls(maskCfg, fileName);
            if (maskCfgFilterImpls != null)
            {
                return Execute(maskCfgFilterImpls, fileName);
            }

            return null;      
        }

        /// <summary>
        /// Reads one file from its resume point and runs the filters; exceptions, including
        /// cancellation raised in ReadLines, are stored on the item instead of being thrown, so the
        /// caller goes on with the next file.
        /// </summary>
        private TextLogMonitorResultItem Execute(MaskCfgFilterImpls maskCfgFilterImpls, String fileName)
        {
            this.currentFileName = fileName;
            // Assigned to the shared field so that ReadLines and HandleEntry update this item.
            resultItem = new TextLogMonitorResultItem(maskCfgFilterImpls.MaskCfg.Name, fileName);

            try
            {
                Status(Priority.Debug, "Downloading...");

                StreamReader sr = null;
                try
                {
                    // Over SFTP the file is opened through the client created by the calling
                    // Execute; otherwise CBFile opens it.
                    if (hostCfg.SftpClientCfg.Enabled)
                    {
                        sr = sftpClient.OpenText(fileName);
                    }
                    else
                    {
                        sr = CBFile.OpenStreamReader(fileName, true);
                    }

                    #region Empty File
                    // An empty file stores length 0 without reading, so the next read starts from
                    // the beginning of whatever is written to it.
                    if (sr.BaseStream.Length == 0)
                    {
                        resultItem.LastKnownLength = 0;
                        return resultItem;
                    }
                    #endregion

                    #region ReadFile
                    // Resuming depends on Seek, so a stream that cannot seek is refused.
                    if (sr.BaseStream.CanSeek == false)
                    {
                        throw new Exception("Unable to monitor file.  File seek not supported.");
                    }

                    if (sr.BaseStream.Length < 0)
                    {
                        throw new Exception("Unable to monitor file.  File length is negative.");
                    }

                    Boolean writeResult = true;

                    // READALL skips this block and reads from position 0 every time.
                    if (maskCfgFilterImpls.MaskCfg.ReadMethod != ReadMethods.READALL)
                    {
                        Int64 lastKnownFileSize = -1;
                        TextLogEntry lastEntry = null;

                        // The previous item for this mask and file supplies the resume length and
                        // the last entry, unless it is still Initialized, in which case the file
                        // is treated as unseen.
                        TextLogMonitorResultItem lastResultItem = (TextLogMonitorResultItem)typeState.GetLastItemResult(maskCfgFilterImpls.MaskCfg.Name, fileName);
                        if (lastResultItem != null)
                        {
                            if(lastResultItem.MonitorState != MonitorStates.Initialized)
                            {
                                lastKnownFileSize = lastResultItem.LastKnownLength;
                                lastEntry = lastResultItem.LastEntry;
                            }
                        }

                        // BOF treats an unseen file as length 0 so its whole content is read; EOF
                        // leaves it at -1.
                        if (maskCfgFilterImpls.MaskCfg.ReadMethod == ReadMethods.BOF)
                        {
                            if (lastKnownFileSize == -1)
                            {
                                lastKnownFileSize = 0;
                            }
                        }

                        // An unseen EOF file is positioned at its end and not filtered;
                        // writeResult false skips the filters, e.g. a 5000-byte file gets From and
                        // LastKnownLength 5000 and no entries, and the next read resumes there.
                        if (lastKnownFileSize == -1)
                        {
                            //New File - Starting at eof
                            sr.BaseStream.Seek(sr.BaseStream.Length, SeekOrigin.Begin);
                            resultItem.Message = String.Format("Monitoring: EOF  File Length: {0}", sr.BaseStream.Length);
                            resultItem.MonitorState = MonitorStates.OK;
                            resultItem.EndTime = DateTime.Now;
                           
                            Status(Priority.Info, resultItem.Message);
                            writeResult = false;
                        }
                        else if (lastKnownFileSize > 0)
                        {
                            // A file now shorter than the stored length was truncated or replaced,
                            // so reading restarts after the last entry seen, located in the
                            // current content.
                            if (sr.BaseStream.Length < lastKnownFileSize)
                            {
                                Status(Priority.Notice, String.Format("File truncated.  Last Known Length: {0}  Current Length: {1}", lastKnownFileSize, sr.BaseStream.Length));

                                // Without a last entry the stream stays at position 0, so the
                                // whole file is read.
                                if (lastEntry != null)
                                {
                                    if (maskCfgFilterImpls.MaskCfg.EntryPatternCfg.DelimitLines && maskCfgFilterImpls.MaskCfg.EntryPatternCfg.DelimiterType == DelimiterTypes.ENDS_WITH_NO_CRLF)
                                    {
                                        //Use a different search mechanism because ENDS_WITH_NO_CRLF might contain multiple line data
                                        Int32 truncatePosition = sr.ReadToEnd().LastIndexOf(lastEntry.Message);
                                        // If found, reading continues just after the last
                                        // occurrence of the last entry's text, e.g. "done" at
                                        // index 120 gives position 124; if not found, the whole
                                        // file is read again.
                                        if (truncatePosition > -1)
                                        { 
                                            sr.BaseStream.Seek(truncatePosition + lastEntry.Message.Length, SeekOrigin.Begin);
                                        }
                                        else
                                        {
                                            sr.BaseStream.Seek(0, SeekOrigin.Begin);    
                                        }
                                    }
                                    else
                                    {
                                        // For the other delimiter types TruncateHelper returns the
                                        // reader to use; it replaces sr and is the one closed in
                                        // the finally block.
                                        sr = TruncateHelper.AdvanceToLastPosition
                                        (maskCfgFilterImpls.MaskCfg.EntryPatternCfg, fileName, sr, lastEntry.Message, this);
                                    }
                                }
                            }
                            else
                            {
                                // An unchanged or grown file resumes at the stored length, e.g.
                                // stored 5000 and now 5600 reads the 600 new bytes, and any
                                // unterminated ENDS_WITH_NO_CRLF text from the last read is
                                // carried over.
                                sr.BaseStream.Seek(lastKnownFileSize, SeekOrigin.Begin);
                                resultItem.PendingSingleLineData = lastResultItem.PendingSingleLineData;
                            }
                        }
                    }

                    // From records where this read began; LastKnownLength, set after ReadLines, is
                    // where the next read resumes.
                    resultItem.From = sr.BaseStream.Position;

                    ReadLines(maskCfgFilterImpls, sr);
                    resultItem.LastKnownLength = sr.BaseStream.Position;

                    if (writeResult == true)
                    {
                        // Filters are consulted only when this read produced entries.
                        if (resultItem.NumberOfEntriesDownloaded > 0)
                        {
                            Status(Priority.Debug, String.Format("Filtering {0} entries...", resultItem.NumberOfEntriesDownloaded, maskCfgFilterImpls.MaskCfg));

                            MonitorStatus monitorStatus = null;
                            // Each filter's Execute may report a status, and the one with the
                            // greatest MonitorState value wins, e.g. OK from one filter and a
                            // higher state from another give the higher state.
                            foreach (FilterImpl filterImpl in maskCfgFilterImpls.FilterImpls)
                            {
                                MonitorStatus filterMonitorStatus = filterImpl.Execute(this);

                                if (filterMonitorStatus != null)
                                {
                                    if (monitorStatus == null || filterMonitorStatus.MonitorState > monitorStatus.MonitorState)
                                    {
                                        monitorStatus = filterMonitorStatus;
                                    }
                                }
                            }

                            if (monitorStatus != null)
                            {
                                //If filter triggers an alert or something else - stop processing and return
                                resultItem.MonitorState = monitorStatus.MonitorState;
                                resultItem.Message = monitorStatus.Message;
                                resultItem.StartTime = resultItem.EndTime = DateTime.Now;

                                return resultItem;
                            }
                        }

                        // No entry decided this read: a state set before (a matched entry, a
                        // fewer-than rule) stays until an entry, the rule or a clear changes it.
                        TextLogMonitorResult last = typeState.Result as TextLogMonitorResult;
                        // Finds this file's item in the saved result by the item key and the file
                        // name.
                        TextLogMonitorResultItem lastItem = last == null ? null : last.GetResults(resultItem.Key).Cast<TextLogMonitorResultItem>().FirstOrDefault(i => i.FileName == fileName);
                        if (lastItem != null && lastItem.MonitorState > MonitorStates.OK)
                        {
                            resultItem.MonitorState = lastItem.MonitorState;
                            resultItem.Message = lastItem.Message;
                            return resultItem;
                        }

                        // Otherwise the item gets the standard download message.
                        resultItem.SetDownloadMessage();

                        Status(Priority.Info, resultItem.Message);
                   }
                    #endregion
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // The inner exception is kept when present, so a wrapped error reports its own
                // message.
                resultItem.Exception = ex.InnerException != null ? ex.InnerException : ex;
                Status(Priority.Error, resultItem.Exception.Message);
            }
            finally
            {
                // Cleared so later Status calls are no longer prefixed with this file.
                this.currentFileName = null;
            }

            return resultItem;
        }

        /// <summary>
        /// Splits the text from the current position to the end of the stream into entries
        /// according to the mask's EntryPatternCfg and passes each one to HandleEntry.
        /// </summary>
        private void ReadLines(MaskCfgFilterImpls maskCfgFilterImpls, StreamReader sr)
        {
            #region Local Vars
            String currentLine = null;
            String multiLine = null;
            #endregion

            #region Read Line By Line
            // Without delimiting, each line is one entry.
            if (maskCfgFilterImpls.MaskCfg.EntryPatternCfg.DelimitLines == false)
            {
                while (sr.EndOfStream == false)
                {
                    if (signalStop)
                    {
                        throw new Exception(CANCELED_MSG);
                    }

                    currentLine = sr.ReadLine();
                    HandleEntry(maskCfgFilterImpls, currentLine);
                }
            }
            #endregion

            #region Read Multiple Lines
            else
            {
                DelimiterTypes delimiterType = maskCfgFilterImpls.MaskCfg.EntryPatternCfg.DelimiterType;
                switch (delimiterType)
                {
                    #region STARTS_WITH
                    // STARTS_WITH: a line that begins a new entry flushes the lines gathered so
                    // far, e.g. lines A1, x, A2 with delimiter A give the entry "A1\r\nx", and A2
                    // starts the next one.
                    case DelimiterTypes.STARTS_WITH:
                        #region Local Vars
                        Boolean isInitialIteration = true;
                        StringBuilder multiLineStringBuilder = new StringBuilder(4096); //4k
                        #endregion

                        while (sr.EndOfStream == false)
                        {
                            if (signalStop)
                            {
                                throw new Exception(CANCELED_MSG);
                            }

                            currentLine = sr.ReadLine();

                            // The first line always opens the first entry and is never a flush
                            // point, so no empty entry comes before it; a blank first line is
                            // dropped.
                            if (isInitialIteration == true)
                            {
                                isInitialIteration = false;

                                if (string.IsNullOrEmpty(currentLine) == false)
                                {
                                    multiLineStringBuilder.AppendLine(currentLine);
                                }
                            }
                            else
                            {
                                //End Of Line Check
                                if (maskCfgFilterImpls.MaskCfg.EntryPatternCfg.Delimiter == String.Empty)
                                {
                                    // With an empty delimiter, a blank line flushes the gathered
                                    // entry and is then appended to start the next one.
                                    if (currentLine == string.Empty) //Empty Line
                                    {
                                        HandleEntry(maskCfgFilterImpls, multiLineStringBuilder.ToString());
                                        multiLineStringBuilder.Length = 0;
                                    }
                                }
                                else
                                {
                                    if (maskCfgFilterImpls.MaskCfg.EntryPatternCfg.UseRegEx == true)
                                    {
                                        if (Regex.IsMatch(currentLine, maskCfgFilterImpls.MaskCfg.EntryPatternCfg.Delimiter))
                                        {
                                            HandleEntry(maskCfgFilterImpls, multiLineStringBuilder.ToString());
                                            multiLineStringBuilder.Length = 0;
                                        }
                                    }
                                    else
                                    {
                                        if (currentLine.StartsWith(maskCfgFilterImpls.MaskCfg.EntryPatternCfg.Delimiter))
                                        {
                                            HandleEntry(maskCfgFilterImpls, multiLineStringBuilder.ToString());
                                            multiLineStringBuilder.Length = 0;
                                        }
                                    }
                                }

                                // Appended after the check, so the delimiter line opens the new
                                // entry instead of ending the old one.
                                multiLineStringBuilder.AppendLine(currentLine);
                            }
                        }

                        // Whatever remains at the end of the stream is emitted as an entry even
                        // though no following delimiter has been seen.
                        multiLine = multiLineStringBuilder.ToString();
                        if (string.IsNullOrEmpty(multiLine) == false)
                        {
                            HandleEntry(maskCfgFilterImpls, multiLine);
                        }
                        break;
                    #endregion

                    #region ENDS_WITH
                    // ENDS_WITH: lines are joined with CRLF, and the entry closes on the line that
                    // matches the end delimiter, that line included, e.g. "a" then "b;" with ";"
                    // give "a\r\nb;"; an empty end delimiter closes the entry on a blank line.
                    case DelimiterTypes.ENDS_WITH:
                        while (sr.EndOfStream == false)
                        {
                            if (signalStop)
                            {
                                throw new Exception(CANCELED_MSG);
                            }

                            currentLine = sr.ReadLine();

                            if (multiLine == null)
                            {
                                multiLine = currentLine;
                            }
                            else
                            {
                                multiLine += "\r\n" + currentLine;
                            }

                            //End Of Line Check
                            if (maskCfgFilterImpls.MaskCfg.EntryPatternCfg.EndDelimiter == String.Empty)
                            {
                                if (currentLine == string.Empty) //Empty Line
                                {
                                    HandleEntry(maskCfgFilterImpls, multiLine);
                                    multiLine = null;
                                }
                            }
                            else
                            {
                                if (maskCfgFilterImpls.MaskCfg.EntryPatternCfg.UseRegEx == true)
                                {
                                    if (Regex.IsMatch(currentLine, maskCfgFilterImpls.MaskCfg.EntryPatternCfg.EndDelimiter))
                                    {
                                        HandleEntry(maskCfgFilterImpls, multiLine);
                                        multiLine = null;
                                    }
                                }
                                else
                                {
                                    if (currentLine.EndsWith(maskCfgFilterImpls.MaskCfg.EntryPatternCfg.EndDelimiter))
                                    {
                                        HandleEntry(maskCfgFilterImpls, multiLine);
                                        multiLine = null;
                                    }
                                }
                            }
                        } //while

                        // A trailing group without its end delimiter is still emitted as the last
                        // entry.
                        if (string.IsNullOrEmpty(multiLine) == false)
                        {
                            HandleEntry(maskCfgFilterImpls, multiLine);
                        }
                        break;
                        #endregion

                    #region ENDS_WITH_NO_CRLF
                    // ENDS_WITH_NO_CRLF: reads all remaining text at once, puts the previous
                    // read's pending tail in front, and splits on the end delimiter, e.g. pending
                    // "a" plus "b;c;d" with ";" give entries "ab;" and "c;" and leave "d" pending.
                    case DelimiterTypes.ENDS_WITH_NO_CRLF:
                        #region Split String On EndDelimiter Delimiter
                        String allData = resultItem.PendingSingleLineData + sr.ReadToEnd();

                        if (allData.Length > 0)
                        {
                            String[] stringsToHandle = allData.Split(new string[] { maskCfgFilterImpls.MaskCfg.EntryPatternCfg.EndDelimiter }, StringSplitOptions.None);

                            for (Int32 index = 0; index < stringsToHandle.Length; index++)
                            {
                                if (index + 1 < stringsToHandle.Length) //Not the last array element
                                {
                                    // Each complete piece gets its delimiter back, since Split
                                    // removes it.
                                    HandleEntry(maskCfgFilterImpls, stringsToHandle[index] + maskCfgFilterImpls.MaskCfg.EntryPatternCfg.EndDelimiter);
                                }
                                else
                                {
                                    // An empty tail, meaning the text ended with the delimiter,
                                    // clears the pending data.
                                    if (string.IsNullOrEmpty(stringsToHandle[index]) == false)
                                    {
                                        resultItem.PendingSingleLineData = stringsToHandle[index];
                                    }
                                    else
                                    {
                                        resultItem.PendingSingleLineData = null;
                                    }
                                }
                            }//for
                        }
                        #endregion
                        break;
                    #endregion

                    // Any other delimiter type reads nothing, so the stored length stays at the
                    // position the seek left.
                    default:
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// Counts the entry, reports progress every MESSAGE_OUTPUT_FREQ entries, removes one
        /// trailing CRLF, records the entry as the last one (used to find the position after
        /// truncation) and offers it to each filter.
        /// </summary>
        private void HandleEntry(MaskCfgFilterImpls maskCfgFilterImpls, String entry)
        {
            // Null entries are ignored and not counted.
            if (entry == null)
            {
                return;
            }

            resultItem.NumberOfEntriesDownloaded++;
            msgTotal++;
            msgInc++;

            // msgInc carries across files and reads, so the progress message can fall in the
            // middle of a file.
            if (msgInc == MESSAGE_OUTPUT_FREQ)
            {
                Status(Priority.Info, string.Format("Reading...  Entries: {0}", msgTotal));
                msgInc = 0;
            }

            if (entry.EndsWith("\r\n"))
            {
                entry = entry.Remove(entry.Length - 2);
            }

            TextLogEntry logEntry = new TextLogEntry(hostCfg.Host, entry);
            resultItem.LastEntry = logEntry;
            
            // Every filter sees every entry, and NumberOfEntriesFiltered counts accepting filters,
            // so one entry can add more than one.
            foreach (FilterImpl filterImpl in maskCfgFilterImpls.FilterImpls)
            {
                if (filterImpl.HandleEntry(logEntry) == true)
                {
                    ++resultItem.NumberOfEntriesFiltered;
                }
            }
        }

        protected override void SaveToHistory(MonitorResult result)
        {
            try
            {
                // History is written only when RetainHistory is set; a failure is reported and
                // does not fail the run.
                if (typeCfg.RetainHistory)
                {
                    TextLogMonitorHistoryFactory.Create(this, this).Append(result);
                }
            }
            catch (Exception ex)
            {
                Status(Priority.Error, String.Format(Properties.Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message));
            }
        }

        public override void Status(Priority pri, string msg)
        {
            // The current file name takes precedence over the mask as the prefix, e.g.
            // "C:\logs\app.log - Downloading...".
            if (!string.IsNullOrEmpty(this.currentFileName) == true)
            {
                msg = String.Format("{0} - {1}", this.currentFileName, msg);
            }
            else if (this.currentMaskCfg != null)
            {
                msg = String.Format("{0} - {1}", this.currentMaskCfg, msg);
            }

            base.Status(pri, msg);
        }
    }//class
}
