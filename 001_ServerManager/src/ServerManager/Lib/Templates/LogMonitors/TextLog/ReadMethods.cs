namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    /// <summary>
    /// Where a text log mask starts reading a file it sees for the first time: the beginning, the
    /// end (only new lines), or the whole file on every pass. Stored as a byte.
    /// </summary>
    public enum ReadMethods : byte
    {
        BOF = 0,
        EOF = 1,
        READALL = 2
    }
}
