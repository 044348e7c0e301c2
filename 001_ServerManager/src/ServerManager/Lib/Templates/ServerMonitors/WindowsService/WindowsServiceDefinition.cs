/*
 * Describes the Windows Service monitor template type by its display name, description text and
 * WindowsService type value; WindowsServiceTemplateCfg returns it as its Definition.
 */
namespace ServerManager.Lib.Templates.ServerMonitors.WindowsService
{
    using System;

    public class WindowsServiceDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get
            {
                return "Windows Service Monitor";
            }
        }

        public string Description
        {
            get
            {
                return "Verify a Windows Service is either running or stopped.";
            }
        }

        public override TemplateTypes Type => TemplateTypes.WindowsService;
    }
}
