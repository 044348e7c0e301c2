using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation
{
    /// <summary>
    /// Template definition whose Name is always NAME and Type always SyslogConsolidation; the description
    /// text comes from resources.
    /// </summary>
    public class SyslogConsolidationDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public const string NAME = "Syslog Consolidation";

        public override string Name
        {
            get { return NAME; }
        }

        public string Description
        {
            get { return Resources.TEMPLATE_DESC_SYSLOG_CONSOLIDATION; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.SyslogConsolidation; }
        }
    }
}
