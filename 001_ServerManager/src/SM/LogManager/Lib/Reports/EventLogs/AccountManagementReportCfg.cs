using System.IO;

namespace SM.LogManager.Lib.Reports.EventLogs
{
	/// <summary>
	/// The account management report: the security report settings only.
	/// </summary>
	public class AccountManagementReportCfg : BaseSecurityReportCfg
	{
		public AccountManagementReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br) { }

		public override ReportType Type { get { return ReportType.EVENT_LOGS_ACCOUNT_MANAGEMENT; } }
	}
}
