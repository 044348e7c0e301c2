/*
 * Tree node for the error report. The constructor builds a summary report model grouped by host,
 * with error results shown, info results hidden, and running, message and trigger-message options
 * off, then initializes with it. Selection, the menu command and both ViewDetail overloads all
 * call MainViewModel.ViewReport and differ only in the focus flag passed.
 */
using DrareNex.Administration.ServerManagerLibrary;
using System.Collections.ObjectModel;

namespace ServerManagerLibrary {
    public class ErrorReportViewModel : ReportViewModel {
        public ErrorReportViewModel() : base((TreeNodeViewModel)null, true) {
            var rm = new ReportModel(ReportTypes.ErrorReport);
            // If the type model is not a SummaryReportModel, the constructor returns before
            // Initialize, so the name and options are never applied.
            if (!(rm.TypeModel is SummaryReportModel typeModel))
                return;
            rm.Name = Resources.ERROR_REPORT_TITLE;
            typeModel.GroupBy = SummaryReportGroupByTypes.Host;
            typeModel.HideInfoResults = true;
            typeModel.HideErrorResults = false;
            typeModel.IsRunning = false;
            typeModel.Message = false;
            typeModel.TriggerMessage = false;
            Initialize(rm);
        }

        public override string ImageStyle => nameof(ImageStyles.ErrorTreeNodeStyle);
        public override string Text => Model.Name;
        /// <summary>
        /// A new list is built on every access; it holds only the view-report command.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs => new ObservableCollection<MenuItemModel> {
            new MenuItemModel(Resources.MENU_ITEM_VIEW_REPORT,null,ViewReportCommand),
        };
        protected override void OnIsSelected(){
            // Selection shows the report without focus, while the menu command passes true.
            MainViewModel.Instance.ViewReport(this, false);
        }

        public override void ViewReport(object sender) {
            MainViewModel.Instance.ViewReport(this,true);
        }

        public void ViewDetail(bool focus=false) {
            MainViewModel.Instance.ViewReport(this,focus);
        }

        public override void ViewDetail() {
            MainViewModel.Instance.ViewReport(this, false);
        }
    }
}
