/*
 * Wraps one report model as a tree node and routes every user action on it (save, delete, execute,
 * assign, unassign, enable or disable) to the shared MainViewModel instance. When the node sits
 * under the reports tree, LoadChildren and AddChild fill it with host-group and host children,
 * keeping the shared HostVMs registry in step with each child they add or remove. Status pushes
 * arrive through OnReportRunningStateUpdated or OnStateUpdated and go through the State setter.
 * That setter raises change notices for ImageStyle and Opacity, so the icon follows the monitor
 * state. The context menu is rebuilt on every read from the current state, root tree and enabled
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Data;
namespace ServerManagerLibrary
{
    public class ReportViewModel : BaseExecutableViewModel<ReportModel>, IObjectViewModel, INotifyPropertyChanged, IDeletable, IExecutable, IKeyParameters, IExecutableViewModel, IUnassignViewModel
    {
        /// <summary>
        /// Read straight from ReportFactory, so every report node sees the same list of types.
        /// </summary>
        public static PolymorphicType<ReportTypes>[] AvailableTypes { get { return ReportFactory.AvailableTypes; } }

        /// <summary>
        /// Each read of either expression-bodied property builds a new command object.
        /// </summary>
        public ICommand ViewReportCommand => new Command(ViewReport);
        public ICommand ExecuteVerboseCommand => new AsyncCommand(ExecuteVerbose);

        #region Construction
        /// <summary>
        /// Leaves Model unset, so a derived class must call Initialize before using any member that
        /// reads Model.
        /// </summary>
        protected ReportViewModel(TreeNodeViewModel parent, bool isLastNode = false) : base(parent, isLastNode) { }

        public ReportViewModel(TreeNodeViewModel parent, ReportModel model, bool isLastNode = false) : base(parent, isLastNode)
        {
            Initialize(model);
        }

        /// <summary>
        /// Sets the fields that all other members read, Model first, because ImageStyle, Text and
        /// the commands depend on it.
        /// </summary>
        protected void Initialize(ReportModel model)
        {
            Model = model;
            ImageStyle = "ReportTreeNodeStyle";
            ImplementsRename = true;
            ExecuteCommand = new AsyncCommand(Execute);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The result depends only on Id: 1048576 gives true, while 1048575 and anything smaller
        /// give false.
        /// </summary>
        public bool IsTemp { get { return Id > 1048575u; } }
        /// <summary>
        /// Returns a one-element array holding the model's Id.
        /// </summary>
        public uint[] GetKeyParameters() { return new uint[] { Model.Id }; }
        public string Label { get { return Resources.REPORT; } }
        public string EnableDisableTitle { get { return Resources.MENU_ITEM_ENABLE_DISABLE + " " + Name; } }
        public ReportTypes Type { get { return Model.Type; } }

        /// <summary>
        /// The model's Enabled flag is checked before the state, so a disabled report shows the
        /// disabled style even if, for example, State is Error.
        /// </summary>
        public override string ImageStyle
        {
            get
            {
                if (!Model.Enabled) return "ReportTreeNodeDisabledStyle";
                switch (state)
                {
                    case ResultState.Disabled: return "ReportTreeNodeDisabledStyle";
                    case ResultState.Initialized:
                    case ResultState.OK:
                    case ResultState.Cancelled: return "ReportTreeNodeStyle";
                    case ResultState.Warning: return "NoticeTreeNodeStyle";
                    // Critical and Idle share one style. Any enum value not listed falls through
                    // to the normal report style.
                    case ResultState.Critical:
                    case ResultState.Idle: return "CriticalTreeNodeStyle";
                    case ResultState.Error: return "ErrorTreeNodeStyle";
                    default: return "ReportTreeNodeStyle";
                }
            }
        }

        /// <summary>
        /// A report not yet saved shows a placeholder caption instead of its name.
        /// </summary>
        public override string Text { get { return Model.IsNew ? Resources.NEW_REPORT : Model.Name; } }
        public string DetailTitle { get { return Name; } }
        /// <summary>
        /// Falls back to a fixed description when TypeModel or its Description is null.
        /// </summary>
        public string DetailSubTitle { get { return Model.TypeModel?.Description ?? Resources.NEWABLE_OBJECT_REPORT_DESC; } }
        #endregion

        #region CRUD
        public async Task Save(bool validate = true)
        {
            // With validate set to false the check is skipped. A failed check throws before
            // anything is sent to UpdateModel.
            if (validate && !Validate()) throw new Exception(Resources.VALIDATION_ERRORS);
            await MainViewModel.Instance.UpdateModel(Model);
        }

        public async Task DeletePrompt()
        {
            await MainViewModel.Instance.DeletePrompt(this);
        }

        public async Task Delete(BaseViewModel baseVM)
        {
            // Which action runs depends on who asks. The node itself deletes the model, a host
            // parent only unassigns from that host, and a host-group parent only unassigns from
            // that group. Any other caller does nothing.
            if (baseVM == this)
                await MainViewModel.Instance.DeleteModel(Model);
            else if (baseVM is HostViewModel hvm)
                await MainViewModel.Instance.UnassignReportFromHost(hvm, this);
            else if (baseVM is HostGroupViewModel hgvm)
                await MainViewModel.Instance.UnassignReportFromHostGroup(this, hgvm);
        }
        #endregion

        #region Views
        public override void ViewDetail()
        {
            MainViewModel.Instance.ViewDoc(this);
        }
        #endregion
        #region Child Management
        /// <summary>
        /// Refreshes the children: it adds group and host assignments under the reports tree, drops
        /// host children missing from the server's list, then adds or updates host children from
        /// that list.
        /// </summary>
        protected override async Task LoadChildren()
        {
            try
            {
                // A last node never gets children, and it returns here without touching the
                // loading placeholder.
                if (IsLastNode) return;
                if (Parent == null || !Parent.DisplayChildren)
                {
                    // With no parent, or a parent that is not showing children, the placeholder is
                    // cleared and the server fetch is skipped.
                    RemoveLoadingViewModel();
                    return;
                }

                // Assigned groups and hosts are filled in only when the node lies under the
                // reports tree.
                if (FindAncestor<ReportsViewModel>() != null)
                {
                    PopulateGroups(MainViewModel.Instance.GetReportHostGroups(this), MainViewModel.Instance.HostVMs);
                    PopulateObjects(MainViewModel.Instance.GetReportHosts(this), MainViewModel.Instance.HostVMs, false);
                }
                SortChildren();

                var sort = false;
                var models = await MainViewModel.Instance.GetModels(this);
                // Removals are collected first and applied after the loop, because changing
                // Children while enumerating it would throw.
                List<HostViewModel> childrenToRemove = null;
                foreach (var child in Children)
                {
                    var rvm = child as HostViewModel;
                    // Contains only matches host models, so a host child missing from the server's
                    // list fails the check and is removed here.
                    if (rvm != null && !Contains(rvm, models))
                    {
                        if (childrenToRemove == null) childrenToRemove = new List<HostViewModel>();
                        childrenToRemove.Add(rvm);
                    }
                }

                if (childrenToRemove != null)
                {
                    foreach (var rvm in childrenToRemove)
                    {
                        // Each stale host is removed from the shared HostVMs registry as well as
                        // from this node, so the two stay in step.
                        MainViewModel.Instance.HostVMs.RemoveObjectViewModel(rvm);
                        RemoveChild(rvm);
                    }
                }

                foreach (var model in models)
                {
                    // Host entries are ignored when the tree root is the hosts tree. Null entries
                    // and other node types are skipped.
                    if (model != null && model.Type == NodeTypes.host && !(Root is HostsViewModel))
                    {
                        // An existing child is reused. A new one is created only when HostVMs
                        // knows the host id, and unknown ids are skipped silently.
                        var hvm = GetChild<HostViewModel>(model.Id);
                        if (hvm == null)
                        {
                            var hm = MainViewModel.Instance.HostVMs.GetObjectModel(model.Id);
                            if (hm != null)
                            {
                                hvm = new HostViewModel(this, hm);
                                AddChild(hvm, false);
                                MainViewModel.Instance.HostVMs.AddObjectViewModel(hvm);
                                sort = true;
                            }
                        }

                        if (hvm != null)
                        {
                            // Status fields are copied on every refresh, whether or not the child
                            // was just created.
                            hvm.MonitorState = model.State;
                            hvm.Tooltip = model.Message;
                            hvm.IsRunning = model.IsRunning;
                        }
                    }
                }

                RemoveLoadingViewModel();
                // Sorting runs once after all additions, and only if at least one child was added.
                if (sort) SortChildren();
            }
            catch (Exception ex) { Commands.DisplayException(ex); }
        }

        /// <summary>
        /// Matches only when the view model is a host and the node model is a host with the same
        /// Id. Null entries never match, so an empty array gives false.
        /// </summary>
        protected override bool Contains(TreeNodeViewModel vm, NodeModel[] nodeModels)
        {
            foreach (var nodeModel in nodeModels)
                if (vm is HostViewModel && nodeModel != null && nodeModel.Type == NodeTypes.host && nodeModel.Id == vm.Id) return true;
            return false;
        }

        /// <summary>
        /// Node types other than hostGroup and host are ignored.
        /// </summary>
        public void AddChild(NodeModel nodeModel)
        {
            switch (nodeModel.Type)
            {
                case NodeTypes.hostGroup:
                    var gm = MainViewModel.Instance.HostVMs.GetGroupModel(nodeModel.Id);
                    // Skips group ids unknown to HostVMs and groups already present, so repeated
                    // calls add no duplicates.
                    if (gm != null && !Contains(gm))
                    {
                        var gvm = new HostGroupViewModel(this, gm);
                        MainViewModel.Instance.HostVMs.AddGroupViewModel(gvm);
                        AddChild(gvm, false);
                    }
                    break;
                case NodeTypes.host:
                    // Hosts are not added when this report sits under a host or host group, or in
                    // the hosts tree.
                    if (Parent is HostViewModel || Parent is HostGroupViewModel || Root is HostsViewModel) return;
                    var hm = MainViewModel.Instance.HostVMs.GetObjectModel(nodeModel.Id);
                    if (hm != null && !this.Contains(hm))
                    {
                        var hvm = new HostViewModel(this, hm, true);
                        MainViewModel.Instance.HostVMs.AddObjectViewModel(hvm);
                        AddChild(hvm, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Removes the first child whose id matches the node model, then stops. If nothing matches,
        /// nothing changes.
        /// </summary>
        public void DeleteChild(NodeModel nodeModel)
        {
            foreach (var child in Children)
            {
                switch (nodeModel.Type)
                {
                    case NodeTypes.hostGroup:
                        var hgvm = child as HostGroupViewModel;
                        if (hgvm != null && nodeModel.Id == hgvm.Id)
                        {
                            MainViewModel.Instance.HostVMs.RemoveGroupViewModel(hgvm);
                            RemoveChild(child);
                            return;
                        }

                        // A hostGroup id is also compared against a HostsViewModel child, and that
                        // child is removed through the group registry too.
                        var hvm = child as HostsViewModel;
                        if (hvm != null && nodeModel.Id == hvm.Id)
                        {
                            MainViewModel.Instance.HostVMs.RemoveGroupViewModel(hvm);
                            RemoveChild(child);
                            return;
                        }
                        break;
                    case NodeTypes.host:
                        var hm = child as HostViewModel;
                        // Hosts are matched on the wrapped model's Id, not on the view model's Id.
                        if (hm != null && nodeModel.Id == hm.Model.Id)
                        {
                            MainViewModel.Instance.HostVMs.RemoveObjectViewModel(hm);
                            RemoveChild(child);
                            return;
                        }
                        break;
                }
            }
        }
        #endregion
        public override bool MenuItemVisibility => true;

        /// <summary>
        /// The list is rebuilt on every read. The null entries sit between groups of items.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                var menuItems = new List<MenuItemModel>
                 {
                        new MenuItemModel(Resources.MENU_ITEM_VIEW_REPORT, null, ViewReportCommand),
                        new MenuItemModel(Resources.MENU_ITEM_HISTORY, "VectorExploreMenuItemStyle", new Command(Properties)),
                        new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties)), null
                 };

                // Relies on the order of the ResultState enum, so the Clear item appears only for
                // states that come after OK.
                if (State > ResultState.OK)
                {
                    menuItems.Add(new MenuItemModel($"{Resources.CLEAR} {State}", null, new AsyncCommand(ClearAlert)));
                    menuItems.Add(null);
                }

                menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE, "VectorRefreshMenuItemStyle", ExecuteCommand));
                menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_VERBOSE, "VectorRefreshMenuItemStyle", ExecuteVerboseCommand));

                // Assign and Unassign are offered only when the root is the hosts tree or the
                // reports tree.
                if (Root is HostsViewModel || Root is ReportsViewModel)
                {
                    menuItems.Add(null);
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_ASSIGN, "VectorPlusBoxOutlineMenuItemStyle", new Command(Assign)));
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN, "VectorMinusBoxOutlineMenuItemStyle", new AsyncCommand(UnassignPrompt)));
                }

                menuItems.Add(null);
                menuItems.Add(new MenuItemModel(Enabled ? Resources.MENU_ITEM_DISABLE : Resources.MENU_ITEM_ENABLE,
                                                Enabled ? "VectorStopMenuItemStyle" : "VectorPlayMenuItemStyle", new AsyncCommand(EnableDisable)));
                menuItems.Add(null);

                menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", CopyCommand, Resources.MENU_ITEM_COPY_SHORTCUT));
                // Paste and Link appear only when the delegate is set and returns true for this
                // report.
                if (Commands.ShowReportPasteCommand != null && Commands.ShowReportPasteCommand(this))
                {
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand, Resources.MENU_ITEM_PASTE_SHORTCUT));
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand, Resources.MENU_ITEM_LINK_SHORTCUT));
                }
                menuItems.Add(null);

                menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_EXPORT, "ExportMenuItemStyle", new Command(Export)));
                menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", new AsyncCommand(DeletePrompt), Resources.MENU_ITEM_DELETE_SHORTCUT));
                menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_RENAME, "VectorTextBoxMenuItemStyle", RenameCommand, Resources.MENU_ITEM_RENAME_SHORTCUT));
                menuItems.Add(null);

                menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_RESET_STATE, null, ResetStateCommand));

                return new ObservableCollection<MenuItemModel>(menuItems);
            }
        }

        /// <summary>
        /// Builds a copy with Enabled flipped. Only enabling sends that copy through UpdateModel;
        /// disabling passes this view model to EnableDisable and leaves the copy unused.
        /// </summary>
        private async Task EnableDisable()
        {
            var newModel = new ReportModel(Model) { Enabled = !Enabled };
            if (newModel.Enabled) await MainViewModel.Instance.UpdateModel(newModel);
            else MainViewModel.Instance.EnableDisable(this);
        }

        protected override ReportModel CopyModel() { return new ReportModel(Model); }

        public virtual void ViewReport(object sender)
        {
            MainViewModel.Instance.ViewReport(this, false);
        }

        public void Properties(object sender)
        {
            MainViewModel.Instance.ViewDoc(this);
        }

        public async Task Execute()
        {
            await MainViewModel.Instance.Execute(this);
        }

        public async Task ExecuteVerbose()
        {
            // The document is opened before execution starts, so it is already showing while the
            // run proceeds.
            MainViewModel.Instance.ViewDoc(this);
            await Execute();
        }

        public async Task Cancel()
        {
            await MainViewModel.Instance.Cancel(this);
        }

        public void Assign(object sender)
        {
            try { Commands.AssignHostsToReport(this); }
            catch (Exception ex) { Commands.DisplayException(ex); }
        }

        public async Task Unassign()
        {
            // The action depends on the parent type. Under a report group or the reports root the
            // report leaves the group; under a host it is unassigned from that host; under a host
            // group or the hosts root it is unassigned from that group, with the parent cast to
            // GroupViewModel. Any other parent does nothing.
            if (Parent is ReportsViewModel || Parent is ReportGroupViewModel)
                await MainViewModel.Instance.UnassignObjectFromGroup(this);
            else
            {
                var pvm = Parent as HostViewModel;
                if (pvm != null) await MainViewModel.Instance.UnassignReportFromHost(pvm, this);
                else if (Parent is HostsViewModel || Parent is HostGroupViewModel)
                    await MainViewModel.Instance.UnassignReportFromHostGroup(this, (GroupViewModel)Parent);
            }
        }

        private async Task UnassignPrompt()
        {
            await MainViewModel.Instance.Unassign(this);
        }

        public async Task UnassignAll()
        {
            await MainViewModel.Instance.UnassignAll(this);
        }

        private async Task ClearAlert()
        {
            await MainViewModel.Instance.ClearAlert(this);
        }

        public void OnReportRunningStateUpdated(uint reportId, MonitorStatusModel status)
        {
            // Updates for other report ids are ignored. IsRunning, State and Tooltip change
            // together for the matching id.
            if (Model.Id == reportId)
            {
                IsRunning = status.IsRunning;
                State = status.State;
                Tooltip = status.Message;
            }
        }

        public ResultState State
        {
            get => state;
            set
            {
                // Setting the same value raises no notifications.
                if (state != value)
                {
                    state = value;
                    NotifyPropertyChanged(nameof(ImageStyle));
                    NotifyPropertyChanged(nameof(Opacity));
                }
            }
        }

        public void OnStateUpdated(ResultState state, string message)
        {
            State = state;
            Tooltip = message;
        }

        public override bool IsParentValid()
        {
            if (Parent != null)
            {
                // Under an action, filter or schedule parent, the node is valid only if the model
                // references that parent's model. Any other parent, or none, counts as valid.
                if (Parent is ActionViewModel avm) return Model.References(avm.Model);
                if (Parent is FilterViewModel fvm) return Model.References(fvm.Model);
                if (Parent is ScheduleViewModel svm) return Model.References(svm.Model);
            }
            return true;
        }
    }
}
