/*
 * Supplies the fixed name, the description from the string resources and the EventLogBackup
 * template type for the event log file backup template.
 */
namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Backup {
    public class EventLogBackupDefinition : BaseTemplateDefinition, ITemplateDefinition {
        public const string NAME = "Event Log File Backup";

        public override string Name {
            get {
                return NAME;
            }
        }

        public string Description {
            get {
                return Properties.Resources.TEMPLATE_DESC_EVT_BACKUP;
            }
        }

        public override TemplateTypes Type {
            get {
                return TemplateTypes.EventLogBackup;
            }
        }
    }
}
