/*
 * The three stored log kinds; EventLog is 0, the default.
 */
namespace ServerManager.Lib.Logs
{
    public enum LogType
    {
        EventLog,
        Syslog,
        TextLog
    }
}
