using System;
using System.Collections.Generic;
using System.Management;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;

namespace ServerManager.Lib.Wmi
{
    /// <summary>
    /// Reads the processors of a machine (Win32_Processor) through a WMI scope: their current
    /// load and their description.
    /// </summary>
    public static class CpuHelper
    {
        private static ManagementObjectCollection Query(ManagementScope scope, string properties)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new SelectQuery(string.Format("SELECT {0} FROM Win32_Processor", properties)));
            return searcher.Get();
        }

        /// <summary>
        /// The load of each processor.
        /// </summary>
        public static List<CpuItemResult> Get(ManagementScope scope)
        {
            List<CpuItemResult> list = new List<CpuItemResult>();
            foreach (ManagementObject mo in Query(scope, "DeviceID, LoadPercentage"))
            {
                list.Add(new CpuItemResult(new Processor(mo)));
            }
            return list;
        }

        /// <summary>
        /// Each processor as { device id, name, load percentage (ushort) }.
        /// </summary>
        public static List<object[]> GetEx(ManagementScope scope)
        {
            List<object[]> list = new List<object[]>();
            foreach (ManagementObject mo in Query(scope, "DeviceID, Name, LoadPercentage"))
            {
                Processor p = new Processor(mo);
                list.Add(new object[] { p.DeviceID, p.Name ?? string.Empty, p.LoadPercentage });
            }
            return list;
        }

        /// <summary>
        /// The description of the first processor; an empty (invalid) detail when there is none.
        /// </summary>
        public static CpuDetail GetDetail(ManagementScope scope)
        {
            foreach (ManagementObject mo in Query(scope, "*"))
            {
                return new CpuDetail(mo);
            }
            return new CpuDetail();
        }
    }
}
