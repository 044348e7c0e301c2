using System;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports.LogMonitors.SuccessLogons
{
    /// <summary>
    /// Defines the successful logons report.
    /// </summary>
    public class SuccessLogonsDefinition : BaseReportDefinition, IReportDefinition
    {
        /// <summary>Name of the report.</summary>
        public static string NAME = "Success Logons";

        /// <summary>Name of the report.</summary>
        public override string Name { get { return NAME; } }

        /// <summary>Description of the report.</summary>
        public string Description { get { return ServerManager.Lib.Properties.Resources.REPORT_DESC_SUCCESS_LOGONS; } }

        /// <summary>Type of report.</summary>
        public override ReportTypes Type { get { return ReportTypes.SuccessLogons; } }

        /// <summary>
        /// Constructor for SuccessLogonsDefinition.
        /// </summary>
        public SuccessLogonsDefinition() { }
    }
}
