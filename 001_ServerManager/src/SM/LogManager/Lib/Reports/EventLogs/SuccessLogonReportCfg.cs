using System.IO;

namespace SM.LogManager.Lib.Reports.EventLogs
{
	/// <summary>
	/// The successful logon report: the security report settings, then the tables it builds
	/// (SuccessLogonReportTypes flags).
	/// </summary>
	public class SuccessLogonReportCfg : BaseSecurityReportCfg
	{
		readonly uint types;

		public SuccessLogonReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br)
		{
			types = br.ReadUInt32();
		}

		public uint Types { get { return types; } }

		public override ReportType Type { get { return ReportType.EVENT_LOGS_SUCCESS_LOGON; } }
	}
}
