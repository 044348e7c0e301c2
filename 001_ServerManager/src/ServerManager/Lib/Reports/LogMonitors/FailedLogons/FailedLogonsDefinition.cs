using System;
using System.Xml.Schema;

namespace ServerManager.Lib.Reports.LogMonitors.FailedLogons
{
    /// <summary>
    /// FailedLogonsDefinition class, implementation of IReportDefinition.
    /// </summary>
    public class FailedLogonsDefinition : BaseReportDefinition, IReportDefinition
    {
        /// <summary>
        /// NAME is a public static field, not a const, so it can be reassigned at runtime, and Name
        /// always returns its current value.
        /// </summary>
        public static string NAME = "Failed Logons";
        
        /// <summary>
        /// Name of the report.
        /// </summary>
        public override string Name
        {
            get
            {
                return NAME;
            }
        }

        /// <summary>
        /// Description of the report.
        /// </summary>
        public string Description
        {
            get
            {
                // Unlike Name, the description comes from the localized resources, so it follows
                // the UI culture.
                return Properties.Resources.REPORT_DESC_FAILED_LOGONS;
            }
        }

        /// <summary>
        /// Report type.
        /// </summary>
        public override ReportTypes Type
        {
            get 
            {
                // Name and Type are independent, so renaming does not change the type.
                return ReportTypes.FailedLogons;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FailedLogonsDefinition() : base()
        {
        }
    }
}
