/*
 * Keeps one authenticated TCP session to the server service and turns method calls into protocol
 * commands. A worker thread runs a loop that reconnects after a drop, writes queued commands,
 * reads incoming packets and otherwise waits briefly for input. Request methods build a Command,
 * register it in pendingResponses under its ushort id, then either block in WaitForResponse or
 * hand it to a pool thread that reports to an IFunctionObserver. Incoming replies arrive through
 * the public handler methods, which look the command up by id, store the result, set IsComplete
 * and pulse the waiting thread. Pushed updates (monitor, report, log, stats, trap and dat changes)
 * are raised as events on pool threads. Subscriptions are kept in flags and lists so that
 * QueueInitCommands can replay them after every new authentication.
 */
using System;
using System.Collections.Generic;
using System.Text;

// required for user impersonation
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Principal;
using System.Threading;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Ipc.Protocols.Plp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using System.Security.Cryptography;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Groups;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Reports;
using System.IO;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Data;
using ServerManager.Lib.Licensing;
using ServerManager.Lib.Email;
using ServerManager.Lib.Views;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Views.TextLogs;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using System.Data;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.NewAccount;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;
using ServerManager.Lib.Logs.EventLogs.Entries.ObjectAccess;
using ServerManager.Lib.Reports.AccountLockout;
using ServerManager.Lib.Registry;
using Lextm.SharpSnmpLib;
using ServerManager.Lib.Logging.SyslogServer;
using ServerManager.Lib.Smart;
using ServerManager.Lib.History;
using ServerManager.Lib.Export;
using ServerManager.Lib.Threading;

namespace ServerManager.Lib.Ipc.Client {
	public class IpcClient : WorkerThread {
		/// <summary>
		/// Every event here except OnConnectionLost is raised from a ThreadPool work item by a
		/// FireAndForget method, so handlers run off the thread that received the data. Two updates
		/// queued back to back may therefore reach handlers in either order or at the same time,
		/// and an exception a handler throws is logged rather than reaching this client.
		/// </summary>
		public delegate void OnStats1UpdatedHandler(object sender, Dictionary<string, object> stats);
		public event OnStats1UpdatedHandler OnStats1Updated;

		public delegate void OnSyslogStatsReceivedHandler(object sender, SyslogServerStats[] statss);
		public event OnSyslogStatsReceivedHandler OnSyslogStatsReceived;

		public delegate void OnRunningMonitorListUpdatedHandler(object sender, List<RunningMonitor> items);
		public event OnRunningMonitorListUpdatedHandler OnRunningMonitorListUpdated;
		/// <summary>
		/// These flags are set and cleared by the matching Subscribe and UnSubscribe methods.
		/// QueueInitCommands reads them after each authentication and re-sends only the
		/// subscriptions that are still wanted.
		/// </summary>
		bool isSubscribedToStats1 = false;
		bool isSubscribedToSyslogStats = false;
		bool isSubscribedToRunningMonitorList = false;
		bool isSubscribedToRunningReportList = false;
		public delegate void OnRunningReportListUpdatedHandler(object sender, List<RunningReport> items);
		public event OnRunningReportListUpdatedHandler OnRunningReportListUpdated;

		public delegate void OnSummaryReportCompleteHandler(object sender, ReportCfg reportCfg, List<SummaryReportItem> srItems);
		public event OnSummaryReportCompleteHandler OnSummaryReportComplete;

		public delegate void OnHostLogEntryReceivedHandler(object sender, HostLogEntry hostLogEntry);
		public event OnHostLogEntryReceivedHandler OnHostLogEntryReceived;

		public delegate void OnSnmpTrapReceivedHandler(object sender, HostCfg hostCfg, ObjectIdentifier oid, List<Variable> variables);
		public event OnSnmpTrapReceivedHandler OnSnmpTrapReceived;

		public delegate void OnMonitorCompleteHandler(object sender, BaseMonitorStateDat updatedState);
		public event OnMonitorCompleteHandler OnMonitorComplete;

		public delegate void OnServerMonitorCompleteHandler(object sender, BaseMonitorStateDat updatedState, MonitorResult result);
		public event OnServerMonitorCompleteHandler OnServerMonitorComplete;

		public delegate void OnMonitorLogHandler(object sender, HostCfg hostCfg, TemplateCfg templateCfg, MonitorStates monitorState, string message);
		public event OnMonitorLogHandler OnMonitorLog;

		public delegate void OnMonitorStateChangedHandler(object sender, MonitorStateUpdateData data);
		public event OnMonitorStateChangedHandler OnMonitorStateChanged;

		public delegate void OnMonitorIsRunningChangedHandler(object sender, HostCfg hostCfg, TemplateCfg templateCfg, MonitorStates MonitorState, bool IsRunning);
		public event OnMonitorIsRunningChangedHandler OnMonitorIsRunningChanged;

		public delegate void OnAutoConfigCompleteHandler(object sender, AutoConfigStateDat updatedState);
		public event OnAutoConfigCompleteHandler OnAutoConfigComplete;

		public delegate void OnAutoConfigLogHandler(object sender, AutoConfigCfg cfg, AutoConfigStates autoConfigState, string message);
		public event OnAutoConfigLogHandler OnAutoConfigLog;

		public delegate void OnAutoConfigStateChangedHandler(object sender, AutoConfigStateUpdateData data);
		public event OnAutoConfigStateChangedHandler OnAutoConfigStateChanged;

		public delegate void OnReportCompleteHandler(object sender, ReportStateDat updatedState);
		public event OnReportCompleteHandler OnReportComplete;

		public delegate void OnReportLogHandler(object sender, ReportCfg cfg, ReportStates reportState, string message);
		public event OnReportLogHandler OnReportLog;

		public delegate void OnReportStateChangedHandler(object sender, ReportStateUpdateData data);
		public event OnReportStateChangedHandler OnReportStateChanged;

		public delegate void OnFireActionHandler(object sender, BaseDesktopActionData data);
		public event OnFireActionHandler OnFireAction;

		/// <summary>
		/// Carries the one dat that RecvDat has just loaded, or null after RecvDats has loaded a
		/// whole set.
		/// </summary>
		public delegate void OnDatChangedHandler(object sender, BaseDat baseDat);
		public event OnDatChangedHandler OnDatChanged;

		public delegate void OnLogMessageReceivedHandler(object sender, LogMessage logMessage);
		public event OnLogMessageReceivedHandler OnLogMessageReceived;

		/// <summary>
		/// Raised synchronously inside CloseSession, on whichever thread closed the session, with
		/// the exception that caused the close.
		/// </summary>
		public delegate void OnConnectionLostHandler(object sender, Exception ex);
		public event OnConnectionLostHandler OnConnectionLost;

		/// <summary>
		/// Raised from a pool thread after AccessGranted has marked the client authenticated and,
		/// outside test mode, has queued the init commands.
		/// </summary>
		public event System.EventHandler OnConnected;

		// subscriptions from monitor operators
		private Dictionary<uint, List<uint>> hashOfMonitorCompleteSubscriptions = new Dictionary<uint, List<uint>>(); // hostId <--> List of TemplateIds

		// subscriptions from auto config operators
		List<uint> listOfAutoConfigCompleteSubscriptions = new List<uint>();

		// subscriptions from report operators
		List<uint> listOfReportCompleteSubscriptions = new List<uint>();
		/// <summary>
		/// Holds the report ids whose summary results are wanted. Each id is kept once, and
		/// QueueInitCommands replays each one as a SubscribeToSummaryReportCommand.
		/// </summary>
		List<uint> listOfSummaryReportCompleteSubscriptions = new List<uint>();

		/// <summary>
		/// Connection settings: host, port, credentials, key text and identity. They are read
		/// throughout the class but never replaced after construction.
		/// </summary>
		private IpcServerCfg cfg;

		// status
		bool isSessionConnected = false;
		/// <summary>
		/// Set by AccessGranted and cleared on every drop. While it is false QueueCommand drops
		/// commands, and Open and Test keep waiting on it.
		/// </summary>
		bool isAuthenticated = false;
		/// <summary>
		/// Set by RecvDats once a full set of dats is loaded. Outside test mode Open waits on it,
		/// so its caller gets a populated Dats.
		/// </summary>
		bool isDatsReceived = false;
		/// <summary>
		/// Time of the last drop or failed attempt. OpenSession waits RECONNECT_INTERVAL past it.
		/// Its default value has Ticks 0, so the first attempt never waits.
		/// </summary>
		DateTime disconnectTime;

		/// <summary>
		/// Commands waiting to be written. Its lock also guards pendingResponses and every write to
		/// the session, so the client thread and callers of WaitForResponse never interleave sends.
		/// </summary>
		List<Command> commandQueue = new List<Command>();
		/// <summary>
		/// Commands awaiting a reply, keyed by their ushort id. Writing an id that is already
		/// present replaces the older command. The reply handlers find their command here through
		/// GetCommand.
		/// </summary>
		Dictionary<ushort, Command> pendingResponses = new Dictionary<ushort, Command>();
		/// <summary>
		/// Replaced on each successful OpenSession and null until the first connection.
		/// </summary>
		Session session;

		/// <summary>
		/// The last connection error. Open, Test, CheckConnection and WaitForResponse rethrow it.
		/// It is cleared only when OpenSession establishes a new session.
		/// </summary>
		Exception lastException = null;

		Dats dats;

		/// <summary>
		/// Send and receive timeout of the socket, in milliseconds (10 s).
		/// </summary>
		private const int SOCKET_TIMEOUT = 10000; // 10 secs
		/// <summary>
		/// The value is in 100 ns ticks: 150,000,000 × 100 ns = 15 s. It is compared against
		/// differences of DateTime.Ticks, both to pace reconnects and as the limit on the
		/// authentication wait in Open and Test.
		/// </summary>
		private const long RECONNECT_INTERVAL = 150000000L; // 15 secs we need to wait before trying a reconnect if the connection drops
		public const long CONNECTION_TIMEOUT = RECONNECT_INTERVAL;
		/// <summary>
		/// In test mode the client neither queues the init commands nor waits for dats, so only the
		/// connection and the authentication are checked.
		/// </summary>
		bool isTest;

		/// <summary>
		/// Public fields that OpenSession rebuilds for each session from key and BasePlp.IV.
		/// </summary>
		public ICryptoTransform Encryptor;
		public ICryptoTransform Decryptor;
		/// <summary>
		/// 16 bytes, the AES-128 key size that RijndaelManaged is given. The constructor fills it
		/// from cfg.EncryptKey.
		/// </summary>
		byte[] key = new byte[16];

		// subscriptions from EventLogViewers
		private List<SubscribeToEventLogCommand> eventLogViewerSubscriptions = new List<SubscribeToEventLogCommand>();

		// subscriptions from SyslogViewers
		private List<SubscribeToSyslogCommand> syslogViewerSubscriptions = new List<SubscribeToSyslogCommand>();

		// subscriptions from SnmpTrapViewers
		private List<SubscribeToSnmpTrapsCommand> snmpTrapsViewerSubscriptions = new List<SubscribeToSnmpTrapsCommand>();

		/// <summary>
		/// SubscribeToLogger sets this even when its connection check then throws, so LOG_SUBSCRIBE
		/// is still sent after the next authentication.
		/// </summary>
		private bool subscribeToLogger;

		/// <summary>
		/// Only stores the settings and derives the key. No connection is made until Open or Test
		/// calls Start.
		/// </summary>
		public IpcClient(IpcServerCfg cfg, bool isTest) {
			this.cfg = cfg;
			this.isTest = isTest;

			UTF8Encoding encoding = new UTF8Encoding();
			byte[] newKey = encoding.GetBytes(cfg.EncryptKey);
			// Copies at most the first 16 bytes of the UTF-8 encoding of the key text. A 20-byte
			// encoding keeps bytes 0 to 15 and drops the last 4. A 5-byte encoding fills key[0] to
			// key[4] and leaves the other 11 bytes as they were allocated.
			for (int i = 0; i < 16; i++) {
				if (newKey.Length > i)
					key[i] = newKey[i];
			}
		}

		/// <summary>
		/// Must be set before data arrives: RecvDat, RecvDats, the set-response handlers and the
		/// streaming handlers all read dats.
		/// </summary>
		public Dats Dats {
			get { return dats; }
			set { dats = value; }
		}

		public uint Id {
			get { return cfg.Id; }
		}

		public string Name {
			get { return cfg.Name; }
		}

		public bool Encrypt {
			get { return cfg.Encrypt; }
		}

		public ICryptoTransform ICryptoTransform {
			get {
				return null;
			}
		} //ICryptoTransform


		public IpcServerCfg Cfg {
			get { return cfg; }
		}

		/// <summary>
		/// True only when the socket session is up and the service has also granted access.
		/// WaitForResponse refuses to send while this is false.
		/// </summary>
		public bool IsConnected {
			get { return isSessionConnected && isAuthenticated; }
		}

		public Exception LastException {
			get { return lastException; }
		}

		/// <summary>
		/// Connects, waits for the service to grant access and returns a success message. The
		/// finally block stops the client in every case, so the connection never outlives the
		/// check. It throws either the recorded connection error or a timeout after
		/// CONNECTION_TIMEOUT.
		/// </summary>
		public string Test() {
			try {
				Start();

				DateTime start = DateTime.Now;

				// check for unauthenticated
				while (isAuthenticated == false) {
					// Polls every 100 ms. A failed OpenSession or a CloseSession sets
					// lastException, which ends the wait at once.
					Thread.Sleep(100);

					if (lastException != null) {
						SignalClose();
						throw lastException;
					}

					// Example: if the wait started at tick T, the loop gives up once the clock
					// passes T + 150,000,000 ticks, which is 15 s later.
					if (start.Ticks + CONNECTION_TIMEOUT < DateTime.Now.Ticks) {
						SignalClose();
						throw new Exception(string.Format(Resources.STR_IPCCLIENT_CONNECTION_ERROR, cfg.Host, cfg.Port,
							new TimeoutException().Message));
					}
				}

				return string.Format(Resources.STR_IPCCLIENT_TEST_CONNECTED, cfg.ConfigurationString);
			}
			finally {
				SignalClose();
			}
		}

		/// <summary>
		/// Starts the client thread and blocks the caller in two phases. First it waits until the
		/// service grants access, for at most CONNECTION_TIMEOUT. Then, outside test mode, it waits
		/// until RecvDats has filled Dats. On an error it stops the client before rethrowing.
		/// </summary>
		public void Open() {
			Start();

			DateTime start = DateTime.Now;

			// check for unauthenticated
			while (isAuthenticated == false) {
				Thread.Sleep(100);

				if (lastException != null) {
					SignalClose();
					throw lastException;
				}

				if (start.Ticks + CONNECTION_TIMEOUT < DateTime.Now.Ticks) {
					SignalClose();
					throw new Exception(string.Format(Resources.STR_IPCCLIENT_CONNECTION_ERROR, cfg.Host, cfg.Port,
						new TimeoutException().Message));
				}
			}

			// The second phase has no time limit of its own. It returns normally when the dats
			// arrive or when the session drops, and it throws when an error is recorded.
			if (isTest == false) {
				while (isDatsReceived == false && isSessionConnected == true) {
					Thread.Sleep(100);

					if (lastException != null) {
						SignalClose();
						throw lastException;
					}
				}
			}
		}

		/// <summary>
		/// Stops the client and releases every caller blocked in WaitForResponse. Each pending
		/// command is marked complete and pulsed, so its waiter returns at once instead of running
		/// out its timeout.
		/// </summary>
		public override void SignalClose() {
			signalClose = true;

			List<Command> cmds = null;
			// A copy is taken under the queue lock and the commands are pulsed only after that
			// lock is released. This way no thread holds the queue lock while taking a command
			// lock here.
			lock (commandQueue)
				cmds = new List<Command>(pendingResponses.Values);

			// trigger each of the pending messages to instantly timeout
			foreach (Command cmd in cmds) {
				lock (cmd) {
					cmd.IsComplete = true;
					Monitor.PulseAll(cmd);
				}
			}

			if (session != null)
				session.SignalClose();

			base.SignalClose();
		}

		/// <summary>
		/// Signals first, so the loop and any blocked callers exit, then stops the session and the
		/// base worker.
		/// </summary>
		public override void Stop() {
			SignalClose();

			if (session != null)
				session.Stop();

			base.Stop();
		}

		/// <summary>
		/// The client thread loop. On each pass it reopens the session if it is down, flushes the
		/// queued commands, processes input, and waits briefly when there was nothing to read.
		/// Every failure closes the session, and a later pass reconnects, until SignalClose is
		/// called.
		/// </summary>
		protected override void Run() {
			try {
				Status(Priority.Info, "IpcClient started");

				while (signalClose == false) {
					try {
						if (isSessionConnected == false) {
							OpenSession();

							if (signalClose == true)
								break;

							// if no session then sleep a little and try again
							if (isSessionConnected == false) {
								// While the 15 s reconnect interval has not passed, OpenSession
								// returns without connecting. About fifteen of these one-second
								// passes therefore follow a drop before the next attempt.
								Thread.Sleep(1000);
								continue;
							}
						}

						bool isMessageRead = false;
						// Writes come before reads, so commands queued since the last pass reach
						// the service before this thread turns to input.
						try {
							// first check for write activity
							lock (commandQueue)
								SendQueuedCommands();

							// next we check read instructions
							if (session.CheckInputStream() == true)
								isMessageRead = true;
						}
						catch (CryptographicException) {
							// A decryption failure is reported with the crypt error text and
							// handled as a lost connection. The next session gets new transforms
							// from OpenSession.
							string msg = string.Format(Resources.STR_IPCCLIENT_CONNECTION_ERROR, cfg.Host, cfg.Port, Resources.STR_IPC_CRYPT_ERROR);
							Status(Priority.Error, msg);
							CloseSession(new Exception(msg));
						}
						catch (Exception ex) {
							// Any other send or read failure is logged as a lost connection and
							// closes the session. The loop then reconnects once the reconnect
							// interval has passed.
							string msg = string.Format(Resources.STR_IPC_CONNECTION_LOST, cfg.Host, cfg.Port, ex.Message);
							Status(Priority.Error, msg);
							CloseSession(new Exception(msg));
						}

						// there was no work to do then wait (at most 30 ms) for the service's next packet; a socket holding
						// part of a packet's length is readable, so Poll would not wait: sleep then
						if (isMessageRead == false && isSessionConnected == true) {
							// Poll takes its timeout in microseconds: 30,000 µs is 30 ms, the same
							// length as the Sleep.
							if (session.IsLengthPartial)
								Thread.Sleep(30);
							else
								session.Socket.Poll(30000, SelectMode.SelectRead);
						}
					}
					catch (Exception ex) {
						// Catches anything else thrown during the pass, such as a failure in the
						// polling step, and closes the session with the original exception.
						Status(Priority.Error, string.Format(Resources.STR_IPC_RECONNECTING, ex.Message));

						// if at any time we encounter unexpected errors we immediately close the session and let the main loop reconnect us
						CloseSession(ex);
					}
				}

				// On exit the protocol layer is destroyed and the socket closed, even if
				// CloseSession has already closed it.
				if (session != null) {
					session.Smp.Destroy();
					session.CloseSocket();
				}

				isRunning = false;
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
			finally {
				// However the loop ends, the flags are reset, so IsConnected reads false and a
				// later Open waits afresh.
				disconnectTime = DateTime.Now;
				isAuthenticated = false;
				isSessionConnected = false;
				isDatsReceived = false;
			}

			Status(Priority.Info, "IpcClient stopped");
		}


		/// <summary>
		/// Guard for the fire-and-forget calls. It returns when connected and otherwise throws the
		/// last connection error or a generic not-connected error. Methods that skip this check
		/// queue their command even while disconnected.
		/// </summary>
		private void CheckConnection() {
			if (isSessionConnected == true && isAuthenticated == true)
				return;

			if (lastException != null)
				throw lastException;

			throw new Exception(Resources.STR_IPCCLEINT_NOT_CONNECTED);
		}

		/// <summary>
		/// Opens one TCP connection, authenticates it with Negotiate, builds new crypto transforms
		/// and a Session, and then marks the session connected. It does nothing until
		/// RECONNECT_INTERVAL has passed since disconnectTime. Any failure records lastException,
		/// closes the socket and restarts that interval.
		/// </summary>
		private void OpenSession() {
			Socket tmpSocket = null;
			try {
				// make sure we wait the required amount of time before creating a new session
				if (disconnectTime.Ticks + RECONNECT_INTERVAL <= DateTime.Now.Ticks) {
					// AddressFamily.InterNetwork limits the connection to IPv4. Connect resolves
					// cfg.Host by name.
					tmpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
					tmpSocket.ReceiveTimeout = SOCKET_TIMEOUT;
					tmpSocket.SendTimeout = SOCKET_TIMEOUT;
					// Disables Nagle's algorithm, so small command packets are sent at once
					// instead of being held back to be combined.
					tmpSocket.NoDelay = true;
					tmpSocket.Connect(cfg.Host, cfg.Port);

					Status(Priority.Info, string.Format(Resources.STR_IPCCLIENT_CONNECTED, cfg.Host, cfg.Port));

					// use the the network NEGOTIATE security
					NegotiateStream ns = new NegotiateStream(new NetworkStream(tmpSocket));

					// use default credentials if none are supplied
					if (string.IsNullOrEmpty(cfg.User)) {
						// With ProtectionLevel.None the handshake only authenticates the client.
						// Identification lets the service learn who the caller is but not act as
						// it. The Session below receives the socket, not this NegotiateStream, so
						// later traffic does not pass through the stream.
						ns.AuthenticateAsClient(CredentialCache.DefaultNetworkCredentials, string.Empty, ProtectionLevel.None, TokenImpersonationLevel.Identification);
					}
					else {
						// Explicit credentials are used when a user name is configured; cfg.Domain
						// completes the account name.
						NetworkCredential client = new NetworkCredential(cfg.User, cfg.Pswd, cfg.Domain);
						ns.AuthenticateAsClient(client, string.Empty, ProtectionLevel.None, TokenImpersonationLevel.Identification);
					}

					// fresh transforms each session: a failed decryption leaves the last one broken
					try {
						Encryptor = new RijndaelManaged().CreateEncryptor(key, BasePlp.IV);
						Decryptor = new RijndaelManaged().CreateDecryptor(key, BasePlp.IV);
					}
					catch (Exception) { }

					// now run the session
					session = new Session(this, tmpSocket);

					// reset this indicator
					lastException = null;
					// The flag is set last, after the session exists, so Run never sees a
					// connected flag together with a null session.
					isSessionConnected = true;
				}
			}
			catch (Exception ex) {
				// A failed attempt is logged at Notice level. The message it builds becomes
				// lastException, which Open, Test and CheckConnection rethrow.
				string msg = string.Format(Resources.STR_IPCCLIENT_CONNECTION_ERROR, cfg.Host, cfg.Port, ex.Message);
				Status(Priority.Notice, msg);

				lastException = new Exception(msg);

				if (tmpSocket != null)
					tmpSocket.Close();

				// Restarting disconnectTime here makes a failed attempt wait the full reconnect
				// interval before the next one.
				disconnectTime = DateTime.Now;
				isAuthenticated = false;
				isSessionConnected = false;
				isDatsReceived = false;
			}
		}

		/// <summary>
		/// Ends the current session after an error. It stores the error for later Open,
		/// CheckConnection and WaitForResponse calls, closes the socket, drops every queued and
		/// pending command, resets the flags and then notifies listeners. Waiting callers are not
		/// pulsed here, so a WaitForResponse in progress ends through its own timeout or through
		/// SignalClose.
		/// </summary>
		public void CloseSession(Exception ex) {
			lastException = ex;

			try {
				if (session != null) {
					session.SignalClose();
					session.CloseSocket();
					lock (commandQueue) {
						// Queued commands are discarded, not carried over to the next session.
						// After the next authentication, QueueInitCommands rebuilds the
						// subscriptions from the flags and lists.
						commandQueue.Clear();
						pendingResponses.Clear();
					}
				}
			}
			finally {
				// The flags are reset in a finally block so that a failure while closing the
				// socket cannot leave the client marked as connected.
				disconnectTime = DateTime.Now;
				isAuthenticated = false;
				isSessionConnected = false;
				isDatsReceived = false;
			}

			try {
				// this will cause all the client applications to stop
				if (OnConnectionLost != null)
					OnConnectionLost(this, ex);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Marks the connection usable: from here on QueueCommand accepts commands, and Open and
		/// Test stop waiting. Init commands are queued before OnConnected is raised, so any
		/// commands queued by a handler come after them.
		/// </summary>
		public void AccessGranted() {
			Status(Priority.Info, Resources.STR_IPCCLIENT_ACCESS_GRANTED);
			isAuthenticated = true;

			if (isTest == false)
				QueueInitCommands();

			ThreadPool.QueueUserWorkItem(new WaitCallback(FireOnConnected));
		}

		private void FireOnConnected(object userData) {
			try {
				if (OnConnected != null)
					OnConnected(this, new EventArgs());
			} catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// Rebuilds the server-side state after each authentication, in a fixed order. The GUI
		/// client type comes first, then the flag-driven subscriptions and DAT_INIT_COMPLETE. After
		/// those come the remembered monitor, auto config, report and summary subscriptions, and
		/// the viewer subscriptions last. Everything is added under the queue lock.
		/// </summary>
		private void QueueInitCommands() {
			lock (commandQueue) {
				// queue the sending of the GUI identifier
				commandQueue.Add(new Command((ushort)CommandIds.CLIENT_TYPE_GUI));


				// initial subscriptions
				if (subscribeToLogger == true)
					commandQueue.Add(new Command((ushort)CommandIds.LOG_SUBSCRIBE));

				if (isSubscribedToStats1 == true)
					commandQueue.Add(new Command((ushort)CommandIds.SUBSCRIBE_TO_STATS_1));

				if (isSubscribedToSyslogStats == true)
					commandQueue.Add(new Command((ushort)CommandIds.SUBSCRIBE_TO_SYSLOG_STATS));

				if (isSubscribedToRunningMonitorList == true)
					commandQueue.Add(new Command((ushort)CommandIds.SUBSCRIBE_TO_RUNNING_MONITOR_LIST));

				if (isSubscribedToRunningReportList == true)
					commandQueue.Add(new Command((ushort)CommandIds.SUBSCRIBE_TO_RUNNING_REPORT_LIST));

				// queue the initialization completion
				commandQueue.Add(new Command((ushort)CommandIds.DAT_INIT_COMPLETE));

				// lastly queue re-subscriptions from monitor operators
				lock (hashOfMonitorCompleteSubscriptions) {
					// Each host id is sent once for every template id recorded under it, so a host
					// with two templates yields two SubscribeToMonitorCommand entries.
					foreach (KeyValuePair<uint, List<uint>> kvp in hashOfMonitorCompleteSubscriptions) {
						foreach (uint templateId in kvp.Value) {
							commandQueue.Add(new SubscribeToMonitorCommand(kvp.Key, templateId));
						}
					}
				}

				// queue back subscriptions from auto config operators
				commandQueue.Add(new Command((ushort) CommandIds.SUBSCRIBE_TO_AUTO_CONFIG_DAT));

				lock (listOfAutoConfigCompleteSubscriptions) {
					foreach (uint autoConfigId in listOfAutoConfigCompleteSubscriptions)
						commandQueue.Add(new SubscribeToAutoConfigCommand(autoConfigId));
				}

				// queue back subscriptions for report summary report operators
				commandQueue.Add(new Command((ushort)CommandIds.SUBSCRIBE_TO_SUMMARY_REPORT));

				lock (listOfReportCompleteSubscriptions) {
					foreach (uint reportId in listOfReportCompleteSubscriptions)
						commandQueue.Add(new SubscribeToReportCommand(reportId));
				}

				lock (listOfSummaryReportCompleteSubscriptions) {
					foreach (uint reportId in listOfSummaryReportCompleteSubscriptions)
						commandQueue.Add(new SubscribeToSummaryReportCommand(reportId));
				}

				// lastly queue re-subscriptions from EventLogViewer controls
				SubscribeToEventLogCommand[] eventSubscriptions = eventLogViewerSubscriptions.ToArray();
				// The list is copied and emptied first because SubscribeToEventLog adds each
				// command back once its reply arrives; without the Clear every reconnection would
				// double the list. Each of these calls goes through WaitForResponse, which also
				// sends everything queued above and waits for the reply.
				eventLogViewerSubscriptions.Clear();
				foreach (SubscribeToEventLogCommand cmd in eventSubscriptions) {
					SubscribeToEventLog(cmd);
				}

				// lastly queue re-subscriptions from SyslogViewer controls
				SubscribeToSyslogCommand[] syslogSubscriptions = syslogViewerSubscriptions.ToArray();
				// Same copy, clear and re-add as for event logs, so each syslog subscription is
				// kept only once.
				syslogViewerSubscriptions.Clear();
				foreach (SubscribeToSyslogCommand cmd in syslogSubscriptions) {
					SubscribeToSyslog(cmd);
				}

				// lastly queue re-subscriptions from SnmpTrapViewer controls
				SubscribeToSnmpTrapsCommand[] snmpTrapsSubscriptions = snmpTrapsViewerSubscriptions.ToArray();
				// Same copy, clear and re-add for the SNMP trap subscriptions.
				snmpTrapsViewerSubscriptions.Clear();
				foreach (SubscribeToSnmpTrapsCommand cmd in snmpTrapsSubscriptions) {
					SubscribeToSnmpTraps(cmd);
				}
			}
		}

		/// <summary>
		/// Looks up a pending command by id under the queue lock. It returns null for ids that were
		/// never registered, such as the fire-and-forget commands added straight to commandQueue,
		/// and for ids already removed. Every handler ignores a reply when it gets null.
		/// </summary>
		private Command GetCommand(ushort commandId) {
			// get the command
			lock (commandQueue) {
				if (pendingResponses.ContainsKey(commandId))
					return pendingResponses[commandId];
			}

			return null;
		}

		/// <summary>
		/// Completes commands whose reply carries no data; WaitForResponse then returns normally.
		/// </summary>
		public void ReceivedResponse(ushort commandId) {
			// get the command
			Command cmd = GetCommand(commandId);
			if (cmd != null) {
				lock (cmd) {
					cmd.IsComplete = true;
					Monitor.PulseAll(cmd);
				}
			}
		}

		/// <summary>
		/// Ends the local wait at once with a cancellation error, which WaitForResponse rethrows,
		/// and queues a CNCL command carrying the cancelled id for the service. The cancelled
		/// command stays in pendingResponses until its waiter removes it.
		/// </summary>
		public void Cancel(Command cmd) {
			lock (cmd) {
				cmd.Exception = new Exception("Operation canceled by user.");
				cmd.IsComplete = true;
				Monitor.PulseAll(cmd);
			}

			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.CNCL, cmd.CommandId));
		}

		/// <summary>
		/// Used for streamed requests: it registers the command to receive replies without any
		/// thread waiting on it. While the client is not authenticated the command is dropped
		/// without an error, and its observer receives nothing. The streaming handlers unregister
		/// it on READ_COMPLETE or ERROR.
		/// </summary>
		private void QueueCommand(Command cmd) {
			// add the command to the queue
			lock (commandQueue) {
				// only add the command if we are authenticated
				if (isAuthenticated == false)
					return;

				commandQueue.Add(cmd);
				pendingResponses[cmd.CommandId] = cmd;
			}
		}

		// sends and empties the command queue; the caller holds its lock
		private void SendQueuedCommands() {
			foreach (Command cmd in commandQueue)
				session.Smp.SendCommand(cmd);

			commandQueue.Clear();
		}

		/// <summary>
		/// The synchronous round trip. It registers and sends the command, then waits on the
		/// command's monitor until a handler marks it complete, passing queued log messages to the
		/// observer each time it wakes. It throws when not connected, on a timeout
		/// (SMTimeoutException), or with the exception a handler stored on the command.
		/// </summary>
		private void WaitForResponse(Command cmd) {
			lock (commandQueue) {
				if (IsConnected == false) {
					if (lastException != null)
						throw lastException;
					else
						throw new Exception("Not connected.");
				}

				// only add new requests to the queue
				if (cmd.IsContinuation == false) {
					// add the command to the queue; one that timed out is kept under its id for a longer wait
					// (ContiueWaiting), so a new command whose id has come round to it takes its place
					commandQueue.Add(cmd);
					pendingResponses[cmd.CommandId] = cmd;
				}

				// sent now, not when the IpcClient thread next looks at the queue (after up to 30 ms of waiting for input)
				SendQueuedCommands();
			}

			// wait for the comand to be sent and the response to be received
			while (signalClose == false) {
				// The wait and the reply handlers lock the same command object, so a result cannot
				// be set between the IsComplete check and Monitor.Wait and then be missed.
				lock (cmd) {
					// process the messages that have already been queued
					ProcessMessages(cmd);

					if (cmd.IsComplete == false) {
						try {
							// Monitor.Wait returns false only when cmd.Timeout passes without a
							// pulse. Each pulse, including one for a log message, starts a new
							// full wait, so a command keeps waiting as long as its messages arrive
							// within each timeout. The throw leaves the method before the removal
							// below, so the command stays in pendingResponses and ContiueWaiting
							// can resume it.
							if (Monitor.Wait(cmd, cmd.Timeout) == false)
								throw new SMTimeoutException(cmd);
						}
						catch (System.Threading.ThreadInterruptedException) {
						}
					}

					// process the messages that were just queued
					ProcessMessages(cmd);

					// A wake-up that did not complete the command, such as a log-message pulse or
					// an interrupt, goes round the loop again.
					if (cmd.IsComplete == true)
						break;
				}
			}

			// because sometimes we receive log messages after the command has been completed
			// we still need to eventually remove the command from the pendingResponses.
			// that is why we are moving this round here.  when we move it down into an x.Exception
			// catch block we end up with a memory leak.
			lock (commandQueue) {
				// Every path that leaves the loop removes the command here, including completion
				// by SignalClose. This is also why a reply that comes later finds no command.
				if (pendingResponses.ContainsKey(cmd.CommandId))
					pendingResponses.Remove(cmd.CommandId);
			}

			// if there were any exceptions on the message let the actual message thread know
			if (cmd.Exception != null) {
				throw cmd.Exception;
			}
		}

		/// <summary>
		/// Runs only on the waiting thread, under the command lock. Messages are passed on in
		/// batches, and for a command without an observer they are simply taken off its queue.
		/// </summary>
		private void ProcessMessages(Command cmd) {
			// dequeue the log messages and if necessary send them to the requestor
			FunctionLogMessage[] msgs = cmd.DeQueueMessages();

			// if there are messages to process then send them to the observer
			if (msgs != null && msgs.Length != 0 && cmd.FunctionObserver != null)
				cmd.FunctionObserver.MessagesReceivied(msgs);
		}

		/// <summary>
		/// Stores the service's error on the command and wakes the waiter, which rethrows the error
		/// once the loop ends.
		/// </summary>
		public void ErrorReceived(ushort commandId, Exception ex) {
			// get the command
			Command cmd = GetCommand(commandId);
			if (cmd != null) {
				lock (cmd) {
					cmd.Exception = ex;
					cmd.IsComplete = true;
					Monitor.PulseAll(cmd);
				}
			}
		}
		#region ServerManager.Lib.Logging.ILogMessageHandler Members
		/// <summary>
		/// Every client message goes to the shared Logger prefixed "IPC Client: ", for example "IPC
		/// Client: IpcClient started".
		/// </summary>
		private void Status(Priority pri, string msg) {
			Logger.Log(pri, string.Format("IPC Client: {0}", msg));
		}

		/// <summary>
		/// The flag is set before the connection check, so a call made while disconnected still
		/// takes effect at the next authentication, although the check then throws.
		/// </summary>
		public void SubscribeToLogger() {
			subscribeToLogger = true;
			CheckConnection();
			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.LOG_SUBSCRIBE));
		}

		/// <summary>
		/// There is no connection check here. Clearing the flag keeps LOG_SUBSCRIBE out of the next
		/// QueueInitCommands.
		/// </summary>
		public void UnSubscribeFromLogger() {
			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.LOG_UNSUBSCRIBE));

			subscribeToLogger = false;
		}

		/// <summary>
		/// The message is handed to a pool thread so the receiving thread returns at once.
		/// </summary>
		public void LogMessageReceived(LogMessage logMessage) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetLogMessageReceived),
				logMessage);
		}

		private void FireAndForgetLogMessageReceived(object userData) {
			try {
				if (OnLogMessageReceived != null)
					OnLogMessageReceived(this, (LogMessage)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}
		#endregion

		/// <summary>
		/// Progress messages for a running command. A command that implements ILogMessageObserver
		/// handles them itself on the receiving thread. Any other command queues them and wakes its
		/// waiter, whose ProcessMessages forwards them to the FunctionObserver.
		/// </summary>
		public void FunctionLogMessageReceived(ushort commandId, FunctionLogMessage msg) {
			// get the command
			Command cmd = GetCommand(commandId);
			if (cmd != null) {
				// let the object that was waiting on that command know it was received
				ILogMessageObserver logCmd = cmd as ILogMessageObserver;

				// some commands define their own handling for log messages
				if (logCmd != null)
					logCmd.OnLogMessageReceived(msg);
				else {
					// default handling for log messages just queue them up
					cmd.AddMessage(msg);
					lock (cmd) {
						Monitor.PulseAll(cmd);
					}
				}
			}
		}

		/// <summary>
		/// Blocks until ConfigXmlReceived fills Cfg. Errors and timeouts are thrown from
		/// WaitForResponse.
		/// </summary>
		public ConfigXmlCfg GetConfigXmlCfg() {
			GetConfigXmlCommand cmd = new GetConfigXmlCommand();
			WaitForResponse(cmd);
			return cmd.Cfg;
		}

		/// <summary>
		/// A reply whose id now belongs to a command of another type fails the cast and is ignored.
		/// </summary>
		public void ConfigXmlReceived(ushort commandId, ConfigXmlCfg cfg) {
			// get the command
			GetConfigXmlCommand cmd = GetCommand(commandId) as GetConfigXmlCommand;
			if (cmd != null) {
				lock (cmd) {
					cmd.Cfg = cfg;
					cmd.IsComplete = true;
					Monitor.PulseAll(cmd);
				}
			}
		}

		public void SetConfigXmlCfg(ConfigXmlCfg cfg) {
			SetConfigXmlCommand cmd = new SetConfigXmlCommand(cfg);
			WaitForResponse(cmd);
		}

		public void GetDat(DatFileTypes type) {
			GetDatCommand cmd = new GetDatCommand(type);
			WaitForResponse(cmd);
		}

		public void SetDat(BaseDat dat) {
			SetDatCommand cmd = new SetDatCommand(dat);
			WaitForResponse(cmd);
		}

		// note: a good portion of Dat updates are sent via my subscription to the eventing system for the Server to send these guys out
		public void RecvDat(BinaryReader br) {
			// Layout of the data: a version byte, a DatFileTypes byte, then the dat's own payload,
			// which Load reads. A type that Dats does not know gives null, and nothing more is
			// read.
			byte fileVer = br.ReadByte();
			DatFileTypes type = (DatFileTypes)br.ReadByte();

			BaseDat dat = dats.GetBaseDat(type);
			if (dat != null) {
				dat.Load(fileVer, br);

				// we need to fire off our DatChanged on a separate thread since it may need to access the Dat object.
				ThreadPool.QueueUserWorkItem(
					new WaitCallback(FireAndForgetDatChanged),
					dat);
			}
		}

		/// <summary>
		/// Bulk load: an Int32 count, then for each dat the same version and type bytes as in
		/// RecvDat. The three-argument Load is used here, and OnDatChanged fires once with null for
		/// the whole set. Setting isDatsReceived releases the second wait in Open.
		/// </summary>
		public void RecvDats(BinaryReader br) {
			int cnt = br.ReadInt32();

			for (int i = 0; i < cnt; i++) {
				byte fileVer = br.ReadByte();
				DatFileTypes type = (DatFileTypes)br.ReadByte();

				BaseDat dat = dats.GetBaseDat(type);
				if (dat != null)
					dat.Load(fileVer, br, false);
			}

			// we need to fire off our DatChanged on a separate thread since it may need to access the Dat object.
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetDatChanged),
				null);

			isDatsReceived = true;
		}

		private void FireAndForgetDatChanged(object userData) {
			try {
				if (OnDatChanged != null)
					OnDatChanged(this, (BaseDat)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// The host and template pair is recorded before the connection check, so a call made while
		/// disconnected is still replayed by QueueInitCommands. The check then throws, and nothing
		/// is queued for now.
		/// </summary>
		public void SubscribeToMonitorComplete(HostCfg hostCfg, TemplateCfg templateCfg) {
			// remember this request so that if we lose connection we can re-establish it
			lock (hashOfMonitorCompleteSubscriptions) {
				// Example: subscribing host 7 to templates 3, 3 and 5 leaves 7 → [3, 5], because
				// the repeated 3 is skipped.
				if (hashOfMonitorCompleteSubscriptions.ContainsKey(hostCfg.Id) == true) {
					List<uint> templateIds = hashOfMonitorCompleteSubscriptions[hostCfg.Id];
					if (templateIds.Contains(templateCfg.Id) == false)
						templateIds.Add(templateCfg.Id);
				}
				else {
					// new entry
					List<uint> templateIds = new List<uint>();
					templateIds.Add(templateCfg.Id);
					hashOfMonitorCompleteSubscriptions.Add(hostCfg.Id, templateIds);
				}
			}

			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new SubscribeToMonitorCommand(hostCfg.Id, templateCfg.Id));
		}

		/// <summary>
		/// Continuing the example: removing templates 3 and then 5 from host 7 empties its list, so
		/// key 7 is dropped. The unsubscribe command is queued even when the pair was never
		/// recorded.
		/// </summary>
		public void UnSubscribeFromMonitorComplete(uint hostId, uint templateId) {
			// remove this request so that if we lose connection we don't re-establish it
			lock (hashOfMonitorCompleteSubscriptions) {
				if (hashOfMonitorCompleteSubscriptions.ContainsKey(hostId) == true) {
					List<uint> templateIds = hashOfMonitorCompleteSubscriptions[hostId];
					templateIds.Remove(templateId);

					// if this was the last template then remove the host completely
					if (templateIds.Count == 0)
						hashOfMonitorCompleteSubscriptions.Remove(hostId);
				}
			}

			lock (commandQueue)
				commandQueue.Add(new UnSubscribeFromMonitorCommand(hostId, templateId));
		}

		/// <summary>
		/// The monitor SubscriptionReceived overloads each pack their arguments and queue them to a
		/// pool thread, so the receiving thread returns at once.
		/// </summary>
		public void SubscriptionReceived(BaseMonitorStateDat updatedState) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetMonitorComplete),
				updatedState);
		}

		private void FireAndForgetMonitorComplete(object userData) {
			try {
				if (OnMonitorComplete != null)
					OnMonitorComplete(this, (BaseMonitorStateDat)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		public void SubscriptionReceived(BaseMonitorStateDat updatedState, MonitorResult result) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetServerMonitorComplete),
				new object[] { updatedState, result });
		}

		private void FireAndForgetServerMonitorComplete(object userData) {
			try {
				// Unpacks the object[] built by the overload above, in the same order.
				object[] args = (object[])userData;
				BaseMonitorStateDat updatedState = (BaseMonitorStateDat)args[0];
				MonitorResult result = (MonitorResult)args[1];

				if (OnServerMonitorComplete != null)
					OnServerMonitorComplete(this, updatedState, result);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// This overload and the next differ only in their last parameter: a string message raises
		/// OnMonitorLog, and a bool raises OnMonitorIsRunningChanged.
		/// </summary>
		public void SubscriptionReceived(HostCfg hostCfg, TemplateCfg templateCfg, MonitorStates monitorState, string message) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetMonitorLog),
				new object[] { hostCfg, templateCfg, monitorState, message });
		}

		private void FireAndForgetMonitorLog(object userData) {
			try {
				object[] args = (object[])userData;

				if (OnMonitorLog != null)
					OnMonitorLog(this, (HostCfg)args[0], (TemplateCfg)args[1], (MonitorStates)args[2], (string)args[3]);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		public void SubscriptionReceived(HostCfg hostCfg, TemplateCfg templateCfg, MonitorStates monitorState, bool isRunning) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetMonitorIsRunning),
				new object[] { hostCfg, templateCfg, monitorState, isRunning });
		}

		private void FireAndForgetMonitorIsRunning(object userData) {
			try {
				object[] args = (object[])userData;

				if (OnMonitorIsRunningChanged != null)
					OnMonitorIsRunningChanged(this, (HostCfg)args[0], (TemplateCfg)args[1], (MonitorStates)args[2], (bool)args[3]);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		public void SubscriptionReceived(MonitorStateUpdateData sd) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetSubscriptionReceived),
				sd);
		}

		private void FireAndForgetSubscriptionReceived(object userData) {
			try {
				if (OnMonitorStateChanged != null)
					OnMonitorStateChanged(this, (MonitorStateUpdateData)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// Fire-and-forget: the command is queued after the connection check but is never
		/// registered, so any reply is ignored.
		/// </summary>
		public void ClearHostGroupAlerts(uint hostGroupId) {
			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new ClearHostGroupAlertsCommand(hostGroupId));
		}

		public void ClearAlert(uint hostId, uint templateId) {
			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new ClearAlertCommand(hostId, templateId));
		}

		public void ClearMonitorItemAlert(uint hostId, uint templateId, string key) {
			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new ClearMonitorItemAlertCommand(hostId, templateId, key));
		}

		/// <summary>
		/// Goes through QueueCommand instead: there is no connection exception, the command is
		/// dropped unless the client is authenticated, and it is registered in pendingResponses.
		/// </summary>
		public void ClearAlert(HostCfg hostCfg, TemplateCfg templateCfg, string mask, string fileName) {
			QueueCommand(new ClearTextLogAlertCommand(hostCfg, templateCfg, mask, fileName));
		}

		/// <summary>
		/// Thread-pool entry for the observer-based methods; userData is a one-element object[]
		/// holding the command. Success calls OnComplete, and any failure, including a timeout or a
		/// cancellation, goes to OnError. An exception thrown by OnComplete also goes to OnError,
		/// and one thrown by OnError is logged.
		/// </summary>
		private void WaitForResponse(object userData) {
			Command cmd = null;

			try {
				cmd = (Command)((object[])userData)[0];

				try {
					WaitForResponse(cmd);
					cmd.FunctionObserver.OnComplete();
				}
				catch (Exception ex) {
					cmd.FunctionObserver.OnError(ex);
				}
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// Each Execute or ExecuteMonitors target comes in a pair. The blocking form waits for
		/// completion. The observer form returns the command at once, so the caller can Cancel it
		/// or call ContiueWaiting after a timeout.
		/// </summary>
		public void Execute(HostCfg hostCfg, TemplateCfg templateCfg) {
			WaitForResponse(new ExecuteMonitorCommand(hostCfg.Id, templateCfg.Id));
		}

		/// <summary>
		/// The command goes to a pool thread; errors reach observer.OnError instead of the caller.
		/// </summary>
		public Command Execute(HostCfg hostCfg, TemplateCfg templateCfg, IFunctionObserver observer) {
			Command cmd = new ExecuteMonitorCommand(hostCfg.Id, templateCfg.Id, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void Execute(HostTemplateContainer container) {
			WaitForResponse(new ExecuteMonitorCommand(container.HostCfg.Id, container.TemplateCfg.Id));
		}

		public Command Execute(HostTemplateContainer container, IFunctionObserver observer) {
			Command cmd = new ExecuteMonitorCommand(container.HostCfg.Id, container.TemplateCfg.Id, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void ExecuteMonitors(HostCfg hostCfg) {
			WaitForResponse(new ExecuteHostMonitorsCommand(hostCfg));
		}

		public Command ExecuteMonitors(HostCfg hostCfg, IFunctionObserver observer) {
			Command cmd = new ExecuteHostMonitorsCommand(hostCfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		/// <summary>
		/// Sends one command for the whole list of host and template containers, not one per
		/// container.
		/// </summary>
		public void ExecuteMonitors(List<HostTemplateContainer> containers) {
			WaitForResponse(new ExecuteMonitorsCommand(containers));
		}

		public Command ExecuteMonitors(List<HostTemplateContainer> containers, IFunctionObserver observer) {
			Command cmd = new ExecuteMonitorsCommand(containers, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void ExecuteMonitors(HostGroupCfg hostGroupCfg) {
			WaitForResponse(new ExecuteHostGroupMonitorsCommand(hostGroupCfg));
		}

		public Command ExecuteMonitors(HostGroupCfg hostGroupCfg, IFunctionObserver observer) {
			Command cmd = new ExecuteHostGroupMonitorsCommand(hostGroupCfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void ExecuteMonitors(TemplateCfg templateCfg) {
			WaitForResponse(new ExecuteTemplateMonitorsCommand(templateCfg));
		}

		public Command ExecuteMonitors(TemplateCfg templateCfg, IFunctionObserver observer) {
			Command cmd = new ExecuteTemplateMonitorsCommand(templateCfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void ExecuteMonitors(TemplateGroupCfg templateGroupCfg) {
			WaitForResponse(new ExecuteTemplateGroupMonitorsCommand(templateGroupCfg));
		}

		public Command ExecuteMonitors(TemplateGroupCfg templateGroupCfg, IFunctionObserver observer) {
			Command cmd = new ExecuteTemplateGroupMonitorsCommand(templateGroupCfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		/// <summary>
		/// Recorded before the connection check, as in SubscribeToMonitorComplete, and each id is
		/// kept only once.
		/// </summary>
		public void SubscribeToAutoConfigComplete(uint autoConfigId) {
			// remember this request so that if we lose connection we can re-establish it
			lock (listOfAutoConfigCompleteSubscriptions) {
				if (listOfAutoConfigCompleteSubscriptions.Contains(autoConfigId) == false)
					listOfAutoConfigCompleteSubscriptions.Add(autoConfigId);
			}

			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new SubscribeToAutoConfigCommand(autoConfigId));
		}

		/// <summary>
		/// List.Remove ignores an id that is not present; the unsubscribe command is queued either
		/// way.
		/// </summary>
		public void UnSubscribeFromAutoConfigComplete(uint autoConfigId) {
			// remove this request so that if we lose connection we don't re-establish it
			lock (listOfAutoConfigCompleteSubscriptions) {
				listOfAutoConfigCompleteSubscriptions.Remove(autoConfigId);
			}

			lock (commandQueue)
				commandQueue.Add(new UnSubscribeFromAutoConfigCommand(autoConfigId));
		}

		public void SubscriptionReceived(AutoConfigStateDat updatedState) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetAutoConfigComplete),
				updatedState);
		}

		private void FireAndForgetAutoConfigComplete(object userData) {
			try {
				if (OnAutoConfigComplete != null)
					OnAutoConfigComplete(this, (AutoConfigStateDat)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}


		public void SubscriptionReceived(AutoConfigCfg cfg, AutoConfigStates autoConfigState, string message) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetAutoConfigLog),
				new object[] { cfg, autoConfigState, message });
		}

		private void FireAndForgetAutoConfigLog(object userData) {
			try {
				object[] args = (object[])userData;

				if (OnAutoConfigLog != null)
					OnAutoConfigLog(this, (AutoConfigCfg)args[0], (AutoConfigStates)args[1], (string)args[2]);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		public void SubscriptionReceived(AutoConfigStateUpdateData data) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetAutoConfigStateUpdated),
				data);
		}

		private void FireAndForgetAutoConfigStateUpdated(object userData) {
			try {
				if (OnAutoConfigStateChanged != null)
					OnAutoConfigStateChanged(this, (AutoConfigStateUpdateData)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		public void ClearAlert(AutoConfigCfg cfg) {
			QueueCommand(new ClearAutoConfigAlertCommand(cfg.Id));
		}

		/// <summary>
		/// Goes through QueueCommand and is not waited on. It is dropped while the client is not
		/// authenticated.
		/// </summary>
		public void Execute(AutoConfigCfg cfg) {
			QueueCommand(new ExecuteAutoConfigCommand(cfg.Id));
		}

		/// <summary>
		/// Observer form: the command runs on a pool thread through WaitForResponse, so progress
		/// messages reach the observer.
		/// </summary>
		public Command ExecuteAutoConfig(AutoConfigCfg cfg, IFunctionObserver observer) {
			Command cmd = new ExecuteAutoConfigVCommand(cfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void SetReport(ReportCfg reportCfg) {
			WaitForResponse(new SetReportCommand(reportCfg));
		}

		/// <summary>
		/// Completes a SetReportCommand with the id the service assigned. The id is written into
		/// the caller's ReportCfg and ReportsDat is updated before SetReport's waiter is released.
		/// A reply whose command is not a SetReportCommand is ignored.
		/// </summary>
		public void ReportSetReceived(ushort commandId, uint reportId) {
			// update the report cfg Id so that we know how to schedule this thing properly.
			Command cmd = GetCommand(commandId);
			SetReportCommand cmd2 = cmd as SetReportCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.ReportCfg.Id = reportId;

					dats.ReportsDat.ReceivedSetResponse(cmd2.ReportCfg);

					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public void SetReports(List<ReportCfg> reportCfgs) {
			WaitForResponse(new SetReportsCommand(reportCfgs));
		}

		public void SubscribeToReportComplete(uint reportId) {
			// remember this request so that if we lose connection we can re-establish it
			lock (listOfReportCompleteSubscriptions) {
				if (listOfReportCompleteSubscriptions.Contains(reportId) == false)
					listOfReportCompleteSubscriptions.Add(reportId);
			}

			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new SubscribeToReportCommand(reportId));
		}

		public void UnSubscribeFromReportComplete(uint reportId) {
			// remove this request so that if we lose connection we don't re-establish it
			lock (listOfReportCompleteSubscriptions) {
				listOfReportCompleteSubscriptions.Remove(reportId);
			}

			lock (commandQueue)
				commandQueue.Add(new UnSubscribeFromReportCommand(reportId));
		}

		public void SubscriptionReceived(ReportStateDat updatedState) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetReportComplete),
				updatedState);
		}

		private void FireAndForgetReportComplete(object userData) {
			try {
				if (OnReportComplete != null)
					OnReportComplete(this, (ReportStateDat)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		public void SubscriptionReceived(ReportCfg cfg, ReportStates reportState, string message) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetReportLog),
				new object[] { cfg, reportState, message });
		}

		private void FireAndForgetReportLog(object userData) {
			try {
				object[] args = (object[])userData;

				if (OnReportLog != null)
					OnReportLog(this, (ReportCfg)args[0], (ReportStates)args[1], (string)args[2]);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		public void SubscriptionReceived(ReportStateUpdateData data) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetReportStateUpdated),
				data);
		}

		private void FireAndForgetReportStateUpdated(object userData) {
			try {
				if (OnReportStateChanged != null)
					OnReportStateChanged(this, (ReportStateUpdateData)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// Unlike the auto config ClearAlert, this checks the connection and queues the command
		/// without registering it.
		/// </summary>
		public void ClearAlert(ReportCfg cfg) {
			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new ClearReportAlertCommand(cfg.Id));
		}

		public void Execute(ReportCfg cfg) {
			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new ExecuteReportCommand(cfg.Id));
		}

		public void SubscribeToSummaryReportComplete(ReportCfg reportCfg) {
			// remember this request so that if we lose connection we can re-establish it
			lock (listOfSummaryReportCompleteSubscriptions) {
				if (listOfSummaryReportCompleteSubscriptions.Contains(reportCfg.Id) == false)
					listOfSummaryReportCompleteSubscriptions.Add(reportCfg.Id);
			}

			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new SubscribeToSummaryReportCommand(reportCfg.Id));
		}

		/// <summary>
		/// A report with Id 0 returns at once: nothing is removed from the list and nothing is
		/// sent.
		/// </summary>
		public void UnSubscribeFromSummaryReportComplete(ReportCfg reportCfg) {
			if (reportCfg.Id == 0)
				return;

			// remove this request so that if we lose connection we don't re-establish it
			lock (listOfSummaryReportCompleteSubscriptions) {
				listOfSummaryReportCompleteSubscriptions.Remove(reportCfg.Id);
			}

			lock (commandQueue)
				commandQueue.Add(new UnSubscribeFromSummaryReportCommand(reportCfg.Id));
		}

		/// <summary>
		/// Id 0 selects the temporary command and any other id the stored-report command; both get
		/// their Items from ReceivedSummaryReport. Example: an unsaved cfg with Id 0 gives
		/// GetTempSummaryReportCommand.
		/// </summary>
		public List<SummaryReportItem> GetSummaryReport(ReportCfg reportCfg) {
			GetBaseSummaryReportCommand cmd;
			if (reportCfg.Id == 0)
				cmd = new GetTempSummaryReportCommand(reportCfg);
			else
				cmd = new GetSummaryReportCommand(reportCfg);

			WaitForResponse(cmd);
			return cmd.Items;
		}

		/// <summary>
		/// The same selection using the verbose commands, with the observer attached before the
		/// command goes to the pool thread.
		/// </summary>
		public Command GetSummaryReport(ReportCfg reportCfg, IFunctionObserver observer) {
			GetBaseSummaryReportCommand cmd;
			if (reportCfg.Id == 0)
				cmd = new GetTempSummaryReportVerboseCommand(reportCfg);
			else
				cmd = new GetSummaryReportVerboseCommand(reportCfg);

			cmd.FunctionObserver = observer;

			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public List<SummaryReportItem> GetErrorReport() {
			GetErrorReportCommand cmd = new GetErrorReportCommand();
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public Command RefreshErrorReport(IFunctionObserver observer) {
			Command cmd = new RefreshErrorReportCommand(observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		/// <summary>
		/// This overload, with only a command id, completes a waiting request. The overload below,
		/// which also takes a ReportCfg, delivers a pushed result and only raises
		/// OnSummaryReportComplete.
		/// </summary>
		public void ReceivedSummaryReport(ushort commandId, List<SummaryReportItem> srItems) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetBaseSummaryReportCommand cmd2 = cmd as GetBaseSummaryReportCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = srItems;

					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public void ReceivedSummaryReport(ushort commandId, ReportCfg reportCfg, List<SummaryReportItem> srItems) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetSummaryReportComplete),
				new object[] { reportCfg, srItems });
		}

		private void FireAndForgetSummaryReportComplete(object userData) {
			try {
				if (OnSummaryReportComplete != null)
					OnSummaryReportComplete(this, (ReportCfg)((object[])userData)[0], 
						(List<SummaryReportItem>)((object[])userData)[1]);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		public void DeleteHosts(HostCfg hostCfg) {
			WaitForResponse(new DeleteHostsCommand(hostCfg));
		}

		public void DeleteHosts(List<HostCfg> hostCfgs) {
			WaitForResponse(new DeleteHostsCommand(hostCfgs));
		}

		public void SetHost(HostCfg hostCfg) {
			WaitForResponse(new SetHostCommand(hostCfg));
		}

		/// <summary>
		/// Writes the id the service assigned into the caller's HostCfg and tells HostsDat, all
		/// before SetHost returns.
		/// </summary>
		public void HostSetReceived(ushort commandId, uint hostId) {
			// update the host cfg Id so that we know how to schedule this thing properly.
			Command cmd = GetCommand(commandId);
			SetHostCommand cmd2 = cmd as SetHostCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.HostCfg.Id = hostId;

					dats.HostsDat.ReceivedSetResponse(cmd2.HostCfg);

					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public void SetHosts(List<HostCfg> hostCfgs) {
			WaitForResponse(new SetHostsCommand(hostCfgs));
		}

		public void SetTemplate(TemplateCfg templateCfg) {
			// The service stores the template alone; a new template's assignments follow with its links once it has an id.
			bool assigned = templateCfg.IsNew && templateCfg.AssignedHostIds.Count + templateCfg.AssignedHostGroupIds.Count > 0;
			WaitForResponse(new SetTemplateCommand(templateCfg));
			if (assigned) SetTemplates(new List<TemplateCfg> { templateCfg });
		}

		/// <summary>
		/// The dirty flags are cleared so that the reply does not count the assignments as saved;
		/// SetTemplate then sends them itself.
		/// </summary>
		public void TemplateSetReceived(ushort commandId, uint templateId) {
			// update the template cfg Id so that we know how to schedule this thing properly.
			Command cmd = GetCommand(commandId);
			SetTemplateCommand cmd2 = cmd as SetTemplateCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.TemplateCfg.Id = templateId;

					// the assignments are not in this command; SetTemplate sends them next with SetTemplates
					cmd2.TemplateCfg.AssignedHostGroupsIsDirty = false;
					cmd2.TemplateCfg.AssignedHostsIsDirty = false;

					dats.TemplatesDat.ReceivedSetResponse(cmd2.TemplateCfg);

					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public void SetTemplates(List<TemplateCfg> templateCfgs) {
			WaitForResponse(new SetTemplatesCommand(templateCfgs));
		}

		/// <summary>
		/// Every error, including not being connected and a timeout, is hidden: the result is OK
		/// with an empty message.
		/// </summary>
		public MonitorStates GetHostState(HostCfg hostCfg, out string message) {
			GetHostStateCommand cmd = new GetHostStateCommand(hostCfg);
			try {
				WaitForResponse(cmd);
				message = cmd.Message;
				return cmd.MonitorState;
			}
			catch (Exception) {
				message = string.Empty;
				return MonitorStates.OK;
			}
		}

		public void HostStateReceived(ushort commandId, MonitorStates monitorState, string message) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetHostStateCommand cmd2 = cmd as GetHostStateCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.MonitorState = monitorState;
					cmd2.Message = message;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// On any error an empty list comes back, so callers see the same result for a failure as
		/// for no hosts.
		/// </summary>
		public List<HostState> GetRootHostStates() {
			GetHostStatesCommand cmd = new GetHostStatesCommand();
			try {
				WaitForResponse(cmd);
				return cmd.HostStates;
			}
			catch (Exception) {
				return new List<HostState>();
			}
		}

		public List<HostState> GetHostStates(HostGroupCfg groupCfg) {
			GetHostStatesCommand cmd = new GetHostStatesCommand(groupCfg);
			try {
				WaitForResponse(cmd);
				return cmd.HostStates;
			}
			catch (Exception) {
				return new List<HostState>();
			}
		}

		public List<HostState> GetHostStates(TemplateGroupCfg groupCfg) {
			GetHostStatesCommand cmd = new GetHostStatesCommand(groupCfg);
			try {
				WaitForResponse(cmd);
				return cmd.HostStates;
			}
			catch (Exception) {
				return new List<HostState>();
			}
		}

		public List<HostState> GetHostStates(TemplateCfg templateCfg) {
			GetHostStatesCommand cmd = new GetHostStatesCommand(templateCfg);
			try {
				WaitForResponse(cmd);
				return cmd.HostStates;
			}
			catch (Exception) {
				return new List<HostState>();
			}
		}

		public void HostStatesReceived(ushort commandId, List<HostState> hostStates) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetHostStatesCommand cmd2 = cmd as GetHostStatesCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.HostStates = hostStates;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// The generic State set by StateReceived is cast to the concrete dat type. The three
		/// Get…StateDat methods share that handler.
		/// </summary>
		public AutoConfigStateDat GetAutoConfigStateDat(AutoConfigCfg cfg) {
			GetAutoConfigStateDatCommand cmd = new GetAutoConfigStateDatCommand(cfg);
			WaitForResponse(cmd);
			return (AutoConfigStateDat)cmd.State;
		}

		public ReportStateDat GetReportStateDat(ReportCfg cfg) {
			GetReportStateDatCommand cmd = new GetReportStateDatCommand(cfg);
			WaitForResponse(cmd);
			return (ReportStateDat)cmd.State;
		}

		public BaseMonitorStateDat GetMonitorStateDat(HostCfg hostCfg, TemplateCfg templateCfg) {
			GetMonitorStateDatCommand cmd = new GetMonitorStateDatCommand(hostCfg, templateCfg);
			WaitForResponse(cmd);
			return (BaseMonitorStateDat)cmd.State;
		}

		public void StateReceived(ushort commandId, BaseStateDat state) {
			// get the command
			Command cmd = GetCommand(commandId);
			BaseGetStateDatCommand cmd2 = cmd as BaseGetStateDatCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.State = state;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public List<MonitorStateAndMessage> GetMonitorStates(HostCfg hostCfg) {
			GetMonitorStatesCommand cmd = new GetMonitorStatesCommand(hostCfg);
			try {
				WaitForResponse(cmd);
				return cmd.MonitorStates;
			}
			catch (Exception) {
				return new List<MonitorStateAndMessage>();
			}
		}

		public void MonitorStatesReceived(ushort commandId, List<MonitorStateAndMessage> monitorStates) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetMonitorStatesCommand cmd2 = cmd as GetMonitorStatesCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.MonitorStates = monitorStates;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// The short overloads pass false and -1: info results are kept, and -1 is passed as the
		/// row limit.
		/// </summary>
		public List<BaseResult> GetHistory(AutoConfigCfg cfg) {
			return GetHistory(cfg, false, -1);
		}

		public List<BaseResult> GetHistory(AutoConfigCfg cfg, bool hideInfoResults, int maxRows) {
			GetHistoryCommand cmd = new GetHistoryCommand(cfg, hideInfoResults, maxRows);
			WaitForResponse(cmd);
			return cmd.Results;
		}

		public void ClearHistory(AutoConfigCfg cfg) {
			WaitForResponse(new ClearHistoryCommand(cfg));
		}

		public List<BaseResult> GetHistory(ReportCfg cfg) {
			return GetHistory(cfg, false, -1);
		}

		public List<BaseResult> GetHistory(ReportCfg cfg, bool hideInfoResults, int maxRows) {
			GetHistoryCommand cmd = new GetHistoryCommand(cfg, hideInfoResults, maxRows);
			WaitForResponse(cmd);
			return cmd.Results;
		}

		public void ClearHistory(ReportCfg cfg) {
			WaitForResponse(new ClearHistoryCommand(cfg));
		}

		public string GetHistoryLocation(HostCfg hostCfg, TemplateCfg templateCfg) {
			GetHistoryLocationCommand cmd = new GetHistoryLocationCommand(hostCfg, templateCfg);
			WaitForResponse(cmd);
			return cmd.Location;
		}

		public void OnHistoryLocationReceived(ushort commandId, string location) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetHistoryLocationCommand cmd2 = cmd as GetHistoryLocationCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Location = location;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public List<BaseResult> GetHistory(HostCfg hostCfg, TemplateCfg templateCfg) {
			return GetHistory(hostCfg, templateCfg, false, -1);
		}

		public List<BaseResult> GetHistory(HostCfg hostCfg, TemplateCfg templateCfg, bool hideInfoResults, int maxRows) {
			GetHistoryCommand cmd = new GetHistoryCommand(hostCfg, templateCfg, hideInfoResults, maxRows);
			WaitForResponse(cmd);
			return cmd.Results;
		}

		public List<BaseResult> GetHistory(HostCfg hostCfg, TemplateCfg templateCfg, DateCriteriaCfg dcCfg) {
			GetHistoryRangeCommand cmd = new GetHistoryRangeCommand(hostCfg, templateCfg, dcCfg);
			WaitForResponse(cmd);
			return cmd.Results;
		}

		/// <summary>
		/// Tries GetHistoryCommand first and then GetHistoryRangeCommand. Both history request
		/// types share this reply, and the return after each branch stops a second match.
		/// </summary>
		public void OnHistoryReceived(ushort commandId, List<BaseResult> results) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetHistoryCommand cmd2 = cmd as GetHistoryCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Results = results;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
				return;
			}

			GetHistoryRangeCommand cmd3 = cmd as GetHistoryRangeCommand;
			if (cmd3 != null) {
				lock (cmd3) {
					cmd3.Results = results;
					cmd3.IsComplete = true;
					Monitor.PulseAll(cmd3);
				}
				return;
			}
		}

		public void ClearHistory(HostCfg hostCfg, TemplateCfg templateCfg) {
			WaitForResponse(new ClearHistoryCommand(hostCfg, templateCfg));
		}

		/// <summary>
		/// Same defaults as GetHistory, with the key selecting the disk item whose history is read.
		/// </summary>
		public List<BaseCollectionMonitorResultItem> GetDiskMonitorHistory(HostCfg hostCfg, TemplateCfg templateCfg, string key) {
			return GetDiskMonitorHistory(hostCfg, templateCfg, key, false, -1);
		}

		public List<BaseCollectionMonitorResultItem> GetDiskMonitorHistory(HostCfg hostCfg, TemplateCfg templateCfg,
			string key, bool hideInfoResults, int maxRows) {
			GetDiskMonitorHistoryCommand cmd = new GetDiskMonitorHistoryCommand(hostCfg, templateCfg, key, hideInfoResults, maxRows);
			WaitForResponse(cmd);
			return cmd.Results;
		}

		public List<BaseCollectionMonitorResultItem> GetDiskMonitorHistory(HostCfg hostCfg, TemplateCfg templateCfg, string key, DateCriteriaCfg dcCfg) {
			GetDiskMonitorHistoryCommand cmd = new GetDiskMonitorHistoryCommand(hostCfg, templateCfg, key, dcCfg);
			WaitForResponse(cmd);
			return cmd.Results;
		}

		public void OnDiskHistoryReceived(ushort commandId, List<BaseCollectionMonitorResultItem> results) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetDiskMonitorHistoryCommand cmd2 = cmd as GetDiskMonitorHistoryCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Results = results;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

#region smart operations
		public SmartDetail GetSmartData(HostCfg hostCfg, string netName) {
			GetSmartStatusCommand cmd = new GetSmartStatusCommand(hostCfg, netName);
			WaitForResponse(cmd);
			return cmd.SmartDetail;
		}

		public void OnSmartDataReceived(ushort commandId, SmartDetail smartDetail) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetSmartStatusCommand cmd2 = cmd as GetSmartStatusCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.SmartDetail = smartDetail;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}
#endregion

#region event log normal operations
		/// <summary>
		/// isMsAppLog is passed on to the command unchanged; the reply fills Items through
		/// OnEventLogListReceived.
		/// </summary>
		public List<string> GetEventLogList(HostCfg cfg, bool isMsAppLog) {
			GetEventLogListCommand cmd = new GetEventLogListCommand(cfg, isMsAppLog);
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public void OnEventLogListReceived(ushort commandId, List<string> items) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetEventLogListCommand cmd2 = cmd as GetEventLogListCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = items;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}
#endregion

#region windows service operations
		public List<string[]> GetServiceList(HostCfg cfg) {
			GetServiceListCommand cmd = new GetServiceListCommand(cfg);
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public void OnServiceListReceived(ushort commandId, List<string[]> items) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetServiceListCommand cmd2 = cmd as GetServiceListCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = items;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}
#endregion

#region process operations
		public List<string> GetProcessList(HostCfg cfg) {
			GetProcessListCommand cmd = new GetProcessListCommand(cfg);
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public void OnProcessListReceived(ushort commandId, List<string> items) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetProcessListCommand cmd2 = cmd as GetProcessListCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = items;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}
#endregion

#region cpu operations
		/// <summary>
		/// The loads come back as an untyped object[] filled by OnCpuLoadReceived.
		/// </summary>
		public object[] GetCpuLoad(HostCfg cfg) {
			GetCpuLoadCommand cmd = new GetCpuLoadCommand(cfg);
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public void OnCpuLoadReceived(ushort commandId, object[] items) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetCpuLoadCommand cmd2 = cmd as GetCpuLoadCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = items;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}
#endregion

#region memory operations
		public ulong[] GetMemoryLoad(HostCfg cfg) {
			GetMemoryLoadCommand cmd = new GetMemoryLoadCommand(cfg);
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public void OnMemoryLoadReceived(ushort commandId, ulong[] items) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetMemoryLoadCommand cmd2 = cmd as GetMemoryLoadCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = items;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}
#endregion

#region process resource opertions
		public object[] GetProcessResources(HostCfg cfg, string fileName) {
			GetProcessResourcesCommand cmd = new GetProcessResourcesCommand(cfg, fileName);
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public void OnProcessResourcesReceived(ushort commandId, object[] items) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetProcessResourcesCommand cmd2 = cmd as GetProcessResourcesCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = items;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}
#endregion

#region event log operations
		/// <summary>
		/// Takes the host as a plain name rather than a HostCfg.
		/// </summary>
		public EventLogProperties GetEventLogProperties(string host, string log) {
			GetEventLogPropertiesCommand cmd = new GetEventLogPropertiesCommand(host, log);
			WaitForResponse(cmd);
			return cmd.EventLogProperties;
		}

		public void OnEventLogPropertiesReceived(ushort commandId, EventLogProperties properties) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetEventLogPropertiesCommand cmd2 = cmd as GetEventLogPropertiesCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.EventLogProperties = properties;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}
#endregion

#region snmp operations
		/// <summary>
		/// A null Value is reported as an unsupported data type instead of being returned.
		/// </summary>
		public object GetSnmpValue(HostCfg hostCfg, string oid) {
			GetSnmpValueCommand cmd = new GetSnmpValueCommand(hostCfg, oid);
			WaitForResponse(cmd);

			if (cmd.Value == null)
				throw new Exception("Unsupported data type received.");
			else
				return cmd.Value;
		}

		public void SnmpValueReceived(ushort commandId, object value) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetSnmpValueCommand cmd2 = cmd as GetSnmpValueCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Value = value;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}
#endregion

		public void ValidateAction(ActionCfg cfg) {
			WaitForResponse(new ValidateActionCommand(cfg));
		}

		/// <summary>
		/// Returns the service's text response from ActionTested.
		/// </summary>
		public string TestAction(ActionCfg cfg) {
			TestActionCommand cmd = new TestActionCommand(cfg);
			WaitForResponse(cmd);
			return cmd.Response;
		}

		public void ActionTested(ushort commandId, string response) {
			TestActionCommand cmd = GetCommand(commandId) as TestActionCommand;
			if (cmd != null) {
				lock (cmd) {
					cmd.Response = response;
					cmd.IsComplete = true;
					Monitor.PulseAll(cmd);
				}
			}
		}

		public void ResetHtmlTemplates() {
			WaitForResponse(new Command((ushort)CommandIds.RESET_HTML_TEMPLATES));
		}

		/// <summary>
		/// Not remembered: QueueInitCommands does not replay it, so it has to be called again after
		/// a reconnection.
		/// </summary>
		public void SubscribeToActions() {
			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new SubscribeToDesktopActionsCommand());
		}

		public void SubscriptionReceived(BaseDesktopActionData data) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetDesktopAction),
				data);
		}

		private void FireAndForgetDesktopAction(object userData) {
			try {
				if (OnFireAction != null)
					OnFireAction(this, (BaseDesktopActionData)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// Unlike GetHostState, errors here are thrown to the caller.
		/// </summary>
		public GlobalStates GetGlobalState(out string message) {
			GetGlobalStateCommand cmd = new GetGlobalStateCommand();
			WaitForResponse(cmd);
			message = cmd.Message;
			return cmd.GlobalState;
		}

		public void GlobalStateReceived(ushort commandId, GlobalStates globalState, string message) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetGlobalStateCommand cmd2 = cmd as GetGlobalStateCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.GlobalState = globalState;
					cmd2.Message = message;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public string[] GetSoundFiles() {
			GetSoundFilesCommand cmd = new GetSoundFilesCommand();
			WaitForResponse(cmd);
			return cmd.Files;
		}

		public string[] GetHtmlTemplateFiles() {
			GetHtmlTemplateFilesCommand cmd = new GetHtmlTemplateFilesCommand();
			WaitForResponse(cmd);
			return cmd.Files;
		}

		/// <summary>
		/// Any pending command that is a GetFilesCommand gets the list. Both GetSoundFiles and
		/// GetHtmlTemplateFiles read the Files property set here.
		/// </summary>
		public void ReceivedFiles(ushort commandId, string[] files) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetFilesCommand cmd2 = cmd as GetFilesCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Files = files;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public string GetHtmlTemplateFile(HtmlTemplateCfg cfg) {
			GetHtmlTemplateFileCommand cmd = new GetHtmlTemplateFileCommand(cfg);
			WaitForResponse(cmd);
			return cmd.FullPath;
		}

		public void ReceivedFile(ushort commandId, string fullPath) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetHtmlTemplateFileCommand cmd2 = cmd as GetHtmlTemplateFileCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.FullPath = fullPath;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public void AddSoundFile(string fileName) {
			WaitForResponse(new AddSoundFileCommand(fileName));
		}

		public void DeleteSoundFile(string fileName) {
			WaitForResponse(new DeleteSoundFileCommand(fileName));
		}
		
		public void AddHtmlTemplateFile(string fileName) {
			WaitForResponse(new AddHtmlTemplateFileCommand(fileName));
		}

		public void DeleteHtmlTemplateFile(string fileName) {
			WaitForResponse(new DeleteHtmlTemplateFileCommand(fileName));
		}

		public Command TestSftpClient(HostCfg hostCfg, IFunctionObserver observer) {
			Command cmd = new TestSftpClientCommand(hostCfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void TestSftpClientComplete(ushort commandId, bool success) {
			// get the command
			Command cmd = GetCommand(commandId);
			TestSftpClientCommand cmd2 = cmd as TestSftpClientCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Success = success;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public string TestSnmpClient(HostCfg hostCfg) {
			TestSnmpClientCommand cmd = new TestSnmpClientCommand(hostCfg);
			WaitForResponse(cmd);
			return cmd.Response;
		}

		public void TestSnmpClientComplete(ushort commandId, string response) {
			Command cmd = GetCommand(commandId);
			TestSnmpClientCommand cmd2 = cmd as TestSnmpClientCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Response = response;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// Blocks the caller even though it takes an observer; progress messages are delivered on
		/// this thread by ProcessMessages.
		/// </summary>
		public void TestEmailServerCfg(EmailClientCfg cfg, string email, IFunctionObserver observer) {
			TestEmailServerCfgCommand cmd = new TestEmailServerCfgCommand(cfg, email);
			cmd.FunctionObserver = observer;
			WaitForResponse(cmd);
		}

		public Command TestWindowsCredentials(HostCfg hostCfg, IFunctionObserver observer) {
			Command cmd = new TestWindowsCredentialsCommand(hostCfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void TestWindowsCredentialsComplete(ushort commandId, bool success) {
			// get the command
			Command cmd = GetCommand(commandId);
			TestWindowsCredentialsCommand cmd2 = cmd as TestWindowsCredentialsCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Success = success;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// Returns the sample entries and, through fileName, the file the service tested the
		/// pattern against.
		/// </summary>
		public string[] TestTextLogEntryPatternCfg(string mask, ServerManager.Lib.Templates.LogMonitors.TextLog.EntryPatternCfg cfg, out string fileName) {
			TestTextLogEntryPatternCfgCommand cmd = new TestTextLogEntryPatternCfgCommand(mask, cfg);
			WaitForResponse(cmd);
			fileName = cmd.FileName;
			return cmd.Entries;
		}

		public void TestTextLogEntryPatternCfgComplete(ushort commandId, string fileName, string[] entries) {
			// get the command
			Command cmd = GetCommand(commandId);
			TestTextLogEntryPatternCfgCommand cmd2 = cmd as TestTextLogEntryPatternCfgCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.FileName = fileName;
					cmd2.Entries = entries;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public MyDriveInfo[] GetDiskSpace(HostCfg hostCfg, string netName) {
			GetDiskSpaceCommand cmd = new GetDiskSpaceCommand(hostCfg, netName);
			WaitForResponse(cmd);
			return cmd.Dis;
		}

		public void OnDiskSpaceReceived(ushort commandId, MyDriveInfo[] dis) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetDiskSpaceCommand cmd2 = cmd as GetDiskSpaceCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Dis = dis;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public Dictionary<string, List<string>> GetEventLogIndex(DataProviderCfg cfg) {
			GetEventLogIndexCommand cmd = new GetEventLogIndexCommand(cfg);
			WaitForResponse(cmd);
			return cmd.Index;
		}

		public void OnEventLogIndexReceived(ushort commandId, Dictionary<string, List<string>> index) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetEventLogIndexCommand cmd2 = cmd as GetEventLogIndexCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Index = index;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public List<string> GetComputerEventLogList(DataProviderCfg cfg, string host) {
			GetComputerEventLogListCommand cmd = new GetComputerEventLogListCommand(cfg, host);
			WaitForResponse(cmd);
			return cmd.LogNames;
		}

		public void OnComputerEventLogListReceived(ushort commandId, List<string> logNames) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetComputerEventLogListCommand cmd2 = cmd as GetComputerEventLogListCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.LogNames = logNames;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public Dictionary<string, List<string>> GetTextLogIndex(DataProviderCfg cfg) {
			GetTextLogIndexCommand cmd = new GetTextLogIndexCommand(cfg);
			WaitForResponse(cmd);
			return cmd.Index;
		}

		public void OnTextLogIndexReceived(ushort commandId, Dictionary<string, List<string>> index) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetTextLogIndexCommand cmd2 = cmd as GetTextLogIndexCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Index = index;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public List<string> GetComputerTextLogList(DataProviderCfg cfg, string host) {
			GetComputerTextLogListCommand cmd = new GetComputerTextLogListCommand(cfg, host);
			WaitForResponse(cmd);
			return cmd.LogNames;
		}

		public void OnComputerTextLogListReceived(ushort commandId, List<string> logNames) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetComputerTextLogListCommand cmd2 = cmd as GetComputerTextLogListCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.LogNames = logNames;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public List<string> GetSyslogList(DataProviderCfg cfg) {
			GetSyslogListCommand cmd = new GetSyslogListCommand(cfg);
			WaitForResponse(cmd);
			return cmd.HostNames;
		}

		public void OnSyslogListReceived(ushort commandId, List<string> hostNames) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetSyslogListCommand cmd2 = cmd as GetSyslogListCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.HostNames = hostNames;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public void DeleteLogRepositoryItem(RepositoryEventLogId repLog) {
			WaitForResponse(new DeleteEventLogRepositoryItemCommand(repLog));
		}

		public void DeleteLogRepositoryItem(RepositorySyslogId repLog) {
			WaitForResponse(new DeleteSyslogRepositoryItemCommand(repLog));
		}

		public void DeleteLogRepositoryItem(RepositoryTextLogId repLog) {
			WaitForResponse(new DeleteTextLogRepositoryItemCommand(repLog));
		}

		public List<KeyValuePair<string, int>> GetEventLogsHostEntryCount(DataProviderCfg dpCfg) {
			GetEventLogsHostEntryCountCommand cmd = new GetEventLogsHostEntryCountCommand(dpCfg);
			WaitForResponse(cmd);
			return cmd.LogEntryCounts;
		}

		public void OnEventLogsHostEntryCountReceived(ushort commandId, List<KeyValuePair<string, int>> obj) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetEventLogsHostEntryCountCommand cmd2 = cmd as GetEventLogsHostEntryCountCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.LogEntryCounts = obj;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public List<KeyValuePair<string, int>> GetEventLogsEntryCount(DataProviderCfg dpCfg) {
			GetEventLogsEntryCountCommand cmd = new GetEventLogsEntryCountCommand(dpCfg);
			WaitForResponse(cmd);
			return cmd.LogEntryCounts;
		}

		public void OnEventLogsEntryCountReceived(ushort commandId, List<KeyValuePair<string, int>> obj) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetEventLogsEntryCountCommand cmd2 = cmd as GetEventLogsEntryCountCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.LogEntryCounts = obj;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public EventLogSummary GetEventLogSummary(DataProviderCfg dpCfg, string host, string log) {
			GetEventLogSummaryCommand cmd = new GetEventLogSummaryCommand(dpCfg, host, log);
			WaitForResponse(cmd);
			return cmd.EventLogSummary;
		}

		public void OnEventLogSummaryReceived(ushort commandId, EventLogSummary obj) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetEventLogSummaryCommand cmd2 = cmd as GetEventLogSummaryCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.EventLogSummary = obj;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public EventLogLevelSummary GetEventLogLevelSummary(DataProviderCfg dpCfg, string host, string log) {
			GetEventLogLevelSummaryCommand cmd = new GetEventLogLevelSummaryCommand(dpCfg, host, log);
			WaitForResponse(cmd);
			return cmd.EventLogLevelSummary;
		}

		public void OnEventLogLevelSummaryReceived(ushort commandId, EventLogLevelSummary obj) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetEventLogLevelSummaryCommand cmd2 = cmd as GetEventLogLevelSummaryCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.EventLogLevelSummary = obj;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// maxResults is a ushort, so at most 65,535 source identifiers can be requested.
		/// </summary>
		public List<SourceIdentifier> GetEventLogEventSummary(DataProviderCfg dpCfg, string host, string log, DateTime oldestDT, DateTime latestDT, ushort maxResults) {
			GetEventLogEventSummaryCommand cmd = new GetEventLogEventSummaryCommand(dpCfg, host, log, oldestDT, latestDT, maxResults);
			WaitForResponse(cmd);
			return cmd.SourceIdentifiers;
		}

		public void OnGetEventLogEventSummaryReceived(ushort commandId, List<SourceIdentifier> obj) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetEventLogEventSummaryCommand cmd2 = cmd as GetEventLogEventSummaryCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.SourceIdentifiers = obj;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public SyslogSummary GetSyslogSummary(DataProviderCfg dpCfg, string host) {
			GetSyslogSummaryCommand cmd = new GetSyslogSummaryCommand(dpCfg, host);
			WaitForResponse(cmd);
			return cmd.SyslogSummary;
		}

		public void OnSyslogSummaryReceived(ushort commandId, SyslogSummary obj) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetSyslogSummaryCommand cmd2 = cmd as GetSyslogSummaryCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.SyslogSummary = obj;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public List<KeyValuePair<string, int>> GetSyslogsTotalEntryCount(DataProviderCfg dpCfg) {
			GetSyslogsTotalEntryCountCommand cmd = new GetSyslogsTotalEntryCountCommand(dpCfg);
			WaitForResponse(cmd);
			return cmd.LogEntryCounts;
		}

		public void OnGetSyslogsTotalEntryCountCommandReceived(ushort commandId, List<KeyValuePair<string, int>> obj) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetSyslogsTotalEntryCountCommand cmd2 = cmd as GetSyslogsTotalEntryCountCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.LogEntryCounts = obj;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public SyslogFacilitySummary GetSyslogFacilitySummary(DataProviderCfg dpCfg, string host) {
			GetSyslogFacilitySummaryCommand cmd = new GetSyslogFacilitySummaryCommand(dpCfg, host);
			WaitForResponse(cmd);
			return cmd.SyslogFacilitySummary;
		}

		public void OnSyslogFacilitySummaryReceived(ushort commandId, SyslogFacilitySummary obj) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetSyslogFacilitySummaryCommand cmd2 = cmd as GetSyslogFacilitySummaryCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.SyslogFacilitySummary = obj;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public SyslogPrioritySummary GetSyslogPrioritySummary(DataProviderCfg dpCfg, string host) {
			GetSyslogPrioritySummaryCommand cmd = new GetSyslogPrioritySummaryCommand(dpCfg, host);
			WaitForResponse(cmd);
			return cmd.SyslogPrioritySummary;
		}

		public void OnSyslogPrioritySummaryReceived(ushort commandId, SyslogPrioritySummary obj) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetSyslogPrioritySummaryCommand cmd2 = cmd as GetSyslogPrioritySummaryCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.SyslogPrioritySummary = obj;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public TextLogSummary GetTextLogSummary(DataProviderCfg dpCfg, string host, string log) {
			GetTextLogSummaryCommand cmd = new GetTextLogSummaryCommand(dpCfg, host, log);
			WaitForResponse(cmd);
			return cmd.TextLogSummary;
		}

		public void OnTextLogSummaryReceived(ushort commandId, TextLogSummary obj) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetTextLogSummaryCommand cmd2 = cmd as GetTextLogSummaryCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.TextLogSummary = obj;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public List<KeyValuePair<string, int>> GetTextLogsTotalEntryCount(DataProviderCfg dpCfg) {
			GetTextLogsTotalEntryCountCommand cmd = new GetTextLogsTotalEntryCountCommand(dpCfg);
			WaitForResponse(cmd);
			return cmd.LogEntryCounts;
		}

		public void OnGetTextLogsTotalEntryCountCommandReceived(ushort commandId, List<KeyValuePair<string, int>> obj) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetTextLogsTotalEntryCountCommand cmd2 = cmd as GetTextLogsTotalEntryCountCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.LogEntryCounts = obj;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// No thread waits on this: results reach the observer batch by batch through
		/// OnEventLogEntriesReceived.
		/// </summary>
		public void QueueGetConsolidatedLog(RepositoryEventLogId repLogId, EventLogInputData inputData, IEventLogReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetConsolidatedEventLogCommand(repLogId, inputData, observer));
		}

		public void QueueGetEventLogEntries(List<RepositoryEventLogId> repLogIds, EventLogInputData inputData, IEventLogReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetConsolidatedEventLogCommand(repLogIds, inputData, observer));
		}

		public void QueueGetEventLogEntries(List<RepositoryEventLogId> repLogIds, EventLogReportInputData inputData, IEventLogReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetEventLogReportCommand(repLogIds, inputData, observer));
		}

		/// <summary>
		/// Each packet is parsed from the reader under the command lock and passed to the observer.
		/// The command stays registered across batches, and only ERROR or READ_COMPLETE unregisters
		/// it. After that, later packets with this id are ignored.
		/// </summary>
		public void OnEventLogEntriesReceived(ushort commandId, BinaryReader br) {
			Command cmd = GetCommand(commandId);
			IEventLogReaderObserver observer = cmd as IEventLogReaderObserver;
			if (cmd != null && observer != null) {
				lock (cmd) {
					EventLogOutputData msg = new EventLogOutputData(dats, br);
					observer.OnStatusReceived(msg);

					// Lock order here is command, then queue. SignalClose and WaitForResponse
					// never take the queue lock while holding a command lock.
					switch (msg.CmdResponse) {
						case Cmds.ERROR:
						case Cmds.READ_COMPLETE:
							lock (commandQueue)
								pendingResponses.Remove(cmd.CommandId);
							break;
					}
				}
			}
		}

		public void QueueGetTopEventLogEntries(RepositoryEventLogId repLogId, EventLogInputData inputData, IEventLogMaxRowReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetConsolidatedEventLogTopCommand(repLogId, inputData, observer));
		}

		/// <summary>
		/// The Top variants reach the observer through the command's Observer property instead of
		/// casting the command itself.
		/// </summary>
		public void OnTopEventLogEntriesReceived(ushort commandId, BinaryReader br) {
			GetConsolidatedEventLogTopCommand cmd = GetCommand(commandId) as GetConsolidatedEventLogTopCommand;
			if (cmd != null) {
				lock (cmd) {
					EventLogOutputMaxRowData msg = new EventLogOutputMaxRowData(dats, br);
					cmd.Observer.OnStatusReceived(msg);

					switch (msg.CmdResponse) {
						case Cmds.ERROR:
						case Cmds.READ_COMPLETE:
							lock (commandQueue)
								pendingResponses.Remove(cmd.CommandId);
							break;
					}
				}
			}
		}

		public void SetEntryFlag(RepositoryEventLogId repLogId, CBEventLogEntry entry) {
			WaitForResponse(new SetEventLogEntryFlagCommand(repLogId, entry));
		}

		public void SetEntryNotes(RepositoryEventLogId repLogId, CBEventLogEntry entry) {
			WaitForResponse(new SetEventLogEntryNotesCommand(repLogId, entry));
		}

		public void QueueGetConsolidatedLog(RepositorySyslogId repLogId, SyslogInputData inputData, ISyslogReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetConsolidatedSyslogCommand(repLogId, inputData, observer));
		}

		public void QueueGetSyslogEntries(List<RepositorySyslogId> repLogIds, SyslogInputData inputData, ISyslogReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetConsolidatedSyslogCommand(repLogIds, inputData, observer));
		}

		public void QueueGetSyslogEntries(List<RepositorySyslogId> repLogIds, SyslogReportInputData inputData, ISyslogReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetSyslogReportCommand(repLogIds, inputData, observer));
		}

		/// <summary>
		/// Same batch handling as for event logs: the command is unregistered only on ERROR or
		/// READ_COMPLETE.
		/// </summary>
		public void OnSyslogEntriesReceived(ushort commandId, BinaryReader br) {
			Command cmd = GetCommand(commandId);
			ISyslogReaderObserver observer = cmd as ISyslogReaderObserver;
			if (cmd != null && observer != null) {
				lock (cmd) {
					SyslogOutputData msg = new SyslogOutputData(dats, br);
					observer.OnStatusReceived(msg);

					switch (msg.CmdResponse) {
						case Cmds.ERROR:
						case Cmds.READ_COMPLETE:
							lock (commandQueue)
								pendingResponses.Remove(cmd.CommandId);
							break;
					}
				}
			}
		}

		public void QueueGetTopSyslogEntries(RepositorySyslogId repLogId, SyslogInputData inputData, ISyslogMaxRowReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetConsolidatedSyslogTopCommand(repLogId, inputData, observer));
		}

		public void OnTopSyslogEntriesReceived(ushort commandId, BinaryReader br) {
			GetConsolidatedSyslogTopCommand cmd = GetCommand(commandId) as GetConsolidatedSyslogTopCommand;
			if (cmd != null) {
				lock (cmd) {
					SyslogOutputMaxRowData msg = new SyslogOutputMaxRowData(dats, br);
					cmd.Observer.OnStatusReceived(msg);

					switch (msg.CmdResponse) {
						case Cmds.ERROR:
						case Cmds.READ_COMPLETE:
							lock (commandQueue)
								pendingResponses.Remove(cmd.CommandId);
							break;
					}
				}
			}
		}

		public void SetEntryFlag(RepositorySyslogId repLogId, SyslogEntry entry) {
			WaitForResponse(new SetSyslogEntryFlagCommand(repLogId, entry));
		}

		public void SetEntryNotes(RepositorySyslogId repLogId, SyslogEntry entry) {
			WaitForResponse(new SetSyslogEntryNotesCommand(repLogId, entry));
		}

		public void QueueGetConsolidatedLog(RepositoryTextLogId repLogId, TextLogInputData inputData, ITextLogReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetConsolidatedTextLogCommand(repLogId, inputData, observer));
		}

		public void QueueGetTextLogEntries(List<RepositoryTextLogId> repLogIds, TextLogInputData inputData, ITextLogReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetConsolidatedTextLogCommand(repLogIds, inputData, observer));
		}

		public void QueueGetTextLogEntries(List<RepositoryTextLogId> repLogIds, TextLogReportInputData inputData, ITextLogReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetTextLogReportCommand(repLogIds, inputData, observer));
		}

		/// <summary>
		/// Same batch handling for text logs, with TextLogOutputData parsed from the reader.
		/// </summary>
		public void OnTextLogEntriesReceived(ushort commandId, BinaryReader br) {
			Command cmd = GetCommand(commandId);
			ITextLogReaderObserver observer = cmd as ITextLogReaderObserver;
			if (cmd != null && observer != null) {
				lock (cmd) {
					TextLogOutputData msg = new TextLogOutputData(dats, br);
					observer.OnStatusReceived(msg);

					switch(msg.CmdResponse) {
						case Cmds.ERROR:
						case Cmds.READ_COMPLETE:
							lock (commandQueue)
								pendingResponses.Remove(cmd.CommandId);
							break;
					}
				}
			}
		}

		public void QueueGetTopTextLogEntries(RepositoryTextLogId repLogId, TextLogInputData inputData, ITextLogMaxRowReaderObserver observer) {
			// queue front here because there may someone joining this operation after it has already been initiated.
			// this way if that happens they receive the all messages that our worker thread retrieves.
			QueueCommand(new GetConsolidatedTextLogTopCommand(repLogId, inputData, observer));
		}

		public void OnTopTextLogEntriesReceived(ushort commandId, BinaryReader br) {
			GetConsolidatedTextLogTopCommand cmd = GetCommand(commandId) as GetConsolidatedTextLogTopCommand;
			if (cmd != null) {
				lock (cmd) {
					TextLogOutputMaxRowData msg = new TextLogOutputMaxRowData(dats, br);
					cmd.Observer.OnStatusReceived(msg);

					switch (msg.CmdResponse) {
						case Cmds.ERROR:
						case Cmds.READ_COMPLETE:
							lock (commandQueue)
								pendingResponses.Remove(cmd.CommandId);
							break;
					}
				}
			}
		}

		public void SetEntryFlag(RepositoryTextLogId repLogId, TextLogEntry entry) {
			WaitForResponse(new SetTextLogEntryFlagCommand(repLogId, entry));
		}

		public void SetEntryNotes(RepositoryTextLogId repLogId, TextLogEntry entry) {
			WaitForResponse(new SetTextLogEntryNotesCommand(repLogId, entry));
		}

		// accountting stuff
		public string[] GetSecurityEventLogUsers(ReportCfg reportCfg, IFunctionObserver observer) {
			GetSecurityEventLogUsersCommand cmd = new GetSecurityEventLogUsersCommand(reportCfg, observer);
			WaitForResponse(cmd);
			return cmd.Users;
		}

		public void OnSecurityEventLogUsersReceived(ushort commandId, string[] users) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetSecurityEventLogUsersCommand cmd2 = cmd as GetSecurityEventLogUsersCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Users = users;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// The security reports below all follow the observer pattern: the command returns at once,
		/// and its results are read from it after OnComplete.
		/// </summary>
		public Command GetFailedLogonsReport(ReportCfg cfg, IFunctionObserver observer) {
			GetFailedLogonsReportCommand cmd = new GetFailedLogonsReportCommand(cfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void OnFailedLogonsReportReceived(ushort commandId, List<DataTable> dts) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetFailedLogonsReportCommand cmd2 = cmd as GetFailedLogonsReportCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Results = dts;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public Command GetSuccessLogonsReport(ReportCfg cfg, IFunctionObserver observer) {
			GetSuccessLogonsReportCommand cmd = new GetSuccessLogonsReportCommand(cfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void OnSuccessLogonsReportReceived(ushort commandId, List<DataTable> dts) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetSuccessLogonsReportCommand cmd2 = cmd as GetSuccessLogonsReportCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Results = dts;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public Command GetAccountLockoutReport(ReportCfg cfg, IFunctionObserver observer) {
			GetAccountLockoutReportCommand cmd = new GetAccountLockoutReportCommand(cfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void OnAccountLockoutReportReceived(ushort commandId, AccountLockoutEntry[] entries) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetAccountLockoutReportCommand cmd2 = cmd as GetAccountLockoutReportCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Entries = entries;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public Command GetAccountManagementReport(ReportCfg cfg, IFunctionObserver observer) {
			GetAccountManagementReportCommand cmd = new GetAccountManagementReportCommand(cfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void OnAccountManagementReportReceived(ushort commandId, AccountManagementEntry[] entries) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetAccountManagementReportCommand cmd2 = cmd as GetAccountManagementReportCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Entries = entries;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public Command GetSecurityGroupManagementReport(ReportCfg cfg, IFunctionObserver observer) {
			GetSecurityGroupManagementReportCommand cmd = new GetSecurityGroupManagementReportCommand(cfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void OnSecurityGroupManagementReportReceived(ushort commandId, SecurityGroupManagementEntry[] entries) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetSecurityGroupManagementReportCommand cmd2 = cmd as GetSecurityGroupManagementReportCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Entries = entries;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public Command GetNewAccountsReport(ReportCfg cfg, IFunctionObserver observer) {
			GetNewAccountsReportCommand cmd = new GetNewAccountsReportCommand(cfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void OnNewAccountsReportReceived(ushort commandId, NewAccountEntry[] entries) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetNewAccountsReportCommand cmd2 = cmd as GetNewAccountsReportCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Entries = entries;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public Command GetLogonSessionsReport(ReportCfg cfg, IFunctionObserver observer) {
			GetLogonSessionsReportCommand cmd = new GetLogonSessionsReportCommand(cfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void OnLogonSessionsReportReceived(ushort commandId, LogonSessionEntry[] entries) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetLogonSessionsReportCommand cmd2 = cmd as GetLogonSessionsReportCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Entries = entries;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public Command GetObjectAccessReport(ReportCfg cfg, IFunctionObserver observer) {
			GetObjectAccessReportCommand cmd = new GetObjectAccessReportCommand(cfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void OnObjectAccessReportReceived(ushort commandId, ObjectAccessEntry[] entries) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetObjectAccessReportCommand cmd2 = cmd as GetObjectAccessReportCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Entries = entries;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public Command GetAccountLockout_AD_WMI_Report(ReportCfg cfg, IFunctionObserver observer) {
			GetAccountLockout_AD_WMI_ReportCommand cmd = new GetAccountLockout_AD_WMI_ReportCommand(cfg, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		/// <summary>
		/// Completes the command with three separate lists: domain items, local items and items
		/// that produced errors.
		/// </summary>
		public void OnAccountLockoutP_AD_WMI_ReportReceived(ushort commandId, List<AccountLockoutReportItem> domainItems, List<AccountLockoutReportItem> localItems, List<AccountLockoutReportItem> errorItems) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetAccountLockout_AD_WMI_ReportCommand cmd2 = cmd as GetAccountLockout_AD_WMI_ReportCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.DomainItems = domainItems;
					cmd2.LocalItems = localItems;
					cmd2.ErrorItems = errorItems;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		// end accountting stuff

		public LogMessage[] GetLogFile(bool useRegEx, string filter) {
			GetLogFileCommand cmd = new GetLogFileCommand(useRegEx, filter);
			WaitForResponse(cmd);
			return cmd.LogMessages;
		}

		public void ReceivedLogFile(ushort commandId, LogMessage[] logMessages) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetLogFileCommand cmd2 = cmd as GetLogFileCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.LogMessages = logMessages;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public License[] GetLicenses() {
			GetLicensesCommand cmd = new GetLicensesCommand();
			WaitForResponse(cmd);
			return cmd.Licenses;
		}

		public void ReceivedLicenses(ushort commandId, License[] licenses) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetLicensesCommand cmd2 = cmd as GetLicensesCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Licenses = licenses;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// On success the new license is added to the local Dats before it is returned.
		/// </summary>
		public License RegisterLicense(string key, string email) {
			RegisterLicenseCommand cmd = new RegisterLicenseCommand(key, email);
			WaitForResponse(cmd);
			if (cmd.Exception != null)
				throw cmd.Exception;

			dats.AddLicense(cmd.License);
			return cmd.License;
		}

		public void ReceivedLicenseRegistered(ushort commandId, License license) {
			// get the command
			Command cmd = GetCommand(commandId);
			LicenseCommand cmd2 = cmd as LicenseCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.License = license;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// Stores the service's error on any LicenseCommand and completes it; WaitForResponse then
		/// throws that error.
		/// </summary>
		public void ReceivedLicenseRegisterError(ushort commandId, Exception ex) {
			// get the command
			Command cmd = GetCommand(commandId);
			LicenseCommand cmd2 = cmd as LicenseCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Exception = ex;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public License SetLicenseMaxNodesCount(License license, string mac, int newMaxNodesCount) {
			SetMaxNodesLicenseCommand cmd = new SetMaxNodesLicenseCommand(license, mac, newMaxNodesCount);
			WaitForResponse(cmd);
			if (cmd.Exception != null)
				throw cmd.Exception;

			dats.AddLicense(cmd.License);
			return cmd.License;
		}

		public void ReceivedLicenseMaxNodesCountUpdated(ushort commandId, License license) {
			// get the command
			Command cmd = GetCommand(commandId);
			SetMaxNodesLicenseCommand cmd2 = cmd as SetMaxNodesLicenseCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.License = license;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// Once the service accepts, the old license is removed from Dats. If the service sends a
		/// replacement it is added, and the key is also removed from MaintenanceDat.
		/// </summary>
		public void ReturnLicense(License license, string mac) {
			ReturnLicenseCommand cmd = new ReturnLicenseCommand(license, mac);
			WaitForResponse(cmd);
			if (cmd.Exception != null)
				throw cmd.Exception;

			dats.RemoveLicense(license);
			if (cmd.License != null)
				dats.AddLicense(cmd.License);

			MaintenanceDat.RemoveLicense(license.Key);
		}

		public void ReceivedLicenseReturned(ushort commandId, License license) {
			// get the command
			Command cmd = GetCommand(commandId);
			ReturnLicenseCommand cmd2 = cmd as ReturnLicenseCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.License = license;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public License ImportIsmLicense(IFunctionObserver observer) {
			return ImportLicense((ushort)CommandIds.IMPORT_ISM_LICENSE, observer);
		}

		public License ImportDmLicense(IFunctionObserver observer) {
			return ImportLicense((ushort)CommandIds.IMPORT_DM_LICENSE, observer);
		}

		public License ImportLmLicense(IFunctionObserver observer) {
			return ImportLicense((ushort)CommandIds.IMPORT_LM_LICENSE, observer);
		}

		/// <summary>
		/// The caller chooses the command id, so one method serves all three import kinds; the
		/// imported license is added to Dats.
		/// </summary>
		private License ImportLicense(ushort command, IFunctionObserver observer) {
			ImportLicenseCommand cmd = new ImportLicenseCommand(command, observer);
			WaitForResponse(cmd);
			if (cmd.Exception != null)
				throw cmd.Exception;

			dats.AddLicense(cmd.License);
			return cmd.License;
		}

		/// <summary>
		/// There is no connection check; the flag alone makes sure the subscription is sent after
		/// the next authentication.
		/// </summary>
		public void SubscribeToStats1() {
			isSubscribedToStats1 = true;

			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.SUBSCRIBE_TO_STATS_1));
		}

		public void UnSubscribeFromStats1() {
			isSubscribedToStats1 = false;

			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.UNSUBSCRIBE_FROM_STATS_1));
		}

		public void ReceivedStats1(Dictionary<string, object> stats) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetStats1Updated),
				stats);
		}

		private void FireAndForgetStats1Updated(object userData) {
			try {
				if (OnStats1Updated != null)
					OnStats1Updated(this, (Dictionary<string, object>)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		public void SubscribeToSyslogStats() {
			isSubscribedToSyslogStats = true;

			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.SUBSCRIBE_TO_SYSLOG_STATS));
		}

		public void UnSubscribeFromSyslogStats() {
			isSubscribedToSyslogStats = false;

			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.UNSUBSCRIBE_FROM_SYSLOG_STATS));
		}

		public void ReceivedSyslogStats(SyslogServerStats[] statss) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetSyslogStats),
				statss);
		}

		private void FireAndForgetSyslogStats(object userData) {
			try {
				if (OnSyslogStatsReceived != null)
					OnSyslogStatsReceived(this, (SyslogServerStats[])userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		public List<DataProviderStats> GetDataProviderStats() {
			GetDataProviderStatsCommand cmd = new GetDataProviderStatsCommand();
			WaitForResponse(cmd);
			return cmd.Stats;
		}

		public void ReceivedDataProviderStats(ushort commandId, List<DataProviderStats> stats) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetDataProviderStatsCommand cmd2 = cmd as GetDataProviderStatsCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Stats = stats;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// Waits for the service to regenerate its HTML files, then opens index.html under the
		/// configured URL with the shell's default handler. The two strings are joined as they are,
		/// so the URL needs its own trailing separator.
		/// </summary>
		public void ExecuteWebServerOutput() {
			WaitForResponse(new Command((ushort)CommandIds.UPDATE_HTML_FILES));
			System.Diagnostics.Process.Start(dats.WebServerOutputDat.Url + "index.html");
		}

		public void SubscribeToEventLog(HostCfg hostCfg, string logName, bool isMsAppLog) {
			SubscribeToEventLog(new SubscribeToEventLogCommand(hostCfg, logName, isMsAppLog));
		}

		/// <summary>
		/// The subscription is remembered only after the service confirms it. A failed subscribe
		/// throws before the Add and is not replayed.
		/// </summary>
		private void SubscribeToEventLog(SubscribeToEventLogCommand cmd) {
			WaitForResponse(cmd);

			// this is now an entry that we can re-sub should we lose connection
			lock (eventLogViewerSubscriptions)
				eventLogViewerSubscriptions.Add(cmd);
		}

		/// <summary>
		/// The break after Remove is required, because continuing a foreach over a list that has
		/// just been changed throws InvalidOperationException. Only the first entry matching host
		/// id and log name is removed.
		/// </summary>
		public void UnSubscribeFromEventLog(HostCfg hostCfg, string logName) {
			lock (commandQueue)
				commandQueue.Add(new UnSubscribeFromEventLogCommand(hostCfg, logName));

			lock (eventLogViewerSubscriptions) {
				foreach (SubscribeToEventLogCommand cmd in eventLogViewerSubscriptions) {
					if (cmd.HostCfg.Id == hostCfg.Id && cmd.LogName == logName) {
						eventLogViewerSubscriptions.Remove(cmd);
						break;
					}
				}
			}
		}

		public void SubscribeToSyslog(HostCfg hostCfg) {
			SubscribeToSyslog(new SubscribeToSyslogCommand(hostCfg));
		}

		private void SubscribeToSyslog(SubscribeToSyslogCommand cmd) {
			WaitForResponse(cmd);

			// this is now an entry that we can re-sub should we lose connection
			lock (syslogViewerSubscriptions)
				syslogViewerSubscriptions.Add(cmd);
		}

		/// <summary>
		/// A null hostCfg stands for the default syslog subscription and matches the entry whose
		/// HostCfg is null.
		/// </summary>
		public void UnSubscribeFromSyslog(HostCfg hostCfg) {
			lock (commandQueue)
				commandQueue.Add(new UnSubscribeFromSyslogCommand(hostCfg));

			lock (syslogViewerSubscriptions) {
				foreach (SubscribeToSyslogCommand cmd in syslogViewerSubscriptions) {
					// check for the default
					if (hostCfg == null) {
						if (cmd.HostCfg == null) {
							syslogViewerSubscriptions.Remove(cmd);
							break;
						}
					}
					else if (cmd.HostCfg != null && cmd.HostCfg.Id == hostCfg.Id) {
						syslogViewerSubscriptions.Remove(cmd);
						break;
					}
				}
			}
		}

		public void HostLogEntryReceived(HostLogEntry hostLogEntry) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetHostLogEntry),
				hostLogEntry);
		}

		private void FireAndForgetHostLogEntry(object userData) {
			try {
				if (OnHostLogEntryReceived != null)
					OnHostLogEntryReceived(this, (HostLogEntry)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// Fire-and-forget after the connection check; no reply is awaited.
		/// </summary>
		public void FlushSyslogCache() {
			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.FLUSH_SYSLOG_CACHE));
		}

		public ulong GetFileSize(HostCfg hostCfg, string mask) {
			GetFileSizeCommand cmd = new GetFileSizeCommand(hostCfg, mask);
			WaitForResponse(cmd);
			return cmd.Size;
		}

		public void ReceivedFileSize(ushort commandId, ulong size) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetFileSizeCommand cmd2 = cmd as GetFileSizeCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Size = size;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public void CreateRegistryKey(HostCfg hostCfg, string key) {
			CreateRegistryKeyCommand cmd = new CreateRegistryKeyCommand(hostCfg, key);
			WaitForResponse(cmd);
		}

		public void SetRegistryValue(HostCfg hostCfg, string key, RegistryAttributeValue value) {
			SetRegistryValueCommand cmd = new SetRegistryValueCommand(hostCfg, key, value);
			WaitForResponse(cmd);
		}

		public void DeleteRegistryKey(HostCfg hostCfg, string key) {
			DeleteRegistryKeyCommand cmd = new DeleteRegistryKeyCommand(hostCfg, key);
			WaitForResponse(cmd);
		}

		public string[] GetRegistryKeys(HostCfg hostCfg, string key) {
			GetRegistryKeysCommand cmd = new GetRegistryKeysCommand(hostCfg, key);
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public void ReceivedRegistryKeys(ushort commandId, string[] items) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetRegistryKeysCommand cmd2 = cmd as GetRegistryKeysCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = items;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public RegistryAttribute[] GetRegistryKeyAttributes(HostCfg hostCfg, string key) {
			GetRegistryKeyAttributesCommand cmd = new GetRegistryKeyAttributesCommand(hostCfg, key);
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public void ReceivedRegistryAttributes(ushort commandId, RegistryAttribute[] items) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetRegistryKeyAttributesCommand cmd2 = cmd as GetRegistryKeyAttributesCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = items;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public RegistryAttributeValue GetRegistryValue(HostCfg hostCfg, string key, RegistryAttribute attribute) {
			GetRegistryValueCommand cmd = new GetRegistryValueCommand(hostCfg, key, attribute);
			WaitForResponse(cmd);
			return cmd.Value;
		}

		public void ReceivedRegistryAttribute(ushort commandId, RegistryAttributeValue value) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetRegistryValueCommand cmd2 = cmd as GetRegistryValueCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Value = value;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public RegistryAttributeValue[] GetRegistryValues(HostCfg hostCfg, string key) {
			GetRegistryValuesCommand cmd = new GetRegistryValuesCommand(hostCfg, key);
			WaitForResponse(cmd);
			return cmd.Values;
		}

		public void ReceivedRegistryValues(ushort commandId, RegistryAttributeValue[] values) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetRegistryValuesCommand cmd2 = cmd as GetRegistryValuesCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Values = values;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public void DeleteRegistryValues(HostCfg hostCfg, string key, string[] values) {
			WaitForResponse(new DeleteRegistryValuesCommand(hostCfg, key, values));
		}

		public RegistryTree GetRegistryTree(HostCfg hostCfg, string key) {
			GetRegistryTreeCommand cmd = new GetRegistryTreeCommand(hostCfg, key);
			WaitForResponse(cmd);
			return cmd.Value;
		}

		public void ReceivedRegistryTree(ushort commandId, RegistryTree value) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetRegistryTreeCommand cmd2 = cmd as GetRegistryTreeCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Value = value;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// Returns the concrete SearchRegistryCommand so the caller can read Tree, KeyPath and
		/// AttributeName once the observer's OnComplete runs.
		/// </summary>
		public SearchRegistryCommand SearchRegistry(HostCfg hostCfg, string searchFromKeyPath, RegistrySearchCriteria c, IFunctionObserver observer) {
			SearchRegistryCommand cmd = new SearchRegistryCommand(hostCfg, searchFromKeyPath, c, observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public void ReceivedSearchRegistry(ushort commandId, RegistryTree tree, string keyPath, string attributeName) {
			// get the command
			Command cmd = GetCommand(commandId);
			SearchRegistryCommand cmd2 = cmd as SearchRegistryCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Tree = tree;
					cmd2.KeyPath = keyPath;
					cmd2.AttributeName = attributeName;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public string[] GetPerformanceCounterCategories(HostCfg hostCfg) {
			GetPerformanceCounterCategoriesCommand cmd = new GetPerformanceCounterCategoriesCommand(hostCfg);
			WaitForResponse(cmd);
			return cmd.Categories;
		}

		public void OnPerformanceCounterCategoriesReceived(ushort commandId, string[] categories) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetPerformanceCounterCategoriesCommand cmd2 = cmd as GetPerformanceCounterCategoriesCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Categories = categories;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public string[] GetPerformanceCounterInstances(HostCfg hostCfg, string category) {
			GetPerformanceCounterInstancesCommand cmd = new GetPerformanceCounterInstancesCommand(hostCfg, category);
			WaitForResponse(cmd);
			return cmd.Instances;
		}

		public void OnPerformanceCounterInstancesReceived(ushort commandId, string[] instances) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetPerformanceCounterInstancesCommand cmd2 = cmd as GetPerformanceCounterInstancesCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Instances = instances;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public string[] GetPerformanceCounters(HostCfg hostCfg, string category, string instance) {
			GetPerformanceCountersCommand cmd = new GetPerformanceCountersCommand(hostCfg, category, instance);
			WaitForResponse(cmd);
			return cmd.Counters;
		}

		public void OnPerformanceCountersReceived(ushort commandId, string[] counters) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetPerformanceCountersCommand cmd2 = cmd as GetPerformanceCountersCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Counters = counters;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// Returns the float set by OnPerformanceCounterValueReceived.
		/// </summary>
		public float GetPerformanceCounterValue(HostCfg hostCfg, string category, string instance, string counter) {
			GetPerformanceCounterValueCommand cmd = new GetPerformanceCounterValueCommand(hostCfg, category, instance, counter);
			WaitForResponse(cmd);
			return cmd.Value;
		}

		public void OnPerformanceCounterValueReceived(ushort commandId, float value) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetPerformanceCounterValueCommand cmd2 = cmd as GetPerformanceCounterValueCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Value = value;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public System.Security.Cryptography.X509Certificates.X509Certificate2[] GetWindowsSslCerts(HostCfg hostCfg) {
			GetWindowsSslCertsCommand cmd = new GetWindowsSslCertsCommand(hostCfg);
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public void ReceivedWindowsSslCerts(ushort commandId, System.Security.Cryptography.X509Certificates.X509Certificate2[] items) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetWindowsSslCertsCommand cmd2 = cmd as GetWindowsSslCertsCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = items;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		public void SubscribeToRunningMonitorList() {
			isSubscribedToRunningMonitorList = true;

			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.SUBSCRIBE_TO_RUNNING_MONITOR_LIST));
		}

		public void UnSubscribeFromRunningMonitorList() {
			isSubscribedToRunningMonitorList = false;

			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.UNSUBSCRIBE_FROM_RUNNING_MONITOR_LIST));
		}

		public void ReceivedRunningMonitorList(List<RunningMonitor> items) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetRunningMonitorListUpdated),
				items);
		}

		private void FireAndForgetRunningMonitorListUpdated(object userData) {
			try {
				if (OnRunningMonitorListUpdated != null)
					OnRunningMonitorListUpdated(this, (List<RunningMonitor>)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// The ReceivedRunningMonitorList overload that takes a command id answers this request;
		/// the overload without an id is the pushed subscription update.
		/// </summary>
		public List<RunningMonitor> GetRunningMonitorList() {
			GetRunningMonitorListCommand cmd = new GetRunningMonitorListCommand();
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public void ReceivedRunningMonitorList(ushort commandId, List<RunningMonitor> items) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetRunningMonitorListCommand cmd2 = cmd as GetRunningMonitorListCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = items;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// Queued without a connection check or registration, so nothing confirms locally that the
		/// stop was received.
		/// </summary>
		public void SignalMonitorToStop(HostCfg hostCfg, TemplateCfg templateCfg) {
			lock (commandQueue)
				commandQueue.Add(new SignalMonitorToStopCommand(hostCfg, templateCfg));
		}

		public void SignalReportToStop(ReportCfg reportCfg) {
			lock (commandQueue)
				commandQueue.Add(new SignalReportToStopCommand(reportCfg));
		}

		public void SubscribeToRunningReportList() {
			isSubscribedToRunningReportList = true;

			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.SUBSCRIBE_TO_RUNNING_REPORT_LIST));
		}

		public void UnSubscribeFromRunningReportList() {
			isSubscribedToRunningReportList = false;

			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.UNSUBSCRIBE_FROM_RUNNING_REPORT_LIST));
		}

		public void ReceivedRunningReportList(List<RunningReport> items) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetRunningReportListUpdated),
				items);
		}

		private void FireAndForgetRunningReportListUpdated(object userData) {
			try {
				if (OnRunningReportListUpdated != null)
					OnRunningReportListUpdated(this, (List<RunningReport>)userData);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		public List<RunningReport> GetRunningReportList() {
			GetRunningReportListCommand cmd = new GetRunningReportListCommand();
			WaitForResponse(cmd);
			return cmd.Items;
		}

		public void ReceivedRunningReportList(ushort commandId, List<RunningReport> items) {
			// get the command
			Command cmd = GetCommand(commandId);
			GetRunningReportListCommand cmd2 = cmd as GetRunningReportListCommand;
			if (cmd2 != null) {
				lock (cmd2) {
					cmd2.Items = items;
					cmd2.IsComplete = true;
					Monitor.PulseAll(cmd2);
				}
			}
		}

		/// <summary>
		/// Remembered for replay only after the service confirms, as with the event log and syslog
		/// viewers.
		/// </summary>
		public void SubscribeToSnmpTraps(HostCfg hostCfg) {
			SubscribeToSnmpTraps(new SubscribeToSnmpTrapsCommand(hostCfg));
		}

		private void SubscribeToSnmpTraps(SubscribeToSnmpTrapsCommand cmd) {
			WaitForResponse(cmd);

			// this is now an entry that we can re-sub should we lose connection
			lock (snmpTrapsViewerSubscriptions)
				snmpTrapsViewerSubscriptions.Add(cmd);
		}

		/// <summary>
		/// A null hostCfg removes the default subscription, matching the syslog rule above.
		/// </summary>
		public void UnSubscribeFromSnmpTraps(HostCfg hostCfg) {
			lock (commandQueue)
				commandQueue.Add(new UnSubscribeFromSnmpTrapsCommand(hostCfg));

			lock (snmpTrapsViewerSubscriptions) {
				foreach (SubscribeToSnmpTrapsCommand cmd in snmpTrapsViewerSubscriptions) {
					// check for the default
					if (hostCfg == null) {
						if (cmd.HostCfg == null) {
							snmpTrapsViewerSubscriptions.Remove(cmd);
							break;
						}
					}
					else if (cmd.HostCfg != null && cmd.HostCfg.Id == hostCfg.Id) {
						snmpTrapsViewerSubscriptions.Remove(cmd);
						break;
					}
				}
			}
		}

		public void SnmpTrapReceived(HostCfg hostCfg, ObjectIdentifier oid, List<Variable> variables) {
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(FireAndForgetSnmpTrap),
				new object[] { hostCfg, oid, variables });
		}

		private void FireAndForgetSnmpTrap(object userData) {
			try {
				object[] args = (object[])userData;

				if (OnSnmpTrapReceived != null)
					OnSnmpTrapReceived(this, (HostCfg)args[0], (ObjectIdentifier)args[1], (List<Variable>)args[2]);
			}
			catch (Exception ex) {
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// Fire-and-forget after the connection check, like FlushSyslogCache.
		/// </summary>
		public void FlushSnmpCache() {
			CheckConnection();

			lock (commandQueue)
				commandQueue.Add(new Command((ushort)CommandIds.FLSH_SNP_CCH));
		}

		/// <summary>
		/// A new DataProviderCfg is built from dats and cfg and sent in place of cfg.
		/// </summary>
		public Command InitializeDataProvider(DataProviderCfg cfg, IFunctionObserver observer) {
			Command cmd = new InitializeDataProviderCommand(new DataProviderCfg(dats, cfg), observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		public Command TestDataProvider(DataProviderCfg cfg, IFunctionObserver observer) {
			Command cmd = new TestDataProviderCommand(new DataProviderCfg(dats, cfg), observer);
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
			return cmd;
		}

		/// <summary>
		/// Resumes waiting for a command that timed out, on a pool thread. IsContinuation makes
		/// WaitForResponse skip re-adding and re-sending this command, though it still flushes
		/// anything else in the queue. This works only while the command is still in
		/// pendingResponses, where a timeout leaves it.
		/// </summary>
		public void ContiueWaiting(Command cmd) {
			cmd.IsContinuation = true;
			ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForResponse), new object[] { cmd });
		}
	}
}
