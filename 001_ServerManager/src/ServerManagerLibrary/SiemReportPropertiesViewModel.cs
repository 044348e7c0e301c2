/*
 * Properties view for Siem report models, using the text log type and the "Report Siem" help
 * topic, with frequency rules hidden.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SiemReportPropertiesViewModel : BaseStandardLogReportViewModel<SiemReportModel>
    {
        public override string HelpTopic => "Report Siem";
        public SiemReportPropertiesViewModel(ReportPropertiesDocViewModel vm, List<SiemReportModel> models) : base(vm, models) { }
        public override LogTypes LogType { get { return LogTypes.TextLog; } }
        public override bool DisplayFrequencyRules => false;
    }
}
