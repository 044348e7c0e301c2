/*
 * Describes one template category for managing text logs: a fixed name and description, always
 * reported as available, with no subcategories and four template definitions (consolidation,
 * monitoring, idle file and file size).
 */
using System.Collections.Generic;

using ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor;
using ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    public class CategoryDefinition : ITemplateCategoryDefinition
    {
        public string Name => "Text Log Management";

        public string Description => "Configure text log consolidation and monitoring.";

        public bool IsAvailable => true;

        public List<ITemplateCategoryDefinition> SubCategoryDefinitions => new List<ITemplateCategoryDefinition>();

        /// <summary>
        /// Each read of these list properties builds new lists and new definition instances, so a
        /// caller that changes a returned list does not change what later reads return.
        /// </summary>
        public List<ITemplateDefinition> MonitorDefinitions => new List<ITemplateDefinition>(){
                                                                                                   new TextLogConsolidationDefinition(),
                                                                                                   new TextLogMonitorDefinition(),
                                                                                                   new IdleFileDefinition(),
                                                                                                   new FileSizeDefinition()
                                                                                               };
    }
}
