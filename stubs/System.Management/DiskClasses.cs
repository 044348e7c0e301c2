// Part of the WMI stand-in (Wmi.cs): this machine's disks, file systems, shares and file permissions, read from
// /sys/block, /proc/self/mounts, DriveInfo, /etc/samba/smb.conf and each file's owner, group and mode (statx).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// The block devices and the file systems mounted from them.
    /// </summary>
    internal static class Disks
    {
        /// <summary>
        /// The disks of /sys/block that are devices (not loop, RAM or zram devices), by name ("sda", "vda").
        /// </summary>
        internal static List<string> Drives()
        {
            List<string> drives = new List<string>();
            foreach (string dir in Directory.GetDirectories("/sys/block"))
                if (Directory.Exists(dir + "/device"))
                    drives.Add(Path.GetFileName(dir));
            drives.Sort(StringComparer.Ordinal);
            return drives;
        }

        /// <summary>
        /// The disk a block device is on: itself for a disk, its parent for a partition ("sda1" gives "sda").
        /// </summary>
        internal static string DriveOf(string device)
        {
            if (!File.Exists("/sys/class/block/" + device + "/partition"))
                return device;
            string link = LinuxFiles.ReadLink("/sys/class/block/" + device);
            return link == null ? null : Path.GetFileName(Path.GetDirectoryName(link));
        }

        /// <summary>
        /// The file systems mounted from block devices as { device name, mount point, file system type }, the first
        /// mount of each mount point.
        /// </summary>
        internal static List<string[]> Mounts()
        {
            List<string[]> mounts = new List<string[]>();
            HashSet<string> seen = new HashSet<string>();
            foreach (string line in (LinuxFiles.Read("/proc/self/mounts") ?? string.Empty).Split('\n'))
            {
                string[] f = line.Split(' ');
                if (f.Length < 3 || !f[0].StartsWith("/dev/"))
                    continue;
                string device = Path.GetFileName(LinuxFiles.ReadLink(f[0]) ?? f[0]);
                string mountPoint = Regex.Replace(f[1], @"\\([0-7]{3})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 8)).ToString());
                if (Directory.Exists("/sys/class/block/" + device) && seen.Add(mountPoint))
                    mounts.Add(new[] { device, mountPoint, f[2] });
            }
            return mounts;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int statx(int dirfd, string path, int flags, uint mask, byte[] buffer);

        /// <summary>
        /// A file's { block size, owner id, group id, mode } (struct statx), or null where it cannot be read.
        /// </summary>
        internal static uint[] Stat(string path)
        {
            byte[] buffer = new byte[256];
            if (statx(-100, path, 0, 0x7ff, buffer) != 0)
                return null;
            return new uint[] { BitConverter.ToUInt32(buffer, 4), BitConverter.ToUInt32(buffer, 20), BitConverter.ToUInt32(buffer, 24), BitConverter.ToUInt16(buffer, 28) };
        }

        internal static ulong Size(string device)
        {
            ulong sectors;
            return ulong.TryParse((LinuxFiles.Read("/sys/class/block/" + device + "/size") ?? string.Empty).Trim(), out sectors) ? sectors * 512 : 0;
        }

        internal static Dictionary<string, object> Link(string antecedentClass, string antecedent, string dependentClass, string dependent)
        {
            Dictionary<string, object> values = LinuxFiles.Values();
            values["Antecedent"] = Wql.RelativePath(antecedentClass, new Dictionary<string, object> { { "DeviceID", antecedent } });
            values["Dependent"] = Wql.RelativePath(dependentClass, new Dictionary<string, object> { { "DeviceID", dependent } });
            return values;
        }
    }

    /// <summary>
    /// Win32_DiskDrive: the disks of /sys/block, DeviceID "/dev/NAME".
    /// </summary>
    internal sealed class DiskDriveClass : LocalClass
    {
        internal override string[] Keys
        {
            get { return new[] { "DeviceID" }; }
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            uint index = 0;
            foreach (string drive in Disks.Drives())
            {
                string device = LinuxFiles.ReadLink("/sys/block/" + drive);
                Dictionary<string, object> values = LinuxFiles.Values();
                values["DeviceID"] = "/dev/" + drive;
                values["Index"] = index++;
                values["Model"] = (LinuxFiles.Read("/sys/block/" + drive + "/device/model") ?? drive).Trim();
                values["PNPDeviceID"] = device == null ? null : Path.GetFullPath(Path.Combine("/sys/block", device));
                values["Size"] = Disks.Size(drive);
                yield return values;
            }
        }
    }

    /// <summary>
    /// Win32_DiskPartition: the partitions of the disks, and a disk whose file system is mounted without partitions
    /// (as its one partition); DeviceID "/dev/NAME".
    /// </summary>
    internal sealed class DiskPartitionClass : LocalClass
    {
        internal override string[] Keys
        {
            get { return new[] { "DeviceID" }; }
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            List<string> drives = Disks.Drives();
            List<string> partitions = new List<string>();
            foreach (string dir in Directory.GetDirectories("/sys/class/block"))
            {
                string name = Path.GetFileName(dir);
                if (File.Exists(dir + "/partition") && drives.Contains(Disks.DriveOf(name)))
                    partitions.Add(name);
            }
            foreach (string[] mount in Disks.Mounts())
                if (drives.Contains(mount[0]) && !partitions.Contains(mount[0]))
                    partitions.Add(mount[0]);
            partitions.Sort(StringComparer.Ordinal);
            foreach (string partition in partitions)
            {
                uint number;
                Dictionary<string, object> values = LinuxFiles.Values();
                values["DeviceID"] = "/dev/" + partition;
                values["DiskIndex"] = (uint)drives.IndexOf(Disks.DriveOf(partition));
                values["Index"] = uint.TryParse((LinuxFiles.Read("/sys/class/block/" + partition + "/partition") ?? string.Empty).Trim(), out number) ? number - 1 : 0;
                values["Size"] = Disks.Size(partition);
                yield return values;
            }
        }
    }

    /// <summary>
    /// Win32_LogicalDisk: the mounted file systems of the disks, DeviceID their mount point.
    /// </summary>
    internal sealed class LogicalDiskClass : LocalClass
    {
        internal override string[] Keys
        {
            get { return new[] { "DeviceID" }; }
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            List<string> drives = Disks.Drives();
            foreach (string[] mount in Disks.Mounts())
            {
                if (!drives.Contains(Disks.DriveOf(mount[0])))
                    continue;
                DriveInfo di = new DriveInfo(mount[1]);
                Dictionary<string, object> values = LinuxFiles.Values();
                values["DeviceID"] = mount[1];
                values["FileSystem"] = mount[2];
                values["Size"] = (ulong)di.TotalSize;
                values["FreeSpace"] = (ulong)di.AvailableFreeSpace;
                yield return values;
            }
        }
    }

    /// <summary>
    /// Win32_LogicalDiskToPartition (partition, file system on it) and Win32_DiskDriveToDiskPartition (disk,
    /// partition).
    /// </summary>
    internal sealed class DiskLinkClass : LocalClass
    {
        private readonly bool drives;

        internal DiskLinkClass(bool drives)
        {
            this.drives = drives;
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            if (drives)
            {
                foreach (Dictionary<string, object> partition in new DiskPartitionClass().GetInstances())
                {
                    string device = ((string)partition["DeviceID"]).Substring(5);
                    yield return Disks.Link("Win32_DiskDrive", "/dev/" + Disks.DriveOf(device), "Win32_DiskPartition", "/dev/" + device);
                }
            }
            else
            {
                foreach (Dictionary<string, object> disk in new LogicalDiskClass().GetInstances())
                    foreach (string[] mount in Disks.Mounts())
                        if (mount[1] == (string)disk["DeviceID"])
                            yield return Disks.Link("Win32_DiskPartition", "/dev/" + mount[0], "Win32_LogicalDisk", mount[1]);
            }
        }
    }

    /// <summary>
    /// MSStorageDriver_FailurePredictStatus, _Data and _Thresholds: reading a disk's S.M.A.R.T. data takes ATA
    /// pass-through, which this stand-in does not do, so every disk answers as one without S.M.A.R.T. data: no
    /// instance.
    /// </summary>
    internal sealed class NoSmartClass : LocalClass
    {
        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            yield break;
        }
    }

    /// <summary>
    /// Win32_Volume: the mounted file systems of block devices, one per mount point (a device mounted twice, as by a
    /// bind mount, is one volume per mount, as Mono's DriveInfo sees it), Name their mount point; a disk's volume has
    /// its mount point as DriveLetter (as Win32_LogicalDisk has it as DeviceID). Defrag is not run here: it answers 2
    /// (not supported).
    /// </summary>
    internal sealed class VolumeClass : LocalClass
    {
        internal override string[] Keys
        {
            get { return new[] { "DeviceID" }; }
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            List<string> drives = Disks.Drives();
            foreach (string[] mount in Disks.Mounts())
            {
                DriveInfo di = new DriveInfo(mount[1]);
                uint[] stat = Disks.Stat(mount[1]);
                Dictionary<string, object> values = LinuxFiles.Values();
                values["DeviceID"] = "/dev/" + mount[0];
                values["Name"] = mount[1];
                values["DriveLetter"] = drives.Contains(Disks.DriveOf(mount[0])) ? mount[1] : null;
                values["Label"] = di.VolumeLabel;
                values["FileSystem"] = mount[2];
                values["Capacity"] = (ulong)di.TotalSize;
                values["FreeSpace"] = (ulong)di.AvailableFreeSpace;
                values["BlockSize"] = stat == null ? null : (ulong)stat[0];
                yield return values;
            }
        }

        internal override Dictionary<string, object> InvokeMethod(string methodName, Dictionary<string, object> instance, Dictionary<string, object> inParameters)
        {
            if (instance == null || !string.Equals(methodName, "Defrag", StringComparison.OrdinalIgnoreCase))
                return null;
            Dictionary<string, object> result = LinuxFiles.Values();
            result["ReturnValue"] = 2u;
            result["DefragAnalysis"] = null;
            return result;
        }
    }

    /// <summary>
    /// Win32_Share: the shares of /etc/samba/smb.conf: Name, Path, Type (0 disk, 1 printer), Description; then, as
    /// Windows lists C$ for each drive, an administrative disk share (Type 0x80000000) for each mounted disk of
    /// Win32_LogicalDisk, Name and Path its mount point.
    /// </summary>
    internal sealed class ShareClass : LocalClass
    {
        internal override string[] Keys
        {
            get { return new[] { "Name" }; }
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            Dictionary<string, object> share = null;
            List<Dictionary<string, object>> shares = new List<Dictionary<string, object>>();
            foreach (string raw in (LinuxFiles.Read("/etc/samba/smb.conf") ?? string.Empty).Split('\n'))
            {
                string line = raw.Trim();
                Match section = Regex.Match(line, @"^\[(.+)\]$");
                int eq = line.IndexOf('=');
                if (section.Success)
                {
                    string name = section.Groups[1].Value.Trim();
                    share = name.Equals("global", StringComparison.OrdinalIgnoreCase) || name.Equals("homes", StringComparison.OrdinalIgnoreCase) ? null : LinuxFiles.Values();
                    if (share != null)
                    {
                        share["Name"] = name;
                        share["Path"] = null;
                        share["Type"] = 0u;
                        share["Description"] = string.Empty;
                        shares.Add(share);
                    }
                }
                else if (share != null && eq > 0 && !line.StartsWith("#") && !line.StartsWith(";"))
                {
                    string key = line.Substring(0, eq).Trim().ToLowerInvariant(), value = line.Substring(eq + 1).Trim();
                    if (key == "path")
                        share["Path"] = value;
                    else if (key == "comment")
                        share["Description"] = value;
                    else if ((key == "printable" || key == "print ok") && Regex.IsMatch(value, "^(yes|true|1)$", RegexOptions.IgnoreCase))
                        share["Type"] = 1u;
                }
            }
            foreach (Dictionary<string, object> disk in new LogicalDiskClass().GetInstances())
            {
                Dictionary<string, object> values = LinuxFiles.Values();
                values["Name"] = values["Path"] = disk["DeviceID"];
                values["Type"] = 0x80000000u;
                values["Description"] = "Default share";
                shares.Add(values);
            }
            return shares;
        }
    }

    /// <summary>
    /// Win32_LogicalFileSecuritySetting (by Path; not listed) and its GetSecurityDescriptor: the file's owner and
    /// group, and its mode as Win32_ACE entries that allow (AceType 0) the owner, the group and Everyone the rights
    /// of their r, w and x bits (the owner also WRITE_DAC, as it may change the mode).
    /// </summary>
    internal sealed class FileSecurityClass : LocalClass
    {
        private const uint Read = 0x120089, Write = 0x120116, Execute = 0x1200A0, WriteDac = 0x40000;

        internal override string[] Keys
        {
            get { return new[] { "Path" }; }
        }

        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            yield break;
        }

        internal override Dictionary<string, object> GetInstance(Dictionary<string, object> keys)
        {
            object path;
            if (!keys.TryGetValue("Path", out path) || !(File.Exists((string)path) || Directory.Exists((string)path)))
                return null;
            Dictionary<string, object> values = LinuxFiles.Values();
            values["Path"] = path;
            values["Caption"] = string.Format("Security settings of {0}", path);
            return values;
        }

        internal override Dictionary<string, object> InvokeMethod(string methodName, Dictionary<string, object> instance, Dictionary<string, object> inParameters)
        {
            if (instance == null || !string.Equals(methodName, "GetSecurityDescriptor", StringComparison.OrdinalIgnoreCase))
                return null;
            Dictionary<string, object> result = LinuxFiles.Values();
            uint[] stat = Disks.Stat((string)instance["Path"]);
            if (stat == null)
            {
                result["ReturnValue"] = 2u;
                return result;
            }
            string host = Environment.MachineName;
            ManagementBaseObject owner = Trustee(LinuxFiles.AccountName("/etc/passwd", stat[1]), host);
            ManagementBaseObject group = Trustee(LinuxFiles.AccountName("/etc/group", stat[2]), host);
            List<ManagementBaseObject> dacl = new List<ManagementBaseObject>();
            AddAce(dacl, owner, stat[3] >> 6, WriteDac);
            AddAce(dacl, group, stat[3] >> 3, 0);
            AddAce(dacl, Trustee("Everyone", null), stat[3], 0);

            Dictionary<string, object> descriptor = LinuxFiles.Values();
            descriptor["Owner"] = owner;
            descriptor["Group"] = group;
            descriptor["DACL"] = dacl.ToArray();
            descriptor["ControlFlags"] = 0x8004u;
            result["Descriptor"] = new ManagementBaseObject(descriptor);
            result["ReturnValue"] = 0u;
            return result;
        }

        private static ManagementBaseObject Trustee(string name, string domain)
        {
            Dictionary<string, object> values = LinuxFiles.Values();
            values["Name"] = name;
            values["Domain"] = domain;
            return new ManagementBaseObject(values);
        }

        /// <summary>
        /// An ACE for the rwx bits at the bottom of mode, where they grant anything.
        /// </summary>
        private static void AddAce(List<ManagementBaseObject> dacl, ManagementBaseObject trustee, uint mode, uint extra)
        {
            uint mask = ((mode & 4) != 0 ? Read : 0) | ((mode & 2) != 0 ? Write : 0) | ((mode & 1) != 0 ? Execute : 0);
            if (mask == 0 && extra == 0)
                return;
            Dictionary<string, object> values = LinuxFiles.Values();
            values["Trustee"] = trustee;
            values["AccessMask"] = mask | extra;
            values["AceFlags"] = 0u;
            values["AceType"] = 0u;
            dacl.Add(new ManagementBaseObject(values));
        }
    }
}
