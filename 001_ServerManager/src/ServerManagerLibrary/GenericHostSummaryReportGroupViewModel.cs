/*
 * Groups summary report rows by host, titles the group with the host model's string form, and
 * never shows messages, whatever the report's flags are.
 */
namespace ServerManagerLibrary
{
    public class GenericHostSummaryReportGroupViewModel : BaseGenericSummaryReportGroupViewModel
    {
        #region Constructors
        public GenericHostSummaryReportGroupViewModel(ReportModel baseReportModel, HostModel hostModel, SummaryReportGroupModel groupModel) :
            base(baseReportModel, groupModel)
        {
            GroupByTitle = hostModel.ToString();
        }
        #endregion

        #region Public Properties
        public override bool DisplayMessage { get { return false; } }
        #endregion  
    }
}
