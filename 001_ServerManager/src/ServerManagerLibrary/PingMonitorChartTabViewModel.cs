/*
 * A ping monitor chart tab whose behavior comes entirely from BaseChartTabViewModel, typed to
 * PingMonitorResultModel.
 */
namespace ServerManagerLibrary
{
    public class PingMonitorChartTabViewModel : BaseChartTabViewModel<PingMonitorResultModel>
    {
        public PingMonitorChartTabViewModel(IMonitorViewModel vm) : base(vm)
        {
        }
    }
}
