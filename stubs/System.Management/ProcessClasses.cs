// Part of the WMI stand-in (Wmi.cs): this machine's processes from /proc. Win32_Process.Create starts a process,
// Terminate ends one.
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace System.Management
{
    /// <summary>
    /// One process of /proc/PID: its name, executable, times and counts.
    /// </summary>
    internal sealed class ProcInfo
    {
        /// <summary>
        /// USER_HZ, the unit of the times in /proc (the same on every Linux architecture).
        /// </summary>
        private const ulong TicksPerSecond = 100;

        internal uint Id;
        internal string Name;
        internal string ExecutablePath;
        internal string CommandLine;
        internal uint ParentId;
        internal uint ThreadCount;
        internal uint HandleCount;
        internal ulong WorkingSetSize;

        /// <summary>
        /// User and kernel time together, in 100 ns.
        /// </summary>
        internal ulong ProcessorTime;

        internal static List<ProcInfo> ReadAll()
        {
            List<ProcInfo> all = new List<ProcInfo>();
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                uint id;
                if (uint.TryParse(Path.GetFileName(dir), NumberStyles.None, CultureInfo.InvariantCulture, out id))
                {
                    ProcInfo p = Read(id);
                    if (p != null)
                        all.Add(p);
                }
            }
            all.Sort((a, b) => a.Id.CompareTo(b.Id));
            return all;
        }

        /// <summary>
        /// The process, or null where it has gone.
        /// </summary>
        internal static ProcInfo Read(uint id)
        {
            string dir = "/proc/" + id.ToString(CultureInfo.InvariantCulture);
            string stat = LinuxFiles.Read(dir + "/stat");
            if (stat == null || stat.LastIndexOf(')') < 0)
                return null;
            string comm = stat.Substring(stat.IndexOf('(') + 1, stat.LastIndexOf(')') - stat.IndexOf('(') - 1);
            string[] f = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
            ProcInfo p = new ProcInfo();
            p.Id = id;
            p.ParentId = uint.Parse(f[1], CultureInfo.InvariantCulture);
            p.ProcessorTime = (ulong.Parse(f[11], CultureInfo.InvariantCulture) + ulong.Parse(f[12], CultureInfo.InvariantCulture)) * (10000000 / TicksPerSecond);
            p.ThreadCount = uint.Parse(f[17], CultureInfo.InvariantCulture);
            p.WorkingSetSize = LinuxFiles.Number(LinuxFiles.Read(dir + "/status"), "VmRSS") * 1024;
            p.ExecutablePath = LinuxFiles.ReadLink(dir + "/exe");
            p.Name = p.ExecutablePath != null ? Path.GetFileName(p.ExecutablePath) : comm;
            string cmdline = LinuxFiles.Read(dir + "/cmdline");
            p.CommandLine = string.IsNullOrEmpty(cmdline) ? null : cmdline.TrimEnd('\0').Replace('\0', ' ');
            try
            {
                p.HandleCount = (uint)Directory.GetFileSystemEntries(dir + "/fd").Length;
            }
            catch (Exception)
            {
                p.HandleCount = 0;
            }
            return p;
        }
    }

    /// <summary>
    /// Win32_Process: the processes of /proc, by Handle (the process id as text).
    /// </summary>
    internal sealed class ProcessClass : LocalClass
    {
        internal override string[] Keys
        {
            get { return new[] { "Handle" }; }
        }

        /// <summary>
        /// A process starts here as a copy of its parent and then runs its program: one read between the two must
        /// not make the program's start go unseen, so a watch also tells a process apart by its executable.
        /// </summary>
        internal override string[] WatchKeys
        {
            get { return new[] { "Handle", "ExecutablePath" }; }
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            foreach (ProcInfo p in ProcInfo.ReadAll())
                yield return Values(p);
        }

        internal override Dictionary<string, object> GetInstance(Dictionary<string, object> keys)
        {
            object handle;
            uint id;
            if (keys.Count != 1 || !keys.TryGetValue("Handle", out handle) || !uint.TryParse(Convert.ToString(handle, CultureInfo.InvariantCulture), out id))
                return base.GetInstance(keys);
            ProcInfo p = ProcInfo.Read(id);
            return p == null ? null : Values(p);
        }

        private static Dictionary<string, object> Values(ProcInfo p)
        {
            Dictionary<string, object> values = LinuxFiles.Values();
            values["Handle"] = p.Id.ToString(CultureInfo.InvariantCulture);
            values["ProcessId"] = p.Id;
            values["ParentProcessId"] = p.ParentId;
            values["Name"] = p.Name;
            values["ExecutablePath"] = p.ExecutablePath;
            values["CommandLine"] = p.CommandLine;
            values["HandleCount"] = p.HandleCount;
            values["ThreadCount"] = p.ThreadCount;
            values["WorkingSetSize"] = p.WorkingSetSize;
            return values;
        }

        /// <summary>
        /// Create (static): starts CommandLine ("program args", the program quoted where it holds spaces) in
        /// CurrentDirectory; ProcessId and ReturnValue 0, or 9 where the program is not found, 2 where it may not be
        /// started, 8 on another failure. Terminate: ends the process (SIGKILL); 0, or 2 where it may not be ended.
        /// </summary>
        internal override Dictionary<string, object> InvokeMethod(string methodName, Dictionary<string, object> instance, Dictionary<string, object> inParameters)
        {
            Dictionary<string, object> result = LinuxFiles.Values();
            object value;
            if (instance == null && string.Equals(methodName, "Create", StringComparison.OrdinalIgnoreCase))
            {
                string commandLine = (inParameters.TryGetValue("CommandLine", out value) ? value as string : null) ?? string.Empty;
                string directory = inParameters.TryGetValue("CurrentDirectory", out value) ? value as string : null;
                commandLine = commandLine.Trim();
                int end = commandLine.StartsWith("\"") ? commandLine.IndexOf('"', 1) : commandLine.IndexOf(' ');
                if (end < 0)
                    end = commandLine.Length;
                string program = commandLine.Substring(commandLine.StartsWith("\"") ? 1 : 0, end - (commandLine.StartsWith("\"") ? 1 : 0));
                string arguments = end < commandLine.Length ? commandLine.Substring(end + 1).Trim() : string.Empty;
                if (program.Length == 0)
                {
                    result["ReturnValue"] = 21u;
                    return result;
                }
                ProcessStartInfo psi = new ProcessStartInfo(program, arguments);
                psi.UseShellExecute = false;
                if (!string.IsNullOrEmpty(directory))
                    psi.WorkingDirectory = directory;
                try
                {
                    using (Process process = Process.Start(psi))
                    {
                        result["ProcessId"] = (uint)process.Id;
                        result["ReturnValue"] = 0u;
                    }
                }
                catch (Win32Exception e)
                {
                    result["ProcessId"] = null;
                    result["ReturnValue"] = e.NativeErrorCode == 2 || e.NativeErrorCode == 3 ? 9u : e.NativeErrorCode == 5 || e.NativeErrorCode == 13 ? 2u : 8u;
                }
                catch (Exception)
                {
                    result["ProcessId"] = null;
                    result["ReturnValue"] = 8u;
                }
                return result;
            }
            if (instance != null && string.Equals(methodName, "Terminate", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    using (Process process = Process.GetProcessById(Convert.ToInt32(instance["ProcessId"])))
                        process.Kill();
                    result["ReturnValue"] = 0u;
                }
                catch (ArgumentException)
                {
                    result["ReturnValue"] = 0u;
                }
                catch (Exception)
                {
                    result["ReturnValue"] = 2u;
                }
                return result;
            }
            return null;
        }
    }

    /// <summary>
    /// Win32_PerfRawData_PerfProc_Process: each process's processor time (100 ns) with the time it was read, the
    /// Idle process (id 0, the processors' idle time) and _Total (id 0, the sum of all).
    /// </summary>
    internal sealed class ProcessPerfClass : LocalClass
    {
        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            ulong stamp = (ulong)DateTime.UtcNow.ToFileTimeUtc();
            ulong[] cpu;
            ulong idle = ProcessorClass.CpuTimes().TryGetValue("cpu", out cpu) ? cpu[1] * 100000 : 0;
            ulong total = idle;
            yield return Values(0, "Idle", idle, stamp);
            foreach (ProcInfo p in ProcInfo.ReadAll())
            {
                total += p.ProcessorTime;
                yield return Values(p.Id, p.Name, p.ProcessorTime, stamp);
            }
            yield return Values(0, "_Total", total, stamp);
        }

        private static Dictionary<string, object> Values(uint id, string name, ulong time, ulong stamp)
        {
            Dictionary<string, object> values = LinuxFiles.Values();
            values["IDProcess"] = id;
            values["Name"] = name;
            values["PercentProcessorTime"] = time;
            values["TimeStamp_Sys100NS"] = stamp;
            return values;
        }
    }
}
