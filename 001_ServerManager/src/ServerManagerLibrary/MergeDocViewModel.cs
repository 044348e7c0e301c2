/*
 * Runs the merge dialog. It loads a tree of data providers for the chosen log type, pre-checks the
 * host or group the dialog was opened on, and on OK sends every checked log node to
 * MainViewModel.Instance.Merge. Setting LogType or LogTypeId starts LoadAsync without awaiting it.
 * The load rebuilds RootViewModels, picks an options view model for the type and calls
 * SelectObject, which finds the data provider and starts SelectHost or SelectGroup to expand the
 * tree and check the target. Loads never overlap: a request made during a load sets reloadPending
 * and runs once that load ends.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using XPlatformUILib;
using SelleTia.Histograph.UI.VD;
using XPlatformServiceLibrary;

namespace ServerManagerLibrary
{
    public class MergeDocViewModel : DocumentViewModel
    {
        /// <summary>
        /// LoadAsync clears this and adds one data provider node; OK reads only the first entry.
        /// </summary>
        public ObservableCollection<TreeNodeViewModel> RootViewModels { get; private set; } = new ObservableCollection<TreeNodeViewModel>();
        LogTypes logType;
        /// <summary>
        /// The node the dialog was opened on, possibly null; it sets the title and decides what
        /// SelectObject pre-checks.
        /// </summary>
        TreeNodeViewModel vm;
        BaseLogViewerOptionsViewModel optionsVM;
        /// <summary>
        /// Set when a load is requested while one is running; LoadAsync's finally block clears it
        /// and starts one more load.
        /// </summary>
        bool reloadPending;

        // Properties
        public PolymorphicType<FilterTypes>[] AvailableLogTypes
        {
            get
            {
                // A new array is built on each get, with FilterTypes.None as the entry carrying
                // the select-type text.
                return new[]{
                    new PolymorphicType<FilterTypes>(FilterTypes.None, Resources.SELECT_TYPE, null),
                    new PolymorphicType<FilterTypes>(FilterTypes.EventLog, Resources.EVENT_LOG, null),
                    new PolymorphicType<FilterTypes>(FilterTypes.Syslog, Resources.SYSLOG, null)
                };
            }
        }

        public string ImageLargeStyle
        {
            get
            {
                return "MergeDocumentStyle";
            }
        }

        public string DetailTitle => Resources.MENU_ITEM_MERGE;
        public string DetailSubTitle => $"{vm}";

        public ICommand OKCommand { get { return new Command(OK); } }
        /// <summary>
        /// Filled by OK with the checked log nodes.
        /// </summary>
        List<LogRepositoryLogViewModel> selectedLogs = new List<LogRepositoryLogViewModel>();
        public MergeDocViewModel(TreeNodeViewModel vm)
        {
            this.vm = vm;
            if (vm != null)
            {
                this.Text = $"{Resources.MENU_ITEM_MERGE} - {vm}";
            }
            else
            {
                this.Text = $"{Resources.MENU_ITEM_MERGE}"; ;
            }
            // Goes through the setter, so this starts the first load, for event logs, without
            // awaiting it.
            this.LogTypeId = (int)XPlatformServiceLibrary.LogTypes.EventLog;
            // If the load has not reached the point of adding the tree, RootViewModels is empty
            // and this does nothing; LoadAsync calls SelectObject again after the tree is added.
            SelectObject();
        }

        public override void Dispose()
        {
            optionsVM?.Dispose();
            RootViewModels?.Clear();
            base.Dispose();
        }


        void SelectObject()
        {
            // A host uses its ancestor data provider, falling back to the log repository's, and a
            // group works the same way. A template always uses the log repository's provider and
            // needs a Host. Any other node, and null, selects nothing.
            if (vm is HostViewModel hostVM)
            {
                DataProviderViewModel dpVM = hostVM.FindAncestor<DataProviderViewModel>();
                if (dpVM == null)
                {
                    dpVM = MainViewModel.Instance.DataProviderVMs.GetLogRepositoryDataProviderViewModel();
                }

                if (dpVM != null)
                {
                    SelectHost(dpVM.Model, hostVM.Model).FireAndForget();
                }
            }
            else if (vm is TemplateViewModel tempVM)
            {
                DataProviderViewModel dpVM = MainViewModel.Instance.DataProviderVMs.GetLogRepositoryDataProviderViewModel();

                if (dpVM != null && tempVM.Host != null)
                {
                    SelectHost(dpVM.Model, tempVM.Host).FireAndForget();
                }
            }
            else if (vm is GroupViewModel groupVM)
            {
                DataProviderViewModel dpVM = groupVM.FindAncestor<DataProviderViewModel>();
                if (dpVM == null)
                {
                    dpVM = MainViewModel.Instance.DataProviderVMs.GetLogRepositoryDataProviderViewModel();
                }

                if (dpVM != null)
                {
                    SelectGroup(dpVM.Model, groupVM).FireAndForget();
                }
            }
        }


        /// <summary>
        /// Looks in each root for the data provider with dp's Id, expands it and opens its Hosts
        /// container, then asks for the host with h's Id. A host found under the all-hosts group is
        /// skipped and the search moves to the next root; otherwise the host is fully expanded and
        /// checked. The loop stops at the first root that has a Hosts container, whether or not the
        /// host was found.
        /// </summary>
        async Task SelectHost(DataProviderModel dp, HostModel h)
        {
            foreach (var vmm in RootViewModels)
            {
                var foundVM = vmm.GetChildEx<DataProviderViewModel>(dp.Id);

                if (foundVM != null)
                {
                    await foundVM.Expand();

                    var repoHostsVM = await foundVM.GetChildAsync<LogRepositoryHostsViewModel>((uint)LogRepositoryHostsTypes.Hosts);

                    if (repoHostsVM != null)
                    {
                        var hostVM = await repoHostsVM.GetChildAsync<LogRepositoryHostViewModel>(h.Id);
                        if (hostVM != null)
                        {
                            if (hostVM.Parent is LogRepositoryAllHostsGroupViewModel)
                            {
                                continue;
                            }

                            await hostVM.Expand(true);
                            hostVM.IsChecked = true;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same walk as SelectHost, but looks up the host group by groupVM's Id,
        /// expands it and each host in it, then checks the group node. It stops at the first root
        /// that has a Hosts container.
        /// </summary>
        async Task SelectGroup(DataProviderModel dp, GroupViewModel groupVM)
        {
            foreach (var vmm in RootViewModels)
            {
                var foundVM = vmm.GetChildEx<DataProviderViewModel>(dp.Id);

                if (foundVM != null)
                {
                    await foundVM.Expand();

                    var repoHostsVM = await foundVM.GetChildAsync<LogRepositoryHostsViewModel>((uint)LogRepositoryHostsTypes.Hosts);

                    if (repoHostsVM != null)
                    {
                        var hostGroupVM = await repoHostsVM.GetChildAsync<HostGroupViewModel>(groupVM.Id);
                        if (hostGroupVM != null)
                        {
                            await hostGroupVM.Expand(true);
                            foreach (var hostVM in hostGroupVM.Children)
                            {
                                await hostVM.Expand();
                            }
                            hostGroupVM.IsChecked = true;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Both this and LogType store the type and reload the tree on every set, even when the
        /// value is unchanged; here an int is cast onto LogTypes.
        /// </summary>
        public int LogTypeId
        {
            get
            {
                return (int)logType;
            }
            set
            {
                logType = (LogTypes)value;
                LoadAsync().FireAndForget();
            }
        }

        public LogTypes LogType
        {
            get
            {
                return logType;
            }
            set
            {
                logType = value;
                LoadAsync().FireAndForget();
            }
        }

        async Task LoadAsync()
        {
            // A load already running defers a second request. The load runs again when the
            // current one ends, so the latest log type is applied to the tree.
            if (IsWaitingForResult)
            {
                reloadPending = true;
                return;
            }

            try
            {
                IsWaitingForResult = true;
                // Clearing first leaves the tree empty until the data provider call returns.
                RootViewModels.Clear();
                var dataProviderVM = await MainViewModel.Instance.GetDataProviderViewModelsAsync(logType, true);
                RootViewModels.Add(dataProviderVM);

                // Each listed log type gets its own options view model with paging options
                // disabled; any other value, such as None, leaves OptionsVM null.
                switch (logType)
                {
                    case LogTypes.EventLog:
                        OptionsVM = new EventLogViewerOptionsViewModel
                        {
                            IsPagingOptionEnabled = false
                        };
                        break;

                    case LogTypes.Syslog:
                        OptionsVM = new LogViewerOptionsViewModel(LogTypes.Syslog)
                        {
                            IsPagingOptionEnabled = false
                        };
                        break;

                    case LogTypes.GraphAuditLog:
                        OptionsVM = new LogViewerOptionsViewModel(LogTypes.GraphAuditLog)
                        {
                            IsPagingOptionEnabled = false
                        };
                        break;

                    case LogTypes.Monitor:
                        OptionsVM = new LogViewerOptionsViewModel(LogTypes.Monitor)
                        {
                            IsPagingOptionEnabled = false
                        };
                        break;

                    case LogTypes.TextLog:
                        OptionsVM = new TextLogViewerOptionsViewModel
                        {
                            IsPagingOptionEnabled = false
                        };
                        break;

                    case LogTypes.SnmpTrap:
                        OptionsVM = new SnmpTrapViewerOptionsViewModel
                        {
                            IsPagingOptionEnabled = false
                        };
                        break;
                    default:
                        OptionsVM = null;
                        break;
                }

                // IsLogTypeValid is computed from logType, so its change is raised by hand.
                NotifyPropertyChanged(nameof(IsLogTypeValid));

                // Re-runs pre-selection now that the tree holds the new data provider node.
                SelectObject();

            }
            finally
            {
                // Runs even when the load throws, so the flag is cleared and a deferred load still
                // starts; that load reads logType when it runs, so the latest value is the one
                // loaded.
                IsWaitingForResult = false;
                if (reloadPending)
                {
                    reloadPending = false;
                    LoadAsync().FireAndForget();
                }
            }
        }




        /// <summary>
        /// False only for LogTypes.None.
        /// </summary>
        public bool IsLogTypeValid => logType != LogTypes.None;

        public BaseLogViewerOptionsViewModel OptionsVM
        {
            get
            {
                return optionsVM;
            }
            set
            {
                if (optionsVM != value)
                {
                    optionsVM = value;
                    OnPropertyChanged(nameof(OptionsVM));

                }
            }
        }




        /// <summary>
        /// Only LogRepositoryLogViewModel nodes among the checked ones are merged. With none, this
        /// throws the no-items message and the document stays open; otherwise the merge starts and
        /// this document closes. RootViewModels[0] requires a load that has added the tree.
        /// </summary>
        public void OK(object sender)
        {
            foreach (var tvm1 in RootViewModels[0].GetCheckedVMs())
            {
                if (tvm1 is LogRepositoryLogViewModel lgVM)
                {
                    selectedLogs.Add(lgVM);
                }
            }
            if (selectedLogs.Count == 0)
            {
                throw new Exception(Resources.SELECT_NO_ITEMS_SELECTED);
            }

            MainViewModel.Instance.Merge(this, selectedLogs);
            MainViewModel.Instance.CloseDocumentView(this);
        }
    }
}
