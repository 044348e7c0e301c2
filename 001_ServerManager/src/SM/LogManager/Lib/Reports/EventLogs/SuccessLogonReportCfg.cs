using System.IO;

namespace SM.LogManager.Lib.Reports.EventLogs
{
	/// <summary>
	/// The successful logon report: the security report settings only.
	/// </summary>
	public class SuccessLogonReportCfg : BaseSecurityReportCfg
	{
		public SuccessLogonReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br) { }

		public override ReportType Type { get { return ReportType.EVENT_LOGS_SUCCESS_LOGON; } }
	}
}
