/*
 * Builds the read-only "all hosts" node of a data provider's log repository tree, with one child
 * node per host that holds that host's logs. LoadChildren fetches the provider's log index
 * asynchronously. The private overload then walks each index entry, reusing a host node found by
 * case-insensitive name or creating one. OnChildCreated adds one newly created log the same way,
 * so it reuses the host nodes built during loading.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class LogRepositoryAllHostsGroupViewModel : GroupViewModel
    {
        private DataProviderViewModel DataProviderVM { get; set; }

        /// <summary>
        /// Null or All shows every log type; any other value limits the children to the index slot
        /// for that type.
        /// </summary>
        private LogTypes? LogType;

        public LogRepositoryAllHostsGroupViewModel(DataProviderViewModel parentVM, LogTypes? logType)
            : base(parentVM, ExplorerObjectTypes.hosts)
        {
            DataProviderVM = parentVM;
            LogType = logType;
            Text = Resources.PARENTHESIS_ALL;
            ImplementsRename = false;
            IsReadOnly = true;
        }

        protected override async Task LoadChildren()
        {
            try
            {
                // A placeholder node is shown while the index is awaited and is removed on both
                // the success and the failure path.
                AddLoadingNode();
                // The array is read by position, as the branches below map it: 0 event logs, 1
                // syslog, 2 text logs, 3 graph audit logs, 4 SNMP traps, 5 monitors.
                LogIndexModel[] models = await MainViewModel.Instance.GetLogIndex(DataProviderVM.Id);
                if (LogType == null || LogType == LogTypes.All)
                {
                    if (models != null && models.Length >= 5)
                    {
                        LoadChildren(models[0], LogTypes.EventLog);
                        LoadChildren(models[1], LogTypes.Syslog);
                        LoadChildren(models[2], LogTypes.TextLog);
                        LoadChildren(models[3], LogTypes.GraphAuditLog);
                        LoadChildren(models[4], LogTypes.SnmpTrap);
                        LoadChildren(models[5], LogTypes.Monitor);
                    }
                }
                else
                {
                    switch (LogType)
                    {
                        case LogTypes.EventLog:
                            LoadChildren(models[0], LogTypes.EventLog);
                            break;
                        case LogTypes.Syslog:
                            LoadChildren(models[1], LogTypes.Syslog);
                            break;
                        case LogTypes.TextLog:
                        // CSV and W3C share the text-log slot, so filtering on either one shows
                        // every text log, and the logs are added as TextLog.
                        case LogTypes.CSV:
                        case LogTypes.W3C:
                            LoadChildren(models[2], LogTypes.TextLog);
                            break;
                        case LogTypes.GraphAuditLog:
                            LoadChildren(models[3], LogTypes.GraphAuditLog);
                            break;
                        case LogTypes.SnmpTrap:
                            LoadChildren(models[4], LogTypes.SnmpTrap);
                            break;
                        case LogTypes.Monitor:
                            LoadChildren(models[5], LogTypes.Monitor);
                            break;
                    }
                }
                RemoveLoadingViewModel();
                foreach (TreeNodeViewModel vm in Children)
                    vm.SortChildren();
            }
            catch (Exception ex)
            {
                RemoveLoadingViewModel();
                // Removing the placeholder before reporting the error keeps the node from staying
                // in a loading state.
                Commands.DisplayException(ex);
            }
        }

        /// <summary>
        /// Each index entry maps a host name to its log names. For example, "WEB01" -&gt; ["App",
        /// "Sys"] gives one host node with two logType children, or adds them to the node an
        /// earlier log type already made.
        /// </summary>
        private void LoadChildren(LogIndexModel model, LogTypes logType)
        {
            RemoveLoadingViewModel();
            foreach (KeyValuePair<string, List<string>> pair in model.Index)
            {
                LogRepositoryHostViewModel hostVM = GetHostViewModel(pair.Key);
                if (hostVM == null)
                {
                    // A host found among the known hosts keeps its full model; a host that appears
                    // only in the index gets a model built from its name alone.
                    HostModel hostModel = MainViewModel.Instance.HostVMs.GetObjectModel(pair.Key);
                    if (hostModel == null)
                        hostModel = new HostModel(pair.Key);
                    hostVM = new LogRepositoryHostViewModel(this, DataProviderVM, logType, hostModel);
                    AddChild(hostVM);
                }
                foreach (string logName in pair.Value)
                    hostVM.AddChild(logType, logName);
            }
            // Host nodes are re-sorted by display text after each log type, using a
            // culture-sensitive, case-sensitive comparison.
            Children.Sort((a, b) => string.Compare(a.Text, b.Text));
        }

        private LogRepositoryHostViewModel GetHostViewModel(string host)
        {
            foreach (TreeNodeViewModel vm in Children)
            {
                LogRepositoryHostViewModel hostVM = vm as LogRepositoryHostViewModel;
                // Names match case-insensitively, so index keys that differ only in case share one
                // host node.
                if (hostVM != null && string.Compare(hostVM.Model.Name, host, true) == 0)
                    return hostVM;
            }
            return null;
        }

        /// <summary>
        /// An unknown host gets a new node seeded with this one log; a known host gets the log
        /// added with sorting requested.
        /// </summary>
        public void OnChildCreated(LogRepositoryLogModel logModel)
        {
            LogRepositoryHostViewModel hostVM = GetHostViewModel(logModel.Host);
            if (hostVM == null)
            {
                HostModel hostModel = MainViewModel.Instance.HostVMs.GetObjectModel(logModel.Host);
                if (hostModel == null)
                    hostModel = new HostModel(logModel.Host);
                LogRepositoryHostViewModel hostVMNew = new LogRepositoryHostViewModel(this, DataProviderVM, logModel.LogType, hostModel, new List<string> { logModel.Log });
                AddChild(hostVMNew);
            }
            else
                hostVM.AddChild(logModel.LogType, logModel.Log, true);
        }
    }
}
