/*
 * Leaf entry for creating a host; selecting it closes the object-type selection document and runs
 * host creation.
 */
namespace ServerManagerLibrary
{
    public class NewHostViewModel : TreeNodeViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_HOST_NAME; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_HOST_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeHostsImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewHostViewModel() : base(true) { }

        //////////////////////////////////////////////
        //  Command Handlers

        protected override void OnIsSelected()
        {
            MainViewModel.Instance.CloseDocumentView<SelectNewObjectTypeViewModel>();
            HostViewModel hostVM = Commands.CreateHostEx(null);
            // The new host's document is opened only when creation returns a host; ViewDoc's
            // result goes to FireAndForget and is not awaited here.
            if (hostVM != null)
                MainViewModel.Instance.ViewDoc(hostVM.Model).FireAndForget();
        }
    }
}
