using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports
{
    /// <summary>
    /// A report job that ReportBackgroundStatusForm starts when it is shown and cancels on request.
    /// </summary>
    public interface IReportBackgroundStatus
    {
        void RunAsync(ReportBackgroundStatusForm owner, IStatus observer);

        void Cancel();
    }
}
