/*
 * Supplies the fixed name, the resource-based description and the TextLog report type that
 * identify the text log report kind.
 */
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard
{
	public class TextLogDefinition : BaseReportDefinition, IReportDefinition
	{
		public static string NAME = "Text Log";

		public override string Name { get { return NAME; } }
		public string Description { get { return Resources.REPORT_DESC_TEXTLOG; } }
		public override ReportTypes Type { get { return ReportTypes.TextLog; } }
	}
}
