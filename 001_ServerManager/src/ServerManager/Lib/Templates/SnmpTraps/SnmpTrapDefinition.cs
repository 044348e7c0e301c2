/*
 * Describes the SNMP trap template kind by giving its fixed display name, a description read from
 * the resource strings, and the SnmpTrap template type.
 */
using System;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.SnmpTraps;

namespace ServerManager.Lib.Templates.SnmpTraps
{
	public class SnmpTrapDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		public const string NAME = "SNMP Traps";

		public override string Name
		{
			get
			{
				return NAME;
			}
		}

		public string Description
		{
			get
			{
				return Properties.Resources.TEMPLATE_DESC_SNMP_TRAP;
			}
		}

		public override TemplateTypes Type
		{
			get
			{
				return TemplateTypes.SnmpTrap;
			}
		}
	}
}
