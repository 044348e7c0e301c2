/*
 * Reads one performance counter value for a host, using "." when the host resolves to the local
 * machine and the host's configured Name otherwise. With impersonation, the default, it takes two
 * samples 100 ms apart inside an Impersonation scope for the host and calculates the value from
 * them. Without impersonation it makes a single NextValue call under the current identity.
 */
using System.Diagnostics;
using System.Threading;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Net;
using ServerManager.Lib.Security;

namespace ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter
{
    public static class PerformanceCounterHelper
    {
        /// <summary>
        /// The machine name the counters of the host are asked under: the local machine is asked as "."; Mono's
        /// counters answer for no other name.
        /// </summary>
        public static string MachineName(HostCfg hostCfg)
        {
            return DnsHelper.IsHostNameOrIpLocal(hostCfg.Host) ? "." : hostCfg.Name;
        }

        public static float Get(HostCfg hostCfg, string category, string instance, string counter, bool impersonate = true)
        {
            string machineName = MachineName(hostCfg);
            if (impersonate)
            {
                using (new Impersonation(hostCfg))
                {
                    System.Diagnostics.PerformanceCounter pc = new System.Diagnostics.PerformanceCounter(category, counter, instance, machineName);
                    // Two samples are taken because rate-type counters are computed from the
                    // difference between readings; the 100 ms sleep is the gap they are measured
                    // over.
                    CounterSample samp1 = pc.NextSample();
                    Thread.Sleep(100);
                    CounterSample samp2 = pc.NextSample();
                    // Returning inside the using block still disposes the Impersonation after the
                    // calculation.
                    return CounterSample.Calculate(samp1, samp2);
                }
            }
            else
            {
                System.Diagnostics.PerformanceCounter pc = new System.Diagnostics.PerformanceCounter(category, counter, instance, machineName);
                // A single read on a newly created counter, with no earlier sample to compare
                // against.
                return pc.NextValue();
            }
        }
    }
}
