/*
 * Leaf entry for creating a directory service; it supplies a display name, description and image
 * style. When selected, it closes the object-type selection document first and then starts
 * directory service configuration with a null argument.
 */
namespace ServerManagerLibrary
{
    public class NewDirectoryServiceViewModel : TreeNodeViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_DIRECTORY_SERVICE_NAME_EX; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_DIRECTORY_SERVICE_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeDSImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewDirectoryServiceViewModel() : base(true) { }

        //////////////////////////////////////////////
        //  Command Handlers

        protected override void OnIsSelected()
        {
            MainViewModel.Instance.CloseDocumentView<SelectNewObjectTypeViewModel>();
            Commands.ConfigureDirectoryService(null);
        }
    }
}
