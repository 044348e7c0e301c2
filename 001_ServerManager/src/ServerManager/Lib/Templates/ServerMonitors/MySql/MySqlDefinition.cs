/*
 * Describes the MySQL monitor to the template system: a fixed display name, a description of the
 * check it runs, and the MySql template type that links it to MySqlTemplateCfg.
 */
#region Using
using System;
using ServerManager.Lib;
#endregion

namespace ServerManager.Lib.Templates.ServerMonitors.MySql
{
	#region MySqlDefinition
	public class MySqlDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		#region Properties

		#region Name
		public override string Name
		{
			get { return "MySQL Monitor"; }
		}
		#endregion

		#region Description
		public string Description
		{
			get { return "Verify a MySQL database is available and able to execute a select statement."; }
		}
		#endregion

		#region Type
		public override TemplateTypes Type
		{
			get { return TemplateTypes.MySql; }
		}
		#endregion

		#endregion
	}
	#endregion
}
