/*
 * Gives read-only access to a CBEventLogEntry.
 */
namespace ServerManager.Lib.Logs.EventLogs.Entries
{
    public interface IEventLogEntry
    {
        CBEventLogEntry Entry { get; }
    }
}
