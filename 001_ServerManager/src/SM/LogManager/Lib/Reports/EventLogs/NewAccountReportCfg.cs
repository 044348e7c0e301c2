using System.IO;

namespace SM.LogManager.Lib.Reports.EventLogs
{
	/// <summary>
	/// The new account report: the security report settings only.
	/// </summary>
	public class NewAccountReportCfg : BaseSecurityReportCfg
	{
		public NewAccountReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br) { }

		public override ReportType Type { get { return ReportType.EVENT_LOGS_NEW_ACCOUNT; } }
	}
}
