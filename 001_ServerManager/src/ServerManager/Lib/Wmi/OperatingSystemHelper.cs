using System;
using System.Management;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Wmi
{
    /// <summary>
    /// Physical memory of a machine in kilobytes, as Win32_OperatingSystem reports it.
    /// </summary>
    public class MemoryLoad
    {
        public ulong Total;
        public ulong Free;

        public MemoryLoad(ulong total, ulong free)
        {
            this.Total = total;
            this.Free = free;
        }

        public ulong Consumed
        {
            get { return Free > Total ? 0 : Total - Free; }
        }

        /// <summary>
        /// Consumed memory as a percent of the total, truncated; 0 without a total.
        /// </summary>
        public byte LoadPercentage
        {
            get { return Total == 0 ? (byte)0 : (byte)(100m * Consumed / Total); }
        }

        public string ConsumedString
        {
            get { return string.Format("{0} of {1}", BinarySize.Format(Consumed * 1024), BinarySize.Format(Total * 1024)); }
        }
    }

    /// <summary>
    /// Reads the operating system's figures (Win32_OperatingSystem) through a WMI scope.
    /// </summary>
    public static class OperatingSystemHelper
    {
        public static MemoryLoad GetMemory(ManagementScope scope)
        {
            SelectQuery query = new SelectQuery("SELECT TotalVisibleMemorySize, FreePhysicalMemory FROM Win32_OperatingSystem");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    return new MemoryLoad(Convert.ToUInt64(mo["TotalVisibleMemorySize"]), Convert.ToUInt64(mo["FreePhysicalMemory"]));
                }
            }
            throw new MonitorException("Win32_OperatingSystem returned no instance.");
        }
    }
}
