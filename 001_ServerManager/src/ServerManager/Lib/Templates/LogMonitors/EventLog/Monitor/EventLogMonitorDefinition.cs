/*
 * Describes the event log monitor template type. It supplies a fixed display name, a description
 * read from string resources, and the EventLogMonitor template type value.
 */
using ServerManager.Lib.Dat;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor
{

	public class EventLogMonitorDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		public const string NAME = "Event Log Monitor";

		public override string Name => NAME;

        public string Description
		{
			get { return Properties.Resources.TEMPLATE_DESC_EVENT_LOG_MONITOR; }
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.EventLogMonitor; }
		}
	}

}
