/*
 * Category node that groups the application monitor template types; selecting it only expands it.
 * The constructor adds one template definition child for each of eleven template models, in the
 * order they are shown. Every child gets the same sender, so a template created from any of them
 * can be tied to that sender when the sender is a host.
 */
namespace ServerManagerLibrary
{
    public class NewApplicationMonitorsViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_APPLICATION_MONITORS; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_APPLICATION_MONITORS_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "ApplicationMonitorImageLargeStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewApplicationMonitorsViewModel(object sender)
        {
            // Each child wraps its own new model instance, which supplies the child's name,
            // description, image style and template type.
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DatabaseMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new LdapMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DNSBLMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DnsMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DomainExpirationMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new TRMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new PingMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new SqlServerTaskModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new SshMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new TcpPortMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new HttpMonitorModel()), false);
        }
    }
}
