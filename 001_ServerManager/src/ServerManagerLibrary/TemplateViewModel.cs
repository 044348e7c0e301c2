/*
 * Presents a server-manager template as a tree node in one of two roles: a plain template when
 * MonitorModel is null, or a monitor (a template paired with a host) when it is set. Child nodes
 * are built lazily in LoadChildren. For a monitor they come from result models and depend on the
 * template's type model. For a template in the templates tree they are host nodes kept in step
 * with node models fetched from MainViewModel. Later changes arrive through AddChild/DeleteChild
 * for single nodes and through OnMonitorRunningStateUpdated for status, which reconciles children
 * with the newest results. Most commands, such as saving, deleting, executing and assigning, are
 * handed to MainViewModel.Instance, and context menus are rebuilt on every read.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Tree node for a template or for a template-on-host monitor; the role is decided only by
    /// whether MonitorModel is non-null, and most members branch on IsMonitor.
    /// </summary>
    public class TemplateViewModel : BaseExecutableViewModel<TemplateModel>, IObjectViewModel, INotifyPropertyChanged, IDeletable, IMonitorViewModel, IExecutable, IKeyParameters, IExecutableViewModel, IUnassignViewModel
    {
        /// <summary>
        /// Pairs a host with this template; a non-null value makes IsMonitor true and is required
        /// by Host, DetailTitle, LoadChildren's monitor branch and OnStateUpdated.
        /// </summary>
        public MonitorModel MonitorModel { get; set; }

        /// <summary>
        /// Backing field for Status; cleared in Dispose together with MonitorModel.
        /// </summary>
        MonitorStatusModel status;

        public delegate void HostViewModelDelegate(HostViewModel hostVM);

        /// <summary>
        /// Raised by AddChild(NodeModel) after a host child has been created, registered and
        /// inserted.
        /// </summary>
        public event HostViewModelDelegate OnChildAdded;
        /// <summary>
        /// Raised by DeleteChild after a host child has been closed and removed.
        /// </summary>
        public event HostViewModelDelegate OnChildDeleted;

        /// <summary>
        /// Plain-template constructor; MonitorModel stays null, so IsMonitor is false.
        /// </summary>
        public TemplateViewModel(TreeNodeViewModel parent, TemplateModel model, bool isLastNode = false) : base(parent, isLastNode)
        {
            Initialize(model);
        }

        /// <summary>
        /// Monitor constructor: the template comes from the monitor model, and the node starts as a
        /// non-leaf.
        /// </summary>
        public TemplateViewModel(TreeNodeViewModel parent, MonitorModel model) : base(parent, false)
        {
            Initialize(model.Template);
            MonitorModel = model;

            // For these three log template types IsLastNode is forced false again so LoadChildren
            // does not return early and log children can be built.
            if (Model.Type == TemplateTypes.LogConsolidation || Model.Type == TemplateTypes.LogUpdateMonitoring || Model.Type == TemplateTypes.LogRetention)
                IsLastNode = false;
        }

        /// <summary>
        /// References are dropped before the base dispose; after this IsMonitor reads false.
        /// </summary>
        public override void Dispose()
        {
            MonitorModel = null;
            status = null;

            base.Dispose();
        }

        void Initialize(TemplateModel model)
        {
            Model = model;
            // Every template node allows renaming; RenameCommand in the menu relies on it.
            ImplementsRename = true;
        }

        public HostViewModel AssignToHostAfterInitialization { get; set; }

        /// <summary>
        /// Message is the confirmation resource, a blank line, then the template's ToString().
        /// </summary>
        public override string GetConfirmDeleteMessage()
        {
            return String.Format("{0}\r\n\r\n{1}", Resources.DELETE_TEMPLATE_CONFIRM, Template);
        }

        #region Overriden Properties
        /// <summary>
        /// Monitors are keyed by host and template, e.g. host 5 and template 12 give {5, 12}; a
        /// plain template with Id 12 gives {12}.
        /// </summary>
        public uint[] GetKeyParameters()
        {
            if (IsMonitor)
                return new uint[] { Host.Id, Template.Id };
            else
                return new uint[] { Model.Id };
        }

        public string Label
        {
            get { return Resources.TEMPLATE; }
        }

        public override string ImageStyle
        {
            get
            {
                // A disabled model always shows the disabled style, whatever the result state.
                if (!Model.Enabled)
                {
                    return "TemplateTreeNodeDisabledStyle";
                }
                // Critical and Idle share the critical style; unlisted states fall back to the
                // normal template style.
                switch (state)
                {
                    case ResultState.Disabled:
                        return "TemplateTreeNodeDisabledStyle";
                    case ResultState.Initialized:
                    case ResultState.OK:
                    case ResultState.Cancelled:
                        return "TemplateTreeNodeStyle";
                    case ResultState.Warning:
                        return "NoticeTreeNodeStyle";
                    case ResultState.Critical:
                    case ResultState.Idle:
                        return "CriticalTreeNodeStyle";
                    case ResultState.Error:
                        return "ErrorTreeNodeStyle";
                    default:
                        return "TemplateTreeNodeStyle";
                }
            }
        }

        public override string Text
        {
            get
            {
                // A monitor listed under the templates tree shows its host's name, since the
                // parent already names the template.
                if (Model.IsNew)
                    return Resources.NEW_TEMPLATE;
                else if (MonitorModel != null && IsTemplateMonitor)
                    return MonitorModel.Host.ToString();
                else
                    return base.Text;
            }
        }

        public override string Tooltip
        {
            get
            {
                string tooltip;
                // Precedence: the execution-disabled message first, then the current status
                // message, then the base tooltip.
                if (!Model.ExecutionEnabledModel.Enabled)
                {
                    tooltip = Model.ExecutionEnabledModel.GetDisabledMessage();
                }
                else if (Status != null)
                {
                    tooltip = Status.Message;
                }
                else
                {
                    tooltip = base.Tooltip;
                }

                // Trimming then nulling means a whitespace-only text such as "  " becomes "" and
                // is returned as null, so no empty tooltip appears.
                tooltip = tooltip?.Trim();
                if (String.IsNullOrEmpty(tooltip))
                    return null;
                return tooltip;
            }
        }
        #endregion

        #region Properties

        public string EnableDisableTitle
        {
            get { return Resources.MENU_ITEM_ENABLE_DISABLE + " " + Name; }
        }

        public TemplateTypes Type
        {
            get { return Model.Type; }
        }

        public int TypeId
        {
            get { return Model.TypeId; }
        }

        public TemplateSubTypes TemplateSubType
        {
            // Falls back to None when the model has no type model.
            get { return Model.TypeModel?.SubType ?? TemplateSubTypes.None; }
        }

        public string PropertiesTitle
        {
            get
            {
                // A positive Id selects the properties title; Id 0 or less gets the plain template
                // label.
                if (Id > 0)
                    return Resources.TEMPLATE_PROPERTIES_TITLE;
                else
                    return Resources.TEMPLATE;
            }
        }

        public string DetailTitle
        {
            get
            {
                // Monitors use MonitorModel.ToString(); plain templates use the name.
                if (IsMonitor)
                    return MonitorModel.ToString();
                else
                    return Name;
            }
        }

        public string DetailSubTitle
        {
            // Uses the generic template description when no type model is set.
            get { return Model.TypeModel?.Description ?? Resources.NEWABLE_OBJECT_TEMPLATE_DESC; }
        }

        public string VerboseTitle
        {
            get { return Resources.VERBOSE_OUTPUT_TITLE; }
        }

        /// <summary>
        /// Walks the ancestor chain on every read, so it follows the node's current position in the
        /// tree.
        /// </summary>
        public bool IsTemplateMonitor
        {
            get { return this.FindAncestor<TemplatesViewModel>() != null; }
        }

        public bool IsHostMonitor
        {
            get { return this.FindAncestor<HostsViewModel>() != null; }
        }

        public HostModel Host
        {
            get
            {
                // Plain templates have no host, so callers must expect null here.
                if (!IsMonitor)
                    return null;

                return MonitorModel.Host;
            }
        }

        public TemplateModel Template
        {
            get { return Model; }
        }

        public bool IsMonitor
        {
            get { return MonitorModel != null; }
        }

        public bool IsMonitorWithKey
        {
            get
            {
                // When MonitorModel is null the ?. yields null and the type test fails, so plain
                // templates return false.
                if (MonitorModel?.Template.TypeModel is IKeyMonitorModel)
                    return true;

                return false;
            }
        }

        public string MonitorKey
        {
            get
            {
                // Same test as IsMonitorWithKey; returns the collection key only for key-monitor
                // type models.
                if (MonitorModel?.Template.TypeModel is IKeyMonitorModel keyMonitorModel)
                    return keyMonitorModel.CollectionKey;

                return null;
            }
        }

        #endregion

        #region Methods
        public override void Close()
        {
            // After the base close, the document view matching the role is closed: the monitor
            // document or the template properties document.
            base.Close();

            if (IsMonitor)
                MainViewModel.Instance.CloseTreeNodeItemEx<MonitorDocViewModel>(this);
            else
                MainViewModel.Instance.CloseTreeNodeItemEx<TemplatePropertiesDocViewModel>(this);
        }

        /// <summary>
        /// Builds children on expand; exceptions are shown through DisplayException and are not
        /// rethrown.
        /// </summary>
        protected override async Task LoadChildren()
        {
            try
            {
                // Leaf nodes have nothing to load.
                if (IsLastNode)
                    return;

                // With no parent, or a parent that hides children, only the loading placeholder is
                // removed.
                if (Parent == null || !Parent.DisplayChildren)
                {
                    RemoveLoadingViewModel();
                    return;
                }
                
                // sort is set whenever a child is added, so the children are sorted once at the
                // end instead of after each insert.
                bool sort = false;
                // In the templates tree, host groups are populated first, and PopulateGroups'
                // result seeds the sort flag.
                if (this.FindAncestor<TemplatesViewModel>() != null)
                    sort = PopulateGroups<HostGroupViewModel>(MainViewModel.Instance.GetTemplateHostGroups(this), MainViewModel.Instance.HostVMs);

                if (IsMonitor)
                {
                    SResultModel[] resultModels = await MainViewModel.Instance.GetResultModels(this);
                    // A null result array adds no children, though the placeholder is still
                    // removed below.
                    if (resultModels != null)
                    {
                        BaseTemplateLogCollectionModel templateLogCollectionModel;
                        // Log-collection templates turn every result into a log child whose log
                        // type comes from the collection model.
                        if ((templateLogCollectionModel = Model.TypeModel as BaseTemplateLogCollectionModel) != null)
                        {
                            foreach (SResultModel resultModel in resultModels)
                            {
                                BaseFileResultModel fileResultModel;
                                BaseKeyResultModel keyResultModel;
                                // File results are matched on key and caption together, so an
                                // existing child with both values is not duplicated.
                                if ((fileResultModel = resultModel.ResultModel as BaseFileResultModel) != null)
                                {
                                    if (GetChild<TreeNodeViewModel>(fileResultModel.Key, fileResultModel.Caption) == null)
                                    {
                                        LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, templateLogCollectionModel.LogType, MonitorModel.Host, fileResultModel.Key, fileResultModel.Caption, fileResultModel, Model);
                                        AddChild(logVM);
                                        sort = true;
                                    }
                                }
                                else if ((keyResultModel = resultModel.ResultModel as BaseKeyResultModel) != null)
                                {
                                    // Key results are matched on key alone.
                                    if (GetChild<TreeNodeViewModel>(keyResultModel.Key) == null)
                                    {
                                        LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, templateLogCollectionModel.LogType, MonitorModel.Host, keyResultModel.Key, keyResultModel.Caption, keyResultModel, Model);
                                        AddChild(logVM);
                                        sort = true;
                                    }
                                }
                                else
                                {
                                    // Results that are neither file nor key results expand into
                                    // one child per event-log base item, named by the item; the
                                    // GetChild check stops repeats when several such results
                                    // exist.
                                    IEventLogBaseModel eventLogBaseModel;
                                    if ((eventLogBaseModel = templateLogCollectionModel.TypeModel as IEventLogBaseModel) != null)
                                    {
                                        foreach (EventLogBaseItemModel baseItemModel in eventLogBaseModel.BaseItemModels)
                                        {
                                            if (GetChild<TreeNodeViewModel>(baseItemModel.Name) == null)
                                            {
                                                LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, templateLogCollectionModel.LogType, MonitorModel.Host, baseItemModel.Name, baseItemModel.Name, null, Model);
                                                AddChild(logVM);
                                                sort = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (Model.TypeModel is IDiskMonitorModel)
                        {
                            foreach (SResultModel resultModel in resultModels)
                            {
                                BaseKeyResultModel keyResultModel;
                                if ((keyResultModel = resultModel.ResultModel as BaseKeyResultModel) != null)
                                {
                                    if (GetChild<TreeNodeViewModel>(keyResultModel.Key) == null)
                                    {
                                        DiskMonitorItemTreeViewModel diskMonitorNodeVM = new DiskMonitorItemTreeViewModel(this, keyResultModel);
                                        AddChild(diskMonitorNodeVM);
                                        sort = true;
                                    }
                                }
                            }
                        }
                        else if (Model.TypeModel is IFileMonitorModel) { }
                        else if (Model.TypeModel is IDirectoryMonitorModel)
                        {
                            foreach (SResultModel resultModel in resultModels)
                            {
                                BaseFileResultModel fileResultModel;
                                if ((fileResultModel = resultModel.ResultModel as BaseFileResultModel) != null)
                                {
                                    if (GetChild<TreeNodeViewModel>(fileResultModel.Key, fileResultModel.Caption) == null)
                                    {
                                        DirectoryMonitorItemTreeViewModel directoryMonitorNodeVM = new DirectoryMonitorItemTreeViewModel(this, fileResultModel);
                                        AddChild(directoryMonitorNodeVM);
                                        sort = true;
                                    }
                                }
                            }
                        }
                        else if (Model.TypeModel is SnmpTrapConsolidationModel)
                        {
                            if (GetChild<TreeNodeViewModel>("SNMP Traps") == null)
                            {
                                LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, LogTypes.SnmpTrap, MonitorModel.Host, "SNMP Traps", null, null, Model);
                                AddChild(logVM);
                                sort = true;
                            }
                        }
                        else if (Model.TypeModel is ISecurityEventLogFilterModel)
                        {
                            if (GetChild<TreeNodeViewModel>(I18NResources.EVENT_LOG_SECURITY) == null)
                            {
                                LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, LogTypes.EventLog, MonitorModel.Host, I18NResources.EVENT_LOG_SECURITY, null, null, Model);
                                AddChild(logVM);
                                sort = true;
                            }
                        }
                    }
                }
                else if (this.FindAncestor<TemplatesViewModel>() != null)
                {
                    var nodeModels = await MainViewModel.Instance.GetModels(this);

                    // Stale hosts are collected first and removed after the loop so Children is
                    // not changed while it is enumerated.
                    List<HostViewModel> removedHostVMs = null;
                    foreach (TreeNodeViewModel child in Children)
                    {
                        HostViewModel hostVM;
                        if ((hostVM = child as HostViewModel) != null)
                        {
                            if (!Contains(hostVM, nodeModels))
                            {
                                if (removedHostVMs == null)
                                    removedHostVMs = new List<HostViewModel>();
                                removedHostVMs.Add(hostVM);
                            }
                        }
                    }
                    if (removedHostVMs != null)
                    {
                        foreach (HostViewModel hostVM in removedHostVMs)
                        {
                            // Each stale host is unregistered from the shared host list before it
                            // leaves the tree.
                            MainViewModel.Instance.HostVMs.RemoveObjectViewModel(hostVM);
                            RemoveChild(hostVM);
                        }
                    }

                    // Only host node models are used; null entries and other types are skipped.
                    foreach (NodeModel nodeModel in nodeModels)
                    {
                        if (nodeModel != null && nodeModel.Type == NodeTypes.host)
                        {
                            HostViewModel hostVM = GetChild<HostViewModel>(nodeModel.Id);
                            if (hostVM == null)
                            {
                                // Hosts unknown to the shared host list are skipped and get no
                                // child.
                                HostModel hostModel = MainViewModel.Instance.HostVMs.GetObjectModel(nodeModel.Id);
                                if (hostModel != null)
                                {
                                    // The new host child wraps a monitor model pairing that host
                                    // with this template and is registered in the shared host
                                    // list.
                                    hostVM = new HostViewModel(this, new MonitorModel(hostModel, Model));
                                    AddChild(hostVM);
                                    sort = true;
                                    MainViewModel.Instance.HostVMs.AddObjectViewModel(hostVM);
                                }
                            }
                            // State, message and running flag are copied to both new and existing
                            // host children.
                            if (hostVM != null)
                            {
                                hostVM.MonitorState = nodeModel.State;
                                hostVM.Tooltip = nodeModel.Message;
                                hostVM.IsRunning = nodeModel.IsRunning;
                            }
                        }
                    }
                }

                // The placeholder is removed only after every branch has added its children.
                RemoveLoadingViewModel();

                if (sort)
                    SortChildren();
            }
            catch (Exception e)
            {
                Commands.DisplayException.Invoke(e);
            }
        }

        /// <summary>
        /// Returns true when any non-null host node model has the host's model Id; a vm that is not
        /// a HostViewModel always gives false.
        /// </summary>
        protected override bool Contains(TreeNodeViewModel vm, NodeModel[] nodeModels)
        {
            foreach (var nodeModel in nodeModels)
            {
                HostViewModel hostVM;
                if ((hostVM = vm as HostViewModel) != null && nodeModel != null && nodeModel.Type == NodeTypes.host && nodeModel.Id == hostVM.Model.Id)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Passes the current model to MainViewModel for update; nothing else is done here.
        /// </summary>
        public async Task Save(bool validate = true)
        {
            await MainViewModel.Instance.UpdateModel(Model);
        }

        public async Task DeletePrompt()
        {
            await MainViewModel.Instance.DeletePrompt(this);
        }

        /// <summary>
        /// The three checks run independently: this node deletes the template, a host child is
        /// unassigned from the template, and a host group child is unassigned from the template.
        /// </summary>
        public async Task Delete(BaseViewModel baseVM)
        {
            if (baseVM == this)
                await MainViewModel.Instance.DeleteModel(Model);

            HostViewModel hostVM;
            if ((hostVM = baseVM as HostViewModel) != null)
                await MainViewModel.Instance.UnassignHostFromTemplate(hostVM);

            HostGroupViewModel hostGroupVM;
            if ((hostGroupVM = baseVM as HostGroupViewModel) != null)
                await MainViewModel.Instance.UnassignTemplateFromHostGroup(this, hostGroupVM);
        }

        public override void ViewDetail()
        {
            MainViewModel.Instance.ViewDoc(this);
        }

        public void Properties(object sender)
        {
            MainViewModel.Instance.ViewDoc(this);
        }

        /// <summary>
        /// Handles a single-node push; unlike LoadChildren it inserts with AddChild(vm, true) and
        /// sorts nothing. Unknown node types throw NotImplementedException.
        /// </summary>
        public void AddChild(NodeModel nodeModel)
        {
            switch (nodeModel.Type)
            {
                case NodeTypes.host:
                    // Host children are skipped when this template already sits under a host or in
                    // the hosts tree.
                    if (this.Parent is HostViewModel)
                        return;
                    if (this.Root is HostsViewModel)
                        return;

                    HostModel hostModel = MainViewModel.Instance.HostVMs.GetObjectModel(nodeModel.Id);
                    // The host must be known to the shared host list and not yet a child, so
                    // repeated notifications add it once.
                    if (hostModel != null && !Contains<HostModel, HostViewModel>(hostModel))
                    {
                        HostViewModel hostVM = new HostViewModel(this, new MonitorModel(hostModel, Model));
                        MainViewModel.Instance.HostVMs.AddObjectViewModel(hostVM);
                        AddChild(hostVM, true);

                        // Listeners hear about the host only after it is registered and inserted.
                        OnChildAdded?.Invoke(hostVM);
                    }
                    break;
                case NodeTypes.hostGroup:
                    // Host groups follow the same pattern: they are looked up in the shared list,
                    // deduplicated by Contains, registered, then inserted.
                    GroupModel groupModel = MainViewModel.Instance.HostVMs.GetGroupModel(nodeModel.Id);
                    if (groupModel != null && !Contains(groupModel))
                    {
                        HostGroupViewModel hostGroupVM = new HostGroupViewModel(this, groupModel);
                        MainViewModel.Instance.HostVMs.AddGroupViewModel(hostGroupVM);
                        AddChild(hostGroupVM, true);
                    }
                    break;

                case NodeTypes.textlog:
                    // Text logs are accepted only by a monitor whose host Id equals the node
                    // model's Id.
                    if (IsMonitor && Host.Id == nodeModel.Id && GetChild<MonitorItemViewModel>(nodeModel.Key, nodeModel.Text) == null)
                    {
                        LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, LogTypes.TextLog, MonitorModel.Host, nodeModel.Key, nodeModel.FileName, null, Model);
                        AddChild(logVM, true);
                    }
                    break;

                default:
                    throw new NotImplementedException();
            }
        }

        public void DeleteChild(NodeModel nodeModel)
        {
            // A text-log child is closed before removal so its open views close with it.
            if (nodeModel.Type == NodeTypes.textlog && IsMonitor && Host.Id == nodeModel.Id)
            {
                LogRepositoryLogViewModel logVM = GetChild<LogRepositoryLogViewModel>(nodeModel.Key, nodeModel.Text);
                if (logVM != null)
                {
                    logVM.Close();
                    RemoveChild(logVM);
                }
            }

            // Every removal below returns right away, so the enumeration never continues after
            // Children has changed.
            foreach (var childVM in Children)
            {
                switch (nodeModel.Type)
                {
                    // Host-group deletes match either a HostGroupViewModel or a HostsViewModel
                    // child by model Id, and unregister it from the shared host list.
                    case NodeTypes.hostGroup:
                        HostGroupViewModel hostGroupVM;
                        if ((hostGroupVM = childVM as HostGroupViewModel) != null && nodeModel.Id == hostGroupVM.Model.Id)
                        {
                            MainViewModel.Instance.HostVMs.RemoveGroupViewModel(hostGroupVM);
                            RemoveChild(childVM);
                            return;
                        }
                        HostsViewModel hostsVM;
                        if ((hostsVM = childVM as HostsViewModel) != null && nodeModel.Id == hostsVM.Model.Id)
                        {
                            MainViewModel.Instance.HostVMs.RemoveGroupViewModel(hostsVM);
                            RemoveChild(childVM);
                            return;
                        }
                        break;
                    case NodeTypes.host:
                        HostViewModel hostVM;
                        // Host deletes compare against the child's Id, then close and remove it.
                        if ((hostVM = childVM as HostViewModel) != null && nodeModel.Id == hostVM.Id)
                        {
                            childVM.Close();
                            RemoveChild(childVM);

                            // The delegate is copied to a local first so the null check and the
                            // call see the same handler list.
                            var onChildDeletedCopy = OnChildDeleted;
                            onChildDeletedCopy?.Invoke(hostVM);
                            return;
                        }
                        break;
                }
            }
        }

        public async Task ClearAlert()
        {
            // Only monitors have alerts; calls on plain templates do nothing.
            if (IsMonitor)
                await MainViewModel.Instance.ClearAlert(this);
        }

        public void History(object sender)
        {
            MainViewModel.Instance.ViewHistory(this);
        }

        public async Task ExecuteAll()
        {
            await MainViewModel.Instance.ExecuteAll(this);
        }

        void Summary(object sender)
        {
            // Builds a summary document for the template model through the factory and adds it to
            // the document views.
            SummaryDocViewModel summaryVM = TemplateFactory.CreateSummaryDocVM(Model);
            MainViewModel.Instance.AddDocView(summaryVM, true);
        }

        void Assign(object sender)
        {
            // Starts the assign-hosts flow for this template.
            Commands.AssignHostsToTemplate.Invoke(this);
        }

        /// <summary>
        /// Precedence: under a templates root or template group, the template leaves that group;
        /// otherwise a monitor is unassigned from its host; otherwise, under a hosts root or host
        /// group, the template leaves that group. Any other parent does nothing.
        /// </summary>
        public async Task Unassign()
        {
            if ((this.Parent as TemplatesViewModel) != null || (this.Parent as TemplateGroupViewModel) != null)
            {
                await MainViewModel.Instance.UnassignObjectFromGroup(this);
            }
            else if (IsMonitor)
            {
                await MainViewModel.Instance.UnassignTemplateFromHost(this);
            }
            else if ((this.Parent as HostsViewModel) != null || (this.Parent as HostGroupViewModel) != null)
            {
                // The cast relies on both accepted parent types being GroupViewModels.
                await MainViewModel.Instance.UnassignTemplateFromHostGroup(this, (GroupViewModel)this.Parent);
            }
        }

        public async Task UnassignPrompt()
        {
            await MainViewModel.Instance.Unassign(this);
        }

        public async Task UnassignAll()
        {
            await MainViewModel.Instance.UnassignAll(this);
        }

        public async Task Execute()
        {
            await MainViewModel.Instance.Execute(this);
        }

        public async Task ExecuteVerbose()
        {
            // The history view is opened before execution is awaited.
            MainViewModel.Instance.ViewHistory(this);
            await Execute();
        }

        public async Task Cancel()
        {
            await MainViewModel.Instance.Cancel(this);
        }

        public override bool MenuItemVisibility
        {
            get { return true; }
        }

        /// <summary>
        /// Built anew on each read, so Enabled, MonitorState, Root and paste availability are read
        /// at that moment; null entries sit between groups of items.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                var menuItems = new List<MenuItemModel>();

                if (IsMonitor)
                {
                    // The clear item appears only for states placed after Cancelled in the enum
                    // order, and its label includes the state.
                    if (MonitorState > ResultState.Cancelled)
                    {
                        menuItems.Add(new MenuItemModel(String.Format("{0} {1}", Resources.CLEAR, MonitorState), "VectorCheckBoxOutlineMenuItemStyle", new AsyncCommand(ClearAlert)));
                        menuItems.Add(null);
                    }

                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_HISTORY, "VectorExploreMenuItemStyle", new Command(History)));
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_TEMPLATE_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties)));

                    // Merge is offered only for log-consolidation monitors.
                    if (Model.Type == TemplateTypes.LogConsolidation)
                    {
                        menuItems.Add(null);
                        menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_MERGE, "MergeMenuStyle", new Command(Merge)));
                    }

                    // Execute and verbose execute need a template that supports scanning.
                    if (Model.SupportsScan)
                    {
                        menuItems.Add(null);
                        menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE, "VectorRefreshMenuItemStyle", new AsyncCommand(Execute)));
                        menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_VERBOSE, "VectorRefreshMenuItemStyle", new AsyncCommand(ExecuteVerbose)));
                    }
                }
                else
                {
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_VIEW_SUMMARY_REPORT, null, new Command(Summary)));
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_TEMPLATE_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties)));
                }

                // Assign and unassign appear only when the tree root is the hosts or templates
                // root; Unassign All is added only for plain templates.
                if (Root is HostsViewModel || Root is TemplatesViewModel)
                {
                    menuItems.Add(null);
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_ASSIGN, "VectorPlusBoxOutlineMenuItemStyle", new Command(Assign)));
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN, "VectorMinusBoxOutlineMenuItemStyle", new AsyncCommand(UnassignPrompt)));
                    if (!IsMonitor)
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN_ALL, "VectorCollapseAllMenuItemStyle", new AsyncCommand(UnassignAll)));
                }

                menuItems.Add(null);
                // Execute All appears only in the templates tree.
                if (Root is TemplatesViewModel)
                {
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_ALL, "VectorRefreshMenuItemStyle", new AsyncCommand(ExecuteAll)));
                    menuItems.Add(null);
                }

                // The label and icon flip with Enabled; both call EnableDisable.
                menuItems.Add(new MenuItemModel(Enabled ? Resources.MENU_ITEM_DISABLE : Resources.MENU_ITEM_ENABLE,
                    Enabled ? "VectorStopMenuItemStyle" : "VectorPlayMenuItemStyle",
                    new AsyncCommand(EnableDisable)));

                menuItems.Add(null);

                menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", CopyCommand, Resources.MENU_ITEM_COPY_SHORTCUT));

                // Paste and link need the delegate to be set and to return true for this node.
                if (Commands.ShowTemplatePasteCommand != null && Commands.ShowTemplatePasteCommand(this))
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
        /// Fixed list menu with no role or state checks, unlike MenuItemVMs.
        /// </summary>
        public override ObservableCollection<MenuItemModel> ListMenuItemVMs
        {
            get
            {
                return new ObservableCollection<MenuItemModel>(new List<MenuItemModel>
                {
                    new MenuItemModel(Resources.MENU_ITEM_VIEW_SUMMARY_REPORT, null, new Command(Summary)),
                    new MenuItemModel(Resources.MENU_ITEM_TEMPLATE_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties)),
                    null,
                    new MenuItemModel(Enabled ? Resources.MENU_ITEM_DISABLE : Resources.MENU_ITEM_ENABLE,
                        Enabled ? "VectorStopMenuItemStyle" : "VectorPlayMenuItemStyle",
                        new AsyncCommand(EnableDisable)),
                    null,
                    new MenuItemModel(Resources.MENU_ITEM_EXPORT, "ExportMenuItemStyle", new Command(Export))
                });
            }
        }

        /// <summary>
        /// Works on a copy with the flag toggled; enabling saves that copy through UpdateModel,
        /// while disabling passes this view model to MainViewModel.EnableDisable and leaves the
        /// copy unused.
        /// </summary>
        public async Task EnableDisable()
        {
            TemplateModel templateModel = new TemplateModel(Model) { Enabled = !Enabled };
            if (templateModel.Enabled)
                await MainViewModel.Instance.UpdateModel(templateModel);
            else
                MainViewModel.Instance.EnableDisable(this);
        }

        protected override TemplateModel CopyModel()
        {
            // Copies through the TemplateModel copy constructor; the base uses this for copy
            // operations.
            return new TemplateModel(Model);
        }

        public MonitorStatusModel Status
        {
            get { return status; }
            set
            {
                // Change is raised only when the reference changes, so assigning the same status
                // object again raises nothing.
                if (status != value)
                {
                    status = value;
                    NotifyPropertyChanged("Status");
                }
            }
        }

        public void OnMonitorRunningStateUpdated(uint hostId, MonitorStatusModel status)
        {
            // Status pushes for other hosts, or for a plain template, are ignored.
            if (IsMonitor && MonitorModel.Host.Id == hostId)
            {
                OnStateUpdated(status);
            }
        }

        public ResultState MonitorState
        {
            get
            {
                // Plain templates always report OK; only monitors expose the stored state.
                if (!IsMonitor)
                    return ResultState.OK;
                else
                    return state;
            }
            set
            {
                if (state != value)
                {
                    state = value;
                    // ImageStyle and Opacity both depend on the state, so both are refreshed when
                    // it changes.
                    NotifyPropertyChanged("ImageStyle");
                    NotifyPropertyChanged("Opacity");
                }
            }
        }

        /// <summary>
        /// Copies status, running flag, state and tooltip, then reconciles children in one of three
        /// ways: a single key result, a result collection, or any other result.
        /// </summary>
        void OnStateUpdated(MonitorStatusModel status)
        {
            Status = status;
            IsRunning = status.IsRunning;
            MonitorState = status.State;
            Tooltip = status.Message;

            BaseKeyResultModel keyResultModel;
            // A single key result updates or adds just one child.
            if ((keyResultModel = status.SResultModel.ResultModel as BaseKeyResultModel) != null)
            {
                OnStateUpdated(keyResultModel);
                return;
            }
            else if (status.SResultModel.ResultModel is IResultModelCollection resultModelCollection)
            {
                List<TreeNodeViewModel> removeVMs = null;
                foreach (TreeNodeViewModel child in Children)
                {
                    SResultModel resultModel = null;
                    MonitorItemViewModel monitorItemVM;
                    if ((monitorItemVM = child as MonitorItemViewModel) != null)
                    {
                        // Children without a result item are never treated as stale here.
                        if (monitorItemVM.ResultItem != null)
                        {
                            BaseFileResultModel fileResultModel;
                            // File items are looked up by key and file name; other items by key
                            // alone.
                            if ((fileResultModel = monitorItemVM.ResultItem as BaseFileResultModel) != null)
                                resultModel = resultModelCollection.Get(fileResultModel.Key, fileResultModel.FileName);
                            else
                                resultModel = resultModelCollection.Get(monitorItemVM.ResultItem.Key);

                            if (resultModel == null)
                            {
                                if (removeVMs == null)
                                    removeVMs = new List<TreeNodeViewModel>();
                                removeVMs.Add(child);
                            }
                        }
                    }
                }
                if (removeVMs != null)
                {
                    // Removal happens after the scan, since Remove changes Children.
                    foreach (var vm in removeVMs)
                        vm.Remove();
                }

                // Each surviving item gets the collection's current result object, matched the
                // same way as in the first pass; items with a null result are left alone.
                foreach (TreeNodeViewModel child in Children)
                {
                    MonitorItemViewModel monitorItemVM;
                    if ((monitorItemVM = child as MonitorItemViewModel) != null)
                    {
                        BaseFileResultModel fileResultModel;
                        if ((fileResultModel = monitorItemVM.ResultItem as BaseFileResultModel) != null)
                            monitorItemVM.ResultItem = resultModelCollection.GetResultItemModel(fileResultModel.Key, fileResultModel.FileName);
                        else
                        {
                            BaseKeyResultModel keyModel;
                            if ((keyModel = monitorItemVM.ResultItem) != null)
                                monitorItemVM.ResultItem = resultModelCollection.GetResultItemModel(keyModel.Key);
                        }
                    }
                }

                // Only key-type results can create or update children; other entries in the
                // collection are skipped.
                foreach (SResultModel resultModel in resultModelCollection.ResultItems)
                {
                    if ((keyResultModel = resultModel.ResultModel as BaseKeyResultModel) != null)
                    {
                        BaseFileResultModel fileResultModel;
                        // File results are matched on key and caption. New ones become log
                        // children for log collections or file-monitor children for
                        // digital-signature templates, and existing ones get the new result only
                        // when the reference differs.
                        if ((fileResultModel = resultModel.ResultModel as BaseFileResultModel) != null)
                        {
                            TreeNodeViewModel childVM = GetChild<TreeNodeViewModel>(fileResultModel.Key, fileResultModel.Caption);
                            if (childVM == null)
                            {
                                BaseTemplateLogCollectionModel templateLogCollectionModel;
                                if ((templateLogCollectionModel = Model.TypeModel as BaseTemplateLogCollectionModel) != null)
                                {
                                    LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, templateLogCollectionModel.LogType, MonitorModel.Host, fileResultModel.Key, fileResultModel.Caption, keyResultModel, Model);
                                    AddChild(logVM, true);
                                    continue;
                                }
                                else if (Model.TypeModel is DigitalSignatureMonitorModel)
                                {
                                    FileMonitorItemTreeViewModel fileMonitorVM = new FileMonitorItemTreeViewModel(this, keyResultModel);
                                    AddChild(fileMonitorVM, true);
                                    continue;
                                }
                            }
                            else
                            {
                                MonitorItemViewModel monitorItemVM;
                                if ((monitorItemVM = childVM as MonitorItemViewModel) != null)
                                {
                                    if (monitorItemVM.ResultItem != fileResultModel)
                                        monitorItemVM.ResultItem = fileResultModel;
                                }
                                continue;
                            }
                        }

                        // Reached by plain key results and by file results that had no child and
                        // no matching type above; children are matched on key and caption.
                        if (keyResultModel != null && GetChild<TreeNodeViewModel>(keyResultModel.Key, keyResultModel.Caption) == null)
                        {
                            BaseTemplateLogCollectionModel templateLogCollectionModel;
                            if ((templateLogCollectionModel = Model.TypeModel as BaseTemplateLogCollectionModel) != null)
                            {
                                LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, templateLogCollectionModel.LogType, MonitorModel.Host, keyResultModel.Key, keyResultModel.Caption, keyResultModel, Model);
                                AddChild(logVM, true);
                            }
                            else if (Model.TypeModel is IDiskMonitorModel)
                            {
                                DiskMonitorItemTreeViewModel diskMonitorVM = new DiskMonitorItemTreeViewModel(this, keyResultModel);
                                AddChild(diskMonitorVM, true);
                            }
                            else if (Model.TypeModel is IFileMonitorModel) { }
                            else if (Model.TypeModel is IDirectoryMonitorModel)
                            {
                                DirectoryMonitorItemTreeViewModel fileMonitorVM = new DirectoryMonitorItemTreeViewModel(this, keyResultModel);
                                AddChild(fileMonitorVM, true);
                            }
                        }
                    }
                }
                // Returning here skips the clearing below, which is only for results that are
                // neither key nor collection.
                return;
            }

            // Any state other than Initialized removes every MonitorItemViewModel child in one
            // RemoveRange; Initialized keeps them.
            if (status.State != ResultState.Initialized)
            {
                List<TreeNodeViewModel> removeChildren = null;
                foreach (TreeNodeViewModel childVM in Children)
                {
                    if (childVM is MonitorItemViewModel)
                    {
                        if (removeChildren == null)
                            removeChildren = new List<TreeNodeViewModel>();
                        removeChildren.Add(childVM);
                    }
                }

                if (removeChildren != null)
                {
                    Children.RemoveRange(removeChildren);
                }
            }
        }

        /// <summary>
        /// File results are matched on key and caption, key results on key alone; a missing child
        /// is created only for log-collection templates, and an existing item gets the new result.
        /// </summary>
        void OnStateUpdated(BaseKeyResultModel keyResultModel)
        {
            TreeNodeViewModel childVM;
            BaseFileResultModel fileResultModel;
            if ((fileResultModel = keyResultModel as BaseFileResultModel) != null)
            {
                childVM = GetChild<TreeNodeViewModel>(fileResultModel.Key, fileResultModel.Caption);
                if (childVM == null)
                {
                    BaseTemplateLogCollectionModel templateLogCollectionModel;
                    if ((templateLogCollectionModel = Model.TypeModel as BaseTemplateLogCollectionModel) != null)
                    {
                        LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, templateLogCollectionModel.LogType, MonitorModel.Host, fileResultModel.Key, fileResultModel.Caption, fileResultModel, Model);
                        AddChild(logVM, true);
                        return;
                    }
                }
                else
                {
                    MonitorItemViewModel monitorItemVM;
                    if ((monitorItemVM = childVM as MonitorItemViewModel) != null)
                    {
                        monitorItemVM.ResultItem = keyResultModel;
                    }
                }
                return;
            }

            childVM = GetChild<TreeNodeViewModel>(keyResultModel.Key);
            if (childVM == null)
            {
                BaseTemplateLogCollectionModel templateLogCollectionModel;
                if ((templateLogCollectionModel = Model.TypeModel as BaseTemplateLogCollectionModel) != null)
                {
                    LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, templateLogCollectionModel.LogType, MonitorModel.Host, keyResultModel.Key, keyResultModel.Caption, keyResultModel, Model);
                    AddChild(logVM, true);
                    return;
                }
            }
            else
            {
                MonitorItemViewModel monitorItemVM;
                if ((monitorItemVM = childVM as MonitorItemViewModel) != null)
                {
                    monitorItemVM.ResultItem = keyResultModel;
                }
            }
        }

        public string Filter
        {
            get
            {
                LogRetentionModel fileEventLogBaseModel;
                // Only log-retention templates have a filter; the name is null when the template
                // is another type or the filter Id is not in the filter list.
                if ((fileEventLogBaseModel = Model.TypeModel as LogRetentionModel) != null)
                    return MainViewModel.Instance.FilterVMs.GetObjectModel(fileEventLogBaseModel.FilterId)?.Name;
                return null;
            }
        }

        public string Detail1
        {
            get
            {
                LogRetentionModel fileEventLogBaseModel;
                // Returns the log-retention model's first detail, or null for other template
                // types.
                if ((fileEventLogBaseModel = Model.TypeModel as LogRetentionModel) != null)
                {
                    return fileEventLogBaseModel.Detail1;
                }
                return null;
            }
        }

        public string Detail2
        {
            get
            {
                LogRetentionModel fileEventLogBaseModel;
                // Returns the log-retention model's second detail, or null for other template
                // types.
                if ((fileEventLogBaseModel = Model.TypeModel as LogRetentionModel) != null)
                {
                    return fileEventLogBaseModel.Detail2;
                }
                return null;
            }
        }

        /// <summary>
        /// Under an action, filter or schedule node, the template is valid only while its model
        /// still references that parent's model; any other parent, or none, is valid.
        /// </summary>
        public override bool IsParentValid()
        {
            if (Parent != null)
            {
                ActionViewModel actionVM;
                if ((actionVM = Parent as ActionViewModel) != null)
                    return Model.References(actionVM.Model);
                FilterViewModel filterVM;
                if ((filterVM = Parent as FilterViewModel) != null)
                    return Model.References(filterVM.Model);
                ScheduleViewModel scheduleVM;
                if ((scheduleVM = Parent as ScheduleViewModel) != null)
                    return Model.References(scheduleVM.Model);
            }
            return true;
        }

        public override string ToString()
        {
            if (!IsMonitor)
                return Model.ToString();
            // Monitors show as host and template joined by " | ".
            return String.Format("{0} | {1}", Host, Model);
        }

        public string ScheduleDetail
        {
            get
            {
                // A schedule Id of 0 or less means no schedule; an Id missing from the schedule
                // list also yields null.
                if (Template.SchedulesModel.ScheduleId > 0)
                {
                    ScheduleModel scheduleModel = MainViewModel.Instance.ScheduleVMs.GetObjectModel(Template.SchedulesModel.ScheduleId);
                    if (scheduleModel != null)
                        return scheduleModel.Name;
                }
                return null;
            }
        }

        public void Merge(object sender)
        {
            // Opens the merge document; the menu offers it only for log-consolidation monitors.
            MainViewModel.Instance.ViewMergeDoc(this);
        }

        #endregion
    }
}
