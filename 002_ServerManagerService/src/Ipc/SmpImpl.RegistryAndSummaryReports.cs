/*
 * Serves one client connection's requests for process, event log, disk, registry, dashboard and
 * report data. Each handler reads its arguments from the shared request reader `br` and does its
 * work. It answers through a writer from `GetBinaryWriter`, sent by `plp.Send` or `Send`. Slow
 * handlers (registry search, data provider stats, verbose and error reports) are put on the thread
 * pool. They first copy `command` and `commandId` into an object array, so the worker answers the
 * request that started it. While a report or monitor runs for a client, it is listed in
 * `executingReports` or `executingMonitors` under its `commandId`, and removed in a `finally`
 * block.
 */
using System;
using System.Data;

using Microsoft.Win32.SafeHandles;

using System.DirectoryServices.AccountManagement;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Xml.Serialization;

using System.Collections.Generic;
using System.Management;

using ServerManager.Lib;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Protocols.Plp;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Wmi.Win32Process;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Registry;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Data;
using ServerManager.Lib.Email;
using ServerManager.Lib.Snmp;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Service.Ipc
{
    public partial class SmpImpl : BaseSmp, IClientObserver, IClientObserverEx
    {
        /// <summary>
        /// Reads the host and a process name, looks the process up over WMI, and replies with four
        /// fields in a fixed order: processor percent as one byte, working set size, thread count
        /// and handle count. The client must read them in that same order.
        /// </summary>
        private void GetProcessResources()
        {
            HostCfg hostCfg = GetHostCfg();
            String processName = br.ReadString();

            ManagementScope scope = WmiHelper.GetManagementScope(hostCfg);
            // Connecting here makes a failed WMI connection throw before any process lookup
            // starts.
            scope.Connect();

            Process process = ProcessHelper.GetProcess(scope, processName, true);
            ProcessItem item = ProcessHelper.GetProcessItem(scope, process, true);

            BinaryWriter bw = GetBinaryWriter();
            // The cast puts processor time on the wire as a single byte, so the client reads one
            // byte for it, not the width of the source property.
            bw.Write((byte)item.PercentProcessorTime);
            bw.Write(process.WorkingSetSize);
            bw.Write(process.ThreadCount);
            bw.Write(process.HandleCount);

            plp.Send((MemoryStream)bw.BaseStream);
        }

        /// <summary>
        /// This handler resolves the host with the `GetHostCfg(IpcServer.Dats, br)` overload. The
        /// `EventLogProperties` built from the host and log name then writes its own reply body.
        /// </summary>
        private void GetEventLogProperties()
        {
            HostCfg hostCfg = GetHostCfg(IpcServer.Dats, br);
            String eventLog = br.ReadString();
            EventLogProperties item = new EventLogProperties(hostCfg, eventLog);

            BinaryWriter bw = GetBinaryWriter();
            item.SerializeOut(bw);
            plp.Send((MemoryStream)bw.BaseStream);
        }

        private void GetDiskSpace()
        {
            HostCfg hostCfg = GetHostCfg();
            String driveLetter = br.ReadString();

            // The lookup runs under impersonation built from the host settings. Leaving the
            // `using` block, by the `return` or by falling through to the throw below, disposes
            // the impersonation first.
            using (ServerManager.Lib.Security.Impersonation cimp = new ServerManager.Lib.Security.Impersonation(hostCfg))
            {
                ServerManager.Lib.Templates.DiskMonitors.DiskSpace.NetNameCfg diskMonitorCfg = new ServerManager.Lib.Templates.DiskMonitors.DiskSpace.NetNameCfg(IpcServer.Dats, driveLetter);

                List<MyDriveInfo> nets = diskMonitorCfg.GetConfiguredNetNames(hostCfg, true, null, null);
                // An empty list falls out of the block to the "Disk not found." exception, so a
                // reply is sent only when at least one drive matched.
                if (nets.Count > 0)
                {
                    BinaryWriter bw = GetBinaryWriter(command, commandId);
                    // The client reads a 16-bit count first, then that many serialized drive
                    // entries.
                    bw.Write((ushort)nets.Count);
                    foreach (MyDriveInfo ni in nets)
                    {
                        ni.SerializeToPacket(bw);
                    }
                    plp.Send((MemoryStream)bw.BaseStream);
                    return;
                }
            }

            throw new Exception("Disk not found.");
        }

        /// <summary>
        /// Reads the host, the log name and an install flag, in that order. The new watcher is
        /// given this session as its observer, so its entries come back through
        /// `OnEventLogEntryReceived`.
        /// </summary>
        private void SubscribeToEventLog()
        {
            HostCfg hostCfg = GetHostCfg();
            String logName = br.ReadString();
            bool install = br.ReadBoolean();

            Status(Priority.Notice, String.Format("Subscribing to the '{0}\\{1}' Event Log...", hostCfg.Host, logName));

            EventLogWatcher ew = new EventLogWatcher(hostCfg, logName, install, this);
            // The list is locked because `UnSubscribeFromEventLog` enumerates and removes from it
            // under the same lock.
            lock (eventLogWatchers)
            {
                eventLogWatchers.Add(ew);
            }

            // An empty stream acknowledges the subscription. Entries arrive later as separate
            // unsolicited pushes.
            plp.Send(GetMemoryStream());
        }

        /// <summary>
        /// Callback for the watchers created in `SubscribeToEventLog`, which were given this
        /// session as their observer.
        /// </summary>
        public void OnEventLogEntryReceived(HostCfg hostCfg, CBEventLogEntry e)
        {
            // An unsolicited push with command 1905 and commandId 0, because it answers no
            // particular request. The payload is the host id, the log name, the .elf version the
            // entry is written at and then the entry, as the client's RecvEventLogEntry reads it.
            BinaryWriter bw = GetBinaryWriter((ushort)SmpCommands.RecvEventLogEntry, 0);
            bw.Write(hostCfg.Id);
            bw.Write(e.Log);
            bw.Write((byte)ServerManager.Lib.LogRepository.FileSystem.ELFVersion.Version_6);
            e.SerializeOut(bw);

            plp.Send((MemoryStream)bw.BaseStream);
        }

        /// <summary>
        /// Stops every watcher whose host id and log name both match. If the same log was
        /// subscribed twice, both watchers are closed and removed.
        /// </summary>
        private void UnSubscribeFromEventLog()
        {
            HostCfg hostCfg = GetHostCfg();
            String logName = br.ReadString();

            lock (eventLogWatchers)
            {
                // Looping over a `ToArray` copy lets `Remove` change the list without breaking the
                // enumeration.
                foreach (EventLogWatcher ew in eventLogWatchers.ToArray())
                {
                    if (ew.HostCfg.Id == hostCfg.Id &&
                        ew.LogName == logName)
                    {
                        // The watcher is told to close before it leaves the list, so no matching
                        // watcher stays in the list unclosed.
                        ew.SignalClose();
                        eventLogWatchers.Remove(ew);

                        Status(Priority.Notice, String.Format("Unsubscribed from the '{0}\\{1}' Event Log.", hostCfg.Host, logName));
                    }
                }
            }
        }

        /// <summary>
        /// The registry handlers share one pattern: read the host and key path, optionally log, act
        /// through the root default WMI scope for that host, then reply. Writes reply with an empty
        /// body as an acknowledgement.
        /// </summary>
        private void CreateRegistryKey()
        {
            HostCfg hostCfg = GetHostCfg();
            String subKeyPath = br.ReadString();

            // The check keeps the debug string from being formatted at all when debug logging is
            // off.
            if (Logger.LogDebug)
            {
                Status(Priority.Debug, String.Format("CreateRegistryKey: {0}\\{1}", hostCfg, subKeyPath));
            }

            RegistryHelper.CreateKey(Program.WindowsService.GetRootDefaultManagementScope(hostCfg), subKeyPath);

            Send(GetBinaryWriter());
        }

        private void DeleteRegistryKey()
        {
            HostCfg hostCfg = GetHostCfg();
            String subKeyPath = br.ReadString();

            if (Logger.LogDebug)
            {
                Status(Priority.Debug, String.Format("DeleteRegistryKey: {0}\\{1}", hostCfg, subKeyPath));
            }

            RegistryHelper.DeleteKey(Program.WindowsService.GetRootDefaultManagementScope(hostCfg), subKeyPath);

            Send(GetBinaryWriter());
        }

        private void DeleteRegistryValues()
        {
            HostCfg hostCfg = GetHostCfg();
            String subKeyPath = br.ReadString();
            // The value names follow the key path in the request. All named values under that one
            // key are deleted in a single call.
            String[] valueNames = br.ReadStrings();

            if (Logger.LogDebug)
            {
                Status(Priority.Debug, String.Format("DeleteRegistryValues: {0}\\{1}", hostCfg, subKeyPath));
            }

            RegistryHelper.DeleteValues(Program.WindowsService.GetRootDefaultManagementScope(hostCfg), subKeyPath, valueNames);

            Send(GetBinaryWriter());
        }

        private void GetRegistryKeys()
        {
            HostCfg hostCfg = GetHostCfg();
            String subKeyPath = br.ReadString();

            if (Logger.LogDebug)
            {
                Status(Priority.Debug, String.Format("GetRegistryKeys: {0}\\{1}", hostCfg, subKeyPath));
            }

            String[] keys = RegistryHelper.EnumerateKeys(Program.WindowsService.GetRootDefaultManagementScope(hostCfg), subKeyPath);

            BinaryWriter bw = GetBinaryWriter(command, commandId);
            // The subkey names go back as a string array, written with `WriteStrings`.
            bw.WriteStrings(keys);

            plp.Send((MemoryStream)bw.BaseStream);
        }

        private void GetRegistryKeyAttributes()
        {
            HostCfg hostCfg = GetHostCfg();
            String subKeyPath = br.ReadString();

            if (Logger.LogDebug)
            {
                Status(Priority.Debug, String.Format("GetRegistryKeyAttributes: {0}\\{1}", hostCfg, subKeyPath));
            }

            RegistryAttribute[] attributes = RegistryHelper.EnumerateValues(Program.WindowsService.GetRootDefaultManagementScope(hostCfg), subKeyPath);

            BinaryWriter bw = GetBinaryWriter(command, commandId);
            // The attribute count is written as a 16-bit value, then each attribute serializes
            // itself.
            bw.Write((ushort)attributes.Length);
            foreach (RegistryAttribute att in attributes)
            {
                att.SerializeOut(bw);
            }

            plp.Send((MemoryStream)bw.BaseStream);
        }

        private void GetRegistryValue()
        {
            HostCfg hostCfg = GetHostCfg();
            String keyPath = br.ReadString();
            // The attribute that names the value is deserialized straight from `br` after the key
            // path. The client must write it in that order.
            RegistryAttribute attribute = new RegistryAttribute(br);

            if (Logger.LogDebug)
            {
                Status(Priority.Debug, String.Format("GetRegistryValue: {0}\\{1}\\{2}", hostCfg, keyPath, attribute.Name));
            }

            RegistryAttributeValue value = RegistryHelper.GetValue(Program.WindowsService.GetRootDefaultManagementScope(hostCfg), keyPath, attribute);

            BinaryWriter bw = GetBinaryWriter();
            value.SerializeOut(bw);

            Send(bw);
        }

        private void GetRegistryValues()
        {
            HostCfg hostCfg = GetHostCfg();
            String keyPath = br.ReadString();

            if (Logger.LogDebug)
            {
                Status(Priority.Debug, String.Format("GetRegistryValues: {0}\\{1}", hostCfg, keyPath));
            }

            RegistryAttributeValue[] values = RegistryHelper.GetValues(Program.WindowsService.GetRootDefaultManagementScope(hostCfg), keyPath);

            BinaryWriter bw = GetBinaryWriter();
            // Unlike `GetRegistryKeyAttributes`, this count is a 32-bit int, so the client reads
            // four bytes before the values.
            bw.Write(values.Length);
            foreach (RegistryAttributeValue value in values)
            {
                value.SerializeOut(bw);
            }

            Send(bw);
        }

        private void SetRegistryValue()
        {
            HostCfg hostCfg = GetHostCfg();
            String keyPath = br.ReadString();
            // The value, including its `Attribute` whose name is logged below, is read from the
            // request body after the key path.
            RegistryAttributeValue value = new RegistryAttributeValue(br);

            if (Logger.LogDebug)
            {
                Status(Priority.Debug, String.Format("SetRegistryValue: {0}\\{1}\\{2}", hostCfg, keyPath, value.Attribute.Name));
            }

            RegistryHelper.SetValue(Program.WindowsService.GetRootDefaultManagementScope(hostCfg), keyPath, value);

            Send(GetBinaryWriter());
        }

        private void GetRegistryTree()
        {
            HostCfg hostCfg = GetHostCfg();
            String keyPath = br.ReadString();

            if (Logger.LogDebug)
            {
                Status(Priority.Debug, String.Format("GetRegistryTree: {0}\\{1}", hostCfg, keyPath));
            }

            // The whole tree under the key is built first and then serialized into the reply in
            // one piece.
            RegistryTree tree = RegistryHelper.GetRegistryTree(Program.WindowsService.GetRootDefaultManagementScope(hostCfg), keyPath);

            BinaryWriter bw = GetBinaryWriter();
            tree.SerializeOut(bw);

            Send(bw);
        }

        /// <summary>
        /// The search object is built from `br` on the request thread, and its `SearchInKeyPath` is
        /// usable right away. The request arguments are therefore taken before the work is queued.
        /// No reply is sent here; the worker answers later.
        /// </summary>
        private void SearchRegistry()
        {
            HostCfg hostCfg = GetHostCfg();
            ManagementScope scope = Program.WindowsService.GetRootDefaultManagementScope(hostCfg);
            RegistrySearchImpl rs = new RegistrySearchImpl(hostCfg, scope, br, this, commandId);

            if (Logger.LogDebug)
            {
                Status(Priority.Debug, String.Format("SearchRegistry: {0}\\{1}", hostCfg, rs.SearchInKeyPath));
            }

            // The `commandId` is boxed into the array now, so the worker replies under this
            // request's id even if the session moves on to other requests.
            ThreadPool.QueueUserWorkItem(new WaitCallback(SearchRegistry), new object[] { rs, commandId });
        }

        /// <summary>
        /// The inner catch reports a failure to the client under the request's id. The outer catch
        /// only logs what escapes, such as a failing `SendError`. If unpacking the array fails,
        /// `commandId` is still 0 and the error goes out with id 0.
        /// </summary>
        private void SearchRegistry(object userData)
        {
            try
            {
                ushort commandId = 0;

                try
                {
                    object[] ud = (object[])userData;
                    RegistrySearchImpl rs = (RegistrySearchImpl)ud[0];
                    commandId = (ushort)ud[1];

                    String path;
                    String hiveName;
                    RegistryTree tree = rs.Execute(out path, out hiveName);

                    // The reply is tagged with the `SEARCH_REGISTRY` constant, not a captured
                    // command. The tree is followed by the path and hive name that `Execute`
                    // returned.
                    BinaryWriter bw = GetBinaryWriter(WmiConstants.SEARCH_REGISTRY, commandId);
                    tree.SerializeOut(bw);
                    bw.WriteString(path);
                    bw.WriteString(hiveName);

                    Send(bw);
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        /// <summary>
        /// The subscribe and unsubscribe handlers below only forward to `statsWatcher` and log at
        /// debug level. None of them writes a reply.
        /// </summary>
        private void SubscribeToStats1()
        {
            statsWatcher.SubscribeToStats1();
            Status(Priority.Debug, "Client subscribed to dashboard stats.");
        }

        private void UnSubscribeFromStats1()
        {
            statsWatcher.UnSubscribeFromStats1();
            Status(Priority.Debug, "Client unsubscribed from dashboard stats.");
        }

        private void SubscribeToSyslogStats()
        {
            statsWatcher.SubscribeToSyslogStats();
            Status(Priority.Debug, "Client subscribed to Syslog server stats.");
        }

        private void UnSubscribeFromSyslogStats()
        {
            statsWatcher.UnSubscribeFromSyslogStats();
            Status(Priority.Debug, "Client unsubscribed from Syslog server stats.");
        }

        private void GetDataProviderStats()
        {
            // Only `commandId` is captured. The worker tags its reply with the fixed
            // `GET_DATA_PROVIDER_STATS` command.
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetDataProviderStats), new object[] { commandId });
        }

        private void GetDataProviderStats(object userData)
        {
            try
            {
                ushort commandId = 0;

                try
                {
                    commandId = (ushort)((object[])userData)[0];

                    BinaryWriter bw = GetBinaryWriter(ConfigConstants.GET_DATA_PROVIDER_STATS, commandId);

                    // The reply is a 32-bit count followed, for each data provider, by its id, its
                    // status and the reason text from `GetStatus`. For example, two providers give
                    // the count 2 and then two (id, status, reason) groups.
                    bw.Write(Program.WindowsService.Dats.DataProvidersDat.Items.Count);
                    foreach (DataProviderCfg cfg in Program.WindowsService.Dats.DataProvidersDat.Items)
                    {
                        bw.Write(cfg.Id);

                        String reason;
                        // `GetStatus` fills `reason` through its out parameter, so the status is
                        // written before the reason, and the client reads them in that order.
                        bw.Write(cfg.BaseCfg.GetStatus(out reason));
                        bw.Write(reason);
                    }

                    plp.Send((MemoryStream)bw.BaseStream);
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Like the stats subscriptions above, these forward to `statsWatcher` and send no reply.
        /// </summary>
        private void SubscribeToRunningMonitorList()
        {
            statsWatcher.SubscribeToRunningMonitorList();
            Status(Priority.Debug, "Client subscribed to running monitor list.");
        }

        private void UnSubscribeFromRunningMonitorList()
        {
            statsWatcher.UnSubscribeFromRunningMonitorList();
            Status(Priority.Debug, "Client unsubscribed from running monitor list.");
        }

        private void SubscribeToRunningReportList()
        {
            statsWatcher.SubscribeToRunningReportList();
            Status(Priority.Debug, "Client subscribed to running report list.");
        }

        private void UnSubscribeFromRunningReportList()
        {
            statsWatcher.UnSubscribeFromRunningReportList();
            Status(Priority.Debug, "Client unsubscribed from running report list.");
        }

        /// <summary>
        /// Writes a 32-bit count, then for each executing monitor: host id, template id, start time
        /// as ticks, the stop-signal flag and the schedule.
        /// </summary>
        private void GetRunningMonitorList()
        {
            BinaryWriter bw = GetBinaryWriter();

            // `ExecutingMonitors` is read once into an array, so the count written and the entries
            // that follow come from the same array.
            BaseMonitor[] monitors = Program.WindowsService.ExecutingMonitors;

            bw.Write(monitors.Length);
            foreach (BaseMonitor monitor in monitors)
            {
                bw.Write(monitor.HostCfg.Id);
                bw.Write(monitor.TemplateCfg.Id);
                // Start time travels as a 64-bit tick count, from which the client can rebuild the
                // `DateTime`.
                bw.Write(monitor.StartTime.Ticks);
                bw.Write(monitor.SignaledToStop);
                bw.Write(monitor.Schedule);
            }

            Send(bw);
        }

        /// <summary>
        /// Uses the same layout as the monitor list, minus the host id. Start time and stop flag
        /// come from the report's `BaseCfg`.
        /// </summary>
        private void GetRunningReportList()
        {
            BinaryWriter bw = GetBinaryWriter();

            ReportCfg[] reports = Program.WindowsService.ExecutingReports;

            bw.Write(reports.Length);
            foreach (ReportCfg rpt in reports)
            {
                bw.Write(rpt.Id);
                bw.Write(rpt.BaseCfg.StartTime.Ticks);
                bw.Write(rpt.BaseCfg.SignaledToStop);
                bw.Write(rpt.Schedule);
            }

            Send(bw);
        }

        /// <summary>
        /// Reads the host and then the template from the request. It passes them to the service's
        /// stop signal and writes no reply of its own.
        /// </summary>
        private void SignalMonitorToStop()
        {
            HostCfg hostCfg = GetHostCfg();
            TemplateCfg monitorCfg = GetTemplateCfg();

            Program.WindowsService.SignalMonitorToStop(hostCfg, monitorCfg);
        }

        private void SignalReportToStop()
        {
            ReportCfg rpt = GetReportCfg();

            Program.WindowsService.SignalReportToStop(rpt);
        }

        /// <summary>
        /// Answers from cached results without running the report. A saved report whose `BaseCfg`
        /// is not a summary report is rejected, with both its type and the command in the message.
        /// </summary>
        private void GetSummaryReport()
        {
            ReportCfg rpt = GetReportCfg();

            SummaryReportCfg srCfg = rpt.BaseCfg as SummaryReportCfg;
            if (srCfg == null)
            {
                throw new Exception(String.Format("Invalid report type.  Expected: SummaryReportCfg.  Actual: {0}  Command: {1}", rpt.BaseCfg.Type, command));
            }

            SendCachedSummaryReportItems(srCfg.GetCachedResults());
        }

        /// <summary>
        /// The report settings are resolved on the request thread. The worker gets the report, the
        /// command and the id in that array order.
        /// </summary>
        private void GetSummaryReportVerbose()
        {
            ReportCfg rpt = GetReportCfg();
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetSummaryReportVerbose), new object[] { rpt, command, commandId });
        }

        /// <summary>
        /// Unpacks the array in the order `GetSummaryReportVerbose()` packed it. It runs the
        /// summary report and returns fresh results under the original command and id. Errors go
        /// back as an error reply under that id.
        /// </summary>
        private void GetSummaryReportVerbose(object userData)
        {
            try
            {
                ushort command;
                ushort commandId = 0;

                try
                {
                    object[] ud = (object[])userData;
                    ReportCfg rpt = (ReportCfg)ud[0];
                    command = (ushort)ud[1];
                    commandId = (ushort)ud[2];

                    SummaryReportCfg srCfg = rpt.BaseCfg as SummaryReportCfg;
                    if (srCfg == null)
                    {
                        throw new Exception(String.Format("Invalid report type.  Expected: SummaryReportCfg.  Actual: {0}  Command: {1}", rpt.BaseCfg.Type, command));
                    }

                    // While `Execute` runs, the report is listed under this `commandId`. The
                    // `finally` removes it whether execution succeeds or throws.
                    lock (executingReports)
                    {
                        executingReports.Add(commandId, rpt);
                    }

                    try
                    {
                        // `Execute` is given the id and this session. The results are written with
                        // `SerializeToPacket`, unlike the cached path, which uses `SerializeOut`.
                        SendSummaryReportItems(command, commandId, srCfg.Execute(commandId, this));
                    }
                    finally
                    {
                        lock (executingReports)
                        {
                            executingReports.Remove(commandId);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Unlike `GetSummaryReport`, the report settings come from the request body rather than
        /// from a saved report. This lets the client query a report that is not stored.
        /// </summary>
        private void GetTempSummaryReport()
        {
            ReportCfg rpt = new ReportCfg(IpcServer.Dats, br, true, true);

            SummaryReportCfg srCfg = rpt.BaseCfg as SummaryReportCfg;
            if (srCfg == null)
            {
                throw new Exception(String.Format("Invalid report type.  Expected: SummaryReportCfg.  Actual: {0}  Command: {1}", rpt.BaseCfg.Type, command));
            }

            SendCachedSummaryReportItems(srCfg.GetCachedResults());
        }

        /// <summary>
        /// The temporary report is deserialized here, before queuing, so `br` is read only on the
        /// request thread.
        /// </summary>
        private void GetTempSummaryReportVerbose()
        {
            ReportCfg rpt = new ReportCfg(IpcServer.Dats, br, true, true);
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetTempSummaryReportVerbose), new object[] { rpt, command, commandId });
        }

        /// <summary>
        /// Same flow as the saved-report worker: check the type, register under `commandId`,
        /// execute, unregister in `finally`, then send or report the error.
        /// </summary>
        private void GetTempSummaryReportVerbose(object userData)
        {
            try
            {
                ushort command;
                ushort commandId = 0;

                try
                {
                    object[] ud = (object[])userData;
                    ReportCfg rpt = (ReportCfg)ud[0];
                    command = (ushort)ud[1];
                    commandId = (ushort)ud[2];

                    SummaryReportCfg srCfg = rpt.BaseCfg as SummaryReportCfg;
                    if (srCfg == null)
                    {
                        throw new Exception(String.Format("Invalid report type.  Expected: SummaryReportCfg.  Actual: {0}  Command: {1}", rpt.BaseCfg.Type, command));
                    }

                    lock (executingReports)
                    {
                        executingReports.Add(commandId, rpt);
                    }

                    try
                    {
                        SendSummaryReportItems(command, commandId, srCfg.Execute(commandId, this));
                    }
                    finally
                    {
                        lock (executingReports)
                        {
                            executingReports.Remove(commandId);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Builds a report in memory whose `BaseCfg` is a new `ErrorReportCfg` tied back to that
        /// report. It replies with the error report's cached results.
        /// </summary>
        private void GetErrorReport()
        {
            ReportCfg reportCfg = new ReportCfg(IpcServer.Dats);
            ErrorReportCfg errorReportCfg = new ErrorReportCfg(reportCfg);
            reportCfg.BaseCfg = errorReportCfg;
            reportCfg.Name = "Error Report";

            SendCachedSummaryReportItems(errorReportCfg.GetCachedResults());
        }

        private void RefreshErrorReport()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(RefreshErrorReport), new object[] { command, commandId });
        }

        /// <summary>
        /// Reruns the monitors behind the cached error report results and sends the filtered list.
        /// Progress goes to the client as status messages under this `commandId`.
        /// </summary>
        private void RefreshErrorReport(object userData)
        {
            try
            {
                ushort command;
                ushort commandId = 0;

                try
                {
                    object[] ud = (object[])userData;
                    command = (ushort)ud[0];
                    commandId = (ushort)ud[1];

                    ReportCfg reportCfg = new ReportCfg(IpcServer.Dats);
                    ErrorReportCfg errorReportCfg = new ErrorReportCfg(reportCfg);
                    reportCfg.BaseCfg = errorReportCfg;
                    reportCfg.Name = "Error Report";

                    ClientStatus(Priority.Notice, "Loading monitor results...", commandId);

                    List<SummaryReportItem> srItems = errorReportCfg.GetCachedResults();

                    // The count in this message is taken before any skipping, so it includes items
                    // that will be skipped below.
                    ClientStatus(Priority.Notice, String.Format("Executing '{0}' triggered monitors...", srItems.Count), commandId);

                    foreach (SummaryReportItem it in srItems)
                    {
                        // Templates that cannot run on demand are skipped with a status message.
                        // Their cached result stays in the list.
                        if (!it.TemplateCfg.BaseCfg.SupportsReportExecution)
                        {
                            ClientStatus(Priority.Notice, String.Format("Skipping '{0}'.  Template does not support on-demand execution.", it.Container), commandId);
                            continue;
                        }

                        try
                        {
                            // Each monitor is created for the item's host and template, with the
                            // current time. Its observer and `CommandId` route its progress to
                            // this client.
                            BaseMonitor monitor = TemplateFactory.CreateMonitor(it.HostCfg, it.TemplateCfg, DateTime.Now, null);
                            monitor.UIMonitorObserver = this;
                            monitor.CommandId = commandId;

                            ClientStatus(Priority.Notice, String.Format("Executing monitor (verbose).  Host: {0}  Template: {1}  User: {2}", monitor.HostCfg.Name, monitor.TemplateCfg.Name, userName), commandId);

                            lock (executingMonitors)
                            {
                                // The items run one after another, and each entry is removed in
                                // `finally` before the next item is added. So at most one monitor
                                // is registered under this id at a time.
                                executingMonitors.Add(commandId, monitor);
                            }

                            try
                            {
                                // A fresh result replaces the item's cached one. If execution
                                // throws, the item keeps its old result.
                                it.Result = monitor.Execute(false, true, false);

                                if (monitor.Canceled)
                                {
                                    // A canceled run is turned into an exception. The per-item
                                    // catch below reports it as a status message, and the loop
                                    // goes on to the next item.
                                    throw new Exception(CANCELED_MSG);
                                }
                            }
                            finally
                            {
                                lock (executingMonitors)
                                {
                                    executingMonitors.Remove(commandId);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ClientStatus(Priority.Error, ex.Message, commandId);
                        }
                    }

                    // Filtering runs after the rerun, so what is sent is chosen from the updated
                    // results rather than the cached ones.
                    srItems = errorReportCfg.FilterItems(srItems);

                    SendSummaryReportItems(command, commandId, srItems);
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Cached-result reply: `GetBinaryWriter()` with no arguments, a 32-bit count, then each
        /// item via `SerializeOut`. It runs on the request thread.
        /// </summary>
        private void SendCachedSummaryReportItems(List<SummaryReportItem> srItems)
        {
            BinaryWriter bw = GetBinaryWriter();

            bw.Write(srItems.Count);
            foreach (SummaryReportItem item in srItems)
            {
                item.SerializeOut(bw);
            }

            plp.Send((MemoryStream)bw.BaseStream);
        }

        /// <summary>
        /// Worker reply: it needs the captured command and id passed in explicitly, and it writes
        /// each item with `SerializeToPacket`.
        /// </summary>
        private void SendSummaryReportItems(ushort command, ushort commandId, List<SummaryReportItem> srItems)
        {
            BinaryWriter bw = GetBinaryWriter(command, commandId);

            bw.Write(srItems.Count);
            foreach (SummaryReportItem item in srItems)
            {
                item.SerializeToPacket(bw);
            }

            plp.Send((MemoryStream)bw.BaseStream);
        }

        /// <summary>
        /// Builds the host settings from the request body instead of looking up a saved host, so
        /// unsaved settings can be tested. The test's result text is both logged and returned to
        /// the client.
        /// </summary>
        private void TestSnmpClientCfg()
        {
            Status(Priority.Notice, "Testing SNMP client configuration...");

            HostCfg hostCfg = new HostCfg(IpcServer.Dats, br);
            String s = SnmpHelper.Test(hostCfg);

            Status(Priority.Notice, s);

            BinaryWriter bw = GetBinaryWriter();
            bw.Write(s);
            plp.Send((MemoryStream)bw.BaseStream);
        }

        private void TestEmailServerCfg()
        {
            // The mail settings in the request are read in the `EmailDat.VERSION_4` layout,
            // followed by the recipient string.
            EmailClientCfg emailClientCfg = new EmailClientCfg(EmailDat.VERSION_4, br);
            String emailRecipient = br.ReadString();

            // A missing or empty recipient ends the test before any address checking or sending.
            // The exception leaves this handler.
            if (String.IsNullOrEmpty(emailRecipient))
            {
                throw new Exception("No recipients specified.");
            }
            SmtpMail.ValidateEmailAddresses(emailRecipient);

            String message = "This is a test email.\r\n\r\nThis email was automatically generated by EvriVio Server Manager.\r\nInstallation location: {0}";
            // `{0}` is replaced with the name of the machine the service runs on.
            message = String.Format(message, System.Environment.MachineName);

            SmtpMail sm = new SmtpMail();
            // Setting this session as the mail's observer gives the mail sender a way back to this
            // client.
            sm.IClientObserverEx = this;
            sm.To = emailRecipient;
            sm.Subject = Application.ProductName + " - Test Email";
            sm.Message = message;

            sm.SendMail(emailClientCfg);

            // The empty acknowledgement is reached only if `SendMail` returns without throwing.
            plp.Send(GetMemoryStream());
        }

        /// <summary>
        /// The host settings come from the request body and are read on the request thread. The
        /// worker gets the host and `commandId` in the array, in that order.
        /// </summary>
        private void TestWindowsCredentials()
        {
            HostCfg hostCfg = new HostCfg(IpcServer.Dats, br);

            ThreadPool.QueueUserWorkItem(new WaitCallback(TestWindowsCredentials), new object[] { hostCfg, commandId });
        }
    }
}
