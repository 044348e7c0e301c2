/*
 * Assignment tab for summary reports that builds two selectors once initialization completes, one
 * over template groups and one over templates. Each selector receives one FkIdsModel per report
 * model, in the order of Models, and both are disposed along with the tab.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SummaryReportAssignmentsTabViewModel : BaseReportTypeViewModel<SummaryReportModel>
    {
        #region Public Properties
        public override string HelpTopic { get { return "Report Summary"; } }
        public SelectTemplatesViewModel SelectTemplatesVM { get; private set; }
        public SelectTemplateGroupsViewModel SelectTemplateGroupsVM { get; set; }
        #endregion

        #region Constructors
        public SummaryReportAssignmentsTabViewModel(ReportPropertiesDocViewModel vm, List<SummaryReportModel> models) :
           base(Resources.TAB_TEMPLATE_ASSIGNEMENTS, vm, models)
        {
        }
        #endregion

        #region Public Methods
        public override void Dispose()
        {
            SelectTemplatesVM?.Dispose();
            SelectTemplateGroupsVM?.Dispose();
            base.Dispose();
        }
        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // One entry per model; for example, three report models give three template group
            // entries.
            List<FkIdsModel> fkIdsModels = new List<FkIdsModel>();
            foreach (SummaryReportModel model in Models)
            {
                fkIdsModels.Add(model.TemplateGroupsModel);
            }
            SelectTemplateGroupsVM = new SelectTemplateGroupsViewModel(
                fkIdsModels,
                Resources.TEMPLATE_GROUPS)
            {
                AutoSize = true
            };
            // Raised because the selector is created after construction, when a binding may
            // already be reading the property.
            NotifyPropertyChanged("SelectTemplateGroupsVM");

            // A new list is made rather than clearing the old one, because the earlier list was
            // passed to the group selector.
            fkIdsModels = new List<FkIdsModel>();
            foreach (SummaryReportModel model in Models)
            {
                fkIdsModels.Add(model.TemplatesModel);
            }
            SelectTemplatesVM = new SelectTemplatesViewModel(
                fkIdsModels,
                Resources.TEMPLATES)
            {
                AutoSize = true
            };
            NotifyPropertyChanged("SelectTemplatesVM");
        }
        #endregion
    }
}
