/*
 * Builds a selectable tree of reports from the shared ReportVMs, rooted at the report tree from
 * MainViewModel. Only the list constructor calls InitializationComplete itself.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SelectReportsViewModel : BaseSelectObjectTreeNodeViewModel<ReportViewModel>
    {
        public SelectReportsViewModel(FkIdsModel model, string name) : base(MainViewModel.Instance.ReportVMs, model, name, true)
        {
            ImageStyle = "ReportImageLabelStyle";
        }

        public SelectReportsViewModel(List<FkIdsModel> models, string name) : base(MainViewModel.Instance.ReportVMs, models, name, true)
        {
            ImageStyle = "ReportImageLabelStyle";
            InitializationComplete();
        }

        protected override TreeNodeViewModel GetRootTreeNodeViewModel()
        {
            return MainViewModel.Instance.GetReportTree(false, false);
        }
    }
}
