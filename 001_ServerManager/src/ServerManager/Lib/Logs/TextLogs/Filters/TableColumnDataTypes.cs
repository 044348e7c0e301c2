namespace ServerManager.Lib.Logs.TextLogs.Filters
{
    /// <summary>
    /// How a column of a delimited text log is compared: as text or as a number. Stored as one byte.
    /// </summary>
    public enum TableColumnDataTypes : byte
    {
        String,
        Decimal
    }
}
