/*
 * Category node that groups four summary-style report types; selecting it only expands it. Each
 * child is a report definition entry built on its own model, which gives the entry's name and
 * description and sets the type of the report it opens.
 */
namespace ServerManagerLibrary
{
    public class NewSummaryReportViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_REPORT_SUMMARY_GROUP; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_REPORT_SUMMARY_GROUP_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeReportImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewSummaryReportViewModel(object sender)
        {
            // Entries are shown in the order added here.
            this.AddChild(new NewReportDefinitionViewModel(sender, new SiemReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new SummaryReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new HostInventoryReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new HashCheckReportModel()), false);
        }
    }
}
