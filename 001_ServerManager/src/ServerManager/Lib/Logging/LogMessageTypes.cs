/*
 * Kinds of log message; Default is 0, the value left when unset.
 */
namespace ServerManager.Lib.Logging
{
    public enum LogMessageTypes : byte
    {
        Default,

        RequestSent,

        RequestReceived
    }
}
