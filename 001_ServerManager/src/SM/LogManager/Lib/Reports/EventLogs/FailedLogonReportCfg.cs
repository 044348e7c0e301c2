using System.IO;

namespace SM.LogManager.Lib.Reports.EventLogs
{
	/// <summary>
	/// The failed logon report: the security report settings only.
	/// </summary>
	public class FailedLogonReportCfg : BaseSecurityReportCfg
	{
		public FailedLogonReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br) { }

		public override ReportType Type { get { return ReportType.EVENT_LOGS_FAILED_LOGON; } }
	}
}
