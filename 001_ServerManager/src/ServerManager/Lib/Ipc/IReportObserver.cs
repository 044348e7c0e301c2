namespace ServerManager.Lib.Reports
{
    /// <summary>
    /// Told when a report run finishes, receiving that report's configuration.
    /// </summary>
    public interface IReportObserver
    {
        void Complete(ReportCfg reportCfg);
    }
}
