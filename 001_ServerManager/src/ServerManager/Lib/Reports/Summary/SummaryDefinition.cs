/*
 * Describes the Summary report: its fixed name, the description shown for it, and the
 * ReportTypes.Summary value it reports as its type.
 */
using System;

namespace ServerManager.Lib.Reports.Summary {
	public class SummaryDefinition : BaseReportDefinition, IReportDefinition	{
		public const String NAME = "Summary";

		public override String Name {
			get { return NAME; }
		}

		public String Description {
			get { return "Schedule the service to execute and summarize a set of monitors.  For example, receive a daily email that includes disk utilization, CPU load and memory load information from multiple servers."; }
		}

		public override ReportTypes Type {
			get { return ReportTypes.Summary; }
		}
	}
}
