/*
 * Records a client's IP address and host configuration together with the time the record was
 * created, and reports when that record is over an hour old.
 */
using System;
using System.Net.Sockets;
using System.Runtime;
using System.Management;
using System.Net.NetworkInformation;

using ServerManager.Lib.Properties;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Net
{
    public class ClientId
    {
        public DateTime DateTime = DateTime.Now;

        public string ipAddress;
        public HostCfg HostCfg;

        public ClientId(string ipAddress, HostCfg hostCfg)
        {
            this.ipAddress = ipAddress;
            this.HostCfg = hostCfg;
        }

        /// <summary>
        /// One hour in ticks: 10,000,000 ticks per second times 3,600 seconds gives 36,000,000,000.
        /// </summary>
        private const long MAX_CACHE_HOSTNAME_TICKS = 10 * 1000L * 1000L * 60 * 60;
        public bool IsExpired
        {
            get
            {
                return DateTime.Now.Ticks - DateTime.Ticks > MAX_CACHE_HOSTNAME_TICKS;
            }
        }
    }

}
