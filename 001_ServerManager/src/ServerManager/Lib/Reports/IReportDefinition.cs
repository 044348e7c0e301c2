namespace ServerManager.Lib.Reports
{
    /// <summary>
    /// What the report type lists show of one report type.
    /// </summary>
    public interface IReportDefinition
    {
        string Name { get; }

        string Description { get; }

        ReportTypes Type { get; }
    }
}
