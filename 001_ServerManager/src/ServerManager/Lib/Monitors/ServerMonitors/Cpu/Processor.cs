using System;
using System.Management;

namespace ServerManager.Lib.Monitors.ServerMonitors.Cpu
{
    /// <summary>
    /// One Win32_Processor instance, with the properties the CPU monitor reads.
    /// </summary>
    public class Processor
    {
        /// <summary>
        /// Win32_Processor.Architecture.
        /// </summary>
        public enum ArchitectureValues : ushort
        {
            x86 = 0,
            MIPS = 1,
            Alpha = 2,
            PowerPC = 3,
            ARM = 5,
            ia64 = 6,
            x64 = 9,
            ARM64 = 12
        }

        private readonly ManagementBaseObject mo;

        public Processor(ManagementBaseObject mo)
        {
            this.mo = mo;
        }

        public string DeviceID
        {
            get { return Convert.ToString(mo["DeviceID"]); }
        }

        public string Name
        {
            get { return Convert.ToString(mo["Name"]); }
        }

        /// <summary>
        /// The load in percent; 0 when the processor reports none.
        /// </summary>
        public ushort LoadPercentage
        {
            get
            {
                object value = mo["LoadPercentage"];
                return value == null ? (ushort)0 : Convert.ToUInt16(value);
            }
        }
    }
}
