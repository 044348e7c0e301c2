namespace ServerManager.Lib.Schedules
{
    /// <summary>
    /// How often a schedule runs. Stored as a byte; append new values rather than renumbering.
    /// </summary>
    public enum FrequencyTypes : byte
    {
        Immediately = 0,
        Seconds = 1,
        Minutes = 2,
        Hourly = 3,
        Daily = 4,
        Weekly = 5,
        Monthly = 6,
    }
}
