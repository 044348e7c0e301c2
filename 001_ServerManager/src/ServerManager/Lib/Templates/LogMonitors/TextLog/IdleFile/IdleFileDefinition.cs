/*
 * Defines the idle-file template: a fixed name, a description about alerting on inactive
 * application text logs, and TemplateTypes.IdleFile as its type.
 */
namespace ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile
{
	public class IdleFileDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		public const string NAME = "Idle File Monitor";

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
				return "Monitor application text log files for inactivity.  For example, trigger an alert when an application text log file is inactive for 20 minutes.";
			}
		}

		public override TemplateTypes Type
		{
			get
			{
				return TemplateTypes.IdleFile;
			}
		}
	}
}
