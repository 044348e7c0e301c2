using System.Collections.Generic;

namespace ServerManager.Lib.Reports.LogMonitors.TextLogs
{
    public class CategoryDefinition : IReportCategoryDefinition
    {
        public string Name
        {
            get { return "Text Logs"; }
        }

        public string Description
        {
            get { return "Contains various Text Log reports."; }
        }

        public bool IsAvailable
        {
            get { return true; }
        }

        public List<IReportCategoryDefinition> SubCategoryDefinitions
        {
            get { return new List<IReportCategoryDefinition>(); }
        }

        public List<IReportDefinition> Definitions
        {
            get { return new List<IReportDefinition> { new Standard.TextLogDefinition() }; }
        }
    }
}
