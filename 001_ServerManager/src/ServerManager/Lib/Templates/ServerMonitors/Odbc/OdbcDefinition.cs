/*
 * Describes the ODBC monitor to the template system: a fixed display name, a description of the
 * check it runs, and the Odbc template type that identifies it.
 */
#region Using
using System;
using ServerManager.Lib;
#endregion

namespace ServerManager.Lib.Templates.ServerMonitors.Odbc
{
	#region OdbcDefinition
	public class OdbcDefinition : BaseTemplateDefinition, ITemplateDefinition
	{
		#region Properties

		#region Name
		public override string Name
		{
			get { return "ODBC Monitor"; }
		}
		#endregion

		#region Description
		public string Description
		{
			get { return "Verify an ODBC database is available and able to execute a select statement."; }
		}
		#endregion

		#region Type
		public override TemplateTypes Type
		{
			get { return TemplateTypes.Odbc; }
		}
		#endregion

		#endregion
	}
	#endregion
}
