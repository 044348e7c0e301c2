/*
 * Backs one host node in the management tree. The node shows either as a plain host, under the
 * hosts tree or a group, or, when built from a MonitorModel, as a host paired with one template.
 * LoadChildren fills the node when it expands: plain hosts ask MainViewModel for their template,
 * report and group assignments, and monitor nodes ask for their latest results. AddChild and
 * DeleteChild apply single add or remove notifications, and OnStateUpdated folds each status push
 * into State, Tooltip and the result children. Commands and context menus hand user actions to
 * MainViewModel and Commands, and whether MonitorModel is set decides which path nearly every
 * member takes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using I18NLibrary;

namespace ServerManagerLibrary
{
    /// <summary>
    /// In plain host mode MonitorModel stays null. In monitor mode the second constructor sets it
    /// and Model is that monitor's host, so Host, HostModel and Model always name the same object.
    /// </summary>
    public class HostViewModel : BaseObjectViewModel<HostModel>, IHostViewModel
    {
        /// <summary>
        /// Signature shared by the child-added and child-deleted events; the argument is the
        /// template monitor node that joined or left this host.
        /// </summary>
        public delegate void TemplateViewModelDelegate(TemplateViewModel templateVM);
        /// <summary>
        /// Raised only from AddChild(NodeModel), after a template monitor child has been created,
        /// registered and added. Template children built in LoadChildren do not raise it.
        /// </summary>
        public event TemplateViewModelDelegate OnChildAdded;
        /// <summary>
        /// Raised from DeleteChild after a template child has been unregistered, closed and removed
        /// from Children.
        /// </summary>
        public event TemplateViewModelDelegate OnChildDeleted;

        /// <summary>
        /// Null for a plain host node. The monitor constructor sets it, and IsMonitor, Template,
        /// ToString and the log child builders read it.
        /// </summary>
        public MonitorModel MonitorModel { get; set; }
        /// <summary>
        /// Returns the same object as Model and Host, under the name the interface uses.
        /// </summary>
        public HostModel HostModel
        {
            get { return Model; }
        }

        /// <summary>
        /// Latest status pushed through OnStateUpdated; Tooltip reads its message when execution is
        /// enabled.
        /// </summary>
        private MonitorStatusModel status;
        /// <summary>
        /// Shared backing field for both State and MonitorState. It starts at OK, so a new node
        /// draws the normal host style until a status arrives.
        /// </summary>
        ResultState state = ResultState.OK;
        public ResultState State
        {
            get { return state; }
        }
        /// <summary>
        /// Each command getter builds a new command object on every read. The async ones await a
        /// MainViewModel or Commands call; the others run a handler that takes the sender.
        /// </summary>
        public ICommand ClearAlertCommand
        {
            get { return new AsyncCommand(() => ClearAlert()); }
        }

        public ICommand SummaryCommand
        {
            get { return new Command(Summary); }
        }
      
        public ICommand PropertiesCommand
        {
            get { return new Command(Properties); }
        }

        public ICommand NewCommand
        {
            get { return new Command(New); }
        }

        public ICommand AssignTemplateCommand
        {
            get { return new AsyncCommand(() => AssignTemplate()); }
        }

        public ICommand AssignReportCommand
        {
            get { return new AsyncCommand(() => AssignReport()); }
        }

        public ICommand CopyAssignmentsToHostCommand
        {
            get { return new AsyncCommand(() => CopyAssignmentsToHost()); }
        }

        public ICommand UnassignAllCommand
        {
            get { return new AsyncCommand(() => UnassignAll()); }
        }

        public ICommand ExecuteAllCommand
        {
            get { return new AsyncCommand(() => ExecuteAll()); }
        }

        public ICommand EnableDisableCommand
        {
            get { return new AsyncCommand(() => EnableDisable()); }
        }

        public ICommand DeletePromptCommand
        {
            get { return new AsyncCommand(() => DeletePrompt()); }
        }

        public ICommand ResetStateCommand
        {
            get { return new AsyncCommand(() => ResetState()); }
        }

        public ICommand SnmpBrowserCommand
        {
            get { return new Command(SnmpBrowser); }
        }

        public ICommand FileSystemBrowserCommand
        {
            get { return new Command(FileSystemBrowser); }
        }

        public ICommand RegistryBrowserCommand
        {
            get { return new Command(RegistryBrowser); }
        }

        public ICommand DeleteChildCommand
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Plain host node. The isLastNode flag lets the caller mark a node that has no children to
        /// load, and TypeVM is pointed back at this instance.
        /// </summary>
        public HostViewModel(TreeNodeViewModel parent, HostModel model, bool isLastNode = false)
            : base(parent, model, isLastNode)
        {
            this.ImplementsRename = true;
            TypeVM = this;
        }

        /// <summary>
        /// Monitor node for one host and template pairing. The base is built from the monitor's
        /// host, so Model is that host and MonitorModel keeps the template side.
        /// </summary>
        public HostViewModel(TreeNodeViewModel parent, MonitorModel model)
            : base(parent, model.Host, false)
        {
            this.ImplementsRename = true;
            this.MonitorModel = model;

            // The consolidation template types gather logs as children, so these nodes are kept
            // expandable for LoadChildren to fill.
            switch (model.Type)
            {
                case TemplateTypes.LogConsolidation:
                case TemplateTypes.EventLogConsolidation1:
                case TemplateTypes.EventLogConsolidation2:
                    IsLastNode = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Guarded by Initialized, so once the node reports itself initialized, later calls skip
        /// the base completion step.
        /// </summary>
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
            }
        }

        /// <summary>
        /// The confirmation text is the localized prompt, a blank line, then this node's ToString,
        /// so a monitor node names both its host and its template.
        /// </summary>
        public override string GetConfirmDeleteMessage()
        {
            return Resources.DELETE_HOST_CONFIRM + "\r\n\r\n" + ToString();
        }

        /// <summary>
        /// Identifies the node for server calls. A monitor returns two ids in host, template order,
        /// so host 5 with template 12 gives [5, 12]; a plain host returns only its own id.
        /// </summary>
        public uint[] GetKeyParameters()
        {
            if (IsMonitor)
            {                
                return new uint[] { Host.Id, Template.Id };
            }
            return new uint[] { Model.Id };
        }

        public string Label
        {
            get { return Resources.HOST; }
        }

        /// <summary>
        /// A disabled host model wins over any state. Otherwise the state picks the style:
        /// Initialized, OK and Cancelled draw as a normal host, Warning as a notice, Critical and
        /// Idle share the critical style, and Error has its own style. Any other value falls back
        /// to the normal style.
        /// </summary>
        public override string ImageStyle
        {
            get
            {
                if (!Model.Enabled)
                {
                    return "HostTreeNodeDisabledStyle";
                }

                switch (state)
                {
                    case ResultState.Disabled:
                        return "HostTreeNodeDisabledStyle";

                    case ResultState.Initialized:
                    case ResultState.OK:
                    case ResultState.Cancelled:
                        return "HostTreeNodeStyle";

                    case ResultState.Warning:
                        return "NoticeTreeNodeStyle";

                    case ResultState.Critical:
                    case ResultState.Idle:
                        return "CriticalTreeNodeStyle";

                    case ResultState.Error:
                        return "ErrorTreeNodeStyle";

                    default:
                        return "HostTreeNodeStyle";
                }
            }
        }

        /// <summary>
        /// The alias wins when set; a null or empty alias falls back to the host name.
        /// </summary>
        public override string Text
        {
            get
            {
                if (string.IsNullOrEmpty(Model.Alias))
                    return Model.Name;

                return Model.Alias;
            }
        }

        /// <summary>
        /// Takes the first available source: the disabled-execution message when execution is off,
        /// else the status message when a status exists, else the base tooltip. The result is
        /// trimmed, and an empty or whitespace-only text becomes null so no tooltip shows; for
        /// example "  " trims to an empty string and returns null.
        /// </summary>
        public override string Tooltip
        {
            get
            {
                string tooltip;

                if (!this.Model.ExecutionEnabledModel.Enabled)
                {
                    tooltip = this.Model.ExecutionEnabledModel.GetDisabledMessage();
                }
                else if (this.Status != null)
                {
                    tooltip = this.Status.Message;
                }
                else tooltip = base.Tooltip;
              
                tooltip = tooltip?.Trim();
                return string.IsNullOrEmpty(tooltip) ? null : tooltip;
            }
        }

        /// <summary>
        /// The menu caption followed by this node's ToString, so monitor nodes also name their
        /// template.
        /// </summary>
        public string EnableDisableTitle
        {
            get
            {
                return Resources.MENU_ITEM_ENABLE_DISABLE + " " + this.ToString();
            }
        }

        /// <summary>
        /// True when any ancestor is the templates tree root. The ancestors are walked again on
        /// each read.
        /// </summary>
        public bool IsTemplateMonitor
        {
            get
            {
                return this.FindAncestor<TemplatesViewModel>() != null;
            }
        }

        /// <summary>
        /// True when any ancestor is the hosts tree root. This is the same walk LoadChildren uses
        /// to decide whether assignments are loaded.
        /// </summary>
        public bool IsHostMonitor
        {
            get
            {
                return this.FindAncestor<HostsViewModel>() != null;
            }
        }

        public HostModel Host
        {
            get { return Model; }
        }

        /// <summary>
        /// Null on plain host nodes, because the null-conditional stops at the missing
        /// MonitorModel.
        /// </summary>
        public TemplateModel Template
        {
            get { return this.MonitorModel?.Template; }
        }

        /// <summary>
        /// The single switch between plain host and monitor behaviour used throughout the class.
        /// </summary>
        public bool IsMonitor
        {
            get { return this.MonitorModel != null; }
        }

        /// <summary>
        /// The null-conditional covers the whole chain. A plain host therefore yields null, which
        /// fails the type test and returns false.
        /// </summary>
        public bool IsMonitorWithKey
        {
            get
            {
                if (this.MonitorModel?.Template.TypeModel is IKeyMonitorModel)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Returns the collection key of a keyed monitor template, or null for a plain host or for
        /// a template type that has no key.
        /// </summary>
        public string MonitorKey
        {
            get
            {
                IKeyMonitorModel keyMonitor = this.MonitorModel?.Template.TypeModel as IKeyMonitorModel;
                if (keyMonitor != null)
                {
                    return keyMonitor.CollectionKey;
                }

                return null;
            }
        }

        /// <summary>
        /// Writes straight to the model and raises Enabled only when the value actually differs.
        /// </summary>
        public bool Enabled
        {
            get { return Model.Enabled; }
            set
            {
                if (value != Model.Enabled)
                {
                    Model.Enabled = value;
                    this.OnPropertyChanged("Enabled");
                }
            }
        }

        /// <summary>
        /// The model's opacity is cast to double for binding. MonitorState raises a change for this
        /// property too, so it is read again whenever the state moves.
        /// </summary>
        public override double Opacity
        {
            get
            {
                return (double)Model.Opacity;
            }
        }

        /// <summary>
        /// Same pattern as Enabled: the alias is written to the model, and a change is raised only
        /// when the text differs.
        /// </summary>
        public string Alias
        {
            get { return Model.Alias; }
            set
            {
                if (Model.Alias != value)
                {
                    Model.Alias = value;
                    this.OnPropertyChanged("Alias");
                }
            }
        }

        /// <summary>
        /// A positive id marks a saved host and gets the properties title. Id zero keeps the title
        /// used while a new host is being created.
        /// </summary>
        public string PropertiesTitle
        {
            get
            {
                if (Id > 0)
                {
                    return Resources.PROPERTIES_HOST;
                }

                return Resources.NEWABLE_OBJECT_HOST_NAME;
            }
        }

        /// <summary>
        /// Fills the node when it expands. Monitor nodes ask MainViewModel for their latest results
        /// and add one child per log, disk or directory result. Plain hosts under the hosts tree
        /// reconcile their template, report and syslog children against the server's node list. Any
        /// exception goes to the shared display handler instead of reaching the caller.
        /// </summary>
        protected override async Task LoadChildren()
        {
            try
            {
                // Nodes marked last have no children, so nothing is fetched.
                if (this.IsLastNode)
                {
                    return;
                }

                // A detached node, or one whose parent hides its children, only drops the loading
                // placeholder and stays empty.
                if (this.Parent == null || !this.Parent.DisplayChildren)
                {
                    this.RemoveLoadingViewModel();
                    return;
                }

                // Group and report children come from MainViewModel lookups for this host and are
                // matched against the shared template and report registries.
                if (this.FindAncestor<HostsViewModel>() != null)
                {
                    this.PopulateGroups<TemplateGroupViewModel>(MainViewModel.Instance.GetHostTemplateGroups(this), MainViewModel.Instance.TemplateVMs);
                    this.PopulateGroups<ReportGroupViewModel>(MainViewModel.Instance.GetHostReportGroups(this), MainViewModel.Instance.ReportVMs);
                    this.PopulateObjects<ReportModel, ReportViewModel>(MainViewModel.Instance.GetHostReports(this), MainViewModel.Instance.ReportVMs, true);
                }

                // Sorts what has been added so far. The sort flag tracks whether later steps add
                // more children and need a second sort.
                this.SortChildren();
                bool sort = false;
                if (this.IsMonitor)
                {
                    // A null result array adds no children, though the loading placeholder is
                    // still removed below.
                    SResultModel[] resultModels = await MainViewModel.Instance.GetResultModels(this); 
                    if (resultModels != null)
                    {
                        // Log collection templates turn each result into a log child. The other
                        // template kinds are tested in the order below, and only the first one
                        // that matches is used.
                        BaseTemplateLogCollectionModel logCollectionModel = this.Template.TypeModel as BaseTemplateLogCollectionModel;
                        if (logCollectionModel != null)
                        {
                            foreach (var result in resultModels)
                            {
                                LogTypes logType;
                                // File results are looked up by key and caption together, while
                                // plain key results in the next branch are looked up by key alone.
                                BaseFileResultModel fileMonitorItemResultModel = result.ResultModel as BaseFileResultModel;
                                if (fileMonitorItemResultModel != null)
                                {
                                    if (this.GetChild<TreeNodeViewModel>(fileMonitorItemResultModel.Key, fileMonitorItemResultModel.Caption) == null)
                                    {
                                        logType = logCollectionModel.LogType;
                                        LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, logType, this.MonitorModel.Host, fileMonitorItemResultModel.Key, fileMonitorItemResultModel.Caption, fileMonitorItemResultModel, this.Template);
                                        this.AddChild(logVM);
                                        sort = true;
                                    }
                                }
                                else
                                {
                                    BaseKeyResultModel keyResultModel = result.ResultModel as BaseKeyResultModel;
                                    if (keyResultModel != null)
                                    {
                                        if (this.GetChild<TreeNodeViewModel>(keyResultModel.Key) == null)
                                        {
                                            logType = logCollectionModel.LogType;
                                            LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, logType, this.MonitorModel.Host, keyResultModel.Key, keyResultModel.Caption, keyResultModel, this.Template);
                                            this.AddChild(logVM);
                                            sort = true;
                                        }
                                    }
                                    else
                                    {
                                        // A result that is neither a file nor a key result falls
                                        // back to the collection's own event log items. One child
                                        // is made per item name, with no result attached, and the
                                        // GetChild check stops later results from adding the same
                                        // name a second time.
                                        IEventLogBaseModel logBaseModel = logCollectionModel.TypeModel as IEventLogBaseModel;
                                        if (logBaseModel != null)
                                        {
                                            foreach (var item in logBaseModel.BaseItemModels)
                                            {
                                                if (this.GetChild<TreeNodeViewModel>(item.Name) == null)
                                                {
                                                    logType = logCollectionModel.LogType;
                                                    LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, logType, this.MonitorModel.Host, item.Name, item.Name, null, this.Template);
                                                    this.AddChild(logVM);
                                                    sort = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (this.Template.TypeModel is IDiskMonitorModel)
                        {
                            // Disk monitors get one child per keyed result; results of any other
                            // shape are ignored.
                            foreach (var result in resultModels)
                            {
                                BaseKeyResultModel keyResultModel = result.ResultModel as BaseKeyResultModel;
                                if (keyResultModel != null)
                                {
                                    if (this.GetChild<TreeNodeViewModel>(keyResultModel.Key) == null)
                                    {
                                        DiskMonitorItemTreeViewModel vm = new DiskMonitorItemTreeViewModel(this, keyResultModel);
                                        this.AddChild(vm);
                                        sort = true;
                                    }
                                }
                            }
                        }
                        else if (this.Template.TypeModel is IFileMonitorModel)
                        {
                        }
                        else if (this.Template.TypeModel is IDirectoryMonitorModel)
                        {
                            // Directory monitors take only file results, matched by key and
                            // caption.
                            foreach (var result in resultModels)
                            {
                                BaseFileResultModel logRepositoryLog = result.ResultModel as BaseFileResultModel;
                                if (logRepositoryLog != null)
                                {
                                    if (this.GetChild<TreeNodeViewModel>(logRepositoryLog.Key, logRepositoryLog.Caption) == null)
                                    {
                                        DirectoryMonitorItemTreeViewModel vm = new DirectoryMonitorItemTreeViewModel(this, logRepositoryLog);
                                        this.AddChild(vm);
                                        sort = true;
                                    }
                                }
                            }
                        }
                        else if (this.Template.TypeModel is SnmpTrapConsolidationModel)
                        {
                            // SNMP trap consolidation shows a single log child with a fixed
                            // caption, whatever results came back. It is added only when no child
                            // with that caption exists yet.
                            String caption = "SNMP Traps";
                            if (this.GetChild<TreeNodeViewModel>(caption) == null)
                            {
                                LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, LogTypes.SnmpTrap, this.MonitorModel.Host, caption, null, null, this.Template);
                                this.AddChild(logVM);
                                sort = true;
                            }
                        }
                        else if (this.Template.TypeModel is ISecurityEventLogFilterModel)
                        {
                            // Security event log filters likewise get one child, captioned with
                            // the localized security log name.
                            String caption = I18NResources.EVENT_LOG_SECURITY;
                            if (this.GetChild<TreeNodeViewModel>(caption) == null)
                            {
                                LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, LogTypes.SecurityEventLog, this.MonitorModel.Host, caption, null, null, this.Template);
                                this.AddChild(logVM);
                                sort = true;
                            }
                        }
                    }
                }
                else if (this.FindAncestor<HostsViewModel>() != null)
                {
                    // Plain host under the hosts tree: the server's node list for this host drives
                    // its template, report and syslog children.
                    NodeModel[] nodeModels = await MainViewModel.Instance.GetModels(this.Model);
                    // Template children missing from the list are gathered first and removed only
                    // after the loop, so Children is not changed while it is being enumerated.
                    List<TemplateViewModel> templatesToDelete = null;
                    foreach (var tvm in this.Children)
                    {
                        TemplateViewModel templateVM = tvm as TemplateViewModel;
                        if (templateVM != null)
                        {
                            if (!this.Contains(templateVM, nodeModels))
                            {
                                if (templatesToDelete == null)
                                {
                                    templatesToDelete = new List<TemplateViewModel>();
                                }

                                templatesToDelete.Add(templateVM);
                            }
                        }
                    }

                    if (templatesToDelete != null)
                    {
                        foreach (var tempVM in templatesToDelete)
                        {
                            // Each stale child is unregistered from the shared template registry
                            // as well as removed from the tree, so the registry keeps no node that
                            // is no longer shown.
                            MainViewModel.Instance.TemplateVMs.RemoveObjectViewModel(tempVM);
                            this.RemoveChild(tempVM);
                        }
                    }
                 
                    // Null entries in the node list are skipped.
                    foreach (var nodeModel in nodeModels)
                    {    
                        if (nodeModel == null)
                            continue;

                        switch (nodeModel.Type)
                        {                           
                            case NodeTypes.template:
                                {
                                    // An existing child is found by id and only updated. A new
                                    // template child is built only when the registry knows the
                                    // template, pairing this host with it in a new MonitorModel
                                    // and registering the node.
                                    TemplateViewModel templateVM = this.GetChild<TemplateViewModel>(nodeModel.Id);
                                    if (templateVM == null)
                                    {
                                        TemplateModel templateModel = MainViewModel.Instance.TemplateVMs.GetObjectModel(nodeModel.Id);
                                        if (templateModel != null)
                                        {
                                            templateVM = new TemplateViewModel(this, new MonitorModel(this.Model, templateModel));
                                            this.AddChild(templateVM);
                                            sort = true;
                                            MainViewModel.Instance.TemplateVMs.AddObjectViewModel(templateVM);
                                        }
                                    }
                                    // State, message and running flag are copied on every pass,
                                    // for new and existing template children alike.
                                    if (templateVM != null)
                                    {
                                        templateVM.MonitorState = nodeModel.State;
                                        templateVM.Tooltip = nodeModel.Message;
                                        templateVM.IsRunning = nodeModel.IsRunning;
                                    }
                                }
                                break;

                            case NodeTypes.report:
                                {
                                    // Reports follow the same find, create and update steps; a
                                    // report id the registry does not know is skipped.
                                    ReportViewModel reportVM = this.GetChild<ReportViewModel>(nodeModel.Id);
                                    if (reportVM == null)
                                    {
                                        ReportModel reportModel = MainViewModel.Instance.ReportVMs.GetObjectModel(nodeModel.Id);
                                        if (reportModel != null)
                                        {
                                            reportVM = new ReportViewModel(this, reportModel, false);
                                            this.AddChild(reportVM); 
                                            sort = true;
                                            MainViewModel.Instance.ReportVMs.AddObjectViewModel(reportVM);
                                        }
                                    }
                                    if (reportVM != null)
                                    {
                                        reportVM.State = nodeModel.State;
                                        reportVM.Tooltip = nodeModel.Message;
                                        reportVM.IsRunning = nodeModel.IsRunning;
                                    }
                                }
                                break;

                            // Delegates to AddChild(NodeModel), which adds the real-time syslog
                            // child only when none exists yet. The sort flag is set either way.
                            case NodeTypes.syslog:
                                {
                                    this.AddChild(nodeModel);
                                    sort = true;
                                }
                                break;                                
                        }
                    }
                }

                // The loading placeholder is dropped once either branch finishes. A second sort
                // runs only if some child was added after the first sort.
                this.RemoveLoadingViewModel();

                if (sort)
                {
                    this.SortChildren();
                }
            }
            catch (Exception ex)
            {
                // Errors, including failed server calls, are reported through the shared handler,
                // and the node keeps whatever children it already had.
                Commands.DisplayException.Invoke(ex);
            }
        }

        /// <summary>
        /// Returns true only when vm is a template child and some non-null node entry is a template
        /// with the same model id. For any other kind of view model it returns false.
        /// </summary>
        protected override bool Contains(TreeNodeViewModel vm, NodeModel[] nodeModels)
        {
            foreach (var nodeModel in nodeModels)
            {
                TemplateViewModel templateVM = vm as TemplateViewModel;
                if (templateVM != null)
                {
                    if (nodeModel != null && nodeModel.Type == NodeTypes.template && nodeModel.Id == templateVM.Model.Id)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies one added-node notification. Each case looks the id up in the shared registries,
        /// skips unknown ids and children already present, then registers and adds the new child.
        /// Node types with no case throw NotImplementedException.
        /// </summary>
        public void AddChild(NodeModel nodeModel)
        {
            switch (nodeModel.Type)
            {
                case NodeTypes.template:
                    {
                        // No template children are added under a host that itself sits below a
                        // template, nor anywhere in the templates tree.
                        if (this.Parent is TemplateViewModel)
                        {
                            return;
                        }

                        if (this.Root is TemplatesViewModel)
                        {
                            return;
                        }

                        TemplateModel templateModel = MainViewModel.Instance.TemplateVMs.GetObjectModel(nodeModel.Id);

                        // The new monitor pairs this host with the template. It is registered
                        // before being added, and listeners hear of it through OnChildAdded last.
                        if (templateModel != null && !this.Contains<TemplateModel, TemplateViewModel>(templateModel))
                        {
                            TemplateViewModel templateVM = new TemplateViewModel(this, new MonitorModel(Model, templateModel));
                            MainViewModel.Instance.TemplateVMs.AddObjectViewModel(templateVM);
                            this.AddChild(templateVM, true);
                            OnChildAdded?.Invoke(templateVM);
                        }
                    }
                    break;

                case NodeTypes.templateGroup:
                    {
                        GroupModel templateGroupModel = MainViewModel.Instance.TemplateVMs.GetGroupModel(nodeModel.Id);
                        // Each template group id is added once; unknown group ids are ignored.
                        if (templateGroupModel != null && !this.Contains(templateGroupModel))
                        {
                            TemplateGroupViewModel templateGroupVM = new TemplateGroupViewModel(this, templateGroupModel);
                            MainViewModel.Instance.TemplateVMs.AddGroupViewModel(templateGroupVM);
                            this.AddChild(templateGroupVM, true);
                        }
                    }
                    break;

                case NodeTypes.report:
                    {
                        // A host shown under a report does not list reports itself.
                        if (this.Parent is ReportViewModel)
                        {
                            return;
                        }

                        ReportModel reportModel = MainViewModel.Instance.GetReportModel(nodeModel.Id);

                        // Unknown report ids are ignored.
                        if (reportModel == null)
                            return;

                        if (!this.Contains<ReportModel, ReportViewModel>(reportModel))
                        {
                            ReportViewModel reportVM = new ReportViewModel(this, reportModel, true);
                            MainViewModel.Instance.ReportVMs.AddObjectViewModel(reportVM);
                            this.AddChild(reportVM, true);
                        }
                    }
                    break;

                case NodeTypes.reportGroup:
                    {
                        GroupModel reportGroupModel = MainViewModel.Instance.ReportVMs.GetGroupModel(nodeModel.Id);
                        if (reportGroupModel != null && !this.Contains(reportGroupModel))
                        {
                            ReportGroupViewModel reportGroupVM = new ReportGroupViewModel(this, reportGroupModel);
                            MainViewModel.Instance.ReportVMs.AddGroupViewModel(reportGroupVM);
                            this.AddChild(reportGroupVM, true);
                        }
                    }
                    break;

                case NodeTypes.syslog:
                    {
                        // A host has at most one real-time syslog child.
                        List<TreeNodeViewModel> children = this.GetChildren(typeof(RealTimeSyslogViewModel));
                        if (children == null || children.Count == 0)
                        {
                            this.AddChild(new RealTimeSyslogViewModel(this, this.Model), true);
                        }    
                    }           
                    break;
                    
                case NodeTypes.textlog:
                    {
                        // Only the monitor node whose template id equals nodeModel.Id takes text
                        // log children. The child is skipped when one with the same key and text
                        // already exists, and the file name becomes its caption.
                        if (this.IsMonitor &&
                            this.Template.Id == nodeModel.Id &&
                            this.GetChild<LogRepositoryLogViewModel>(nodeModel.Key, nodeModel.Text) == null)
                        {
                            LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, LogTypes.FileMonitor, this.MonitorModel.Host, nodeModel.Key, nodeModel.FileName, null, this.Template);
                            this.AddChild(logVM, true);
                        }
                    }
                    break;

                default:
                    // Any node type not handled above is rejected with NotImplementedException.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Applies one removed-node notification. A text log for this monitor is first closed and
        /// removed by its text. The children are then scanned for the first one matching the node's
        /// type and id; that child is unregistered and removed, and the method returns at once, so
        /// the loop never continues over the changed collection. When nothing matches, the tree is
        /// left unchanged.
        /// </summary>
        public void DeleteChild(NodeModel nodeModel)
        {
            if (nodeModel.Type == NodeTypes.textlog &&
                this.IsMonitor &&
                this.Template.Id == nodeModel.Id)
            {
                LogRepositoryLogViewModel vm = this.GetChild<LogRepositoryLogViewModel>(nodeModel.Text);
                if (vm != null)
                {
                    vm.Close();
                    this.RemoveChild(vm);
                }
            }

            foreach (TreeNodeViewModel vm in this.Children)
            {
                switch (nodeModel.Type)
                {
                    case NodeTypes.template:
                        TemplateViewModel templateVM = vm as TemplateViewModel;
                        // Template children are also closed, and OnChildDeleted is raised after
                        // the removal.
                        if (templateVM != null && nodeModel.Id == ((TemplateViewModel)vm).Model.Id)
                        {
                            MainViewModel.Instance.TemplateVMs.RemoveObjectViewModel((TemplateViewModel)vm);
                            vm.Close();
                            this.RemoveChild(vm);
                            OnChildDeleted?.Invoke(templateVM);
                            return;
                        }
                        break;

                    case NodeTypes.templateGroup:
                        TemplateGroupViewModel templateGroupVM = vm as TemplateGroupViewModel;
                        if (templateGroupVM != null && nodeModel.Id == templateGroupVM.Model.Id)
                        {
                            MainViewModel.Instance.TemplateVMs.RemoveGroupViewModel(templateGroupVM);
                            this.RemoveChild(vm);
                            return;
                        }

                        // A template group id can also name a templates root child, which is
                        // unregistered and removed the same way.
                        TemplatesViewModel templatesVM = vm as TemplatesViewModel;
                        if (templatesVM != null && nodeModel.Id == templatesVM.Model.Id)
                        {
                            MainViewModel.Instance.TemplateVMs.RemoveGroupViewModel(templatesVM);
                            this.RemoveChild(vm);
                            return;
                        }
                        break;

                    case NodeTypes.report:
                        ReportViewModel reportVM = vm as ReportViewModel;
                        if (reportVM != null && nodeModel.Id == reportVM.Model.Id)
                        {
                            MainViewModel.Instance.ReportVMs.RemoveObjectViewModel(reportVM);
                            this.RemoveChild(vm);
                            return;
                        }
                        break;

                    case NodeTypes.reportGroup:
                        ReportGroupViewModel reportGroupVM = vm as ReportGroupViewModel;
                        if (reportGroupVM != null && nodeModel.Id == reportGroupVM.Model.Id)
                        {
                            MainViewModel.Instance.ReportVMs.RemoveGroupViewModel(reportGroupVM);
                            this.RemoveChild(vm);
                            return;
                        }

                        // Likewise, a report group id can name a reports root child.
                        ReportsViewModel reportsVM = vm as ReportsViewModel;
                        if (reportsVM != null && nodeModel.Id == reportsVM.Model.Id)
                        {
                            MainViewModel.Instance.ReportVMs.RemoveGroupViewModel(reportsVM);
                            this.RemoveChild(vm);
                            return;
                        }
                        break;

                    // Any real-time syslog child matches, since a host holds at most one.
                    case NodeTypes.syslog:
                        {
                            if (vm is RealTimeSyslogViewModel)
                            {
                                vm.Close();
                                this.RemoveChild(vm);
                                return;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// On a validation failure, HasErrors is cleared and an exception with the localized
        /// validation message is thrown before anything is sent. Otherwise the model goes to
        /// MainViewModel to be created.
        /// </summary>
        public async Task Create()
        {
            if (!this.Validate())
            {
                this.HasErrors = false;
                throw new Exception(Resources.VALIDATION_ERRORS);
            }
            
            await MainViewModel.Instance.CreateModel<HostModel>(this.Model);
        }

        /// <summary>
        /// Validation runs only when validate is true, and a failure throws before the update is
        /// sent.
        /// </summary>
        public override async Task Save(bool validate = true)
        {

            if (validate && !this.Validate())
            {
                throw new Exception(Resources.VALIDATION_ERRORS);
            }

            await MainViewModel.Instance.UpdateModel<HostModel>(this.Model);
        }

        /// <summary>
        /// Deletes this host when asked for itself. For a child template, template group, report or
        /// report group it instead removes that assignment. Each type test is separate, so a view
        /// model of one of those kinds triggers only its own unassign call.
        /// </summary>
        public override async Task Delete(BaseViewModel baseVM)
        {
            if (baseVM == this)
            {
                await MainViewModel.Instance.DeleteModel<HostModel>(this.Model);
            }

            TemplateViewModel templateVM = baseVM as TemplateViewModel;
            if (templateVM != null)
            {
                await MainViewModel.Instance.UnassignTemplateFromHost(templateVM);
            }

            TemplateGroupViewModel templateGroupVM = baseVM as TemplateGroupViewModel;
            if (templateGroupVM != null)
            {
                await MainViewModel.Instance.UnassignHostFromTemplateGroup(this, templateGroupVM);
            }

            ReportViewModel reportVM = baseVM as ReportViewModel;
            if (reportVM != null)
            {
                await MainViewModel.Instance.UnassignReportFromHost(this, reportVM);
            }

            ReportGroupViewModel reportGroupVM = baseVM as ReportGroupViewModel;
            if (reportGroupVM != null)
            {
                await MainViewModel.Instance.UnassignHostFromReportGroup(this, reportGroupVM);
            }
        }

        /// <summary>
        /// The detail view and the properties view both open the same document for this node.
        /// </summary>
        public override void ViewDetail()
        {
            MainViewModel.Instance.ViewDoc(this);
        }

        public override void Properties(object sender)
        {
            MainViewModel.Instance.ViewDoc(this);
        }

        void New(object sender)
        {
            MainViewModel.Instance.New(this);
        }

        /// <summary>
        /// The assign and copy helpers pass this node to the matching Commands handler and await
        /// it.
        /// </summary>
        private async Task AssignTemplate()
        {
            await Commands.AssignTemplatesToHost(this);
        }

        private async Task AssignReport()
        {
            await Commands.AssignReportsToHost(this);
        }

        private async Task CopyAssignmentsToHost()
        {
            await Commands.CopyAssignmentsToHost(this);
        }

        /// <summary>
        /// Backs the Unassign menu item by handing this node to MainViewModel.Unassign.
        /// </summary>
        private async Task UnassignPrompt()
        {
            await MainViewModel.Instance.Unassign(this);
        }

        /// <summary>
        /// Picks the assignment to drop from where the node sits. Under the hosts root or a host
        /// group, the node leaves that group. A monitor node unassigns its template, and a node
        /// under a report unassigns that report. Under a templates or reports root or group, it
        /// leaves that group. A node under any other parent does nothing.
        /// </summary>
        public async Task Unassign()
        {
            if (this.Parent is HostsViewModel || this.Parent is HostGroupViewModel)
            {
                await MainViewModel.Instance.UnassignObjectFromGroup(this);
            }
            else if (this.IsMonitor)
            {
                await MainViewModel.Instance.UnassignHostFromTemplate(this);
            }
            else
            {
                ReportViewModel reportVM = this.Parent as ReportViewModel;
                if (reportVM != null)
                {
                    await MainViewModel.Instance.UnassignReportFromHost(this, reportVM);
                }
                else
                {
                    if (this.Parent is TemplatesViewModel || this.Parent is TemplateGroupViewModel)
                    {
                        await MainViewModel.Instance.UnassignHostFromTemplateGroup(this, (GroupViewModel)this.Parent);
                    }
                    if (this.Parent is ReportsViewModel || this.Parent is ReportGroupViewModel)
                    {
                        await MainViewModel.Instance.UnassignHostFromReportGroup(this, (GroupViewModel)this.Parent);
                    }
                }
            }
        }

        private async Task UnassignAll()
        {
            await MainViewModel.Instance.UnassignAll(this);
        }

        /// <summary>
        /// Clear alert, execute, execute all, cancel and reset state each await the matching
        /// MainViewModel call with this node.
        /// </summary>
        public async Task ClearAlert()
        {
            await MainViewModel.Instance.ClearAlert(this);
        }

        public void History(object sender)
        {
            MainViewModel.Instance.ViewHistory(this);
        }

        public async Task Execute()
        {
            await MainViewModel.Instance.Execute(this);
        }

        /// <summary>
        /// Monitor nodes open history and then execute. Plain hosts that have a waiting-for-result
        /// view model run one call at a time: a second call while the flag is set returns at once,
        /// and the finally block clears the flag even when Execute throws. When neither applies,
        /// nothing runs.
        /// </summary>
        public async Task ExecuteVerbose()
        {
            if (this.IsMonitor)
            {
                MainViewModel.Instance.ViewHistory(this);
                await this.Execute();
            }
            else if (this.IIsWaitingForResultVM != null)
            {
                if (this.IIsWaitingForResultVM.IsWaitingForResult)
                {
                    return;
                }

                this.IIsWaitingForResultVM.IsWaitingForResult = true;
                try
                {
                    this.InitializeVerboseVM();
                    await MainViewModel.Instance.Execute(this);
                }
                finally
                {
                        this.IIsWaitingForResultVM.IsWaitingForResult = false;
                    }
                }
            }

        public async Task ExecuteAll()
        {
            await MainViewModel.Instance.ExecuteAll(this);
        }

        /// <summary>
        /// Opens a summary document built from this host's model.
        /// </summary>
        private void Summary(object sender)
        {
            MainViewModel.Instance.AddDocView(new HostSummaryDocViewModel(this.Model), true);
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
        /// Builds a new context menu on each read, with null entries between groups as separators.
        /// Monitor nodes get History and, when the template supports scanning, the two execute
        /// items. Plain hosts get the summary and New items. The Clear item appears only when
        /// MonitorState comes after Initialized in the enum, and its text names that state.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                List<MenuItemModel> itemModels = new List<MenuItemModel>();

                if (this.IsMonitor)
                {
                    if (this.MonitorState > ResultState.Initialized)
                    {
                        itemModels.Add(new MenuItemModel(string.Format("{0} {1}", Resources.CLEAR, MonitorState), "VectorCheckBoxOutlineMenuItemStyle", ClearAlertCommand));
                        itemModels.Add(null);
                    }

                    itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_HISTORY, "VectorExploreMenuItemStyle", new Command(History)));
                    itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_HOST_PROPERTIES, "VectorPencilMenuItemStyle", this.PropertiesCommand));

                    if (this.MonitorModel.Template.SupportsScan)
                    {
                        itemModels.Add(null);
                        itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE, "VectorRefreshMenuItemStyle", new AsyncCommand(() => Execute())));
                        itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_VERBOSE, "VectorRefreshMenuItemStyle", new AsyncCommand(() => ExecuteVerbose())));
                    }

                }
                else
                {
                    if (this.MonitorState > ResultState.Initialized)
                    {
                        itemModels.Add(new MenuItemModel(string.Format("{0} {1}", Resources.CLEAR, MonitorState), "VectorCheckBoxOutlineMenuItemStyle", ClearAlertCommand));
                        itemModels.Add(null);
                    }
                    itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_VIEW_SUMMARY_REPORT, null, SummaryCommand));
                    itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_HOST_PROPERTIES, "VectorPencilMenuItemStyle", this.PropertiesCommand));
                    itemModels.Add(null);
                    itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_NEW, "VectorPlusMenuItemStyle", NewCommand));
                }

                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_ASSIGN_TEMPLATE, null, AssignTemplateCommand));
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_ASSIGN_REPORT, null, AssignReportCommand));
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN, "VectorMinusBoxOutlineMenuItemStyle", new AsyncCommand(() => UnassignPrompt())));

                // Unassign All is offered to plain hosts only.
                if (!this.IsMonitor)
                {
                    itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN_ALL, "VectorCollapseAllMenuItemStyle", UnassignAllCommand));
                }

                itemModels.Add(null);

                // Execute All appears only when the tree root is the hosts root.
                if (this.Root is HostsViewModel)
                {
                    itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_ALL, "VectorRefreshMenuItemStyle", this.ExecuteAllCommand));
                    itemModels.Add(null);
                }

                // The caption and icon follow Enabled: an enabled host offers Disable, and a
                // disabled one offers Enable.
                itemModels.Add(new MenuItemModel(this.Enabled ? Resources.MENU_ITEM_DISABLE : Resources.MENU_ITEM_ENABLE, (this.Enabled ? "VectorStopMenuItemStyle" : "VectorPlayMenuItemStyle"), this.EnableDisableCommand));
                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", this.CopyCommand, Resources.MENU_ITEM_COPY_SHORTCUT));

                // Copy Assignments is offered to plain hosts only.
                if (!this.IsMonitor)
                {
                    itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_COPY_ASSIGNMENTS, null, this.CopyAssignmentsToHostCommand));
                }

                // The link item needs both a registered paste check and that check's approval for
                // this node.
                if ((Commands.ShowTemplatePasteCommand != null) && Commands.ShowTemplatePasteCommand(this))
                {
                    itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, this.LinkCommand, Resources.MENU_ITEM_LINK_SHORTCUT));
                }

                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", DeletePromptCommand, Resources.MENU_ITEM_DELETE_SHORTCUT));
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_RENAME, "VectorTextBoxMenuItemStyle", RenameCommand, Resources.MENU_ITEM_RENAME_SHORTCUT));
                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_RESET_STATE, null, ResetStateCommand));

                // Merge shows whenever at least one of the three browsers below is offered.
                if (this.Model.SnmpClientModel.Enabled || this.IsFileSystemTreeNode || this.IsWindowsTreeNode)
                {
                    itemModels.Add(null);
                    itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_MERGE, "MergeMenuStyle", new Command(Merge)));
                }

                if (this.Model.SnmpClientModel.Enabled)
                {
                    itemModels.Add(new MenuItemModel(Resources.SNMP_BROWSER_TITLE, null, this.SnmpBrowserCommand));
                }

                if (this.IsFileSystemTreeNode)
                {
                    itemModels.Add(new MenuItemModel(Resources.TAB_FILE_SYSTEM, null, this.FileSystemBrowserCommand));
                }

                if (this.IsWindowsTreeNode)
                {
                    itemModels.Add(new MenuItemModel(Resources.REGSITRY_BROWSER_TITLE, null, this.RegistryBrowserCommand));
                }

                return new ObservableCollection<MenuItemModel>(itemModels);
            }
        }

        /// <summary>
        /// Shorter menu for list views, with the same Clear rule, the summary and properties items,
        /// and the enable toggle.
        /// </summary>
        public override ObservableCollection<MenuItemModel> ListMenuItemVMs
        {
            get
            {
                List<MenuItemModel> itemModels = new List<MenuItemModel>();

                if (this.MonitorState > ResultState.Initialized)
                {
                    itemModels.Add(new MenuItemModel(string.Format("{0} {1}", Resources.CLEAR, MonitorState), "VectorCheckBoxOutlineMenuItemStyle", ClearAlertCommand));
                    itemModels.Add(null);
                }

                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_VIEW_SUMMARY_REPORT, null, SummaryCommand));
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_HOST_PROPERTIES, "VectorPencilMenuItemStyle", this.PropertiesCommand));
                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(this.Enabled ? Resources.MENU_ITEM_DISABLE : Resources.MENU_ITEM_ENABLE, (this.Enabled ? "VectorStopMenuItemStyle" : "VectorPlayMenuItemStyle"), this.EnableDisableCommand));
 
                return new ObservableCollection<MenuItemModel>(itemModels);
            }
        }

        /// <summary>
        /// True when SFTP or FTP access is enabled, or when any template child is an event log
        /// subtype or one of the listed template types. The child scan stops at the first match.
        /// Drives the file system browser and Merge menu items.
        /// </summary>
        public bool IsFileSystemTreeNode
        {
            get
            {
                if (this.Model.SftpClientModel.Enabled)
                {
                    return true;
                }

                if (this.Model.FtpClientModel.Enabled)
                {
                    return true;
                }

                foreach (TreeNodeViewModel vm in this.Children)
                {                    
                    TemplateViewModel templateVM = vm as TemplateViewModel;
                    if (templateVM != null)
                    {
                        switch (templateVM.TemplateSubType)
                        {
                            case TemplateSubTypes.EventLogConsolidation:
                            case TemplateSubTypes.EventLogMonitor:
                            case TemplateSubTypes.EventLogBackup:
                                return true;                              
                        }

                        switch (templateVM.Type)
                        {                          
                            case TemplateTypes.FileMonitor:
                            case TemplateTypes.DirectoryCleaner:
                            case TemplateTypes.DirectoryWatcherMonitor:
                            case TemplateTypes.DirectorySizeMonitor:
                            case TemplateTypes.FileIntegrityMonitor:
                            case TemplateTypes.FileConsolidation:
                            case TemplateTypes.CpuMonitor:
                            case TemplateTypes.MemoryMonitor:
                            case TemplateTypes.ServiceMonitor:
                            case TemplateTypes.DiskSpaceMonitor:
                            case TemplateTypes.SmartMonitor:
                            case TemplateTypes.DefragFunction:
                            case TemplateTypes.DiskSpaceSharesMonitor:
                                return true;                                
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Runs the same child scan as IsFileSystemTreeNode with its own list of template types and
        /// no client check. Drives the registry browser and Merge items.
        /// </summary>
        public bool IsWindowsTreeNode
        {
            get
            {
                foreach (TreeNodeViewModel vm in this.Children)
                {
                    TemplateViewModel templateVM = vm as TemplateViewModel;
                    if (templateVM != null)
                    {
                        switch (templateVM.TemplateSubType)
                        {
                            case TemplateSubTypes.EventLogConsolidation:
                            case TemplateSubTypes.EventLogMonitor:
                            case TemplateSubTypes.EventLogBackup:
                                return true;
                        }

                        switch (templateVM.Type)
                        {
                            case TemplateTypes.DeleteTempFiles:
                            case TemplateTypes.CpuMonitor:
                            case TemplateTypes.MemoryMonitor:
                            case TemplateTypes.LogonMonitor:
                            case TemplateTypes.ServiceMonitor:
                            case TemplateTypes.ProcessMonitor:
                            case TemplateTypes.RegistryMonitor:
                            case TemplateTypes.DiskSpaceMonitor:
                            case TemplateTypes.SmartMonitor:
                            case TemplateTypes.DefragFunction:
                            case TemplateTypes.DiskSpaceSharesMonitor:
                            case TemplateTypes.WindowsSSLCertificateMonitor:
                            case TemplateTypes.PerformanceCounterMonitor:
                                return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Fixed menu that ignores monitor mode and always offers New, Unassign All and Execute
        /// All, with the same Clear and link rules as the main menu.
        /// </summary>
        public ObservableCollection<MenuItemModel> HostInventlryMenuItemVMs
        {
            get
            {
                List<MenuItemModel> itemModels = new List<MenuItemModel>();

                if (this.MonitorState > ResultState.Initialized)
                {
                    itemModels.Add(new MenuItemModel(string.Format("{0} {1}", Resources.CLEAR, MonitorState), "VectorCheckBoxOutlineMenuItemStyle", ClearAlertCommand));
                    itemModels.Add(null);
                }

                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_VIEW_SUMMARY_REPORT, null, SummaryCommand));
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_HOST_PROPERTIES, "VectorPencilMenuItemStyle", this.PropertiesCommand));
                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_NEW, "VectorPlusMenuItemStyle", NewCommand));
                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_ASSIGN_TEMPLATE, null, AssignTemplateCommand));
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_ASSIGN_REPORT, null, AssignReportCommand));
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN_ALL, "VectorCollapseAllMenuItemStyle", UnassignAllCommand));
                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_ALL, "VectorRefreshMenuItemStyle", ExecuteAllCommand));
                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(this.Enabled ? Resources.MENU_ITEM_DISABLE : Resources.MENU_ITEM_ENABLE, (this.Enabled ? "VectorStopMenuItemStyle" : "VectorPlayMenuItemStyle"), this.EnableDisableCommand));
                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", this.CopyCommand, Resources.MENU_ITEM_COPY_SHORTCUT));

                if ((Commands.ShowTemplatePasteCommand != null) && Commands.ShowTemplatePasteCommand(this))
                {
                    itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, this.LinkCommand, Resources.MENU_ITEM_LINK_SHORTCUT));
                }

                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", DeletePromptCommand, Resources.MENU_ITEM_DELETE_SHORTCUT));
                itemModels.Add(null);
                itemModels.Add(new MenuItemModel(Resources.MENU_ITEM_RESET_STATE, null, ResetStateCommand));

                return new ObservableCollection<MenuItemModel>(itemModels);
            }
        }

        /// <summary>
        /// Works on a copy with Enabled flipped, so the live model is not changed here. Enabling
        /// sends the copy as an update. Disabling instead passes this node to
        /// MainViewModel.EnableDisable, which does not receive the copy.
        /// </summary>
        public async Task EnableDisable()
        {
            HostModel hostModel = new HostModel(this.Model);
            hostModel.Enabled = !this.Enabled;

            if (hostModel.Enabled)
            {
                await MainViewModel.Instance.UpdateModel<HostModel>(hostModel);
            }
            else
            {
                MainViewModel.Instance.EnableDisable(this);
            }
        }

        /// <summary>
        /// Copies through the HostModel copy constructor. Rename relies on it so its edits stay off
        /// the live model until the server call returns.
        /// </summary>
        protected override HostModel CopyModel()
        {
            return new HostModel(this.Model);
        }

        /// <summary>
        /// Sets the alias on a copy, then creates the host when the model is still new, taking the
        /// returned model, or updates it otherwise. Only then is the result copied into Model and
        /// Text refreshed. A failed call leaves Model with its old alias and shows the exception.
        /// </summary>
        protected override async Task Rename(string value)
        {
            try
            {
                HostModel newModel = this.CopyModel();
                newModel.Alias = value;

                if (this.Model.IsNew)
                {
                    newModel = await MainViewModel.Instance.CreateModel<HostModel>(newModel);
                }
                else
                {
                    await MainViewModel.Instance.UpdateModel<HostModel>(newModel);
                }

                this.Model.Copy(newModel);
                this.Text = this.Model.ToString();
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        /// <summary>
        /// The setter raises a change only when a different object is assigned, so a separate
        /// status object with equal content still counts as a change.
        /// </summary>
        public MonitorStatusModel Status
        {
            get
            {
                return this.status;
            }
            set
            {
                if (!Object.ReferenceEquals(this.status, value))
                {
                    this.status = value;
                    this.NotifyPropertyChanged("Status");
                }
            }
        }

        /// <summary>
        /// Only the monitor node for the given template reacts. Passing templateId on lets the call
        /// past the monitor guard in OnStateUpdated.
        /// </summary>
        public void OnMonitorRunningStateUpdated(uint templateId, MonitorStatusModel status)
        {
            if (this.IsMonitor && this.MonitorModel.Template.Id == templateId)
            {
                this.OnStateUpdated(status, templateId);
            }
        }

        /// <summary>
        /// A new value raises changes for State, ImageStyle, LevelString and Opacity so bindings
        /// read them again; assigning the current value raises nothing.
        /// </summary>
        public ResultState MonitorState
        {
            get
            {
                return this.state;
            }
            set
            {
                if (this.state != value)
                {
                    this.state = value;
                    this.NotifyPropertyChanged("State");
                    this.NotifyPropertyChanged("ImageStyle");
                    this.NotifyPropertyChanged("LevelString");
                    this.NotifyPropertyChanged("Opacity");
                }
            }
        }

        /// <summary>
        /// A disabled model shows as Disabled whatever state is stored.
        /// </summary>
        public string LevelString
        {
            get
            {
                if (!this.Model.Enabled)
                {
                    return ResultState.Disabled.ToCurrentCultureString();
                }
                return state.ToCurrentCultureString();
            }
        }

        /// <summary>
        /// Monitor nodes accept only updates that carry a template id, which
        /// OnMonitorRunningStateUpdated supplies, so host-wide pushes leave them alone. An accepted
        /// status sets Status, IsRunning, MonitorState and Tooltip, then updates the result
        /// children according to the shape of its result.
        /// </summary>
        public void OnStateUpdated(MonitorStatusModel status, uint? templateId = null)
        {
            if (this.IsMonitor && !templateId.HasValue)
            {
                return;
            }

            // When the model is the extended host type, the status is stored on it as well.
            HostModelEx hostModelEx = this.Model as HostModelEx;

            if (hostModelEx != null)
            {
                hostModelEx.Status = status;
            }

            this.Status = status;

            this.IsRunning = status.IsRunning;
            this.MonitorState = status.State;
            this.Tooltip = status.Message;

            // A single keyed result updates or adds just that child, and the method stops there.
            BaseKeyResultModel keyItemResultModel = status.SResultModel.ResultModel as BaseKeyResultModel;
            if (keyItemResultModel != null)
            {
                this.OnStateUpdated(keyItemResultModel);
                return;
            }

            // A result collection reconciles the children in three passes: items whose result is
            // gone are dropped, the rest get their result refreshed, and children are added for
            // new results. With children C: and D: and results C: and E: on a disk monitor, D: is
            // removed, C: gets its new result and E: is added.
            IResultModelCollection resultItemModels = status.SResultModel.ResultModel as IResultModelCollection;
            if (resultItemModels != null)
            {
                List<TreeNodeViewModel> deleteMonitorItemViewModels = null;
                foreach (var tmvm in this.Children)
                {
                    SResultModel matchingResult = null;

                    MonitorItemViewModel monitorItemViewModel = tmvm as MonitorItemViewModel;
                    if (monitorItemViewModel != null)
                    {
                        // Items with no result yet are kept. File results are matched by key and
                        // file name, and other results by key alone.
                        if (monitorItemViewModel.ResultItem != null)
                        {
                            BaseFileResultModel logRepositoryLog = monitorItemViewModel.ResultItem as BaseFileResultModel;
                            if (logRepositoryLog != null)
                            {
                                matchingResult = resultItemModels.Get(logRepositoryLog.Key, logRepositoryLog.FileName);
                            }
                            else
                            {
                                matchingResult = resultItemModels.Get(monitorItemViewModel.ResultItem.Key);
                            }

                            if (matchingResult == null)
                            {
                                if (deleteMonitorItemViewModels == null)
                                {
                                    deleteMonitorItemViewModels = new List<TreeNodeViewModel>();
                                }

                                deleteMonitorItemViewModels.Add(tmvm);
                            }
                        }
                    }
                }

                // Removal waits until the scan has ended, keeping Children unchanged during the
                // enumeration.
                if (deleteMonitorItemViewModels != null)
                {
                    foreach (var tmvm in deleteMonitorItemViewModels)
                    {                      
                        tmvm.Remove();
                    }
                }

                // Each surviving item's result is refreshed from the collection, using the same
                // key and file name lookup as the first pass.
                foreach (var tmvm in this.Children)
                {
                    MonitorItemViewModel monitorItemViewModel = tmvm as MonitorItemViewModel;
                    if (monitorItemViewModel != null)
                    {
                        BaseFileResultModel logRepositoryLog = monitorItemViewModel.ResultItem as BaseFileResultModel;
                        if (logRepositoryLog != null)
                        {
                            monitorItemViewModel.ResultItem = resultItemModels.GetResultItemModel(logRepositoryLog.Key, logRepositoryLog.FileName);
                        }
                        else
                        {
                            BaseKeyResultModel keyResultModel = monitorItemViewModel.ResultItem;
                            if (keyResultModel != null)
                            {
                                monitorItemViewModel.ResultItem = resultItemModels.GetResultItemModel(keyResultModel.Key);
                            }
                        }
                    }
                }

                // keyItemResultModel is reassigned for every result to that result seen as a key
                // result, and it is what new children receive.
                foreach (var itemResult in resultItemModels.ResultItems)
                {
                    keyItemResultModel = itemResult.ResultModel as BaseKeyResultModel;
                    BaseFileResultModel logRepositoryLog = itemResult.ResultModel as BaseFileResultModel;
                    // For file results, a missing child is built according to the template kind.
                    // An existing item gets the new result only when it is a different object.
                    if (logRepositoryLog != null)
                    {
                        TreeNodeViewModel monitorItemViewModel = this.GetChild<TreeNodeViewModel>(logRepositoryLog.Key, logRepositoryLog.Caption);
                        if (monitorItemViewModel == null)
                        {
                            BaseTemplateLogCollectionModel logCollectionModel = this.Template.TypeModel as BaseTemplateLogCollectionModel;
                            if (logCollectionModel != null)
                            {
                                LogTypes logType = logCollectionModel.LogType;
                                LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, logType, this.MonitorModel.Host, logRepositoryLog.Key, logRepositoryLog.Caption, keyItemResultModel, this.Template);
                                this.AddChild(logVM, true);
                            }
                            else if (this.Template.TypeModel is DigitalSignatureMonitorModel)
                            {
                                FileMonitorItemTreeViewModel vm = new FileMonitorItemTreeViewModel(this, keyItemResultModel);
                                this.AddChild(vm, true);
                            }
                            else if (this.Template.TypeModel is IDiskMonitorModel)
                            {
                                DiskMonitorItemTreeViewModel vm = new DiskMonitorItemTreeViewModel(this, keyItemResultModel);
                                this.AddChild(vm, true);
                            }
                            else if (!(this.Template.TypeModel is IFileMonitorModel) && this.Template.TypeModel is IDirectoryMonitorModel)
                            {
                                DirectoryMonitorItemTreeViewModel vm = new DirectoryMonitorItemTreeViewModel(this, keyItemResultModel);
                                this.AddChild(vm, true);
                            }
                        }
                        else
                        {
                            MonitorItemViewModel itemMonitorVM =  monitorItemViewModel as MonitorItemViewModel;
                            if (itemMonitorVM != null && !object.ReferenceEquals(itemMonitorVM.ResultItem, logRepositoryLog))
                            {
                                itemMonitorVM.ResultItem = logRepositoryLog;
                            }
                        }
                    }
                    else if (keyItemResultModel != null && (this.GetChild<TreeNodeViewModel>(keyItemResultModel.Key, keyItemResultModel.Caption) == null))
                    {
                        BaseTemplateLogCollectionModel logCollectionModel = this.Template.TypeModel as BaseTemplateLogCollectionModel;
                        if (logCollectionModel != null)
                        {
                            LogTypes logType = logCollectionModel.LogType;
                            LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, logType, this.MonitorModel.Host, keyItemResultModel.Key, keyItemResultModel.Caption, keyItemResultModel, this.Template);
                            this.AddChild(logVM, true);
                        }
                        else if (this.Template.TypeModel is IDiskMonitorModel)
                        {
                            DiskMonitorItemTreeViewModel vm = new DiskMonitorItemTreeViewModel(this, keyItemResultModel);
                            this.AddChild(vm, true);
                        }
                        else if (this.Template.TypeModel is IFileMonitorModel)
                        {
                        }
                        else if (this.Template.TypeModel is IDirectoryMonitorModel)
                        {
                            DirectoryMonitorItemTreeViewModel vm = new DirectoryMonitorItemTreeViewModel(this, keyItemResultModel);
                            this.AddChild(vm, true);
                        }
                    }
                }

                return;
            }

            // Any other status shape clears every result item child, unless the state is
            // Initialized, which keeps them.
            if (status.State != ResultState.Initialized)
            {
                List<TreeNodeViewModel> deleteChildren = null;
                foreach (var vm in this.Children)
                {
                    if (vm is MonitorItemViewModel)
                    {
                        if (deleteChildren == null)
                        {
                            deleteChildren = new List<TreeNodeViewModel>();
                        }

                        deleteChildren.Add(vm);
                    }
                }

                if (deleteChildren != null)
                {
                    this.Children.RemoveRange(deleteChildren);
                }
            }
        }

        /// <summary>
        /// Handles one keyed result. File results find their child by key and caption, and others
        /// by key alone. A missing child is created only for log collection templates; an existing
        /// result item child gets the new result, and other child kinds are left alone.
        /// </summary>
        public void OnStateUpdated(BaseKeyResultModel keyResultModel)
        {
            TreeNodeViewModel monitorItemViewModel;

            BaseFileResultModel fileMonitorItemResultModel = keyResultModel as BaseFileResultModel;
            if (fileMonitorItemResultModel != null)
            {
                monitorItemViewModel = this.GetChild<TreeNodeViewModel>(fileMonitorItemResultModel.Key, fileMonitorItemResultModel.Caption);
                if (monitorItemViewModel == null)
                {
                    BaseTemplateLogCollectionModel logCollectionModel = this.Template.TypeModel as BaseTemplateLogCollectionModel;
                    if (logCollectionModel != null)
                    {
                        LogTypes logType = logCollectionModel.LogType;
                        LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, logType, this.MonitorModel.Host, fileMonitorItemResultModel.Key, fileMonitorItemResultModel.Caption, fileMonitorItemResultModel, this.Template);
                        this.AddChild(logVM, true);
                    }
                }
                else
                {
                    MonitorItemViewModel itemMonitorVM = monitorItemViewModel as MonitorItemViewModel;
                    if (itemMonitorVM != null)
                    {
                        itemMonitorVM.ResultItem = keyResultModel;
                    }
                }
            }
            else
            {
                monitorItemViewModel = this.GetChild<TreeNodeViewModel>(keyResultModel.Key);
                if (monitorItemViewModel == null)
                {
                    BaseTemplateLogCollectionModel logCollectionModel = this.Template.TypeModel as BaseTemplateLogCollectionModel;
                    if (logCollectionModel != null)
                    {
                        LogTypes logType = logCollectionModel.LogType;
                        LogRepositoryLogViewModel logVM = new LogRepositoryLogViewModel(this, logType, this.MonitorModel.Host, keyResultModel.Key, keyResultModel.Caption, keyResultModel, this.Template);
                        this.AddChild(logVM, true);
                    }
                }
                else
                {
                    MonitorItemViewModel itemMonitorVM = monitorItemViewModel as MonitorItemViewModel;
                    if (itemMonitorVM != null)
                    {
                        itemMonitorVM.ResultItem = keyResultModel;
                    }
                }
            }
        }

        private async Task ResetState()
        {
            await MainViewModel.Instance.ResetState(this);
        }

        /// <summary>
        /// Plain hosts use the model's text. Monitor nodes read as host and template joined by " |
        /// ".
        /// </summary>
        public override string ToString()
        {
            if (!this.IsMonitor)
                return this.Model.ToString();

            return string.Format("{0} | {1}", this.Host, this.Template);
        }

        public void SnmpBrowser(object sender)
        {
            MainViewModel.Instance.ViewSnmpBrowser(this);
        }

        public void FileSystemBrowser(object sender)
        {
            MainViewModel.Instance.ViewFileSystemBrowser(this);
        }

        public void RegistryBrowser(object sender)
        {
            MainViewModel.Instance.ViewRegistryBrowser(this);
        }

        /// <summary>
        /// Backing list for the file system list view. It must be set before SelectedItems or
        /// ClearSelectedItems run, because both enumerate it.
        /// </summary>
        public MyObservableCollection<FileSystemListItemViewModel> ListItemVMs { get; set; }

        /// <summary>
        /// Senders that are not file system list items are ignored.
        /// </summary>
        public void SelectItem(object sender)
        {
            FileSystemListItemViewModel listItemVM = sender as FileSystemListItemViewModel;
            if (listItemVM != null)
            {
                listItemVM.IsSelected = true;
            }
        }

        /// <summary>
        /// Returns a new list on each read, holding the selected items in list order.
        /// </summary>
        public List<object> SelectedItems
        {
            get
            {
                List<object> result = new List<object>();
                foreach (var vm in this.ListItemVMs)
                {
                    if (vm.IsSelected)
                    {
                        result.Add(vm);
                    }
                }

                return result;
            }
        }

        public void ClearSelectedItems()
        {
            foreach (var vm in this.ListItemVMs)
            {
                vm.IsSelected = false;
            }
        }

        private ExecutionEnabledViewModel executionEnabledVM;
        /// <summary>
        /// Created on the first read around the model's single execution setting and reused
        /// afterwards, so a later swap of Model.ExecutionEnabledModel is not picked up.
        /// </summary>
        public IExecutionEnabledViewModel ExecutionEnabledVM
        {
            get
            {
                if (this.executionEnabledVM != null) return this.executionEnabledVM;
                List<ExecutionEnabledModel> list = new List<ExecutionEnabledModel>() { this.Model.ExecutionEnabledModel };
                this.executionEnabledVM = new ExecutionEnabledViewModel(list);
                return this.executionEnabledVM;
            }
        }

        public void OnSelectedListItemChanged()
        {
        }

        /// <summary>
        /// Opens the merge document for this host.
        /// </summary>
        public void Merge(object sender)
        {
            MainViewModel.Instance.ViewMergeDoc(this);
        }
    }
}
