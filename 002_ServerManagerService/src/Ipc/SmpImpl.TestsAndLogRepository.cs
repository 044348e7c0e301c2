/*
 * Handles a group of SMP commands on the service side: credential and SFTP connection tests,
 * text-log pattern tests, SNMP value reads, queries against the log repository, and deletion of
 * consolidated logs. Most handlers come in pairs: a parameterless method reads its arguments from
 * the shared reader br on the receiving thread, then queues an object[] overload on the ThreadPool
 * with the command id and the parsed arguments. The queued overload builds a reply with
 * GetBinaryWriter under that id and sends it through plp. Failures go back as SendError, and
 * anything that escapes that is only logged. The pattern test, SNMP read and delete handlers
 * instead do their work and reply on the receiving thread. In every handler, the order of reads
 * from br must match the order in which the client wrote the fields.
 */
using Renci.SshNet;
using ServerManager.Lib;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols;
using ServerManager.Lib.Ipc.Protocols.Plp;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.IO;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Net;
using ServerManager.Lib.Security;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.SnmpGet;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;
using System.Management;
using Lextm.SharpSnmpLib;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Snmp;

namespace ServerManager.Service.Ipc
{
    /// <summary>
    /// Provides a binary implementation of the Server Manager Protocol (SMP)
    /// </summary>
    public partial class SmpImpl : BaseSmp, IClientObserver 
    {
        /// <summary>
        /// Thread-pool worker that runs three independent checks against a host: name resolution,
        /// share listing under impersonation, and a WMI CPU query. userData must be an object[]
        /// with the HostCfg at index 0 and the ushort reply id at index 1. Each check sends a
        /// RequestSent progress message, then either ResponseReceived or an error ClientStatus, all
        /// tagged with the reply id. The final reply carries a single bool that is true only when
        /// no check failed.
        /// </summary>
        private void TestWindowsCredentials(object userData)
        {
            // The outer try catches exceptions raised by SendError itself and only logs them,
            // because an unhandled exception on a ThreadPool thread ends the process.
            try
            {
                #region Try

                // Set before the inner try so the catch below can always reply under some id; if
                // the unpacking fails before the assignment, the error goes out with id 0.
                ushort rspCmdId = ushort.MinValue;

                try
                {
                    object[] objs = (object[])userData;
                    HostCfg host = (HostCfg)objs[0];
                    rspCmdId = (ushort)objs[1];

                    // Counts failed checks; each check has its own try/catch, so a failure in one
                    // still lets the later checks run.
                    int errorCount = 0;

                    this.Status(Priority.Info, string.Format("Testing credentials.  Host: {0}  User: {1}  Domain: {2}", host.Host, host.User, host.Domain));

                    #region Resolve Host

                    if (!Regex.IsMatch(host.Host, @"\b(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b"))
                    {
                        this.RequestSent(rspCmdId, string.Format("Resolving '{0}'...", host.Host));

                        try
                        {
                            // Only the resolved address is reported; the later checks still
                            // connect using host.Host as given.
                            string ip = DnsHelper.ResolveHost(host.Host);
                            this.ResponseReceived(rspCmdId, string.Format("Resolved to '{0}'", ip));
                        }
                        catch (Exception ex)
                        {
                            errorCount++;
                            this.ClientStatus(Priority.Error, ex.Message, rspCmdId);
                        }
                    }

                    #endregion

                    #region Check Windows Networking

                    try
                    {
                        this.RequestSent(rspCmdId, "Testing Windows networking...");

                        // The share enumeration happens inside the using block, so it runs while
                        // the Impersonation object built from the host's user, password and domain
                        // is alive. Disposing the object at the end of the block ends that scope
                        // even when GetShares throws.
                        using (Impersonation imp = new Impersonation(host.Host, host.User, host.Pswd, host.Domain))
                        {
                            ShareCollection shares = ShareCollection.GetShares(host.Host);

                            // Finding zero shares still counts as success; only an exception
                            // increments errorCount.
                            if (shares.Count > 0)
                            {
                                this.ResponseReceived(rspCmdId, string.Format("Discovered '{0}' shares", shares.Count));
                            }
                            else
                            {
                                this.ResponseReceived(rspCmdId, "No shares discovered");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        errorCount++;
                        this.ClientStatus(Priority.Error, ex.Message, rspCmdId);
                    }

                    #endregion

                    #region Check WMI

                    try
                    {
                        this.RequestSent(rspCmdId, "Testing Windows Management Instrumentation...");

                        // The scope comes from the stored WMI settings plus the host credentials.
                        // Connect is called explicitly so that a connection or authentication
                        // failure is raised here and counted as an error.
                        ManagementScope mgmtScope = WmiHelper.GetManagementScope(IpcServer.Dats.WmiDat, host.Host, host.User, host.Pswd, host.Domain);
                        mgmtScope.Connect();

                        List<CpuItemResult> itemResults = CpuHelper.Get(mgmtScope);

                        int cpuLoadTotal = 0;

                        // Sums the load of every CPU item returned. For example, loads of 30 and
                        // 45 give a total of 75.
                        foreach (CpuItemResult cpuItemResult in itemResults)
                        {
                            cpuLoadTotal += cpuItemResult.LoadPercentage;
                        }

                        // Calculate average
                        cpuLoadTotal /= itemResults.Count;

                        // The value shown is the total after integer division by the item count,
                        // so 75 over 2 items reports 37%. An empty result list makes that division
                        // throw DivideByZeroException, which the catch below counts as a failed
                        // check.
                        this.ResponseReceived(rspCmdId, string.Format("Retrieved CPU load.  Current load: {0}%", cpuLoadTotal));
                    }
                    catch (Exception ex)
                    {
                        errorCount++;
                        this.ClientStatus(Priority.Error, ex.Message, rspCmdId);
                    }

                    #endregion


                    BinaryWriter bw;
                    bool success;
                    // The reply does not report which checks failed; the client already received
                    // the individual error messages through ClientStatus.
                    if (errorCount == 0)
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }

                    // Build response
                    bw = base.GetBinaryWriter(TestingConstants.TEST_WINDOWS_CREDENTIALS, rspCmdId);

                    // The payload is only this one bool, written after the header that
                    // GetBinaryWriter puts down for the command and reply id.
                    bw.Write(success);


                    // Send response
                    this.plp.Send(bw.BaseStream as MemoryStream);
                }
                #endregion

                #region Catch

                catch (Exception ex)
                {
                    // Reached when unpacking userData or building and sending the reply throws;
                    // the individual check failures were already handled above.
                    this.SendError(rspCmdId, ex);
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Last-resort logging for failures inside SendError, so the pool thread never
                // throws.
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reads the HostCfg from br on the receiving thread, before the next message can be read.
        /// commandId is copied into the work item at queue time rather than read later from the
        /// shared field, so the worker replies under this request's id.
        /// </summary>
        private void TestSftpClientCfg()
        {
            HostCfg host = new HostCfg(IpcServer.Dats, this.br);
            // The array order, host first and id second, must match the unpacking in TestSftp.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.TestSftp), new object[] { host, commandId });
        }
        /// <summary>
        /// A separate thread that can be used to test SFTP client configuration credentials.<br/>
        /// Method signature matches System.Threading.WaitCallback.
        /// </summary>
        /// <param name="userData">requires an object[] with the following parameters:
        /// Parameter 0: HostCfg host;
        /// Paremter 1: ushort rspCmdId;
        /// </param>
        private void TestSftp(object userData)
        {
            try
            {
                #region Try

                // Initialised outside the inner try so SendError below always has an id; a failed
                // unpack replies with id 0.
                ushort rspCmdId = ushort.MinValue;

                try
                {
                    object[] objs = (object[])userData;
                    HostCfg host = (HostCfg)objs[0];
                    rspCmdId = (ushort)objs[1];

                    // Counts failures in the single SFTP check; the reply reports success only
                    // when it stays at zero.
                    int errorCount = 0;

                    this.Status(Priority.Info, string.Format("Testing SFTP client configuration.  Host: {0}  User: {1}  Port: {2} ...", host.Host, host.SftpClientCfg.User, host.SftpClientCfg.Port));

                    try
                    {
                        this.RequestSent(rspCmdId, string.Format("Connectiong to SFTP://{0}:{1} ...", host.Host, host.SftpClientCfg.Port));

                        // An empty or null user name is rejected before any connection attempt.
                        // The exception is caught below, counted as a failure and shown to the
                        // client as an error message.
                        if (string.IsNullOrEmpty(host.SftpClientCfg.User))
                        {
                            throw new Exception("Access denied. Please specify a username.");
                        }

                        // The connected message is sent as soon as CreateSftpClient returns
                        // without throwing. The using block disposes the client after the
                        // directory listing, including when the listing throws.
                        using (SftpClient sftp = host.CreateSftpClient())
                        {
                            this.ResponseReceived(rspCmdId, "Successfully connected to SFTP server");


                            this.RequestSent(rspCmdId, "Getting a list of directories and files...");
#pragma warning disable CS0618 // Type or member is obsolete
                            // Lists the remote working directory ("."); the call is marked
                            // obsolete in the SSH.NET version used, so the warning is suppressed
                            // around just this line.
                            IEnumerable<Renci.SshNet.Sftp.SftpFile> list = sftp.ListDirectory(".");
#pragma warning restore CS0618 // Type or member is obsolete

                            // An empty listing is still treated as success; only exceptions count
                            // as errors.
                            if (list.Count() > 0)
                            {
                                this.ResponseReceived(rspCmdId, string.Format("Discovered '{0}' directories and files", list.Count()));
                            }
                            else
                            {
                                this.ResponseReceived(rspCmdId, "No directories or files discovered");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        errorCount++;
                        this.ClientStatus(Priority.Error, ex.Message, rspCmdId);
                    }

                    // Builds the reply under the reply id captured at queue time; the payload is a
                    // single bool.
                    BinaryWriter bw = base.GetBinaryWriter(TestingConstants.TEST_SSH_COMMAND_REMOTE, rspCmdId);

                    bool success;
                    if (errorCount == 0)
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }

                    bw.Write(success);

                    this.plp.Send(bw.BaseStream as MemoryStream);
                }
                #endregion

                #region Catch

                catch (Exception ex)
                {
                    this.SendError(rspCmdId, ex);
                }

                #endregion
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Runs synchronously on the receiving thread. It reads the sample text first, then builds
        /// an EntryPatternCfg from the following bytes of the same reader, so the client must send
        /// them in that order.
        /// </summary>
        private void TestTextLogEntryPattern()
        {
            string txt = this.br.ReadString();

            string message;
            // Test returns the entries found in the text and sets message to a status string; both
            // go back in the reply.
            List<string> lines = new EntryPatternCfg(IpcServer.Dats, this.br).Test(txt, out message);

            BinaryWriter bw = base.GetBinaryWriter(this.command, this.commandId);
            bw.Write(message);

            // The line count goes out as one byte, so counts above 255 wrap. For example, 300
            // lines would be announced as 44.
            bw.Write((byte)lines.Count);

            foreach (string s in lines)
            {
                // Lines are written with WriteString, unlike the message above, which uses
                // BinaryWriter.Write(string); the client must read each with the matching method.
                bw.WriteString(s);
            }

            this.plp.Send(bw.BaseStream as MemoryStream);
        }

        /// <summary>
        /// Reads the host configuration and an OID string from br and fetches that single value
        /// synchronously. The reply holds one DataTypes tag byte followed by the value in the
        /// matching binary form. Exceptions, including the unsupported-type one below, propagate to
        /// the caller, because there is no catch here.
        /// </summary>
        private void GetSnmpValue()
        {
            HostCfg host = this.GetHostCfg();

            string oidString = this.br.ReadString();

            ISnmpData data = SnmpHelper.GetData(host, oidString);

            BinaryWriter bw = GetBinaryWriter();

            // Counter32 and Gauge32 are both sent as UInt32, so the client cannot tell them apart
            // from the tag. For example, a Gauge32 of 42 is sent as the UInt32 tag followed by 4
            // bytes holding 42.
            switch (data.TypeCode)
            {
                case SnmpType.Integer32:
                    Integer32 int32 = (Integer32)data;
                    bw.Write((byte)DataTypes.Int32);
                    bw.Write(int32.ToInt32());
                    break;
                case SnmpType.Counter32:
                    Counter32 counter32 = (Counter32)data;
                    bw.Write((byte)DataTypes.UInt32);
                    bw.Write(counter32.ToUInt32());
                    break;
                case SnmpType.Gauge32:
                    Gauge32 gauge32 = (Gauge32)data;
                    bw.Write((byte)DataTypes.UInt32);
                    bw.Write(gauge32.ToUInt32());
                    break;
                case SnmpType.Counter64:
                    Counter64 counter64 = (Counter64)data;
                    bw.Write((byte)DataTypes.UInt64);
                    bw.Write(counter64.ToUInt64());
                    break;
                case SnmpType.OctetString:
                    OctetString octetString = (OctetString)data;
                    bw.Write((byte)DataTypes.String);
                    // OctetString is sent as its string form through BinaryWriter.Write(string),
                    // which prefixes the length.
                    bw.Write(octetString.ToString());
                    break;
                case SnmpType.TimeTicks:
                    TimeTicks timeTicks = (TimeTicks)data;
                    bw.Write((byte)DataTypes.TimeSpan);

                    TimeSpan ts = timeTicks.ToTimeSpan();
                    // TimeTicks are converted to a TimeSpan and sent as its Int64 tick count in
                    // 100-nanosecond units, not as the raw SNMP ticks.
                    bw.Write(ts.Ticks);
                    break;
                default:
                    // Any other SNMP type, for example an IP address or an object identifier, is
                    // rejected, and no reply is built.
                    throw new Exception(string.Format("Unsupported data type received.  Data Type: {0}", data.TypeCode));
            }

            this.plp.Send(bw.BaseStream as MemoryStream);
        }

        /// <summary>
        /// Reads the data provider configuration on the receiving thread and queues the worker
        /// overload with the command id at index 0 and the configuration at index 1.
        /// </summary>
        private void GetEventLogIndex()
        {
            if (Logger.LogDebug)
            {
                this.Status(Priority.Debug, "GetEventLogIndex");
            }

            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetEventLogIndex), new object[] { commandId, dataProviderCfg });
        }

        /// <summary>
        /// Lists every host in the repository together with its event log names. The reply is an
        /// Int32 host count; then for each host its name, an Int32 log count and each log name.
        /// </summary>
        private void GetEventLogIndex(object userData)
        {
            try
            {
                #region Try

                object[] objs = (object[])userData;
                // Read outside the inner try, so a malformed userData is only logged by the outer
                // catch, and the client gets no error reply.
                ushort rspCmdId = (ushort)objs[0];

                try
                {
                    DataProviderCfg dataProviderCfg = (DataProviderCfg)objs[1];

                    // A new repository is created from the configuration on every request; nothing
                    // is cached between calls.
                    Dictionary<string, List<string>> eventLogs = RepositoryFactory.Create(dataProviderCfg).GetEventLogs();

                    BinaryWriter bw = base.GetBinaryWriter(EventLogEntriesConstants.GET_EVENT_LOG_INDEX, rspCmdId);
                    bw.Write(eventLogs.Count);

                    foreach (KeyValuePair<string, List<string>> kvpHost in eventLogs)
                    {
                        bw.Write(kvpHost.Key);

                        bw.Write(kvpHost.Value.Count);
                        foreach (string logName in kvpHost.Value)
                        {
                            bw.Write(logName);
                        }
                    }

                    this.plp.Send(bw.BaseStream as MemoryStream);
                }
                #endregion

                #region Catch

                catch (Exception ex)
                {
                    this.SendError(rspCmdId, ex);
                }

                #endregion
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reads the data provider configuration and then a host name from br, in that order, and
        /// queues the worker with the id, the configuration and the host.
        /// </summary>
        private void GetComputerEventLogList()
        {
            if (Logger.LogDebug)
            {
                this.Status(Priority.Debug, "GetComputerEventLogList");
            }

            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            string host = this.br.ReadString();
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetComputerEventLogList), new object[] { commandId, dataProviderCfg, host });
        }

        /// <summary>
        /// Returns the event log names stored for one host. The reply is an Int32 count followed by
        /// each name.
        /// </summary>
        private void GetComputerEventLogList(object userData)
        {
            try
            {
                #region Try

                object[] objs = (object[])userData;
                ushort rspCmdId = (ushort)objs[0];

                try
                {
                    DataProviderCfg dataProviderCfg = (DataProviderCfg)objs[1];
                    string host = (string)objs[2];

                    // What is returned for an unknown host depends on the repository; an exception
                    // from it becomes a SendError reply.
                    List<string> eventLogNames = RepositoryFactory.Create(dataProviderCfg).GetEventLogs(host);

                    BinaryWriter bw = base.GetBinaryWriter(EventLogEntriesConstants.GET_COMPUTER_EVENT_LOG_LIST, rspCmdId);
                    bw.Write(eventLogNames.Count);

                    foreach (string logName in eventLogNames)
                    {
                        bw.Write(logName);
                    }

                    this.plp.Send(bw.BaseStream as MemoryStream);
                }
                #endregion

                #region Catch

                catch (Exception ex)
                {
                    this.SendError(rspCmdId, ex);
                }

                #endregion
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Same two-step pattern as GetEventLogIndex, but for text logs: it reads the configuration
        /// and queues the worker with the id and the configuration.
        /// </summary>
        private void GetTextLogIndex()
        {
            if (Logger.LogDebug)
            {
                this.Status(Priority.Debug, "GetTextLogIndex");
            }

            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetTextLogIndex), new object[] { commandId, dataProviderCfg });
        }

        /// <summary>
        /// Lists every host with its text log file names, using the same layout as the event log
        /// index: host count, then per host its name, file count and file names.
        /// </summary>
        private void GetTextLogIndex(object userData)
        {
            try
            {
                #region Try

                object[] objs = (object[])userData;
                // Kept outside the inner try, so unpacking failures are only logged and no reply
                // is sent.
                ushort rspCmdId = (ushort)objs[0];

                try
                {
                    DataProviderCfg dataProviderCfg = (DataProviderCfg)objs[1];

                    Dictionary<string, List<string>> textLogs = RepositoryFactory.Create(dataProviderCfg).GetTextLogs();

                    BinaryWriter bw = base.GetBinaryWriter(TextLogEntriesConstants.GET_TEXT_LOG_INDEX, rspCmdId);
                    bw.Write(textLogs.Count);

                    foreach (KeyValuePair<string, List<string>> kvpHost in textLogs)
                    {
                        bw.Write(kvpHost.Key);

                        bw.Write(kvpHost.Value.Count);
                        foreach (string fileName in kvpHost.Value)
                        {
                            bw.Write(fileName);
                        }
                    }

                    this.plp.Send(bw.BaseStream as MemoryStream);
                }
                #endregion

                #region Catch

                catch (Exception ex)
                {
                    this.SendError(rspCmdId, ex);
                }

                #endregion
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reads the configuration and then the host name, and queues the worker with the id, the
        /// configuration and the host, in that order.
        /// </summary>
        private void GetComputerTextLogList()
        {
            if (Logger.LogDebug)
            {
                this.Status(Priority.Debug, "GetComputerTextLogList");
            }

            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            string host = this.br.ReadString();
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetComputerTextLogList), new object[] { commandId, dataProviderCfg, host });
        }

        /// <summary>
        /// Returns the text log file names stored for one host, as an Int32 count followed by each
        /// name.
        /// </summary>
        private void GetComputerTextLogList(object userData)
        {
            try
            {
                #region Try

                object[] objs = (object[])userData;
                ushort rspCmdId = (ushort)objs[0];

                try
                {
                    DataProviderCfg dataProviderCfg = (DataProviderCfg)objs[1];
                    string host = (string)objs[2];

                    List<string> textLogNames = RepositoryFactory.Create(dataProviderCfg).GetTextLogs(host);

                    BinaryWriter bw = base.GetBinaryWriter(TextLogEntriesConstants.GET_COMPUTER_TEXT_LOG_LIST, rspCmdId);
                    bw.Write(textLogNames.Count);

                    foreach (string fileName in textLogNames)
                    {
                        bw.Write(fileName);
                    }

                    this.plp.Send(bw.BaseStream as MemoryStream);
                }
                #endregion

                #region Catch

                catch (Exception ex)
                {
                    this.SendError(rspCmdId, ex);
                }

                #endregion
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reads the configuration and queues the syslog listing with the id and the configuration.
        /// </summary>
        private void GetSyslogList()
        {
            if (Logger.LogDebug)
            {
                this.Status(Priority.Debug, "GetSyslogList");
            }

            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetSyslogList), new object[] { commandId, dataProviderCfg });
        }

        /// <summary>
        /// Returns the hosts that have syslog data in the repository, as an Int32 count followed by
        /// each host name.
        /// </summary>
        private void GetSyslogList(object userData)
        {
            try
            {
                #region Try

                object[] objs = (object[])userData;
                // Read outside the inner try; a bad cast here is only logged, and the client gets
                // no reply.
                ushort rspCmdId = (ushort)objs[0];

                try
                {
                    DataProviderCfg dataProviderCfg = (DataProviderCfg)objs[1];

                    List<string> syslogHosts = RepositoryFactory.Create(dataProviderCfg).GetSyslogs();

                    BinaryWriter bw = base.GetBinaryWriter(SyslogsConstants.GET_SYSLOG_LIST, rspCmdId);
                    bw.Write(syslogHosts.Count);

                    foreach (string host in syslogHosts)
                    {
                        bw.Write(host);
                    }

                    this.plp.Send(bw.BaseStream as MemoryStream);
                }
                #endregion

                #region Catch

                catch (Exception ex)
                {
                    this.SendError(rspCmdId, ex);
                }

                #endregion
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Runs synchronously: it reads the configuration, host and log name, then deletes that
        /// consolidated event log. When the provider acts as the log repository, it also clears the
        /// stored status of each matching consolidation template for that host. Exceptions
        /// propagate to the caller, and in that case no reply is sent.
        /// </summary>
        private void DeleteConsolidatedEventLog()
        {
            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            string host = this.br.ReadString();
            string logName = this.br.ReadString();

            this.Status(Priority.Info, string.Format("Deleting consolidated syslog...Host: {0}  Log: {1}", host, logName));

            IRepositoryLog log = EventLogRepositoryFactory.Create(host, logName, dataProviderCfg);
            log.Delete();

            // Status cleanup happens only for the LogRepository role, and only after the delete
            // has succeeded.
            if (dataProviderCfg.Role == DataProviderRoles.LogRepository)
            {
                // A host that is not in the hosts list gets no status cleanup, but the log
                // deletion has already taken place.
                HostCfg hostCfg = IpcServer.Dats.HostsDat.GetItem(host);

                if (hostCfg != null)
                {
                    foreach (TemplateCfg template in hostCfg.GetAssignedTemplateCfgs(TemplateTypes.EventLogConsolidation))
                    {
                        EventLogConsolidationTemplateCfg eventLogCfg = (EventLogConsolidationTemplateCfg)template.BaseCfg;

                        foreach (Lib.Templates.LogMonitors.EventLog.Consolidation.LogCfg logCfg in eventLogCfg.LogCfgs)
                        {
                            // Log names are compared with ==, an ordinal case-sensitive match. The
                            // break leaves the inner loop after the first match because
                            // RemoveState works per host and template, not per log.
                            if (logCfg.Name == logName)
                            {
                                Lib.Dat.SystemStatus.RemoveState(hostCfg, template);
                                break;
                            }
                        }
                    }
                }
            }

            // The reply has only the header for the current command and id, with no payload.
            this.plp.Send(base.GetMemoryStream(this.command, this.commandId));
        }

        /// <summary>
        /// Reads the configuration and a host, deletes that host's consolidated syslog, and replies
        /// with an empty acknowledgement. Unlike the event and text log deletions, it clears no
        /// template status.
        /// </summary>
        private void DeleteConsolidatedSyslog()
        {
            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            string host = this.br.ReadString();

            this.Status(Priority.Info, string.Format("Deleting consolidated syslog...Host: {0}", host));

            IRepositoryLog log = SyslogRepositoryFactory.Create(host, dataProviderCfg);
            log.Delete();

            this.plp.Send(base.GetMemoryStream(this.command, this.commandId));
        }

        /// <summary>
        /// Reads the configuration, the host and the file path in that order, deletes the
        /// consolidated text log, and then, for the LogRepository role, clears template status for
        /// that file.
        /// </summary>
        private void DeleteConsolidatedTextLog()
        {
            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            string host = this.br.ReadString();
            string filePath = this.br.ReadString();

            this.Status(Priority.Info, string.Format("Deleting consolidated text log...File: {0}", filePath));

            IRepositoryLog log = TextLogRepositoryFactory.Create(host, filePath, dataProviderCfg);
            log.Delete();

            if (dataProviderCfg.Role == DataProviderRoles.LogRepository)
            {
                HostCfg hostCfg = IpcServer.Dats.HostsDat.GetItem(host);

                if (hostCfg != null)
                {
                    foreach (TemplateCfg template in hostCfg.GetAssignedTemplateCfgs(TemplateTypes.TextLogConsolidation))
                    {
                        TextLogConsolidationTemplateCfg textLogCfg = (TextLogConsolidationTemplateCfg)template.BaseCfg;

                        // Finds which mask of the template covers this file path on this host. A
                        // null result means the template does not cover the file, so its status is
                        // left alone.
                        IMaskCfg currMask = textLogCfg.GetMaskFromFileName(hostCfg, filePath);

                        if (currMask != null)
                        {
                            // Status is removed per host, template, mask and file, so other files
                            // under the same mask keep their state.
                            Lib.Dat.SystemStatus.RemoveState(hostCfg, textLogCfg, currMask, filePath);
                        }
                    }
                }
            }

            this.plp.Send(base.GetMemoryStream(this.command, this.commandId));
        }

        /// <summary>
        /// Reads the configuration and queues the per-host entry count worker with the id and the
        /// configuration.
        /// </summary>
        private void GetEventLogsHostEntryCount()
        {
            if (Logger.LogDebug)
            {
                this.Status(Priority.Debug, "GetEventLogsHostEntryCount");
            }

            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetEventLogsHostEntryCount), new object[] { commandId, dataProviderCfg });
        }

        /// <summary>
        /// Totals the entries of all event logs for each host. The reply is an Int32 pair count,
        /// then each host name with its Int32 total.
        /// </summary>
        private void GetEventLogsHostEntryCount(object userData)
        {
            try
            {
                #region Try

                object[] objs = (object[])userData;
                ushort rspCmdId = (ushort)objs[0];

                try
                {
                    DataProviderCfg dataProviderCfg = (DataProviderCfg)objs[1];

                    IRepository iRepo = RepositoryFactory.Create(dataProviderCfg);
                    Dictionary<string, List<string>> eventLogs = iRepo.GetEventLogs();
                    List<KeyValuePair<string, int>> tuples = new List<KeyValuePair<string, int>>();

                    foreach (KeyValuePair<string, List<string>> kvp in eventLogs)
                    {
                        int entryCount = 0;

                        foreach (string logName in kvp.Value)
                        {
                            try
                            {
                                // A log whose count cannot be read is logged and adds nothing to
                                // the total; the other logs of the host are still counted.
                                entryCount += EventLogRepositoryFactory.Create(IpcServer.Dats, kvp.Key, logName).GetEntryCount();
                            }
                            catch (Exception ex)
                            {
                                Logger.Log(Priority.Error, string.Format("Unable to get Event Log host summary.  {0}", ex.Message));
                            }
                        }

                        // Don't add Event Logs that don't have any entries.
                        if (entryCount > 0)
                        {
                            // For example, a host with logs of 10 and 5 entries is sent as 15. A
                            // host whose only log fails or is empty totals 0 and is left out of
                            // the reply.
                            tuples.Add(new KeyValuePair<string, int>(kvp.Key, entryCount));
                        }
                    }

                    BinaryWriter bw = base.GetBinaryWriter(ConsolidatedEventLogsSummaryConstants.GET_HOST_ENTRIES_COUNT, rspCmdId);
                    bw.Write(tuples.Count);

                    foreach (KeyValuePair<string, int> tuple in tuples)
                    {
                        bw.Write(tuple.Key);
                        bw.Write(tuple.Value);
                    }

                    this.plp.Send(bw.BaseStream as MemoryStream);
                }
                #endregion

                #region Catch

                catch (Exception ex)
                {
                    this.SendError(rspCmdId, ex);
                }

                #endregion
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reads the configuration and queues the per-log entry count worker with the id and the
        /// configuration.
        /// </summary>
        private void GetEventLogsEntryCount()
        {
            if (Logger.LogDebug)
            {
                this.Status(Priority.Debug, "GetEventLogsEntryCount");
            }

            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetEventLogsEntryCount), new object[] { commandId, dataProviderCfg });
        }

        /// <summary>
        /// Returns one entry count per event log instead of per host. Unlike the host totals, logs
        /// with zero entries are kept, and only logs whose count throws are left out.
        /// </summary>
        private void GetEventLogsEntryCount(object userData)
        {
            try
            {
                #region Try

                object[] objs = (object[])userData;
                ushort rspCmdId = (ushort)objs[0];

                try
                {
                    DataProviderCfg dataProviderCfg = (DataProviderCfg)objs[1];

                    IRepository iRepo = RepositoryFactory.Create(dataProviderCfg);
                    Dictionary<string, List<string>> eventLogs = iRepo.GetEventLogs();

                    // Keys are in format: <host>\<log>
                    List<KeyValuePair<string, int>> tuples = new List<KeyValuePair<string, int>>();

                    foreach (KeyValuePair<string, List<string>> kvp in eventLogs)
                    {
                        foreach (string logName in kvp.Value)
                        {
                            try
                            {
                                int keyEntryCount = EventLogRepositoryFactory.Create(IpcServer.Dats, kvp.Key, logName).GetEntryCount();
                                // For example, host "WEB01" and log "Application" give the key
                                // "WEB01\Application".
                                string key = $"{kvp.Key}\\{logName}";

                                tuples.Add(new KeyValuePair<string, int>(key, keyEntryCount));
                            }
                            catch (Exception ex)
                            {
                                Logger.Log(Priority.Error, string.Format("Unable to get Event Log host summary.  {0}", ex.Message));
                            }
                        }
                    }

                    BinaryWriter bw = base.GetBinaryWriter(ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_ENTRIES_COUNT, rspCmdId);
                    bw.Write(tuples.Count);

                    foreach (KeyValuePair<string, int> tuple in tuples)
                    {
                        bw.Write(tuple.Key);
                        bw.Write(tuple.Value);
                    }

                    this.plp.Send(bw.BaseStream as MemoryStream);
                }
                #endregion

                #region Catch

                catch (Exception ex)
                {
                    this.SendError(rspCmdId, ex);
                }

                #endregion
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reads the configuration, the host and the log name in that order, and queues the summary
        /// worker with all three plus the command id.
        /// </summary>
        private void GetEventLogSummary()
        {
            if (Logger.LogDebug)
            {
                this.Status(Priority.Debug, "GetEventLogSummary");
            }

            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            string host = this.br.ReadString();
            string logName = this.br.ReadString();

            ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetEventLogSummary), new object[] { commandId, dataProviderCfg, host, logName });
        }

        /// <summary>
        /// Builds an EventLogSummary and serializes it into the reply with SerializeOut, so the
        /// client must deserialize the same type.
        /// </summary>
        private void GetEventLogSummary(object userData)
        {
            try
            {
                #region Try

                object[] objs = (object[])userData;
                ushort rspCmdId = (ushort)objs[0];

                try
                {
                    DataProviderCfg dataProviderCfg = (DataProviderCfg)objs[1];
                    string host = (string)objs[2];
                    string logName = (string)objs[3];

                    EventLogSummary result;

                    // If either the host or the log name is null or empty, the summary covers the
                    // whole repository instead of one log. When no configuration was supplied, it
                    // falls back to the primary data provider.
                    if (string.IsNullOrEmpty(host) || string.IsNullOrEmpty(logName))
                    {
                        result = RepositoryFactory.Create(dataProviderCfg != null ? dataProviderCfg : IpcServer.Dats.DataProvidersDat.PrimaryDataProviderCfg).GetEventLogSummary();
                    }
                    else
                    {
                        // With both names given, a null configuration selects the factory overload
                        // that takes the global Dats; otherwise the supplied provider is used.
                        result = (dataProviderCfg == null ? EventLogRepositoryFactory.Create(IpcServer.Dats, host, logName) : EventLogRepositoryFactory.Create(host, logName, dataProviderCfg)).GetSummary();
                    }


                    BinaryWriter bw = base.GetBinaryWriter(ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_SUMMARY, rspCmdId);

                    result.SerializeOut(bw);

                    this.plp.Send(bw.BaseStream as MemoryStream);
                }
                #endregion

                #region Catch

                catch (Exception ex)
                {
                    this.SendError(rspCmdId, ex);
                }

                #endregion
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reads the configuration, the host and the log name, and queues the level summary worker
        /// with the command id.
        /// </summary>
        private void GetEventLogLevelSummary()
        {
            if (Logger.LogDebug)
            {
                this.Status(Priority.Debug, "GetEventLogLevelSummary");
            }

            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            string host = this.br.ReadString();
            string logName = this.br.ReadString();

            ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetEventLogLevelSummary), new object[] { commandId, dataProviderCfg, host, logName });
        }

        /// <summary>
        /// Same selection rules as GetEventLogSummary, but it produces an EventLogLevelSummary:
        /// repository-wide when the host or log name is empty, and per log otherwise.
        /// </summary>
        private void GetEventLogLevelSummary(object userData)
        {
            try
            {
                #region Try

                object[] objs = (object[])userData;
                ushort rspCmdId = (ushort)objs[0];

                try
                {
                    DataProviderCfg dataProviderCfg = (DataProviderCfg)objs[1];
                    string host = (string)objs[2];
                    string logName = (string)objs[3];

                    EventLogLevelSummary result;

                    if (string.IsNullOrEmpty(host) || string.IsNullOrEmpty(logName))
                    {
                        // Falls back to the primary data provider when the configuration is null.
                        result = RepositoryFactory.Create(dataProviderCfg != null ? dataProviderCfg : IpcServer.Dats.DataProvidersDat.PrimaryDataProviderCfg).GetEventLogLevelSummary();
                    }
                    else
                    {
                        result = (dataProviderCfg == null ? EventLogRepositoryFactory.Create(IpcServer.Dats, host, logName) : EventLogRepositoryFactory.Create(host, logName, dataProviderCfg)).GetLevelSummary();
                    }

                    BinaryWriter bw = base.GetBinaryWriter(ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_LEVEL_SUMMARY, rspCmdId);
                    result.SerializeOut(bw);

                    this.plp.Send(bw.BaseStream as MemoryStream);
                }
                #endregion

                #region Catch

                catch (Exception ex)
                {
                    this.SendError(rspCmdId, ex);
                }

                #endregion
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reads the configuration, host, log name, time range and maximum count from br in that
        /// fixed order, then queues the event summary worker with all of them.
        /// </summary>
        private void GetEventLogsEventSummary()
        {
            if (Logger.LogDebug)
            {
                this.Status(Priority.Debug, "GetEventLogsEventSummary");
            }

            DataProviderCfg dataProviderCfg = this.GetDataProviderCfg();
            string host = this.br.ReadString();
            string logName = this.br.ReadString();
            // Both bounds arrive as Int64 tick counts and become DateTime values of unspecified
            // kind. A tick value outside the DateTime range makes the constructor throw here,
            // before anything is queued.
            DateTime fromDT = new DateTime(this.br.ReadInt64());
            DateTime toDT = new DateTime(this.br.ReadInt64());
            // The maximum count arrives as a 16-bit value and is passed on unchanged to the pool thread.
            ushort maxCount = this.br.ReadUInt16();

            // The array holds seven items in this order: id, configuration, host, log name, from,
            // to and maximum count. The worker must unpack them at the same indices.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetEventLogsEventSummary), new object[] { commandId, dataProviderCfg, host, logName, fromDT, toDT, maxCount });
        }
    }
}
