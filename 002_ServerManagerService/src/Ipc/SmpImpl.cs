/*
 * Serves one connected management client over the SMP protocol. Recv checks a 5-byte header on
 * each packet (marker byte, command code, command id), stores the reader and header in fields, and
 * dispatches on the command code. Handlers read their arguments from that shared reader and reply
 * through plp, tagged with the same command code and id. Authenticate admits a member of the
 * Administrator role or of the local Administrators group; anyone else gets a denial message and
 * an exception. Init must run before anything else. Destroy and CloseConnection remove this
 * instance from every subscription and stop all work tracked under a command id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Linq;
using System.Net.Sockets;
using System.Management;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net;
using ServerManager.Lib.Snmp;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.History;

namespace ServerManager.Service.Ipc
{
	public partial class SmpImpl : Lib.Ipc.Protocols.Smp.BaseSmp, IClientObserver, IStatus, IClientObserverEx
	{
		public Session Session;
		/// <summary>
		/// Transport used for every reply and for closing the connection. It is assigned in Init,
		/// so Init must run before any request is handled.
		/// </summary>
		private PlpImpl plp;

		/// <summary>
		/// Windows account name of the client, set by Authenticate and used in its status and
		/// denial messages.
		/// </summary>
		private string userName;

		/// <summary>
		/// Text sent to a client that fails both administrator checks in Authenticate, as the
		/// payload of a COMMAND_OK_WITH_DATA reply.
		/// </summary>
		private const string ACCESS_DENIED_RESPONSE = "Access denied.  Communication with this service requires Administrator group assignment.";

		/// <summary>
		/// Handler attached to Logger.OnLogMessageReceived by the logging SUBSCRIBE case. The shown
		/// code sets it and attaches it together, and detaches it and nulls it together, so it is
		/// non-null exactly while attached. Unsubscribe and RemoveSubscriptions detach this same
		/// delegate instance.
		/// </summary>
		private Logger.LogMessageReceivedDelegate logMessageReceivedHandler;

		private string clientHostName;
		private bool isSubscribedToSyslog;
		private bool isSubscribedToSnmpTraps;
        /// <summary>
        /// Created with this instance in Init, then unsubscribed and signalled to close in
        /// RemoveSubscriptions, so Destroy and CloseConnection require Init to have run.
        /// </summary>
        StatsWatcher statsWatcher;
        private const string CANCELED_MSG = "Operation canceled by user.";
        private const int DASHBOARD_INTERVAL = 30000000;

		/// <summary>
		/// Delegates kept so RemoveSubscriptions can detach them from the static UDP and TCP syslog
		/// server events; a null field means there is nothing to remove.
		/// </summary>
		private Lib.Logging.SyslogServerHelper.SyslogEntryReceived onUdpSyslogEntryReceived;
		private Lib.Logging.SyslogServerHelper.SyslogEntryReceived onTcpSyslogEntryReceived;
		private Lib.Snmp.SnmpServerHelper.OnTrapReceived onSnmpTrapReceived;

		/// <summary>
		/// Initializes the object
		/// </summary>
        public void Init(PlpImpl plp)
		{
			// Copies the session and transport, registers with DatSubscriptions (undone in
			// RemoveSubscriptions) and creates the stats watcher. The teardown methods depend on
			// all of these having been done.
			Session = plp.Session;
			this.plp = plp;
            DatSubscriptions.AddSubscription(this);
            statsWatcher = new StatsWatcher(this);
        }

		/// <summary>
		/// Authenticates the client
		/// </summary>
		public void Authenticate(WindowsPrincipal principal)
		{
			// The Administrator role check runs first. The lookup of local Administrators group
			// members runs only if the role check fails. Success on either path sends COMMAND_OK
			// with command id 0.
			userName = principal.Identity.Name;

			if (principal.IsInRole(WindowsBuiltInRole.Administrator))
			{
				plp.Send(GetMemoryStream(SmpConstants.COMMAND_OK, 0));
                Status(Priority.Info, string.Format("Authenticated '{0}'.", userName));
			}
			else
			{
				// Compares only the part after the last-level backslash with the member names of
				// the local Administrators group, ignoring case, and only for this machine's
				// accounts: for "HOST\jdoe", "jdoe" is matched against each member's Name when HOST
				// is this machine; an account of another machine or domain matches no member.
				string testUserName = userName;
				int i = userName.IndexOf('\\');
				if (i > -1) testUserName = userName.Substring(0, i).Equals(Environment.MachineName, StringComparison.InvariantCultureIgnoreCase) ? userName.Substring(i + 1) : null;

				// When no member matches, FirstOrDefault returns null and the denial path runs.
				// This includes a null testUserName for another machine's account, since Equals
				// against null is false.
				if (string.IsNullOrEmpty((from a in GetGroupMembers("Administrators") where a.Equals(testUserName, StringComparison.InvariantCultureIgnoreCase) select a).FirstOrDefault()))
				{
					// The denial text is sent to the client first. The exception then leaves
					// Authenticate, because nothing here catches it.
					BinaryWriter bw = GetBinaryWriter(SmpConstants.COMMAND_OK_WITH_DATA, 0);
					bw.Write(ACCESS_DENIED_RESPONSE);
					plp.Send((MemoryStream)bw.BaseStream);

					string err = string.Format("Insufficient privileges.  User: {0}", userName);
					Status(Priority.Notice, err);
					throw new Exception(err);
				}
				else
				{
					plp.Send(GetMemoryStream(SmpConstants.COMMAND_OK, 0));
                    // The "(R)" suffix marks in the log that access came through the
                    // group-membership lookup rather than the role check.
                    Status(Priority.Info, string.Format("Authenticated '{0}' (R).", userName));
				}
			}
		}

		/// <summary>
		/// Gets the members of a group
		/// </summary>
		/// <param name="sGroupName">group name</param>
		/// <returns>user names</returns>
		public static List<string> GetGroupMembers(string sGroupName)
		{
			// Collects the Name of every member of the named group in the local machine's account
			// store, in the order GetMembers yields them. Authenticate matches the account part of
			// the user name against this list.
			List<string> userNames = new List<string>();

			GroupPrincipal group = GetGroup(sGroupName);
			foreach (Principal principal in group.GetMembers())
			{
				userNames.Add(principal.Name);
			}

			return userNames;
		}

		/// <summary>
		/// Gets the group
		/// </summary>
		/// <param name="sGroupName">sGroup name</param>
		public static GroupPrincipal GetGroup(string sGroupName)
		{
			// Finds the group by identity in a fresh machine-scoped context obtained from
			// GetPrincipalContext.
			return GroupPrincipal.FindByIdentity(GetPrincipalContext(), sGroupName);
		}

		/// <summary>
		/// Returns a context by which group information may be retrieved
		/// </summary>
		public static PrincipalContext GetPrincipalContext()
		{
			// ContextType.Machine binds to the local computer's account store, so group names and
			// members resolve on this machine. A new context is created on every call.
			return new PrincipalContext(ContextType.Machine);
		}

		/// <summary>
		/// Disposes resources
		/// </summary>
		public override void Destroy()
		{
			// Performs the same teardown as CloseConnection but leaves the transport open.
			// Subscriptions are removed first, then every tracked monitor, report and
			// auto-configurator is signalled to stop.
			RemoveSubscriptions();
			ShutdownRunningThreads();
		}

		/// <summary>
		/// Destroys this object and closes the connection.
		/// </summary>
		public void CloseConnection()
		{
			// Cleanup runs before plp.CloseConnection. By the time the transport closes, this
			// instance has already left the registries and events it joined.
			RemoveSubscriptions();
			ShutdownRunningThreads();
			plp.CloseConnection();
		}

		/// <summary>
		/// QUIT is sent to the peer before the local cleanup and close, so it goes out while the
		/// transport is still open.
		/// </summary>
		public override void SendQuit()
		{
			plp.Send(new Command(SmpConstants.QUIT).SerializeOut());
			CloseConnection();
		}

		/// <summary>
		/// Removes this object as an observer from subjects it has subscribed to
		/// </summary>
		private void RemoveSubscriptions()
		{
			// Undoes each registration this instance makes with the subscription registries, the
			// logger and the syslog servers, and closes the watchers it owns. Each watcher list is
			// cleared while its own lock is held, so the clearing is serialized with other code
			// that locks the same list.
			MonitorCompleteSubscriptions.RemoveSubscriptions(this);
			MonitorStateSubscriptions.RemoveSubscription(this);
			AutoConfigCompleteSubscriptions.RemoveSubscription(this);
			AutoConfigStateSubscriptions.RemoveSubscription(this);
			ReportCompleteSubscriptions.RemoveSubscription(this);
			ReportStateSubscriptions.RemoveSubscription(this);
			DatSubscriptions.RemoveSubscription(this);
			ActionSubscriptions.RemoveSubscription(this);

			// Detaches only if attached, using the stored delegate so that the same instance added
			// in the logging SUBSCRIBE case is removed.
			if (logMessageReceivedHandler != null)
			{
				Logger.OnLogMessageReceived -= logMessageReceivedHandler;
				logMessageReceivedHandler = null;
			}

			lock (eventLogWatchers)
			{
				// Event log watchers are signalled to close before the list is cleared. Syslog
				// watchers are only dropped from their list.
				foreach (EventLogWatcher elw in eventLogWatchers)
				{
					elw.SignalClose();
				}

				eventLogWatchers.Clear();
			}

			lock (syslogWatchers)
			{
				syslogWatchers.Clear();
				if (onUdpSyslogEntryReceived != null)
				{
                    Lib.Logging.SyslogServerHelper.IUdpSyslogServer.OnSyslogEntryReceived -= onUdpSyslogEntryReceived;
					onUdpSyslogEntryReceived = null;
				}

				if (onTcpSyslogEntryReceived != null)
				{
					Lib.Logging.SyslogServerHelper.ITcpSyslogServer.OnSyslogEntryReceived -= onTcpSyslogEntryReceived;
					onTcpSyslogEntryReceived = null;
				}
			}
			// The stats watcher is unsubscribed from both stat feeds before it is signalled to
			// close.
			statsWatcher.UnSubscribeFromStats1();
			statsWatcher.UnSubscribeFromSyslogStats();
			statsWatcher.SignalClose();
		}

		/// <summary>
		/// Stops all threads running on the client's behalf
		/// </summary>
		private void ShutdownRunningThreads()
		{
			// Each map is keyed by the command id of the request that started the work, as Cancel
			// shows. For each map, signalling every entry and clearing it happen under that map's
			// lock, so code holding the same lock cannot add or remove an entry in between.
			lock (executingMonitors)
			{
				foreach (BaseMonitor monitor in executingMonitors.Values)
				{
					monitor.SignalStop();
				}

				executingMonitors.Clear();
			}

			lock (executingReports)
			{
				foreach (ReportCfg report in executingReports.Values)
				{
                    // Reports are stopped through their BaseCfg. Monitors and auto-configurators
                    // are signalled directly.
                    report.BaseCfg.SignalStop();
				}

				executingReports.Clear();
			}

			lock (executingAutoConfigurators)
			{
				foreach (AutoConfigCfg autoConfig in executingAutoConfigurators.Values)
				{
					autoConfig.SignalStop();
				}

				executingAutoConfigurators.Clear();
			}
		}

		/// <summary>
		/// Gets the BinaryWriter object
		/// </summary>
		private BinaryWriter GetBinaryWriter()
		{
			// Reply writer for the request being handled. It carries the command code and id from
			// the current packet's header, as Recv stored them.
			return GetBinaryWriter(this.command, commandId);
		}

		/// <summary>
		/// The reply to the current request that carries no data.
		/// </summary>
		private MemoryStream GetMemoryStream()
		{
			// Header values come from the fields Recv overwrites on each packet, so this belongs
			// only to the request currently being handled.
			return GetMemoryStream(this.command, commandId);
		}

		/// <summary>
		/// Receives a packet
		/// </summary>
		public override void Recv(MemoryStream packet)
		{
			// The header is five bytes: one marker byte, a UInt16 command code and a UInt16
			// command id. A packet with only 4 bytes left fails this check. Both header checks sit
			// outside the try, so their exceptions leave Recv instead of becoming error replies.
			if (packet.Length - packet.Position < 5)
				throw new Exception("Invalid SMP packet header received.");

			if (packet.ReadByte() != SmpConstants.INITIAL_BYTE)
				throw new Exception("Invalid SMP packet received.");

			// br is kept in a field so that handlers read their arguments from the same stream,
			// positioned right after the header. Strings are decoded as UTF-8.
			br = new BinaryReader(packet, Encoding.UTF8);
			command = br.ReadUInt16();
			commandId = br.ReadUInt16();

			try
			{
				// C# case labels must be distinct constants, so each command code reaches exactly
				// one handler. Handlers send their own replies; Recv itself replies only when an
				// exception is caught.
				switch (command)
				{
					case CfgConstants.GET_CONFIG_XML:
						GetConfigXml();
						break;

					case CfgConstants.SET_CONFIG_XML:
						SetConfigXml();
						break;

					case DatConstants.GET_DATS:
						GetDats();
						break;

					case DatConstants.GET_DAT:
						GetDat();
						break;

					case DatConstants.SET_DAT:
						SetDat();
						break;

					case DatConstants.GET_STATE_DAT:
						GetStateDat();
						break;

					case DatConstants.RESET_HTML_TEMPLATES:
						ResetHtmlTemplates();
						break;

					case HostsConstants.DELETE_HOSTS:
						DeleteHosts();
						break;

					case HostsConstants.SET_HOST:
						SetHost();
						break;

					case HostsConstants.SET_HOSTS:
						SetHosts();
						break;

					case TemplatesConstants.SET_TEMPLATE:
						SetTemplate();
						break;

					case TemplatesConstants.SET_TEMPLATES:
						SetTemplates();
						break;

					case ReportsConstants.SET_REPORT:
						SetReport();
						break;

					case ReportsConstants.SET_REPORTS:
						SetReports();
						break;

					case ActionsConstants.VALIDATE_ACTION:
						ValidateAction();
						break;

					case ActionsConstants.TEST_ACTION:
						TestAction();
						break;

					case TextResourcesFilesConstants.GET_SOUND_FILES:
						GetSoundFiles();
						break;

					case TextResourcesFilesConstants.ADD_SOUND_FILE:
						AddSoundFile();
						break;

					case TextResourcesFilesConstants.DELETE_SOUND_FILE:
						DeleteSoundFile();
						break;

					case TextResourcesFilesConstants.GET_HTML_TEMPLATE_FILE:
						GetHtmlTemplateFile();
						break;

					case TextResourcesFilesConstants.GET_HTML_TEMPLATE_FILES:
						GetHtmlTemplateFiles();
						break;

					case TextResourcesFilesConstants.ADD_HTML_TEMPLATE_FILE:
						AddHtmlTemplateFile();
						break;

					case TextResourcesFilesConstants.DELETE_HTML_TEMPLATE_FILE:
						DeleteHtmlTemplateFile();
						break;

					case DataProvidersConstants.INITIALIZE_DATA_PROVIDER:
						InitializeDataProvider();
						break;

					case DataProvidersConstants.TEST_DATA_PROVIDER:
						TestDataProvider();
						break;

					case DataProvidersConstants.CONVERT_TABLES:
						ConvertDataProviderTables();
						break;

					case MonitorsConstants.EXECUTE_MONITOR:
						ExecuteMonitor();
						break;

					case MonitorsConstants.EXECUTE_MONITORS:
						ExecuteMonitors();
						break;

					case MonitorsConstants.EXECUTE_MONITOR_V:
						ExecuteMonitorV();
						break;

					case MonitorsConstants.EXECUTE_MONITORS_V:
						ExecuteMonitorsV();
						break;

					case AutoConfigsConstants.EXECUTE_AUTO_CONFIG:
						ExecuteAutoConfig();
						break;

					case ReportsConstants.EXECUTE_REPORT:
						ExecuteReport();
						break;

					case ReportsConstants.EXECUTE_WEB_SERVER_OUTPUT:
						ExecuteWebServerOutput();
						break;

					case MonitorsConstants.EXECUTE_HOST_MONITORS:
						ExecuteHostMonitors();
						break;

					case MonitorsConstants.EXECUTE_HOST_GROUP_MONITORS:
						ExecuteHostGroupMonitors();
						break;

					case MonitorsConstants.EXECUTE_TEMPLATE_MONITORS:
						ExecuteTemplateMonitors();
						break;

					case MonitorsConstants.EXECUTE_TEMPLATE_GROUP_MONITORS:
						ExecuteTemplateGroupMonitors();
						break;

					case MonitorsConstants.EXECUTE_HOST_MONITORS_V:
						ExecuteHostMonitorsV();
						break;

					case MonitorsConstants.EXECUTE_HOST_GROUP_MONITORS_V:
						ExecuteHostGroupMonitorsV();
						break;

					case MonitorsConstants.EXECUTE_TEMPLATE_MONITORS_V:
						ExecuteTemplateMonitorsV();
						break;

					case MonitorsConstants.EXECUTE_TEMPLATE_GROUP_MONITORS_V:
						ExecuteTemplateGroupMonitorsV();
						break;

					case AutoConfigsConstants.EXECUTE_AUTO_CONFIG_V:
						ExecuteAutoConfigV();
						break;

					case DataChangeAlertsConstants.GET_GLOBAL_STATE:
						GetGlobalState();
						break;

					case DataChangeAlertsConstants.GET_HOST_GROUP_STATES:
						GetHostGroupStates();
						break;

					case DataChangeAlertsConstants.GET_HOST_STATES:
						GetHostState();
						break;

					case DataChangeAlertsConstants.GET_TEMPLATE_GROUP_STATES:
						GetTemplateGroupStates();
						break;

					case DataChangeAlertsConstants.GET_TEMPLATE_STATES:
						GetTemplateStates();
						break;

					case DataChangeAlertsConstants.GET_MONITOR_STATES:
						GetMonitorStates();
						break;

					case DataChangeAlertsConstants.CLEAR_MONITORS:
						ClearMonitorAlert();
						break;

					case DataChangeAlertsConstants.CLEAR_MONITOR_ITEMS:
						ClearMonitorItemAlert();
						break;

					case DataChangeAlertsConstants.CLEAR_HOST_GROUPS:
						ClearHostGroupAlerts();
						break;

					case DataChangeAlertsConstants.CLEAR_AUTO_CONFIGS:
						ClearAutoConfigAlert();
						break;

					case DataChangeAlertsConstants.CLEAR_REPORTS:
						ClearReportAlert();
						break;

					case DataChangeAlertsConstants.CLEAR_TEXT_LOGS:
						ClearTextLogAlert();
						break;

					case PulseStatsConstants.SUBSCRIBE:
                        SubscribeToStats1();
						break;

					case PulseStatsConstants.UNSUBSCRIBE:
                        UnSubscribeFromStats1();
						break;
					case PulseStatsConstants.SYSLOG_SUBSCRIBE:
                        SubscribeToSyslogStats();
						break;
					case PulseStatsConstants.SYSLOG_UNSUBSCRIBE:
                        UnSubscribeFromSyslogStats();
						break;
                    case MonitorsConstants.SUBSCRIBE_MONITOR_STATE:
						SubscribeToMonitorState();
						break;

					case MonitorsConstants.UNSUBSCRIBE_MONITOR_STATE:
						UnSubscribeFromMonitorState();
						break;

					case MonitorsConstants.SUBSCRIBE_MONITOR:
						SubscribeToMonitor();
						break;

					case MonitorsConstants.UNSUBSCRIBE_MONITOR:
						UnSubscribeFromMonitor();
						break;

					case AutoConfigsConstants.SUBSCRIBE_AUTO_CONFIG_STATE:
						SubscribeToAutoConfigState();
						break;

					case AutoConfigsConstants.UNSUBSCRIBE_AUTO_CONFIG_STATE:
						UnSubscribeFromAutoConfigState();
						break;

					case AutoConfigsConstants.SUBSCRIBE_AUTO_CONFIG:
						SubscribeToAutoConfig();
						break;

					case AutoConfigsConstants.UNSUBSCRIBE_AUTO_CONFIG:
						UnSubscribeFromAutoConfig();
						break;

					case ReportsConstants.SUBSCRIBE_REPORT_STATE:
						SubscribeToReportState();
						break;

					case ReportsConstants.UNSUBSCRIBE_REPORT_STATE:
						UnSubscribeFromReportState();
						break;

					case ReportsConstants.SUBSCRIBE_REPORT:
						SubscribeToReport();
						break;

					case ReportsConstants.UNSUBSCRIBE_REPORT:
						UnSubscribeFromReport();
						break;

					case AlertDlgConstants.SUBSCRIBE:
						SubscribeToDesktopAlerts();
						break;

					case AlertDlgConstants.SUBSCRIBE_2:
						SubscribeToDesktopAlerts2();
						break;

					case AlertDlgConstants.UNSUBSCRIBE:
						UnSubscribeFromDesktopAlerts();
						break;

					case SummaryReportConstants.SUBSCRIBE:
						SubscribeToSummaryReport();
						break;

					case SummaryReportConstants.UNSUBSCRIBE:
						UnSubscribeFromSummaryReport();
						break;

					case WindowsEventLogsConstants.SUBSCRIBE:
						SubscribeToEventLog();
						break;

					case WindowsEventLogsConstants.UNSUBSCRIBE:
						UnSubscribeFromEventLog();
						break;

					case SyslogsConstants.SUBSCRIBE:
						SubscribeToSyslog();
						break;

					case SyslogsConstants.UNSUBSCRIBE:
						UnSubscribeFromSyslog();
						break;

					case SnmpTrapsConstants.SUBSCRIBE:
						SubscribeToSnmpTraps();
						break;

					case SnmpTrapsConstants.UNSUBSCRIBE:
						UnSubscribeFromSnmpTraps();
						break;

					case MonitorsConstants.LIST_RUNNING_MONITORS:
						SubscribeToRunningMonitorList();
						break;

					case ReportsConstants.LIST_RUNNING_REPORTS:
						SubscribeToRunningReportList();
						break;

					case HistoryConstants.GET_AUTO_CONFIG_HISTORY:
						GetAutoConfigHistory();
						break;

					case HistoryConstants.GET_REPORT_HISTORY:
						GetReportHistory();
						break;

					case HistoryConstants.GET_HISTORY:
						GetHistory();
						break;

					case HistoryConstants.GET_HISTORY_RANGE:
						GetHistoryRange();
						break;

					case HistoryConstants.GET_DISK_HISTORY:
						GetDiskHistory();
						break;

					case HistoryConstants.GET_DISK_HISTORY_RANGE:
						GetDiskHistoryRange();
						break;

					case HistoryConstants.CLEAR_HISTORY:
						ClearHistory();
						break;

					case HistoryConstants.CLEAR_AUTO_CONFIG_HISTORY:
						ClearAutoConfigHistory();
						break;

					case HistoryConstants.CLEAR_REPORT_HISTORY:
						ClearReportHistory();
						break;

					case HistoryConstants.GET_HISTORY_LOCATION:
						GetHistoryLocation();
						break;

					case HistoryConstants.GET_AUTO_CONFIG_LOCATION:
						GetAutoConfigHistoryLocation();
						break;

					case HistoryConstants.GET_REPORT_LOCATION:
						GetReportHistoryLocation();
						break;

					case WmiConstants.GET_SMART_DATA:
						GetSmartData();
						break;

					case WmiConstants.GET_PROCESS_LIST:
						GetProcessList();
						break;

					case WmiConstants.GET_SERVICE_LIST:
						GetServiceList();
						break;

					case WmiConstants.GET_CPU_LOAD:
						GetCpuLoad();
						break;

					case WmiConstants.GET_MEMORY_LOAD:
						GetMemoryLoad();
						break;

					case WmiConstants.GET_EVENT_LOG_PROPERTIES:
						GetEventLogProperties();
						break;

					case WmiConstants.GET_EVENT_LOG_LIST:
						GetEventLogList();
						break;

					case WmiConstants.GET_PROCESS_RESOURCES:
						GetProcessResources();
						break;

					case WmiConstants.GET_DISK_SPACE:
						GetDiskSpace();
						break;

					case WmiConstants.GET_WINDOWS_SSL_CERTIFICATES:
						GetWindowsSslCertificates();
						break;

					case WmiConstants.GET_REGISTRY_KEYS:
						GetRegistryKeys();
						break;

					case WmiConstants.GET_REGISTRY_KEY_ATTRIBUTES:
						GetRegistryKeyAttributes();
						break;

					case WmiConstants.GET_REGISTRY_VALUE:
						GetRegistryValue();
						break;

					case WmiConstants.GET_REGISTRY_VALUES:
						GetRegistryValues();
						break;

					case WmiConstants.CREATE_REGISTRY_KEY:
						CreateRegistryKey();
						break;

					case WmiConstants.DELETE_REGISTRY_KEY:
						DeleteRegistryKey();
						break;

					case WmiConstants.SET_REGISTRY_VALUE:
						SetRegistryValue();
						break;

					case WmiConstants.DELETE_REGISTRY_VALUES:
						DeleteRegistryValues();
						break;

					case WmiConstants.GET_REGISTRY_TREE:
						GetRegistryTree();
						break;

					case WmiConstants.SEARCH_REGISTRY:
						SearchRegistry();
						break;

					case WmiConstants.GET_PERFORMANCE_MONITOR_CATEGORIES:
						GetPerformanceMonitorCategories();
						break;

					case WmiConstants.GET_PERFORMANCE_MONITOR_INSTANCES:
						GetPerformanceMonitorInstances();
						break;

					case WmiConstants.GET_PERFORMANCE_MONITOR_COUNTERS:
						GetPerformanceMonitorCounters();
						break;

					case WmiConstants.GET_PERFORMANCE_MONITOR_COUNTER_VALUE:
						GetPerformanceMonitorCounterValue();
						break;

					case SnmpConstants.GET_SNMP_VALUE:
						GetSnmpValue();
						break;

					case SnmpConstants.FLUSH_SNMP_CACHE:
						FlushSnmpCache();
						break;

					case ConfigConstants.GET_DATA_PROVIDER_STATS:
						GetDataProviderStats();
						break;

					case ConfigConstants.GET_RUNNING_MONITOR_LIST:
						GetRunningMonitorList();
						break;

					case MonitorsConstants.SIGNAL_MONITOR_STOP:
						SignalMonitorToStop();
						break;

					case ConfigConstants.GET_RUNNING_REPORT_LIST:
						GetRunningReportList();
						break;

					case ReportsConstants.SIGNAL_REPORT_STOP2:
						SignalReportToStop();
						break;

					case SummaryReportConstants.GET_REPORT:
						GetSummaryReport();
						break;

					case SummaryReportConstants.GET_REPORT_VERBOSE:
						GetSummaryReportVerbose();
						break;

					case SummaryReportConstants.GET_TEMP_REPORT:
						GetTempSummaryReport();
						break;

					case SummaryReportConstants.GET_TEMP_REPORT_VERBOSE:
						GetTempSummaryReportVerbose();
						break;

					case SummaryReportConstants.GET_ERROR_REPORT:
						GetErrorReport();
						break;

					case SummaryReportConstants.REFRESH_ERROR_REPORT:
						RefreshErrorReport();
						break;

					case TestingConstants.TEST_SNMP_CLIENT_CFG:
						TestSnmpClientCfg();
						break;

					case TestingConstants.TEST_EMAIL_SERVER_CFG:
						TestEmailServerCfg();
						break;

					case TestingConstants.TEST_WINDOWS_CREDENTIALS:
						TestWindowsCredentials();
						break;

					case TestingConstants.TEST_SSH_COMMAND_REMOTE:
                        TestSftpClientCfg();
						break;

					case TestingConstants.TEST_TEXT_LOG_ENTRY_PATTERN:
						TestTextLogEntryPattern();
						break;

					case EventLogEntriesConstants.GET_EVENT_LOG_INDEX:
						GetEventLogIndex();
						break;

					case EventLogEntriesConstants.GET_COMPUTER_EVENT_LOG_LIST:
						GetComputerEventLogList();
						break;

					case TextLogEntriesConstants.GET_TEXT_LOG_INDEX:
						GetTextLogIndex();
						break;

					case TextLogEntriesConstants.GET_COMPUTER_TEXT_LOG_LIST:
						GetComputerTextLogList();
						break;

					case SyslogsConstants.GET_SYSLOG_LIST:
						GetSyslogList();
						break;

					case ConsolidatedEventLogConstants.DELETE_EVENT_LOG:
						DeleteConsolidatedEventLog();
						break;

					case ConsolidatedTextLogConstants.DELETE_TEXT_LOG:
						DeleteConsolidatedTextLog();
						break;

					case ConsolidatedSyslogConstants.DELETE_SYSLOG:
						DeleteConsolidatedSyslog();
						break;

					case ConsolidatedEventLogsSummaryConstants.GET_HOST_ENTRIES_COUNT:
						GetEventLogsHostEntryCount();
						break;

					case ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_ENTRIES_COUNT:
						GetEventLogsEntryCount();
						break;

					case ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_SUMMARY:
						GetEventLogSummary();
						break;

					case ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_LEVEL_SUMMARY:
						GetEventLogLevelSummary();
						break;

					case ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_EVENT_SUMMARY:
						GetEventLogsEventSummary();
						break;

					case ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_SUMMARY:
						GetSyslogSummary();
						break;

					case ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_ENTRIES_COUNT:
						GetSyslogsTotalEntryCount();
						break;

					case ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_FACILITY_SUMMARY:
						GetSyslogFacilitySummary();
						break;

					case ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_PRIORITY_SUMMARY:
						GetSyslogPrioritySummary();
						break;

					case ConsolidatedTextLogsSummaryConstants.GET_TEXT_LOG_SUMMARY:
						GetTextLogSummary();
						break;
					case ConsolidatedTextLogsSummaryConstants.GET_TEXT_LOG_ENTRIES_COUNT:
						GetTextLogsTotalEntryCount();
						break;

					case ConsolidatedEventLogConstants.GET_EVENT_LOG:
						GetConsolidatedEventLog();
						break;

					case ConsolidatedEventLogConstants.GET_EVENT_LOG_TOP:
						GetConsolidatedEventLogTop();
						break;

					case ConsolidatedEventLogConstants.SET_FLAG:
						SetEventLogEntryFlag();
						break;

					case ConsolidatedEventLogConstants.SET_NOTES:
						SetEventLogEntryNotes();
						break;

					case ConsolidatedEventLogConstants.GET_REPORT:
						GetEventLogReport();
						break;

					case ConsolidatedSyslogConstants.GET_EVENT_LOG:
						GetConsolidatedSyslog();
						break;

					case ConsolidatedSyslogConstants.GET_EVENT_LOG_TOP:
						GetConsolidatedSyslogTop();
						break;

					case ConsolidatedSyslogConstants.SET_FLAG:
						SetSyslogEntryFlag();
						break;

					case ConsolidatedSyslogConstants.SET_NOTES:
						SetSyslogEntryNotes();
						break;

					case ConsolidatedSyslogConstants.GET_SYSLOG_REPORT:
						GetSyslogReport();
						break;

					case ConsolidatedTextLogConstants.GET_EVENT_LOG:
						GetConsolidatedTextLog();
						break;

					case ConsolidatedTextLogConstants.GET_EVENT_LOG_TOP:
						GetConsolidatedTextLogTop();
						break;

					case ConsolidatedTextLogConstants.SET_FLAG:
						SetTextLogEntryFlag();
						break;

					case ConsolidatedTextLogConstants.SET_NOTES:
						SetTextLogEntryNotes();
						break;

					case ConsolidatedTextLogConstants.GET_REPORT:
						GetTextLogReport();
						break;

					case WindowsSecurityConstants.GET_SEC_EVENT_LOG_USERS:
						GetSecurityEventLogUsers();
						break;

					case WindowsSecurityConstants.GET_FAILED_LOGONS:
						GetFailedLogons();
						break;

					case WindowsSecurityConstants.GET_SUCCESS_LOGONS:
						GetSuccessLogons();
						break;

					case WindowsSecurityConstants.GET_ACCOUNT_LOCKOUT_ENTRIES:
						GetAccountLockoutEntries();
						break;

					case WindowsSecurityConstants.GET_ACCOUNT_MANAGEMENT_ENTRIES:
						GetAccountManagementEntries();
						break;

					case WindowsSecurityConstants.GET_SECURITY_GROUP_MANAGEMENT_ENTRIES:
						GetSecurityGroupManagementEntries();
						break;

					case WindowsSecurityConstants.GET_NEW_ACCOUNT_ENTRIES:
						GetNewAccountEntries();
						break;

					case WindowsSecurityConstants.GET_LOGON_SESSION_ENTRIES:
						GetLogonSessionEntries();
						break;

					case WindowsSecurityConstants.GET_OBJECT_ACCESS_ENTRIES:
						GetObjectAccessEntries();
						break;

					case WindowsSecurityConstants.GET_ACCOUTN_LOCKOUT_AD_WMI_REPORT:
						GetAccountLockout_AD_WMI_Report();
						break;

					case FilesConstants.GET_FILE_SIZE:
						GetFileSize();
						break;

					case LicensingConstants.GET_LICENSES:
						GetLicenses();
						break;

					case LicensingConstants.RETURN_LICENSE:
						ReturnLicense();
						break;

					case LicensingConstants.REGISTER_LICENSE:
						RegisterLicense();
						break;

					case LicensingConstants.SET_NUM_NODES:
						SetLicenseMaxNodesCount();
						break;

					case LicensingConstants.IMPORT_DM:
						ImportlDmLicense();
						break;

					case LicensingConstants.IMPORT_ISM:
						ImportlIsmLicense();
						break;

					case LicensingConstants.IMPORT_LM:
						ImportlLmLicense();
						break;

					case LoggingConstants.SUBSCRIBE:
						// The null check makes a repeated SUBSCRIBE a no-op, so the handler is
						// never attached twice. This case sends no reply.
						if (logMessageReceivedHandler == null)
						{
							Status(Priority.Debug, "Client subscribed to service output.");
							logMessageReceivedHandler = new Logger.LogMessageReceivedDelegate(Logger_OnLogMessageReceived);
							Logger.OnLogMessageReceived += logMessageReceivedHandler;
						}
						break;

					case LoggingConstants.UNSUBSCRIBE:
						// UNSUBSCRIBE without a prior SUBSCRIBE does nothing, and this case
						// likewise sends no reply.
						if (logMessageReceivedHandler != null)
						{
							Status(Priority.Debug, "Client unsubscribed from service output.");
							Logger.OnLogMessageReceived -= logMessageReceivedHandler;
							logMessageReceivedHandler = null;
						}
						break;

					case LoggingConstants.GET_LOG_FILE:
						GetLogFile();
						break;

					case SyslogsConstants.FLUSH_SYSLOG_CACHE:
						FlushSyslogCache();
						break;

					// A CANCEL packet carries, in its own header, the command id of the request to
					// stop; Cancel looks that id up.
					case SmpConstants.CANCEL:
						Cancel();
						break;

					// A QUIT from the client tears everything down and closes without sending any
					// reply.
					case SmpConstants.QUIT:
						CloseConnection();
						break;

					// Unknown codes throw inside the try, so the client receives an error reply
					// tagged with the request's command id.
					default:
						throw new Exception("Invalid SMP command received.");
				}
			}
			catch (Exception ex)
			{
				// A handler exception is logged in full and then reported to the client under the
				// failing request's command id. When an inner exception exists, its message is
				// sent instead of the wrapper's; this unwrapping goes one level deep only.
				string err = Logger.FormatException(ex);
				Status(Priority.Error, err);
				if (ex.InnerException != null)
				{
					SendError(commandId, ex.InnerException);
				}
				else
				{
					SendError(commandId, ex);
				}
			}
		}

		/// <summary>
		/// Sends data to the client
		/// </summary>
		/// <param name="bw">Binary writer</param>
		public void Send(BinaryWriter bw)
		{
			// bw's base stream must be a MemoryStream; for any other stream the cast throws
			// InvalidCastException.
			plp.Send((MemoryStream)bw.BaseStream);
		}

		/// <summary>
		/// Sends an error to the client
		/// </summary>
		/// <param name="commandId">Command id</param>
		/// <param name="ex">Exception</param>
		public void SendError(ushort commandId, Exception ex)
		{
			// The error reply uses COMMAND_ERROR with the given id and carries one string. For a
			// SoapException with a non-empty Detail, that string is the detail's inner text.
			// Otherwise it is ex.Message, including for a SoapException whose Detail is empty.
			BinaryWriter bw = GetBinaryWriter(SmpConstants.COMMAND_ERROR, commandId);

			SoapException se = ex as SoapException;
			if (se != null && se.Detail != null && !string.IsNullOrEmpty(se.Detail.InnerText))
			{
				bw.Write(se.Detail.InnerText);
			}
			else
			{
				bw.Write(ex.Message);
			}

			plp.Send((MemoryStream)bw.BaseStream);
		}

		/// <summary>
		/// Cancels a running monitor, report or auto configuration
		/// </summary>
		private void Cancel()
		{
			// The CANCEL packet's own command id is looked up in all three maps. An id present in
			// more than one map has each of its entries signalled, and an unknown id is ignored.
			// Entries are only signalled here and stay in the maps.
			lock (executingMonitors)
			{
				if (executingMonitors.ContainsKey(commandId))
				{
					executingMonitors[commandId].SignalStop();
				}
			}

			lock (executingReports)
			{
				if (executingReports.ContainsKey(commandId))
				{
					executingReports[commandId].BaseCfg.SignalStop();
				}
			}

			lock (executingAutoConfigurators)
			{
				if (executingAutoConfigurators.ContainsKey(commandId))
				{
					executingAutoConfigurators[commandId].SignalStop();
				}
			}
		}

		/// <summary>
		/// Gets the configuration as serialized XML
		/// </summary>
		private void GetConfigXml()
		{
			// The configuration is serialized straight after the reply header into the same writer
			// and sent as a single packet.
			BinaryWriter bw = GetBinaryWriter();
			Config.SerializeToPacket(bw);
			plp.Send((MemoryStream)bw.BaseStream);
		}

		/// <summary>
		/// Saves the configuration
		/// </summary>
		private void SetConfigXml()
		{
			// The rest of the packet is parsed from br into a ConfigXmlCfg and saved before the
			// empty acknowledgement, so the ack goes out only after Save returns. A parse or save
			// failure becomes an error reply through Recv instead.
			Config.Save(new ConfigXmlCfg(br));
			plp.Send(GetMemoryStream());
		}


		#region HostsConstants

		/// <summary>
		/// Deletes hosts from the hosts dat
		/// </summary>
		private void DeleteHosts()
		{
			// The packet body is an Int32 count followed by that many UInt32 host ids. Take count
			// 2 with ids 5 and 9, where only host 5 exists. Host 5 is removed from both link dats
			// and from the hosts dat, and id 9 is skipped. Each removal passes false, and the dats
			// are saved together after the loop.
			Dats dats = IpcServer.Dats;
			// previousHosts is read before any deletion and handed to HouseKeep at the end.
			List<HostCfg> previousHosts = dats.HostsDat.Items;
			int cnt = br.ReadInt32();
			for (int i = 0; i < cnt; i++)
			{
				uint id = br.ReadUInt32();

				HostCfg host = dats.HostsDat.GetItem(id);
				if (host != null)
				{
					dats.HostTemplateLinksDat.RemoveHost(host, false);
					dats.HostTemplateGroupLinksDat.RemoveHost(host, false);
					dats.HostsDat.DeleteItem(host, false);
				}
			}

			// IsDirty is read before any Save call. That one value decides both whether HostsDat
			// is saved and whether DatsChanged is raised. The two link dats and the host groups
			// dat are saved regardless.
			bool hostsDatIsDirty = dats.HostsDat.IsDirty;
			dats.HostTemplateLinksDat.Save();
			dats.HostTemplateGroupLinksDat.Save();

			//-- save the hosts
			if (hostsDatIsDirty)
			{
				dats.HostsDat.Save();
			}
			//-- save the host groups
			dats.HostGroupsDat.Save();

			// The acknowledgement is sent before the change notification and housekeeping.
			plp.Send(GetMemoryStream());

			if (hostsDatIsDirty)
			{
				IpcServer.Instance.DatsChanged(IpcServer.Dats.HostsDat);
            }

            HouseKeep(previousHosts.ToArray());
        }

		/// <summary>
		/// Sets a host in the hosts dat
		/// </summary>
		private void SetHost()
		{
            // The packet body is one serialized HostCfg.
            HostCfg cfg = new HostCfg(IpcServer.Dats, br);
            // As in SetTemplate, a host the client has not stored yet comes with id 0 and is added.
            cfg.IsNew = cfg.Id == 0;

            // The license check runs on a separate HostsDat that holds the candidate host, before
            // the live HostsDat is touched. If CheckLicenses throws, Recv sends the error and the
            // live hosts stay unchanged.
            HostsDat items = new HostsDat(IpcServer.Dats);
            items.SetItem(cfg, false);

            IpcServer.Dats.CheckLicenses(items, IpcServer.Dats.TemplatesDat, IpcServer.Dats.HostGroupsDat, IpcServer.Dats.TemplateGroupsDat, IpcServer.Dats.HostTemplateLinksDat, IpcServer.Dats.HostTemplateExclusionLinksDat, IpcServer.Dats.HostTemplateGroupLinksDat, IpcServer.Dats.HostGroupTemplateLinksDat, IpcServer.Dats.HostGroupTemplateGroupLinksDat);

            // The previous entry is fetched before SetItem replaces it, so its enable state can be
            // compared. For a new host it is null and no history is written.
            HostCfg prevCfg = IpcServer.Dats.HostsDat.GetItem(cfg.Id);

			IpcServer.Dats.HostsDat.SetItem(cfg, true);

			// Only a change from enabled-and-not-disabled to either not enabled or disabled is
			// logged. For example, previous Enabled=true and Disabled=false with new Enabled=false
			// writes a Disabled history entry for every template in the host's assigned template
			// tree. A host that was already disabled writes nothing.
			if (prevCfg != null && prevCfg.EnableDisableCfg.Enabled == true && prevCfg.EnableDisableCfg.Disabled == false)
			{
				if (!cfg.EnableDisableCfg.Enabled || cfg.EnableDisableCfg.Disabled)
				{
					Status(Priority.Info, string.Format("{0} {1}", cfg.ToString(), cfg.EnableDisableCfg.EnabledStateString));

					foreach (TemplateCfg template in cfg.GetAssignedTemplateTree())
					{
						HistoryFactory.Create(cfg, template, this).Log(MonitorStates.Disabled, cfg.EnableDisableCfg.EnabledStateString);
					}
				}
			}

			BinaryWriter bw = GetBinaryWriter();
			// The reply carries cfg.Id as it stands after SetItem, so a host sent with id 0 gets
			// back the id it holds after being stored.
			bw.Write(cfg.Id);
			plp.Send((MemoryStream)bw.BaseStream);

			// Here DatsChanged is raised without a dirty check, unlike in DeleteHosts and
			// SetHosts.
			IpcServer.Instance.DatsChanged(IpcServer.Dats.HostsDat);
		}

		/// <summary>
		/// Sets hosts in the hosts dat
		/// </summary>
		private void SetHosts()
		{
			// The packet body is an Int32 count followed by that many serialized HostCfg records.
			Dats dats = IpcServer.Dats;
			int cnt = br.ReadInt32();
			List<HostCfg> newHosts = new List<HostCfg>();
			for (int i = 0; i < cnt; i++)
				newHosts.Add(new HostCfg(IpcServer.Dats, br));

            // The candidate hosts are license-checked in a HostsDat built from the current one,
            // before the live dat changes. If CheckLicenses throws, the live hosts stay untouched.
            HostsDat newhostDat = new HostsDat(dats.HostsDat);
            newhostDat.SetItems(newHosts, false);

            IpcServer.Dats.CheckLicenses(newhostDat, IpcServer.Dats.TemplatesDat, IpcServer.Dats.HostGroupsDat, IpcServer.Dats.TemplateGroupsDat, IpcServer.Dats.HostTemplateLinksDat, IpcServer.Dats.HostTemplateExclusionLinksDat, IpcServer.Dats.HostTemplateGroupLinksDat, IpcServer.Dats.HostGroupTemplateLinksDat, IpcServer.Dats.HostGroupTemplateGroupLinksDat);


			// previousHosts is read before SetItems and handed to HouseKeep after the reply.
			List<HostCfg> previousHosts = dats.HostsDat.Items;
			dats.HostsDat.SetItems(newHosts, false);

			// Save and the DatsChanged notification happen only when SetItems left the dat dirty.
			// The acknowledgement is sent in both cases.
			bool datIsDirty = dats.HostsDat.IsDirty;
			if (datIsDirty)
			{
				dats.HostsDat.Save();
			}

			plp.Send(GetMemoryStream());

			if (datIsDirty)
			{
				IpcServer.Instance.DatsChanged(IpcServer.Dats.HostsDat);
			}

			HouseKeep(previousHosts.ToArray());
		}

		#endregion

	}
}
