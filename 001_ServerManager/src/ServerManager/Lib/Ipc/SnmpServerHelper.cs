using System.Collections.Generic;
using Lextm.SharpSnmpLib;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Snmp
{
    /// <summary>
    /// Holds the service's SNMP trap server so that monitors and IPC sessions can subscribe to the
    /// traps it receives.
    /// </summary>
    public static class SnmpServerHelper
    {
        public delegate void OnTrapReceived(HostCfg hostCfg, ObjectIdentifier oid, IList<Variable> variables);

        /// <summary>
        /// Null until the trap server is created.
        /// </summary>
        public static ISnmpServer ISnmpServer = null;
    }

    /// <summary>
    /// The SNMP trap server: raises each trap with the sending host's configuration.
    /// </summary>
    public interface ISnmpServer
    {
        event SnmpServerHelper.OnTrapReceived OnSnmpTrapReceived;
    }
}
