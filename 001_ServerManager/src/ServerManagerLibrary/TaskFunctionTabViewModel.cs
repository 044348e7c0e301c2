/*
 * Template tab that edits the executable path, arguments, start/stop/restart action and wait flag
 * of one task function model or of several at once. On its first initialization it preselects the
 * first host, listens for host changes and builds a process picker for that host. The picker is
 * rebuilt whenever the selected host id changes, and a Path chosen in it is copied into FileName.
 * Getters read the first model while setters write to every model, and Validate requires each
 * model's file name to be valid.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace ServerManagerLibrary {
    public class TaskFunctionTabViewModel : BaseTemplateProperitesTabItemViewModel<TaskFunctionModel>, ITemplateTestPropertiesViewModel {
        #region Variables
        #endregion Variables

        #region Properties
        public override string HelpTopic { get { return "Template Task Function"; } }

        /// <summary>
        /// Builds a new array on every read, pairing each action value with its display text for
        /// the action picker.
        /// </summary>
        public PolymorphicType<ExecutableActionTypes>[] AvailableExecutableActionTypes {
            get {
                return new PolymorphicType<ExecutableActionTypes>[] {
                    new PolymorphicType<ExecutableActionTypes>((int)ExecutableActionTypes.Start, Resources.ACTION_EXECUTABLE_START),
                    new PolymorphicType<ExecutableActionTypes>((int)ExecutableActionTypes.Stop, Resources.ACTION_EXECUTABLE_STOP),
                    new PolymorphicType<ExecutableActionTypes>((int)ExecutableActionTypes.Restart, Resources.ACTION_EXECUTABLE_RESTART)
                };
            }
        }
        public SelectProcessViewModel SelectProcessVM { get; set; }
        public ICommand ShowInExplorerCommand {
            // Returns a new Command wrapping ShowInExplorer on every access.
            get { return new Command(ShowInExplorer); }
        }
        #endregion Properties

        #region Constructors and Destructors
        public TaskFunctionTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel,
            TaskFunctionModel model) : base(Resources.OPTIONS, parentVM, templateModel, model) {
            UseSelectedHost = true;
        }
        public TaskFunctionTabViewModel(ITemplateViewModel parentVM, System.Collections.Generic.List<TemplateModel> templateModels, System.Collections.Generic.List<TaskFunctionModel> models)
             : base(Resources.OPTIONS, parentVM, templateModels, models) {
            UseSelectedHost = true;
        }
        public override void Dispose() {
            SelectHostVM?.Dispose();
            SelectProcessVM?.Dispose();
            base.Dispose();
        }
        #endregion Constructors and Destructors

        #region Methods
        public override bool DisplayHost {
            get { return false; }
        }
        public override void InitializationComplete() {
            // Guarded so the host-change handler is attached only once; a repeated call would
            // otherwise add a second subscription.
            if (!Initialized) {
                base.InitializationComplete();

                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0) {
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }
                SelectHostVM.PropertyChanged += new PropertyChangedEventHandler(OnSelectHostVMPropertyChangedEx);
                // Runs after the preselection above, so the picker is created for the host just
                // chosen.
                InitializeSelectProcessVM();
            }
        }
        private void InitializeSelectProcessVM() {
            var host = SelectHostVM.SelectedModel;
            // With no host selected, the picker browses the service host instead.
            if (host == null)
                host = MainViewModel.Instance.ServiceHost;

            // Rebuilds only when there is no picker or the host id differs: reselecting host 5
            // while the picker shows host 5 keeps it. The old picker is disposed before it is
            // replaced.
            if (SelectProcessVM == null || SelectProcessVM?.HostModel.Id != host.Id) {
                SelectProcessVM?.Dispose();
                // The new picker is seeded with the current FileName, and its handler is attached
                // before its own initialization runs.
                SelectProcessVM = new SelectProcessViewModel(host, FileName);
                SelectProcessVM.PropertyChanged += new PropertyChangedEventHandler(SelectProcessVM_PropertyChanged);
                SelectProcessVM.InitializationComplete();
                NotifyPropertyChanged("SelectProcessVM");
            }
        }
        private void OnSelectHostVMPropertyChangedEx(object sender, PropertyChangedEventArgs args) {
            // Errors while rebuilding the picker are displayed rather than thrown out of the
            // property-change notification.
            try {
                if (args.PropertyName == "SelectedId")
                    InitializeSelectProcessVM();
            }
            catch (Exception ex) {
                Commands.DisplayException(ex);
            }
        }
        private void SelectProcessVM_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // A path picked in the picker goes through the FileName setter and overwrites every
            // model.
            if (e.PropertyName == "Path")
                FileName = SelectProcessVM.Path;
        }
        private void ShowInExplorer(object sender) {
            Commands.ShowInExplorer(FileName);
        }

        public string FileName {
            // Reads the first model only, so when several models differ, the first one's value is
            // shown.
            get { return Models[0].FileName; }
            set {
                // Null is ignored, while any other value, including an empty string, is written to
                // every model.
                if (value != null) {
                    foreach (var model in Models) {
                        model.FileName = value;
                    }
                    OnPropertyChanged("FileName");
                }
            }
        }
        public string Arguments {
            set {
                if (value != null) {
                    foreach (var model in Models) {
                        model.Arguments = value;
                    }
                    OnPropertyChanged("Arguments");
                }
            }
        }
        public int? ExecutableActionTypeId {
            set {
                if (value.HasValue) {
                    foreach (var model in Models) {
                        // The int from the view is cast straight to ExecutableActionTypes,
                        // matching the ids listed in AvailableExecutableActionTypes; IsStarting is
                        // raised too so bindings on it re-read.
                        model.ExecutableActionType = (ExecutableActionTypes)value.Value;
                    }
                    OnPropertyChanged("ExecutableActionTypeId");
                    NotifyPropertyChanged("IsStarting");
                }
            }
        }
        public bool? Wait {
            set {
                if (value.HasValue) {
                    foreach (var model in Models) {
                        model.Wait = (bool)value;
                    }
                    OnPropertyChanged("Wait");
                }
            }
        }
        public override bool Validate() {
            // Returns false at the first model with an invalid file name, and true when every
            // model passes or there are none.
            foreach (var model in Models) {
                if (!model.IsFileNameValid())
                    return false;
            }
            return true;
        }
        #endregion Methods
    }
}
