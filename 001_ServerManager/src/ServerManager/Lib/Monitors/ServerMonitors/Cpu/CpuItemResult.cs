using System;
using System.Management;
using System.IO;

namespace ServerManager.Lib.Monitors.ServerMonitors.Cpu
{
    /// <summary>
    /// Load of one processor, identified by its device id.
    /// </summary>
    public class CpuItemResult
    {
        public string DeviceId;
        public byte LoadPercentage;

        public CpuItemResult()
        {
        }

        public CpuItemResult( string deviceId, byte loadPercentage )
        {
            this.DeviceId = deviceId;
            this.LoadPercentage = loadPercentage;
        }

        public CpuItemResult( BinaryReader br )
        {
            DeviceId = br.ReadString();
            LoadPercentage = br.ReadByte();
        }

        /// <summary>
        /// The load is narrowed to a byte; percentages 0 to 100 fit.
        /// </summary>
        public CpuItemResult( Processor cpu )
        {
            this.DeviceId = cpu.DeviceID;
            this.LoadPercentage = (byte) cpu.LoadPercentage;
        }

        /// <summary>
        /// Each WMI property is read on its own. A missing or mistyped one leaves that field at its
        /// default, and the item is still built.
        /// </summary>
        public CpuItemResult( ManagementObject mo )
        {
            try
            {
                DeviceId += mo["DeviceId"];
            }
            catch ( Exception )
            {
            }
            try
            {
                // WMI boxes LoadPercentage as ushort, so it must be unboxed as ushort before
                // narrowing to byte.
                LoadPercentage = (byte)(ushort)mo["LoadPercentage"];
            }
            catch ( Exception )
            {
            }
        }

        public void SerializeOut( BinaryWriter bw )
        {
            bw.Write(DeviceId);
            bw.Write(LoadPercentage);
        }
    }
}
