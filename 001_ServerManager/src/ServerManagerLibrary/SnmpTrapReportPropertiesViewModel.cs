/*
 * Properties view for SNMP trap report models that sets the log type to SnmpTrap and leaves
 * everything else to its base class.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SnmpTrapReportPropertiesViewModel : BaseStandardLogReportViewModel<SnmpTrapReportModel>
    {
        public SnmpTrapReportPropertiesViewModel(ReportPropertiesDocViewModel vm, List<SnmpTrapReportModel> models) : base(vm, models) { }
        public override LogTypes LogType { get { return LogTypes.SnmpTrap; } }
    }
}
