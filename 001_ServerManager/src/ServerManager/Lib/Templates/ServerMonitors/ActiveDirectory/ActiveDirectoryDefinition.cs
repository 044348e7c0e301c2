/*
 * Describes the Active Directory monitor template to the rest of the program: a fixed display
 * name, a one-line description and the ActiveDirectory template type.
 */
using System;

namespace ServerManager.Lib.Templates.ServerMonitors.ActiveDirectory
{
	public class ActiveDirectoryDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		public override string Name
		{
			get
			{
                return "Active Directory Monitor";
			}
		}

		public string Description
		{
			get
			{
                return "Verify your Active Directory is up and running.";
			}
		}

		public override TemplateTypes Type
		{
			get
			{
                return TemplateTypes.ActiveDirectory;
			}
		}
	}
}
