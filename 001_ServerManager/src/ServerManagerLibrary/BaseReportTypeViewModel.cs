/*
 * Base for report-type tabs: it stores the parent document view model and the list of models being
 * edited, and gives "Reports" as the default help topic. The constructor without a title uses
 * Resources.OPTIONS as the tab caption.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public abstract class BaseReportTypeViewModel<T> : TabItemViewModel, IHelpTopic where T : BaseReportTypeModel
    {
        #region Constructors

        public BaseReportTypeViewModel(ReportPropertiesDocViewModel vm, List<T> models): base(Resources.OPTIONS)
        {
            ParentVM = vm;
            Models = models;
        }

        public BaseReportTypeViewModel(string title, ReportPropertiesDocViewModel vm, List<T> models): base(title)
        {
            ParentVM = vm;
            Models = models;
        }

        #endregion Constructors
        #region Properties

        public ReportPropertiesDocViewModel ParentVM { get; set; }

        public List<T> Models { get; private set; }

        public T Model
        {
            get
            {
                // Model is the first entry of Models, or null when the list is null or empty, so
                // callers that read one representative model must handle null.
                if (Models != null && Models.Count > 0)
                {
                    return Models[0];
                }
                return null;
            }
        }

        public virtual string HelpTopic => "Reports";

        #endregion Properties
    }
}
