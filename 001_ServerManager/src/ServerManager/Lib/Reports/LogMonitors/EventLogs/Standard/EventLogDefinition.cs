/*
 * Describes the event log report type with a fixed display name, a description taken from
 * resources and the EventLog report type, and EventLogReportCfg.Definition returns it.
 */
namespace ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard
{
    using ServerManager.Lib.Properties;

    public class EventLogDefinition : BaseReportDefinition, IReportDefinition
    {
        public static string NAME = "Event Log";

        public override string Name
        {
            get { return NAME; }
        }

        public string Description
        {
            get { return Resources.REPORT_DESC_EVENT_LOG; }
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.EventLog; }
        }
    }
}
