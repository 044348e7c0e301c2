/*
 * Picks the error schedule for an owner that implements IErrorScheduleViewModel. The selected id
 * lives on the owner, with 0 meaning none, and this class reads and writes it there. From first
 * initialization until Dispose it listens to the schedule collection's OnTreeUpdated, rebuilding
 * its list and refreshing the owner's binding whenever the schedule tree changes.
 */
namespace ServerManagerLibrary
{
    public class SelectErrorScheduleViewModel : BaseSelectViewModel<ScheduleViewModel>, ISelectObject
    {
        private readonly IErrorScheduleViewModel vm;

        public SelectErrorScheduleViewModel(IErrorScheduleViewModel vm)
        {
            this.vm = vm;
            // The Initialized guard subscribes to OnTreeUpdated only once, but InitializeVMs runs
            // on every call.
            InitializationComplete();
        }

        public override void Dispose()
        {
            base.Dispose();

            MainViewModel.Instance.ScheduleVMs.OnTreeUpdated -= OnTreeUpdated;
        }

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
                MainViewModel.Instance.ScheduleVMs.OnTreeUpdated += OnTreeUpdated;
            }

            InitializeVMs();
        }

        public override string Name
        {
            get
            {
                ScheduleModel sm = MainViewModel.Instance.ScheduleVMs.GetObjectModel(vm.ErrorScheduleId);
                // Null when the lookup finds no schedule for the id.
                return sm?.ToString();
            }
        }

        public bool? ErrorScheduleEnabled
        {
            get { return vm.ErrorScheduleEnabled; }
        }

        protected override TreeNodeViewModel GetRootTreeNodeViewModel()
        {
            return MainViewModel.Instance.GetScheduleTree(false, false);
        }

        protected override void ClearSelectedItemFromParentViewModel()
        {
            vm.ErrorScheduleId = 0;
        }

        public override uint? SelectedId
        {
            get
            {
                return vm.ErrorScheduleId;
            }
            set
            {
                // Null and uint.MaxValue both mean no selection and are stored as 0, the value
                // ClearSelectedItemFromParentViewModel also writes. For example, setting
                // uint.MaxValue when the id is already 0 raises no event.
                if (!value.HasValue || value.Value == uint.MaxValue)
                {
                    value = 0;
                }
                if (vm.ErrorScheduleId != value.Value)
                {
                    vm.ErrorScheduleId = value.Value;
                    OnPropertyChanged(nameof(SelectedId));
                }
            }
        }

        #region Menu commands
        protected override void Create(object sender)
        {
            ScheduleViewModel newScheduleViewModel = new ScheduleViewModel(MainViewModel.Instance.ScheduleVMs, new ScheduleModel());
            MainViewModel.Instance.ViewDoc(newScheduleViewModel);
        }

        public override void Update(object sender)
        {
            ScheduleViewModel scheduleViewModel = SelectedItem as ScheduleViewModel;
            if(scheduleViewModel != null)
            {
                MainViewModel.Instance.ViewDoc(scheduleViewModel);
            }
        }

        #endregion

        protected void OnTreeUpdated()
        {
            try
            {
                InitializeVMs();
                NotifyPropertyChanged(nameof(Name));
                // The owner is told to re-read its selector property so views bound through it
                // refresh. Exceptions are shown rather than passed back to whatever raised the
                // tree event.
                vm.NotifyPropertyChanged(nameof(vm.SelectErrorScheduleVM));
            }
            catch (System.Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        #region Validate
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }

            // An id of 0, meaning no schedule chosen, is an error. HasErrors is set so the errors
            // event reports SelectedId, then reset before returning false, so it is not left true
            // after validation. A HasErrors already true after the base check also makes this
            // return false.
            if (vm.ErrorScheduleId <= 0)
            {
                HasErrors = true;
                RaiseErrorsChanged(this, nameof(SelectedId));
            }

            if (HasErrors)
            {
                HasErrors = false;
                return false;
            }

            return true;
        }

        #endregion
    }
}
