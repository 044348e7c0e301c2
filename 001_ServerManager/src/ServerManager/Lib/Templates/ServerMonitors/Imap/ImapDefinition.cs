using System;

namespace ServerManager.Lib.Templates.ServerMonitors.Imap
{
	/// <summary>
	/// Fixed name, description and type for the IMAP monitor. Type must match ImapTemplateCfg.Type.
	/// </summary>
	public class ImapDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		#region Constructors - Public

		public ImapDefinition()
		{ 
		}

		#endregion

		#region Properties - Over-ridden

		public override string Name
		{
			get { return "IMAP Monitor"; }
		}

		public string Description
		{
			get { return "Verify the availability of a IMAP email server."; }
		}

		public override TemplateTypes Type
		{
			get { return TemplateTypes.Imap; }
		}

		#endregion
	}
}
