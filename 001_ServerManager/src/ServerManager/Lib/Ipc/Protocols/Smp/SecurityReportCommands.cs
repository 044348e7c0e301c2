using System.Collections.Generic;
using System.Data;
using System.IO;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.NewAccount;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// Runs a Windows security report not saved yet: the whole report is sent. Progress goes to the
	/// observer; the reply fills the result of the subclass.
	/// </summary>
	public abstract class SecurityReportCommand : Command
	{
		readonly ReportCfg reportCfg;

		protected SecurityReportCommand(ushort command, ReportCfg reportCfg, IFunctionObserver observer) : base(command)
		{
			this.reportCfg = reportCfg;
			FunctionObserver = observer;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			reportCfg.SerializeOut(bw);
		}
	}

	public class GetFailedLogonsReportCommand : SecurityReportCommand
	{
		public List<DataTable> Results;

		public GetFailedLogonsReportCommand(ReportCfg cfg, IFunctionObserver observer)
			: base(WindowsSecurityConstants.GET_FAILED_LOGONS, cfg, observer)
		{
		}
	}

	public class GetSuccessLogonsReportCommand : SecurityReportCommand
	{
		public List<DataTable> Results;

		public GetSuccessLogonsReportCommand(ReportCfg cfg, IFunctionObserver observer)
			: base(WindowsSecurityConstants.GET_SUCCESS_LOGONS, cfg, observer)
		{
		}
	}

	public class GetAccountManagementReportCommand : SecurityReportCommand
	{
		public AccountManagementEntry[] Entries;

		public GetAccountManagementReportCommand(ReportCfg cfg, IFunctionObserver observer)
			: base(WindowsSecurityConstants.GET_ACCOUNT_MANAGEMENT_ENTRIES, cfg, observer)
		{
		}
	}

	public class GetSecurityGroupManagementReportCommand : SecurityReportCommand
	{
		public SecurityGroupManagementEntry[] Entries;

		public GetSecurityGroupManagementReportCommand(ReportCfg cfg, IFunctionObserver observer)
			: base(WindowsSecurityConstants.GET_SECURITY_GROUP_MANAGEMENT_ENTRIES, cfg, observer)
		{
		}
	}

	public class GetNewAccountsReportCommand : SecurityReportCommand
	{
		public NewAccountEntry[] Entries;

		public GetNewAccountsReportCommand(ReportCfg cfg, IFunctionObserver observer)
			: base(WindowsSecurityConstants.GET_NEW_ACCOUNT_ENTRIES, cfg, observer)
		{
		}
	}
}
