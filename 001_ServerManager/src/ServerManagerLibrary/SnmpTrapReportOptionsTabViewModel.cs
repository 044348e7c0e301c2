/*
 * Options tab for SNMP trap report models, using the SnmpTrap log type and the "Report Snmp Traps"
 * help topic.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SnmpTrapReportOptionsTabViewModel : BaseStandardLogReportViewModel<SnmpTrapReportModel>
    {
        public override string HelpTopic => "Report Snmp Traps";
        public override LogTypes LogType { get { return LogTypes.SnmpTrap; } }
        public SnmpTrapReportOptionsTabViewModel(ReportPropertiesDocViewModel vm, List<SnmpTrapReportModel> models) : base(vm, models) { }
    }
}
