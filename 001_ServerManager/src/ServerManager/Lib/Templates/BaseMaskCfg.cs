/*
 * Holds a file path or wildcard mask plus a friendly name, and resolves it to concrete file paths
 * either on the local or share file system or over an SFTP connection. A mask is split at its last
 * separator into a directory and a filter, then listed with DirectoryInfo.GetFiles or the SFTP
 * client. New instances get a friendly name from the mask's last path component and start new and
 * dirty. The copy constructor takes every field, including the shared dats reference. SerializeOut
 * and SerializeIn write and read the mask and then the friendly name, in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Templates
{
    [Serializable]
    public abstract class BaseMaskCfg : BaseCfg, IMaskCfg, IKeyCaptionPair
    {
        /// <summary>
        /// Marked NonSerialized, so runtime serialization skips it and a deserialized instance has
        /// it null.
        /// </summary>
        [NonSerialized]
        protected Dats dats;

        private string mask;
        private string friendlyName;      

        protected BaseMaskCfg(Dats dats, string mask)
        {
            this.dats = dats;
            this.mask = mask;
            // SetDefaultValues goes through the FriendlyName setter; isNew and isDirty are then
            // forced true whether or not the name changed.
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        protected BaseMaskCfg(BaseMaskCfg cfg) : base(cfg)
        {
            this.dats = cfg.dats;
            this.mask = cfg.mask;
            this.friendlyName = cfg.friendlyName;
        }

        /// <summary>
        /// Only stores dats. The mask and friendly name stay null unless SerializeIn is called,
        /// which as a protected method only a derived class can do.
        /// </summary>
        protected BaseMaskCfg(Dats dats, BinaryReader br)
        {
            this.dats = dats;
        }

        #region IKeyCaptionPair

        public string Key
        {
            get
            {
                return mask;
            }
        }

        public string Caption
        {
            get
            {
                return FileSystemHelper.GetCaptionPathFromGenericPath(mask);
            }
        }

        #endregion

        public string Name
        {
            get
            {
                return mask;
            }
        }

        public string FriendlyName
        {
            get
            {
                return friendlyName;
            }

            set
            {
                // Assigning the same name leaves isDirty untouched.
                if (friendlyName != value)
                {
                    friendlyName = value;
                    isDirty = true;
                }
            }
        }

        public bool IsMask
        {
            get
            {
                return CBFile.IsMask(mask);
            }
        }

        public string GetEscapedPath(HostCfg hostCfg, out string filter)
        {
            string escapedPath = FileSystemHelper.EscapePath(mask);
            int lastIndexOfSlash;

            if (hostCfg.SftpClientCfg.Enabled)
            {
                lastIndexOfSlash = escapedPath.LastIndexOf('/');
            }
            else
            {
                // A rooted share name (this machine's disks off Windows, \\host\/dir) is reached at its path.
                escapedPath = new Share(FileSystemHelper.GetUncPathFromGenericPath(hostCfg, escapedPath)).AccessPath;
                lastIndexOfSlash = escapedPath.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
            }

            if (lastIndexOfSlash == -1)
            {
                throw new Exception("Invalid mask.");
            }

            // The post-increment makes the directory end before the separator and the filter start
            // just after it.
            string directoryName = escapedPath.Substring(0, lastIndexOfSlash++);
            filter = escapedPath.Substring(lastIndexOfSlash, escapedPath.Length - lastIndexOfSlash);

            return directoryName;
        }

        #region BaseCfg

        public override void SerializeOut(BinaryWriter bw)
        {
            // Field order must match SerializeIn.
            bw.Write(mask);
            bw.WriteString(friendlyName);
        }

        protected void SerializeIn(BinaryReader br)
        {
            mask = br.ReadString();            
            friendlyName = br.ReadString();            
        }

        #endregion

        #region ICfg

        public virtual void SetDefaultValues()
        {
            try
            {
                // FileInfo.Name is the last path component, so "C:\logs\app.log" gives "app.log".
                // A null or malformed mask makes the constructor throw, and the name falls back to
                // empty.
                FileInfo fiMask = new FileInfo(mask);
                FriendlyName = fiMask.Name;
            }
            catch (Exception)
            {
                FriendlyName = String.Empty;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Two objects are equal when both are BaseMaskCfg instances with the same mask and
        /// friendly name, compared ordinally; dats and inherited state play no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            BaseMaskCfg cfg = obj as BaseMaskCfg;

            if (cfg == null)
            {
                return false;
            }

            if (mask != cfg.mask)
            {
                return false;
            }

            if (friendlyName != cfg.friendlyName)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hashes the same two fields Equals compares, so equal objects hash equally. The unchecked
        /// block lets the 17/31 accumulation wrap on overflow instead of throwing, and a null field
        /// contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (mask == null ? 0 : mask.GetHashCode());
                hash = hash * 31 + (friendlyName == null ? 0 : friendlyName.GetHashCode());
                return hash;
            }
        }

        public override string ToString()
        {
            return mask;
        }

        #endregion

        #region IMaskCfg

        /// <summary>
        /// Get a list of files that this mask corresponds to.
        /// If the mask is not a wildcard, only the file corresponding to the path is returned.
        /// </summary>
        public List<string> GetMatchingFiles(HostCfg hostCfg, bool ignoreFileNotFoundErrors)
        {
            // Both instance overloads pass this instance's mask to the static versions.
            return GetMatchingFiles(hostCfg, mask, ignoreFileNotFoundErrors);
        }

        /// <summary>
        /// Get a list of files that this mask corresponds to.
        /// If the mask is not a wildcard, only the file corresponding to the path is returned.
        /// </summary>
        public List<string> GetMatchingFiles(SftpClient sftpClient, bool ignoreFileNotFoundErrors)
        {
            return GetMatchingFiles(sftpClient, mask, ignoreFileNotFoundErrors);
        }

        /// <summary>
        /// Get a list of files that this mask corresponds to.
        /// If the mask is not a wildcard, only the file corresponding to the path is returned.
        /// </summary>
        public static List<string> GetMatchingFiles(HostCfg hostCfg, string mask, bool ignoreFileNotFoundErrors)
        {
            List<string> files = new List<string>();

            string escapedPath = FileSystemHelper.EscapePath(mask);
            // Off Windows (Mono) a rooted path of this machine has no drive or share to go through.
            // A rooted share name (\\host\/dir, as AssignMasksCtrl stores a path of this machine) is reached at its path.
            if (!(Path.DirectorySeparatorChar == '/' && escapedPath.StartsWith("/")))
                escapedPath = new Share(FileSystemHelper.GetUncPathFromGenericPath(hostCfg, escapedPath)).AccessPath;

            // For a wildcard mask, a missing directory yields an empty list rather than an error,
            // and matches come back as full paths.
            if (CBFile.IsMask(escapedPath))
            {
                int lastIndexOfBackSlash = escapedPath.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });

                if (lastIndexOfBackSlash == -1)
                {
                    throw new Exception("Invalid mask.");
                }

                string directoryName = escapedPath.Substring(0, lastIndexOfBackSlash++);
                string filter = escapedPath.Substring(lastIndexOfBackSlash, escapedPath.Length - lastIndexOfBackSlash);
                DirectoryInfo di = new DirectoryInfo(directoryName);

                if (di.Exists)
                {
                    FileInfo[] fileInfos = di.GetFiles(filter);

                    foreach (FileInfo fi in fileInfos)
                    {
                        files.Add(fi.FullName);
                    }
                }
            }
            else if (ignoreFileNotFoundErrors)
            {
                // With ignoreFileNotFoundErrors, a plain path is returned only if it exists.
                // Without it, the path is returned with no existence check at all.
                if (File.Exists(escapedPath))
                {
                    files.Add(escapedPath);
                }
            }
            else
            {
                files.Add(escapedPath);
            }

            return files;
        }

        public static List<string> GetMatchingFiles(SftpClient sftpClient, string mask, bool ignoreFileNotFoundErrors)
        {
            List<string> files = new List<string>();

            string escapedPath = FileSystemHelper.EscapePath(mask);

            if (CBFile.IsMask(escapedPath))
            {
                // Only '/' counts as a separator here, since this path skips the share conversion
                // the local overload applies.
                int lastIndexOfBackSlash = escapedPath.LastIndexOf('/');

                if (lastIndexOfBackSlash == -1)
                {
                    throw new Exception("Invalid mask.");
                }

                string directoryName = escapedPath.Substring(0, lastIndexOfBackSlash++);
                string filter = escapedPath.Substring(lastIndexOfBackSlash, escapedPath.Length - lastIndexOfBackSlash);

                IEnumerable<SftpFile> sftpFiles = sftpClient.GetFiles(directoryName, filter);

                foreach (SftpFile sf in sftpFiles)
                {
                    files.Add(sf.FullName);
                }
            }
            else if (ignoreFileNotFoundErrors)
            {
                // Existence is checked on the server through the SFTP client.
                if (sftpClient.Exists(escapedPath))
                {
                    files.Add(escapedPath);
                }
            }
            else
            {
                files.Add(escapedPath);
            }

            return files;
        }

        #endregion
    }
}
