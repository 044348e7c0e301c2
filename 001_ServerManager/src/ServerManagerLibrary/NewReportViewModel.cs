/*
 * Top-level category for reports; selecting it only expands it. It holds four report
 * subcategories, in the order security, log, files and summary, and passes the same sender down to
 * each of them.
 */
namespace ServerManagerLibrary
{
    public class NewReportViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.REPORT; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_REPORT_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeReportImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewReportViewModel(object sender)
        {
            this.AddChild(new NewSecurityReportViewModel(sender), false);
            this.AddChild(new NewLogReportViewModel(sender), false);
            this.AddChild(new NewFilesReportViewModel(sender), false);
            this.AddChild(new NewSummaryReportViewModel(sender), false);
        }
    }
}
