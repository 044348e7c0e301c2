/*
 * Delimiters as the bits 1, 2, 4 and 8; ALL is 15, their union.
 */
namespace ServerManager.Lib.Logging
{
    public enum TcpSyslogMessageDelimiters : byte
    {
        CRLF   = 1,
        CR     = 2,
        LF     = 4,
        Null   = 8,
        ALL    = 15,
    }
}
