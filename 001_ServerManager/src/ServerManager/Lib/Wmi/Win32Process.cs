using System;
using System.Collections;
using System.Management;

namespace ServerManager.Lib.Wmi.Win32Process
{
    /// <summary>
    /// A Win32_Process instance read through WMI, with the members the monitors and actions use.
    /// </summary>
    public class Process : IDisposable
    {
        private const string CLASS_NAME = "Win32_Process";
        private ManagementBaseObject obj;

        public Process(ManagementBaseObject obj)
        {
            this.obj = obj;
        }

        public string ExecutablePath { get { return (string)obj["ExecutablePath"]; } }
        public string Name { get { return (string)obj["Name"]; } }
        public uint ProcessId { get { return Convert.ToUInt32(obj["ProcessId"]); } }
        public uint HandleCount { get { return Convert.ToUInt32(obj["HandleCount"]); } }
        public uint ThreadCount { get { return Convert.ToUInt32(obj["ThreadCount"]); } }
        public ulong WorkingSetSize { get { return Convert.ToUInt64(obj["WorkingSetSize"]); } }

        /// <summary>
        /// Ends the process; returns the WMI return code (0 on success).
        /// </summary>
        public uint Terminate(uint reason)
        {
            ManagementObject mo = obj as ManagementObject;
            if (mo == null)
            {
                throw new InvalidOperationException("The process is not a live WMI object.");
            }
            ManagementBaseObject inParams = mo.GetMethodParameters("Terminate");
            inParams["Reason"] = reason;
            ManagementBaseObject outParams = mo.InvokeMethod("Terminate", inParams, null);
            return Convert.ToUInt32(outParams["ReturnValue"]);
        }

        /// <summary>
        /// Starts a process on this machine; returns the WMI return code (0 on success).
        /// </summary>
        public static uint Create(string commandLine, string currentDirectory, ManagementBaseObject processStartupInformation, out uint processId)
        {
            using (ManagementClass mc = new ManagementClass(CLASS_NAME))
            {
                ManagementBaseObject inParams = mc.GetMethodParameters("Create");
                inParams["CommandLine"] = commandLine;
                inParams["CurrentDirectory"] = currentDirectory;
                inParams["ProcessStartupInformation"] = processStartupInformation;
                ManagementBaseObject outParams = mc.InvokeMethod("Create", inParams, null);
                processId = Convert.ToUInt32(outParams["ProcessId"]);
                return Convert.ToUInt32(outParams["ReturnValue"]);
            }
        }

        /// <summary>
        /// The running processes of the scope's machine, reading only the given properties.
        /// </summary>
        public static ProcessCollection GetInstances(ManagementScope scope, params string[] selectedProperties)
        {
            SelectQuery query = new SelectQuery(CLASS_NAME, null, selectedProperties);
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
            {
                return new ProcessCollection(searcher.Get());
            }
        }

        public void Dispose()
        {
            obj.Dispose();
        }

        public class ProcessCollection : IEnumerable
        {
            private ManagementObjectCollection collection;

            public ProcessCollection(ManagementObjectCollection collection)
            {
                this.collection = collection;
            }

            public int Count { get { return collection.Count; } }

            public IEnumerator GetEnumerator()
            {
                foreach (ManagementBaseObject mo in collection)
                {
                    yield return new Process(mo);
                }
            }
        }
    }
}
