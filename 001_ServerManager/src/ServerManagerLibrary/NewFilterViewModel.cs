/*
 * Leaf entry for creating a filter; it supplies a display name, description and image style. When
 * selected, it closes the object-type selection document first and then starts filter
 * configuration with a null argument.
 */
namespace ServerManagerLibrary
{
    public class NewFilterViewModel : TreeNodeViewModel
    {
        public string Name
        {
            get { return Resources.FILTER; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_FILTER_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeFilterImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewFilterViewModel() : base(true) {}

        //////////////////////////////////////////////
        //  Command Handlers

        protected override void OnIsSelected()
        {
            MainViewModel.Instance.CloseDocumentView<SelectNewObjectTypeViewModel>();
            Commands.ConfigureFilter(null);
        }
    }
}
