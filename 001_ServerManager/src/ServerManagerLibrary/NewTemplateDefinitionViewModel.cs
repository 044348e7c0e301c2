/*
 * Leaf entry for one template type; its name, description and image style all come from its model.
 * When selected, it checks the license for the type, closes the object-type selection document,
 * builds a new template view model in the main template collection and opens it. Any failure,
 * including an unlicensed type, is caught and shown through Commands.DisplayException.
 */
using System;

namespace ServerManagerLibrary
{
    public class NewTemplateDefinitionViewModel : TreeNodeViewModel
    {
        private readonly object sender;
        private readonly BaseTemplateTypeModel model;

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
            get { return model.ImageLargeStyle; }
        }

        public NewTemplateDefinitionViewModel(object sender, BaseTemplateTypeModel model)
            : base(true)
        {
            this.sender = sender;
            this.model = model; 
        }

        protected override void OnIsSelected()
        {
            try
            {
                // The license check runs before the selection document closes, so an unlicensed
                // type leaves that document open and only shows the error.
                if (!MainViewModel.Instance.IsLicensed(model.Type))
                    throw new Exception(string.Format(Resources.TEMPLATE_NOT_LICENSES, model.Type));

                MainViewModel.Instance.CloseDocumentView<SelectNewObjectTypeViewModel>();
                TemplateViewModel templateVM = new TemplateViewModel(MainViewModel.Instance.TemplateVMs, new TemplateModel(model.Type), false);
                // A host sender marks the new template to be assigned to that host; any other
                // sender, including null, leaves it unassigned.
                HostViewModel hostVM = sender as HostViewModel;
                if (hostVM != null)
                    templateVM.AssignToHostAfterInitialization = hostVM;
                MainViewModel.Instance.ViewDoc(templateVM);
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }
    }
}
