/*
 * Maps a log type to the filter type that applies to it.
 */
namespace ServerManagerLibrary
{
    public static class LogTypesExtention
    {
        public static FilterTypes ToFilterType(this LogTypes logType)
        {
            switch (logType)
            {
                case LogTypes.EventLog:
                    return FilterTypes.EventLog;
                case LogTypes.Syslog:
                    return FilterTypes.Syslog;
                // CSV and W3C share the text log filter type, matching the way SiemEntry reads
                // both of them as text log entries.
                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    return FilterTypes.TextLog;
                case LogTypes.GraphAuditLog:
                    return FilterTypes.GraphAuditLog;
                case LogTypes.SnmpTrap:
                    return FilterTypes.SnmpTrap;
                // Unknown types get FilterTypes.None rather than an exception.
                default:
                    return FilterTypes.None;
            }
        }
    }
}
