/*
 * Lets an owning IDirectoryServiceViewModel pick a directory service from the shared directory
 * services tree, storing the choice as its DirectoryServiceId, with 0 meaning none. Initialization
 * subscribes to OnTreeUpdated on MainViewModel's DirectoryServiceVMs, and Dispose removes that
 * subscription. On each tree update the choices are rebuilt and the displayed name is refreshed.
 * Create and Update open the properties document for a new or the selected service.
 */
namespace ServerManagerLibrary
{
    public class SelectDirectoryServiceViewModel : BaseSelectViewModel<DirectoryServiceViewModel>, ISelectObject
    {
        private readonly IDirectoryServiceViewModel vm;

        public SelectDirectoryServiceViewModel(IDirectoryServiceViewModel vm)
        {
            this.vm = vm;
            // Runs the one-time setup, subscribing to tree updates and choosing a default
            // selection when none is stored.
            InitializationComplete();
        }

        public override void Dispose()
        {
            // Removes the handler added in InitializationComplete, so the shared tree no longer
            // calls back into a disposed selector.
            MainViewModel.Instance.DirectoryServiceVMs.OnTreeUpdated -= OnTreeUpdated;
            base.Dispose();
        }

        public override void InitializationComplete()
        {
            // The Initialized guard keeps repeat calls from adding the tree handler twice or
            // resetting the selection; InitializeVMs still runs every time.
            if (!Initialized)
            {
                base.InitializationComplete();
                MainViewModel.Instance.DirectoryServiceVMs.OnTreeUpdated += OnTreeUpdated;
                // A default is chosen only when the owner has no service set, and it is the Id of
                // the first stored service, or null when the list is empty.
                if (vm.DirectoryServiceId == 0)
                    SelectedId = MainViewModel.Instance.DirectoryServiceVMs.DefaultValue;
            }

            InitializeVMs();
        }

        public override string Name
        {
            get
            {
                // Null when no model matches the current Id, for example when Id is 0 and nothing
                // is selected.
                return MainViewModel.Instance.DirectoryServiceVMs.GetObjectModel(vm.DirectoryServiceId)?.ToString();
            }
        }

        protected override TreeNodeViewModel GetRootTreeNodeViewModel()
        {
            return MainViewModel.Instance.GetDirectoryServiceTree(false, false);
        }

        protected override void ClearSelectedItemFromParentViewModel()
        {
            vm.DirectoryServiceId = 0;
        }

        public override uint? SelectedId
        {
            get { return vm.DirectoryServiceId; }
            set
            {
                // Null and uint.MaxValue both mean "no selection" and are stored as 0; for
                // example, setting null when the Id is already 0 changes nothing and raises no
                // event.
                if (value == null || value == uint.MaxValue)
                    value = 0;

                if (vm.DirectoryServiceId != value )
                {
                    vm.DirectoryServiceId = (uint)value; 
                    OnPropertyChanged("SelectedId");
                }
            }
        }

        protected override void Create(object sender)
        {
            // The new, unsaved model gets the shared DirectoryServiceVMs root as its parent node.
            DirectoryServiceViewModel textEditor =
                new DirectoryServiceViewModel(MainViewModel.Instance.DirectoryServiceVMs, new DirectoryServiceModel(), true);
            MainViewModel.Instance.ViewDoc(textEditor);
        }

        public override void Update(object sender)
        {
            DirectoryServiceViewModel dir = SelectedItem as DirectoryServiceViewModel;
            if (dir != null)
            {
                MainViewModel.Instance.ViewDoc(dir);
            }
        }

        protected void OnTreeUpdated()
        {
            try
            {
                InitializeVMs();
                NotifyPropertyChanged("Name");
                // The owner is also told that its SelectScheduleVM changed, so its bindings
                // refresh after the tree changes.
                vm.NotifyPropertyChanged("SelectScheduleVM");
            }
            catch (System.Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        public override bool Validate()
        {
            if (!base.Validate())
                return false;

            // An Id of 0 means no service is selected, which fails validation even when the base
            // checks pass.
            if (vm.DirectoryServiceId == 0)
                return false;

            return true;
        }
    }
}
