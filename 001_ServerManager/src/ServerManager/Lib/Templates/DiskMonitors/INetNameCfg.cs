using System.Collections.Generic;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Templates.DiskMonitors
{
    /// <summary>
    /// One net name of a disk template.
    /// </summary>
    public interface INetNameCfg
    {
        string Name { get; }

        List<MyDriveInfo> GetConfiguredNetNames(HostCfg hostCfg, bool ignoreNetNameNotFoundErrors, List<string> exclusions, IStatus observer);
    }
}
