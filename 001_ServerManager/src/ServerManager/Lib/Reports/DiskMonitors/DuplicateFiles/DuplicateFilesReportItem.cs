using System;
using FileInfo = Delimon.Win32.IO.FileInfo;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles
{
    /// <summary>
    /// One row of the duplicate files report: either a group's header (name or size, file count,
    /// total size) or one of the files in it. Values a row does not carry are marked: a count of
    /// one, a size of UInt64.MaxValue and a modification date with zero ticks.
    /// </summary>
    public class DuplicateFilesReportItem
    {
        public DuplicateFilesReportItem(string fileName, string path, int count, ulong size, DateTime modifiedDate, FileInfo fileInfo)
        {
            FileName = fileName;
            Path = path;
            Count = count;
            Size = size;
            ModifiedDate = modifiedDate;
            FileInfo = fileInfo;
        }

        /// <summary>
        /// A file row with the size the scan measured.
        /// </summary>
        public DuplicateFilesReportItem(CompressedFileInfo cfi)
            : this(cfi.FileInfo.Name, cfi.FileInfo.DirectoryName, 1, cfi.Length, cfi.FileInfo.LastWriteTime, cfi.FileInfo)
        {
        }

        public string FileName { get; private set; }

        public string Path { get; private set; }

        public int Count { get; private set; }

        public ulong Size { get; private set; }

        public DateTime ModifiedDate { get; private set; }

        public FileInfo FileInfo { get; private set; }

        public string FullPath
        {
            get
            {
                if (FileInfo != null)
                {
                    return FileInfo.FullName;
                }
                return Path == null ? FileName : System.IO.Path.Combine(Path, FileName ?? string.Empty);
            }
        }

        public string CountString
        {
            get { return Count > 1 ? Count.ToString() : string.Empty; }
        }

        public string SizeString
        {
            get { return Size < UInt64.MaxValue ? BinarySize.Format(Size) : string.Empty; }
        }
    }
}
