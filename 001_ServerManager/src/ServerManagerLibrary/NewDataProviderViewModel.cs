/*
 * Leaf entry for creating a data provider; it supplies a display name, description and image
 * style. When selected, it closes the object-type selection document first and then starts data
 * provider configuration with a null argument.
 */
namespace ServerManagerLibrary
{
    public class NewDataProviderViewModel : TreeNodeViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_DATA_PROVIDER_NAME; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_DATA_PROVIDER_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeDataProviderImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewDataProviderViewModel() : base(true) { }

        //////////////////////////////////////////////
        //  Command Handlers

        protected override void OnIsSelected()
        {
            MainViewModel.Instance.CloseDocumentView<SelectNewObjectTypeViewModel>();
            Commands.ConfigureDataProvider(null);
        }
    }
}
