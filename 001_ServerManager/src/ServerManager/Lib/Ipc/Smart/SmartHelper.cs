using System;
using System.Management;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Smart
{
    /// <summary>
    /// Reads a disk's S.M.A.R.T. failure prediction through WMI: the share's logical disk is
    /// followed to its physical drive (Win32_DiskDrive), whose entry in root\WMI
    /// MSStorageDriver_FailurePredictStatus tells whether the drive predicts a failure.
    /// </summary>
    public static class SmartHelper
    {
        public const string OK = "OK";
        public const string NA = "S.M.A.R.T. status not available";

        public const string WMI_NAMESPACE = @"root\WMI";

        /// <summary>
        /// Set by the service's -testsmart switch: every disk then reports a predicted failure,
        /// so that the alert path can be tried on healthy disks.
        /// </summary>
        public static bool TestSmart;

        /// <summary>
        /// OK, NA, or the failure the drive predicts. The scope may be replaced by a reconnect
        /// (when retry is set) and is handed back through ref.
        /// </summary>
        public static string Status(HostCfg hostCfg, Share share, ref ManagementScope scope, bool retry)
        {
            string logicalDisk = share.GetLogicalDisk(hostCfg, ref scope, retry);
            ManagementObject drive = GetDiskDrive(scope, logicalDisk);

            if (TestSmart)
            {
                return string.Format("Failure predicted (test).  Drive: {0}", drive == null ? logicalDisk : drive["Model"]);
            }

            if (drive == null)
            {
                return NA;
            }

            ManagementObject status = GetInstance(hostCfg, "MSStorageDriver_FailurePredictStatus", drive);
            if (status == null)
            {
                return NA;
            }

            if (!(bool)status["PredictFailure"])
            {
                return OK;
            }

            return string.Format("Failure predicted.  Drive: {0}  Reason: {1}", drive["Model"], status["Reason"]);
        }

        /// <summary>
        /// The physical drive (Win32_DiskDrive) that holds a logical disk such as "C:", or null.
        /// </summary>
        public static ManagementObject GetDiskDrive(ManagementScope scope, string logicalDisk)
        {
            string query = string.Format("ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{0}'}} WHERE AssocClass=Win32_LogicalDiskToPartition", logicalDisk);
            foreach (ManagementObject partition in new ManagementObjectSearcher(scope, new ObjectQuery(query)).Get())
            {
                string driveQuery = string.Format("ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='{0}'}} WHERE AssocClass=Win32_DiskDriveToDiskPartition", partition["DeviceID"]);
                foreach (ManagementObject drive in new ManagementObjectSearcher(scope, new ObjectQuery(driveQuery)).Get())
                {
                    return drive;
                }
            }

            return null;
        }

        /// <summary>
        /// The drive's instance of a root\WMI storage class (its InstanceName starts with the
        /// drive's PNPDeviceID), or null when the drive reports none.
        /// </summary>
        public static ManagementObject GetInstance(HostCfg hostCfg, string className, ManagementObject drive)
        {
            string pnpDeviceId = drive["PNPDeviceID"] as string;
            if (string.IsNullOrEmpty(pnpDeviceId))
            {
                return null;
            }

            ManagementScope wmiScope = WmiHelper.GetManagementScope(hostCfg, WMI_NAMESPACE);
            foreach (ManagementObject item in new ManagementObjectSearcher(wmiScope, new ObjectQuery("SELECT * FROM " + className)).Get())
            {
                string instanceName = item["InstanceName"] as string;
                if (instanceName != null && instanceName.StartsWith(pnpDeviceId, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }

            return null;
        }
    }
}
