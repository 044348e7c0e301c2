/*
 * Category node that groups three certificate-related monitor template types; selecting it only
 * expands it. Each child gets the shared sender for possible host assignment.
 */
namespace ServerManagerLibrary
{
    public class NewCertificateMonitorsViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.TEMPLATE_CERTIFICATE_MONITOR; }
        }

        public string Description
        {
            get { return Resources.TEMPLATE_CERTIFICATE_MONITOR_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "CertificateMonitorImageLargeStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewCertificateMonitorsViewModel(object sender)
        {
            // Every child wraps a new model of its own, which supplies that entry's text, image
            // style and template type.
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new SSLCertificateMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new WindowsSSLCertificateMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DigitalSignatureMonitorModel()), false);
        }
    }
}
