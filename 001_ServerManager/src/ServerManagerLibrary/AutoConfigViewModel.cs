/*
 * Represents one auto config as a node in the explorer tree, wrapping its AutoConfigModel and
 * routing save, delete, execute, cancel and enable actions to the shared MainViewModel.Instance.
 * The node's icon follows the model's enabled flag and the last reported ResultState. Status
 * pushes arrive through OnReportRunningStateUpdated or OnStateUpdated, which update State and
 * Tooltip, and the former also updates IsRunning. The context menu is rebuilt on every read, so
 * entries that depend on state, group count or paste availability match the moment it is opened.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class AutoConfigViewModel : BaseExecutableViewModel<AutoConfigModel>, IObjectViewModel, System.ComponentModel.INotifyPropertyChanged, IDeletable, IExecutable, IKeyParameters, IExecutableViewModel
    {
        /// <summary>
        /// A new AsyncCommand is created on every read of this property, whereas ExecuteCommand is
        /// created once in Initialize.
        /// </summary>
        public System.Windows.Input.ICommand ExecuteVerboseCommand { get { return new AsyncCommand(ExecuteVerbose); } }

        public AutoConfigViewModel(TreeNodeViewModel parent, AutoConfigModel model, bool isLastNode = true) : base(parent, isLastNode)
        {
            Initialize(model);
        }

        private void Initialize(AutoConfigModel model)
        {
            Model = model;
            ImplementsRename = true;
            ExecuteCommand = new AsyncCommand(Execute);
        }
        /// <summary>
        /// Identifies this node by a single key, the model's Id.
        /// </summary>
        public uint[] GetKeyParameters()
        {
            return new uint[] { Model.Id };
        }

        public string Label
        {
            get { return Resources.AUTO_CONFIG_EX; }
        }

        public override string ImageStyle
        {
            get
            {
                // A disabled model shows the disabled icon whatever its last reported state was.
                if(!Model.Enabled)
                {
                    return "AutoConfigTreeNodeDisabledStyle";
                }

                switch (state)
                {
                    case ResultState.Disabled:
                        return "AutoConfigTreeNodeDisabledStyle";
                    case ResultState.Initialized:
                    case ResultState.OK:
                    case ResultState.Cancelled:
                        return "AutoConfigTreeNodeStyle";
                    case ResultState.Warning:
                        return "NoticeTreeNodeStyle";
                    case ResultState.Critical:
                    // Idle shares the critical icon with Critical.
                    case ResultState.Idle:
                        return "CriticalTreeNodeStyle";
                    case ResultState.Error:
                        return "ErrorTreeNodeStyle";
                    default:
                        return "AutoConfigTreeNodeStyle";
                }
            }
        }

        public override string Text
        {
            get {
                // A model not yet saved shows the generic new-auto-config caption instead of its
                // name.
                if (!Model.IsNew)
                {
                    return Model.Name;
                }

                return Resources.NEW_AUTO_CONFIG_EX;
            }
        }
        public async Task Save(bool validate = true)
        {
            // When validate is false the check is skipped and the model is sent as it is; a failed
            // check throws before anything is sent to UpdateModel.
            if (validate && !Validate())
            {
                throw new Exception(Resources.VALIDATION_ERRORS);
            }

            await MainViewModel.Instance.UpdateModel(Model);
        }

        public async Task DeletePrompt()
        {
            await MainViewModel.Instance.DeletePrompt(this);
        }

        public async Task Delete(BaseViewModel vm)
        {
            // Acts only when asked to delete this very view model; a request for any other view
            // model is ignored.
            if (vm == this)
            {
                await MainViewModel.Instance.DeleteModel(Model);
            }
        }

        #region Methods
        public override void ViewDetail()
        {
            MainViewModel.Instance.VieDoc(this);
        }

        public override bool MenuItemVisibility
        {
            get { return true; }
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                // Null entries are placed between groups of items in this list.
                var list = new List<MenuItemModel>();
                list.Add(new MenuItemModel(Resources.MENU_ITEM_HISTORY, "VectorExploreMenuItemStyle", new Command(Properties)));
                list.Add(new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle", new Command(Properties)));
                list.Add(null);

                // Compares by the enum's declared order, so the clear entry, labelled with the
                // current state, appears only for states ordered after Initialized.
                if (State > ResultState.Initialized)
                {
                    list.Add(new MenuItemModel(String.Format("{0} {1}", Resources.CLEAR, State), null, new AsyncCommand(ClearAlert)));
                    list.Add(null);
                }

                list.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE, "VectorRefreshMenuItemStyle", ExecuteCommand));
                list.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_VERBOSE, "VectorRefreshMenuItemStyle", ExecuteVerboseCommand));
                list.Add(null);

                // Unassign is offered only while the model belongs to more than one group.
                if (Model.GroupAssignmentsModel.Ids.Count > 1)
                {
                    list.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN, "VectorMinusBoxOutlineMenuItemStyle", new AsyncCommand(UnassignObjectFromGroup)));
                }
                AddSeparater(list);
                list.Add(new MenuItemModel(Enabled ? Resources.MENU_ITEM_DISABLE : Resources.MENU_ITEM_ENABLE, Enabled?"VectorStopMenuItemStyle":"VectorPlayMenuItemStyle", new AsyncCommand(EnableDisable)));
                list.Add(null);

                list.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", CopyCommand, Resources.MENU_ITEM_COPY_SHORTCUT));
                // Paste and link appear only when the paste predicate is set and returns true for
                // this node.
                if (Commands.ShowAutoConfigPasteCommand != null && Commands.ShowAutoConfigPasteCommand.Invoke(this))
                {
                    list.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand, Resources.MENU_ITEM_PASTE_SHORTCUT));
                    list.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand, Resources.MENU_ITEM_LINK_SHORTCUT));
                }
                list.Add(null);
                list.Add(new MenuItemModel(Resources.MENU_ITEM_EXPORT, "ExportMenuItemStyle", new Command(Export)));
                list.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", new AsyncCommand(DeletePrompt), Resources.MENU_ITEM_DELETE_SHORTCUT));
                list.Add(new MenuItemModel(Resources.MENU_ITEM_RENAME, "VectorTextBoxMenuItemStyle", RenameCommand, Resources.MENU_ITEM_RENAME_SHORTCUT));
                list.Add(null);
                list.Add(new MenuItemModel(Resources.MENU_ITEM_RESET_STATE, null, ResetStateCommand));

                return new ObservableCollection<MenuItemModel>(list);
            }
        }

        private async Task EnableDisable()
        {
            // Works on a new model built from Model, so Model.Enabled itself is not assigned here.
            var model = new AutoConfigModel(Model);
            model.Enabled = !Enabled;
            // Enabling sends the new model through UpdateModel; disabling hands this view model to
            // the main view model's EnableDisable instead.
            if (model.Enabled)
            {
                await MainViewModel.Instance.UpdateModel(model);
            }
            else
            {
                MainViewModel.Instance.EnableDisable(this);
            }
        }

        protected override AutoConfigModel CopyModel()
        {
            return new AutoConfigModel(Model);
        }

        private void Properties(object sender)
        {
            MainViewModel.Instance.VieDoc(this);
        }


        #region IExecutableViewModel Methods
        public async Task Execute()
        {
            await MainViewModel.Instance.Execute(this);
        }

        public async Task ExecuteVerbose()
        {
            await MainViewModel.Instance.ExecuteVerbose(this);
        }

        public async Task Cancel()
        {
            await MainViewModel.Instance.Cancel(this);
        }

        private async Task ClearAlert()
        {
            await MainViewModel.Instance.ClearAlert(this);
        }
        #endregion
        #endregion
        public void OnReportRunningStateUpdated(uint reportId, MonitorStatusModel status)
        {
            // Updates are matched by id, so an update for another auto config leaves this node
            // unchanged.
            if (Model.Id == reportId)
            {
                IsRunning = status.IsRunning;
                State = status.State;
                Tooltip = status.Message;
            }
        }

        public ResultState State
        {
            get { return state; }
            set {
                // A repeated value raises nothing; a changed value notifies ImageStyle because the
                // icon is derived from the state.
                if (state != value)
                {
                    state = value;
                    NotifyPropertyChanged("ImageStyle");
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
            // When the parent is an action, filter or schedule node, this node is valid only if
            // the model references that parent's model; a missing parent or any other parent type
            // counts as valid.
            if(Parent != null)
            {
                if (Parent is ActionViewModel vm)
                {
                    return Model.References(vm.Model);
                }
                else if (Parent is FilterViewModel filter)
                {
                    return Model.References(filter.Model);
                }
                else if (Parent is ScheduleViewModel schedule)
                {
                    return Model.References(schedule.Model);
                }
            }
            
            return true;
        }
    }//End of class
}
