using System;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Security
{
    /// <summary>
    /// The forms that take the credentials from a host's settings. A host that is not configured
    /// (null) asks for no account.
    /// </summary>
    public partial class Impersonation
    {
        public Impersonation(HostCfg hostCfg)
            : this(hostCfg == null ? null : hostCfg.Host,
                   hostCfg == null ? null : hostCfg.User,
                   hostCfg == null ? null : hostCfg.Pswd,
                   hostCfg == null ? null : hostCfg.Domain)
        {
        }

        public Impersonation(Dats dats, string host)
            : this(dats.HostsDat.GetItem(host))
        {
        }
    }
}
