/*
 * Defines the start, stop and restart process action. ManageProcessCfg holds an executable path,
 * arguments, a function, Max and Interact, stores them in a versioned binary form, and runs them
 * against a host over WMI. Running processes are matched by a case-insensitive compare on
 * ExecutablePath. When Interact is set, Execute does not touch processes itself: it packs the
 * settings into a ManageProcessActionData and fires it to desktop subscribers. The static Execute
 * overload carries out that same data on the local machine. Setters mark the config dirty only on
 * change, and SerializeOut clears the isNew and isDirty flags.
 */
using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using System.Management;
using System.Collections.Generic;
using System.Threading;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Wmi.Win32Process;
using ServerManager.Lib.Logging;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Actions.ManageProcess
    {
    /// <summary>
    /// Carries the file name, the already tag-replaced arguments and the function to subscribers.
    /// In the stream its own fields follow the base's as a version byte, the file name, the
    /// function as one byte, then the arguments.
    /// </summary>
    public class ManageProcessActionData : BaseDesktopActionData
        {
        const byte MANAGE_PROCESS_VERSION_1 = 1;

        string fileName;
        string args;
        ProcessFunction function;

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them after the base portion. A version
        /// of 0 or above 1 throws, so data from a newer writer is rejected before any field is
        /// read.
        /// </summary>
        public ManageProcessActionData(BinaryReader br)
            {
            byte version;
            version = br.ReadByte();
            if (version > MANAGE_PROCESS_VERSION_1 || version == 0)
                throw(new Exception("ManageProcessActionData: Invalid version")); 
            fileName = br.ReadString();
            function = (ProcessFunction)br.ReadByte();
            args = br.ReadString();
            }

        public ManageProcessActionData(string fileName, string args, ProcessFunction function)
            {
            this.fileName = fileName;
            this.args = args;
            this.function = function;
            }

        protected override ActionTypes ActionType
            {
            get { return ActionTypes.ManageProcess; }
            }

        /// <summary>
        /// Writes the base fields first, then the same four values the reader consumes. Any change
        /// to this order must be mirrored in the BinaryReader constructor.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
            {
            base.SerializeOut(bw);

            bw.Write(MANAGE_PROCESS_VERSION_1);
            bw.Write(fileName);
            bw.Write((byte)function);
            bw.Write(args);
            }

        public string FileName
            {
            get { return(fileName); }
            }

        public string Args
            {
            get { return(args); }
            }

        public ProcessFunction Function
            {
            get { return(function); }
            }
        }

    /// <summary>
    /// Configuration for one process action bound to a host, with dirty tracking that SerializeOut
    /// clears.
    /// </summary>
    [Serializable()]
    public class ManageProcessCfg : BaseHostActionCfg
        {
        /// <summary>
        /// Max is stored, copied, serialized and compared in this class, but Execute and Test never
        /// read it.
        /// </summary>
        const ushort DEFAULT_MAX = 20;
        const byte VERSION_1 = 1;
        const byte VERSION_2 = 2;
        /// <summary>
        /// Measured in DateTime ticks of 100 ns, so 300,000,000 ticks gives the restart loop 30
        /// seconds for the old process to exit.
        /// </summary>
        static int TIMEOUT = 300000000;

        string fileName;
        ProcessFunction function;
        string args;
        ushort max;
        /// <summary>
        /// When true, Execute hands the work to ExecuteInteractive instead of managing processes
        /// through WMI.
        /// </summary>
        bool interact;


        /// <summary>
        /// A new configuration gets its defaults and is flagged both new and dirty, so it counts as
        /// unsaved until SerializeOut runs.
        /// </summary>
        public ManageProcessCfg(ActionCfg actionCfg) : base(actionCfg)
            {
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
            }

        /// <summary>
        /// Takes the five process settings from cfg and passes the copy flag on to the base
        /// constructor with it.
        /// </summary>
        public ManageProcessCfg(ActionCfg actionCfg, ManageProcessCfg cfg, bool copy) : base(actionCfg, cfg, copy)
            {
            fileName = cfg.FileName;
            function = cfg.Function;
            args = cfg.Args;
            max = cfg.Max;
            interact = cfg.Interact;
            }

        /// <summary>
        /// Reads after the base fields. Version 1 streams end after Max, so Interact keeps its
        /// default of false for them; version 2 adds the Interact boolean. Version 0 or above 2
        /// throws.
        /// </summary>
        public ManageProcessCfg(ActionCfg actionCfg, BinaryReader br) : base(actionCfg, br)
            {
            byte version;

            version = br.ReadByte();
            if (version > VERSION_2 || version == 0)
                throw(new Exception("ManageProcessCfg: Invalid version"));
            fileName = br.ReadString();
            function = (ProcessFunction)br.ReadByte();
            args = br.ReadString();
            max = br.ReadUInt16();
            if (version > VERSION_1)
                interact = br.ReadBoolean();
            }

        /// <summary>
        /// Converts a legacy start-process config into a Start action on this machine. The local
        /// host is looked up by Environment.MachineName and, if absent, created and stored in
        /// hostsDat; its id then becomes the target host.
        /// </summary>
        public ManageProcessCfg(HostsDat hostsDat, ActionCfg actionCfg, SM.Actions.StartProcess.StartProcessCfg legacyCfg) : this(actionCfg)
            {
            HostCfg localHost;

            localHost = hostsDat.GetItem(Environment.MachineName);
            if (localHost == null)
                {
                localHost = new HostCfg(actionCfg.Dats, Environment.MachineName);
                hostsDat.SetItem(localHost, false);
                }
            isHostValid = true;
            hostId = localHost.Id;
            function = ProcessFunction.Start;
            fileName = legacyCfg.FileName;
            args = legacyCfg.Args;
            interact = legacyCfg.Interact;
            }

        /// <summary>
        /// Binds to the local host the same way as the other legacy constructor. When
        /// createRecoveryActionCfg is true it takes the Ok file name and arguments, otherwise the
        /// Error ones; in both cases Interact comes from ErrorInteract.
        /// </summary>
        public ManageProcessCfg(HostsDat hostsDat, ActionCfg actionCfg, SM.ISM.Lib.Actions.StartProcess.StartProcessCfg legacyCfg, bool createRecoveryActionCfg) : this(actionCfg)
            {
            HostCfg localHost;

            localHost = hostsDat.GetItem(Environment.MachineName);
            if (localHost == null)
                {
                localHost = new HostCfg(actionCfg.Dats, Environment.MachineName);
                hostsDat.SetItem(localHost, false);
                }
            isHostValid = true;
            hostId = localHost.Id;
            function = ProcessFunction.Start;

            if (!createRecoveryActionCfg)
                {
                fileName = legacyCfg.ErrorFileName;
                args = legacyCfg.ErrorArgs;
                interact = legacyCfg.ErrorInteract;
                }
            else
                {
                fileName = legacyCfg.OkFileName;
                args = legacyCfg.OkArgs;
                interact = legacyCfg.ErrorInteract;
                }
            }

        /// <summary>
        /// Assigns through the property setters, so each value that changes also sets isDirty. The
        /// defaults are an empty file, empty arguments, Restart and Max 20.
        /// </summary>
        public override void SetDefaultValues()
            {
            base.SetDefaultValues();
 
            FileName = string.Empty;
            Function = ProcessFunction.Restart;
            Args = string.Empty;
            Max = DEFAULT_MAX;
            Interact = false;
            }

        public override ActionTypes Type { get { return ActionTypes.ManageProcess; } }

        public override string DefaultName
            {
            get
                {
                // Example: fileName C:\Apps\svc.exe with function Stop gives "Stop svc.exe". If
                // FileInfo rejects the path, the exception is swallowed and the text becomes "Stop
                // Process", the same as for an empty fileName.
                if (!string.IsNullOrEmpty(fileName))
                    {
                    try
                        {
                        FileInfo fi = new FileInfo(fileName);
                        return(string.Format("{0} {1}", function, fi.Name));
                        }
                    catch (Exception)	{}
                    }

                return(string.Format("{0} Process", function));
                }
            }

        /// <summary>
        /// Each setter in this class sets isDirty only when the new value differs, so assigning the
        /// same value leaves the flag unchanged.
        /// </summary>
        public string FileName
            {
            get { return(fileName); }
            set
                {
                if (fileName != value)
                    {
                    fileName = value;
                    isDirty = true;
                    }
                }
            }

        public ProcessFunction Function
            {
            get { return(function); }
            set
                {
                if (function != value)
                    {
                    function = value;
                    isDirty = true;
                    }
                }
            }

        public string Args
            {
            get { return(args); }
            set
                {
                if (args != value)
                    {
                    args = value;
                    isDirty = true;
                    }
                }
            }

        public ushort Max
            {
            get { return(max); }
            set
                {
                if (max != value)
                    {
                    max = value;
                    isDirty = true;
                    }
                }
            }

        public bool Interact
            {
            get { return(interact); }
            set
                {
                if (interact != value)
                    {
                    interact = value;
                    isDirty = true;
                    }
                }
            }

        /// <summary>
        /// With an IPC client present, validation goes to the remote side on a new ActionCfg built
        /// from this one, and the local checks are skipped. Otherwise the file name must be
        /// non-empty. When a host is selected, it must exist in HostsDat before the file is checked
        /// on it with CBFile.Exists.
        /// </summary>
        public override void ValidateConfiguration()
            {
            if (actionCfg.Dats.IpcClient != null)
                {
                ActionCfg _actionCfg;

                _actionCfg = new ActionCfg(actionCfg.Dats, actionCfg, false);
                actionCfg.Dats.IpcClient.ValidateAction(_actionCfg);
                return;
                }

            if (string.IsNullOrEmpty(fileName))
                throw(new Exception(string.Format("Please specify the file to {0}.", function)));

            if (isHostValid == true)
                {
                if (actionCfg.Dats.HostsDat.GetItem(hostId) == null)
                    throw(new Exception("Please select the computer."));

                CBFile.Exists(actionCfg.Dats.HostsDat.GetItem(hostId), fileName);
                }
            }

        /// <summary>
        /// Always writes version 2, so the Interact flag is always present, and the field order
        /// must match the BinaryReader constructor. Clearing isNew and isDirty afterwards marks the
        /// config as saved.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
            {
            base.SerializeOut(bw);

            bw.Write(VERSION_2);
            bw.Write(fileName);
            bw.Write((byte)function);
            bw.Write(args);
            bw.Write(max);
            bw.Write(interact);

            this.isNew = false;
            this.isDirty = false;
            }

        /// <summary>
        /// Compares only the five process settings and not the base host fields. The
        /// ReferenceEquals check returns early for the same instance.
        /// </summary>
        public override bool Equals(object obj)
            {
            if (object.ReferenceEquals(this, obj))	return(true);

            ManageProcessCfg that = obj as ManageProcessCfg;
            if (that == null)	return(false);

            if (fileName != that.fileName)	return(false);
            if (function != that.function)	return(false);
            if (args != that.args)	return(false);
            if (max != that.max)	return(false);
            if (interact != that.interact)	return(false);

            return(true);
            }

        public override int GetHashCode()
            {
            return base.GetHashCode();
            }

        /// <summary>
        /// GetTestHostCfg runs before the file-name check, so its own failures surface first. Over
        /// IPC the test runs remotely and its result string is returned unchanged.
        /// </summary>
        public override string Test()
            {
            HostCfg hostCfg;
            ActionCfg _actionCfg;

            hostCfg = GetTestHostCfg();

            if (string.IsNullOrEmpty(fileName))
                throw(new Exception(string.Format("Please specify the file to {0}.", function)));

            if (actionCfg.Dats.IpcClient != null)
                {
                _actionCfg = new ActionCfg(actionCfg.Dats, actionCfg, false);
                return(actionCfg.Dats.IpcClient.TestAction(_actionCfg));
                }

            // Builds a synthetic OK monitor result so Execute has monitor data for tag
            // replacement. Passing a null observer makes Execute rethrow any failure to this
            // caller instead of reporting it.
            MonitorActionData _ad = new MonitorActionData(new HostTemplateContainer(hostCfg, null), new MonitorResult(MonitorStates.OK, "Test"));

            _ad.ActionId = this.actionCfg.Id;
            _ad.Message = "Test";
            _ad.ShortMessage = "Test";

            Execute(_ad, null, null);

            // With Interact set, success only means subscribers were notified, not that the
            // process changed state.
            if (interact == true)
                return("Notified subscribers.");

            switch (function)
                {
                case ProcessFunction.Start:
                    return(string.Format("Successfully started '{0}' on {1}.", fileName, hostCfg.Host));
                case ProcessFunction.Stop:
                    return(string.Format("Successfully stopped '{0}' on {1}.", fileName, hostCfg.Host));
                case ProcessFunction.Restart:
                    return(string.Format("Successfully restarted '{0}' on {1}.", fileName, hostCfg.Host));
                }

            // Reached only for a function value other than Start, Stop or Restart.
            throw(new NotImplementedException());
            }

        /// <summary>
        /// Resolves the target host from actionData first, so the catch block can name it.
        /// Command-line tags are substituted only when the data is MonitorActionData; other data
        /// uses the configured arguments unchanged.
        /// </summary>
        public override void Execute(ActionData actionData, object overrideData, IStatus observer)
            {
            HostCfg hostCfg = GetHostCfg(actionData);

            try
                {
                // This local hides the field, so the substituted text never overwrites the stored
                // configuration.
                string args;

                MonitorActionData mad = actionData as MonitorActionData;

                if (mad != null)
                    args = ReplacementTag.ReplaceCommandLineArgumentTags(mad, this.args, false);
                else
                    args = this.args;

                if (interact != true)
                    {
                    // The non-interactive path works through a WMI scope on the resolved host,
                    // which may be remote.
                    ManagementScope scope = ServerManager.Lib.Wmi.WmiHelper.GetManagementScope(hostCfg);
                    FileInfo fi = new FileInfo(fileName);
                    Process process;

                    switch (function)
                        {
                        default:
                            break;
                        // Restart terminates the matching process, if one is found, then polls
                        // every 100 ms until no process with that path remains. It throws after
                        // TIMEOUT (30 s) without starting anything. When nothing matches at first,
                        // it simply starts a new process. GetProcess returns only the first match.
                        case ProcessFunction.Restart:
                            {
                            process = GetProcess(scope, fileName);
                            if (process != null)
                                {
                                if (observer != null)
                                    observer.Status(Priority.Notice, string.Format("Shutting down '{0}'...", fileName));
                                process.Terminate(0);

                                DateTime start = DateTime.Now;

                                while (IsProcessExecuting(scope, fileName))
                                    {
                                    DateTime now = DateTime.Now;
                                    if (((start.Ticks) + TIMEOUT) < now.Ticks)
                                        throw(new Exception("Timedout waiting for the process to stop."));
                                    Thread.Sleep(100);
                                    }
                                }

                            if (observer != null)
                                observer.Status(Priority.Notice, string.Format("Starting: '{0} {1}'...", fileName, args));

                            ProcessHelper.Create(scope, fileName, args);
                            break;
                            }
                        // Stop does nothing when no matching process is found, and the success
                        // message below is still reported.
                        case ProcessFunction.Stop:
                            {
                            process = GetProcess(scope, fileName);
                            if (process != null)
                                {
                                if (observer != null)
                                    observer.Status(Priority.Notice, string.Format("Shutting down '{0}'...", fileName));
                                process.Terminate(0);
                                }
                            break;
                            }
                        // Start creates a new process without checking whether one with the same
                        // path is already running.
                        case ProcessFunction.Start:
                            {
                            if (observer != null)
                                observer.Status(Priority.Notice, string.Format("Starting: '{0} {1}'...", fileName, args));
                            ProcessHelper.Create(scope, fileName, args);
                            break;
                            }
                        }

                    // Success is reported only when the switch finished without throwing, with
                    // text chosen by the same function value.
                    if (observer != null)
                        {
                        switch (function)
                            {
                            case ProcessFunction.Start:
                                observer.Status(Priority.Notice, string.Format("Successfully started '{0}' on {1}.  Action: {2}", fileName, hostCfg.Host, actionCfg.Name));
                                break;
                            case ProcessFunction.Stop:
                                observer.Status(Priority.Notice, string.Format("Successfully stopped '{0}' on {1}.  Action: {2}", fileName, hostCfg.Host, actionCfg.Name));
                                break;
                            case ProcessFunction.Restart:
                                observer.Status(Priority.Notice, string.Format("Successfully restarted '{0}' on {1}.  Action: {2}", fileName, hostCfg.Host, actionCfg.Name));
                                break;
                            }
                        }
                    }
                else
                    ExecuteInteractive(hostCfg, args, observer);
                }
            catch (Exception e)
                {
                // Without an observer the exception propagates to the caller, which Test relies
                // on. With one, it becomes an Error status and is swallowed. The error text names
                // hostCfg.Name, while the success messages use hostCfg.Host.
                if (observer == null)	throw;
                observer.Status(Priority.Error, string.Format("Failed to {2} '{0}' on {1}.  Action: {3}  Error: {4}", fileName, hostCfg.Name, function.ToString().ToLower(), actionCfg.Name, e.Message));
                }
            }

        /// <summary>
        /// Sends the settings, with the already substituted arguments, to subscribers for the
        /// single resolved host. ActionSubscriptions.Fire returns how many were notified, and zero
        /// is treated as a failure using the resource error text. Errors follow the same rule as
        /// Execute: rethrown without an observer, reported with one.
        /// </summary>
        private void ExecuteInteractive(HostCfg hostCfg, string localArgs, IStatus observer)
            {
            try
                {
                ManageProcessActionData data;
                int count;

                data = new ManageProcessActionData(fileName, localArgs, function);
                count = ActionSubscriptions.Fire(new List<HostCfg>() { hostCfg }, data);

                if (count == 0)
                    throw(new Exception(Resources.STR_DESKTOP_ALERT_ERROR));

                if (observer != null)
                    observer.Status(Priority.Notice, string.Format("Notified {3} subscriber(s) to {0} '{1}'.  Action: {2}", function, fileName, actionCfg.Name, count));
                }
            catch (Exception e)
                {
                if (observer == null)	throw;
                observer.Status(Priority.Error, string.Format("Failed to notify subscribers to {0} '{1}'.  Action: {2}  Error: {3}", function, fileName, actionCfg.Name, e.Message));
                }
            }

        /// <summary>
        /// Carries out a ManageProcessActionData on the local machine with the same start, stop and
        /// restart steps as the instance Execute, including the 30 s stop wait. It sends no status
        /// messages, and every exception propagates to the caller.
        /// </summary>
        public static void Execute(ManageProcessActionData ad)
            {
            string fileName = ad.FileName;
            ProcessFunction function = ad.Function;
            string args = ad.Args;
            ManagementScope scope = ServerManager.Lib.Wmi.WmiHelper.GetLocalManagementScope();
            FileInfo fi = new FileInfo(fileName);
            Process process;

            switch (function)
                {
                default:
                    break;
                case ProcessFunction.Restart:
                    {
                    process = GetProcess(scope, fileName);
                    if (process != null)
                        {
                        process.Terminate(0);

                        DateTime start = DateTime.Now;

                        while (IsProcessExecuting(scope, fileName))
                            {
                            DateTime now = DateTime.Now;
                            if (((start.Ticks) + TIMEOUT) < now.Ticks)
                                throw(new Exception("Timedout waiting for the process to stop."));
                            Thread.Sleep(100);
                            }
                        }

                    ProcessHelper.Create(scope, fileName, args);
                    break;
                    }
                case ProcessFunction.Stop:
                    {
                    process = GetProcess(scope, fileName);
                    if (process != null)
                        process.Terminate(0);
                    break;
                    }
                case ProcessFunction.Start:
                    ProcessHelper.Create(scope, fileName, args);
                    break;
                }
            }

        /// <summary>
        /// True while any process in the scope has an ExecutablePath equal to fileName, ignoring
        /// case. Only the ExecutablePath property is requested from each instance.
        /// </summary>
        private static bool IsProcessExecuting(ManagementScope scope, string fileName)
            {
            foreach (Process process in Process.GetInstances(scope, new string[] { "ExecutablePath" }))
                {
                if (string.Compare(process.ExecutablePath, fileName, true) == 0)
                    return(true);
                }
            return(false);
            }

        /// <summary>
        /// Returns the first process whose ExecutablePath equals fileName ignoring case, or null. A
        /// process whose path reads as null never matches a non-null fileName.
        /// </summary>
        public static Process GetProcess(ManagementScope scope, string fileName)
            {
            foreach (Process process in Process.GetInstances(scope, new string[] { "ExecutablePath" }))
                {
                if (string.Compare(process.ExecutablePath, fileName, true) == 0)
                    return(process);
                }
            return(null);
            }
        }
    }
