/*
 * Describes the POP3 monitor template type with a fixed name, description and TemplateTypes.Pop3,
 * returned by Pop3TemplateCfg.Definition.
 */
using System;

namespace ServerManager.Lib.Templates.ServerMonitors.Pop3
{
	public class Pop3Definition : BaseTemplateDefinition, ITemplateDefinition
	{
		#region Constructors - Public

		public Pop3Definition()
		{ 
		}

		#endregion

		#region Properties - Over-ridden

		public override string Name
		{
			get { return "POP3 Monitor"; }
		}

		public string Description
		{
			get { return "Verify the availability of a POP3 email server."; }
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.Pop3; }
		}

		#endregion
	}
}
