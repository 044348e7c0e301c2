/*
 * A lazily created singleton view model that holds the manager UI's child view models and the
 * ConnectionData for one server connection. CreateInstance must run first: it stores the arguments
 * and logger, seeds the host name from the local machine and builds the tool and collection view
 * models. Connect then runs ConnectEx on a thread-pool thread, retrying some failures up to three
 * times. ConnectEx opens a direct or Azure client and authenticates before it starts the
 * keep-alive and remote object access protocols. It then resolves the server's interface
 * definitions by ID, subscribes to their events and reads the initial model snapshots into a new
 * ConnectionData, which Connect stores in the cd field that the connection properties read.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using XPlatform.Client;
using XPlatformShared;
using XPlatformShared.Messages;
using XPlatformShared.Prompts;
using XPlatformShared.Protocols;
using XPlatformShared.Protocols.KeepAlive;
using XPlatformShared.Protocols.SnmpMibs;
using System.Security;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using System.Security.Authentication;
using Newtonsoft.Json;
using XPlatformShared.Utilities;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using XPlatformShared.Protocols.WinAuth;
using XPlatformShared.Terminal;
using System.ComponentModel;
using XPlatformShared.Communication;
using XPlatformShared.Reports;
using XPlatformShared.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace ServerManagerLibrary
{
    public partial class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Number of attempts Connect makes for retryable failures. Connect waits one second after
        /// every failed attempt, the third included, so three retryable failures cost three
        /// one-second delays plus the attempt time before the last exception is rethrown.
        /// </summary>
        const int CONNECTION_RETRY_COUNT = 3;
        /// <summary>
        /// Singleton backing field, created on first access to Instance and never reset in this
        /// code.
        /// </summary>
        static MainViewModel instance = null;
        string[] args;
        /// <summary>
        /// Connection state for the current server; null until Connect succeeds, and read by CD,
        /// IsConnected, IpcHostName, IpcServerModel, IpcCommandAppDataPath and CheckConnection.
        /// </summary>
        ConnectionData cd = null;
        /// <summary>
        /// Fallback host name returned by IpcHostName while cd is null; Initialize fills it with
        /// the local host name.
        /// </summary>
        string serverName = null;
        uint serverLogEventSubscriptionId;
        uint serverLogEventsSubscriptionId;
        private string vectorConnectedStyle;

        /// <summary>
        /// Exposes the cd field with no validation or change notification; assigning null makes
        /// IsConnected false and IpcServerModel and IpcCommandAppDataPath null.
        /// </summary>
        public ConnectionData CD
        {
            get { return cd; }
            set { cd = value; }
        }

        /// <summary>
        /// True once the singleton exists; reading this property does not create it, unlike
        /// Instance.
        /// </summary>
        public static bool IsConsole => instance != null;
        /// <summary>
        /// The first access builds the object through the private constructor but does not call
        /// Initialize, so collections such as RootViewModels stay null until CreateInstance runs.
        /// </summary>
        public static MainViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainViewModel();
                }
                return instance;
            }
        }

        /// <summary>
        /// Set only in Initialize and handed to the client in ConnectEx, so a Connect before
        /// CreateInstance passes a null logger.
        /// </summary>
        public Logger Logger
        {
            get; private set;
        }

        public ExplorerViewModel ExplorerViewModel
        {
            get; set;
        }

        public ServerOutputViewModel ServerOutputViewModel
        {
            get; set;
        }

        /// <summary>
        /// Holds the explorer and server output panes, in that order, as built in InitializeVMs.
        /// </summary>
        public ObservableCollection<ToolItemViewModel> ToolViewModels
        {
            get; private set;
        }

        public ObservableCollection<DocumentViewModel> DocumentVMs
        {
            get; private set;
        }

        public ObservableCollection<TreeNodeViewModel> RootViewModels
        {
            get; private set;
        }

        /// <summary>
        /// HostVMs through MonitorHierarchyVMs are replaced with new, empty view models each time
        /// InitializeVMs runs.
        /// </summary>
        public HostsViewModel HostVMs
        {
            get; private set;
        }
        public TemplatesViewModel TemplateVMs
        {
            get; private set;
        }
        public ReportsViewModel ReportVMs
        {
            get; private set;
        }
        public FiltersViewModel FilterVMs
        {
            get; private set;
        }
        public ActionsViewModel ActionVMs
        {
            get; private set;
        }
        public SchedulesViewModel ScheduleVMs
        {
            get; private set;
        }
        public KeyValuesViewModel KeyValueVMs
        {
            get; private set;
        }
        public DataProvidersViewModel DataProviderVMs
        {
            get; private set;
        }
        public DirectoryServicesViewModel DirectoryServiceVMs
        {
            get; private set;
        }
        public AutoConfigsViewModel AutoConfigVMs
        {
            get; private set;
        }
        public MonitorHierarchysViewModel MonitorHierarchyVMs
        {
            get; private set;
        }

        /// <summary>
        /// LicensesVM through AuditVM have private setters but nothing in this file assigns them,
        /// so they read null here.
        /// </summary>
        public LicensesViewModel LicensesVM
        {
            get; private set;
        }

        public LogRepositoryLogViewModel ServiceLogVM
        {
            get; private set;
        }

        public SnmpTrapServerTreeNodeViewModel SnmpTrapServerVM
        {
            get; private set;
        }

        public SyslogServerTreeNodeViewModel SyslogServerVM
        {
            get; private set;
        }
        public DashboardViewModel DashboardVM
        {
            get; private set;
        }
        public AgentServerViewModel AgentServerVM
        {
            get; private set;
        }
        public OptionsTreeNodeViewModel OptionsVM
        {
            get; private set;
        }

        public StatusTreeNodeViewModel StatusVM
        {
            get; private set;
        }

        public AuditTreeViewModel AuditVM
        {
            get; private set;
        }

        /// <summary>
        /// Each read of a command property constructs a new command object, so two reads give
        /// distinct instances that wrap the same method.
        /// </summary>
        public ICommand NewCommand
        {
            get
            {
                return new Command(New);
            }
        }

        public ICommand CreateDefaultObjectsCommand
        {
            get
            {
                return new AsyncCommand(CreateDefaultObjects);
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                // The command parameter arrives as object and is passed unchanged to DeletePrompt.
                return new AsyncCommand<object>(DeletePrompt);
            }
        }

        public ICommand EmailDiagnosticsCommand
        {
            get
            {
                return new AsyncCommand(EmailDiagnostics);
            }
        }

        public ICommand ViewServiceLogCommand
        {
            get
            {
                return new Command(ViewServiceLog);
            }
        }

        public ICommand StartupWizardCommand
        {
            get
            {
                return new Command(StartupWizard);
            }
        }

        public ICommand ViewDashboardCommand
        {
            get
            {
                return new Command(ViewDashboard);
            }
        }

        public ICommand OptionsCommand
        {
            get
            {
                return new Command(Options);
            }
        }

        /// <summary>
        /// Creates the singleton if needed and then initializes it. Calling it a second time
        /// re-runs Initialize and replaces every view model that InitializeVMs builds.
        /// </summary>
        public static void CreateInstance(string[] args, Logger logger)
        {
            MainViewModel.Instance.Initialize(args, logger);
        }

        /// <summary>
        /// Private so that outside code can obtain the object only through Instance or
        /// CreateInstance.
        /// </summary>
        private MainViewModel()
        {
        }

        /// <summary>
        /// IpcHostName is assigned before the view models are built. At that point cd is still
        /// null, so the setter writes serverName, which the getter then returns until a connection
        /// exists.
        /// </summary>
        private void Initialize(string[] args, Logger logger)
        {
            this.args = args;
            this.Logger = logger;
            IpcHostName = NetworkUtil.LocalHostName;
            InitializeVMs();
        }

        /// <summary>
        /// Builds fresh collections on every call. The explorer comes from
        /// Commands.CreateExplorerViewModel, and the filters view model is constructed with a null
        /// argument.
        /// </summary>
        private void InitializeVMs()
        {
            RootViewModels = new ObservableCollection<TreeNodeViewModel>();
            ExplorerViewModel = Commands.CreateExplorerViewModel();
            ServerOutputViewModel = new ServerOutputViewModel();
            // Must follow the two assignments above; otherwise the collection would hold nulls
            // instead of the explorer and output panes.
            ToolViewModels = new ObservableCollection<ToolItemViewModel> { ExplorerViewModel, ServerOutputViewModel };
            DocumentVMs = new ObservableCollection<DocumentViewModel>();
            HostVMs = new HostsViewModel();
            TemplateVMs = new TemplatesViewModel();
            FilterVMs = new FiltersViewModel(null);
            DataProviderVMs = new DataProvidersViewModel();
            DirectoryServiceVMs = new DirectoryServicesViewModel();
            AutoConfigVMs = new AutoConfigsViewModel();
            ScheduleVMs = new SchedulesViewModel();
            KeyValueVMs = new KeyValuesViewModel();
            ActionVMs = new ActionsViewModel();
            ReportVMs = new ReportsViewModel();
            MonitorHierarchyVMs = new MonitorHierarchysViewModel();
        }

        /// <summary>
        /// Captures SynchronizationContext.Current when the object is constructed, that is, on the
        /// thread that first touches Instance. That gives the UI context if the first touch happens
        /// on a UI thread, and null on a plain thread.
        /// </summary>
        public SynchronizationContext Context { get; private set; } = SynchronizationContext.Current;
        /// <summary>
        /// An initial and maximum count of one lets at most one holder in at a time.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Starts as the not-connected text.
        /// </summary>
        private string status = Resources.CONNECTION_NOT_CONNECTED;
        /// <summary>
        /// Starts null.
        /// </summary>
        private CancellationTokenSource ReconnectCts { get; set; } = null;

        /// <summary>
        /// False when there is no ConnectionData; otherwise the client's own IsConnected value.
        /// </summary>
        public bool IsConnected => cd?.Client.IsConnected ?? false;
        /// <summary>
        /// Prefers the connected model's Host and falls back to serverName. The setter writes only
        /// serverName, so a set made while connected has no visible effect until cd is cleared. For
        /// example, after Initialize the getter returns the local host name, and after a successful
        /// Connect to a model whose Host is "srv1" it returns "srv1".
        /// </summary>
        public string IpcHostName
        {
            get
            {
                return cd?.IpcServerModel.Host ?? serverName;
            }
            set
            {
                serverName = value;
            }
        }

        /// <summary>
        /// Null while not connected.
        /// </summary>
        public IpcServerModel IpcServerModel
        {
            get
            {
                return cd?.IpcServerModel;
            }
        }

        /// <summary>
        /// Null while not connected; otherwise the CommonApplicationDataPath value that ConnectEx
        /// read from the file system interface.
        /// </summary>
        public string IpcCommandAppDataPath
        {
            get
            {
                return cd?.CommonApplicationDataPath;
            }
        }

        /// <summary>
        /// Reports failure by throwing and never returns false. A missing ConnectionData or client
        /// yields the OFFLINE message, while a client that exists but is disconnected yields
        /// SERVICE_CONNECTION_LOST.
        /// </summary>
        public bool CheckConnection()
        {
            if (this.cd == null)
            {
                throw new Exception(Resources.OFFLINE);
            }
            if (this.cd.Client == null)
            {
                throw new Exception(Resources.OFFLINE);
            }
            if (!this.cd.Client.IsConnected)
            {
                throw new Exception(Resources.SERVICE_CONNECTION_LOST);
            }
            return true;
        }

        /// <summary>
        /// Runs ConnectEx on the thread pool so that its blocking network calls do not hold the
        /// caller's thread. Some exception types are rethrown at once and the rest are retried.
        /// </summary>
        public async Task Connect(IpcServerModel model)
        {
            // This local cd shadows the field until it is stored through CD below.
            ConnectionData cd = await Task.Run(async () =>
            {
                Exception lastException = null;
                for (int i = 0; i < CONNECTION_RETRY_COUNT; ++i)
                {
                    try
                    {
                        // The first successful attempt returns from the lambda and ends the loop.
                        return ConnectEx(model);
                    }
                    catch (SecurityException ex)
                    {
                        // ConnectEx throws a SecurityException with this exact message when
                        // authentication fails, and retrying would repeat the same credentials, so
                        // it propagates at once. Other SecurityExceptions are recorded and
                        // retried.
                        if (ex.Message == Resources.ERROR_ACCESS_DENIED)
                        {
                            throw;
                        }
                        lastException = ex;
                    }
                    catch (VersionException)
                    {
                        throw;
                    }
                    catch (TimeoutException)
                    {
                        throw;
                    }
                    catch (IOException)
                    {
                        throw;
                    }
                    catch (SocketException)
                    {
                        throw;
                    }
                    catch (AuthenticationException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        lastException = ex;
                    }
                    // Runs after every recorded failure, including the last, before the loop ends.
                    await Task.Delay(1000);
                }
                // Reached only after all three attempts recorded an exception, so lastException is
                // not null here.
                throw lastException;
            });
            // The result is stored through the public CD property in the cd field, which
            // IsConnected, IpcHostName, IpcServerModel and IpcCommandAppDataPath read.
            CD = cd;
        }

        /// <summary>
        /// Builds one complete ConnectionData or throws. On any failure it closes a client that is
        /// still connected and rethrows the original exception so that Connect can classify it.
        /// </summary>
        private ConnectionData ConnectEx(IpcServerModel model)
        {
            // Declared outside the try block so the catch block can close whatever client was
            // created.
            BaseClient client = null;
            try
            {
                var cd = new ConnectionData
                {
                    IpcServerModel = model,
                };
                // Maps protocol numbers 1, 2 and 16 to their types; the Initialize calls below use
                // the same numbers to start each protocol.
                var protocolConfigs = new Dictionary<ushort, ProtocolConfiguration>
                {
                    { 1, new ProtocolConfiguration(1, typeof(KeepAliveProtocol)) },
                    { 2, new ProtocolConfiguration(2, typeof(WinAuthProtocolClient)) },
                    { 16, new ProtocolConfiguration(16, typeof(RemoteObjectAccessProtocolClient)) },
                };
                // Both client types take the same arguments; the Azure client is chosen only when
                // the model's Azure configuration is enabled.
                if (model.InternalModel.AzureConfiguration.Enabled)
                {
                    client = new AzureClient(model.InternalModel, protocolConfigs, Logger, true);
                }
                else
                {
                    client = new Client(model.InternalModel, protocolConfigs, Logger, true);
                }
                // The handler is attached before Connect, so a loss at any point after the
                // connection opens reaches OnConnectionLost.
                client.OnConnectionLost += OnConnectionLost;
                client.Connect();
                // The client is stored only after Connect returns without throwing.
                cd.Client = client;
                // The authentication protocol starts first; keep-alive and remote object access
                // start only after authentication succeeds.
                var warpProtocol = client.Initialize(2) as WinAuthProtocolClient;
                warpProtocol.Authenticate(model.User, model.Pswd, model.Domain);
                if (!warpProtocol.IsAuthenticated)
                {
                    // This specific message is what Connect matches in order to skip the retries.
                    throw new SecurityException(Resources.ERROR_ACCESS_DENIED);
                }
                client.Initialize(1);
                var roap = (RemoteObjectAccessProtocolClient)client.Initialize(16);
                cd.Roap = roap;
                // A null result raises KeyNotFoundException, which Connect treats as retryable.
                var ofds = roap.GetInterfaceDefinitions();
                if (ofds == null)
                {
                    throw new KeyNotFoundException();
                }
                // Each definition is compared against every known ID. Unknown IDs are ignored, and
                // if an ID appears twice the later definition overwrites the earlier one.
                foreach (var ofd in ofds)
                {
                    if (ofd.ObjectInterface.Id == "6C8320BB9179463CBACD51764101CF61")
                    {
                        cd.LicensesOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "C6DD1ED3C8044A17BE21C301E8CBBD27")
                    {
                        cd.ManagersOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "7B7E4E00DF214DA59E357AC32F119DC0")
                    {
                        cd.LogOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "403F99B5E06F478788F245095B343549")
                    {
                        cd.SnmpTrapServerOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "3EDE9FBA047A48BC9F57DCF854E23F15")
                    {
                        cd.SyslogServerOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "86C375BA7A46469FB129383D275F3818")
                    {
                        cd.EventLogWatcherOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "76304636DD074C60853B33D19BB8ADF1")
                    {
                        cd.HostsOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "1F42B579F1ED4B59B91A56D975086957")
                    {
                        cd.TemplatesOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "198EABA6872A4E95A8D1E15064919BB4")
                    {
                        cd.ReportsOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "830F946ACE34415780100A5DE63D2F4D")
                    {
                        cd.FiltersOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "C76BED8F7B7A4011AC6029E12B32A9B9")
                    {
                        cd.DataProvidersOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "1C1CC243E8314AF8BE8EA2040E00A043")
                    {
                        cd.DirectoryServicesOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "CD56E278DCDF43A692AD9E20C383F192")
                    {
                        cd.MonitorsOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "7A738BDEB9B54565AD2607F7F38BC1D6")
                    {
                        cd.LogRepositoryOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "E7372729096D4D80A2BDAB93E1C830EE")
                    {
                        cd.SchedulesOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "5EA4F3EEFB7C47CFB807AB65FBF65149")
                    {
                        cd.ActionsOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "28958E4471EC469FBCF55932F279FAD4")
                    {
                        cd.EmailOptionsOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "3A8C2CA2F4DE49F2B0EBDB9557C939CA")
                    {
                        cd.GroupsOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "FCF630019EFB4B1185504DDB776C3260")
                    {
                        cd.FileSystemOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "BF281C1CBCA742C88F1140E57EE5063C")
                    {
                        cd.AutoConfigsOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "0A6315DAEE064393AD13A122E255F4CE")
                    {
                        cd.MonitorHierarchysOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "856D98CA752243AAB8DB2311F6293E71")
                    {
                        cd.AgentServerOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "0100DF8D756040919484856D413A365A")
                    {
                        cd.SshShellOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "0785A26D0C794AB5A8A2A42F0E719428")
                    {
                        cd.AuditsOid = ofd;
                    }
                    if (ofd.ObjectInterface.Id == "6B454FA02A464463B0E4DEC84B711547")
                    {
                        cd.KeyValuesOid = ofd;
                    }
                }
                // Each required interface is checked in this order, and the first missing one
                // raises an error naming its ID. AgentServerOid is matched in the loop but not
                // checked here, so it can remain null.
                if (cd.LicensesOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "6C8320BB9179463CBACD51764101CF61");
                }
                if (cd.ManagersOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "C6DD1ED3C8044A17BE21C301E8CBBD27");
                }
                if (cd.LogOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "7B7E4E00DF214DA59E357AC32F119DC0");
                }
                if (cd.SnmpTrapServerOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "403F99B5E06F478788F245095B343549");
                }
                if (cd.SyslogServerOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "3EDE9FBA047A48BC9F57DCF854E23F15");
                }
                if (cd.EventLogWatcherOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "86C375BA7A46469FB129383D275F3818");
                }
                if (cd.HostsOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "76304636DD074C60853B33D19BB8ADF1");
                }
                if (cd.TemplatesOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "1F42B579F1ED4B59B91A56D975086957");
                }
                if (cd.ReportsOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "198EABA6872A4E95A8D1E15064919BB4");
                }
                if (cd.FiltersOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "830F946ACE34415780100A5DE63D2F4D");
                }
                if (cd.DataProvidersOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "C76BED8F7B7A4011AC6029E12B32A9B9");
                }
                if (cd.DirectoryServicesOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "1C1CC243E8314AF8BE8EA2040E00A043");
                }
                if (cd.MonitorsOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "CD56E278DCDF43A692AD9E20C383F192");
                }
                if (cd.LogRepositoryOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "7A738BDEB9B54565AD2607F7F38BC1D6");
                }
                if (cd.SchedulesOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "E7372729096D4D80A2BDAB93E1C830EE");
                }
                if (cd.ActionsOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "5EA4F3EEFB7C47CFB807AB65FBF65149");
                }
                if (cd.EmailOptionsOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "28958E4471EC469FBCF55932F279FAD4");
                }
                if (cd.GroupsOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "3A8C2CA2F4DE49F2B0EBDB9557C939CA");
                }
                if (cd.FileSystemOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "FCF630019EFB4B1185504DDB776C3260");
                }
                if (cd.AutoConfigsOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "BF281C1CBCA742C88F1140E57EE5063C");
                }
                if (cd.MonitorHierarchysOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "0A6315DAEE064393AD13A122E255F4CE");
                }
                if (cd.SshShellOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "0100DF8D756040919484856D413A365A");
                }
                if (cd.AuditsOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "0785A26D0C794AB5A8A2A42F0E719428");
                }
                if (cd.KeyValuesOid == null)
                {
                    throw ExceptionExtensions.Create(Resources.ERROR_OBJECT_NOT_FOUND, Resources.ID, "6B454FA02A464463B0E4DEC84B711547");
                }
                // As with every InvokeMethod call in this method, this object is passed as the
                // only argument and the last parameter is null.
                cd.ServerLocalHostName = (string)roap.InvokeMethod(cd.HostsOid, "GetLocalHostName", new object[] { this }, null);
                // Subscriptions are made before the snapshot reads, so changes made during the
                // reads can arrive as events. Handlers may run before Connect stores this
                // ConnectionData in the cd field.
                roap.Subscribe(cd.LicensesOid, "LicenseUpdatedEvent", OnLicenseEventTriggered);
                roap.Subscribe(cd.FileSystemOid, "DatFileLinksUpdatedEvent", OnDatFileLinksUpdatedEvent);
                // A new event-name array is built for each group. Groups and templates get the
                // five item and child events, hosts and reports add StateUpdatedEvent, and auto
                // configs get the item events plus StateUpdatedEvent.
                var eventNames = new string[] { "ItemCreatedEvent", "ItemUpdatedEvent", "ItemDeletedEvent", "ChildItemCreatedEvent", "ChildItemDeletedEvent" };
                roap.Subscribe(cd.GroupsOid, eventNames, OnGroupEventTriggered);
                eventNames = new string[] { "ItemCreatedEvent", "ItemUpdatedEvent", "ItemDeletedEvent", "ChildItemCreatedEvent", "ChildItemDeletedEvent" };
                roap.Subscribe(cd.TemplatesOid, eventNames, OnTemplateEventTriggered);
                eventNames = new string[] { "ItemCreatedEvent", "ItemUpdatedEvent", "ItemDeletedEvent", "ChildItemCreatedEvent", "ChildItemDeletedEvent", "StateUpdatedEvent" };
                roap.Subscribe(cd.HostsOid, eventNames, OnHostEventTriggered);
                eventNames = new string[] { "ItemCreatedEvent", "ItemUpdatedEvent", "ItemDeletedEvent", "ChildItemCreatedEvent", "ChildItemDeletedEvent", "StateUpdatedEvent" };
                roap.Subscribe(cd.ReportsOid, eventNames, OnReportEventTriggered);
                eventNames = new string[] { "ItemCreatedEvent", "ItemUpdatedEvent", "ItemDeletedEvent", "StateUpdatedEvent" };
                roap.Subscribe(cd.AutoConfigsOid, eventNames, OnAutoConfigEventTriggered);
                // This three-event array is shared by the seven subscriptions that follow.
                eventNames = new string[] { "ItemCreatedEvent", "ItemUpdatedEvent", "ItemDeletedEvent" };
                roap.Subscribe(cd.KeyValuesOid, eventNames, OnKeyValuesEventTriggered);
                roap.Subscribe(cd.FiltersOid, eventNames, OnFiltersEventTriggered);
                roap.Subscribe(cd.ActionsOid, eventNames, OnActionsEventTriggered);
                roap.Subscribe(cd.SchedulesOid, eventNames, OnSchedulesEventTriggered);
                roap.Subscribe(cd.DataProvidersOid, eventNames, OnDataProvidersEventTriggered);
                roap.Subscribe(cd.DirectoryServicesOid, eventNames, OnDirectoryServicesEventTriggered);
                roap.Subscribe(cd.MonitorHierarchysOid, eventNames, OnMonitorHierarchyEventTriggered);
                // Monitors receive state and child events but no item events, and the log
                // repository receives only creation and deletion.
                eventNames = new string[] { "StateUpdatedEvent", "ChildItemCreatedEvent", "ChildItemDeletedEvent" };
                roap.Subscribe(cd.MonitorsOid, eventNames, OnMonitorEventTriggered);
                eventNames = new string[] { "ItemCreatedEvent", "ItemDeletedEvent" };
                roap.Subscribe(cd.LogRepositoryOid, eventNames, OnLogRepositoryEventTriggered);
                // Each snapshot is cast to a typed array; a result of another runtime type throws
                // InvalidCastException, which Connect's general catch retries.
                cd.LicenseModels = (License[])roap.InvokeMethod(cd.LicensesOid, "Read", new object[] { this }, null);
                cd.KeyValueModels = (KeyValueModel[])roap.InvokeMethod(cd.KeyValuesOid, "Read", new object[] { this }, null);
                cd.GroupModels = (GroupModel[])roap.InvokeMethod(cd.GroupsOid, "Read", new object[] { this }, null);
                cd.HostModels = (HostModelEx[])roap.InvokeMethod(cd.HostsOid, "Read", new object[] { this }, null);
                cd.TemplateModels = (TemplateModel[])roap.InvokeMethod(cd.TemplatesOid, "Read", new object[] { this }, null);
                cd.ReportModels = (ReportModel[])roap.InvokeMethod(cd.ReportsOid, "Read", new object[] { this }, null);
                cd.FilterModels = (FilterModel[])roap.InvokeMethod(cd.FiltersOid, "Read", new object[] { this }, null);
                cd.DataProviderModels = (DataProviderModel[])roap.InvokeMethod(cd.DataProvidersOid, "Read", new object[] { this }, null);
                cd.DirectoryServiceModels = (DirectoryServiceModel[])roap.InvokeMethod(cd.DirectoryServicesOid, "Read", new object[] { this }, null);
                cd.AutoConfigModels = (AutoConfigModelEx[])roap.InvokeMethod(cd.AutoConfigsOid, "Read", new object[] { this }, null);
                cd.ScheduleModels = (ScheduleModel[])roap.InvokeMethod(cd.SchedulesOid, "Read", new object[] { this }, null);
                cd.ActionModels = (ActionModel[])roap.InvokeMethod(cd.ActionsOid, "Read", new object[] { this }, null);
                cd.MonitorHierarchyModels = (MonitorHierarchyModel[])roap.InvokeMethod(cd.MonitorHierarchysOid, "Read", new object[] { this }, null);
                // These two values come from variables on the file system interface rather than
                // from method calls; CommonApplicationDataPath is what IpcCommandAppDataPath later
                // returns.
                cd.ServiceLogFileName = (string)roap.GetVariable(cd.FileSystemOid, "ServiceLogFileName");
                cd.CommonApplicationDataPath = (string)roap.GetVariable(cd.FileSystemOid, "CommonApplicationDataPath");
                // Eight assignment link tables are read: two from the hosts interface and six from
                // the groups interface.
                cd.HostTemplateLinks = (AssignmentsModel)roap.InvokeMethod(cd.HostsOid, "ReadHostTemplateLinks", new object[] { this }, null);
                cd.HostReportLinks = (AssignmentsModel)roap.InvokeMethod(cd.HostsOid, "ReadHostReportLinks", new object[] { this }, null);
                cd.HostTemplateGroupLinks = (AssignmentsModel)roap.InvokeMethod(cd.GroupsOid, "ReadHostTemplateGroupLinks", new object[] { this }, null);
                cd.HostGroupTemplateLinks = (AssignmentsModel)roap.InvokeMethod(cd.GroupsOid, "ReadHostGroupTemplateLinks", new object[] { this }, null);
                cd.HostReportGroupLinks = (AssignmentsModel)roap.InvokeMethod(cd.GroupsOid, "ReadHostReportGroupLinks", new object[] { this }, null);
                cd.HostGroupReportLinks = (AssignmentsModel)roap.InvokeMethod(cd.GroupsOid, "ReadHostGroupReportLinks", new object[] { this }, null);
                cd.HostGroupTemplateGroupLinks = (AssignmentsModel)roap.InvokeMethod(cd.GroupsOid, "ReadHostGroupTemplateGroupLinks", new object[] { this }, null);
                cd.HostGroupReportGroupLinks = (AssignmentsModel)roap.InvokeMethod(cd.GroupsOid, "ReadHostGroupReportGroupLinks", new object[] { this }, null);
                // The MIB definitions go into SnmpMibDefinitions through a call on the type rather
                // than into cd, and this happens only after every earlier read has succeeded.
                SnmpMibDefinitions.Load((SnmpMibDefinitionModel)roap.InvokeMethod(cd.SnmpTrapServerOid, "ReadMibDefinitions", new object[] { this }, null));
                // The result is not yet visible through the cd field; Connect stores it after the
                // task completes.
                return cd;
            }
            catch (Exception)
            {
                // Only a client that is still connected is closed before the exception is rethrown
                // unchanged.
                if (client != null && client.IsConnected)
                {
                    client.Close();
                }
                throw;
            }
        }
    }
}
