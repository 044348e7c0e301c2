using System;
using System.Collections;
using System.Management;

namespace ServerManager.Lib.Wmi.WindowsService
{
    /// <summary>
    /// A Win32_Service instance read through WMI, with the members the monitors and actions use.
    /// </summary>
    public class Service : IDisposable
    {
        private const string CLASS_NAME = "Win32_Service";
        private ManagementBaseObject obj;

        public Service(ManagementBaseObject obj)
        {
            this.obj = obj;
        }

        /// <summary>
        /// Binds to the service with the given key (its Name) on the scope's machine.
        /// </summary>
        public Service(ManagementScope scope, string name)
        {
            ManagementObject mo = new ManagementObject(scope, new ManagementPath(string.Format("{0}.Name='{1}'", CLASS_NAME, WmiHelper.Escape(name))), null);
            mo.Get();
            this.obj = mo;
        }

        public string Name { get { return (string)obj["Name"]; } }
        public string DisplayName { get { return (string)obj["DisplayName"]; } }
        public string PathName { get { return (string)obj["PathName"]; } }
        public string State { get { return (string)obj["State"]; } }

        public uint StartService()
        {
            return Invoke("StartService");
        }

        public uint StopService()
        {
            return Invoke("StopService");
        }

        private uint Invoke(string method)
        {
            ManagementObject mo = obj as ManagementObject;
            if (mo == null)
            {
                throw new InvalidOperationException("The service is not a live WMI object.");
            }
            ManagementBaseObject outParams = mo.InvokeMethod(method, null, null);
            return Convert.ToUInt32(outParams["ReturnValue"]);
        }

        /// <summary>
        /// The services of the scope's machine, reading only the given properties.
        /// </summary>
        public static ServiceCollection GetInstances(ManagementScope scope, params string[] selectedProperties)
        {
            SelectQuery query = new SelectQuery(CLASS_NAME, null, selectedProperties);
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
            {
                return new ServiceCollection(searcher.Get());
            }
        }

        public void Dispose()
        {
            obj.Dispose();
        }

        public class ServiceCollection : IEnumerable
        {
            private ManagementObjectCollection collection;

            public ServiceCollection(ManagementObjectCollection collection)
            {
                this.collection = collection;
            }

            public int Count { get { return collection.Count; } }

            public IEnumerator GetEnumerator()
            {
                foreach (ManagementBaseObject mo in collection)
                {
                    yield return new Service(mo);
                }
            }
        }
    }
}
