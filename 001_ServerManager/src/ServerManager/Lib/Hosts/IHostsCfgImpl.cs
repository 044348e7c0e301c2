/*
 * Contract for a host store: it adds one or many HostCfg, removes or clears them, and lists them
 * as HostCfgItem, each call with its sender.
 */
using System.Collections.Generic;

namespace ServerManager.Lib.Hosts
{
    public interface IHostsCfgImpl
    {
        void AddHost(object sender, HostCfg hostCfg);

        void AddHosts(object sender, List<HostCfg> hostCfgs);

        void ClearHosts(object sender);

        void RemoveHost(object sender, HostCfg hostCfg);

        List<HostCfgItem> GetHostCfgItems(object sender);
    }
}
