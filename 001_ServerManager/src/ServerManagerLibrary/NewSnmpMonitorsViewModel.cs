/*
 * Category node that groups three SNMP template types; selecting it only expands it. All children
 * receive the same sender for possible host assignment.
 */
namespace ServerManagerLibrary
{
    public class NewSnmpMonitorsViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.TEMPLATE_SNMP_MONITORS; }
        }

        public string Description
        {
            get { return Resources.TEMPLATE_SNMP_MONITORS_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "SnmpMonitorLargeImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewSnmpMonitorsViewModel(object sender)
        {
            // Each entry wraps a fresh model, which supplies its display text and template type.
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new SnmpGetMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new SnmpTrapMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new SnmpTrapConsolidationModel()), false);
        }
    }
}
