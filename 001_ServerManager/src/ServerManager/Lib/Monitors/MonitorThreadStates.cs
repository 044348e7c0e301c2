namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// What the schedule says about a monitor's dedicated thread at a given time.
    /// </summary>
    public enum MonitorThreadStates
    {
        Clear,
        SHUTDOWN_PER_SCHEDULE,
        SHUTDOWN_PER_EXCLUSION
    }
}
