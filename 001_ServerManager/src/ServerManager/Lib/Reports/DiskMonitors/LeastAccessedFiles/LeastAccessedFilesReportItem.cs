/*
 * Holds one report row: the file, its last-access time and its size on disk, all captured when the
 * row is built, so later changes to the file are not reflected. It provides the text used by the
 * list, export columns and a borderless two-column ToString table, plus a small icon looked up
 * from the file's extension.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Delimon.Win32.IO;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;

namespace ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles
{
    public class LeastAccessedFilesReportItem : IComparable
    {
        public Delimon.Win32.IO.FileInfo FileInfo;
        public DateTime AccessedDate;
        public UInt64 Size;
        public string SizeString;

        /// <summary>
        /// The size is computed on disk from the block size the scan passes in.
        /// </summary>
        public LeastAccessedFilesReportItem(Delimon.Win32.IO.FileInfo fi, UInt64 blockSize)
        {
            FileInfo = fi;
            AccessedDate = fi.LastAccessTime;
            Size = fi.GetSizeOnDisk(blockSize);
            SizeString = BinarySize.Format(Size);
        }

        /// <summary>
        /// Same order as LeastAccessedFilesReportCfg.ColumnHeaders; the size is formatted again
        /// from Size.
        /// </summary>
        public string[] Columns
        {
            get
            {
                return new List<string>(new string[]{
                        FileInfo.FullName, BinarySize.Format(Size), AccessedDate.ToString()
                        }).ToArray();
            }
        }

        /// <summary>
        /// The icon is looked up from the extension on every call and is not cached.
        /// </summary>
        public Icon Icon
        {
            get
            {
                return IconHandler.IconFromExtension(this.FileInfo.Extension, IconSize.Small);
            }
        }

        /// <summary>
        /// Orders by full path using a culture-sensitive, case-sensitive comparison, then by size,
        /// then by access time. A null or non-item argument returns -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            LeastAccessedFilesReportItem rpt = obj as LeastAccessedFilesReportItem;

            if (this == rpt)
            {
                return 0;
            }
            else if (rpt == null)
            {
                return -1;
            }

            int i = String.Compare(FileInfo.FullName, rpt.FileInfo.FullName);
            if (i != 0)
            {
                return i;
            }

            i = (int)(Size - rpt.Size);
            if (i != 0)
            {
                return i;
            }

            i = (int)(AccessedDate.Ticks - rpt.AccessedDate.Ticks);
            if (i != 0)
            {
                return i;
            }

            return 0;
        }

        /// <summary>
        /// Builds a borderless two-column table of label and value rows with no header.
        /// </summary>
        public override string ToString()
        {
            AsciiTable t = new AsciiTable();
            t.AddColumn("Attribute", Alignment.LEFT);
            t.AddColumn("Value", Alignment.LEFT);
            t.ShowHeader = false;
            t.ShowBoarders = false;

            t.AddRow(new string[] { "File:", FileInfo.FullName });
            t.AddRow(new string[] { "Size:", SizeString });
            t.AddRow(new string[] { "Date Accessed:", AccessedDate.ToString() });

            return t.Generate();
        }
    }
}
