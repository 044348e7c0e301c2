// Stand-in for System.ServiceProcess.ServiceController, whose members throw NotImplementedException under Mono (see
// README, "Stand-ins"). Compiled, with ServiceStore.cs, into the projects that call it in place of the framework's class
// (warning CS0436); Mono's ServiceBase stays, as mono-service needs it. It answers from the service manager's store in
// Mono's registry (ServiceStore), for this machine only; only the members the code calls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace System.ServiceProcess
{
    internal class ServiceController : IDisposable
    {
        private static readonly Dictionary<uint, string> reasons = new Dictionary<uint, string>
        {
            { ServiceStore.AccessDenied, "Access is denied." },
            { ServiceStore.CannotAcceptControl, "The service cannot accept control messages at this time." },
            { ServiceStore.ServiceNotActive, "The service has not been started." },
            { ServiceStore.RequestTimeout, "The service did not respond to the start or control request in a timely fashion." },
            { ServiceStore.PathNotFound, "The system cannot find the file specified." },
            { ServiceStore.AlreadyRunning, "An instance of the service is already running." },
            { ServiceStore.ServiceDisabled, "The service cannot be started, either because it is disabled or because it has no enabled devices associated with it." },
            { ServiceStore.InvalidServiceAccount, "The service did not start due to a logon failure." },
        };

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; private set; }

        /// <summary>
        /// Read anew on each call: Running while the service's process lives (StartPending until it has started), else
        /// Stopped.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                using (Microsoft.Win32.RegistryKey key = ServiceStore.Open(ServiceName, false))
                    if (key == null)
                        throw new InvalidOperationException(string.Format("Service {0} was not found on computer '.'.", ServiceName));
                int pid = ServiceStore.ProcessId(ServiceName);
                return pid == 0 ? ServiceControllerStatus.Stopped : ServiceStore.Started(pid) ? ServiceControllerStatus.Running : ServiceControllerStatus.StartPending;
            }
        }

        public static ServiceController[] GetServices()
        {
            return ServiceStore.Names().ConvertAll(name => new ServiceController(name)).ToArray();
        }

        public void Start()
        {
            Start(new string[0]);
        }

        public void Start(string[] args)
        {
            Check(ServiceStore.Start(ServiceName, args), "Cannot start service {0} on computer '.'.");
        }

        public void Stop()
        {
            Check(ServiceStore.Stop(ServiceName), "Cannot stop {0} service on computer '.'.");
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow >= end)
                    throw new System.ServiceProcess.TimeoutException("Time out has expired and the operation has not been completed.");
                Thread.Sleep(250);
            }
        }

        public void Dispose()
        {
        }

        private void Check(uint result, string format)
        {
            if (result != ServiceStore.Success)
                throw new InvalidOperationException(string.Format(format, ServiceName) + " " + reasons[result], new Win32Exception(reasons[result]));
        }
    }
}
