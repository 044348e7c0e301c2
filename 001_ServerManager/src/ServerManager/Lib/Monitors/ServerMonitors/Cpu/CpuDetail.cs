/*
 * Holds fixed facts about one processor: architecture text, name, maximum clock speed and core
 * count. It is built from a WMI ManagementObject or from a binary stream, and SerializeOut writes
 * the fields in the same order the BinaryReader constructor reads them. Each WMI property is read
 * in its own try block, so a missing or mistyped property leaves only that field at its default.
 */
using System;
using System.Management;
using System.IO;

namespace ServerManager.Lib.Monitors.ServerMonitors.Cpu
{
    public class CpuDetail
    {
        public string Architecture = string.Empty;
        public string Name = string.Empty;
        public uint MaxClockSpeed;
        public uint NumberOfCores;

        public CpuDetail()
        {
        }

        public CpuDetail( BinaryReader br )
        {
            Architecture = br.ReadString();
            Name = br.ReadString();
            MaxClockSpeed = br.ReadUInt32();
            NumberOfCores = br.ReadUInt32();
        }

        public CpuDetail( ManagementObject mo )
        {
            try
            {
                // The property is unboxed as ushort before the enum cast, so a null or differently
                // boxed value throws and Architecture stays empty.
                this.Architecture += ( (Processor.ArchitectureValues)(ushort)mo["Architecture"] ).ToString();
            }
            catch ( Exception )
            {
            }
            try
            {
                // String concatenation with a null property value adds nothing, so Name stays
                // empty and IsValid reports false.
                Name += mo["Name"];
            }
            catch ( Exception )
            {
            }
            try
            {
                MaxClockSpeed = (uint)mo["MaxClockSpeed"];
            }
            catch ( Exception )
            {
            }
            try
            {
                NumberOfCores = (uint)mo["NumberOfCores"];
            }
            catch ( Exception )
            {
                // for non multicore CPUs, assume 1 core
                NumberOfCores = 1;
            }
        }

        /// <summary>
        /// Order must match the BinaryReader constructor: two strings, then two uints.
        /// </summary>
        public void SerializeOut( BinaryWriter bw )
        {
            bw.Write( Architecture );
            bw.Write( Name );
            bw.Write( MaxClockSpeed );
            bw.Write( NumberOfCores );
        }

        public bool IsValid
        {
            // Validity rests only on Name; a zero clock speed or core count still counts as valid.
            get { return !string.IsNullOrEmpty(Name); }
        }
    }
}
