/*
 * Describes the object access report: a fixed display name, a description taken from resources and
 * the ObjectAccess report type, which ObjectAccessReportCfg.Definition hands out as a new instance
 * on each read.
 */
using System;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.LogMonitors.ObjectAccess
{
    public class ObjectAccessDefinition : BaseReportDefinition, IReportDefinition
    {
        public static string NAME = "Object Access";

        public override string Name
        {
            get { return NAME; }
        }

        public string Description
        {
            get { return Resources.REPORT_DESC_OBJECT_ACCESS; }
        }       

        public override ReportTypes Type
        {
            get { return ReportTypes.ObjectAccess; }
        }
    }
}
