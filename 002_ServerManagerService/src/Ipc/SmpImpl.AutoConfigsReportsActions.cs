/*
 * Handles one client session's requests and notifications for auto configurators, reports, summary
 * reports, desktop alerts, file folders, remote host discovery and monitor state. Request handlers
 * read their arguments from the shared reader br and answer by filling a writer from
 * GetBinaryWriter and sending its MemoryStream through plp. The client has to read fields in the
 * same order and with the same types as they are written here. The Fire overrides build packets
 * tagged with notification command codes instead of answering a request. Every client-supplied
 * file name goes through GetFileNameInFolder before a file is opened, created or deleted. The
 * verbose auto configurator run happens on a thread pool thread and is tracked in
 * executingAutoConfigurators while it runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Net;
using System.ServiceProcess;
using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.Sound;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.IO;
using WmiService = ServerManager.Lib.Wmi.WindowsService.Service;
using WmiProcess = ServerManager.Lib.Wmi.Win32Process.Process;

namespace ServerManager.Service.Ipc {
    public partial class SmpImpl : BaseSmp, IClientObserver, IStatus, IClientObserverEx {
        #region "AutoConfigs"

        /// <summary>
        /// Sends an AutoConfigStateChanged packet whose body is exactly what data.SerializeOut
        /// writes. ClearAutoConfigAlert builds an update of this type.
        /// </summary>
        public override void Fire(AutoConfigStateUpdateData data) {
            BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.AutoConfigStateChanged);
            data.SerializeOut(bw);
            plp.Send((MemoryStream) bw.BaseStream);
        }

        /// <summary>
        /// Registers this session for completion notifications of the one configurator that
        /// GetAutoConfigCfg returns for the current request. Fire(AutoConfigStateDat) then forwards
        /// each completion.
        /// </summary>
        private void SubscribeToAutoConfig() {
            AutoConfigCfg cfg = GetAutoConfigCfg();
            AutoConfigCompleteSubscriptions.AddSubscription(cfg, this);
            Status(Priority.Debug, $"Subscribed to {cfg}");
        }

        /// <summary>
        /// Removes the registration that SubscribeToAutoConfig added, keyed by the configurator
        /// resolved for this request.
        /// </summary>
        private void UnSubscribeFromAutoConfig() {
            AutoConfigCfg cfg = GetAutoConfigCfg();
            AutoConfigCompleteSubscriptions.RemoveSubscription(cfg, this);
            Status(Priority.Debug, $"Unsubscribed from {cfg}");
        }

        /// <summary>
        /// Completion notification. The whole state object is written with SerializeToPacket under
        /// the AutoConfigComplete command.
        /// </summary>
        public override void Fire(AutoConfigStateDat updatedState) {
            BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.AutoConfigComplete);
            updatedState.SerializeToPacket(bw);
            plp.Send((MemoryStream) bw.BaseStream);
        }

        /// <summary>
        /// Log notification laid out as the configurator id, the state narrowed to one byte, and
        /// the message as a length-prefixed BinaryWriter string.
        /// </summary>
        public override void Fire(AutoConfigCfg cfg, AutoConfigStates reportState, string message) {
            BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.AutoConfigLog);
            bw.Write(cfg.Id);
            bw.Write((byte) reportState);
            bw.Write(message);
            plp.Send((MemoryStream) bw.BaseStream);
        }

        /// <summary>
        /// Only an Error state can be cleared. Any other state logs a warning and returns without
        /// changing state or sending anything. Otherwise the stored state is cleared first, and
        /// then a Clear update carrying the same message goes to the state subscribers.
        /// </summary>
        public void ClearAutoConfigAlert() {
            AutoConfigCfg cfg = GetAutoConfigCfg();
            AutoConfigStateDat state = SystemStatus.GetState(cfg);
            if(state.AutoConfigState != AutoConfigStates.Error) {
                Status(Priority.Warning, $"Auto Configurator ({cfg.Name}) Received CLEAR_ALERT request.  Alert state not set.");
                return;
            }
            DateTime now = DateTime.Now;
            // The guard above ensures the state is Error at this point. The text therefore always
            // starts with "Error alert manually cleared by", followed by the session user and the
            // local time.
            string message = $"{state.AutoConfigState } alert manually cleared by {userName} at {now}";
            state.ClearState(now, message, this);
            Status(Priority.Warning, $"{cfg.Name} - {message}");
            // Broadcasts Clear, not the old state, so that subscribers replace their Error display
            // with the message recorded in the stored state.
            AutoConfigStateSubscriptions.Fire(new AutoConfigStateUpdateData(cfg.Id, AutoConfigStates.Clear, message));
        }

        /// <summary>
        /// Hands the configurator to the Windows service and sends no reply. The run and its
        /// outcome reach clients only through the completion and log notifications.
        /// </summary>
        private void ExecuteAutoConfig() {
            AutoConfigCfg cfg = GetAutoConfigCfg();
            Status(Priority.Warning, $"Queuing on demand request to execute auto configurator.  Auto Configurator: {cfg.Name}  User: {userName}");
            Program.WindowsService.ExecuteAutoConfig(cfg);
        }

        /// <summary>
        /// Verbose run. The configuration is built entirely from the request body rather than
        /// looked up. The run is queued so that this handler returns before it finishes. command
        /// and commandId are boxed into the argument array at queue time, so the worker keeps this
        /// request's values even if those fields change later.
        /// </summary>
        private void ExecuteAutoConfigV() {
            AutoConfigCfg cfg = new AutoConfigCfg(IpcServer.Dats, br);
            System.Threading.ThreadPool.QueueUserWorkItem(ExecuteAutoConfigV, new object[] { cfg, command, commandId });
        }

        /// <summary>
        /// Worker for the verbose run. It registers cfg under its packet id, runs it, then replies
        /// with the original command and packet id. A failure in the inner block goes back to the
        /// client through SendError. packetId starts at 0, so a failure before the argument is
        /// unpacked is reported with id 0. The outer catch logs anything else, including a failure
        /// inside SendError, so no exception leaves the pool thread.
        /// </summary>
        private void ExecuteAutoConfigV(object userData) {
            try {
                ushort command; ushort packetId = 0;
                try {
                    object[] args = (object[]) userData;
                    AutoConfigCfg cfg = (AutoConfigCfg)args[0];
                    command = (ushort)args[1];
                    packetId = (ushort)args[2];
                    // Locked because several queued workers can add and remove entries at the same
                    // time. If Add throws, for example on a packet id that is already present, the
                    // configurator is not executed and the error goes to SendError.
                    lock(executingAutoConfigurators) {
                        executingAutoConfigurators.Add(packetId, cfg);
                    }
                    try {
                        Status(Priority.Debug, $"Executing auto configurator (verbose).  Auto Configurator: {cfg.Name}  User: {userName}");
                        // Initialize receives this session and the packet id before Execute runs,
                        // and Execute is called with null.
                        cfg.Initialize(this, packetId);
                        cfg.Execute(null);
                    } finally {
                        lock(executingAutoConfigurators) {
                            executingAutoConfigurators.Remove(packetId);
                        }
                    }
                    // Sent only after the map entry is removed. It carries the original command
                    // and packet id so the client can match it to its request; no body is written
                    // here.
                    plp.Send(GetMemoryStream(command, packetId));
                } catch (Exception e) {
                    SendError(packetId, e);
                }
            } catch (Exception x) {
                Logger.LogUnhandledException(x);
            }
        }

        #region "Report"
        /// <summary>
        /// This subscription is not tied to a single report, unlike SubscribeToReport, so this
        /// session receives state changes for every report.
        /// </summary>
        private void SubscribeToReportState() {
            ReportStateSubscriptions.AddSubscription(this);
            Status(Priority.Debug, "Subscribed to Report state updates");
        }

        private void UnSubscribeFromReportState() {
            ReportStateSubscriptions.RemoveSubscription(this);
            Status(Priority.Debug, "Unsubscribed from Report state updates");
        }

        /// <summary>
        /// Counterpart of the report state subscription. The body is whatever data.SerializeOut
        /// writes, and ClearReportAlert builds an update of this type.
        /// </summary>
        public override void Fire(ReportStateUpdateData data) {
            BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.ReportStateChanged);
            data.SerializeOut(bw);
            plp.Send((MemoryStream) bw.BaseStream);
        }

        /// <summary>
        /// Subscribes to completion of the single report that GetReportCfg resolves for this
        /// request.
        /// </summary>
        private void SubscribeToReport() {
            ReportCfg cfg = GetReportCfg();
            ReportCompleteSubscriptions.AddSubscription(cfg, this);
            Status(Priority.Debug, $"Subscribed to '{cfg}'");
        }

        private void UnSubscribeFromReport() {
            ReportCfg cfg = GetReportCfg();
            ReportCompleteSubscriptions.RemoveSubscription(cfg, this);
            Status(Priority.Debug, $"Unsubscribed from '{cfg}'");
        }

        /// <summary>
        /// Report completion is serialized with SerializeToPacket, the same way as auto
        /// configurator completion.
        /// </summary>
        public override void Fire(ReportStateDat updatedState) {
            BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.ReportComplete);
            updatedState.SerializeToPacket(bw);
            plp.Send((MemoryStream) bw.BaseStream);
        }

        /// <summary>
        /// Same wire layout as the auto configurator log: report id, state as one byte, then the
        /// message string.
        /// </summary>
        public override void Fire(ReportCfg cfg, ReportStates reportState, string message) {
            BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.ReportLog);
            bw.Write(cfg.Id);
            bw.Write((byte) reportState);
            bw.Write(message);
            plp.Send((MemoryStream) bw.BaseStream);
        }

        /// <summary>
        /// Keyed by the report resolved for this request, so only summary updates for that report
        /// reach this session.
        /// </summary>
        private void SubscribeToSummaryReport() {
            SummaryReportSubscriptions.AddSubscription(GetReportCfg(), this);
            Status(Priority.Debug, "Subscribed to summary report complete notifications");
        }

        private void UnSubscribeFromSummaryReport() {
            SummaryReportSubscriptions.RemoveSubscription(GetReportCfg(), this);
            Status(Priority.Debug, "Unsubscribed from summary report complete notifications");
        }

        /// <summary>
        /// Layout: report id, the flag, item count as Int32, then each item. The flag chooses the
        /// serializer for every item, SerializeToPacket when true and SerializeOut when false, so
        /// the client reads the flag before the items. For example, three items with the flag false
        /// give id, false, 3, then three SerializeOut bodies.
        /// </summary>
        public override void Fire(ReportCfg reportCfg, List<SummaryReportItem> srItems, bool serializeRuntimeVariables) {
            BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.RecvSummaryReportUpdated);
            bw.Write(reportCfg.Id);
            bw.Write(serializeRuntimeVariables);
            bw.Write(srItems.Count);
            foreach(SummaryReportItem x in srItems) {
                if (serializeRuntimeVariables) {
                    x.SerializeToPacket(bw);
                } else {
                    x.SerializeOut(bw);
                }
            }
            plp.Send((MemoryStream) bw.BaseStream);
        }

        /// <summary>
        /// Mirror of ClearAutoConfigAlert for reports. Only Error is cleared, and the Clear update
        /// goes to report state subscribers after the stored state is cleared.
        /// </summary>
        public void ClearReportAlert() {
            ReportCfg cfg = GetReportCfg();
            ReportStateDat state = SystemStatus.GetState(cfg);
            if (state.ReportState != ReportStates.Error) {
                Status(Priority.Warning, $"Report ({cfg.Name}) - Received CLEAR_ALERT request.  Alert state not set.");
                return;
            }
            DateTime now = DateTime.Now;
            string message = $"{state.ReportState } alert manually cleared by {userName} at {now}";
            state.ClearState(now, message, this);
            Status(Priority.Warning, $"{cfg.Name} - {message}");
            ReportStateSubscriptions.Fire(new ReportStateUpdateData(cfg.Id, ReportStates.Clear, message));
        }

        /// <summary>
        /// Queues the report on the Windows service and sends no reply. Results arrive through the
        /// report notifications.
        /// </summary>
        private void ExecuteReport() {
            ReportCfg cfg = GetReportCfg();
            Status(Priority.Warning, $"Queuing on demand request to execute report.  Report: {cfg.Name}  User: {userName}");
            Program.WindowsService.ExecuteReport(cfg);
        }
        #endregion // Reports

        /// <summary>
        /// Unlike the execute handlers above, this one replies, and the reply is sent only after
        /// ExecuteWebServerOutput(true) returns.
        /// </summary>
        private void ExecuteWebServerOutput() {
            Program.WindowsService.ExecuteWebServerOutput(true);
            plp.Send(GetMemoryStream());
        }

        #endregion // AutoConfigs

        #region "HtmlTemplates"

        /// <summary>
        /// Resets and saves the common templates before serializing them, so the reply carries the
        /// reset content. The reply uses RecvHtmlTemplatesReset with this request's commandId.
        /// </summary>
        private void ResetHtmlTemplates() {
            IpcServer.Dats.CommonHtmlTemplatesDat.Reset();
            IpcServer.Dats.CommonHtmlTemplatesDat.Save();
            BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.RecvHtmlTemplatesReset, commandId);
            IpcServer.Dats.CommonHtmlTemplatesDat.SerializeToPacket(bw);
            plp.Send((MemoryStream) bw.BaseStream);
        }

        #endregion // HtmlTemplates

        #region "Actions"

        /// <summary>
        /// Builds an action only from the request body. If ValidateConfiguration throws, the reply
        /// line is never reached and the exception leaves this method.
        /// </summary>
        private void ValidateAction() {
            ActionCfg cfg = new ActionCfg(IpcServer.Dats, br);
            cfg.ValidateConfiguration();
            plp.Send(GetMemoryStream());
        }

        /// <summary>
        /// The reply body is the single string returned by cfg.Test.
        /// </summary>
        private void TestAction() {
            ActionCfg cfg = new ActionCfg(IpcServer.Dats, br);
            string output = cfg.Test();
            BinaryWriter bw = GetBinaryWriter();
            bw.Write(output);
            plp.Send((MemoryStream) bw.BaseStream);
        }

        /// <summary>
        /// The host must be read before the domain controller flag because both come from the same
        /// reader in sequence. The reply is the log count followed by each log name.
        /// </summary>
        private void GetEventLogList() {
            HostCfg hostCfg = GetHostCfg();
            bool isDomainController = br.ReadBoolean();
            List<string> logs = RemoteEventLogManager.Discover(hostCfg, isDomainController);
            BinaryWriter bw = GetBinaryWriter();
            bw.Write(logs.Count);
            foreach(string x in logs) {
                bw.Write(x);
            }
            plp.Send((MemoryStream) bw.BaseStream);
        }

        private void GetServiceList() {
            // The WMI scope is connected explicitly before querying, and only the DisplayName and
            // Name properties are requested.
            ManagementScope scope = WmiHelper.GetManagementScope(GetHostCfg());
            scope.Connect();
            WmiService.ServiceCollection services = WmiService.GetInstances(scope, new string[] { "DisplayName", "Name" });
            List<string[]> serviceNames = new List<string[]>();
            // Each WMI instance is disposed as soon as its two names are copied. The reply lists
            // each pair as Name then DisplayName.
            foreach (WmiService x in services) {
                serviceNames.Add(new string[] { x.Name, x.DisplayName });
                x.Dispose();
            }
            BinaryWriter bw = GetBinaryWriter();
            bw.Write(serviceNames.Count);
            foreach(string[] names in serviceNames) {
                bw.Write(names[0]);
                bw.Write(names[1]);
            }
            plp.Send((MemoryStream)bw.BaseStream);
        }

        private void GetProcessList() {
            // Only ExecutablePath is requested. Processes with a null or empty path are skipped,
            // so the count sent is the number of paths kept, not the number of processes. Two
            // instances of the same program give the same path twice.
            ManagementScope scope = WmiHelper.GetManagementScope(GetHostCfg());
            scope.Connect();
            // http://msdn.microsoft.com/en-us/library/windows/desktop/aa394372(v=vs.85).aspx
            WmiProcess.ProcessCollection processes = WmiProcess.GetInstances(scope, new string[] { "ExecutablePath" });
            List<string> processNames = new List<string>();
            foreach (WmiProcess x in processes) {
                if(!String.IsNullOrEmpty(x.ExecutablePath)) {
                    processNames.Add(x.ExecutablePath);
                }
                x.Dispose();
            }
            BinaryWriter bw = GetBinaryWriter();
            bw.Write(processNames.Count);
            foreach(string name in processNames) {
                bw.Write(name);
            }
            plp.Send((MemoryStream)bw.BaseStream);
        }

        /// <summary>
        /// Adds this session to the desktop alert subscribers, which Fire(BaseDesktopActionData)
        /// then serves.
        /// </summary>
        private void SubscribeToDesktopAlerts() {
            ActionSubscriptions.AddSubscription(this);
            Status(Priority.Debug, "Subscribed to desktop alerts");
        }

        /// <summary>
        /// Variant that first reads the client's host name and sets it before subscribing, so
        /// PossilbleHostCfgId can use it for any alert after that.
        /// </summary>
        private void SubscribeToDesktopAlerts2() {
            clientHostName = br.ReadString();
            SubscribeToDesktopAlerts();
        }

        private void UnSubscribeFromDesktopAlerts() {
            ActionSubscriptions.RemoveSubscription(this);
            Status(Priority.Debug, "Unsubscribed from desktop alerts");
        }

        /// <summary>
        /// Desktop action notification; the body is whatever data.SerializeOut writes.
        /// </summary>
        public override void Fire(BaseDesktopActionData data) {
            BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.RecvFireDesktopAction);
            data.SerializeOut(bw);
            plp.Send((MemoryStream) bw.BaseStream);
        }

        /// <summary>
        /// Collects host config ids that may stand for the client machine, checked in this order:
        /// the name the client sent, the session IP, the session host name, and the server's own
        /// machine name. The machine name is used when the session IP equals one of the server's
        /// addresses or is 127.0.0.1. AddHostCfgId keeps each id once, in the order it was found.
        /// For example, a loopback client whose server host is configured as id 7 yields just 7,
        /// even if both checks find it.
        /// </summary>
        public override List<uint> PossilbleHostCfgId {
            get {
                List<uint> ids = new List<uint>();
                // the client passes us its hostname if it can figure it out
                if(!String.IsNullOrEmpty(clientHostName)) {
                    HostCfg hostItem = IpcServer.Dats.HostsDat.GetItem(clientHostName);
                    if(hostItem != null) {
                        AddHostCfgId(ids, hostItem.Id);
                    }
                }
                // look at IP address and hostname.  These will usually identify the client on the SELTANIA server as having been monitored
                HostCfg item = IpcServer.Dats.HostsDat.GetItem(Session.IpAddress);
                if (item != null) {
                    AddHostCfgId(ids, item.Id);
                }
                item = IpcServer.Dats.HostsDat.GetItem(Session.HostName);
                if (item != null) {
                    AddHostCfgId(ids, item.Id);
                }
                // determine the local host name (machine name). Iterate over the SELTANIA server local IP addresses till
                // we find the one that matches the session IP address. If found, HostsDat should contain the machine name.
                IPAddress[] localIPs = Dns.GetHostAddresses(System.Environment.MachineName);
                foreach (IPAddress ip in localIPs) {
                    if (Session.IpAddress == ip.ToString()) {
                        item = IpcServer.Dats.HostsDat.GetItem(System.Environment.MachineName);
                        if (item != null) {
                            AddHostCfgId(ids, item.Id);
                        }
                    }
                }
                // if we were connected through 127.0.0.1 (loopback) add the SELTANIA server host too. If it is being monitored,
                // the client should receive notifications
                if (Session.IpAddress == "127.0.0.1") {
                    item = IpcServer.Dats.HostsDat.GetItem(System.Environment.MachineName);
                    if (item != null) {
                        AddHostCfgId(ids, item.Id);
                    }
                }

                return ids;
            }
        }
        /// <summary>
        /// Linear Contains check; this keeps ids unique while preserving the order in which they
        /// were added.
        /// </summary>
        void AddHostCfgId(List<uint> ids, uint id) {
            if (!ids.Contains(id)) {
                ids.Add(id);
            }
        }

        /// <summary>
        /// These six wrappers bind the shared file handlers to fixed folders: sound files under
        /// SoundCfg.SoundDataPath and custom HTML templates under
        /// FileSystemHelper.CustomHtmlTemplatePath.
        /// </summary>
        private void GetSoundFiles() {
            GetFiles(SoundCfg.SoundDataPath);
        }

        private void AddSoundFile() {
            AddFile(SoundCfg.SoundDataPath);
        }

        private void DeleteSoundFile() {
            DeleteFile(SoundCfg.SoundDataPath);
        }

        private void GetHtmlTemplateFiles() {
            GetFiles(FileSystemHelper.CustomHtmlTemplatePath);
        }

        private void AddHtmlTemplateFile() {
            AddFile(FileSystemHelper.CustomHtmlTemplatePath);
        }

        private void DeleteHtmlTemplateFile() {
            DeleteFile(FileSystemHelper.CustomHtmlTemplatePath);
        }

        private void GetHtmlTemplateFile() {
            // request file
            bool isCustom = br.ReadBoolean();
            string fileName = br.ReadString();
            string completeFileName = GetFileNameInFolder(isCustom ? FileSystemHelper.CustomHtmlTemplatePath : FileSystemHelper.HtmlTemplatePath, fileName);
            // Reply layout: the file name as the client sent it (not the full path), the length as
            // Int32, then the raw bytes.
            BinaryWriter bw = GetBinaryWriter();
            bw.Write(fileName);
            using (FileStream s = new FileStream(completeFileName, FileMode.Open, FileAccess.Read)) {
                Int32 fileLength = (Int32)s.Length;
                bw.Write(fileLength);
                byte[] file = new byte[fileLength];
                s.Read(file, 0, file.Length);
                bw.Write(file, 0, file.Length);
            }
            plp.Send((MemoryStream) bw.BaseStream);
        }

        /// <summary>
        /// A missing folder is answered with a count of 0, the same as an empty folder. Only bare
        /// file names are sent, without paths or sizes.
        /// </summary>
        private void GetFiles(string path) {
            BinaryWriter bw = GetBinaryWriter();
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            if (dirInfo.Exists) {
                FileInfo[] files = dirInfo.GetFiles();
                bw.Write(files.Length);
                foreach(FileInfo x in files) {
                    bw.Write(x.Name);
                }
            } else {
                bw.Write(0);
            }
            plp.Send((MemoryStream) bw.BaseStream);
        }

        /// <summary>
        /// Reads name, Int32 length and bytes in that order, the same layout GetHtmlTemplateFile
        /// sends. The folder is created before the name is validated, so a rejected name can still
        /// leave a new empty folder. FileMode.Create overwrites an existing file with the same
        /// name.
        /// </summary>
        private void AddFile(string path) {
            string fileName = br.ReadString();
            int fileLength = br.ReadInt32();
            byte[] file = br.ReadBytes(fileLength);
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            if (!dirInfo.Exists) {
                dirInfo.Create();
            }
            fileName = GetFileNameInFolder(dirInfo.FullName, fileName);
            using(FileStream fs = CBFile.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None)) {
                fs.Write(file, 0, file.Length);
            }
            plp.Send(GetMemoryStream());
        }

        /// <summary>
        /// The name is confined to the folder before deleting. File.Delete does not throw for a
        /// file that does not exist, so the reply is sent in that case too.
        /// </summary>
        private void DeleteFile(string path) {
            string fileName = br.ReadString();
            fileName = GetFileNameInFolder(path, fileName);
            File.Delete(fileName);
            plp.Send(GetMemoryStream());
        }

        /// <summary>
        /// Resolves both the folder (with a trailing backslash) and the combined path, then accepts
        /// only paths strictly inside the folder, comparing case-insensitively. For example, with
        /// folder D:\Sounds, "a.wav" gives D:\Sounds\a.wav and is accepted. "..\a.wav" resolves to
        /// D:\a.wav and fails the prefix test. An empty name resolves to the folder itself and
        /// fails the length test. Subfolder names such as "x\a.wav" are accepted.
        /// </summary>
        private static string GetFileNameInFolder(string folder, string fileName) {
            string baseFull = Path.GetFullPath(folder + @"\");
            string full = Path.GetFullPath(folder + @"\" + fileName);
            if (full.Length <= baseFull.Length || !full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase)) {
                throw new ArgumentException($"Invalid file name: {fileName}");
            }
            return full;
        }

        #endregion // Actions

        #region "Status"
        /// <summary>
        /// Combines every enabled host, auto configurator and report into one level, ordered Ok,
        /// Signal, Alert, Rearm. A host Warning raises the level to Signal, Error to Alert, and
        /// Critical to Rearm; any auto configurator or report in Error raises it to Rearm. Each
        /// step fires only if the level is still below its target, so the message kept comes from
        /// the first item that reached the final level. For example, hosts in Warning, Error and
        /// Error give Alert with the first Error host's message.
        /// </summary>
        public void GetGlobalState() {
            try {
                GlobalStates state = GlobalStates.Ok;
                string message = null;
                int errorCount = 0;
                foreach (HostCfg host in IpcServer.Dats.HostsDat.Items) {
                    if(host.EnableDisableCfg.Enabled) {
                        HostState hostState = host.GetMonitorState();
                        // Only monitor states ordered above Unknown are counted. A state above
                        // Unknown that is not one of the three cases below increases errorCount
                        // but leaves the level unchanged.
                        if(hostState.MonitorState > MonitorStates.Unknown) {
                            errorCount += 1;
                            switch (hostState.MonitorState) {
                                case MonitorStates.Warning:
                                    if(state == GlobalStates.Ok) {
                                        state = GlobalStates.Signal;
                                        message = hostState.Message;
                                    }
                                    break;
                                case MonitorStates.Error:
                                    if(state <= GlobalStates.Signal) {
                                        state = GlobalStates.Alert;
                                        message = hostState.Message;
                                    }
                                    break;
                                case MonitorStates.Critical:
                                    if(state <= GlobalStates.Alert) {
                                        state = GlobalStates.Rearm;
                                        message = hostState.Message;
                                    }
                                    break;
                            }
                        }
                    }
                }
                foreach (AutoConfigCfg autoConfigCfg in IpcServer.Dats.AutoConfigsDat.Items) {
                    if(autoConfigCfg.EnableDisableCfg.Enabled) {
                        AutoConfigStateDat autoConfigStateDat = SystemStatus.GetState(autoConfigCfg);
                        if(autoConfigStateDat.AutoConfigState == AutoConfigStates.Error) {
                            errorCount += 1;
                            if(state <= GlobalStates.Alert) {
                                state = GlobalStates.Rearm;
                                message = autoConfigStateDat.Message;
                            }
                        }
                    }
                }
                foreach (ReportCfg reportCfg in IpcServer.Dats.ReportsDat.Items) {
                    if (reportCfg.EnableDisableCfg.Enabled) {
                        ReportStateDat reportStateDat = SystemStatus.GetState(reportCfg);
                        if (reportStateDat.ReportState == ReportStates.Error) {
                            errorCount += 1;
                            if (state <= GlobalStates.Alert) {
                                state = GlobalStates.Rearm;
                                message = reportStateDat.Message;
                            }
                        }
                    }
                } 
                BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.RecvGlobalState, commandId);
                bw.Write((byte) state);
                // Replaced with an empty string because BinaryWriter.Write(string) throws on null.
                if (message == null) {
                    message = String.Empty;
                }
                bw.Write(message);
                plp.Send((MemoryStream) bw.BaseStream);
            } catch (Exception e) {
                SendError(commandId, e);
            }
        }

        void GetHostState() {
            try {
                HostCfg hostCfg = GetHostCfg();
                HostState state = hostCfg.GetMonitorState();
                BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.RecvHostState, commandId);
                // Reply is the host's state as one byte, then its message.
                bw.Write((byte) state.MonitorState);
                bw.Write(state.Message);
                plp.Send((MemoryStream) bw.BaseStream);
                // The debug line is built only when debug logging is on, so the interpolated
                // string is skipped otherwise.
                if (Logger.LogDebug) {
                    Status(Priority.Debug, $"Sent HostState.  Host: {hostCfg.Host}");
                }
            } catch (Exception e) {
                SendError(commandId, e);
            }
        }

        void GetHostGroupStates() {
            try {
                HostGroupCfg hostGroupCfg = GetHostGroupCfg();
                // Reply layout: host count as Int32, then for each host in the group its id, its
                // state byte and its message.
                BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.RecvHostGroupListStates, commandId);
                List<HostCfg> machines = IpcServer.Dats.HostsDat.GetHostGroupItems(hostGroupCfg.Id);
                bw.Write(machines.Count);
                foreach(HostCfg host in machines) {
                    HostState state = host.GetMonitorState();
                    bw.Write(host.Id);
                    bw.Write((byte)state.MonitorState);
                    bw.Write(state.Message);
                }
                plp.Send((MemoryStream) bw.BaseStream);
                if (Logger.LogDebug) {
                    Status(Priority.Debug, $"Sent host states.  Host Group: {hostGroupCfg.Name}");
                }
            } catch (Exception e) {
                SendError(commandId, e);
            }
        }

        public void GetTemplateGroupStates() {
            try {
                TemplateGroupCfg templateGroupCfg = GetTemplateGroupCfg();
                BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.RecvGroupListStates, commandId);
                // Hosts come from the host and template group link data; the reply uses the same
                // per-host layout as the host group reply.
                List<HostCfg> hosts = IpcServer.Dats.HostTemplateGroupLinksDat.GetAssignedHosts(templateGroupCfg);
                bw.Write(hosts.Count);
                foreach (HostCfg host in hosts) {
                    HostState state = host.GetMonitorState();
                    bw.Write(host.Id);
                    bw.Write((byte)state.MonitorState);
                    bw.Write(state.Message);
                }
                plp.Send((MemoryStream) bw.BaseStream);
                if (Logger.LogDebug) {
                    Status(Priority.Debug, $"Sent host states.  Template Group: {templateGroupCfg.Name}");
                }
            } catch (Exception e) {
                SendError(commandId, e);
            }
        }

        public void GetTemplateStates() {
            try {
                TemplateCfg templateCfg = GetTemplateCfg();
                // Assignments are loaded first so that AssignedHostsCfgs is filled before it is
                // counted and walked.
                templateCfg.LoadHostAssignments();
                BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.RecvHostListStates, commandId);
                bw.Write(templateCfg.AssignedHostsCfgs.Count);
                foreach (HostCfg host in templateCfg.AssignedHostsCfgs) {
                    HostState state = host.GetMonitorState();
                    bw.Write(host.Id);
                    bw.Write((byte)state.MonitorState);
                    bw.Write(state.Message);
                }
                plp.Send((MemoryStream) bw.BaseStream);
                if (Logger.LogDebug) {
                    Status(Priority.Debug, $"Sent host states.  Template: {templateCfg.Name}");
                }
            } catch (Exception e) {
                SendError(commandId, e);
            }
        }

        public void GetMonitorStates() {
            try {
                HostCfg hostCfg = GetHostCfg();
                BinaryWriter bw = GetBinaryWriter((ushort) SmpCommands.RecvMonitorListStates, commandId);
                // Reply layout: template count, then for each template in the host's assigned tree
                // its id, its state byte and its message.
                List<TemplateCfg> templates = hostCfg.GetAssignedTemplateTree();
                bw.Write(templates.Count);
                foreach(TemplateCfg templateCfg in templates) {
                    MonitorStates state;
                    string message;
                    HostTemplateContainer htc = new HostTemplateContainer(hostCfg, templateCfg);
                    // A template counts as off if it is not Enabled or if Disabled is set. It is
                    // then reported as Unknown with EnabledStateString, and its monitor state is
                    // never read.
                    if (!htc.TemplateCfg.EnableDisableCfg.Enabled || htc.TemplateCfg.EnableDisableCfg.Disabled) {
                        state = MonitorStates.Unknown;
                        message = htc.TemplateCfg.EnableDisableCfg.EnabledStateString;
                    } else {
                        BaseMonitorStateDat monitorStateDat = TemplateFactory.GetState(hostCfg, templateCfg);
                        state = monitorStateDat.MonitorState;
                        message = monitorStateDat.TriggerMessage;
                    }
                    // Both branches can give a null message, so it is replaced with an empty
                    // string before writing, because BinaryWriter rejects null strings.
                    if (message == null) {
                        message = string.Empty;
                    }
                    bw.Write(templateCfg.Id);
                    bw.Write((byte)state);
                    bw.Write(message);
                }
                plp.Send((MemoryStream) bw.BaseStream);
                if (Logger.LogDebug) {
                    Status(Priority.Debug, $"Sent monitor states.  Host: {hostCfg.Name}");
                }
            } catch (Exception e) {
                SendError(commandId, e);
            }
        }
        #endregion // Status
    }
}
