/*
 * Fixes the generic properties tab to report documents and ReportModel objects, leaving only the
 * inner model type IM open, and sets the help topic to "Reports" unless a subclass overrides it.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public abstract class BaseReportProperitesTabItemViewModel<IM>
        : BaseObjectTypeProperitesTabItemViewModel<ReportPropertiesDocViewModel, ReportModel, IM> where IM : BaseModel
    {
        #region Constructors

        public BaseReportProperitesTabItemViewModel(string tabCaption, ReportPropertiesDocViewModel parentVM,
                                                    List<ReportModel> reportModels, List<IM> models):
            base(tabCaption, parentVM, reportModels, models)
        {}

        #endregion Constructors
        #region Properties

        public override string HelpTopic => "Reports";

        #endregion Properties
    }
}
