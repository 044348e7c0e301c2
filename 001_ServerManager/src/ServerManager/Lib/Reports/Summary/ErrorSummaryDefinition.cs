/*
 * Describes the error summary report type: a fixed name, a description, and
 * ReportTypes.ErrorSummary. ErrorReportCfg.Definition returns a new instance on each call.
 */
namespace ServerManager.Lib.Reports.Summary
{
    public class ErrorSummaryDefinition : BaseReportDefinition, IReportDefinition
    {
        public const string NAME = "Error Summary";

        public override string Name => NAME;

        public string Description
        {
            get { return "Schedule the service to optionally execute then summarize all triggered monitors."; }
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.ErrorSummary; }
        }
    }
}
