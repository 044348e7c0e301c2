/*
 * Supplies the fixed name, a description from the resource strings, and the SyslogBackup type
 * value for the syslog backup template, on top of BaseTemplateDefinition.
 */
using ServerManager.Lib.Templates;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.LogMonitors.Syslog.Backup
{
    public class SyslogBackupDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public const string NAME = "Syslog Backup";
        
        public override string Name
        {
            get { return NAME; }
        }

        public string Description
        {
            get { return Resources.TEMPLATE_DESC_SYSLOG_BACKUP; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.SyslogBackup; }
        }
    }
}
