/*
 * Maps each log type to the display name shown through the LogTypeString properties of
 * HashCheckEntry and SiemEntry.
 */
namespace ServerManagerLibrary
{
    public static class LogHelper
    {
        public static string GetDescription(LogTypes logType)
        {
            switch (logType)
            {
                case LogTypes.EventLog:
                    return Resources.EVENT_LOG;
                case LogTypes.Syslog:
                    return Resources.SYSLOG;
                case LogTypes.TextLog:
                    return Resources.LOG_TYPE_TEXT_LOG;
                case LogTypes.GraphAuditLog:
                    return Resources.LOG_TYPE_GRAPH_AUDIT_LOG;
                // CSV and W3C return fixed literal names, while the other types take their names
                // from Resources.
                case LogTypes.CSV:
                    return "CSV";
                case LogTypes.W3C:
                    return "W3C";
                case LogTypes.SnmpTrap:
                    return Resources.SNMP_TRAP;
                // Unlisted types give null, which LogTypeString passes on to the caller.
                default:
                    return null;
            }
        }
    }
}
