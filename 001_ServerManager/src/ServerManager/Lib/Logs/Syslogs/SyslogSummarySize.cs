namespace ServerManager.Lib.Logs.Syslogs
{
    /// <summary>
    /// Index into SyslogSummary.Size: the table (or file) size and the index size.
    /// </summary>
    public enum SyslogSummarySize
    {
        TableSize = 0,
        IndexSize = 1
    }
}
