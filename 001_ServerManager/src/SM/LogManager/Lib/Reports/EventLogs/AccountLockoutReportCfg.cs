using System.IO;

namespace SM.LogManager.Lib.Reports.EventLogs
{
	/// <summary>
	/// The account lockout report; it also says whether accounts unlocked since are listed.
	/// </summary>
	public class AccountLockoutReportCfg : BaseSecurityReportCfg
	{
		readonly bool showAll;

		public AccountLockoutReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br)
		{
			showAll = br.ReadBoolean();
		}

		public bool ShowAll { get { return showAll; } }

		public override ReportType Type { get { return ReportType.EVENT_LOGS_ACCOUNT_LOCKOUT; } }
	}
}
