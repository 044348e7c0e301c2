using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logs.Syslogs.Entries;

namespace ServerManager.Lib.Logging
{
    // Network (UDP or TCP) syslog Server
    public interface ISyslogServer
    {
        /// <summary>
        /// Raised with the sending host's configuration and the parsed entry.
        /// </summary>
        event SyslogServerHelper.SyslogEntryReceived OnSyslogEntryReceived;
    }
}
