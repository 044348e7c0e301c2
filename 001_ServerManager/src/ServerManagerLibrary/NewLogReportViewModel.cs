/*
 * Category node that groups five log-based report types; selecting it only expands it, through the
 * base class. Each child is a report definition entry built on its own model, which supplies the
 * entry's name and description and sets the type of the report created when that entry is
 * selected.
 */
namespace ServerManagerLibrary
{
    public class NewLogReportViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_REPORT_LOG_GROUP; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_REPORT_LOG_GROUP_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeReportImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewLogReportViewModel(object sender)
        {
            // The order of these calls is the order in which the entries appear.
            this.AddChild(new NewReportDefinitionViewModel(sender, new EventLogReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new GraphAuditLogReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new SnmpTrapReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new SyslogReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new TextLogReportModel()), false);
        }
    }
}
