/*
 * Describes the Log Management template category, with a fixed name and description, and reports
 * it as available in every case. Its subcategories are the Event Log, Syslog and text log category
 * definitions. Its monitors are the file consolidation and log repository retention policy
 * definitions. Both lists are built from new objects on every read.
 */
namespace ServerManager.Lib.Templates.LogMonitors
{
    using ServerManager.Lib.Templates.LogMonitors.EventLog;
    using ServerManager.Lib.Templates.LogMonitors.FileConsolidation;
    using ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy;
    using ServerManager.Lib.Templates.LogMonitors.Syslog;
    using ServerManager.Lib.Templates.LogMonitors.TextLog;
    using System.Collections.Generic;

    public class CategoryDefinition : ITemplateCategoryDefinition
    {
        public string Name
        {
            get
            {
                return "Log Management";
            }
        }

        public string Description
        {
            get
            {
                return "Configure Event Log, Syslog and text log file management.";
            }
        }

        public bool IsAvailable
        {
            get
            {
                return true;
            }
        }

        public List<ITemplateCategoryDefinition> SubCategoryDefinitions
        {
            get
            {
                return new List<ITemplateCategoryDefinition>(new ITemplateCategoryDefinition[] { new ServerManager.Lib.Templates.LogMonitors.EventLog.CategoryDefinition(), new ServerManager.Lib.Templates.LogMonitors.Syslog.CategoryDefinition(), new ServerManager.Lib.Templates.LogMonitors.TextLog.CategoryDefinition() });
            }
        }

        public List<ITemplateDefinition> MonitorDefinitions
        {
            get
            {
                return new List<ITemplateDefinition>(new ITemplateDefinition[] { new FileConsolidationDefinition(), new LogRepositoryRetentionPolicyMonitorDefinition() });
            }
        }
    }
}
