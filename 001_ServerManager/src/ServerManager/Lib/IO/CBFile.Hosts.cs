using System;
using System.IO;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.IO
{
    /// <summary>
    /// The rules that take a path on a host: the path is escaped and turned into its UNC form for
    /// that host first, as BaseMaskCfg.GetMatchingFiles does.
    /// </summary>
    public static partial class CBFile
    {
        public static bool IsMask(HostCfg hostCfg, string mask)
        {
            return IsMask(FileSystemHelper.GetUncPathFromGenericPath(hostCfg, FileSystemHelper.EscapePath(mask)));
        }

        /// <summary>
        /// Checks a setting: throws when the file is not found on the host.
        /// </summary>
        public static void Exists(HostCfg hostCfg, string fileName)
        {
            string path = FileSystemHelper.GetUncPathFromGenericPath(hostCfg, FileSystemHelper.EscapePath(fileName));
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(String.Format("The file '{0}' was not found on '{1}'.", fileName, hostCfg.Host), path);
            }
        }
    }
}
