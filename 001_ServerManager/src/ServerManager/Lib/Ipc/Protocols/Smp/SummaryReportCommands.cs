using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// A request for summary report items; the reply fills Items.
	/// </summary>
	public abstract class GetBaseSummaryReportCommand : Command
	{
		public List<SummaryReportItem> Items;

		protected GetBaseSummaryReportCommand(ushort command) : base(command)
		{
		}
	}

	/// <summary>
	/// The cached items of a saved report, named by its id.
	/// </summary>
	public class GetSummaryReportCommand : GetBaseSummaryReportCommand
	{
		readonly uint reportId;

		public GetSummaryReportCommand(ReportCfg reportCfg) : this(SummaryReportConstants.GET_REPORT, reportCfg)
		{
		}

		protected GetSummaryReportCommand(ushort command, ReportCfg reportCfg) : base(command)
		{
			reportId = reportCfg.Id;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			bw.Write(reportId);
		}
	}

	/// <summary>
	/// Runs a saved report again and returns its items.
	/// </summary>
	public class GetSummaryReportVerboseCommand : GetSummaryReportCommand
	{
		public GetSummaryReportVerboseCommand(ReportCfg reportCfg) : base(SummaryReportConstants.GET_REPORT_VERBOSE, reportCfg)
		{
		}
	}

	/// <summary>
	/// The cached items of a report not saved yet: the whole report goes with its host and host
	/// group assignments.
	/// </summary>
	public class GetTempSummaryReportCommand : GetBaseSummaryReportCommand
	{
		readonly ReportCfg reportCfg;

		public GetTempSummaryReportCommand(ReportCfg reportCfg) : this(SummaryReportConstants.GET_TEMP_REPORT, reportCfg)
		{
		}

		protected GetTempSummaryReportCommand(ushort command, ReportCfg reportCfg) : base(command)
		{
			this.reportCfg = reportCfg;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			reportCfg.SerializeToPacket(bw);
		}
	}

	public class GetTempSummaryReportVerboseCommand : GetTempSummaryReportCommand
	{
		public GetTempSummaryReportVerboseCommand(ReportCfg reportCfg)
			: base(SummaryReportConstants.GET_TEMP_REPORT_VERBOSE, reportCfg)
		{
		}
	}

	public class GetErrorReportCommand : GetBaseSummaryReportCommand
	{
		public GetErrorReportCommand() : base(SummaryReportConstants.GET_ERROR_REPORT)
		{
		}
	}

	public class RefreshErrorReportCommand : GetBaseSummaryReportCommand
	{
		public RefreshErrorReportCommand(IFunctionObserver observer) : base(SummaryReportConstants.REFRESH_ERROR_REPORT)
		{
			FunctionObserver = observer;
		}
	}
}
