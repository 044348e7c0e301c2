/*
 * Leaf entry for one report type; it shows the model's default name and description with a fixed
 * report image style. When selected, it closes the object-type selection document, builds a new
 * report view model in the main report collection from a ReportModel of the model's type, and
 * opens it. Any exception along that path is shown to the user instead of being passed up.
 */
using System;

namespace ServerManagerLibrary
{
    public class NewReportDefinitionViewModel : TreeNodeViewModel
    {
        private readonly object sender;
        private readonly BaseReportTypeModel model;

        public string Name
        {
            get { return model.DefaultName; }
        }

        public string Description
        {
            get { return model.Description; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeReportImageStyle"; }
        }

        public NewReportDefinitionViewModel(object sender, BaseReportTypeModel model)
            :base(true)
        {
            this.sender = sender;
            this.model = model;
        }

        protected override void OnIsSelected()
        {
            try
            {
                MainViewModel.Instance.CloseDocumentView<SelectNewObjectTypeViewModel>();
                ReportViewModel reportVM = new ReportViewModel(MainViewModel.Instance.ReportVMs, new ReportModel(model.Type), false);
                MainViewModel.Instance.ViewDoc(reportVM);
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }
    }
}
