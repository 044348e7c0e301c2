// Part of the WMI stand-in (Wmi.cs): the classes it answers for this machine, read from what Mono and Linux give.
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    /// <summary>
    /// One class answered for this machine: its instances, read anew on each query, and its methods.
    /// </summary>
    internal abstract class LocalClass
    {
        internal abstract IEnumerable<Dictionary<string, object>> GetInstances();

        /// <summary>
        /// The key properties that name an instance (its path; what an event watch tells instances apart by, so a
        /// change of another property is an __InstanceModificationEvent); null where the class names none.
        /// </summary>
        internal virtual string[] Keys
        {
            get { return null; }
        }

        /// <summary>
        /// What an event watch tells instances apart by: the keys unless a class needs more.
        /// </summary>
        internal virtual string[] WatchKeys
        {
            get { return Keys; }
        }

        /// <summary>
        /// The instance with these key values (ManagementObject.Get, ASSOCIATORS OF), or null: by default the first of
        /// GetInstances that has them.
        /// </summary>
        internal virtual Dictionary<string, object> GetInstance(Dictionary<string, object> keys)
        {
            foreach (Dictionary<string, object> instance in GetInstances())
            {
                Dictionary<string, object> values = new Dictionary<string, object>(instance, StringComparer.OrdinalIgnoreCase);
                bool match = true;
                foreach (KeyValuePair<string, object> kvp in keys)
                {
                    object v;
                    match &= values.TryGetValue(kvp.Key, out v) && Wql.Compare(v, "=", kvp.Value);
                }
                if (match)
                    return instance;
            }
            return null;
        }

        /// <summary>
        /// Runs a method on an instance (null for a static method such as Win32_Process.Create) and returns its out
        /// parameters, "ReturnValue" among them; null where the class has no such method here.
        /// </summary>
        internal virtual Dictionary<string, object> InvokeMethod(string methodName, Dictionary<string, object> instance, Dictionary<string, object> inParameters)
        {
            return null;
        }
    }

    internal sealed class DelegateClass : LocalClass
    {
        private readonly Func<IEnumerable<Dictionary<string, object>>> instances;

        internal DelegateClass(Func<IEnumerable<Dictionary<string, object>>> instances)
        {
            this.instances = instances;
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            return instances();
        }
    }

    internal static class LocalClasses
    {
        /// <summary>
        /// The classes answered here, by name (one line each).
        /// </summary>
        private static readonly Dictionary<string, LocalClass> classes = new Dictionary<string, LocalClass>(StringComparer.OrdinalIgnoreCase)
        {
            { "Win32_NetworkAdapterConfiguration", new DelegateClass(NetworkAdapterConfigurations) },
            { "Win32_Processor", new ProcessorClass() },
            { "Win32_OperatingSystem", new OperatingSystemClass() },
            { "Win32_Process", new ProcessClass() },
            { "Win32_PerfRawData_PerfProc_Process", new ProcessPerfClass() },
            { "Win32_PerfFormattedData_Tcpip_NetworkInterface", new NetworkInterfacePerfClass() },
            { "Win32_Environment", new EnvironmentClass() },
            { "Win32_UserAccount", new UserAccountClass() },
            { "StdRegProv", new StdRegProvClass() },
            { "Win32_Share", new ShareClass() },
            { "Win32_Volume", new VolumeClass() },
            { "Win32_DiskDrive", new DiskDriveClass() },
            { "Win32_DiskPartition", new DiskPartitionClass() },
            { "Win32_LogicalDisk", new LogicalDiskClass() },
            { "Win32_DiskDriveToDiskPartition", new DiskLinkClass(true) },
            { "Win32_LogicalDiskToPartition", new DiskLinkClass(false) },
            { "MSStorageDriver_FailurePredictStatus", new NoSmartClass() },
            { "MSStorageDriver_FailurePredictData", new NoSmartClass() },
            { "MSStorageDriver_FailurePredictThresholds", new NoSmartClass() },
            { "Win32_LogicalFileSecuritySetting", new FileSecurityClass() },
            { "Win32_NTLogEvent", new NTLogEventClass() },
            { "Win32_NTEventLogFile", new NTEventLogFileClass() },
            { "Win32_Service", new Win32Service() },
        };

        internal static bool IsAnswered(string className)
        {
            return className != null && classes.ContainsKey(className);
        }

        internal static LocalClass Get(string className)
        {
            return classes[className];
        }

        internal static IEnumerable<Dictionary<string, object>> GetInstances(string className)
        {
            return classes[className].GetInstances();
        }

        /// <summary>
        /// One per network interface other than loopback: IPEnabled when it is up with an IPv4 or IPv6 address, the
        /// MAC as "00:1A:2B:3C:4D:5E", the addresses IPv4 first.
        /// </summary>
        private static IEnumerable<Dictionary<string, object>> NetworkAdapterConfigurations()
        {
            int index = 0;
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;

                List<string> addresses = new List<string>();
                foreach (UnicastIPAddressInformation ua in ni.GetIPProperties().UnicastAddresses)
                {
                    if (ua.Address.AddressFamily == AddressFamily.InterNetwork)
                        addresses.Insert(0, ua.Address.ToString());
                    else if (ua.Address.AddressFamily == AddressFamily.InterNetworkV6)
                        addresses.Add(ua.Address.ToString());
                }

                byte[] mac = ni.GetPhysicalAddress().GetAddressBytes();
                bool enabled = ni.OperationalStatus == OperationalStatus.Up && addresses.Count > 0;
                Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                values["Index"] = (uint)index++;
                values["Description"] = ni.Description;
                values["DNSHostName"] = enabled ? Dns.GetHostName() : null;
                values["IPAddress"] = enabled ? addresses.ToArray() : null;
                values["IPEnabled"] = enabled;
                values["MACAddress"] = mac.Length == 0 ? null : BitConverter.ToString(mac).Replace('-', ':');
                yield return values;
            }
        }
    }
}
