// Part of the WMI stand-in (Wmi.cs): Win32_Service, the services of this machine, answered from the service manager
// stand-in's store in Mono's registry (stubs/ServiceController/ServiceStore.cs, compiled in here), so WMI, the
// ServiceController and the service's -i/-u agree.
using System.Collections.Generic;
using System.ServiceProcess;
using Microsoft.Win32;

namespace System.Management
{
    internal sealed class Win32Service : LocalClass
    {
        private static readonly string[] startModes = { "Boot", "System", "Auto", "Manual", "Disabled" };

        internal override string[] Keys
        {
            get { return new[] { "Name" }; }
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            foreach (string name in ServiceStore.Names())
            {
                Dictionary<string, object> instance = Instance(name);
                if (instance != null)
                    yield return instance;
            }
        }

        internal override Dictionary<string, object> GetInstance(Dictionary<string, object> keys)
        {
            object name;
            return keys.TryGetValue("Name", out name) ? Instance(name as string) : null;
        }

        /// <summary>
        /// StartService, StopService and Change (its StartName, the logon account; the other settings stay).
        /// </summary>
        internal override Dictionary<string, object> InvokeMethod(string methodName, Dictionary<string, object> instance, Dictionary<string, object> inParameters)
        {
            string name = instance == null ? null : instance["Name"] as string;
            uint result;
            if (name != null && string.Equals(methodName, "StartService", StringComparison.OrdinalIgnoreCase))
                result = ServiceStore.Start(name, null);
            else if (name != null && string.Equals(methodName, "StopService", StringComparison.OrdinalIgnoreCase))
                result = ServiceStore.Stop(name);
            else if (name != null && string.Equals(methodName, "Change", StringComparison.OrdinalIgnoreCase))
            {
                object account;
                result = inParameters.TryGetValue("StartName", out account) && account != null ? ServiceStore.ChangeAccount(name, (string)account) : ServiceStore.Success;
            }
            else
                return null;
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "ReturnValue", result } };
        }

        private static Dictionary<string, object> Instance(string name)
        {
            using (RegistryKey key = ServiceStore.Open(name, false))
            {
                if (key == null)
                    return null;
                int pid = ServiceStore.ProcessId(name);
                int start = Convert.ToInt32(key.GetValue("Start", 3));
                Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                values["Name"] = name;
                values["DisplayName"] = key.GetValue("DisplayName", name);
                values["Description"] = key.GetValue("Description");
                values["PathName"] = key.GetValue("ImagePath");
                values["StartName"] = key.GetValue("ObjectName", "LocalSystem");
                values["StartMode"] = start >= 0 && start < startModes.Length ? startModes[start] : "Unknown";
                bool started = ServiceStore.Started(pid);
                values["State"] = pid == 0 ? "Stopped" : started ? "Running" : "Start Pending";
                values["Started"] = pid != 0;
                values["AcceptStop"] = started;
                values["AcceptPause"] = false;
                values["ProcessId"] = (uint)pid;
                values["ServiceType"] = "Own Process";
                values["Status"] = "OK";
                values["SystemName"] = Environment.MachineName;
                return values;
            }
        }
    }
}
