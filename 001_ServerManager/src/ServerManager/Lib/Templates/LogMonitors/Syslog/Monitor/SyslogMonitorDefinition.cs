using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor
{
    /// <summary>
    /// Template definition whose Name is always NAME and Type always SyslogMonitor; the description
    /// text comes from resources.
    /// </summary>
    public class SyslogMonitorDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public const string NAME = "Syslog Monitor";

        public override string Name
        {
            get { return NAME; }
        }

        public string Description
        {
            get { return Resources.TEMPLATE_DESC_SYSLOG_MONITOR; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.SyslogMonitor; }
        }
    }
}
