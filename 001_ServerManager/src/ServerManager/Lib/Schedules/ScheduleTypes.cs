namespace ServerManager.Lib.Schedules
{
    /// <summary>
    /// A schedule runs at fixed times (FixedScheduleCfg) or repeatedly within a range
    /// (ScheduleRangeCfg). Stored as a byte.
    /// </summary>
    public enum ScheduleTypes : byte
    {
        Fixed = 0,
        Range = 1,
    }
}
