/*
 * Decodes binary SMP packets from the service and hands each decoded result to Session.IpcClient;
 * commands go the other way through the PlpImpl transport. init must run first to bind the
 * transport and the session. Recv then checks the header, stores the reader, command and request
 * id in fields, and switches on the command to a handler. Each handler reads its payload in wire
 * order, resolves host, template, auto-config and report ids against the client's Dats, and calls
 * the matching IpcClient callback, usually with the request id so a waiting request can complete.
 * Until an AccessGranted packet arrives, every command except AccessGranted and AccessDenied is
 * refused. Handler failures are logged and passed to the request as an error.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography.X509Certificates;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.ManageProcess;
using ServerManager.Lib.Actions.MessageBox;
using ServerManager.Lib.Actions.Sound;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;
using ServerManager.Lib.Logs.EventLogs.Entries.NewAccount;
using ServerManager.Lib.Logs.EventLogs.Entries.ObjectAccess;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Registry;
using ServerManager.Lib.Reports;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Reports.AccountLockout;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Smart;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.SnmpGet;
using ServerManager.Lib.Logging.SyslogServer;
using ServerManager.Lib.Licensing;
using ZalroTro;

// Smp - Server Manager Ipc

namespace ServerManager.Lib.Ipc.Client
{
    /// <summary>
    /// Holds one session's transport and login state. Every incoming packet goes through Recv, and
    /// every outgoing command goes through the transport's Send.
    /// </summary>
    public class SmpImpl : BaseSmp
    {
        /// <summary>
        /// Set by init from the transport's own session. Every handler reaches IpcClient through
        /// it, so it must be set before the first packet arrives.
        /// </summary>
        public Session Session;

        /// <summary>
        /// The transport that carries all outgoing bytes. It is assigned only in init, so init must
        /// come before SendQuit, Destroy or SendCommand.
        /// </summary>
        private PlpImpl plp;
        /// <summary>
        /// Starts false and becomes true only in AccessGranted. While it is false, Recv refuses
        /// every command except AccessGranted and AccessDenied. Nothing in this class sets it back
        /// to false.
        /// </summary>
        private bool authenticated;

        /// <summary>
        /// Binds this protocol object to its transport. The session is copied from the transport so
        /// that both refer to the same IpcClient.
        /// </summary>
        public void init(PlpImpl plp)
        {
            this.Session = plp.Session;

            this.plp = plp;
        }

        /// <summary>
        /// Tearing down only tells the service to quit. No local state, such as the authenticated
        /// flag, is reset here.
        /// </summary>
        public override void Destroy()
        {
            SendQuit();
        }

        /// <summary>
        /// A Quit command carries only the serialized command header and no payload.
        /// </summary>
        public override void SendQuit()
        {
            plp.Send(new Command((ushort)SmpCommands.Quit).SerializeOut());
        }

        /// <summary>
        /// Entry point for each whole packet. The header is validated, the shared fields are set,
        /// and control passes to one handler, which reads the rest of the payload from the same
        /// reader.
        /// </summary>
        public override void Recv(MemoryStream packet)
        {
            // The header is 5 bytes: a version byte, a UInt16 command and a UInt16 request id. A
            // packet with fewer than 5 bytes left after its current position is refused before
            // anything is read. For example, 4 remaining bytes throw here.
            if (packet.Length - packet.Position < 5)
                throw new Exception("(SMP) Invalid packet");

            // ReadByte would return -1 at the end of the stream, but the length check above rules
            // that out. Any version byte other than SmpConstants.Version is refused.
            if (packet.ReadByte() != SmpConstants.Version)
                throw new Exception("(SMP) Invalid version");

            // The reader, command and request id are stored in fields that every handler reads. A
            // handler is therefore valid only during the Recv call that set them.
            br = new BinaryReader(packet);
            command = br.ReadUInt16();
            commandId = br.ReadUInt16();

            // This check and the two above sit outside the try below. Their exceptions reach
            // whoever called Recv, rather than being logged here and routed to a request.
            if (!authenticated && command != (ushort)SmpCommands.AccessDenied && command != (ushort)SmpCommands.AccessGranted)
                throw new Exception("(SMP) Access denied");

            // From here on, any exception is caught below, including a lookup of an unknown host,
            // template, auto-config or report id.
            try
            {
                switch ((SmpCommands)command)
                {
                    // AccessDenied throws with the service's message, so the text ends up in the
                    // catch below.
                    case SmpCommands.AccessDenied:
                        AccessDenied();
                        break;
                    case SmpCommands.AccessGranted:
                        // Sets the authenticated flag, which lets later packets through the check
                        // above.
                        AccessGranted();
                        break;
                    case SmpCommands.ConfigXmlReceived:
                        RecvConfigXml();
                        break;
                    // The monitor, auto-config and report cases that follow are pushed by the
                    // service as subscriptions. They go to SubscriptionReceived overloads rather
                    // than to a waiting request.
                    case SmpCommands.MonitorStateChanged:
                        MonitorStateChanged();
                        break;
                    case SmpCommands.MonitorComplete:
                        MonitorComplete();
                        break;
                    case SmpCommands.ServerMonitorComplete:
                        ServerMonitorComplete();
                        break;
                    case SmpCommands.MonitorLog:
                        MonitorLog();
                        break;
                    case SmpCommands.MonitorIsRunning:
                        MonitorIsRunning();
                        break;
                    case SmpCommands.AutoConfigStateChanged:
                        AutoConfigStateChanged();
                        break;
                    case SmpCommands.AutoConfigComplete:
                        AutoConfigComplete();
                        break;
                    case SmpCommands.AutoConfigLog:
                        AutoConfigLog();
                        break;
                    case SmpCommands.ReportStateChanged:
                        ReportStateChanged();
                        break;
                    case SmpCommands.ReportComplete:
                        ReportComplete();
                        break;
                    case SmpCommands.ReportLog:
                        ReportLog();
                        break;
                    case SmpCommands.RecvGlobalState:
                        RecvGlobalState();
                        break;
                    case SmpCommands.RecvHostState:
                        RecvHostState();
                        break;
                    // The three list-state replies share one wire layout, so one reader serves all
                    // of them.
                    case SmpCommands.RecvHostListStates:
                    case SmpCommands.RecvGroupListStates:
                    case SmpCommands.RecvHostGroupListStates:
                        RecvHostStates();
                        break;
                    case SmpCommands.RecvMonitorListStates:
                        RecvMonitorStates();
                        break;
                    case SmpCommands.RecvDats:
                        RecvDats();
                        break;
                    case SmpCommands.RecvDat:
                        RecvDat();
                        break;
                    case SmpCommands.RecvStateDat:
                        RecvStateDat();
                        break;
                    // Both commands carry only a list of path strings, so they share a reader.
                    case SmpCommands.SendFile:
                    case SmpCommands.RecvHtmlTemplateFiles:
                        RecvFiles();
                        break;
                    case SmpCommands.RecvFile:
                        RecvFile();
                        break;
                    case SmpCommands.LogMessageReceived:
                        RecvLogMessage();
                        break;
                    case SmpCommands.LogFileReceived:
                        RecvLogFile();
                        break;
                    case SmpCommands.FunctionLogMessageReceived:
                        RecvFunctionLogMessage();
                        break;
                    case SmpCommands.Error:
                        RecvError();
                        break;
                    case SmpCommands.RecvHistory:
                        RecvHistory();
                        break;
                    case SmpCommands.RecvDiskHistory:
                        RecvDiskHistory();
                        break;
                    case SmpCommands.RecvHistoryLocation:
                        RecvHistoryLocation();
                        break;
                    case SmpCommands.RecvSmart:
                        RecvSmartData();
                        break;
                    case SmpCommands.RecvProcessList:
                        RecvProcessList();
                        break;
                    case SmpCommands.RecvServiceList:
                        RecvServiceList();
                        break;
                    case SmpCommands.RecvCpuLoad:
                        RecvCpuLoad();
                        break;
                    case SmpCommands.RecvMemoryLoad:
                        RecvMemoryLoad();
                        break;
                    case SmpCommands.RecvEventLogProperties:
                        RecvEventLogProperties();
                        break;
                    case SmpCommands.RecvEventLogList:
                        RecvEventLogList();
                        break;
                    case SmpCommands.RecvEventLogEntry:
                        RecvEventLogEntry();
                        break;
                    case SmpCommands.RecvProccessResources:
                        RecvProccessResources();
                        break;
                    case SmpCommands.RecvDiskSpace:
                        RecvDiskSpace();
                        break;
                    case SmpCommands.RecvWindowsSslCerts:
                        RecvWindowsSslCertificates();
                        break;
                    case SmpCommands.RecvRegistryKeys:
                        RecvRegistryKeys();
                        break;
                    case SmpCommands.RecvRegistryKeyAttributes:
                        RecvRegistryKeyAttributes();
                        break;
                    case SmpCommands.RecvRegistryValue:
                        RecvRegistryValue();
                        break;
                    case SmpCommands.RecvRegistryValues:
                        RecvRegistryValues();
                        break;
                    case SmpCommands.RecvRegistryTree:
                        RecvRegistryTree();
                        break;
                    case SmpCommands.RecvSearchRegistry:
                        RecvSearchRegistry();
                        break;
                    case SmpCommands.RecvPerformanceMonitorCategories:
                        RecvPerformanceMonitorCategories();
                        break;
                    case SmpCommands.RecvPerformanceMonitorInstances:
                        RecvPerformanceMonitorInstances();
                        break;
                    case SmpCommands.RecvPerformanceMonitorCounters:
                        RecvPerformanceMonitorCounters();
                        break;
                    case SmpCommands.RecvPerformanceMonitorCounterValue:
                        RecvPerformanceMonitorCounterValue();
                        break;
                    case SmpCommands.RecvSyslogEntry:
                        RecvSyslogEntry();
                        break;
                    case SmpCommands.RecvSyslogStats:
                        RecvSyslogStats();
                        break;
                    case SmpCommands.RecvSnmpValue:
                        RecvSnmpValue();
                        break;
                    case SmpCommands.SnmpTrapReceived:
                        RecvSnmpTrap();
                        break;
                    case SmpCommands.RecvActionTested:
                        RecvActionTested();
                        break;
                    case SmpCommands.RecvHtmlTemplatesReset:
                        RecvHtmlTemplatesReset();
                        break;
                    case SmpCommands.RecvFireDesktopAction:
                        RecvFireDesktopAction();
                        break;
                    case SmpCommands.RecvHostSet:
                        RecvHostSet();
                        break;
                    case SmpCommands.RecvReportSet:
                        RecvReportSet();
                        break;
                    case SmpCommands.RecvTemplateSet:
                        RecvTemplateSet();
                        break;
                    case SmpCommands.RecvStats1:
                        RecvStats1();
                        break;
                    // Cached reports differ from live ones only in how each item's result is read.
                    case SmpCommands.RecvCachedAlertsReport:
                    case SmpCommands.RecvCachedDetailsReport:
                    case SmpCommands.RecvCachedLogsReport:
                        RecvCachedSummaryReport();
                        break;
                    case SmpCommands.RecvAlertsReport:
                    case SmpCommands.RecvDetailsReport:
                    case SmpCommands.RecvLogsReport:
                        RecvSummaryReport();
                        break;
                    case SmpCommands.RecvSummaryReportUpdated:
                        RecvSummaryReportUpdated();
                        break;
                    case SmpCommands.RecvDataProviderStats:
                        RecvDataProviderStats();
                        break;
                    case SmpCommands.RecvRunningMonitorList:
                        RecvRunningMonitorList();
                        break;
                    case SmpCommands.RecvRunningReportList:
                        RecvRunningReportList();
                        break;
                    case SmpCommands.RecvGetEventLogIndex:
                        RecvGetEventLogIndex();
                        break;
                    case SmpCommands.RecvGetComputerEventLogList:
                        RecvGetComputerEventLogList();
                        break;
                    case SmpCommands.RecvGetSyslogList:
                        RecvGetSyslogList();
                        break;
                    case SmpCommands.RecvGetTextLogIndex:
                        RecvGetTextLogIndex();
                        break;
                    case SmpCommands.RecvGetComputerTextLogList:
                        RecvGetComputerTextLogList();
                        break;
                    case SmpCommands.RecvEventLogsHostEntryCount:
                        RecvEventLogsHostEntryCount();
                        break;
                    case SmpCommands.RecvEventLogsEntryCount:
                        RecvEventLogsEntryCount();
                        break;
                    case SmpCommands.RecvEventLogStats:
                        RecvEventLogStats();
                        break;
                    case SmpCommands.RecvEventLogSouceIdStats:
                        RecvEventLogSouceIdStats();
                        break;
                    case SmpCommands.RecvEventLogLevelStats:
                        RecvEventLogLevelStats();
                        break;
                    case SmpCommands.RecvLogRepositorySyslogStats:
                        RecvLogRepositorySyslogStats();
                        break;
                    case SmpCommands.RecvSyslogsTotalEntryCount:
                        RecvSyslogsTotalEntryCount();
                        break;
                    case SmpCommands.RecvLogRepositorySyslogFacilityStats:
                        RecvLogRepositorySyslogFacilityStats();
                        break;
                    case SmpCommands.RecvLogRepositorySyslogPriorityStats:
                        RecvLogRepositorySyslogPriorityStats();
                        break;
                    case SmpCommands.RecvLogRepositoryTextLogStats:
                        RecvLogRepositoryTextLogStats();
                        break;
                    case SmpCommands.RecvTextLogsTotalEntryCount:
                        RecvTextLogsTotalEntryCount();
                        break;
                    // For the entry-list replies, IpcClient parses the payload itself from the
                    // shared reader, using the request id.
                    case SmpCommands.RecvEventLogEntries:
                        this.Session.IpcClient.OnEventLogEntriesReceived(commandId, br);
                        break;
                    case SmpCommands.RecvTopEventLogEntries:
                        this.Session.IpcClient.OnTopEventLogEntriesReceived(commandId, br);
                        break;
                    case SmpCommands.RecvSyslogEntries:
                        this.Session.IpcClient.OnSyslogEntriesReceived(commandId, br);
                        break;
                    case SmpCommands.RecvTopSyslogEntries:
                        this.Session.IpcClient.OnTopSyslogEntriesReceived(commandId, br);
                        break;
                    case SmpCommands.RecvTextLogEntries:
                        this.Session.IpcClient.OnTextLogEntriesReceived(commandId, br);
                        break;
                    case SmpCommands.RecvTopTextLogEntries:
                        this.Session.IpcClient.OnTopTextLogEntriesReceived(commandId, br);
                        break;
                    case SmpCommands.RecvSecurityEventLogUsers:
                        RecvSecurityEventLogUsers();
                        break;
                    case SmpCommands.RecvFailedLogonsReport:
                        RecvFailedLogonsReport();
                        break;
                    case SmpCommands.RecvSuccessLogonsReport:
                        RecvSuccessLogonsReport();
                        break;
                    case SmpCommands.RecvAccountLockoutReport:
                        RecvAccountLockoutReport();
                        break;
                    case SmpCommands.RecvAccountManagementReport:
                        RecvAccountManagementReport();
                        break;
                    case SmpCommands.RecvSecurityGroupManagementReport:
                        RecvSecurityGroupManagementReport();
                        break;
                    case SmpCommands.RecvNewAccountsReport:
                        RecvNewAccountsReport();
                        break;
                    case SmpCommands.RecvLogonSessionsReport:
                        RecvLogonSessionsReport();
                        break;
                    case SmpCommands.RecvObjectAccessReport:
                        RecvObjectAccessReport();
                        break;
                    case SmpCommands.RecvAccountLockout_AD_WMI_Report:
                        RecvAccountLockout_AD_WMI_Report();
                        break;
                    case SmpCommands.RecvSftpClientTestResults:
                        RecvSftpClientTestResults();
                        break;
                    case SmpCommands.RecvSnmpClientTestResults:
                        RecvSnmpClientTestResults();
                        break;
                    case SmpCommands.RecvWindowsCredentialsTested:
                        RecvWindowsCredentialsTested();
                        break;
                    case SmpCommands.RecvTestTextLogEntryPatternResults:
                        RecvTestTextLogEntryPatternResults();
                        break;
                    case SmpCommands.RecvFileSize:
                        RecvFileSize();
                        break;
                    case SmpCommands.RecvLicenses:
                        RecvLicenses();
                        break;
                    case SmpCommands.RecvLicenseRegistered:
                        RecvLicenseRegistered();
                        break;
                    case SmpCommands.RecvLicenseRegisterError:
                        RecvLicenseRegisterError();
                        break;
                    case SmpCommands.RecvLicenseMaxNodesCountUpdated:
                        ReceivedLicenseMaxNodesCountUpdated();
                        break;
                    case SmpCommands.RecvLicenseReturned:
                        RecvLicenseReturned();
                        break;
                    case SmpCommands.RecvLicenseImported:
                        RecvLicenseImported();
                        break;

                    // The service ending the session arrives as an ordinary command, so it passes
                    // the authentication check like any other once access is granted.
                    case SmpCommands.Quit:
                        Quit();
                        break;

                    // A command without a handler of its own is treated as a bare acknowledgement
                    // of the request with this id. Any payload it carries is left unread.
                    default:
                        this.Session.IpcClient.ReceivedResponse(commandId);
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception thrown by a handler ends here and is logged. That includes the one
                // thrown by AccessDenied, so the denial text reaches the log, not the caller. A
                // request waiting for this reply gets the error instead of waiting on.
                Status(Priority.Error, String.Format("Unable to handle packet.  {0}", e.Message));
                this.Session.IpcClient.ErrorReceived(commandId, e);
            }
        }

        /// <summary>
        /// Serializes the command and hands the bytes to the transport as they are. No
        /// authentication check is made on the sending side.
        /// </summary>
        public void SendCommand(Command command)
        {
            plp.Send(command.SerializeOut());
        }

        /// <summary>
        /// The flag is set before IpcClient is told, so packets that follow the grant are already
        /// accepted.
        /// </summary>
        void AccessGranted()
        {
            authenticated = true;
            this.Session.IpcClient.AccessGranted();
        }

        /// <summary>
        /// The denial text is the only payload. Throwing it makes Recv log it and pass it to
        /// ErrorReceived with the request id.
        /// </summary>
        void AccessDenied()
        {
            throw new Exception(br.ReadString());
        }

        /// <summary>
        /// A single log message pushed by the service. No request id goes with it.
        /// </summary>
        void RecvLogMessage()
        {
            this.Session.IpcClient.LogMessageReceived(new LogMessage(br));
        }

        /// <summary>
        /// Wire layout: an Int32 count, then that many messages, each read with the extra true flag
        /// that the single-message handler does not pass. A count of 0 gives an empty array.
        /// </summary>
        void RecvLogFile()
        {
            int count;
            LogMessage[] logMessages;

            count = br.ReadInt32();
            logMessages = new LogMessage[count];

            for (int i = 0; i < count; i++)
                logMessages[i] = new LogMessage(br, true);

            this.Session.IpcClient.ReceivedLogFile(commandId, logMessages);
        }

        /// <summary>
        /// A function log message tied to the request that asked for it.
        /// </summary>
        void RecvFunctionLogMessage()
        {
            this.Session.IpcClient.FunctionLogMessageReceived(commandId, new FunctionLogMessage(br));
        }

        /// <summary>
        /// The configuration payload is parsed by the ConfigXmlCfg constructor and delivered to the
        /// request.
        /// </summary>
        void RecvConfigXml()
        {
            this.Session.IpcClient.ConfigXmlReceived(commandId, new ConfigXmlCfg(br));
        }

        /// <summary>
        /// A partial monitor state update. It is built straight from the reader and has no request
        /// id.
        /// </summary>
        void MonitorStateChanged()
        {
            this.Session.IpcClient.SubscriptionReceived(new MonitorStateUpdateData(br));
        }

        /// <summary>
        /// The 'as' cast passes null on when the decoded state is of another type.
        /// </summary>
        void MonitorComplete()
        {
            this.Session.IpcClient.SubscriptionReceived(GetStateDat() as BaseMonitorStateDat);
        }

        /// <summary>
        /// A finished server monitor sends its full state followed by a result. The result's format
        /// is chosen by the state's template config, so the state must be read first, and it must
        /// be a monitor state for the template lookup to work.
        /// </summary>
        void ServerMonitorComplete()
        {
            BaseMonitorStateDat state;
            MonitorResult result;

            state = GetStateDat() as BaseMonitorStateDat;
            result = state.TemplateCfg.BaseCfg.ReadResult(br);

            this.Session.IpcClient.SubscriptionReceived(state, result);
        }

        /// <summary>
        /// Wire layout: host id, template id, state byte, then message string. Both ids must exist
        /// in the client's Dats, or the lookup throws.
        /// </summary>
        void MonitorLog()
        {
            HostCfg hostCfg;
            TemplateCfg templateCfg;
            MonitorStates monitorState;
            string msg;

            hostCfg = GetHostCfg(command, br);
            templateCfg = GetTemplateCfg(command, br);
            monitorState = (MonitorStates)br.ReadByte();
            msg = br.ReadString();

            this.Session.IpcClient.SubscriptionReceived(hostCfg, templateCfg, monitorState, msg);
        }

        /// <summary>
        /// Same layout as MonitorLog, except that a Boolean running flag takes the place of the
        /// message.
        /// </summary>
        void MonitorIsRunning()
        {
            HostCfg hostCfg;
            TemplateCfg templateCfg;
            MonitorStates monitorState;
            bool isRunning;

            hostCfg = GetHostCfg(command, br);
            templateCfg = GetTemplateCfg(command, br);
            monitorState = (MonitorStates)br.ReadByte();
            isRunning = br.ReadBoolean();

            this.Session.IpcClient.SubscriptionReceived(hostCfg, templateCfg, monitorState, isRunning);
        }

        /// <summary>
        /// A partial auto-config state update, pushed without a request id.
        /// </summary>
        void AutoConfigStateChanged()
        {
            this.Session.IpcClient.SubscriptionReceived(new AutoConfigStateUpdateData(br));
        }

        void AutoConfigComplete()
        {
            this.Session.IpcClient.SubscriptionReceived(GetStateDat() as AutoConfigStateDat);
        }

        /// <summary>
        /// Wire layout: auto-config id, state byte, then message string. The id must exist in the
        /// auto-configs dat.
        /// </summary>
        void AutoConfigLog()
        {
            AutoConfigCfg cfg;
            AutoConfigStates autoConfigState;
            string msg;

            cfg = GetAutoConfigCfg(command, br);
            autoConfigState = (AutoConfigStates)br.ReadByte();
            msg = br.ReadString();

            this.Session.IpcClient.SubscriptionReceived(cfg, autoConfigState, msg);
        }

        /// <summary>
        /// A partial report state update, pushed without a request id.
        /// </summary>
        void ReportStateChanged()
        {
            this.Session.IpcClient.SubscriptionReceived(new ReportStateUpdateData(br));
        }

        void ReportComplete()
        {
            this.Session.IpcClient.SubscriptionReceived(GetStateDat() as ReportStateDat);
        }

        /// <summary>
        /// Wire layout: report id, state byte, then message string. The id must exist in the
        /// reports dat.
        /// </summary>
        void ReportLog()
        {
            ReportCfg cfg;
            ReportStates reportState;
            string msg;

            cfg = GetReportCfg(command, br);
            reportState = (ReportStates)br.ReadByte();
            msg = br.ReadString();

            this.Session.IpcClient.SubscriptionReceived(cfg, reportState, msg);
        }

        /// <summary>
        /// Dat payloads are parsed inside IpcClient from the shared reader. Nothing is read here.
        /// </summary>
        void RecvDat()
        {
            this.Session.IpcClient.RecvDat(br);
        }

        void RecvDats()
        {
            this.Session.IpcClient.RecvDats(br);
        }

        /// <summary>
        /// The state of one host in answer to a request: a state byte and a message. No host id
        /// travels with it.
        /// </summary>
        void RecvHostState()
        {
            MonitorStates monitorState;
            string msg;

            monitorState = (MonitorStates)br.ReadByte();
            msg = br.ReadString();

            this.Session.IpcClient.HostStateReceived(commandId, monitorState, msg);
        }

        /// <summary>
        /// Wire layout: an Int32 count, then for each host a UInt32 id, a state byte and a message.
        /// The ids stay plain numbers and are not checked against the Dats here. A count of 0 gives
        /// an empty list.
        /// </summary>
        void RecvHostStates()
        {
            int count;
            List<HostState> states;
            HostState state;

            count = br.ReadInt32();
            states = new List<HostState>();

            for (int i = 0; i < count; i++)
            {
                state = new HostState();
                state.HostId = br.ReadUInt32();
                state.MonitorState = (MonitorStates)br.ReadByte();
                state.Message = br.ReadString();

                states.Add(state);
            }

            this.Session.IpcClient.HostStatesReceived(commandId, states);
        }

        /// <summary>
        /// Same layout as RecvHostStates, keyed by template id instead of host id.
        /// </summary>
        void RecvMonitorStates()
        {
            int count;
            List<MonitorStateAndMessage> states;
            MonitorStateAndMessage state;

            count = br.ReadInt32();
            states = new List<MonitorStateAndMessage>();

            for (int i = 0; i < count; i++)
            {
                state = new MonitorStateAndMessage();
                state.TemplateId = br.ReadUInt32();
                state.MonitorState = (MonitorStates)br.ReadByte();
                state.Message = br.ReadString();

                states.Add(state);
            }

            this.Session.IpcClient.MonitorStatesReceived(commandId, states);
        }

        /// <summary>
        /// A full state dat in answer to a request. Its concrete type depends on the dat-type byte
        /// that GetStateDat reads.
        /// </summary>
        void RecvStateDat()
        {
            BaseStateDat state;

            state = GetStateDat();

            this.Session.IpcClient.StateReceived(commandId, state);
        }

        /// <summary>
        /// Reads the version and dat-type bytes, then reads ahead the ids that follow to find the
        /// configs. It then steps back so that the state's own constructor reads the ids again.
        /// </summary>
        BaseStateDat GetStateDat()
        {
            byte version;
            DatFileTypes dat;
            HostCfg hostCfg;
            TemplateCfg templateCfg;
            AutoConfigCfg autoConfigCfg;
            ReportCfg reportCfg;

            version = br.ReadByte();
            dat = (DatFileTypes)br.ReadByte();

            // Auto-config and report states start with one UInt32 id. Every other dat type starts
            // with a host id followed by a template id.
            switch (dat)
            {
                case DatFileTypes.AutoConfigsStateDat:
                    // The fixed number passed in the command position only appears in the error
                    // text if the id is unknown.
                    autoConfigCfg = GetAutoConfigCfg(515, br);
                    // Moves back 4 bytes so that the AutoConfigStateDat constructor reads the id
                    // itself. This needs a seekable base stream, which the MemoryStream given to
                    // Recv is.
                    br.BaseStream.Seek(-sizeof(uint), SeekOrigin.Current);
                    return new AutoConfigStateDat(autoConfigCfg, version, br);
                case DatFileTypes.ReportStateDat:
                    reportCfg = GetReportCfg(515, br);
                    // Moves back over the single report id for the same reason as the auto-config
                    // case.
                    br.BaseStream.Seek(-sizeof(uint), SeekOrigin.Current);
                    return new ReportStateDat(reportCfg, version, br);
                default:
                    // For example, host id 7 and template id 12 take 8 bytes. The reader is moved
                    // back 8 bytes to the start of host id 7 before TemplateFactory builds the
                    // state for that template.
                    hostCfg = GetHostCfg(515, br);
                    templateCfg = GetTemplateCfg(515, br);
                    br.BaseStream.Seek(-(2 * sizeof(uint)), SeekOrigin.Current);
                    return TemplateFactory.GetState(hostCfg, templateCfg, version, br);
            }
        }

        /// <summary>
        /// The reply holds only a UInt32 id, which is passed on with the request id. Reports and
        /// templates use the same layout below.
        /// </summary>
        void RecvHostSet()
        {
            uint id;

            id = br.ReadUInt32();

            this.Session.IpcClient.HostSetReceived(commandId, id);
        }

        void RecvReportSet()
        {
            uint id = br.ReadUInt32();

            this.Session.IpcClient.ReportSetReceived(commandId, id);
        }

        void RecvTemplateSet()
        {
            uint id = br.ReadUInt32();

            this.Session.IpcClient.TemplateSetReceived(commandId, id);
        }

        /// <summary>
        /// The waiting request gets the error before it is logged. RecvError does not throw, so
        /// Recv's catch does not run for it.
        /// </summary>
        void RecvError()
        {
            string msg;

            msg = br.ReadString();

            this.Session.IpcClient.ErrorReceived(commandId, new Exception(msg));

            Status(Priority.Error, msg);
        }

        // + ---------- +
        // | Operations |
        // + ---------- +

        void Status(Priority pri, string msg)
        {
            // Every log line from this class carries the (SMP) prefix.
            Logger.Log(pri, String.Format("(SMP) {0}", msg));
        }

        /// <summary>
        /// Wire layout: an Int32 count, then one result-type byte only when the count is above 0,
        /// then the results. For example, a count of 3 reads the type once and calls CreateResult
        /// three times with it. A count of 0 reads nothing more and sends an empty list.
        /// </summary>
        void RecvHistory()
        {
            List<BaseResult> results;
            int count;

            results = new List<BaseResult>();
            count = br.ReadInt32();

            if (count > 0)
            {
                ResultTypes type = (ResultTypes)br.ReadByte();
                
                for (int i = 0; i < count; i++)
                    results.Add(TemplateFactory.CreateResult(type, br));
            }

            this.Session.IpcClient.OnHistoryReceived(commandId, results);
        }

        /// <summary>
        /// Same layout as RecvHistory: one shared type byte, present only when the count is above
        /// 0.
        /// </summary>
        void RecvDiskHistory()
        {
            List<BaseCollectionMonitorResultItem> results;
            int count;

            results = new List<BaseCollectionMonitorResultItem>();
            count = br.ReadInt32();

            if (count > 0)
            {
                ResultTypes type = (ResultTypes)br.ReadByte();

                // The 'as' cast turns a result of another kind into a null list entry instead of
                // throwing.
                for (int i = 0; i < count; i++)
                    results.Add(TemplateFactory.CreateResult(type, br) as BaseCollectionMonitorResultItem);
            }

            this.Session.IpcClient.OnDiskHistoryReceived(commandId, results);
        }

        void RecvHistoryLocation()
        {
            // The reply is a single location string.
            this.Session.IpcClient.OnHistoryLocationReceived(commandId, br.ReadString());
        }

        /// <summary>
        /// The SmartDetail constructor reads the whole payload.
        /// </summary>
        void RecvSmartData()
        {
            this.Session.IpcClient.OnSmartDataReceived(commandId, new SmartDetail(br));
        }

        /// <summary>
        /// Wire layout: an Int32 count, then that many log names.
        /// </summary>
        void RecvEventLogList()
        {
            int count;
            List<string> eventLogs;

            count = br.ReadInt32();
            eventLogs = new List<string>();

            for (int i = 0; i < count; i++)
                eventLogs.Add(br.ReadString());

            this.Session.IpcClient.OnEventLogListReceived(commandId, eventLogs);
        }

        /// <summary>
        /// Wire layout: host id, log name, format version byte, then the entry. The version is read
        /// here and passed to the entry's constructor, which reads the rest. The result is pushed
        /// without a request id.
        /// </summary>
        void RecvEventLogEntry()
        {
            HostCfg hostCfg;
            CBEventLogEntry eventLogEntry;
            ELFVersion version;
            string eventLog;

            hostCfg = GetHostCfg(command, br);
            eventLog = br.ReadString();
            version = (ELFVersion)br.ReadByte();
            eventLogEntry = new CBEventLogEntry(eventLog, version, br);

            this.Session.IpcClient.HostLogEntryReceived(new HostLogEntry(hostCfg, eventLogEntry));
        }

        /// <summary>
        /// Each service is two strings, kept together as a two-element array in wire order.
        /// </summary>
        void RecvServiceList()
        {
            int count;
            string[] info;
            List<string[]> services;

            count = br.ReadInt32();
            services = new List<string[]>();

            for (int i = 0; i < count; i++)
            {
                info = new string[2];
                info[0] = br.ReadString();
                info[1] = br.ReadString();

                services.Add(info);
            }

            this.Session.IpcClient.OnServiceListReceived(commandId, services);
        }

        /// <summary>
        /// Wire layout: an Int32 count, then that many process name strings.
        /// </summary>
        void RecvProcessList()
        {
            int count;
            List<string> procs;

            count = br.ReadInt32();
            procs = new List<string>();

            for (int i = 0; i < count; i++)
            {
                procs.Add(br.ReadString());
            }

            this.Session.IpcClient.OnProcessListReceived(commandId, procs);
        }

        /// <summary>
        /// The count is a single byte, so at most 255 CPUs fit. Each CPU becomes an object array of
        /// name, description and a UInt16 load, so consumers must unbox the third item as ushort.
        /// </summary>
        void RecvCpuLoad()
        {
            byte count;
            object[] cpus;
            string cpuName;
            string cpuDesc;
            ushort cpuLoad;

            count = br.ReadByte();
            cpus = new object[count];

            for (byte i = 0; i < count; i++)
            {
                cpuName = br.ReadString();
                cpuDesc = br.ReadString();
                cpuLoad = br.ReadUInt16();

                cpus[i] = new object[3] { cpuName, cpuDesc, cpuLoad };
            }

            this.Session.IpcClient.OnCpuLoadReceived(commandId, cpus);
        }

        /// <summary>
        /// Two UInt64 values, stored at index 0 and index 1 in wire order.
        /// </summary>
        void RecvMemoryLoad()
        {
            ulong[] memory;

            memory = new ulong[2];
            memory[0] = br.ReadUInt64();
            memory[1] = br.ReadUInt64();

            this.Session.IpcClient.OnMemoryLoadReceived(commandId, memory);
        }

        /// <summary>
        /// Four values are boxed in wire order as byte, ulong, uint and uint. Readers of the array
        /// must unbox each one with exactly that type, or get an InvalidCastException.
        /// </summary>
        void RecvProccessResources()
        {
            object[] results;

            results = new object[4];
            results[0] = br.ReadByte();
            results[1] = br.ReadUInt64();
            results[2] = br.ReadUInt32();
            results[3] = br.ReadUInt32();

            this.Session.IpcClient.OnProcessResourcesReceived(commandId, results);
        }

        void RecvEventLogProperties()
        {
            HostCfg hostCfg;
            EventLogProperties properties;

            // The properties name their host by name rather than by id.
            hostCfg = GetHostCfg(this.Session.IpcClient.Dats, br);
            properties = new EventLogProperties(hostCfg, br);

            this.Session.IpcClient.OnEventLogPropertiesReceived(commandId, properties);
        }

        /// <summary>
        /// A UInt16 count limits the reply to 65,535 drives. Each MyDriveInfo reads its own fields.
        /// </summary>
        void RecvDiskSpace()
        {
            ushort count;
            MyDriveInfo[] driveInfo;

            count = br.ReadUInt16();
            driveInfo = new MyDriveInfo[count];

            for (ushort i = 0; i < count; i++)
                driveInfo[i] = new MyDriveInfo(br);

            this.Session.IpcClient.OnDiskSpaceReceived(commandId, driveInfo);
        }

        /// <summary>
        /// A type byte picks how the value is read. An unknown type reads nothing more and passes
        /// null. A TimeSpan travels as an Int64 tick count, so 10,000,000 ticks is one second.
        /// </summary>
        void RecvSnmpValue()
        {
            object value;

            value = null;

            switch ((DataTypes)br.ReadByte())
            {
                case DataTypes.Int32:
                    value = br.ReadInt32();
                    break;
                case DataTypes.UInt32:
                    value = br.ReadUInt32();
                    break;
                case DataTypes.UInt64:
                    value = br.ReadUInt64();
                    break;
                case DataTypes.String:
                    value = br.ReadString();
                    break;
                case DataTypes.TimeSpan:
                    value = new TimeSpan(br.ReadInt64());
                    break;
                default:
                    value = null;
                    break;
            }

            this.Session.IpcClient.SnmpValueReceived(commandId, value);
        }

        /// <summary>
        /// Wire layout: host id, a flag byte, the agent address as an object identifier, an Int32
        /// variable count, then the variables. The trap is pushed without a request id.
        /// </summary>
        void RecvSnmpTrap()
        {
            HostCfg hostCfg;
            Lextm.SharpSnmpLib.ObjectIdentifier agentAddr;
            int varCount;

            Lextm.SharpSnmpLib.ObjectIdentifier varId;
            int varLength;
            Lextm.SharpSnmpLib.ISnmpData varDat;

            List<Lextm.SharpSnmpLib.Variable> vars;

            hostCfg = GetHostCfg(command, br);
            // The byte only advances the reader. Its value is not used.
            br.ReadByte(); // is IP4
            agentAddr = new Lextm.SharpSnmpLib.ObjectIdentifier(br.ReadUInts());
            varCount = br.ReadInt32();

            vars = new List<Lextm.SharpSnmpLib.Variable>();

            for (int i = 0; i < varCount; i++)
            {
                // Each variable is an object identifier, an Int32 byte length, then that many raw
                // bytes, which SharpSnmpLib decodes into typed SNMP data.
                varId = new Lextm.SharpSnmpLib.ObjectIdentifier(br.ReadUInts());
                varLength = br.ReadInt32();
                varDat = Lextm.SharpSnmpLib.DataFactory.CreateSnmpData(br.ReadBytes(varLength));

                Lextm.SharpSnmpLib.Variable var;

                var = new Lextm.SharpSnmpLib.Variable(varId, varDat);
                vars.Add(var);
            }

            this.Session.IpcClient.SnmpTrapReceived(hostCfg, agentAddr, vars);
        }

        /// <summary>
        /// The reply is a single message string.
        /// </summary>
        void RecvActionTested()
        {
            string msg;

            msg = br.ReadString();

            this.Session.IpcClient.ActionTested(commandId, msg);
        }

        /// <summary>
        /// Reads the dat version, skips the byte that follows, and reloads the common HTML
        /// templates in place. The load runs before ReceivedResponse, so the request completes only
        /// after the templates are replaced.
        /// </summary>
        void RecvHtmlTemplatesReset()
        {
            byte version;

            version = br.ReadByte();
            br.ReadByte();

            this.Session.IpcClient.Dats.CommonHtmlTemplatesDat.Load(version, br);
            this.Session.IpcClient.ReceivedResponse(commandId);
        }

        /// <summary>
        /// A state byte and a message describing the service as a whole.
        /// </summary>
        void RecvGlobalState()
        {
            GlobalStates state;
            string msg;

            state = (GlobalStates)br.ReadByte();
            msg = br.ReadString();

            this.Session.IpcClient.GlobalStateReceived(commandId, state, msg);
        }

        /// <summary>
        /// Wire layout: version byte, action type byte, then the action's own data. Each action
        /// kind is pushed through its own SubscriptionReceived overload without a request id.
        /// </summary>
        void RecvFireDesktopAction()
        {
            byte version;
            ActionTypes type;
            SoundActionData soundAction;
            MessageBoxActionData messageBoxAction;
            ManageProcessActionData manageProcessAction;

            version = br.ReadByte();

            // A version equal to SmpConstants.None or newer than BaseDesktopActionDataVersion is
            // refused, so a client throws on action data from a newer format.
            if (version == SmpConstants.None || SmpConstants.BaseDesktopActionDataVersion < version)
                throw new Exception("BaseDesktopActionData: Invalid version");

            type = (ActionTypes)br.ReadByte();

            switch (type)
            {
                case ActionTypes.Sound:
                    soundAction = new SoundActionData(br);
                    this.Session.IpcClient.SubscriptionReceived(soundAction);
                    break;
                case ActionTypes.MessageBox:
                    messageBoxAction = new MessageBoxActionData(br);
                    this.Session.IpcClient.SubscriptionReceived(messageBoxAction);
                    break;
                case ActionTypes.ManageProcess:
                    manageProcessAction = new ManageProcessActionData(br);
                    this.Session.IpcClient.SubscriptionReceived(manageProcessAction);
                    break;
                // An action type without a case throws NotImplementedException, which Recv logs
                // and reports to the request.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Only path strings are read. No file contents travel with this reply. A count of 0 gives
        /// an empty array.
        /// </summary>
        void RecvFiles()
        {
            int count;
            string[] files;
            string path;

            count = br.ReadInt32();
            files = new string[count];

            for (int i = 0; i < count; i++)
            {
                path = br.ReadString();
                files[i] = path;
            }

            this.Session.IpcClient.ReceivedFiles(commandId, files);
        }

        /// <summary>
        /// Wire layout: file name, Int32 length, then the bytes. The bytes are written to a file
        /// under that name in the temp directory, and the request gets the full path.
        /// </summary>
        void RecvFile()
        {
            string fileName;
            int length;
            byte[] bytes;
            string path;

            fileName = br.ReadString();
            length = br.ReadInt32();
            // ReadBytes returns fewer bytes than asked for if the stream ends first, and the file
            // then holds only what was read.
            bytes = br.ReadBytes(length);
            path = GetTempFilePath(fileName);

            // Any file of that name is removed first, so the file ends up holding only this
            // packet's bytes.
            if (File.Exists(path))
                File.Delete(path);

            using (FileStream fs = CBFile.Open(path, FileMode.Create, FileAccess.Write, FileShare.None))
                fs.Write(bytes, 0, bytes.Length);

            this.Session.IpcClient.ReceivedFile(commandId, path);
        }

        /// <summary>
        /// Joins the name to the full temp directory path. The result is accepted only if it still
        /// lies under that directory and is longer than it. For example, with temp C:\Temp\, a.txt
        /// gives C:\Temp\a.txt; ..\a.txt resolves to C:\a.txt and throws; a name that resolves to
        /// C:\Temp\ itself throws too.
        /// </summary>
        private static string GetTempFilePath(string fileName)
        {
            string tempPath;
            string path;

            tempPath = Path.GetFullPath(Path.GetTempPath());
            // The trailing separator makes the prefix test below match whole directory names only,
            // so C:\TempX\a.txt does not pass as a file under C:\Temp.
            if (!tempPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                tempPath += Path.DirectorySeparatorChar;

            path = Path.GetFullPath(tempPath + fileName);

            // The comparison ignores case, so C:\TEMP\a.txt still counts as lying under C:\Temp\.
            if (!path.StartsWith(tempPath, StringComparison.OrdinalIgnoreCase) || path.Length == tempPath.Length)
                throw new Exception(String.Format("Invalid file name: {0}", fileName));

            return path;
        }

        /// <summary>
        /// Wire layout: an Int32 count, then that many licenses, each read by the License
        /// constructor.
        /// </summary>
        void RecvLicenses()
        {
            int count;
            License[] licenses;

            count = br.ReadInt32();
            licenses = new License[count];

            for (int i = 0; i < count; i++)
                licenses[i] = new License(br);

            this.Session.IpcClient.ReceivedLicenses(commandId, licenses);
        }

        /// <summary>
        /// The license arrives in the ITALicense layout and is wrapped in a License. RecvLicenses
        /// and RecvLicenseImported read License directly instead.
        /// </summary>
        void RecvLicenseRegistered()
        {
            License license;

            license = new License(new ITALicense(br));
            this.Session.IpcClient.ReceivedLicenseRegistered(commandId, license);
        }

        void RecvLicenseRegisterError()
        {
            Exception ex;

            // A leading byte is skipped before the message. Only the text reaches the request,
            // wrapped in an Exception.
            br.ReadByte();
            ex = new Exception(br.ReadString());
            this.Session.IpcClient.ReceivedLicenseRegisterError(commandId, ex);
        }

        /// <summary>
        /// An imported license is read in the plain License layout but reported through the same
        /// callback as a registered one.
        /// </summary>
        void RecvLicenseImported()
        {
            License license;

            license = new License(br);
            this.Session.IpcClient.ReceivedLicenseRegistered(commandId, license);
        }

        /// <summary>
        /// The updated license arrives in the ITALicense layout, as in RecvLicenseRegistered.
        /// </summary>
        void ReceivedLicenseMaxNodesCountUpdated()
        {
            License license;

            license = new License(new ITALicense(br));
            this.Session.IpcClient.ReceivedLicenseMaxNodesCountUpdated(commandId, license);
        }

        void RecvLicenseReturned()
        {
            bool hasActiveLicense;
            License license;

            // A false flag means no license follows, and the request gets null.
            hasActiveLicense = br.ReadBoolean();
            
            license = null;
            if (hasActiveLicense)
                license = new License(new ITALicense(br));

            this.Session.IpcClient.ReceivedLicenseReturned(commandId, license);
        }

        // + ------- +
        // | Getters |
        // + ------- +

        HostCfg GetHostCfg(ushort command, BinaryReader br)
        {
            uint hostId;
            HostCfg host;

            // The id is consumed even when the lookup fails, but the rest of the packet is not
            // read after the throw below.
            hostId = br.ReadUInt32();

            host = this.Session.IpcClient.Dats.HostsDat.GetItem(hostId);

            // The message names the command and the id. Inside Recv this becomes an error for the
            // waiting request.
            if (host == null)
                throw new Exception(String.Format("Invalid host.  Command: {0}  HostID: {1}", command, hostId));

            return host;
        }

        /// <summary>
        /// Reads a host by name; a host the client's dats do not hold gives an unsaved HostCfg of
        /// that name.
        /// </summary>
        HostCfg GetHostCfg(Dats dats, BinaryReader br)
        {
            string host = br.ReadString();
            return dats.HostsDat.GetItem(host) ?? new HostCfg(dats, host);
        }

        /// <summary>
        /// Same lookup and failure rule as GetHostCfg by id, against the templates dat.
        /// </summary>
        TemplateCfg GetTemplateCfg(ushort command, BinaryReader br)
        {
            uint templateId;
            TemplateCfg template;

            templateId = br.ReadUInt32();

            template = this.Session.IpcClient.Dats.TemplatesDat.GetItem(templateId);

            if (template == null)
                throw new Exception(String.Format("Invalid template.  Command: {0}  TemplateID: {1}", command, templateId));

            return template;
        }

        /// <summary>
        /// Same lookup and failure rule as GetHostCfg by id, against the auto-configs dat.
        /// </summary>
        AutoConfigCfg GetAutoConfigCfg(ushort command, BinaryReader br)
        {
            uint autoConfigId;
            AutoConfigCfg autoConfig;

            autoConfigId = br.ReadUInt32();

            autoConfig = this.Session.IpcClient.Dats.AutoConfigsDat.GetItem(autoConfigId);

            if (autoConfig == null)
                throw new Exception(String.Format("Invalid autoconfig.  Command: {0}  AutoConfigID: {1}", command, autoConfigId));

            return autoConfig;
        }

        /// <summary>
        /// Same lookup and failure rule as GetHostCfg by id, against the reports dat.
        /// </summary>
        ReportCfg GetReportCfg(ushort command, BinaryReader br)
        {
            uint reportId;
            ReportCfg report;

            reportId = br.ReadUInt32();

            report = this.Session.IpcClient.Dats.ReportsDat.GetItem(reportId);

            if (report == null)
                throw new Exception(String.Format("Invalid report.  Command: {0}  ReportID: {1}", command, reportId));

            return report;
        }

        /// <summary>
        /// Ten fields in fixed order become a dictionary keyed by display label. The values keep
        /// mixed boxed types: strings for the first two, Int32 for the six counts, and bytes for
        /// CPU and Mem. The start time travels as ticks and becomes text in the current culture's
        /// format. No request id goes with it.
        /// </summary>
        private void RecvStats1()
        {
            Dictionary<string, object> stats = new Dictionary<string, object>();
            
            stats.Add("Logon as", br.ReadString());
            stats.Add("Started at", new DateTime(br.ReadInt64()).ToString());
            stats.Add("Number of configured hosts", br.ReadInt32());
            stats.Add("Number of triggered hosts", br.ReadInt32());
            stats.Add("Number of executing monitors", br.ReadInt32());
            stats.Add("Number of executing reports", br.ReadInt32());
            stats.Add("Number of executing auto configurators", br.ReadInt32());
            stats.Add("Number of emails sent", br.ReadInt32());
            stats.Add("CPU", br.ReadByte());
            stats.Add("Mem", br.ReadByte());

            this.Session.IpcClient.ReceivedStats1(stats);
        }

        /// <summary>
        /// Wire layout: an Int32 count, then that many records. Each record is built with the
        /// client's Dats at hand.
        /// </summary>
        private void RecvDataProviderStats()
        {
            int count;
            List<DataProviderStats> stats;

            count = br.ReadInt32();
            stats = new List<DataProviderStats>();

            for (int i = 0; i < count; i++)
                stats.Add(new DataProviderStats(this.Session.IpcClient.Dats, br));

            this.Session.IpcClient.ReceivedDataProviderStats(commandId, stats);
        }

        /// <summary>
        /// Each item is a host id, a template id and a result whose format that template's config
        /// decides, so both ids must resolve before the result can be read. One unknown id ends the
        /// whole report with an error.
        /// </summary>
        private void RecvSummaryReport()
        {
            int count;
            List<SummaryReportItem> report;
            HostCfg hostCfg;
            TemplateCfg templateCfg;
            MonitorResult result;

            count = br.ReadInt32();
            report = new List<SummaryReportItem>();

            for (int i = 0; i < count; i++)
            {
                hostCfg = GetHostCfg(command, br);
                templateCfg = GetTemplateCfg(command, br);

                result = templateCfg.BaseCfg.ReadResultFromPacket(br);

                report.Add(new SummaryReportItem(hostCfg, templateCfg, result));
            }

            this.Session.IpcClient.ReceivedSummaryReport(commandId, report);
        }

        /// <summary>
        /// Same layout as RecvSummaryReport, except that each result is read with ReadDetailResult.
        /// </summary>
        private void RecvCachedSummaryReport()
        {
            int count;
            List<SummaryReportItem> report;
            HostCfg hostCfg;
            TemplateCfg templateCfg;
            MonitorResult result;

            count = br.ReadInt32();
            report = new List<SummaryReportItem>();

            for (int i = 0; i < count; i++)
            {
                hostCfg = GetHostCfg(command, br);
                templateCfg = GetTemplateCfg(command, br);

                result = templateCfg.BaseCfg.ReadDetailResult(br);

                report.Add(new SummaryReportItem(hostCfg, templateCfg, result));
            }

            this.Session.IpcClient.ReceivedSummaryReport(commandId, report);
        }

        /// <summary>
        /// Wire layout: report id, a flag, a count, then items shaped like those of the summary
        /// reports. The flag picks the reader for every item: true uses ReadResultFromPacket, false
        /// uses ReadDetailResult. The report config goes to IpcClient along with the updated items.
        /// </summary>
        private void RecvSummaryReportUpdated()
        {
            ReportCfg report;
            bool isDetailReport;
            int count;
            List<SummaryReportItem> updatedItems;
            HostCfg hostCfg;
            TemplateCfg templateCfg;
            MonitorResult result;

            report = GetReportCfg(command, br);
            isDetailReport = br.ReadBoolean();
            count = br.ReadInt32();
            updatedItems = new List<SummaryReportItem>();

            for (int i = 0; i < count; i++)
            {
                hostCfg = GetHostCfg(command, br);
                templateCfg = GetTemplateCfg(command, br);

                if (isDetailReport)
                {
                    result = templateCfg.BaseCfg.ReadResultFromPacket(br);
                }
                else
                {
                    result = templateCfg.BaseCfg.ReadDetailResult(br);
                }
                
                updatedItems.Add(new SummaryReportItem(hostCfg, templateCfg, result));
            }

            this.Session.IpcClient.ReceivedSummaryReport(commandId, report, updatedItems);
        }

        /// <summary>
        /// The reply is a single Boolean result.
        /// </summary>
        void RecvSftpClientTestResults()
        {
            bool testResult;

            testResult = br.ReadBoolean();
            this.Session.IpcClient.TestSftpClientComplete(commandId, testResult);
        }

        /// <summary>
        /// The reply is a single error text, passed on unchanged.
        /// </summary>
        void RecvSnmpClientTestResults()
        {
            string errMsg;

            errMsg = br.ReadString();
            this.Session.IpcClient.TestSnmpClientComplete(commandId, errMsg);
        }

        void RecvWindowsCredentialsTested()
        {
            bool testResult;

            testResult = br.ReadBoolean();
            this.Session.IpcClient.TestWindowsCredentialsComplete(commandId, testResult);
        }

        /// <summary>
        /// Wire layout: error text, a byte count of groups from 0 to 255, then the group strings.
        /// </summary>
        void RecvTestTextLogEntryPatternResults()
        {
            string errMsg;
            int groupsCount;
            string[] groups;

            errMsg = br.ReadString();
            groupsCount = br.ReadByte();
            groups = new string[groupsCount];

            for (int i = 0; i < groupsCount; i++)
                groups[i] = br.ReadString();

            this.Session.IpcClient.TestTextLogEntryPatternCfgComplete(commandId, errMsg, groups);
        }

        /// <summary>
        /// Wire layout: host id, format version byte, then the entry. The entry is pushed without a
        /// request id, like event log entries.
        /// </summary>
        void RecvSyslogEntry()
        {
            HostCfg hostCfg;
            SyslogEntry syslogEntry;
            SLFVersion version;

            hostCfg = GetHostCfg(command, br);
            version = (SLFVersion)br.ReadByte();
            syslogEntry = new SyslogEntry(version, br);

            this.Session.IpcClient.HostLogEntryReceived(new HostLogEntry(hostCfg, syslogEntry));
        }

        /// <summary>
        /// Two stats blocks arrive in a fixed order. The array holds the current figures at index 0
        /// and the daily totals at index 1. No request id goes with them.
        /// </summary>
        void RecvSyslogStats()
        {
            SyslogServerStats current;
            SyslogServerStats dailyTotal;

            current = new SyslogServerStats(br);
            dailyTotal = new SyslogServerStats(br);

            this.Session.IpcClient.ReceivedSyslogStats(new SyslogServerStats[] { current, dailyTotal });
        }

        /// <summary>
        /// Wire layout: an Int32 computer count, then for each computer a name, an Int32 log count
        /// and the log names. If a computer name repeats, its logs are still read to keep the
        /// reader in step, but only the first list is kept. For example, A[x], B[y], A[z] yields A
        /// with [x] and B with [y].
        /// </summary>
        void RecvGetEventLogIndex()
        {
            int computersCount;
            Dictionary<string, List<string>> logRepo;
            string computer;
            int logsCount;
            List<string> logs;


            computersCount = br.ReadInt32();
            logRepo = new Dictionary<string, List<string>>();

            for (int i = 0; i < computersCount; i++)
            {
                computer = br.ReadString();

                logsCount = br.ReadInt32();
                logs = new List<string>();

                for (int j = 0; j < logsCount; j++)
                {
                    logs.Add(br.ReadString());
                }
                if (!logRepo.ContainsKey(computer))
                {
                    logRepo.Add(computer, logs);
                }
            }

            this.Session.IpcClient.OnEventLogIndexReceived(commandId, logRepo);
        }

        /// <summary>
        /// Wire layout: an Int32 count, then that many log names.
        /// </summary>
        void RecvGetComputerEventLogList()
        {
            int logsCount;
            List<string> logs;

            logsCount = br.ReadInt32();
            logs = new List<string>();

            for (int i = 0; i < logsCount; i++)
            {
                logs.Add(br.ReadString());
            }

            this.Session.IpcClient.OnComputerEventLogListReceived(commandId, logs);
        }

        /// <summary>
        /// Wire layout: an Int32 count, then that many syslog names.
        /// </summary>
        void RecvGetSyslogList()
        {
            int logsCount;
            List<string> logs;

            logsCount = br.ReadInt32();
            logs = new List<string>();

            for (int i = 0; i < logsCount; i++)
            {
                logs.Add(br.ReadString());
            }

            this.Session.IpcClient.OnSyslogListReceived(commandId, logs);
        }

        /// <summary>
        /// Same layout and duplicate rule as RecvGetEventLogIndex, for text logs.
        /// </summary>
        void RecvGetTextLogIndex()
        {
            int computersCount;
            Dictionary<string, List<string>> logRepo;
            string computer;
            int logsCount;
            List<string> logs;


            computersCount = br.ReadInt32();
            logRepo = new Dictionary<string, List<string>>();

            for (int i = 0; i < computersCount; i++)
            {
                computer = br.ReadString();

                logsCount = br.ReadInt32();
                logs = new List<string>();

                for (int j = 0; j < logsCount; j++)
                {
                    logs.Add(br.ReadString());
                }
                if (!logRepo.ContainsKey(computer))
                {
                    logRepo.Add(computer, logs);
                }
            }

            this.Session.IpcClient.OnTextLogIndexReceived(commandId, logRepo);
        }

        /// <summary>
        /// Wire layout: an Int32 count, then that many text log names.
        /// </summary>
        void RecvGetComputerTextLogList()
        {
            int logsCount;
            List<string> logs;

            logsCount = br.ReadInt32();
            logs = new List<string>();

            for (int i = 0; i < logsCount; i++)
            {
                logs.Add(br.ReadString());
            }

            this.Session.IpcClient.OnComputerTextLogListReceived(commandId, logs);
        }

        /// <summary>
        /// Pairs of path and Int32 entry count, in wire order. A list rather than a dictionary
        /// holds them, so a repeated path stays as a separate pair.
        /// </summary>
        void RecvEventLogsHostEntryCount()
        {
            int res;
            List<KeyValuePair<string, int>> entries;
            string path;
            int entryCount;

            res = br.ReadInt32();
            entries = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < res; i++)
            {
                path = br.ReadString();
                entryCount = br.ReadInt32();
                entries.Add(new KeyValuePair<string, int>(path, entryCount));
            }

            this.Session.IpcClient.OnEventLogsHostEntryCountReceived(commandId, entries);
        }

        /// <summary>
        /// Same pair layout as RecvEventLogsHostEntryCount.
        /// </summary>
        void RecvEventLogsEntryCount()
        {
            int res;
            List<KeyValuePair<string, int>> entries;
            string path;
            int entryCount;

            res = br.ReadInt32();
            entries = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < res; i++)
            {
                path = br.ReadString();
                entryCount = br.ReadInt32();
                entries.Add(new KeyValuePair<string, int>(path, entryCount));
            }

            this.Session.IpcClient.OnEventLogsEntryCountReceived(commandId, entries);
        }

        /// <summary>
        /// The EventLogSummary constructor reads the whole payload.
        /// </summary>
        void RecvEventLogStats()
        {
            EventLogSummary summary;

            summary = new EventLogSummary(br);

            this.Session.IpcClient.OnEventLogSummaryReceived(commandId, summary);
        }

        /// <summary>
        /// Wire layout: an Int32 count, then that many SourceIdentifier records.
        /// </summary>
        void RecvEventLogSouceIdStats()
        {
            int res;
            List<SourceIdentifier> sourceIdentifiers;
            SourceIdentifier sourceId;
            
            res = br.ReadInt32();
            sourceIdentifiers = new List<SourceIdentifier>();
            for (int i = 0; i < res; i++)
            {
                sourceId = new SourceIdentifier(br);
                sourceIdentifiers.Add(sourceId);
            }

            this.Session.IpcClient.OnGetEventLogEventSummaryReceived(commandId, sourceIdentifiers);
        }

        void RecvEventLogLevelStats()
        {
            EventLogLevelSummary summary;

            summary = new EventLogLevelSummary(br);

            this.Session.IpcClient.OnEventLogLevelSummaryReceived(commandId, summary);
        }

        void RecvLogRepositorySyslogStats()
        {
            SyslogSummary summary;

            summary = new SyslogSummary(br);

            this.Session.IpcClient.OnSyslogSummaryReceived(commandId, summary);
        }

        /// <summary>
        /// Same pair layout as RecvEventLogsHostEntryCount, for syslogs.
        /// </summary>
        void RecvSyslogsTotalEntryCount()
        {
            int res;
            List<KeyValuePair<string, int>> entries;
            string path;
            int entryCount;

            res = br.ReadInt32();
            entries = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < res; i++)
            {
                path = br.ReadString();
                entryCount = br.ReadInt32();
                entries.Add(new KeyValuePair<string, int>(path, entryCount));
            }

            this.Session.IpcClient.OnGetSyslogsTotalEntryCountCommandReceived(commandId, entries);
        }

        void RecvLogRepositorySyslogFacilityStats()
        {
            SyslogFacilitySummary summary;

            summary = new SyslogFacilitySummary(br);

            this.Session.IpcClient.OnSyslogFacilitySummaryReceived(commandId, summary);
        }

        void RecvLogRepositorySyslogPriorityStats()
        {
            SyslogPrioritySummary summary;

            summary = new SyslogPrioritySummary(br);

            this.Session.IpcClient.OnSyslogPrioritySummaryReceived(commandId, summary);
        }

        void RecvLogRepositoryTextLogStats()
        {
            TextLogSummary summary;

            summary = new TextLogSummary(br);

            this.Session.IpcClient.OnTextLogSummaryReceived(commandId, summary);
        }

        /// <summary>
        /// Same pair layout as RecvEventLogsHostEntryCount, for text logs.
        /// </summary>
        void RecvTextLogsTotalEntryCount()
        {
            int res;
            List<KeyValuePair<string, int>> entries;
            string path;
            int entryCount;

            res = br.ReadInt32();
            entries = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < res; i++)
            {
                path = br.ReadString();
                entryCount = br.ReadInt32();
                entries.Add(new KeyValuePair<string, int>(path, entryCount));
            }

            this.Session.IpcClient.OnGetTextLogsTotalEntryCountCommandReceived(commandId, entries);
        }

        /// <summary>
        /// Wire layout: an Int32 count, then that many user names.
        /// </summary>
        void RecvSecurityEventLogUsers()
        {
            int count;
            string[] users;

            count = br.ReadInt32();
            users = new string[count];

            for (int i = 0; i < count; i++)
            {
                users[i] = br.ReadString();
            }

            this.Session.IpcClient.OnSecurityEventLogUsersReceived(commandId, users);
        }

        /// <summary>
        /// The report body is a set of generic tables decoded by SerializeInDataTables.
        /// </summary>
        void RecvFailedLogonsReport()
        {
            List<DataTable> dataTables;

            dataTables = SerializeInDataTables();

            this.Session.IpcClient.OnFailedLogonsReportReceived(commandId, dataTables);
        }

        void RecvSuccessLogonsReport()
        {
            List<DataTable> dataTables;

            dataTables = SerializeInDataTables();

            this.Session.IpcClient.OnSuccessLogonsReportReceived(commandId, dataTables);
        }

        /// <summary>
        /// Wire layout: entry format version, log repository file version, an Int32 count, then the
        /// entries. The first byte must be neither SmpConstants.None nor newer than
        /// AccountLockoutEntryVersion. Both versions are passed to each entry's constructor.
        /// </summary>
        void RecvAccountLockoutReport()
        {
            byte version;
            ELFVersion logRepoFileVersion;
            int count;
            AccountLockoutEntry[] entries;

            version = br.ReadByte();
            if (version == SmpConstants.None || SmpConstants.AccountLockoutEntryVersion < version)
                throw new Exception("AccountLockoutEntry: Invalid version");

            logRepoFileVersion = (ELFVersion)br.ReadByte();
            count = br.ReadInt32();
            entries = new AccountLockoutEntry[count];

            for (int i = 0; i < count; i++)
            {
                entries[i] = new AccountLockoutEntry(version, logRepoFileVersion, br);
            }

            this.Session.IpcClient.OnAccountLockoutReportReceived(commandId, entries);
        }

        /// <summary>
        /// Same layout and version rule as RecvAccountLockoutReport, checked against
        /// AccountManagementEntryVersion.
        /// </summary>
        void RecvAccountManagementReport()
        {
            byte version;
            ELFVersion logRepoFileVersion;
            int count;
            AccountManagementEntry[] entries;

            version = br.ReadByte();
            if (version == SmpConstants.None || SmpConstants.AccountManagementEntryVersion < version)
                throw new Exception("AccountManagementEntry: Invalid version");

            logRepoFileVersion = (ELFVersion)br.ReadByte();
            count = br.ReadInt32();
            entries = new AccountManagementEntry[count];

            for (int i = 0; i < count; i++)
            {
                entries[i] = new AccountManagementEntry(version, logRepoFileVersion, br);
            }

            this.Session.IpcClient.OnAccountManagementReportReceived(commandId, entries);
        }

        /// <summary>
        /// Same layout and version rule as RecvAccountLockoutReport, checked against
        /// SecurityGroupManagementEntryVersion.
        /// </summary>
        void RecvSecurityGroupManagementReport()
        {
            byte version;
            ELFVersion logRepoFileVersion;
            int count;
            SecurityGroupManagementEntry[] entries;

            version = br.ReadByte();
            if (version == SmpConstants.None || SmpConstants.SecurityGroupManagementEntryVersion < version)
                throw new Exception("SecurityGroupManagementEntry: Invalid version");

            logRepoFileVersion = (ELFVersion)br.ReadByte();
            count = br.ReadInt32();
            entries = new SecurityGroupManagementEntry[count];

            for (int i = 0; i < count; i++)
            {
                entries[i] = new SecurityGroupManagementEntry(version, logRepoFileVersion, br);
            }

            this.Session.IpcClient.OnSecurityGroupManagementReportReceived(commandId, entries);
        }

        /// <summary>
        /// Same layout and version rule as RecvAccountLockoutReport, checked against
        /// NewAccountEntryVersion.
        /// </summary>
        void RecvNewAccountsReport()
        {
            byte version;
            ELFVersion logRepoFileVersion;
            int count;
            NewAccountEntry[] entries;

            version = br.ReadByte();
            if (version == SmpConstants.None || SmpConstants.NewAccountEntryVersion < version)
                throw new Exception("NewAccountEntry: Invalid version");

            logRepoFileVersion = (ELFVersion)br.ReadByte();
            count = br.ReadInt32();
            entries = new NewAccountEntry[count];

            for (int i = 0; i < count; i++)
            {
                entries[i] = new NewAccountEntry(version, logRepoFileVersion, br);
            }

            this.Session.IpcClient.OnNewAccountsReportReceived(commandId, entries);
        }

        /// <summary>
        /// Same layout and version rule as RecvAccountLockoutReport, checked against
        /// LogonSessionEntryVersion.
        /// </summary>
        void RecvLogonSessionsReport()
        {
            byte version;
            ELFVersion logRepoFileVersion;
            int count;
            LogonSessionEntry[] entries;

            version = br.ReadByte();
            if (version == SmpConstants.None || SmpConstants.LogonSessionEntryVersion < version)
                throw new Exception("LogonSessionEntry: Invalid version");

            logRepoFileVersion = (ELFVersion)br.ReadByte();
            count = br.ReadInt32();
            entries = new LogonSessionEntry[count];

            for (int i = 0; i < count; i++)
            {
                entries[i] = new LogonSessionEntry(version, logRepoFileVersion, br);
            }

            this.Session.IpcClient.OnLogonSessionsReportReceived(commandId, entries);
        }

        /// <summary>
        /// Same layout and version rule as RecvAccountLockoutReport, checked against
        /// ObjectAccessEntryVersion.
        /// </summary>
        void RecvObjectAccessReport()
        {
            byte version;
            ELFVersion logRepoFileVersion;
            int count;
            ObjectAccessEntry[] entries;

            version = br.ReadByte();
            if (version == SmpConstants.None || SmpConstants.ObjectAccessEntryVersion < version)
                throw new Exception("ObjectAccessEntry: Invalid version");

            logRepoFileVersion = (ELFVersion)br.ReadByte();
            count = br.ReadInt32();
            entries = new ObjectAccessEntry[count];

            for (int i = 0; i < count; i++)
            {
                entries[i] = new ObjectAccessEntry(version, logRepoFileVersion, br);
            }

            this.Session.IpcClient.OnObjectAccessReportReceived(commandId, entries);
        }

        void RecvAccountLockout_AD_WMI_Report()
        {
            int count;
            List<AccountLockoutReportItem> domainItems;
            List<AccountLockoutReportItem> localItems;
            List<AccountLockoutReportItem> errorItems;


            // The three lists come in the order the service writes them: the domain's items, the
            // local items, then the items of hosts that could not be asked. Each has its own Int32
            // count, and an empty list is just a count of 0.
            count = br.ReadInt32();
            domainItems = new List<AccountLockoutReportItem>();
            for (int i = 0; i < count; i++)
            {
                domainItems.Add(new AccountLockoutReportItem(this.Session.IpcClient.Dats, br));
            }

            count = br.ReadInt32();
            localItems = new List<AccountLockoutReportItem>();
            for (int i = 0; i < count; i++)
            {
                localItems.Add(new AccountLockoutReportItem(this.Session.IpcClient.Dats, br));
            }

            count = br.ReadInt32();
            errorItems = new List<AccountLockoutReportItem>();
            for (int i = 0; i < count; i++)
            {
                errorItems.Add(new AccountLockoutReportItem(this.Session.IpcClient.Dats, br));
            }

            this.Session.IpcClient.OnAccountLockoutP_AD_WMI_ReportReceived(commandId, domainItems, localItems, errorItems);
        }

        /// <summary>
        /// Decodes a UInt16 count of tables. Each table has a name, then a UInt16 column count with
        /// a name and a type byte per column, then a UInt16 row count and rows whose cells follow
        /// the column order. The three counts cap tables, columns and rows at 65,535 each.
        /// </summary>
        List<DataTable> SerializeInDataTables()
        {
            List<DataTable> dataTables;
            ushort count;
            DataTable dataTable;
            int columnCount;
            DataTableDataTypes[] columnTypes;
            DataColumn dataColumn;
            int rowCount;
            DataTableDataTypes type;
            object[] rowData;

            dataTables = new List<DataTable>();
            count = br.ReadUInt16();

            for (int i = 0; i < count; i++)
            {
                dataTable = new DataTable();
                dataTable.TableName = br.ReadString();

                columnCount = br.ReadUInt16();
                // The column types are kept so that each row can be read cell by cell in the same
                // order.
                columnTypes = new DataTableDataTypes[columnCount];

                for (int j = 0; j < columnCount; j++)
                {
                    dataColumn = new DataColumn();
                    
                    dataColumn.ColumnName = br.ReadString();
                    
                    type = (DataTableDataTypes)br.ReadByte();
                    columnTypes[j] = type;
                    switch (type)
                    {
                        case DataTableDataTypes.Int:
                            dataColumn.DataType = typeof(int);
                            break;
                        case DataTableDataTypes.String:
                            dataColumn.DataType = typeof(string);
                            break;
                        case DataTableDataTypes.DateTime:
                            dataColumn.DataType = typeof(DateTime);
                            break;
                        // Only Int, String and DateTime columns are known. Any other type byte
                        // throws, and the whole report is lost.
                        default:
                            throw new NotImplementedException();
                    }

                    dataTable.Columns.Add(dataColumn);
                }

                rowCount = br.ReadUInt16();

                for (int j = 0; j < rowCount; j++)
                {
                    // For example, columns Int, String and DateTime read each row as ReadInt32,
                    // ReadString, then Int64 ticks turned into a DateTime. Rows.Add takes the
                    // array in column order.
                    rowData = new object[columnTypes.Length];

                    for (int k = 0; k < columnTypes.Length; k++)
                    {
                        switch (columnTypes[k])
                        {
                            case DataTableDataTypes.Int:
                                rowData[k] = br.ReadInt32();
                                break;
                            case DataTableDataTypes.String:
                                rowData[k] = br.ReadString();
                                break;
                            case DataTableDataTypes.DateTime:
                                rowData[k] = new DateTime(br.ReadInt64());
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                    }

                    dataTable.Rows.Add(rowData);
                }

                dataTables.Add(dataTable);
            }

            return dataTables;
        }

        /// <summary>
        /// The reply is a single UInt64 size.
        /// </summary>
        void RecvFileSize()
        {
            ulong size;

            size = br.ReadUInt64();

            this.Session.IpcClient.ReceivedFileSize(commandId, size);
        }

        /// <summary>
        /// The key names come from the reader's ReadStrings helper in one call.
        /// </summary>
        void RecvRegistryKeys()
        {
            this.Session.IpcClient.ReceivedRegistryKeys(commandId, br.ReadStrings());
        }

        /// <summary>
        /// A UInt16 count, then that many attributes.
        /// </summary>
        void RecvRegistryKeyAttributes()
        {
            RegistryAttribute[] attributes;

            attributes = new RegistryAttribute[br.ReadUInt16()];

            for (int i = 0; i < attributes.Length; i++)
                attributes[i] = new RegistryAttribute(br);

            this.Session.IpcClient.ReceivedRegistryAttributes(commandId, attributes);
        }

        void RecvRegistryValue()
        {
            this.Session.IpcClient.ReceivedRegistryAttribute(commandId, new RegistryAttributeValue(br));
        }

        /// <summary>
        /// Unlike the attribute list, the value count here is an Int32.
        /// </summary>
        void RecvRegistryValues()
        {
            RegistryAttributeValue[] values;

            values = new RegistryAttributeValue[br.ReadInt32()];

            for (int i = 0; i < values.Length; i++)
                values[i] = new RegistryAttributeValue(br);

            this.Session.IpcClient.ReceivedRegistryValues(commandId, values);
        }

        void RecvRegistryTree()
        {
            this.Session.IpcClient.ReceivedRegistryTree(commandId, new RegistryTree(br));
        }

        /// <summary>
        /// The tree comes first, then the search term and the expression strings.
        /// </summary>
        void RecvSearchRegistry()
        {
            RegistryTree registryTree;
            string searchTerm;
            string searchExpr;

            registryTree = new RegistryTree(br);
            searchTerm = br.ReadString();
            searchExpr = br.ReadString();

            this.Session.IpcClient.ReceivedSearchRegistry(commandId, registryTree, searchTerm, searchExpr);
        }

        /// <summary>
        /// The category names come from ReadStrings in one call. Instances and counters below use
        /// the same pattern.
        /// </summary>
        void RecvPerformanceMonitorCategories()
        {
            string[] categories;

            categories = br.ReadStrings();

            this.Session.IpcClient.OnPerformanceCounterCategoriesReceived(commandId, categories);
        }

        void RecvPerformanceMonitorInstances()
        {
            string[] instances;

            instances = br.ReadStrings();

            this.Session.IpcClient.OnPerformanceCounterInstancesReceived(commandId, instances);
        }

        void RecvPerformanceMonitorCounters()
        {
            string[] performanceCounters;

            performanceCounters = br.ReadStrings();

            this.Session.IpcClient.OnPerformanceCountersReceived(commandId, performanceCounters);
        }

        /// <summary>
        /// The reply is a single 4-byte float.
        /// </summary>
        void RecvPerformanceMonitorCounterValue()
        {
            float value;

            value = br.ReadSingle();

            this.Session.IpcClient.OnPerformanceCounterValueReceived(commandId, value);
        }

        /// <summary>
        /// Wire layout: an Int32 count, then for each certificate an Int32 length, that many raw
        /// bytes given to X509Certificate2, and a friendly name string applied through the helper.
        /// The name follows the bytes on the wire, so it is read second.
        /// </summary>
        void RecvWindowsSslCertificates()
        {
            X509Certificate2[] certs;

            certs = new X509Certificate2[br.ReadInt32()];

            for (int i = 0; i < certs.Length; i++)
            {
                certs[i] = new X509Certificate2(br.ReadBytes(br.ReadInt32()));
                ServerManager.Lib.Monitors.WindowsSslCertExpiration.WindowsSslCertificateHelper.SetFriendlyName(certs[i], br.ReadString());
            }

            this.Session.IpcClient.ReceivedWindowsSslCerts(commandId, certs);
        }

        /// <summary>
        /// Each entry is a host id, a template id and the monitor's own data. The RunningMonitor is
        /// built before the null check, so its data is read even when an id is unknown. An entry
        /// with an unknown id, or one whose read throws, is left out of the list.
        /// </summary>
        void RecvRunningMonitorList()
        {
            int count;
            List<RunningMonitor> runningMonitors;
            HostCfg hostCfg;
            TemplateCfg templateCfg;
            RunningMonitor runningMonitor;

            count = br.ReadInt32();
            runningMonitors = new List<RunningMonitor>();

            for (int i = 0; i < count; i++)
            {
                try 
                {
                    hostCfg = this.Session.IpcClient.Dats.HostsDat.GetItem(br.ReadUInt32());
                    templateCfg = this.Session.IpcClient.Dats.TemplatesDat.GetItem(br.ReadUInt32());
                    runningMonitor = new RunningMonitor(hostCfg, templateCfg, br);

                    if (hostCfg != null && templateCfg != null)
                        runningMonitors.Add(runningMonitor);
                }
                catch (Exception) { }
            }

            // A request id of 0 marks a list the service pushed on its own. An id above 0 answers
            // a request and goes to the overload that takes the id.
            if (commandId > 0)
                this.Session.IpcClient.ReceivedRunningMonitorList(commandId, runningMonitors);
            else
                this.Session.IpcClient.ReceivedRunningMonitorList(runningMonitors);
        }

        /// <summary>
        /// Each entry is a report id followed by the report's own data. The RunningReport is built
        /// before the null check, so an entry with an unknown id is read and then left out. An
        /// entry whose read throws is also left out.
        /// </summary>
        void RecvRunningReportList()
        {
            int count;
            List<RunningReport> runningReports;
            ReportCfg reportCfg;
            RunningReport runningReport;

            count = br.ReadInt32();
            runningReports = new List<RunningReport>();

            for (int i = 0; i < count; i++)
            {
                try
                {
                    reportCfg = this.Session.IpcClient.Dats.ReportsDat.GetItem(br.ReadUInt32());
                    runningReport = new RunningReport(reportCfg, br);

                    if (reportCfg != null)
                        runningReports.Add(runningReport);
                }
                catch (Exception) { }
            }


            // Same rule as for running monitors: an id of 0 is a push, and an id above 0 answers a
            // request.
            if (commandId > 0)
                this.Session.IpcClient.ReceivedRunningReportList(commandId, runningReports);
            else
                this.Session.IpcClient.ReceivedRunningReportList(runningReports);
        }

        /// <summary>
        /// The service's Quit becomes a session close that carries a fixed message. No reply is
        /// sent back.
        /// </summary>
        void Quit()
        {
            this.Session.IpcClient.CloseSession(new Exception("The service has closed the connection."));
        }
    }
}
