/*
 * Edits the settings of an action that starts, stops or restarts an executable on a chosen host,
 * wrapping an ExecutableActionModel. InitializationComplete builds a host picker first and then a
 * process picker. The process picker is rebuilt for the new host whenever the host picker reports
 * a new SelectedId, and a path chosen in the process picker flows back into FileName. Property
 * setters write straight into Model and raise notifications only when the value differs.
 * Validation chains the base check with host and file name checks.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class ExecutableActionViewModel : BaseActionViewModel<ExecutableActionModel>
    {
        #region Constructors

        public ExecutableActionViewModel(ActionModel actionModel, ExecutableActionModel model)
            : base(actionModel, model)
        {
        }

        public ExecutableActionViewModel(ActionPropertiesDocViewModel parentVM, ExecutableActionModel model)
            : base(parentVM, model)
        {
        }

        #endregion

        public override string HelpTopic
        {
            get { return "Action Executable Properties"; }
        }

        /// <summary>
        /// Builds a new array on each read; each entry pairs the byte value of an
        /// ExecutableActionTypes member with its display text, the same byte value that
        /// ExecutableActionTypeId reads and writes.
        /// </summary>
        public PolymorphicType<ExecutableActionTypes>[] AvailableExecutableActionTypes
        {
            get
            {
                return new[]
                    {
                        new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.Start, Resources.ACTION_EXECUTABLE_START),
                        new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.Stop, Resources.ACTION_EXECUTABLE_STOP),
                        new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.Restart, Resources.ACTION_EXECUTABLE_RESTART)
                    };
            }
        }

        public SelectHostViewModel SelectHostVM { get; set; }

        public SelectProcessViewModel SelectProcessVM { get; set; }

        #region Overridden Methods

        /// <summary>
        /// Either picker is null until InitializationComplete has created it, hence the null checks
        /// before disposing.
        /// </summary>
        public override void Dispose()
        {
            if(null != SelectHostVM)
                SelectHostVM.Dispose();
            if(null != SelectProcessVM)
                SelectProcessVM.Dispose();
            base.Dispose();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // We want to set the HostID before the SelectHostVM is created
            // If we don't do this the Select host view won't have the correct information
            if (ActionModel.IsNew && (!Model.HostId.HasValue || Model.HostId.Value == 0) && null != MainViewModel.Instance.ServiceHost)
                Model.HostId = MainViewModel.Instance.ServiceHost.Id;

            // The null check keeps a repeated InitializationComplete call from creating a second
            // host picker and a second subscription.
            if (null == SelectHostVM)
            {
                // Must have host id before creating the SelectHostVM because the UI was getting confused
                SelectHostVM = new SelectHostViewModel(Model.HostId ?? 0);
                // The handler is attached before the picker's own InitializationComplete, so a
                // SelectedId change raised during that call already reaches
                // OnSelectHostVMPropertyChanged.
                SelectHostVM.PropertyChanged += OnSelectHostVMPropertyChanged;
                SelectHostVM.InitializationComplete();

                NotifyPropertyChanged("SelectHostVM");
            }

            // Needs to come after InitializationComplete is called on SelectHostVM
            InitializeSelectProcessVM();
        }

        /// <summary>
        /// Uses the selected host, or the main view model's service host when nothing is selected,
        /// and seeds the new picker with the current FileName. It runs at initialization and after
        /// every host change, and disposes any previous picker first.
        /// </summary>
        private void InitializeSelectProcessVM()
        {
            var selectedHostModel = SelectHostVM.SelectedModel; 
            if (null == selectedHostModel)
                selectedHostModel = MainViewModel.Instance.ServiceHost;
            
            if (null != SelectProcessVM)
                SelectProcessVM.Dispose();
            SelectProcessVM = new SelectProcessViewModel(selectedHostModel, FileName);
            SelectProcessVM.PropertyChanged += SelectProcessVM_PropertyChanged;
            SelectProcessVM.InitializationComplete();
            NotifyPropertyChanged("SelectProcessVM");
        }

        /// <summary>
        /// Reacts only to SelectedId: stores the id in Model.HostId, then rebuilds the process
        /// picker so it is bound to the new host. Exceptions are shown through
        /// Commands.DisplayException instead of propagating back into the event source.
        /// </summary>
        private void OnSelectHostVMPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            try
            {
                if (args.PropertyName != "SelectedId")
                    return;
                
                Model.HostId = SelectHostVM.SelectedId;
                NotifyPropertyChanged("SelectHostVM");
                InitializeSelectProcessVM();
            }
            catch (Exception exception)
            {
                Commands.DisplayException.Invoke(exception);
            }
        }

        /// <summary>
        /// Only Path changes are mirrored, and the FileName setter skips the write and notification
        /// when the path is unchanged.
        /// </summary>
        private void SelectProcessVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Path")
                return;
            FileName = SelectProcessVM.Path;
        }

        /// <summary>
        /// True for Start and Restart, false for Stop; ExecutableActionTypeId raises IsStarting
        /// whenever the type changes, so bindings re-read it.
        /// </summary>
        public bool IsStarting
        {
            get
            {
                return Model.ExecutableActionType == ExecutableActionTypes.Start || Model.ExecutableActionType == ExecutableActionTypes.Restart;
            }
        }

        public bool IsHostSet
        {
            get
            {
                return Model.IsHostSet;
            }

            set
            {
                if (Model.IsHostSet == value)
                    return;

                Model.IsHostSet = value;
                NotifyPropertyChanged("IsHostSet");
                NotifyPropertyChanged("SelectHostVM");
            }
        }

        public string FileName
        {
            get { return Model.FileName; }
            set
            {
                if (Model.FileName == value)
                    return;

                Model.FileName = value;
                NotifyPropertyChanged("FileName");
            }
        }

        public string Arguments
        {
            get { return Model.Arguments; }
            set
            {
                if (Model.Arguments == value)
                    return;

                Model.Arguments = value;
                NotifyPropertyChanged("Arguments");
            }
        }

        /// <summary>
        /// Both the comparison and the stored value use only the low byte of the incoming int, so
        /// for example 1 and 257 select the same action type.
        /// </summary>
        public int ExecutableActionTypeId
        {
            get { return (byte)Model.ExecutableActionType; }
            set
            {
                if ((byte)Model.ExecutableActionType != (byte)value)
                {
                    Model.ExecutableActionType = (ExecutableActionTypes)((byte)value);
                    OnPropertyChanged("ExecutableActionTypeId");
                    NotifyPropertyChanged("IsStarting");
                }
            }
        }

        public bool Wait
        {
            get { return Model.Wait; }
            set
            {
                if (Model.Wait != value)
                {
                    Model.Wait = value;
                    OnPropertyChanged("Wait");
                }
            }
        }

        /// <summary>
        /// A request for SelectHostVM's error returns the base error recorded for HostId, so the
        /// host picker shows the model's host id message.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "SelectHostVM")
                    columnName = "HostId"; // Move the error message to HostId
                return base[columnName];
            }
        }

        /// <summary>
        /// Stops at the first failure: base rules, then the host, then the file name.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate())
                return false;

            if (!Model.IsHostValid()) 
                return false;

            if (!Model.IsFileNameValid())
                return false;

            return true;
        }

        #endregion // Overridden Methods

        #region Menu Items

        /// <summary>
        /// Get the list of menu items for this view
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                // A new collection and new commands are created on every read; Execute runs
                // through an AsyncCommand, while ExecuteVerbose uses a plain Command.
                return new ObservableCollection<MenuItemModel>
                {
                    new MenuItemModel(Resources.COMMAND_VIEW_IN_EXPLORER, "VectorFolderOpenMenuItemStyle", ShowInExplorerCommand),
                    new MenuItemModel(Resources.MENU_ITEM_EXECUTE, "VectorRefreshMenuItemStyle", new AsyncCommand(Execute)),
                    new MenuItemModel(Resources.MENU_ITEM_EXECUTE_VERBOSE, "VectorRefreshMenuItemStyle", new Command(ExecuteVerbose)),
                };
            }
        }

        /// <summary>
        /// Gets the command used to view the folder containing the current file location in explorer
        /// </summary>
        public ICommand ShowInExplorerCommand
        {
            get { return new Command(ShowInExplorer); }
        }

        /// <summary>
        /// The sender is ignored; only the stored file name is passed on.
        /// </summary>
        private void ShowInExplorer(object sender)
        {
            Commands.ShowInExplorer((object) Model.FileName);
        }

        #endregion // Menu Items
    }
}
