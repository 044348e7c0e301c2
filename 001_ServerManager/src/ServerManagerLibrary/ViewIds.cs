/*
 * Base values in the high byte for viewer document ids; host ids are added below them.
 */
namespace ServerManagerLibrary
{
    public static class ViewIds
    {
        public static readonly uint SYSLOG_VIEWER = 0x01000000;
        public static readonly uint EVENTLOG_VIEWER = 0x02000000;
        public static readonly uint SNMP_TRAP_VIEWER = 0x03000000;
    }
}
