/*
 * Leaf entry for creating an auto-configuration; it supplies a display name, description and image
 * style. When selected, it closes the object-type selection document and then starts auto-config
 * configuration with a null argument.
 */
namespace ServerManagerLibrary
{
    public class NewAutoConfigViewModel : TreeNodeViewModel
    {
        public string Name
        {
            get { return Resources.AUTO_CONFIG_EX; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_AUTO_CONFIG_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeAutoConfigImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewAutoConfigViewModel() : base(true) { }

        //////////////////////////////////////////////
        //  Command Handlers

        protected override void OnIsSelected()
        {
            MainViewModel.Instance.CloseDocumentView<SelectNewObjectTypeViewModel>();
            Commands.ConfigureAutoConfig(null);
        }
    }
}
