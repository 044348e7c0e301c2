namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// The owner of running monitors (the service): told when a run ends, and asked whether it is
    /// shutting down.
    /// </summary>
    public interface IMonitorObserver
    {
        void Complete(BaseMonitor monitor);
        bool IsShuttingDown();
    }
}
