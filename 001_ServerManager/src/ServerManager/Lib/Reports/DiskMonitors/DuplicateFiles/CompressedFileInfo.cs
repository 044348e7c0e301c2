/*
 * Pairs a scanned file with the length recorded for it, so that a duplicate group's sizes can be
 * added up without reading the file again.
 */
using Delimon.Win32.IO;

namespace ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles
{
    public class CompressedFileInfo
    {
        public FileInfo FileInfo;
        public ulong Length;

        public CompressedFileInfo(FileInfo fi, ulong length)
        {
            FileInfo = fi;
            Length = length;
        }
    }
}
