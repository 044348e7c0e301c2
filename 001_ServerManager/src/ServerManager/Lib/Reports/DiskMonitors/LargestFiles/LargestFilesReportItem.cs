/*
 * Holds one row of the largest-files report: the file, its last write time, a byte size passed in
 * by the caller, and that size preformatted for display. The same data is also offered as a string
 * array for tabular output, as a small icon chosen by extension, and as a two-column text table
 * from ToString.
 */
using System;
using System.Collections.Generic;
using Ookii.Dialogs;
using System.IO;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;

namespace ServerManager.Lib.Reports.DiskMonitors.LargestFiles
{
    public class LargestFilesReportItem : IComparable
    {
        #region Fields
        public Delimon.Win32.IO.FileInfo FileInfo;
        public DateTime ModifiedDate;
        public ulong Size;
        public string SizeString;
        #endregion
        
        #region Construction
        /// <summary>
        /// Size comes from the length argument rather than from the file info, and SizeString is
        /// computed only here, so later changes to Size do not update it.
        /// </summary>
        public LargestFilesReportItem(Delimon.Win32.IO.FileInfo fi, ulong length)
        {
            this.FileInfo = fi;
            this.ModifiedDate = fi.LastWriteTime;
            this.Size = length;
            this.SizeString = BinarySize.Format(this.Size);
        } 
        #endregion

        public string[] Columns
        {
            get
            {
                List<string> columns = new List<string>();
                
                columns.Add(this.FileInfo.FullName);
                columns.Add(BinarySize.Format(this.Size));
                columns.Add(this.ModifiedDate.ToString());

                return columns.ToArray();
            }
        }

        public System.Drawing.Icon Icon
        {
            get
            {
                return IconHandler.IconFromExtension(this.FileInfo.Extension, IconSize.Small);
            }
        }
        
        /// <summary>
        /// Orders by full path, then by size, then by modified time. A null or non-item argument
        /// returns -1, placing it after this item, and the same reference returns 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            LargestFilesReportItem item = obj as LargestFilesReportItem;
            if (this == item)
            {
                return 0;
            }

            if (item == null)
            {
                return -1;
            }
           
            int val = String.Compare(FileInfo.FullName, item.FileInfo.FullName);
            if (val != 0)
            {
                return val;
            }
            
            val = (int)(this.Size - item.Size);
            if (val != 0)
            {
                return val;
            }

            val = (int)(this.ModifiedDate.Ticks - item.ModifiedDate.Ticks);
            if (val != 0)
            {
                return val;
            }

            return 0;

        }

        #region Public/Internal Methods
        /// <summary>
        /// Renders filename, size and date as label/value rows with no header and no borders.
        /// </summary>
        public override string ToString()
        {
            AsciiTable t = new AsciiTable();
            t.AddColumn("Attribute", Alignment.LEFT);
            t.AddColumn("Value", Alignment.LEFT);
            t.ShowHeader = false;
            t.ShowBoarders = false;

            t.AddRow(new string[] { "Filename:", this.FileInfo.FullName });
            t.AddRow(new string[] { "Size:", this.SizeString });
            t.AddRow(new string[] { "Date Modified:", this.ModifiedDate.ToString() });

            return t.Generate();
        }

        #endregion 
    }
}
