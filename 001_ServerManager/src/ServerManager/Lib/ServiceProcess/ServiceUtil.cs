using System;
using System.Management;
using System.ServiceProcess;

namespace ServerManager.Lib.ServiceProcess
{
    /// <summary>
    /// Starts, stops and queries a Windows service on this machine through the service manager.
    /// </summary>
    public static class ServiceUtil
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);

        /// <summary>
        /// False when the service manager does not know the name, or cannot be asked.
        /// </summary>
        public static bool IsServiceInstalled(string serviceName)
        {
            try
            {
                foreach (ServiceController sc in ServiceController.GetServices())
                {
                    using (sc)
                    {
                        if (string.Equals(sc.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Starts the service with the given arguments and waits until it runs. Returns false when
        /// it was already running.
        /// </summary>
        public static bool StartService(string serviceName, string[] args)
        {
            using (var sc = new ServiceController(serviceName))
            {
                if (sc.Status == ServiceControllerStatus.Running)
                {
                    return false;
                }
                if (args == null)
                {
                    sc.Start();
                }
                else
                {
                    sc.Start(args);
                }
                sc.WaitForStatus(ServiceControllerStatus.Running, Timeout);
                return true;
            }
        }

        /// <summary>
        /// Stops the service and waits until it has stopped. A stopped service is left as it is.
        /// </summary>
        public static void StopService(string serviceName)
        {
            using (var sc = new ServiceController(serviceName))
            {
                if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    return;
                }
                sc.Stop();
                sc.WaitForStatus(ServiceControllerStatus.Stopped, Timeout);
            }
        }

        /// <summary>
        /// Sets the account the service logs on as (Win32_Service.Change). A null account is the
        /// local system account.
        /// </summary>
        public static void ChangeLogon(string serviceName, string account, string password)
        {
            using (var service = new ManagementObject(string.Format("Win32_Service.Name='{0}'", serviceName.Replace("'", "\\'"))))
            {
                ManagementBaseObject inParams = service.GetMethodParameters("Change");
                inParams["StartName"] = string.IsNullOrEmpty(account) ? "LocalSystem" : account;
                inParams["StartPassword"] = string.IsNullOrEmpty(account) ? string.Empty : password;
                ManagementBaseObject outParams = service.InvokeMethod("Change", inParams, null);
                uint rc = Convert.ToUInt32(outParams["ReturnValue"]);
                if (rc != 0)
                {
                    throw new Exception(string.Format("Unable to change the logon account of {0} (error {1}).", serviceName, rc));
                }
            }
        }
    }
}
