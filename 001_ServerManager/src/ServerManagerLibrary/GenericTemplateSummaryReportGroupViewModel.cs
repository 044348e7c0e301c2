/*
 * Groups summary report rows under a template name or under a title the caller gives. The first
 * two constructors build rows immediately through the base. The one taking a temporary template
 * only stores the models, so its rows appear once Initialize runs, and each row then uses that
 * template.
 */
namespace ServerManagerLibrary
{
    public class GenericTemplateSummaryReportGroupViewModel : BaseGenericSummaryReportGroupViewModel
    {
        #region Constructors
        public GenericTemplateSummaryReportGroupViewModel(
            ReportModel baseReportModel, 
            string groupByTitle,
            TemplateTypes templateType, 
            SummaryReportGroupModel groupModel) :
            base(baseReportModel, groupModel)
        {
            // The title comes from the caller rather than from a model.
            GroupByTitle = groupByTitle;
        }
        public GenericTemplateSummaryReportGroupViewModel(ReportModel baseReportModel, TemplateModel templateModel, SummaryReportGroupModel groupModel) :
            base(baseReportModel, groupModel)
        {
            GroupByTitle = templateModel.Name;
        }
        public GenericTemplateSummaryReportGroupViewModel(ReportModel baseReportModel, TemplateModel templateModel, SummaryReportGroupModel groupModel, TemplateModel temporaryTemplateModel) :
            base(baseReportModel, groupModel, temporaryTemplateModel)
        {
            GroupByTitle = templateModel.Name;
        }
        #endregion
    }
}
