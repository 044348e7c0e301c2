namespace ServerManager.Lib.Logs.Filters
{
    /// <summary>
    /// What a complex filter criterion tests; stored as one byte. The column types test one
    /// delimited column of a text log line.
    /// </summary>
    public enum CriteriaType : byte
    {
        Host,
        Message,
        TimeOfDay,
        DayOfWeek,
        Flag,
        Notes,
        Log,
        Level,
        Source,
        Category,
        Event,
        User,
        Facility,
        Priority,
        StringColumn,
        DecimalColumn
    }
}
