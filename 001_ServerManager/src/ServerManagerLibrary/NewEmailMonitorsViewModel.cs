/*
 * Category node that groups four mail-related monitor template types; selecting it only expands
 * it. Every child receives the same sender, which a new template uses when the sender is a host.
 */
namespace ServerManagerLibrary
{
    public class NewEmailMonitorsViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_EMAIL_MONITORS; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_EMAIL_MONITORS_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "EmailMonitorImageLargeStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewEmailMonitorsViewModel(object sender)
        {
            // Each entry wraps its own new model, which supplies its display text and template
            // type.
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new EmailMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new SmtpMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new ImapMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new Pop3MonitorModel()), false);
        }
    }
}
