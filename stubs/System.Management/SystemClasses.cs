// Part of the WMI stand-in (Wmi.cs): this machine's processors, operating system, environment, user accounts and
// network throughput, read from /proc, /sys, /etc/passwd, /etc/shadow and the process's environment.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.Management
{
    /// <summary>
    /// What the classes here read from files: the text, or null where the file cannot be read.
    /// </summary>
    internal static class LinuxFiles
    {
        internal static string Read(string path)
        {
            if (!File.Exists(path))
                return null;
            try
            {
                return File.ReadAllText(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// "key : value" lines (/proc/cpuinfo, /proc/meminfo, /proc/PID/status): the value of the first line with the key.
        /// </summary>
        internal static string Field(string text, string key)
        {
            foreach (string line in (text ?? string.Empty).Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && line.Substring(0, colon).Trim() == key)
                    return line.Substring(colon + 1).Trim();
            }
            return null;
        }

        /// <summary>
        /// A "/proc/meminfo"-style "Key:   1234 kB" value as its number, or 0.
        /// </summary>
        internal static ulong Number(string text, string key)
        {
            string value = Field(text, key);
            ulong n;
            return value != null && ulong.TryParse(value.Split(' ')[0], NumberStyles.None, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr readlink(string path, byte[] buffer, IntPtr size);

        /// <summary>
        /// Where a symbolic link points (as written in it), or null where the path is no link or cannot be read.
        /// </summary>
        internal static string ReadLink(string path)
        {
            byte[] buffer = new byte[4096];
            long length = (long)readlink(path, buffer, (IntPtr)buffer.Length);
            return length > 0 ? Text.Encoding.UTF8.GetString(buffer, 0, (int)length) : null;
        }

        /// <summary>
        /// The name of a user (/etc/passwd) or group (/etc/group) by its id, or the id itself where it has none.
        /// </summary>
        internal static string AccountName(string file, uint id)
        {
            foreach (string line in (Read(file) ?? string.Empty).Split('\n'))
            {
                string[] f = line.Split(':');
                if (f.Length > 2 && f[2] == id.ToString(CultureInfo.InvariantCulture))
                    return f[0];
            }
            return id.ToString(CultureInfo.InvariantCulture);
        }

        internal static Dictionary<string, object> Values()
        {
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Win32_Processor: one instance per processor package of /sys/devices/system/cpu, its load over one second of
    /// /proc/stat.
    /// </summary>
    internal sealed class ProcessorClass : LocalClass
    {
        internal override string[] Keys
        {
            get { return new[] { "DeviceID" }; }
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            Dictionary<string, ulong[]> before = CpuTimes();
            Thread.Sleep(1000);
            Dictionary<string, ulong[]> after = CpuTimes();

            string cpuinfo = LinuxFiles.Read("/proc/cpuinfo");
            SortedDictionary<int, List<string>> packages = new SortedDictionary<int, List<string>>();
            foreach (string cpu in after.Keys)
            {
                if (cpu == "cpu")
                    continue;
                int package;
                if (!int.TryParse((LinuxFiles.Read("/sys/devices/system/cpu/" + cpu + "/topology/physical_package_id") ?? "0").Trim(), out package))
                    package = 0;
                if (!packages.ContainsKey(package))
                    packages[package] = new List<string>();
                packages[package].Add(cpu);
            }

            string name = LinuxFiles.Field(cpuinfo, "model name");
            if (name == null)
                name = string.Format("{0} processor (implementer {1}, part {2})", RuntimeInformation.OSArchitecture,
                    LinuxFiles.Field(cpuinfo, "CPU implementer"), LinuxFiles.Field(cpuinfo, "CPU part"));
            int index = 0;
            foreach (List<string> cpus in packages.Values)
            {
                double load = 0;
                HashSet<string> cores = new HashSet<string>();
                uint? maxClock = null;
                foreach (string cpu in cpus)
                {
                    ulong[] b, a = after[cpu];
                    if (before.TryGetValue(cpu, out b) && a[0] > b[0])
                        load += 100.0 * (1 - (double)(a[1] - b[1]) / (a[0] - b[0]));
                    cores.Add((LinuxFiles.Read("/sys/devices/system/cpu/" + cpu + "/topology/core_id") ?? cpu).Trim());
                    uint khz;
                    if (uint.TryParse((LinuxFiles.Read("/sys/devices/system/cpu/" + cpu + "/cpufreq/cpuinfo_max_freq") ?? string.Empty).Trim(), out khz))
                        maxClock = Math.Max(maxClock ?? 0, khz / 1000);
                }
                double mhz;
                if (maxClock == null && double.TryParse(LinuxFiles.Field(cpuinfo, "cpu MHz"), NumberStyles.Float, CultureInfo.InvariantCulture, out mhz))
                    maxClock = (uint)Math.Round(mhz);

                Dictionary<string, object> values = LinuxFiles.Values();
                values["DeviceID"] = "CPU" + index++;
                values["Name"] = name;
                values["Architecture"] = Architecture();
                values["LoadPercentage"] = (ushort)Math.Round(Math.Max(0, load / cpus.Count));
                values["MaxClockSpeed"] = maxClock;
                values["NumberOfCores"] = (uint)cores.Count;
                values["NumberOfLogicalProcessors"] = (uint)cpus.Count;
                yield return values;
            }
        }

        /// <summary>
        /// The Win32_Processor.Architecture code of this machine (x86 0, ARM 5, x64 9, ARM64 12).
        /// </summary>
        private static ushort Architecture()
        {
            switch (RuntimeInformation.OSArchitecture)
            {
                case System.Runtime.InteropServices.Architecture.X64: return 9;
                case System.Runtime.InteropServices.Architecture.Arm: return 5;
                case System.Runtime.InteropServices.Architecture.Arm64: return 12;
                default: return 0;
            }
        }

        /// <summary>
        /// Each line of /proc/stat ("cpu" for all, "cpu0", ...) as { total time, idle time (with I/O wait) }.
        /// </summary>
        internal static Dictionary<string, ulong[]> CpuTimes()
        {
            Dictionary<string, ulong[]> times = new Dictionary<string, ulong[]>();
            foreach (string line in (LinuxFiles.Read("/proc/stat") ?? string.Empty).Split('\n'))
            {
                string[] f = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 6 || !f[0].StartsWith("cpu"))
                    continue;
                ulong total = 0;
                for (int i = 1; i < f.Length && i <= 8; i++)
                    total += ulong.Parse(f[i], CultureInfo.InvariantCulture);
                times[f[0]] = new[] { total, ulong.Parse(f[4], CultureInfo.InvariantCulture) + ulong.Parse(f[5], CultureInfo.InvariantCulture) };
            }
            return times;
        }
    }

    /// <summary>
    /// Win32_OperatingSystem: the one running here (/proc/meminfo for memory, in kilobytes as WMI gives them).
    /// SetDateTime never sets this machine's clock: it answers 1314, a privilege the caller does not hold.
    /// </summary>
    internal sealed class OperatingSystemClass : LocalClass
    {
        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            string meminfo = LinuxFiles.Read("/proc/meminfo");
            Dictionary<string, object> values = LinuxFiles.Values();
            values["Caption"] = (LinuxFiles.Field((LinuxFiles.Read("/etc/os-release") ?? string.Empty).Replace('=', ':'), "PRETTY_NAME") ?? "Linux").Trim('"');
            values["CSName"] = Environment.MachineName;
            values["Version"] = Environment.OSVersion.Version.ToString();
            values["TotalVisibleMemorySize"] = LinuxFiles.Number(meminfo, "MemTotal");
            values["FreePhysicalMemory"] = LinuxFiles.Number(meminfo, "MemAvailable");
            yield return values;
        }

        internal override Dictionary<string, object> InvokeMethod(string methodName, Dictionary<string, object> instance, Dictionary<string, object> inParameters)
        {
            if (!string.Equals(methodName, "SetDateTime", StringComparison.OrdinalIgnoreCase))
                return null;
            Dictionary<string, object> result = LinuxFiles.Values();
            result["ReturnValue"] = 1314u;
            return result;
        }
    }

    /// <summary>
    /// Win32_Environment: the variables of this process's environment, as those of the user running it.
    /// </summary>
    internal sealed class EnvironmentClass : LocalClass
    {
        internal override string[] Keys
        {
            get { return new[] { "Name", "UserName" }; }
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            string user = Environment.UserDomainName + "\\" + Environment.UserName;
            foreach (DictionaryEntry variable in Environment.GetEnvironmentVariables())
            {
                Dictionary<string, object> values = LinuxFiles.Values();
                values["Name"] = (string)variable.Key;
                values["UserName"] = user;
                values["VariableValue"] = (string)variable.Value;
                values["SystemVariable"] = false;
                yield return values;
            }
        }
    }

    /// <summary>
    /// Win32_UserAccount: the accounts of /etc/passwd; an account whose password /etc/shadow marks locked ("!" before
    /// the password, as passwd -l does) is locked out; one that never had a password ("!", "!*") is not.
    /// </summary>
    internal sealed class UserAccountClass : LocalClass
    {
        internal override string[] Keys
        {
            get { return new[] { "Domain", "Name" }; }
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            HashSet<string> locked = new HashSet<string>();
            foreach (string line in (LinuxFiles.Read("/etc/shadow") ?? string.Empty).Split('\n'))
            {
                string[] f = line.Split(':');
                if (f.Length > 1 && f[1].StartsWith("!") && f[1].TrimStart('!').Length > 0 && f[1].TrimStart('!') != "*")
                    locked.Add(f[0]);
            }
            foreach (string line in (LinuxFiles.Read("/etc/passwd") ?? string.Empty).Split('\n'))
            {
                string[] f = line.Split(':');
                if (f.Length < 7)
                    continue;
                Dictionary<string, object> values = LinuxFiles.Values();
                values["Name"] = f[0];
                values["Domain"] = Environment.MachineName;
                values["FullName"] = f[4].Split(',')[0];
                values["LocalAccount"] = true;
                values["Lockout"] = locked.Contains(f[0]);
                yield return values;
            }
        }
    }

    /// <summary>
    /// Win32_PerfFormattedData_Tcpip_NetworkInterface: each network interface but loopback, its bytes per second over
    /// one second of /proc/net/dev.
    /// </summary>
    internal sealed class NetworkInterfacePerfClass : LocalClass
    {
        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            Dictionary<string, ulong[]> before = Counters();
            DateTime start = DateTime.UtcNow;
            Thread.Sleep(1000);
            Dictionary<string, ulong[]> after = Counters();
            double seconds = (DateTime.UtcNow - start).TotalSeconds;
            foreach (KeyValuePair<string, ulong[]> kvp in after)
            {
                ulong[] b;
                if (kvp.Key == "lo" || !before.TryGetValue(kvp.Key, out b))
                    continue;
                Dictionary<string, object> values = LinuxFiles.Values();
                values["Name"] = kvp.Key;
                values["BytesReceivedPersec"] = (ulong)((kvp.Value[0] - b[0]) / seconds);
                values["BytesSentPersec"] = (ulong)((kvp.Value[1] - b[1]) / seconds);
                values["BytesTotalPersec"] = (ulong)((kvp.Value[0] - b[0] + kvp.Value[1] - b[1]) / seconds);
                yield return values;
            }
        }

        /// <summary>
        /// Each interface of /proc/net/dev as { bytes received, bytes sent }.
        /// </summary>
        private static Dictionary<string, ulong[]> Counters()
        {
            Dictionary<string, ulong[]> counters = new Dictionary<string, ulong[]>();
            foreach (string line in (LinuxFiles.Read("/proc/net/dev") ?? string.Empty).Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon < 0)
                    continue;
                string[] f = line.Substring(colon + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length >= 9)
                    counters[line.Substring(0, colon).Trim()] = new[] { ulong.Parse(f[0], CultureInfo.InvariantCulture), ulong.Parse(f[8], CultureInfo.InvariantCulture) };
            }
            return counters;
        }
    }
}
