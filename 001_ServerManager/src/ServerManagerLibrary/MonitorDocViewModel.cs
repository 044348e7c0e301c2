/*
 * Shows one monitor as a document made of tabs and keeps its title in step with the monitor's
 * text. The constructor sets only the title; InitializationComplete then subscribes to the monitor
 * view model, borrows a bound counterpart view model (a template for a host monitor, a host for a
 * template monitor) and starts Connect without awaiting it. Connect throws away the old tabs,
 * fetches the monitor's status and rebuilds the tab list from the template type, using the status
 * result to fill the log and event log tabs. OnReconnected runs the same rebuild again. Dispose
 * undoes the subscriptions and hands back the borrowed view models.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Document tab whose tab list depends on the template type of the monitor it wraps.
    /// </summary>
    public class MonitorDocViewModel : TabDocumentViewModel
    {
        /// <summary>
        /// The monitor this document shows, and the source for the title, the detail texts and
        /// every tab built in Connect. Dispose sets it to null, so the detail getters must not be
        /// read after disposal.
        /// </summary>
        public IMonitorViewModel VM { get; set; }
        /// <summary>
        /// Borrowed from MainViewModel's template pool only when VM is a HostViewModel, and
        /// released in Dispose.
        /// </summary>
        private TemplateViewModel TemplateVM { get; set; }
        /// <summary>
        /// Borrowed from MainViewModel's host pool only when VM is a TemplateViewModel, and
        /// released in Dispose.
        /// </summary>
        private HostViewModel HostVM { get; set; }
        #region Getters
        /// <summary>
        /// Returns a fixed style key, whatever the monitor type is.
        /// </summary>
        public string ImageLargeStyle
        {
            get
            {
                return "TemplateDocumentStyle";
            }
        }
        #endregion
        /// <summary>
        /// Sets only the title here; event subscriptions and tab building wait for
        /// InitializationComplete.
        /// </summary>
        public MonitorDocViewModel(IMonitorViewModel vm)
        {
            VM = vm;
            Title = vm.MonitorModel.ToString();
        }
        ~MonitorDocViewModel()
        {
        }
        /// <summary>
        /// Each step checks for null first, so Dispose also works when initialization never ran.
        /// Every step sets its field to null afterward, so a second call does nothing for these
        /// fields.
        /// </summary>
        public override void Dispose()
        {
            if (VM != null)
            {
                // Detaching the handler stops the monitor view model from keeping a reference to
                // this document through its event.
                VM.PropertyChanged -= VM_PropertyChanged;
                VM = null;
            }
            if (TemplateVM != null)
            {
                TemplateVM.PropertyChanged -= VM_PropertyChanged;
                // Gives back the template view model taken in InitializationComplete, after the
                // handler is removed, so the pooled object no longer calls into this document.
                MainViewModel.Instance.TemplateVMs.ReleaseBoundObjectViewModel(TemplateVM);
                TemplateVM = null;
            }
            if (HostVM != null)
            {
                HostVM.PropertyChanged -= VM_PropertyChanged;
                // Gives back the host view model taken in InitializationComplete. The handler is
                // removed first, as for the template.
                MainViewModel.Instance.HostVMs.ReleaseBoundObjectViewModel(HostVM);
                HostVM = null;
            }
            // The base class is disposed last, after this class has released its own
            // subscriptions.
            base.Dispose();
        }
        /// <summary>
        /// Attaches handlers, borrows the counterpart view model and starts loading the tabs.
        /// </summary>
        public override void InitializationComplete()
        {
            // Once Initialized is true, this method returns at once, so handlers are not attached
            // twice and no second bound view model is borrowed.
            if (Initialized)
            {
                return;
            }

            base.InitializationComplete();

            // The same handler serves the monitor and the borrowed counterpart, so a Text change
            // on any of them refreshes the title.
            VM.PropertyChanged += VM_PropertyChanged;
            if (VM is HostViewModel)
            {
                // The template is looked up by the monitor's template id, so the tab can react to
                // changes on that template.
                TemplateVM = MainViewModel.Instance.TemplateVMs.CreateBoundObjectViewModel(VM.Template.Id);
                TemplateVM.PropertyChanged += VM_PropertyChanged;
            }
            if (VM is TemplateViewModel)
            {
                // The host is looked up by the monitor's host id. This is the mirror case of the
                // branch above.
                HostVM = MainViewModel.Instance.HostVMs.CreateBoundObjectViewModel(VM.Host.Id);
                HostVM.PropertyChanged += VM_PropertyChanged;
            }
            // Connect is not awaited, so this method returns before any tab exists. The tabs
            // appear once the status call finishes.
            Connect().FireAndForget();
        }
        /// <summary>
        /// Rebuilds TabItemViewModels from scratch. The status tab always comes first, then the
        /// tabs for the template type, then the duration chart and trigger suppression tabs at the
        /// end.
        /// </summary>
        private async System.Threading.Tasks.Task Connect()
        {
            //Clear the tabs
            foreach (TabItemViewModel t in TabItemViewModels)
            {
                // Each old tab is disposed before the list is cleared, because after Clear nothing
                // here refers to them any more.
                t.Dispose();
            }
            TabItemViewModels.Clear();
            
            // The status result is fetched once and used only by the log backup, log monitor and
            // log consolidation branches, which build their lists from its result items.
            ResultModel rm = (await MainViewModel.Instance.GetStatus(VM)).SResultModel.ResultModel;
            TabItemViewModels.Add(new MonitorStatusTabViewModel(this, VM));
            TemplateModel tm = VM.Template;
            // A template type with an empty case, or with no case at all, gets only the status tab
            // and the two common tabs. For example, a CpuMonitor ends up with six tabs: status,
            // properties, history, real time, duration and suppression.
            switch (tm.Type)
            {
                case TemplateTypes.ADUserIntegrityMonitor:
                    {
                        TabItemViewModels.Add(new ADUserIntegrityMonitorDetailTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.CpuMonitor:
                    {
                        TabItemViewModels.Add(new CpuPropertiesTabViewModel(VM));
                        TabItemViewModels.Add(new CpuMonitorHistoryTabViewModel(VM));
                        TabItemViewModels.Add(new CpuMonitorRealTimeTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.DatabaseMonitor:
                    {
                        TabItemViewModels.Add(new DatabaseMonitorHistoryTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.DeleteTempFiles:
                    {
                        TabItemViewModels.Add(new TempFileSystemTabViewModel(VM));
                        TabItemViewModels.Add(new DeleteTempFileChartTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.DiskSpaceMonitor:
                    {
                        TabItemViewModels.Add(new FileSystemTabViewModel(VM));
                        TabItemViewModels.Add(new DiskSpaceMonitorHistoryTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.DiskSpaceSharesMonitor:
                    {
                        TabItemViewModels.Add(new DiskSpaceMonitorHistoryTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.DigitalSignatureMonitor:
                    {
                        TabItemViewModels.Add(new DigitalSignatureDetailTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.SSLCertificateMonitor:
                    {
                        TabItemViewModels.Add(new SSLCertificateDetailTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.WindowsSSLCertificateMonitor:
                    {
                        TabItemViewModels.Add(new WindowsSSLCertificateDetailTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.DirectoryCleaner:
                    {
                        TabItemViewModels.Add(new FileSystemTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.DirectorySizeMonitor:
                    {
                        TabItemViewModels.Add(new FileSystemTabViewModel(VM));
                        TabItemViewModels.Add(new DirectorySizeMonitorHistoryTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.DirectoryWatcherMonitor:
                    {
                        TabItemViewModels.Add(new FileSystemTabViewModel(VM));
                        TabItemViewModels.Add(new DirectoryWatcherMonitorHistoryTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.DNSBLMonitor:
                    {
                        TabItemViewModels.Add(new DnsBlDetailTabViewModel(VM));
                    }
                    break;
                // Each of these template types has no tab of its own.
                case TemplateTypes.EmailMonitor:
                    {
                        break;
                    }
                case TemplateTypes.FileConsolidation:
                    {
                        break;
                    }
                case TemplateTypes.FileIntegrityMonitor:
                    {
                        TabItemViewModels.Add(new FileIntegrityMonitorDetailTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.FileMonitor:
                    {
                        TabItemViewModels.Add(new FileSystemTabViewModel(VM));
                        TabItemViewModels.Add(new FileMonitorHistoryTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.LogBackup:
                    {
                        // An event log tab is added only when the type model really is a
                        // LogBackupModel whose log type is EventLog. In every other case no extra
                        // tab is added.
                        LogBackupModel lbm = tm.TypeModel as LogBackupModel;
                        if (lbm != null && lbm.LogType == LogTypes.EventLog)
                        {
                            AddEventLogPropertiesTab(rm);
                        }
                        break;
                    }
                case TemplateTypes.LogConsolidation:
                    {
                        LogConsolidationModel lcmm = tm.TypeModel as LogConsolidationModel;
                        // If the type model is not a LogConsolidationModel, no log tab is added. A
                        // log type without a case below adds nothing either.
                        if (lcmm != null)
                        {
                            switch (lcmm.LogType)
                            {
                                case LogTypes.EventLog:
                                    {
                                        // Creates one event log document for each result item that
                                        // is a BaseKeyResultModel, keyed by that item's Key. After
                                        // the list, it also adds the event log properties tab.
                                        LogRepositoryLogPropertiesViewModel lvm = new LogRepositoryLogPropertiesViewModel(this);
                                        IResultModelCollection rmc = rm as IResultModelCollection;
                                        if (rmc != null)
                                        {
                                            foreach (var srm in rmc.ResultItems)
                                            {
                                                BaseKeyResultModel bfrm = srm.ResultModel as BaseKeyResultModel;
                                                if (bfrm != null)
                                                {
                                                    // Each document is built with a null tree node
                                                    // parent and no file name. The result model itself
                                                    // is passed along.
                                                    lvm.ItemVMs.Add(new EventLogRepositoryLogDocViewModel(new LogRepositoryLogViewModel((TreeNodeViewModel)null, LogTypes.EventLog, VM.Host, bfrm.Key, null, bfrm, VM.Template)));
                                                }
                                            }
                                        }
                                        TabItemViewModels.Add(lvm);
                                        AddEventLogPropertiesTab(rm);
                                    }
                                    break;
                                case LogTypes.TextLog:
                                case LogTypes.CSV:
                                case LogTypes.W3C:
                                    {
                                        // Text, CSV and W3C logs all produce documents of type
                                        // TextLog. Each document gets the file name from its
                                        // BaseFileResultModel, and items of any other result type
                                        // are skipped.
                                        LogRepositoryLogPropertiesViewModel lvm = new LogRepositoryLogPropertiesViewModel(this);
                                        IResultModelCollection rmc = rm as IResultModelCollection;
                                        if (rmc != null)
                                        {
                                            foreach (var srm in rmc.ResultItems)
                                            {
                                                BaseFileResultModel bfrm = srm.ResultModel as BaseFileResultModel;
                                                if (bfrm != null)
                                                {
                                                    // Each document gets a new TemplateViewModel built
                                                    // from the monitor's template, and no tree node.
                                                    lvm.ItemVMs.Add(new TextLogRepositoryLogDocViewModel(new LogRepositoryLogViewModel(new TemplateViewModel((TreeNodeViewModel)null, VM.MonitorModel.Template, true), LogTypes.TextLog, VM.Host, bfrm.Key, bfrm.FileName, bfrm, VM.Template)));
                                                }
                                            }
                                        }
                                        TabItemViewModels.Add(lvm);
                                    }
                                    break;
                                case LogTypes.GraphAuditLog:
                                    {
                                        LogRepositoryLogPropertiesViewModel lvm = new LogRepositoryLogPropertiesViewModel(this);
                                        IResultModelCollection rmc = rm as IResultModelCollection;
                                        if (rmc != null)
                                        {
                                            foreach (var srm in rmc.ResultItems)
                                            {
                                                BaseKeyResultModel bfrm = srm.ResultModel as BaseKeyResultModel;
                                                if (bfrm != null)
                                                {
                                                    // Graph audit log entries are keyed by result key,
                                                    // like the event log entries, and are built with a
                                                    // new TemplateViewModel.
                                                    lvm.ItemVMs.Add(new GraphAuditLogRepositoryLogDocViewModel(new LogRepositoryLogViewModel(new TemplateViewModel((TreeNodeViewModel)null, VM.MonitorModel.Template, true), LogTypes.GraphAuditLog, VM.Host, bfrm.Key, null, bfrm, VM.Template)));
                                                }
                                            }
                                            // Sorting happens only after all entries are added,
                                            // and only when the status result was a collection.
                                            lvm.ItemVMs.BubbleSort();
                                        }
                                        TabItemViewModels.Add(lvm);
                                    }
                                    break;
                                case LogTypes.Syslog:
                                    {
                                        LogRepositoryLogPropertiesViewModel lvm = new LogRepositoryLogPropertiesViewModel(this);
                                        // Syslog gets a single fixed entry keyed "Syslog" with no
                                        // result model, so this branch does not depend on the
                                        // status result.
                                        LogRepositoryLogViewModel luo = new LogRepositoryLogViewModel((TreeNodeViewModel)null, LogTypes.Syslog, VM.Host, "Syslog", null, null, VM.Template);
                                        SyslogRepositoryLogDocViewModel vx = new SyslogRepositoryLogDocViewModel(luo);
                                        lvm.ItemVMs.Add(vx);
                                        TabItemViewModels.Add(lvm);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case TemplateTypes.LogMonitor:
                    {
                        // The check is the same as in the LogBackup case: the type model is cast
                        // to LogBackupModel, and the event log tab is added only for EventLog.
                        LogBackupModel lbm = tm.TypeModel as LogBackupModel;
                        if (lbm != null && lbm.LogType == LogTypes.EventLog)
                        {
                            AddEventLogPropertiesTab(rm);
                        }
                        break;
                    }

                case TemplateTypes.ServiceMonitor:
                    {
                        // Service monitors get the same chart and real time tabs as
                        // ProcessMonitor.
                        TabItemViewModels.Add(new Win32ProcessMonitorChartTabViewModel(VM));
                        TabItemViewModels.Add(new Win32ProcessMonitorRealTimeTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.MemoryMonitor:
                    {
                        TabItemViewModels.Add(new MemoryMonitorHistoryTabViewModel(VM));
                        TabItemViewModels.Add(new MemoryMonitorRealTimeTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.PerformanceCounterMonitor:
                    {
                        TabItemViewModels.Add(new PerformanceCounterMonitorChartTabViewModel(VM));
                        TabItemViewModels.Add(new PerformanceCounterMonitorRealTimeTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.PingMonitor:
                    {
                        TabItemViewModels.Add(new PingMonitorChartTabViewModel(VM));
                        TabItemViewModels.Add(new PingMonitorRealTimeTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.ProcessMonitor:
                    {
                        TabItemViewModels.Add(new Win32ProcessMonitorChartTabViewModel(VM));
                        TabItemViewModels.Add(new Win32ProcessMonitorRealTimeTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.SnmpGetMonitor:
                    {
                        TabItemViewModels.Add(new SnmpGetMonitorChartTabViewModel(VM));
                        TabItemViewModels.Add(new SnmpGetMonitorRealTimeTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.SnmpTrapConsolidation:
                    {
                        LogRepositoryLogPropertiesViewModel lvm = new LogRepositoryLogPropertiesViewModel(this);
                        // Like Syslog, this uses one fixed entry keyed "SNMP Traps" with no result
                        // model, regardless of the status result.
                        LogRepositoryLogViewModel luo = new LogRepositoryLogViewModel((TreeNodeViewModel)null, LogTypes.SnmpTrap, VM.Host, "SNMP Traps", null, null, VM.Template);
                        SnmpTrapRepositoryLogDocViewModel vx = new SnmpTrapRepositoryLogDocViewModel(luo);
                        lvm.ItemVMs.Add(vx);
                        TabItemViewModels.Add(lvm);
                    }
                    break;
                case TemplateTypes.SnmpTrapMonitor:
                    {
                        break;
                    }
                case TemplateTypes.SmartMonitor:
                    {
                        TabItemViewModels.Add(new SmartDetailTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.ImapMonitor:
                    {
                        break;
                    }
                case TemplateTypes.Pop3Monitor:
                    {
                        break;
                    }
                case TemplateTypes.SmtpMonitor:
                    {
                        break;
                    }
                case TemplateTypes.TcpPortMonitor:
                    {
                        break;
                    }
                case TemplateTypes.TRMonitor:
                    {
                        TabItemViewModels.Add(new TRMonitorChartTabViewModel(VM));
                    }
                    break;
                case TemplateTypes.LogEntryRetention:
                    {
                        break;
                    }
                case TemplateTypes.DnsMonitor:
                    {
                        break;
                    }
                case TemplateTypes.LdapMonitor:
                    {
                        break;
                    }
                case TemplateTypes.LogConsolidationAgent:
                    {
                        break;
                    }
                case TemplateTypes.LogMonitorAgent:
                    {
                        break;
                    }
                case TemplateTypes.DomainExpirationMonitor:
                    {
                        break;
                    }
                case TemplateTypes.HttpMonitor:
                    {
                        break;
                    }
                case TemplateTypes.ADUserValueMonitor:
                    {
                        break;
                    }
                case TemplateTypes.LogonMonitor:
                    {
                        break;
                    }
                case TemplateTypes.DefragFunction:
                    {
                        break;
                    }
                case TemplateTypes.SshMonitor:
                    {
                        TabItemViewModels.Add(new SshShellTabViewModel(VM));
                    }
                    break;
            }

            // These two tabs are added for every template type, after all type specific tabs.
            TabItemViewModels.Add(new MonitorDurationChartTabViewModel(VM));
            TabItemViewModels.Add(new MonitorTriggerSuppressionTabViewModel(VM));
        }
        /// <summary>
        /// Adds one event log properties entry for each result item that is a BaseKeyResultModel,
        /// keyed by host and Key. For example, three result items of which two are key results give
        /// two entries. If the status result is not a collection, the tab is still added, but
        /// empty.
        /// </summary>
        private void AddEventLogPropertiesTab(ResultModel rm)
        {
            EvtxPropertiesCollectionViewModel epcvm = new EvtxPropertiesCollectionViewModel(this);
            IResultModelCollection rmc = rm as IResultModelCollection;
            if (rmc != null)
            {
                foreach (var srm in rmc.ResultItems)
                {
                    BaseKeyResultModel bfrm = srm.ResultModel as BaseKeyResultModel;
                    if (bfrm != null)
                    {
                        epcvm.ItemVMs.Add(new EvtxPropertiesViewModel(VM.Host, bfrm.Key));
                    }
                }
            }
            TabItemViewModels.Add(epcvm);
        }
        /// <summary>
        /// Rebuilds every tab after a reconnect. The old tabs are disposed inside Connect, and the
        /// call again runs without being awaited.
        /// </summary>
        public override void OnReconnected()
        {
            Connect().FireAndForget();
        }
        /// <summary>
        /// Reacts only to "Text". The title is always recomputed from VM, not from the sender, so a
        /// change raised by the borrowed counterpart also refreshes it.
        /// </summary>
        private void VM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                Title = VM.MonitorModel.ToString();
                // DetailTitle has no backing field, so it is raised here by hand to make bindings
                // read the new text again.
                NotifyPropertyChanged("DetailTitle");
            }
        }
        #region Properties
        /// <summary>
        /// Returns the same text as Title, read live from the monitor model each time.
        /// </summary>
        public string DetailTitle
        {
            get
            {
                return VM.MonitorModel.ToString();
            }
        }
        /// <summary>
        /// Returns the display type of the monitor's template type model.
        /// </summary>
        public string DetailSubTitle
        {
            get
            {
                return VM.Template.TypeModel.DisplayType;
            }
        }
        #endregion
    }
}
