using System;
using Delimon.Win32.IO;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles
{
    /// <summary>
    /// Key of a file in the duplicate files scan: two files are duplicates when they agree on
    /// every property the report matches on (name without case, size, last write time).
    /// </summary>
    public class MyDuplicateFileInfo
    {
        private readonly bool matchName;
        private readonly bool matchSize;
        private readonly bool matchModifiedDate;

        public readonly string FileName;
        /// <summary>Size on disk with the share's block size.</summary>
        public readonly ulong Size;
        public readonly DateTime ModifiedDate;

        public MyDuplicateFileInfo(FileInfo fi, ulong blockSize, DuplicateFilesReportCfg cfg)
        {
            this.matchName = cfg.MatchName;
            this.matchSize = cfg.MatchSize;
            this.matchModifiedDate = cfg.MatchModifiedDate;
            this.FileName = fi.Name;
            this.Size = fi.GetSizeOnDisk(blockSize);
            this.ModifiedDate = fi.LastWriteTime;
        }

        public override bool Equals(object obj)
        {
            MyDuplicateFileInfo other = obj as MyDuplicateFileInfo;
            if (other == null)
            {
                return false;
            }
            if (this.matchName && !string.Equals(this.FileName, other.FileName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            if (this.matchSize && this.Size != other.Size)
            {
                return false;
            }
            if (this.matchModifiedDate && this.ModifiedDate != other.ModifiedDate)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            if (this.matchName)
            {
                hash = hash * 31 + StringComparer.OrdinalIgnoreCase.GetHashCode(this.FileName);
            }
            if (this.matchSize)
            {
                hash = hash * 31 + this.Size.GetHashCode();
            }
            if (this.matchModifiedDate)
            {
                hash = hash * 31 + this.ModifiedDate.GetHashCode();
            }
            return hash;
        }
    }
}
