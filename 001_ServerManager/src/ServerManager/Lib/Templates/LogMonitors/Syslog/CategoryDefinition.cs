/*
 * Defines the Syslog Management template category. It is always available, has no subcategories
 * and offers three template definitions: consolidation, monitoring and backup. Each property
 * getter builds new lists and new definition objects, so a caller that changes a returned list
 * does not affect later calls.
 */
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Backup;

namespace ServerManager.Lib.Templates.LogMonitors.Syslog
{


	public class CategoryDefinition : ITemplateCategoryDefinition
	{
		public string Name
		{
			get { return "Syslog Management"; }
		}

		public string Description
		{
			get { return "Configure Syslog consolidation and monitoring."; }
		}

		public bool IsAvailable { get { return true; } }

		public List<ITemplateCategoryDefinition> SubCategoryDefinitions
		{
			get
			{
				return new List<ITemplateCategoryDefinition>();
			}
		}

		public List<ITemplateDefinition> MonitorDefinitions
		{
			get
			{
				return new List<ITemplateDefinition>()
				{
					new SyslogConsolidationDefinition(),
					new SyslogMonitorDefinition(),
					new SyslogBackupDefinition()
				};
			}
		}
	}

}
