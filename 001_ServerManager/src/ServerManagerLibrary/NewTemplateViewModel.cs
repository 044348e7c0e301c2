/*
 * Top-level category for templates; selecting it only expands it. It holds seven subcategories,
 * each of which adds its own template entries.
 */
namespace ServerManagerLibrary
{
    public class NewTemplateViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.TEMPLATE; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_TEMPLATE_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeTemplateImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewTemplateViewModel(object sender)
        {
            // The same sender goes to every subcategory, so a template created anywhere below this
            // node can be tied to it.
            this.AddChild(new NewLogManagementViewModel(sender), false);
            this.AddChild(new NewDirectoryMonitorsViewModel(sender), false);
            this.AddChild(new NewServerMonitorsViewModel(sender), false);
            this.AddChild(new NewApplicationMonitorsViewModel(sender), false);
            this.AddChild(new NewCertificateMonitorsViewModel(sender), false);
            this.AddChild(new NewEmailMonitorsViewModel(sender), false);
            this.AddChild(new NewSnmpMonitorsViewModel(sender), false);
        }
    }
}
