using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports.LogMonitors.EventLogs
{
    /// <summary>
    /// A security report that reads the user names of its Security event log entries in the
    /// background for a GetSecurityEventLogUsersBackgroundStatusForm; it hands the names to the
    /// form's OnComplete, or the failure to its OnError.
    /// </summary>
    public interface IGetSecurityEventLogUsersBackgroundStatus
    {
        void RunAsync(GetSecurityEventLogUsersBackgroundStatusForm owner, IFunctionObserver observer);
    }
}
