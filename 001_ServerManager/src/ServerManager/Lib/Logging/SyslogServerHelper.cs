/*
 * Declares the delegate for received syslog entries and holds the UDP and TCP servers in shared
 * static fields. Both fields start null, so code reading them must check for null.
 */
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logs.Syslogs.Entries;

namespace ServerManager.Lib.Logging
{
    public static class SyslogServerHelper
    {
        // syslog server delegate
        public delegate void SyslogEntryReceived(HostCfg hostCfg, SyslogEntry entry);

        public static ISyslogServer IUdpSyslogServer = null;

        public static ISyslogServer ITcpSyslogServer = null;  
    }   
}
