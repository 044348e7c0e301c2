/*
 * Status tab for a report: on first initialization it adds the inherited OnStateUpdatedEvent
 * handler to report state updates, and Dispose removes it again.
 */
namespace ServerManagerLibrary
{
    public class ReportStatusTabViewModel : BaseExecutableStatusTabViewModel
    {
        public ReportStatusTabViewModel(ReportPropertiesDocViewModel parentVM) :
            base(parentVM)
        {
        }
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();

                MainViewModel.Instance.ReportStateUpdatedEvent += OnStateUpdatedEvent;
            }
        }
        public override void Dispose()
        {
            MainViewModel.Instance.ReportStateUpdatedEvent -= OnStateUpdatedEvent;
            base.Dispose();
        }
    }
}
