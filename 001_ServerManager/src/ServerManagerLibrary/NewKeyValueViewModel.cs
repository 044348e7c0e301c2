/*
 * Leaf entry for creating a key-value item; it supplies a display name, description and image
 * style. When selected, it closes the object-type selection document first and then starts
 * key-value configuration with a null argument.
 */
namespace ServerManagerLibrary
{
    public class NewKeyValueViewModel : TreeNodeViewModel
    {
        public string Name
        {
            get { return Resources.KEY_VALUE; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_KEY_VALUE_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "KeyValueLargeDarkStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewKeyValueViewModel() : base(true) { }

        //////////////////////////////////////////////
        //  Command Handlers

        protected override void OnIsSelected()
        {
            MainViewModel.Instance.CloseDocumentView<SelectNewObjectTypeViewModel>();
            Commands.ConfigureKeyValue(null);
        }
    }
}
