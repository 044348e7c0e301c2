/*
 * Represents one host in a data provider's log repository tree, with one child node per log.
 * Children arrive by two paths. LoadChildren fetches a six-slot index for this host only, removes
 * log nodes that are no longer listed, then adds the listed logs. Expand instead looks up the
 * host's upper-cased name in a repository-wide index that has already been fetched. Created and
 * deleted events change single children and ignore other providers, while the menu and delete flow
 * hand the host to the main view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class LogRepositoryHostViewModel : HostViewModel, IDeletable, IHostViewModel
    {
        public DataProviderViewModel DataProviderVM { get; private set; }

        /// <summary>
        /// When this is null, All, or a type with no case of its own (CSV, W3C), Expand and
        /// LoadChildren load all six slots; otherwise they load only that type's slot.
        /// </summary>
        private LogTypes? LogType;
        /// <summary>
        /// The fetched host index must have exactly this many slots, one per log type, or loading
        /// stops.
        /// </summary>
        private readonly int INDEX_COUNT = 6;

        public LogRepositoryHostViewModel(TreeNodeViewModel parent, DataProviderViewModel dataProviderVM,
            LogTypes? logType, HostModel model, List<string> logNames = null)
            : base(parent, model, false)
        {
            DataProviderVM = dataProviderVM;
            LogType = logType;
            ImplementsRename = true;
            // Seeding needs both a log type and names; the names are added in the default string
            // comparer's order.
            if (logType != null && logNames != null)
            {
                foreach (string logName in logNames.OrderBy((i) => i))
                    AddChild(new LogRepositoryLogViewModel(this, (LogTypes)logType, model, logName));
            }
        }

        public override uint Id
        {
            // The node reports the host model's Id.
            get { return HostModel.Id; }
        }

        /// <summary>
        /// Fills children from an index that has already been fetched; the array must follow the
        /// same six-slot order as LoadChildren. A type with a case loads its slot and returns, and
        /// anything else falls through to all six.
        /// </summary>
        public void Expand(LogIndexModel[] models)
        {
            switch (LogType)
            {
                case LogTypes.EventLog:
                    LoadChildrenEx(models[0], LogTypes.EventLog);
                    return;
                case LogTypes.Syslog:
                    LoadChildrenEx(models[1], LogTypes.Syslog);
                    return;
                case LogTypes.TextLog:
                    LoadChildrenEx(models[2], LogTypes.TextLog);
                    return;
                case LogTypes.GraphAuditLog:
                    LoadChildrenEx(models[3], LogTypes.GraphAuditLog);
                    return;
                case LogTypes.SnmpTrap:
                    LoadChildrenEx(models[4], LogTypes.SnmpTrap);
                    return;
                case LogTypes.Monitor:
                    LoadChildrenEx(models[5], LogTypes.Monitor);
                    return;
            }

            LoadChildrenEx(models[0], LogTypes.EventLog);
            LoadChildrenEx(models[1], LogTypes.Syslog);
            LoadChildrenEx(models[2], LogTypes.TextLog);
            LoadChildrenEx(models[3], LogTypes.GraphAuditLog);
            LoadChildrenEx(models[4], LogTypes.SnmpTrap);
            LoadChildrenEx(models[5], LogTypes.Monitor);
        }

        protected override async Task LoadChildren()
        {
            LogIndexModel[] models = await MainViewModel.Instance.GetHostLogIndex(DataProviderVM.Id, HostModel);
            // A null or wrongly sized result returns at once and leaves the children as they are.
            if (models == null || models.Length != INDEX_COUNT)
                return;
            // Stale log nodes go first, so a log that is gone from the server disappears on
            // reload; the logs that remain are not re-added, because AddChild skips duplicates.
            RemoveChildren(models);

            switch (LogType)
            {
                case LogTypes.EventLog:
                    LoadChildren(models[0], LogTypes.EventLog);
                    return;
                case LogTypes.Syslog:
                    LoadChildren(models[1], LogTypes.Syslog);
                    return;
                case LogTypes.TextLog:
                    LoadChildren(models[2], LogTypes.TextLog);
                    return;
                case LogTypes.GraphAuditLog:
                    LoadChildren(models[3], LogTypes.GraphAuditLog);
                    return;
                case LogTypes.SnmpTrap:
                    LoadChildren(models[4], LogTypes.SnmpTrap);
                    return;
                case LogTypes.Monitor:
                    LoadChildren(models[5], LogTypes.Monitor);
                    return;
            }

            LoadChildren(models[0], LogTypes.EventLog);
            LoadChildren(models[1], LogTypes.Syslog);
            LoadChildren(models[2], LogTypes.TextLog);
            LoadChildren(models[3], LogTypes.GraphAuditLog);
            LoadChildren(models[4], LogTypes.SnmpTrap);
            LoadChildren(models[5], LogTypes.Monitor);
        }

        private void LoadChildren(LogIndexModel model, LogTypes logType)
        {
            RemoveLoadingViewModel();
            foreach (KeyValuePair<string, List<string>> pair in model.Index)
            {
                foreach (string logName in pair.Value)
                    AddChild(logType, logName);
                // The loop ends after its first entry, so only the first key's log names are
                // added; an empty index adds nothing.
                break;
            }
            Children.Sort((a, b) => string.Compare(a.Text, b.Text));
        }

        private void LoadChildrenEx(LogIndexModel model, LogTypes logType)
        {
            RemoveLoadingViewModel();
            // Keys are looked up in upper case. A host named "web01" finds the key "WEB01", but a
            // key stored in mixed case is not found.
            string key = Model.Name.ToUpper();
            if (model.Index.ContainsKey(key))
            {
                foreach (string logName in model.Index[key])
                    AddChild(logType, logName);
                // Sorting runs only when this host had an entry in the index.
                Children.Sort((a, b) => string.Compare(a.Text, b.Text));
            }
        }

        public void OnChildCreatedEvent(LogRepositoryLogModel logModel)
        {
            // Events carry their provider's Id, and events from any other provider leave this node
            // unchanged.
            if (logModel.DataProviderId != DataProviderVM.Id)
                return;
            AddChild(logModel.LogType, logModel.Log, true);
        }

        public void OnChildDeletedEvent(LogRepositoryLogModel logModel)
        {
            if (logModel.DataProviderId != DataProviderVM.Id)
                return;

            // Created lazily, so an event that matches no child allocates nothing.
            List<LogRepositoryLogViewModel> itemsToRemove = null;

            foreach (TreeNodeViewModel vm in Children)
            {
                LogRepositoryLogViewModel logVM = vm as LogRepositoryLogViewModel;
                if (logVM != null)
                {
                    if (logVM.LogType == logModel.LogType && IsLogValid(logModel.Log, logModel.LogType, logVM))
                    {
                        if (itemsToRemove == null)
                            itemsToRemove = new List<LogRepositoryLogViewModel>();
                        itemsToRemove.Add(logVM);
                        // At most one matching child is removed per event.
                        break;
                    }
                }
            }
            if (itemsToRemove != null)
            {
                foreach (LogRepositoryLogViewModel logVM in itemsToRemove)
                    RemoveChild(logVM);

                // Under the all-hosts group, a host left with no logs removes itself; elsewhere an
                // empty host node stays.
                if (Children.Count == 0 && this.FindAncestor<LogRepositoryAllHostsGroupViewModel>() != null)
                    Remove();
            }
        }

        /// <summary>
        /// Checks each log child against the index slot for its type and queues it when no entry
        /// there names it. The queued nodes are removed after the loop, so Children does not change
        /// while it is being enumerated.
        /// </summary>
        private void RemoveChildren(LogIndexModel[] models)
        {
            List<LogRepositoryLogViewModel> itemsToRemove = new List<LogRepositoryLogViewModel>();

            foreach (TreeNodeViewModel vm in Children)
            {
                LogRepositoryLogViewModel logVM = vm as LogRepositoryLogViewModel;
                if (logVM != null)
                {
                    switch (logVM.LogType)
                    {
                        case LogTypes.EventLog:
                            RemoveChildren(models[0], logVM.LogType, logVM, itemsToRemove);
                            break;
                        case LogTypes.Syslog:
                            RemoveChildren(models[1], logVM.LogType, logVM, itemsToRemove);
                            break;
                        // W3C and CSV children are checked against the text-log slot, the slot
                        // they share on load.
                        case LogTypes.W3C:
                        case LogTypes.CSV:
                        case LogTypes.TextLog:
                            RemoveChildren(models[2], logVM.LogType, logVM, itemsToRemove);
                            break;
                        case LogTypes.GraphAuditLog:
                            RemoveChildren(models[3], logVM.LogType, logVM, itemsToRemove);
                            break;
                        case LogTypes.SnmpTrap:
                            RemoveChildren(models[4], logVM.LogType, logVM, itemsToRemove);
                            break;
                        // Monitor children, and any other type, are kept without a check.
                        default:
                            continue;
                    }
                }
            }
            foreach (LogRepositoryLogViewModel logVM in itemsToRemove)
                RemoveChild(logVM);
        }

        private void RemoveChildren(LogIndexModel model, LogTypes logType, LogRepositoryLogViewModel existingVM,
            List<LogRepositoryLogViewModel> itemsToRemove)
        {
            if (!IsLogValid(model, logType, existingVM))
                itemsToRemove.Add(existingVM);
        }

        /// <summary>
        /// Scans the log names of every entry; the child is valid as soon as one of them passes the
        /// name check below.
        /// </summary>
        private bool IsLogValid(LogIndexModel model, LogTypes logType, LogRepositoryLogViewModel existingVM)
        {
            foreach (KeyValuePair<string, List<string>> pair in model.Index)
            {
                foreach (string log in pair.Value)
                {
                    if (IsLogValid(log, logType, existingVM))
                        return true;
                }
            }
            return false;
        }

        private bool IsLogValid(string log, LogTypes logType, LogRepositoryLogViewModel existingVM)
        {
            // A match needs the same provider, the same type, and a Key equal to the index name;
            // the display text is not compared.
            if (existingVM.DataProviderModel.Id == DataProviderVM.Id && existingVM.LogType == logType && existingVM.Key == log)
                return true;
            return false;
        }

        /// <summary>
        /// Monitor logs are resolved as templates by name and are skipped when no template matches;
        /// other types use the name directly. A child with the same type and display text is not
        /// added a second time.
        /// </summary>
        public void AddChild(LogTypes logType, string logName, bool sort = false)
        {
            if (logType == LogTypes.Monitor)
            {
                TemplateModel templateModel = MainViewModel.Instance.TemplateVMs.GetObjectModel(logName);
                if (templateModel != null)
                {
                    LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, logType, HostModel, templateModel);
                    if (!Contains(logType, logVM.Text))
                        AddChild(logVM, sort);
                }
            }
            else
            {
                LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, logType, HostModel, logName);
                if (!Contains(logType, logVM.Text))
                    AddChild(logVM, sort);
            }
        }

        private bool Contains(LogTypes logType, string logName)
        {
            foreach (TreeNodeViewModel vm in Children)
            {
                LogRepositoryLogViewModel logVM = vm as LogRepositoryLogViewModel;
                // The child's host Id must also equal this host's, not just its type and text.
                if (logVM != null && logVM.HostModel.Id == HostModel.Id && logVM.LogType == logType && logVM.Text == logName)
                    return true;
            }
            return false;
        }

        #region ICommands

        public override bool MenuItemVisibility
        {
            get { return true; }
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            // The list is rebuilt on each read, so the Enable/Disable label and icon follow
            // HostModel.Enabled at that moment; null entries sit between the item groups.
            get
            {
                return new ObservableCollection<MenuItemModel>()
                {
                    new MenuItemModel(Resources.MENU_ITEM_HOST_PROPERTIES, "VectorPencilMenuItemStyle", new AsyncCommand(Properties)),
                    null,
                    new MenuItemModel(Resources.MENU_ITEM_MERGE, "MergeMenuStyle", new Command(Merge), Resources.MENU_ITEM_MERGE_SHORTCUT),
                    null,
                    new MenuItemModel(HostModel.Enabled ? Resources.MENU_ITEM_DISABLE : Resources.MENU_ITEM_ENABLE,
                    HostModel.Enabled ? "VectorStopMenuItemStyle" : "VectorPlayMenuItemStyle", new AsyncCommand(EnableDisable)),
                    null,
                    new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle",
                    new AsyncCommand(DeletePrompt), Resources.MENU_ITEM_DELETE_SHORTCUT),
                    new MenuItemModel(Resources.MENU_ITEM_RENAME, "VectorTextBoxMenuItemStyle", RenameCommand, Resources.MENU_ITEM_RENAME_SHORTCUT)
                };
            }
        }

        private Task Properties()
        {
            return MainViewModel.Instance.ViewDoc(HostModel);
        }

        #endregion

        #region Delete

        public override async Task DeletePrompt()
        {
            await MainViewModel.Instance.DeletePrompt(this);
        }

        public override async Task Delete(BaseViewModel baseVM)
        {
            // Every log child is listed in the confirmation text, and this host's logs are deleted
            // only if the user agrees.
            List<LogRepositoryLogViewModel> logVMs = new List<LogRepositoryLogViewModel>();

            foreach (TreeNodeViewModel vm in Children)
            {
                LogRepositoryLogViewModel logVM = vm as LogRepositoryLogViewModel;
                if (logVM != null)
                    logVMs.Add(logVM);
            }

            if (Commands.AskQuestion(Resources.DELETE_CONFIRM + "\r\n\r\n" + StringUtil.ToListString(logVMs)))
                await MainViewModel.Instance.DeleteHostLogs(this);
        }

        #endregion

        public override string ToString()
        {
            return HostModel.ToString();
        }
    }
}
