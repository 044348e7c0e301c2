/*
 * Leaf entry for creating an action; it supplies a name, description and image style for display.
 * When selected, it closes the object-type selection document and then starts action configuration
 * with a null argument.
 */
namespace ServerManagerLibrary
{
    public class NewActionViewModel : TreeNodeViewModel
    {

        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_ALERT_NAME; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_ALERT_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeActionImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewActionViewModel() : base(true) { }

        //////////////////////////////////////////////
        //  Command Handlers

        protected override void OnIsSelected()
        {
            MainViewModel.Instance.CloseDocumentView<SelectNewObjectTypeViewModel>();
            Commands.ConfigureAction(null);
        }
    }
}
