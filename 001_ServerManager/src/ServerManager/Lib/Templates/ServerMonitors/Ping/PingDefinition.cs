/*
 * Describes the ping monitor template type by its display name, its description and the
 * TemplateTypes.Ping value.
 */
using System;

namespace ServerManager.Lib.Templates.ServerMonitors.Ping
{
	public class PingDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		public override string Name
		{
			get { return "Ping Monitor"; }
		}

		public string Description
		{
			get { return "Use ICMP to ping a remote host."; }
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.Ping; }
		}
	}
}
