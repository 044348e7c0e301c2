/*
 * Describes the text log monitor template through its display name NAME, a description taken from
 * the resources, and the TextLogMonitor template type.
 */
using System;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor
{
	public class TextLogMonitorDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		public const String NAME = "Text Log Monitor";

		public override String Name
		{
			get { return NAME; }
		}

		public String Description
		{
			get { return Resources.TEMPLATE_DESC_TEXT_LOG_MONITOR; }
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.TextLogMonitor; }
		}

		public TextLogMonitorDefinition()
		{ }
	}
}
