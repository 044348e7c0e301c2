namespace ServerManager.Lib.Templates.ServerMonitors.Email
{
    /// <summary>
    /// The protocol an e-mail round-trip monitor reads its test message back with, in the order of the editor's list.
    /// </summary>
    public enum EmailRecvTypes : byte
    {
        POP3,
        IMAP
    }
}
