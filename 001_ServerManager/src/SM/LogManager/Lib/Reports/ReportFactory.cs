using System;
using System.IO;

namespace SM.LogManager.Lib.Reports
{
	/// <summary>
	/// Reads a report of reports.dat by its type code, in the layout of the given format version.
	/// </summary>
	public static class ReportFactory
	{
		public static BaseReportCfg CreateCfgInstance(byte version, uint id, ReportType type, BinaryReader br)
		{
			switch (type)
			{
				case ReportType.EVENT_LOGS_STANDARD: return new EventLogs.StandardReportCfg(version, id, br);
				case ReportType.EVENT_LOGS_FREQUENCY: return new EventLogs.FrequencyReportCfg(version, id, br);
				case ReportType.EVENT_LOGS_FAILED_LOGON: return new EventLogs.FailedLogonReportCfg(version, id, br);
				case ReportType.EVENT_LOGS_ACCOUNT_LOCKOUT: return new EventLogs.AccountLockoutReportCfg(version, id, br);
				case ReportType.EVENT_LOGS_NEW_ACCOUNT: return new EventLogs.NewAccountReportCfg(version, id, br);
				case ReportType.EVENT_LOGS_SUCCESS_LOGON: return new EventLogs.SuccessLogonReportCfg(version, id, br);
				case ReportType.EVENT_LOGS_LOGON_LOGOFF: return new EventLogs.LogonLogoffReportCfg(version, id, br);
				case ReportType.EVENT_LOGS_ACCOUNT_MANAGEMENT: return new EventLogs.AccountManagementReportCfg(version, id, br);
				case ReportType.SYSLOGS_STANDARD: return new Syslogs.StandardReportCfg(version, id, br);
				case ReportType.SYSLOGS_FREQUENCY: return new Syslogs.FrequencyReportCfg(version, id, br);
				case ReportType.TEXT_LOGS_STANDARD: return new TextLogs.StandardReportCfg(version, id, br);
				case ReportType.TEXT_LOGS_FREQUENCY: return new TextLogs.FrequencyReportCfg(version, id, br);
				default: throw new NotSupportedException(string.Format("Reports of type {0} cannot be read.", type));
			}
		}
	}
}
