/*
 * Editor for real-time schedules. Its only content is the exclusions editor, created once in
 * InitializationComplete from RealTimeModel.DayTimeXModel and announced so bindings pick it up.
 */
namespace ServerManagerLibrary
{
    public class ScheduleRealTimeViewModel : BaseViewModel
    {
        readonly SchedulePropertiesDocViewModel vm;

        public DayTimeExclusionsViewModel ExclusionsVM { get; private set; }

        public ScheduleRealTimeViewModel(SchedulePropertiesDocViewModel vm)
        {
            this.vm = vm;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            if (ExclusionsVM == null)
            {
                ExclusionsVM = new DayTimeExclusionsViewModel(vm.Model.RealTimeModel.DayTimeXModel);
                NotifyPropertyChanged(nameof(ExclusionsVM));
            }
        }
    }
}
