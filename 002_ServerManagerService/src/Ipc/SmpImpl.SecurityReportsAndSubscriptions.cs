/*
 * Serves a client session's security report requests and its live Syslog and SNMP trap
 * subscriptions. Each report request takes two steps: a parameterless method reads a ReportCfg
 * from br and queues a thread-pool worker with that report, the current command and the current
 * commandId. The worker runs the report, writes its results into a response from GetBinaryWriter
 * and sends it through plp, or sends an error instead. The Get...Cfg helpers each read one uint id
 * from br and resolve it against IpcServer.Dats. Subscriptions keep host ids in syslogWatchers and
 * snmpWatchers plus an 'all hosts' flag each, and OnSyslogEntryReceived forwards matching entries
 * to the client as unsolicited frames.
 */
using Microsoft.Win32;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using static ServerManager.Lib.Logging.SyslogServerHelper;
using ServerManager.Lib.Reports;
using ServerManager.Service.Licensing;
using ServerManager.Service.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

#region Backup Usings
using System.Security;
using System.Security.Cryptography;
#endregion

namespace ServerManager.Service.Ipc
{
    public partial class SmpImpl : BaseSmp, IClientObserver, IStatus, IClientObserverEx
    {
        /// <summary>
        /// Thread-pool worker for an account management report. userData holds the ReportCfg, then
        /// the request's command, which becomes the commandId local here, then the request's
        /// commandId, which becomes cancelId. The response is therefore framed with the request's
        /// command and tagged with its id, and that same id keys the running report in
        /// executingReports.
        /// </summary>
        private void GetAccountManagementEntries(object userData)
        {
            // The outer try catches anything SendError itself throws and logs it, because an
            // exception escaping a thread-pool callback would end the process.
            try
            {
                // Starts at 0 so that an error raised while unpacking userData is still sent,
                // under id 0, before the real id is known.
                ushort cancelId = 0;
                try
                {
                    object[] args = (object[])userData;
                    ReportCfg reportCfg = (ReportCfg)args[0];
                    ushort commandId = (ushort)args[1];
                    cancelId = (ushort)args[2];

                    Status(
                        Priority.Debug,
                        string.Format("Executing report (verbose).  Report: {0}  User: {1}", reportCfg.Name, userName));

                    // Lists the report as running for as long as it runs. Several report workers
                    // can run at once, and each adds and removes entries under this same lock.
                    lock (executingReports)
                        executingReports.Add(cancelId, reportCfg);
                    try
                    {
                        // The cast relies on the client having sent an account management report;
                        // a ReportCfg of any other kind throws InvalidCastException here, and the
                        // catch below turns it into an error reply.
                        var cfg = (ServerManager.Lib.Reports.LogMonitors.AccountManagement.AccountManagementReportCfg)reportCfg.BaseCfg;
                        cfg.Initialize(this, cancelId);
                        var entries = cfg.GetEntries();

                        // The response is the entry version, then the .elf version the entries'
                        // event log records are written at, then an int count followed by each
                        // entry, as the client's RecvAccountManagementReport reads them.
                        BinaryWriter bw = GetBinaryWriter(commandId, cancelId);
                        bw.Write(SmpConstants.AccountManagementEntryVersion);
                        bw.Write((byte)ServerManager.Lib.LogRepository.FileSystem.ELFVersion.Version_6);
                        bw.Write(entries.Length);
                        foreach (var item in entries)
                            item.SerializeOut(bw);
                        // The whole response is buffered in the MemoryStream behind bw and sent in
                        // one call after every entry is serialized, so a failure part way through
                        // sends an error rather than a partial list.
                        plp.Send((MemoryStream)bw.BaseStream);
                    }
                    finally
                    {
                        // This finally runs before the catch below, so the report is already
                        // unregistered when an error reply goes out, whether GetEntries succeeded
                        // or threw.
                        lock (executingReports)
                            executingReports.Remove(cancelId);
                    }

                }
                catch (Exception e)
                {
                    // cancelId holds the request's id if unpacking got that far, and 0 otherwise.
                    SendError(cancelId, e);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Runs on the request thread. The ReportCfg is read from br and the current command and
        /// commandId are copied into the work item now, so the worker depends only on these
        /// captured values and not on the session's fields.
        /// </summary>
        private void GetSecurityGroupManagementEntries()
        {
            ReportCfg reportCfg = new ReportCfg(IpcServer.Dats, br);

            ThreadPool.QueueUserWorkItem(
                new WaitCallback(GetSecurityGroupManagementEntries),
                new object[] { reportCfg, command, commandId });
        }

        /// <summary>
        /// Same flow as the account management worker, for security group management entries. The
        /// response holds SecurityGroupManagementEntryVersion, the Version_6 .elf byte, the entry
        /// count and then each entry.
        /// </summary>
        private void GetSecurityGroupManagementEntries(object userData)
        {
            try
            {
                ushort cancelId = 0;
                try
                {
                    object[] args = (object[])userData;
                    ReportCfg reportCfg = (ReportCfg)args[0];
                    ushort commandId = (ushort)args[1];
                    cancelId = (ushort)args[2];

                    Status(
                        Priority.Debug,
                        string.Format("Executing report (verbose).  Report: {0}  User: {1}", reportCfg.Name, userName));

                    lock (executingReports)
                        executingReports.Add(cancelId, reportCfg);
                    try
                    {
                        // A ReportCfg of another report kind fails this cast and is answered with
                        // an error reply.
                        var cfg = (ServerManager.Lib.Reports.LogMonitors.AccountManagement.SecurityGroupManagement.SecurityGroupManagementReportCfg)reportCfg.BaseCfg;
                        cfg.Initialize(this, cancelId);
                        var entries = cfg.GetEntries();

                        BinaryWriter bw = GetBinaryWriter(commandId, cancelId);
                        bw.Write(SmpConstants.SecurityGroupManagementEntryVersion);
                        bw.Write((byte)ServerManager.Lib.LogRepository.FileSystem.ELFVersion.Version_6);
                        // An empty result still sends the full header with a count of 0, so the
                        // client always receives a well-formed reply.
                        bw.Write(entries.Length);
                        foreach (var item in entries)
                            item.SerializeOut(bw);
                        plp.Send((MemoryStream)bw.BaseStream);
                    }
                    finally
                    {
                        lock (executingReports)
                            executingReports.Remove(cancelId);
                    }

                }
                catch (Exception e)
                {
                    SendError(cancelId, e);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Queues the new accounts report with the request's ReportCfg, command and id, in the
        /// order the worker unpacks them.
        /// </summary>
        private void GetNewAccountEntries()
        {
            ReportCfg reportCfg = new ReportCfg(IpcServer.Dats, br);

            ThreadPool.QueueUserWorkItem(
                new WaitCallback(GetNewAccountEntries),
                new object[] { reportCfg, command, commandId });
        }

        /// <summary>
        /// Worker for the new accounts report. Its layout matches the other entry reports, with
        /// NewAccountEntryVersion as the leading version.
        /// </summary>
        private void GetNewAccountEntries(object userData)
        {
            try
            {
                ushort cancelId = 0;
                try
                {
                    object[] args = (object[])userData;
                    ReportCfg reportCfg = (ReportCfg)args[0];
                    ushort commandId = (ushort)args[1];
                    cancelId = (ushort)args[2];

                    Status(
                        Priority.Debug,
                        string.Format("Executing report (verbose).  Report: {0}  User: {1}", reportCfg.Name, userName));

                    lock (executingReports)
                        executingReports.Add(cancelId, reportCfg);
                    try
                    {
                        // The cast fixes which report kind this command accepts; any other kind
                        // throws here before anything is registered or written.
                        var cfg = (ServerManager.Lib.Reports.LogMonitors.NewAccounts.NewAccountsReportCfg)reportCfg.BaseCfg;
                        cfg.Initialize(this, cancelId);
                        var entries = cfg.GetEntries();

                        BinaryWriter bw = GetBinaryWriter(commandId, cancelId);
                        bw.Write(SmpConstants.NewAccountEntryVersion);
                        bw.Write((byte)ServerManager.Lib.LogRepository.FileSystem.ELFVersion.Version_6);
                        bw.Write(entries.Length);
                        foreach (var item in entries)
                            item.SerializeOut(bw);
                        plp.Send((MemoryStream)bw.BaseStream);
                    }
                    finally
                    {
                        lock (executingReports)
                            executingReports.Remove(cancelId);
                    }

                }
                catch (Exception e)
                {
                    SendError(cancelId, e);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Queues the logon sessions report; the ReportCfg is read here on the request thread, not
        /// in the worker.
        /// </summary>
        private void GetLogonSessionEntries()
        {
            ReportCfg reportCfg = new ReportCfg(IpcServer.Dats, br);

            ThreadPool.QueueUserWorkItem(
                new WaitCallback(GetLogonSessionEntries),
                new object[] { reportCfg, command, commandId });
        }

        /// <summary>
        /// Worker for the logon sessions report. It writes LogonSessionEntryVersion, the .elf
        /// version byte, the count and the entries, and it unregisters the report whether or not it
        /// succeeds.
        /// </summary>
        private void GetLogonSessionEntries(object userData)
        {
            try
            {
                ushort cancelId = 0;
                try
                {
                    object[] args = (object[])userData;
                    ReportCfg reportCfg = (ReportCfg)args[0];
                    ushort commandId = (ushort)args[1];
                    cancelId = (ushort)args[2];

                    Status(
                        Priority.Debug,
                        string.Format("Executing report (verbose).  Report: {0}  User: {1}", reportCfg.Name, userName));

                    // The id comes from the request, so it identifies this run in executingReports
                    // until the finally removes it.
                    lock (executingReports)
                        executingReports.Add(cancelId, reportCfg);
                    try
                    {
                        var cfg = (ServerManager.Lib.Reports.LogMonitors.LogonSessions.LogonSessionsReportCfg)reportCfg.BaseCfg;
                        cfg.Initialize(this, cancelId);
                        var entries = cfg.GetEntries();

                        BinaryWriter bw = GetBinaryWriter(commandId, cancelId);
                        bw.Write(SmpConstants.LogonSessionEntryVersion);
                        bw.Write((byte)ServerManager.Lib.LogRepository.FileSystem.ELFVersion.Version_6);
                        bw.Write(entries.Length);
                        foreach (var item in entries)
                            item.SerializeOut(bw);
                        plp.Send((MemoryStream)bw.BaseStream);
                    }
                    finally
                    {
                        lock (executingReports)
                            executingReports.Remove(cancelId);
                    }

                }
                catch (Exception e)
                {
                    SendError(cancelId, e);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Queues the object access report the same way as the other security reports.
        /// </summary>
        private void GetObjectAccessEntries()
        {
            ReportCfg reportCfg = new ReportCfg(IpcServer.Dats, br);

            ThreadPool.QueueUserWorkItem(
                new WaitCallback(GetObjectAccessEntries),
                new object[] { reportCfg, command, commandId });
        }

        /// <summary>
        /// Worker for the object access report, led by ObjectAccessEntryVersion. The error path and
        /// the registration in executingReports match the other workers.
        /// </summary>
        private void GetObjectAccessEntries(object userData)
        {
            try
            {
                ushort cancelId = 0;
                try
                {
                    object[] args = (object[])userData;
                    ReportCfg reportCfg = (ReportCfg)args[0];
                    ushort commandId = (ushort)args[1];
                    cancelId = (ushort)args[2];

                    Status(
                        Priority.Debug,
                        string.Format("Executing report (verbose).  Report: {0}  User: {1}", reportCfg.Name, userName));

                    lock (executingReports)
                        executingReports.Add(cancelId, reportCfg);
                    try
                    {
                        // Casting to ObjectAccessReportCfg makes a mismatched report fail here
                        // instead of later during serialization.
                        var cfg = (ServerManager.Lib.Reports.LogMonitors.ObjectAccess.ObjectAccessReportCfg)reportCfg.BaseCfg;
                        cfg.Initialize(this, cancelId);
                        var entries = cfg.GetEntries();

                        BinaryWriter bw = GetBinaryWriter(commandId, cancelId);
                        bw.Write(SmpConstants.ObjectAccessEntryVersion);
                        bw.Write((byte)ServerManager.Lib.LogRepository.FileSystem.ELFVersion.Version_6);
                        bw.Write(entries.Length);
                        foreach (var item in entries)
                            item.SerializeOut(bw);
                        plp.Send((MemoryStream)bw.BaseStream);
                    }
                    finally
                    {
                        lock (executingReports)
                            executingReports.Remove(cancelId);
                    }

                }
                catch (Exception e)
                {
                    SendError(cancelId, e);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Queues the account lockout report. Its result is three lists rather than a single entry
        /// array.
        /// </summary>
        private void GetAccountLockout_AD_WMI_Report()
        {
            ReportCfg reportCfg = new ReportCfg(IpcServer.Dats, br);

            ThreadPool.QueueUserWorkItem(
                new WaitCallback(GetAccountLockout_AD_WMI_Report),
                new object[] { reportCfg, command, commandId });
        }

        /// <summary>
        /// Worker for the account lockout report. Unlike the entry reports, the response has no
        /// version header: it is three count-prefixed lists in a fixed order, domain items, then
        /// local items, then error items.
        /// </summary>
        private void GetAccountLockout_AD_WMI_Report(object userData)
        {
            try
            {
                ushort cancelId = 0;
                try
                {
                    object[] args = (object[])userData;
                    ReportCfg reportCfg = (ReportCfg)args[0];
                    ushort commandId = (ushort)args[1];
                    cancelId = (ushort)args[2];

                    Status(
                        Priority.Debug,
                        string.Format("Executing report (verbose).  Report: {0}  User: {1}", reportCfg.Name, userName));

                    lock (executingReports)
                        executingReports.Add(cancelId, reportCfg);
                    try
                    {
                        var cfg = (ServerManager.Lib.Reports.AccountLockout.AccountLockoutReportCfg)reportCfg.BaseCfg;
                        cfg.Initialize(this, cancelId);
                        var reportActionData = cfg.GetActionData();

                        BinaryWriter bw = GetBinaryWriter(commandId, cancelId);
                        // A null list and an empty list are written the same way, as a count of 0,
                        // so the client always reads three counts. For example, DomainItems with 2
                        // items, LocalItems null and ErrorItems with 1 item gives 2, two items, 0,
                        // 1, one item.
                        if (reportActionData.DomainItems==null || reportActionData.DomainItems.Count<=0)
                            bw.Write(0);
                        else
                        {
                            bw.Write(reportActionData.DomainItems.Count);
                            foreach (var item in reportActionData.DomainItems)
                                item.SerializeOut(bw);
                        }
                        if (reportActionData.LocalItems == null || reportActionData.LocalItems.Count <= 0)
                            bw.Write(0);
                        else
                        {
                            bw.Write(reportActionData.LocalItems.Count);
                            foreach (var item in reportActionData.LocalItems)
                                item.SerializeOut(bw);
                        }
                        if (reportActionData.ErrorItems== null || reportActionData.ErrorItems.Count <= 0)
                            bw.Write(0);
                        else
                        {
                            bw.Write(reportActionData.ErrorItems.Count);
                            foreach (var item in reportActionData.ErrorItems)
                                item.SerializeOut(bw);
                        }

                        plp.Send((MemoryStream)bw.BaseStream);
                    }
                    finally
                    {
                        lock (executingReports)
                            executingReports.Remove(cancelId);
                    }

                }
                catch (Exception e)
                {
                    SendError(cancelId, e);
                }
            }
            catch (Exception e)
            {
                Logger.LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Reads a uint host id from br. Id 0 means this machine: it is looked up by
        /// Environment.MachineName, and a HostCfg for that name is created when none is stored, so
        /// 0 always yields a host. Any other id must exist in HostsDat, or the request fails with
        /// an exception that names the command and the id.
        /// </summary>
        private HostCfg GetHostCfg()
        {
            uint hostId = br.ReadUInt32();
            HostCfg hostCfg;
            if (hostId == 0)
            {
                hostCfg = IpcServer.Dats.HostsDat.GetItem(Environment.MachineName);
                if (hostCfg == null)
                    hostCfg = new HostCfg(IpcServer.Dats, Environment.MachineName);
            }
            else
            {
                hostCfg = IpcServer.Dats.HostsDat.GetItem(hostId);
                if (hostCfg == null)
                    throw new Exception(string.Format("Invalid host.  Command: {0}  HostID: {1}", command, hostId));
            }
            return hostCfg;
        }

        /// <summary>
        /// Reads a host by name (as EventLogProperties and the event log property requests carry
        /// it). A name not stored yet gives an unsaved HostCfg of that name.
        /// </summary>
        private HostCfg GetHostCfg(Dats dats, BinaryReader br)
        {
            string host = br.ReadString();
            return dats.HostsDat.GetItem(host) ?? new HostCfg(dats, host);
        }

        /// <summary>
        /// Like GetHostCfg, except that id 0 returns null, which the subscribe and unsubscribe
        /// methods take as every host. A non-zero id that is not in HostsDat throws.
        /// </summary>
        private HostCfg GetOptionalHostCfg()
        {
            uint hostId = br.ReadUInt32();
            if (hostId == 0)
                return null;
            HostCfg hostCfg;
            if (hostId == 0)
            {
                hostCfg = IpcServer.Dats.HostsDat.GetItem(Environment.MachineName);
                if (hostCfg == null)
                    hostCfg = new HostCfg(IpcServer.Dats, Environment.MachineName);
            }
            else
            {
                hostCfg = IpcServer.Dats.HostsDat.GetItem(hostId);
                if (hostCfg == null)
                    throw new Exception(string.Format("Invalid host.  Command: {0}  HostID: {1}", command, hostId));
            }
            return hostCfg;
        }

        /// <summary>
        /// Each of these lookups consumes one uint id from br, so they must be called in the order
        /// the request writes its fields. An unknown id throws with the command and the id in the
        /// message.
        /// </summary>
        private Lib.Templates.TemplateCfg GetTemplateCfg()
        {
            uint t = br.ReadUInt32();
            Lib.Templates.TemplateCfg templateCfg = IpcServer.Dats.TemplatesDat.GetItem(t);
            if (templateCfg == null)
                throw new Exception(string.Format("Invalid template.  Command: {0}  TemplateID: {1}", command, t));
            return templateCfg;
        }

        private Lib.AutoConfigs.AutoConfigCfg GetAutoConfigCfg()
        {
            uint t = br.ReadUInt32();
            Lib.AutoConfigs.AutoConfigCfg autoConfigCfg = IpcServer.Dats.AutoConfigsDat.GetItem(t);
            if (autoConfigCfg == null)
                throw new Exception(string.Format("Invalid autoconfig.  Command: {0}  AutoConfigID: {1}", command, t));
            return autoConfigCfg;
        }

        private ReportCfg GetReportCfg()
        {
            uint t = br.ReadUInt32();
            ReportCfg reportCfg = IpcServer.Dats.ReportsDat.GetItem(t);
            if (reportCfg == null)
                throw new Exception(string.Format("Invalid report.  Command: {0}  ReportID: {1}", command, t));
            return reportCfg;
        }

        private Lib.Groups.HostGroupCfg GetHostGroupCfg()
        {
            uint t = br.ReadUInt32();
            // Because of the as cast, an id that exists but holds something other than a
            // HostGroupCfg is treated like a missing id and throws.
            Lib.Groups.HostGroupCfg groupCfg = IpcServer.Dats.HostGroupsDat.GetItem(t) as Lib.Groups.HostGroupCfg;
            if (groupCfg == null)
                throw new Exception(string.Format("Invalid host group.  Command: {0}  HostGroupID: {1}", command, t));
            return groupCfg;
        }

        private Lib.Groups.TemplateGroupCfg GetTemplateGroupCfg()
        {
            uint t = br.ReadUInt32();
            // Likewise, an item that is not a TemplateGroupCfg counts as not found.
            Lib.Groups.TemplateGroupCfg groupCfg = IpcServer.Dats.TemplateGroupsDat.GetItem(t) as Lib.Groups.TemplateGroupCfg;
            if (groupCfg == null)
                throw new Exception(string.Format("Invalid template group.  Command: {0}  TemplateGroupID: {1}", command, t));
            return groupCfg;
        }

        private DataProviderCfg GetDataProviderCfg()
        {
            uint t = br.ReadUInt32();
            DataProviderCfg dataProviderCfg = IpcServer.Dats.DataProvidersDat.GetItem(t);
            if (dataProviderCfg == null)
                throw new Exception(string.Format("Invalid data provider.  Command: {0}  DataProviderID: {1}", command, t));
            return dataProviderCfg;
        }

        /// <summary>
        /// Reads the date criteria from br, then calls UpdateTimes with DateTime.Now, the local
        /// time at which the request is read, before returning them.
        /// </summary>
        private DateCriteriaCfg GetDateCriteriaCfg()
        {
            var dateCriteriaData = new DateCriteriaCfg(br);
            dateCriteriaData.UpdateTimes(DateTime.Now);
            return dateCriteriaData;
        }

        /// <summary>
        /// Uses the commandId of the request being handled, so the message is tied to that request.
        /// </summary>
        public void ClientStatus(Priority pri, string msg)
        {
            ClientStatus(pri, msg, commandId);
        }

        /// <summary>
        /// This overload takes an explicit id and always uses Debug priority.
        /// </summary>
        private void ClientStatus(ushort commandId, string msg)
        {
            ClientStatus(Priority.Debug, msg, commandId);
        }

        /// <summary>
        /// Sends a FunctionLogMessageReceived frame right away, tagged with commandId so the client
        /// can match it to its request. Each call sends its own message.
        /// </summary>
        public void ClientStatus(Priority pri, string msg, ushort commandId)
        {
            var putMsgBw = GetBinaryWriter((ushort)SmpCommands.FunctionLogMessageReceived, commandId);
            FunctionLogMessage entry = new FunctionLogMessage(pri, msg);
            entry.SerializeOut(putMsgBw);
            plp.Send((MemoryStream)putMsgBw.BaseStream);
        }

        /// <summary>
        /// Tags the response with the commandId of the current request.
        /// </summary>
        public void ResponseReceived(string response)
        {
            ResponseReceived(commandId, response);
        }

        /// <summary>
        /// Echoes a protocol response to the client as a log message of type RequestReceived, under the
        /// given command id.
        /// </summary>
        public void ResponseReceived(ushort commandId, string response)
        {
            var putMsgBw = GetBinaryWriter((ushort)SmpCommands.FunctionLogMessageReceived, commandId);
            FunctionLogMessage entry = new FunctionLogMessage(LogMessageTypes.RequestReceived, response);
            entry.SerializeOut(putMsgBw);
            plp.Send((MemoryStream)putMsgBw.BaseStream);
        }

        /// <summary>
        /// Tags the request with the commandId of the current request.
        /// </summary>
        public void RequestSent(string request)
        {
            RequestSent(commandId, request);
        }

        /// <summary>
        /// Echoes an outgoing protocol request to the client as a log message of type RequestSent.
        /// </summary>
        public void RequestSent(ushort commandId, string request)
        {
            var putMsgBw = GetBinaryWriter((ushort)SmpCommands.FunctionLogMessageReceived, commandId);
            FunctionLogMessage entry = new FunctionLogMessage(LogMessageTypes.RequestSent, request);
            entry.SerializeOut(putMsgBw);
            plp.Send((MemoryStream)putMsgBw.BaseStream);
        }

        /// <summary>
        /// Reads an optional host id. A null host (id 0) subscribes to every Syslog entry through
        /// isSubscribedToSyslog; otherwise the host id is added to syslogWatchers. Subscribing
        /// twice to the same target throws ERR_ALREADY_SUBSCRIBED, and then the success reply below
        /// is never sent.
        /// </summary>
        private void SubscribeToSyslog()
        {
            HostCfg hostCfg = GetOptionalHostCfg();
            // This lock also guards isSubscribedToSyslog and is the same lock
            // OnSyslogEntryReceived takes, so an arriving entry never sees a half-updated
            // subscription.
            lock (syslogWatchers)
            {
                if (hostCfg == null)
                { //subscribing to ALL syslog events
                    if (!isSubscribedToSyslog)
                    {
                        // The handlers are attached before the flag is set; an entry delivered in
                        // between waits on the lock until both are done.
                        SubscribeToSyslogServer();
                        Status(
                            Priority.Info,
                            "Subscribed to all Syslog messages...");
                        isSubscribedToSyslog = true;
                    }
                    else
                        throw new Exception(Resources.ERR_ALREADY_SUBSCRIBED);
                }
                else
                {
                    if (!syslogWatchers.Contains(hostCfg.Id))
                    {
                        SubscribeToSyslogServer();
                        syslogWatchers.Add(hostCfg.Id);
                        Status(
                            Priority.Info,
                            string.Format("Subscribed to '{0}\\Syslog' messages...", hostCfg.Host));
                    }
                    else
                        throw new Exception(Resources.ERR_ALREADY_SUBSCRIBED);
                }
            }
            // Reached only when no exception was thrown, so this reply confirms the subscription.
            plp.Send(GetMemoryStream());
        }

        /// <summary>
        /// Reverses SubscribeToSyslog for the same target. Unsubscribing from something that is not
        /// subscribed throws ERR_NOT_FOUND.
        /// </summary>
        private void UnSubscribeFromSyslog()
        {
            HostCfg hostCfg = GetOptionalHostCfg();
            lock (syslogWatchers)
            {
                if (hostCfg == null)
                { //unsubscribing from ALL syslog events
                    if (isSubscribedToSyslog)
                    {
                        // UnSubscribeFromSyslogServer detaches only when syslogWatchers is empty,
                        // so per-host subscriptions keep the handlers attached after the all-hosts
                        // subscription is dropped.
                        UnSubscribeFromSyslogServer();
                        isSubscribedToSyslog = false;
                        Status(
                            Priority.Info,
                            "Unsubscribed from all Syslog messages.");
                    }
                    else
                        throw new Exception(Resources.ERR_NOT_FOUND);
                }
                else
                {
                    if (syslogWatchers.Contains(hostCfg.Id))
                    {
                        // The id is removed before the detach check so that the count test in
                        // UnSubscribeFromSyslogServer sees the last host gone. Watching host 5
                        // only, removing 5 leaves a count of 0 and the handlers detach; watching
                        // hosts 5 and 7, they stay.
                        syslogWatchers.Remove(hostCfg.Id);
                        // While the all-hosts subscription is active the handlers must stay
                        // attached, so they are detached only when it is off.
                        if (!isSubscribedToSyslog)
                            UnSubscribeFromSyslogServer();
                        Status(
                            Priority.Info,
                            string.Format("Unsubscribed from '{0}\\Syslog' messages.", hostCfg.Host));
                    }
                    else
                        throw new Exception(Resources.ERR_NOT_FOUND);
                }
            }
            plp.Send(GetMemoryStream());
        }

        /// <summary>
        /// Attaches the shared handler once each to the UDP and TCP Syslog servers. Each delegate
        /// is kept in a field so the same instance can be removed later, and the null checks stop a
        /// second subscription from attaching it again, which would forward each entry twice.
        /// </summary>
        private void SubscribeToSyslogServer()
        {
            if (onUdpSyslogEntryReceived == null)
            {
                onUdpSyslogEntryReceived = OnSyslogEntryReceived;
                IUdpSyslogServer.OnSyslogEntryReceived += onUdpSyslogEntryReceived;
            }
            if (onTcpSyslogEntryReceived == null)
            {
                onTcpSyslogEntryReceived = OnSyslogEntryReceived;
                ITcpSyslogServer.OnSyslogEntryReceived += onTcpSyslogEntryReceived;
            }
        }

        /// <summary>
        /// Checks only the host list; whether the all-hosts flag allows detaching is decided by the
        /// callers. Each field is cleared after removal so a later subscribe attaches again.
        /// </summary>
        private void UnSubscribeFromSyslogServer()
        {
            if (syslogWatchers.Count == 0)
            {
                if (onUdpSyslogEntryReceived != null)
                {
                    IUdpSyslogServer.OnSyslogEntryReceived -= onUdpSyslogEntryReceived;
                    onUdpSyslogEntryReceived = null;
                }
                if (onTcpSyslogEntryReceived != null)
                {
                    ITcpSyslogServer.OnSyslogEntryReceived -= onTcpSyslogEntryReceived;
                    onTcpSyslogEntryReceived = null;
                }
            }
        }

        /// <summary>
        /// Called by the Syslog servers for each received entry. It forwards the entry to this
        /// client when all hosts are subscribed, or when the sending host's id is in
        /// syslogWatchers, and at most once per entry.
        /// </summary>
        private void OnSyslogEntryReceived(HostCfg hostCfg, Lib.Logs.Syslogs.Entries.SyslogEntry entry)
        {
            lock (syslogWatchers)
            {
                if (isSubscribedToSyslog)
                {//send it regardless
                    // Unsolicited frames use id 0 because they answer no request. Each frame holds
                    // the host id, a zero byte, then the entry.
                    var putMsgBw = GetBinaryWriter((ushort)SmpCommands.RecvSyslogEntry, 0);
                    putMsgBw.Write(hostCfg.Id);
                    putMsgBw.Write((byte)0);
                    entry.SerializeOut(putMsgBw);
                    plp.Send((MemoryStream)putMsgBw.BaseStream);
                }
                else
                {
                    // Linear search over a copy of the watcher list. The break stops at the first
                    // match, so an entry is sent only once even if the id appears more than once.
                    foreach (var v in syslogWatchers.ToArray())
                    {
                        if (v == hostCfg.Id)
                        {//is being watched
                            var putMsgBw = GetBinaryWriter((ushort)SmpCommands.RecvSyslogEntry, 0);
                            putMsgBw.Write(v);
                            putMsgBw.Write((byte)0);
                            entry.SerializeOut(putMsgBw);
                            plp.Send((MemoryStream)putMsgBw.BaseStream);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as SubscribeToSyslog, for SNMP traps: snmpWatchers serves as both the lock
        /// and the host list, and isSubscribedToSnmpTraps is the all-hosts flag.
        /// </summary>
        private void SubscribeToSnmpTraps()
        {
            HostCfg hostCfg = GetOptionalHostCfg();
            lock (snmpWatchers)
            {
                if (hostCfg == null)
                {
                    if (!isSubscribedToSnmpTraps)
                    {
                        SubscribeToSnmpServer();
                        Status(
                            Priority.Info,
                            "Subscribed to all SNMP traps...");
                        isSubscribedToSnmpTraps = true;
                    }
                    else
                        throw new Exception(Resources.ERR_ALREADY_SUBSCRIBED);
                }
                else
                {
                    if (!snmpWatchers.Contains(hostCfg.Id))
                    {
                        // As in the Syslog path, SubscribeToSnmpServer is called before the id is
                        // added.
                        SubscribeToSnmpServer();
                        snmpWatchers.Add(hostCfg.Id);
                        Status(
                            Priority.Info,
                            string.Format("Subscribed to '{0}\\SNMP' trap...", hostCfg.Host));
                    }
                    else
                        throw new Exception(Resources.ERR_ALREADY_SUBSCRIBED);
                }
            }
            plp.Send(GetMemoryStream());
        }

        /// <summary>
        /// Mirrors UnSubscribeFromSyslog. The all-hosts flag is cleared after
        /// UnSubscribeFromSnmpServer runs, while a host id is removed before that call.
        /// </summary>
        private void UnSubscribeFromSnmpTraps()
        {
            HostCfg hostCfg = GetOptionalHostCfg();
            lock (snmpWatchers)
            {
                if (hostCfg == null)
                {
                    if (isSubscribedToSnmpTraps)
                    {
                        UnSubscribeFromSnmpServer();
                        isSubscribedToSnmpTraps = false;
                        Status(
                            Priority.Info,
                            "Unsubscribed from all SNMP traps.");
                    }
                    else
                        throw new Exception(Resources.ERR_NOT_FOUND);
                }
                else
                {
                    if (snmpWatchers.Contains(hostCfg.Id))
                    {
                        snmpWatchers.Remove(hostCfg.Id);
                        // While all traps are subscribed, removing one host leaves the server
                        // subscription in place.
                        if (!isSubscribedToSnmpTraps)
                            UnSubscribeFromSnmpServer();
                        Status(
                            Priority.Info,
                            string.Format("Unsubscribed from '{0}\\SNMP' traps.", hostCfg.Host));
                    }
                    else
                        throw new Exception(Resources.ERR_NOT_FOUND);
                }
            }
            // Sent only after the unsubscribe succeeded; a failed lookup throws before reaching
            // it.
            plp.Send(GetMemoryStream());
        }
    }
}
