using System.Collections.Generic;

namespace ServerManager.Lib.Reports
{
    /// <summary>
    /// A group of report types in the report type lists, with its sub-groups.
    /// </summary>
    public interface IReportCategoryDefinition
    {
        string Name { get; }

        string Description { get; }

        bool IsAvailable { get; }

        List<IReportCategoryDefinition> SubCategoryDefinitions { get; }

        List<IReportDefinition> Definitions { get; }
    }
}
