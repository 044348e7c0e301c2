/*
 * Chart tab for SNMP get monitor results; all behavior is inherited.
 */
namespace ServerManagerLibrary
{
    public class SnmpGetMonitorChartTabViewModel : BaseChartTabViewModel<SnmpGetMonitorResultModel>
    {
        public SnmpGetMonitorChartTabViewModel(IMonitorViewModel vm) : base(vm)
        {
        }
    }
}
