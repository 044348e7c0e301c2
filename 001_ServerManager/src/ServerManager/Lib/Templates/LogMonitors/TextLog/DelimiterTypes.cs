namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    /// <summary>
    /// How an entry pattern finds the lines of one entry: the delimiter starts an entry, ends it,
    /// ends it without a line break, or each line is an entry. Stored as a byte.
    /// </summary>
    public enum DelimiterTypes : byte
    {
        STARTS_WITH = 0,
        ENDS_WITH = 1,
        ENDS_WITH_NO_CRLF = 2,
        IS_NOT_DELIMITED = 3
    }
}
