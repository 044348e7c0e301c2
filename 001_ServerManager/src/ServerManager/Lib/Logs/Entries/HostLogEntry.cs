using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Logs.Entries
{
    /// <summary>
    /// An entry the service sent live, with the host it was read from.
    /// </summary>
    public class HostLogEntry
    {
        public HostCfg HostCfg;
        public BaseEntry BaseEntry;

        public HostLogEntry(HostCfg hostCfg, BaseEntry baseEntry)
        {
            this.HostCfg = hostCfg;
            this.BaseEntry = baseEntry;
        }
    }
}
