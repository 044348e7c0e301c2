// Stand-in for the Windows service manager (see README, "Stand-ins"), shared by the ServiceController stand-in beside it
// and WMI's Win32_Service (stubs/System.Management/Win32Service.cs), which compile this file in. The store is the one
// Windows keeps: a service is a key HKLM\SYSTEM\CurrentControlSet\Services\<name> in Mono's registry with an ImagePath
// (written by the service's -i through the advapi32 stand-in, stubs/Win32/advapi32.c). A service starts as its
// ImagePath run by mono-service, under the account of its ObjectName, with its lock file in the key's folder of Mono's
// machine registry; it is Running while the process whose id that file holds lives, and stops by that process being
// signalled (its OnStop runs).
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace System.ServiceProcess
{
    internal static class ServiceStore
    {
        internal const string ServicesKey = @"SYSTEM\CurrentControlSet\Services";

        // The return values of Win32_Service's methods.
        internal const uint Success = 0, AccessDenied = 2, CannotAcceptControl = 5, ServiceNotActive = 6, RequestTimeout = 7, PathNotFound = 9, AlreadyRunning = 10,
            ServiceDisabled = 14, InvalidServiceAccount = 22;

        /// <summary>
        /// The names of the services: the keys under Services that have an ImagePath (Mono keeps key names lower-cased).
        /// </summary>
        internal static List<string> Names()
        {
            List<string> names = new List<string>();
            using (RegistryKey services = Registry.LocalMachine.OpenSubKey(ServicesKey))
            {
                if (services == null)
                    return names;
                foreach (string name in services.GetSubKeyNames())
                    using (RegistryKey key = services.OpenSubKey(name))
                        if (key != null && key.GetValue("ImagePath") != null)
                            names.Add(name);
            }
            return names;
        }

        /// <summary>
        /// The service's key, or null where no such service is registered.
        /// </summary>
        internal static RegistryKey Open(string name, bool writable)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(new[] { '\\', '/' }) >= 0)
                return null;
            RegistryKey key = Registry.LocalMachine.OpenSubKey(ServicesKey + "\\" + name, writable);
            if (key != null && key.GetValue("ImagePath") == null)
            {
                key.Close();
                return null;
            }
            return key;
        }

        /// <summary>
        /// The mono-service lock file: in the service key's folder of Mono's machine registry, so that each registry
        /// (each ns.sh run has its own) has its own.
        /// </summary>
        private static string LockFile(string name)
        {
            string store = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")
                ?? Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(RuntimeEnvironment.SystemConfigurationFile)), "registry");
            return Path.Combine(store, "LocalMachine/system/currentcontrolset/services", name.ToLowerInvariant(), "mono-service.lock");
        }

        /// <summary>
        /// The id of the service's running process, or 0 when it is stopped.
        /// </summary>
        internal static int ProcessId(string name)
        {
            string lockFile = LockFile(name);
            try
            {
                int pid = int.Parse(File.ReadAllLines(lockFile)[0].Trim());
                string cmdline = File.ReadAllText("/proc/" + pid + "/cmdline");
                return cmdline.Contains("-l:" + lockFile + "\0") ? pid : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Whether the service's process has taken over SIGTERM, which mono-service does once the service has started
        /// (before that it is start pending, and the signal would end the process without its OnStop).
        /// </summary>
        internal static bool Started(int pid)
        {
            try
            {
                foreach (string line in File.ReadAllLines("/proc/" + pid + "/status"))
                    if (line.StartsWith("SigCgt:", StringComparison.Ordinal))
                        return (Convert.ToUInt64(line.Substring(7).Trim(), 16) & (1UL << 14)) != 0;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Waits up to 30 seconds, as the service manager does, until the service has started.
        /// </summary>
        private static bool WaitUntilStarted(string name)
        {
            for (int i = 0; i < 300 && !Started(ProcessId(name)); i++)
                Threading.Thread.Sleep(100);
            return Started(ProcessId(name));
        }

        /// <summary>
        /// Starts a stopped service: mono-service runs its ImagePath with the arguments (as the account of its
        /// ObjectName where that is not the local system account). Returns a Win32_Service return value.
        /// </summary>
        internal static uint Start(string name, string[] args)
        {
            string image, account;
            using (RegistryKey key = Open(name, false))
            {
                if (key == null)
                    return PathNotFound;
                if (Convert.ToInt32(key.GetValue("Start", 3)) == 4)
                    return ServiceDisabled;
                image = Environment.ExpandEnvironmentVariables((string)key.GetValue("ImagePath")).Trim('"');
                account = UserName((string)key.GetValue("ObjectName"));
            }
            if (ProcessId(name) != 0)
                return AlreadyRunning;
            if (!File.Exists(image))
                return PathNotFound;
            if (account == null)
                return InvalidServiceAccount;

            string lockFile = LockFile(name);
            List<string> command = new List<string> { "mono-service", "-l:" + lockFile, "-d:" + Path.GetDirectoryName(image), image };
            if (args != null)
                command.AddRange(args);
            try
            {
                // mono-service creates the lock file anew and removes it when it ends; one left by a process that was
                // killed would keep it from starting.
                File.Delete(lockFile);
                if (account.Length > 0)
                {
                    // The account's process creates its lock file in the key's folder.
                    if (Run("chown", account, Path.GetDirectoryName(lockFile)) != 0)
                        return AccessDenied;
                    command.InsertRange(0, new[] { "runuser", "-u", account, "--" });
                }
                // In a session of its own, as a service is no part of the program that started it.
                command.Insert(0, "setsid");
                if (Run(command.ToArray()) != 0)
                    return AccessDenied;
                return WaitUntilStarted(name) ? Success : RequestTimeout;
            }
            catch (Exception)
            {
                return AccessDenied;
            }
        }

        /// <summary>
        /// Signals the service's process to end, once it has started (mono-service then runs its OnStop). Returns a Win32_Service return value.
        /// </summary>
        internal static uint Stop(string name)
        {
            if (ProcessId(name) == 0)
                return ServiceNotActive;
            if (!WaitUntilStarted(name))
                return CannotAcceptControl;
            return Run("kill", ProcessId(name).ToString()) == 0 ? Success : AccessDenied;
        }

        /// <summary>
        /// Sets the account the service runs as (its ObjectName): LocalSystem, or an account of this machine as
        /// ".\user", "machine\user" or "user@machine". The password is not kept: root needs none to run a process as
        /// another account. Returns a Win32_Service return value.
        /// </summary>
        internal static uint ChangeAccount(string name, string account)
        {
            using (RegistryKey key = Open(name, true))
            {
                if (key == null)
                    return PathNotFound;
                if (UserName(account) == null)
                    return InvalidServiceAccount;
                key.SetValue("ObjectName", string.IsNullOrEmpty(account) ? "LocalSystem" : account);
                return Success;
            }
        }

        /// <summary>
        /// The user of /etc/passwd that an ObjectName names: "" for the local system account (the account of whoever
        /// starts the service, root), null where this machine has no such user.
        /// </summary>
        private static string UserName(string account)
        {
            if (string.IsNullOrEmpty(account) || string.Equals(account, "LocalSystem", StringComparison.OrdinalIgnoreCase)
                || string.Equals(account, @"NT AUTHORITY\SYSTEM", StringComparison.OrdinalIgnoreCase))
                return "";
            string user = account;
            int i = account.IndexOf('\\');
            if (i >= 0 && (i == 1 && account[0] == '.' || string.Equals(account.Substring(0, i), Environment.MachineName, StringComparison.OrdinalIgnoreCase)))
                user = account.Substring(i + 1);
            i = user.IndexOf('@');
            if (i >= 0 && string.Equals(user.Substring(i + 1), Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                user = user.Substring(0, i);
            foreach (string line in File.ReadAllLines("/etc/passwd"))
                if (line.StartsWith(user + ":", StringComparison.Ordinal))
                    return user == "root" ? "" : user;
            return null;
        }

        /// <summary>
        /// Runs a command (mono-service puts the service in the background and returns) and returns its exit code.
        /// </summary>
        private static int Run(params string[] command)
        {
            string args = string.Join(" ", Array.ConvertAll(command, a => "\"" + a.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""), 1, command.Length - 1);
            using (Process p = Process.Start(new ProcessStartInfo(command[0], args) { UseShellExecute = false }))
            {
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }
}
