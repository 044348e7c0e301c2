/*
 * Lets a user pick a schedule from the schedule tree and writes the choice straight into the
 * parent view model's ScheduleId, which is the only stored selection. The constructor finishes
 * initialization, which hooks the tree's update event once and rebuilds the item list. Each tree
 * update rebuilds the list again and refreshes Name on this object and SelectScheduleVM on the
 * parent. Dispose unhooks the event.
 */
using System;

namespace ServerManagerLibrary
{
    public class SelectScheduleViewModel : BaseSelectViewModel<ScheduleViewModel>, ISelectObject
    {
        private readonly IScheduleViewModel vm;

        public IScheduleViewModel ParentVM
        {
            get
            {
                return vm;
            }
        }
        public SelectScheduleViewModel(IScheduleViewModel vm)
        {
            this.vm = vm;
            InitializationComplete();
        }

        public override void Dispose()
        {
            // Unhooking is needed because the tree's event keeps a reference to this object and
            // would otherwise go on calling it after disposal.
            MainViewModel.Instance.ScheduleVMs.OnTreeUpdated -= OnTreeUpdated;
            base.Dispose();
        }

        public override void InitializationComplete()
        {
            // The Initialized guard keeps repeated calls from adding the handler twice, while the
            // item list is rebuilt on every call.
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
                // Null when the lookup returns no model for the current id.
                return MainViewModel.Instance.ScheduleVMs.GetObjectModel(vm.ScheduleId)?.ToString();
            }
        }

        public bool? ScheduleEnabled
        {
            get
            {
                return vm.ScheduleEnabled;
            }
        }

        protected override TreeNodeViewModel GetRootTreeNodeViewModel()
        {
            return MainViewModel.Instance.GetScheduleTree(false, false);
        }

        protected override void ClearSelectedItemFromParentViewModel()
        {
            vm.ScheduleId = 0;
        }

        public override uint? SelectedId
        {
            get
            {
                return vm.ScheduleId;
            }
            set
            {
                // Null and uint.MaxValue both mean no schedule and are stored as 0. Setting
                // uint.MaxValue while ScheduleId is already 0 changes nothing and raises no
                // notice.
                if ((!value.HasValue) || (value == uint.MaxValue))
                {
                    value = 0;
                }
                if (vm.ScheduleId != value.Value)
                {
                    vm.ScheduleId = value.Value;
                    OnPropertyChanged("SelectedId");
                }
            }
        }


        protected override void Create(object sender)
        {
            // A new, empty schedule opens as its own document rather than being selected here.
            ScheduleViewModel scheduleViewModel = new ScheduleViewModel(MainViewModel.Instance.ScheduleVMs, new ScheduleModel(), true);
            MainViewModel.Instance.ViewDoc(scheduleViewModel);
        }

        public override void Update(object sender)
        {
            ScheduleViewModel scheduleViewModel = SelectedItem as ScheduleViewModel;
            if (scheduleViewModel != null)
            {
                MainViewModel.Instance.ViewDoc(scheduleViewModel);
            }
        }

        protected void OnTreeUpdated()
        {
            try
            {
                InitializeVMs();
                NotifyPropertyChanged("Name");
                vm.NotifyPropertyChanged("SelectScheduleVM");
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }

            // ScheduleId is unsigned, so this fails only for 0, the no-schedule value.
            if (vm.ScheduleId <= 0)
            {
                return false;
            }

            return true;
        }
    }
}
