namespace ServerManager.Lib.Monitors.ServerMonitors.Memory
{
    /// <summary>
    /// The columns of a memory monitor's history table, in table order (ID, START_DT, END_DT,
    /// STATE, MESSAGE, LOAD_PERCENTAGE).
    /// </summary>
    public enum Columns
    {
        Id,
        StartDT,
        EndDT,
        State,
        Message,
        Memory
    }
}
