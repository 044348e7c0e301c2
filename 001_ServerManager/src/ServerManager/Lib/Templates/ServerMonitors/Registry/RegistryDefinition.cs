namespace ServerManager.Lib.Templates.ServerMonitors.Registry
{
    /// <summary>
    /// Name and description for the registry monitor type; Type must match RegistryTemplateCfg.Type.
    /// </summary>
    public class RegistryDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "Registry Monitor"; }
        }

        public string Description
        {
            get { return Properties.Resources.TEMPLATE_DESC_REGISTRY; }
        }

        public override TemplateTypes Type => TemplateTypes.Registry;
    }
}
