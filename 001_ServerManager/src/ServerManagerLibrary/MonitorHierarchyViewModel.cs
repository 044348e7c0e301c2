/*
 * Represents one monitor, a host paired with a template, as a node in the monitor hierarchy tree,
 * and keeps its icon, tooltip and child item nodes in step with the monitor's latest status. The
 * constructor resolves the host and template, registers private host and template view models in
 * MainViewModel's lookups, subscribes to the shared monitor state event and starts an initial
 * status fetch. Both the fetch and matching state events feed OnStateUpdated. That method either
 * applies a single key result or reconciles the child nodes against a result collection. Dispose
 * undoes the registrations and the subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class MonitorHierarchyViewModel : BaseObjectViewModel<MonitorHierarchyModel>, IMonitorViewModel, IExecutable, IKeyParameters
    {
        #region Fields

        /// <summary>
        /// Private view models over monitorModel; they are added to the shared lookups, and their
        /// property changes are forwarded from this node.
        /// </summary>
        HostViewModel hostVM;
        TemplateViewModel templateVM;
        MonitorModel monitorModel;
        /// <summary>
        /// Last status received; state holds the result state that picks the tree icon.
        /// </summary>
        MonitorStatusModel status;
        ResultState state;

        #endregion


        #region Constructor

        /// <summary>
        /// Throws KeyNotFoundException when MainViewModel does not know the host or template id.
        /// Both lookups run before any registration, so a failed construction leaves no lookup
        /// entry or event subscription behind; MonitorHierarchysViewModel catches the exception and
        /// gets null.
        /// </summary>
        public MonitorHierarchyViewModel(TreeNodeViewModel parent, MonitorHierarchyModel model)
            : base(parent, model, false)
        {
            ImageStyle = "MonitorHierarchyTreeNodeStyle";

            HostModel host = MainViewModel.Instance.HostVMs.GetObjectModel(model.HostId);
            if (host == null)
                throw new KeyNotFoundException();

            TemplateModel template = MainViewModel.Instance.TemplateVMs.GetObjectModel(model.TemplateId);
            if (template == null)
                throw new KeyNotFoundException();

            monitorModel = new MonitorModel(host, template);
            // The host and template view models share the one MonitorModel built above.
            hostVM = new HostViewModel(null, monitorModel);
            hostVM.PropertyChanged += VM_PropertyChanged;

            templateVM = new TemplateViewModel(null, monitorModel);
            templateVM.PropertyChanged += VM_PropertyChanged;

            // add these view models to the lookup so that the host and template can be retrieved later
            MainViewModel.Instance.HostVMs.AddObjectViewModel(hostVM);
            MainViewModel.Instance.TemplateVMs.AddObjectViewModel(templateVM);

            // register for monitor state events
            MainViewModel.Instance.MonitorStateUpdatedEvent += Instance_MonitorStateUpdatedEvent;

            ImplementsRename = false;

            // retrieve the status model
            InitializeAsync().FireAndForget();
        }

        /// <summary>
        /// The constructor does not await this, so Status stays null until the first status arrives
        /// from GetStatus or from the state event.
        /// </summary>
        private async Task InitializeAsync()
        {
            OnStateUpdated(await MainViewModel.Instance.GetStatus(this));
        }

        #region Event Handlers

        /// <summary>
        /// Applies only events whose key ids are exactly [host id, template id], the order
        /// GetKeyParameters returns. With host 5 and template 9, [5, 9] is applied, while [9, 5],
        /// null or a three-element array is ignored.
        /// </summary>
        void Instance_MonitorStateUpdatedEvent(uint[] keyIds, MonitorStatusModel status)
        {
            if (keyIds != null && keyIds.Length == 2 &&
                keyIds[0] == monitorModel.Host.Id &&
                keyIds[1] == monitorModel.Template.Id)
                OnStateUpdated(status);
        }

        #endregion

        #endregion

        #region BaseObjectViewModel override

        /// <summary>
        /// Reverses each registration made in the constructor. The singleton's event holds a
        /// reference to this node's handler, so without the unsubscription a removed node would
        /// still receive and apply state updates.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            // stop listening to any events
            hostVM.PropertyChanged -= VM_PropertyChanged;
            MainViewModel.Instance.HostVMs.RemoveObjectViewModel(hostVM);

            templateVM.PropertyChanged -= VM_PropertyChanged;
            MainViewModel.Instance.TemplateVMs.RemoveObjectViewModel(templateVM);

            // unregister with the events
            MainViewModel.Instance.MonitorStateUpdatedEvent -= Instance_MonitorStateUpdatedEvent;
        }

        /// <summary>
        /// Re-raises each property change from the private host and template view models under the
        /// same name, so bindings on this node see it.
        /// </summary>
        void VM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // notify on any property changes, this occurs
            // notify when the host or template display tooltip has changed
            // because we don't want to subscribe to each host and template vm individually
            NotifyPropertyChanged(e.PropertyName);
        }

        #endregion

        #region TreeNodeViewModel override


        #region Properties

        public override string Text { get { return monitorModel.Name; } }

        #region IMonitorViewModel Members

        /* We have to implement these 6 members since we are of type IMonitorViewModel */

        public bool IsTemplateMonitor { get { return true; } }

        public bool IsHostMonitor { get { return true; } }

        public bool IsMonitor { get { return true; } }

        /// <summary>
        /// True only when the template's type model implements IKeyMonitorModel; MonitorKey then
        /// returns that model's CollectionKey, and otherwise null.
        /// </summary>
        public bool IsMonitorWithKey { get { return monitorModel.Template.TypeModel is IKeyMonitorModel; } }

        public string MonitorKey
        {
            get
            {
                IKeyMonitorModel type = monitorModel.Template.TypeModel as IKeyMonitorModel;
                if (type != null)
                    return type.CollectionKey;
                
                return null;
            }
        }

        public MonitorModel MonitorModel { get { return monitorModel; } }

        // IMonitorViewModel Members

        public HostModel Host { get { return monitorModel.Host; } }

        public TemplateModel Template { get { return monitorModel.Template; } }

        #endregion 

        /// <summary>
        /// The node is as faded as the more faded of its host and template; host 1.0 and template
        /// 0.4 give 0.4.
        /// </summary>
        public override double Opacity { get { return Math.Min(Host.Opacity, Template.Opacity); } }

        #endregion

        #region Methods

        #region IKeyParameters Members

        /// <summary>
        /// Same order that Instance_MonitorStateUpdatedEvent compares against.
        /// </summary>
        public uint[] GetKeyParameters() { return new uint[] { Host.Id, Template.Id }; }

        #endregion


        #region Properties

        /// <summary>
        /// Opening properties on this node shows its history rather than a properties document, the
        /// same as History.
        /// </summary>
        public override void Properties(object sender)
        {
            MainViewModel.Instance.ViewHistory(this);
        }

        #endregion


        #region Actions

        /// <summary>
        /// This node is not saved or copied through the base class; both members throw
        /// NotSupportedException.
        /// </summary>
        public override Task Save(bool validate = true) { throw new NotSupportedException(); }

        protected override MonitorHierarchyModel CopyModel() { throw new NotSupportedException(); }

        #endregion

        #endregion


        #region SubMenu

        public override bool MenuItemVisibility { get { return true; } }

        /// <summary>
        /// A fresh collection and fresh commands are built on each read.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs 
        { 
            get 
            { 
                return new ObservableCollection<MenuItemModel> 
                { 
                    new MenuItemModel(Resources.MENU_ITEM_HISTORY,
                        "VectorExploreMenuItemStyle",
                        new Command(History)),
                    new MenuItemModel(Resources.MENU_ITEM_HOST_PROPERTIES,
                        "VectorPencilMenuItemStyle",
                        new AsyncCommand(HostProperties)),
                    new MenuItemModel(Resources.MENU_ITEM_TEMPLATE_PROPERTIES,
                        "VectorPencilMenuItemStyle",
                        new Command(TemplateProperties)),
                    new MenuItemModel(Resources.MENU_ITEM_EXECUTE,
                        "VectorRefreshMenuItemStyle",
                        new AsyncCommand(Execute)),                   
                    new MenuItemModel(Resources.MENU_ITEM_EXECUTE_VERBOSE,
                        "VectorRefreshMenuItemStyle",
                        new AsyncCommand(ExecuteVerbose)),
                    new MenuItemModel(Resources.MENU_ITEM_UNASSIGN,
                        "VectorMinusBoxOutlineMenuItemStyle",
                        new AsyncCommand(UnAssign))
                }; 
            }
        }

        public void History(object sender)
        {
            MainViewModel.Instance.ViewHistory(this);
        }

        /// <summary>
        /// Execute and Cancel hand this node to MainViewModel, which runs or cancels the monitor.
        /// </summary>
        public async Task Execute()
        {
            await MainViewModel.Instance.Execute(this);
        }

        /// <summary>
        /// Opens the history view first, then awaits the run through Execute.
        /// </summary>
        public async Task ExecuteVerbose()
        {
            MainViewModel.Instance.ViewHistory(this);
            await Execute();
        }

        public Task Cancel()
        {
            return MainViewModel.Instance.Cancel(this);
        }

        /// <summary>
        /// Host properties return the ViewDoc task to the async command; template properties
        /// discard the returned value.
        /// </summary>
        public Task HostProperties()
        {
            return MainViewModel.Instance.ViewDoc(Host);
        }

        public void TemplateProperties(object sender)
        {
            MainViewModel.Instance.ViewDoc(Template);
        }

        /// <summary>
        /// Does nothing when the parent is not a GroupViewModel.
        /// </summary>
        public async Task UnAssign()
        {
            GroupViewModel vm = Parent as GroupViewModel;
            if (vm != null)
                await MainViewModel.Instance.UnassignMonitorFromGroup(this, vm);
        }

        #endregion


        #region IMonitorViewModel Members

        public MonitorStatusModel Status
        {
            get { return status; }
            set
            {
                // Raises the Status notification only when a different reference is assigned.
                if (status != value)
                {
                    status = value;
                    NotifyPropertyChanged("Status");
                }
            }
        }

        public ResultState MonitorState
        {
            // IsMonitor is always true in this class, so the getter returns the stored state.
            get
            {
                // otherwise, base up the monitor state of its child monitors
                if (!IsMonitor)
                    return ResultState.OK;
                else
                    return state;
            }
            set
            {
                // The icon is chosen again when the state changes or ImageStyle is null.
                // Initialized, Disabled, OK and Cancelled share the template icon, Idle shares the
                // critical icon, and Warning and Error each have their own; a state outside these
                // cases keeps the current icon.
                if (state != value || ImageStyle == null)
                {
                    state = value;

                    // set the appropriate icon
                    switch (state)
                    {
                        case ResultState.Initialized:
                        case ResultState.Disabled:
                        case ResultState.OK:
                        case ResultState.Cancelled:
                            ImageStyle = "TemplateTreeNodeStyle";
                            break;
                        case ResultState.Warning:
                            ImageStyle = "NoticeTreeNodeStyle";
                            break;
                        case ResultState.Idle:
                        case ResultState.Critical:
                            ImageStyle = "CriticalTreeNodeStyle";
                            break;
                        case ResultState.Error:
                            ImageStyle = "ErrorTreeNodeStyle";
                            break;
                    }

                    // Raised each time the state is applied again, so bindings re-read Opacity
                    // together with the new icon.
                    NotifyPropertyChanged("Opacity");
                }
            }
        }

        /// <summary>
        /// Copies the running flag, state and message from the status, then handles its result
        /// model. A single key result goes to the other overload. A result collection reconciles
        /// the children in three passes: remove stale item nodes, refresh the result of the rest,
        /// then add nodes for new results. For example, item children A and B with a collection
        /// holding B and C end with A removed, B refreshed and C added. Any other result model
        /// leaves the children unchanged.
        /// </summary>
        void OnStateUpdated(MonitorStatusModel status)
        {
            Status = status;

            // set the menu item
            IsRunning = status.IsRunning;

            // set the value of the performance counter monitor state
            MonitorState = status.State;

            // set the tool tip
            Tooltip = status.Message;

            // set the key monitor state
            BaseKeyResultModel keyResultModel = status.SResultModel.ResultModel as BaseKeyResultModel;
            if (keyResultModel != null)
            {
                // This path only adds or updates a child and never removes one.
                OnStateUpdated(keyResultModel);
            }
            // set the various log monitor state
            else if (status.SResultModel.ResultModel is IResultModelCollection resultModelCollection)
            {
                // find and remove any child results that do not exist in the collection
                {
                    // Stale children are gathered first and removed after the loop, so Children is
                    // not changed while it is being enumerated. Only MonitorItemViewModel children
                    // with a result item are checked; file items are looked up by key and file
                    // name, the others by key alone.
                    List<TreeNodeViewModel> remove = null;
                    // establish the list of child logs that need to be removed
                    foreach (TreeNodeViewModel vm in Children)
                    {
                        SResultModel item = null;
                        // if the item is a file then the view model will have a file model in the parent
                        if (vm is MonitorItemViewModel childItem && childItem.ResultItem != null)
                        {
                            if (childItem.ResultItem is BaseFileResultModel file)
                                item = resultModelCollection.Get(file.Key, file.FileName);
                            // otherwise the view model is a key
                            else
                                item = resultModelCollection.Get(childItem.ResultItem.Key, null);

                            if (item == null)
                            {
                                if (remove == null)
                                    remove = new List<TreeNodeViewModel>();
                                remove.Add(vm);
                            }
                        }
                    }
                    // remove the logs that are no longer part of the result
                    if (remove != null)
                    {
                        foreach (TreeNodeViewModel vm in remove)
                            vm.Remove();
                    }
                }

                // update our collection with new values
                foreach (TreeNodeViewModel vm in Children)
                {
                    // Each remaining item node gets the collection's current result for its key,
                    // or for its key and file name when it holds a file; a node whose ResultItem
                    // is null is skipped.
                    if (vm is MonitorItemViewModel childItem)
                    {
                        if (childItem.ResultItem is BaseFileResultModel file)
                            childItem.ResultItem = resultModelCollection.GetResultItemModel(file.Key, file.FileName);
                        else
                        {
                            var key = childItem.ResultItem;
                            if (key != null)
                                childItem.ResultItem = resultModelCollection.GetResultItemModel(key.Key, null);
                        }
                    }
                }

                // New children are created only for the template types handled below; other types
                // add nothing.
                var template = templateVM.Model;
                // add any new child results
                foreach (SResultModel result in resultModelCollection.ResultItems)
                {
                    // add the child if it doesn't exist
                    keyResultModel = result.ResultModel as BaseKeyResultModel;
                    // if the log model is a file log we will want to name the log by its name because
                    // since there can be multiple files within one description, we have to name each log
                    // the unique full file path
                    if (result.ResultModel is BaseFileResultModel file)
                    {
                        // File results are matched on key and caption. A missing child is created
                        // as a log node for log collection templates or as a file item for digital
                        // signature templates; an existing item node has its result replaced only
                        // when the reference differs.
                        TreeNodeViewModel vm = GetChild<TreeNodeViewModel>(file.Key, file.Caption);
                        if (vm == null)
                        {
                            if (template.TypeModel is BaseTemplateLogCollectionModel logModelCollection)
                            {
                                LogRepositoryLogViewModel child = new LogRepositoryLogViewModel(this, logModelCollection.LogType, MonitorModel.Host, file.Key, file.Caption, keyResultModel, template);
                                AddChild(child, true);
                            }
                            else if (template.TypeModel is DigitalSignatureMonitorModel)
                            {
                                FileMonitorItemTreeViewModel child = new FileMonitorItemTreeViewModel(this, keyResultModel);
                                AddChild(child, true);
                            }
                        }
                        else if (vm is MonitorItemViewModel monitorVM)
                        {
                            // update the results model
                            if (monitorVM.ResultItem != file)
                                monitorVM.ResultItem = file;
                        }
                    }
                    else
                    {
                        // otherwise we need to add the log by its File name since there will only be
                        // a single log child for each sae log monitor description
                        if (keyResultModel != null && this.GetChild<TreeNodeViewModel>(keyResultModel.Caption) == null)
                        {
                            // Non-file results are matched on caption alone and skipped when they
                            // are not a BaseKeyResultModel; log collection, disk and directory
                            // templates each get their own node type.
                            if (template.TypeModel is BaseTemplateLogCollectionModel logModelCollection)
                            {
                                LogRepositoryLogViewModel vm = new LogRepositoryLogViewModel(this, logModelCollection.LogType, MonitorModel.Host, keyResultModel.Key, keyResultModel.Caption, keyResultModel, template);
                                AddChild(vm, true);
                            }
                            else if (template.TypeModel is IDiskMonitorModel)
                            {
                                DiskMonitorItemTreeViewModel vm = new DiskMonitorItemTreeViewModel(this, keyResultModel);
                                AddChild(vm, true);
                            }
                            else if (template.TypeModel is IFileMonitorModel)
                            {

                            }
                            else if (template.TypeModel is IDirectoryMonitorModel)
                            {
                                DirectoryMonitorItemTreeViewModel vm = new DirectoryMonitorItemTreeViewModel(this, keyResultModel);
                                AddChild(vm, true);
                            }
                        }
                    }
                    // we don't want to do anything if the child exists since we don't want
                    // to clobber the current children and collapse the ones that the user
                    // has expanded
                }
            }
        }

        /// <summary>
        /// Handles a status whose result is a single key result. A file result is matched on key
        /// and caption, any other result on key alone. A missing child is created only for log
        /// collection templates, and an existing item node always receives the new result, even
        /// when it is the same reference.
        /// </summary>
        void OnStateUpdated(BaseKeyResultModel keyResultModel)
        {
            var template = templateVM.Model;
            // set the value for the collection monitor state
            BaseFileResultModel file = keyResultModel as BaseFileResultModel;
            if (file != null)
            {
                TreeNodeViewModel vm = GetChild<TreeNodeViewModel>(file.Key, file.Caption);
                if (vm == null)
                {
                    if (template.TypeModel is BaseTemplateLogCollectionModel logModelCollection)
                    {
                        LogRepositoryLogViewModel child = new LogRepositoryLogViewModel(this, logModelCollection.LogType, MonitorModel.Host, file.Key, file.Caption, file, template);
                        AddChild(child, true);
                    }
                }
                else if (vm is MonitorItemViewModel monitorVM)
                    monitorVM.ResultItem = keyResultModel;
            }
            else
            {
                TreeNodeViewModel vm = GetChild<TreeNodeViewModel>(keyResultModel.Key);
                if (vm == null)
                {
                    if (template.TypeModel is BaseTemplateLogCollectionModel logModelCollection)
                    {
                        LogRepositoryLogViewModel child = new LogRepositoryLogViewModel(this, logModelCollection.LogType, MonitorModel.Host, keyResultModel.Key, keyResultModel.Caption, keyResultModel, template);
                        AddChild(child, true);
                    }
                }
                else if (vm is MonitorItemViewModel monitorVM)
                    monitorVM.ResultItem = keyResultModel;
            }
        }

        #endregion

        #endregion
    }
}
