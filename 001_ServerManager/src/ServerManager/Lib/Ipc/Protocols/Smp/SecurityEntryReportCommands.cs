using System.Collections.Generic;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;
using ServerManager.Lib.Logs.EventLogs.Entries.ObjectAccess;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.AccountLockout;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public class GetAccountLockoutReportCommand : SecurityReportCommand
	{
		public AccountLockoutEntry[] Entries;

		public GetAccountLockoutReportCommand(ReportCfg cfg, IFunctionObserver observer)
			: base(WindowsSecurityConstants.GET_ACCOUNT_LOCKOUT_ENTRIES, cfg, observer)
		{
		}
	}

	public class GetLogonSessionsReportCommand : SecurityReportCommand
	{
		public LogonSessionEntry[] Entries;

		public GetLogonSessionsReportCommand(ReportCfg cfg, IFunctionObserver observer)
			: base(WindowsSecurityConstants.GET_LOGON_SESSION_ENTRIES, cfg, observer)
		{
		}
	}

	public class GetObjectAccessReportCommand : SecurityReportCommand
	{
		public ObjectAccessEntry[] Entries;

		public GetObjectAccessReportCommand(ReportCfg cfg, IFunctionObserver observer)
			: base(WindowsSecurityConstants.GET_OBJECT_ACCESS_ENTRIES, cfg, observer)
		{
		}
	}

	/// <summary>
	/// The account lockout report that asks the domain (AD) and the hosts (WMI): the reply gives
	/// the domain's items, the local items and the items of hosts that could not be asked.
	/// </summary>
	public class GetAccountLockout_AD_WMI_ReportCommand : SecurityReportCommand
	{
		public List<AccountLockoutReportItem> DomainItems;
		public List<AccountLockoutReportItem> LocalItems;
		public List<AccountLockoutReportItem> ErrorItems;

		public GetAccountLockout_AD_WMI_ReportCommand(ReportCfg cfg, IFunctionObserver observer)
			: base(WindowsSecurityConstants.GET_ACCOUTN_LOCKOUT_AD_WMI_REPORT, cfg, observer)
		{
		}
	}
}
