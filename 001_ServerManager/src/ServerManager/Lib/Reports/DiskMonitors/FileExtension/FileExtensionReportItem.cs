/*
 * A directory node in the file-extension report tree. It holds total size, file and subdirectory
 * counts, parent and child links, optional per-file records, and per-extension totals keyed by
 * lowercased extension. Adding children rolls their totals and extension data into the parent.
 * Only the root stores a full path, and FullPath rebuilds the rest by walking up the parents.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManager.Lib.Reports.DiskMonitors.FileExtension
{
    public class FileExtensionReportItem
    {
        public string Name;
        public ulong Size;
        public ulong FileCount;

        public ulong SubDirectoryCount;

        public FileExtensionReportItem Parent;

        public List<FileExtensionReportItem> Children;

        public List<FileExtensionFileInfo> FileInfos = null;

        public Dictionary<string, FileExtensionListItem> Extensions = null;

        /// <summary>
        /// A root keeps the directory's full name and a child only its short name, which lets
        /// FullPath join the parts.
        /// </summary>
        public FileExtensionReportItem(FileExtensionReportItem parent, DirectoryInfo di){
            this.Parent = parent;
            if (null == parent) {
                this.Name = di.FullName;
            } else {
                this.Name = di.Name;
            }
        }

        /// <summary>
        /// Adds the child's totals as they are at this moment. Later changes to the child do not
        /// reach the parent, so the child should be complete before it is appended.
        /// </summary>
        public void AppendSubDirInfo(FileExtensionReportItem mydi) {
            if (null == this.Children) {
                this.Children = new List<FileExtensionReportItem>();
            }
            this.Children.Add(mydi);

            this.Size += mydi.Size;
            this.FileCount += mydi.FileCount;
            this.SubDirectoryCount += mydi.SubDirectoryCount;
        }

        public void AppendSizeInfo(FileInfo fi, ulong blockSize) {
            // Adds the size GetSizeOnDisk returns for this block size, not the file's raw length.
            this.Size += fi.GetSizeOnDisk(blockSize);
            FileCount++;
        }

        public void Reset() {
            this.Size = 0;
            this.FileCount = 0;
            this.SubDirectoryCount = 0;
        }

        #region Properties
        public string SizeString
        {
            get
            {
                return Formatting.BinarySize.Format(this.Size);
            }
        }
        public bool ContainsExtensionDetail
        {
            get
            {
                if (null == this.Extensions)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Merges a child's extension totals into this node and creates entries for unseen
        /// extensions. For example, child .txt with 3 files and 300 bytes plus parent .txt with 1
        /// file and 100 bytes gives 4 files and 400 bytes.
        /// </summary>
        public void AppendSubDirExtInfo(FileExtensionReportItem mydi) {
            if (null == mydi.Extensions) {
                return;
            }
            if (null == this.Extensions) {
                this.Extensions = new Dictionary<string, FileExtensionListItem>();
            }
            foreach (FileExtensionListItem item in mydi.Extensions.Values) {
                FileExtensionListItem loli;
                if (this.Extensions.ContainsKey(item.Extension)) {
                    loli = this.Extensions[item.Extension];
                } else {
                    loli = new FileExtensionListItem(item.Extension);
                    this.Extensions.Add(loli.Extension, loli);
                }
                loli.Size += item.Size;
                loli.FileCount += item.FileCount;
            }
        }

        public void AddExtDetail(string ext, ulong size) {
            // Lowercasing makes ".TXT" and ".txt" count as one entry.
            ext = ext.ToLower();

            if (null == this.Extensions) {
                this.Extensions = new Dictionary<string, FileExtensionListItem>();
            }
            FileExtensionListItem li;
            if (this.Extensions.ContainsKey(ext)) {
                li = this.Extensions[ext];
            } else {
                li = new FileExtensionListItem(ext);
                this.Extensions.Add(li.Extension, li);
            }
            li.Size += size;
            li.FileCount++;
        }

        public void AddFileDetail(FileInfo fi) {
            FileExtensionFileInfo fxi = new FileExtensionFileInfo(fi);
            // Extension totals use the raw length, while AppendSizeInfo adds the on-disk size to
            // Size, so the two totals can differ.
            AddExtDetail(fxi.extension, fxi.length);
            if (null == this.FileInfos) {
                this.FileInfos = new List<FileExtensionFileInfo>();
            }
            this.FileInfos.Add(fxi);
        }

        /// <summary>
        /// Truncates toward zero, so a Size of 250 with val 1000 gives 25. A val of 0 returns 0 and
        /// avoids dividing by zero.
        /// </summary>
        public int GetPercentOf(ulong val) {
            if (val <= 0) {
                return 0;
            }

            return (int)(100M * (System.Convert.ToDecimal(this.Size) / System.Convert.ToDecimal(val)));
        }
        /// <summary>
        /// For a root named C:\Data with a child named Logs, the child's FullPath is C:\Data\Logs.
        /// </summary>
        public string FullPath
        {
            get
            {
                if (null == this.Parent)
                {
                    return Name;
                }
                else
                {
                    return Parent.FullPath + @"\" + Name;
                }
            }
        }
    }
}
