/*
 * Defines the security group management report type: Name returns the shared NAME field,
 * Description comes from a string resource, and Type reports SecurityGroupManagement.
 */
using System;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Actions;
using ServerManager.Lib.IO;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.LogMonitors.AccountManagement.SecurityGroupManagement
{
	public class SecurityGroupManagementDefinition : BaseReportDefinition, IReportDefinition
	{
		/// <summary>
		/// The field is static and not readonly, so assigning to it changes what Name returns for
		/// every instance.
		/// </summary>
		public static string NAME = "Account Management (Security Group Management)";

		#region Properties

		public override string Name
		{
			get { return NAME; }
		}

		public string Description
		{
			get { return Resources.REPORT_DESC_ACCOUNT_MGMT_SECURITY_GROUP_MGMT; }
		}

		public override ReportTypes Type
		{
			get { return ReportTypes.SecurityGroupManagement; }
		}

		#endregion

	}
}
