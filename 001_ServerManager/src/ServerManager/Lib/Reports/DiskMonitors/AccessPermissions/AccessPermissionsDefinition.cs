using System;
namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
	//====================================================================================
	// CLASS: AccessPermissionsDefinition
	//
	// This class tells the application how to manage (add, update, delete) reports.
	// It provides brief descriptions, the data used by the report, and other information
	// used by the UI.
	//
	public class AccessPermissionsDefinition : BaseReportDefinition, IReportDefinition
	{
		/// <summary>
		/// Display name used by the UI and report listings.
		/// </summary>
		public static string NAME = "File and Directory Access Permissions";
		//
		// ========================================================
		// PUBLIC PROPERTIES
		//
		// --------------------------------------------------------
		public override string Name
		{
			get { return NAME; }
		}
		//
		// --------------------------------------------------------
		public string Description
		{
			// Help text shown to the user when picking this report type.
			get
			{
				return
@"Scans one or more directories and/or files for user/account and group access permissions (e.g. read, write) and returns summary or item detail.

For example, scan a directory that contains finacial documents to determine the user accounts that have read and/or write access."; 
			}
		}
		//
		// --------------------------------------------------------
		public override ReportTypes Type
		{
			get { return ReportTypes.AccessPermissions; }
		}
	}
}
