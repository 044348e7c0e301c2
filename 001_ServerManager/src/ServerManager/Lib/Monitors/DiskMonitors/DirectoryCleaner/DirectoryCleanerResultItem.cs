/*
 * Holds the result for one cleaned directory: file count and total size before cleaning and the
 * count and size deleted, with derived after values and display strings. The four counters are
 * read from a binary stream, from a data row or from another item, and written to a binary stream,
 * always in the order size before, size deleted, count before, count deleted, which differs from
 * the order the fields are declared in. Formatted properties return empty text when the item's
 * data is not valid, and ToTxt adds a summary row for host and template grouping.
 */
using System;
using System.IO;
using System.Data;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Data;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner
{
    public class DirectoryCleanerResultItem : BaseCollectionMonitorResultItem
    {
        /// <summary>
        /// The monitor adds each file's length here and to SizeOfFilesDeleted when it deletes it,
        /// so SizeOfFilesDeleted does not exceed this value for an item built by the monitor.
        /// </summary>
        public ulong SizeBefore;
        public ulong FileCountBefore;
        public ulong SizeOfFilesDeleted;
        public ulong NumberOfFilesDeleted;

        public DirectoryCleanerResultItem() { }
        public DirectoryCleanerResultItem(string path) : base(path) { }
        public DirectoryCleanerResultItem(string path, Exception ex) : base(path, ex) { }
        public DirectoryCleanerResultItem(string path, MonitorStates monitorState, string message) : base(path, monitorState, message) { }
        public DirectoryCleanerResultItem(BinaryReader br) : base(br)
        {
            // Read order must match SerializeOut exactly, or the values land in the wrong fields.
            SizeBefore = br.ReadUInt64();
            SizeOfFilesDeleted = br.ReadUInt64();
            FileCountBefore = br.ReadUInt64();
            NumberOfFilesDeleted = br.ReadUInt64();
        }

        public DirectoryCleanerResultItem(DataRow dr) : base(dr)
        {
            // The counters start after the base columns, at column index 6, and take columns 6 to
            // 9 in the same order as the binary form.
            int index = 6;
            SizeBefore = DBBase.GetUInt64(dr, index++);
            SizeOfFilesDeleted = DBBase.GetUInt64(dr, index++);
            FileCountBefore = DBBase.GetUInt64(dr, index++);
            NumberOfFilesDeleted = DBBase.GetUInt64(dr, index++);
        }

        public DirectoryCleanerResultItem(DirectoryCleanerResultItem itemResult) : base(itemResult)
        {
            SizeBefore = itemResult.SizeBefore;
            SizeOfFilesDeleted = itemResult.SizeOfFilesDeleted;
            FileCountBefore = itemResult.FileCountBefore;
            NumberOfFilesDeleted = itemResult.NumberOfFilesDeleted;
        }

        public DirectoryCleanerResultItem(BaseCollectionMonitorResult result) : base(result) { }

        /// <summary>
        /// Uses the copy constructor, so the base fields and all four counters are carried over.
        /// </summary>
        public override MonitorResult CreateCopy()
        {
            return new DirectoryCleanerResultItem(this);
        }
        public override ResultTypes Type { get { return ResultTypes.DirectoryCleanerItem; } }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(SizeBefore);
            bw.Write(SizeOfFilesDeleted);
            bw.Write(FileCountBefore);
            bw.Write(NumberOfFilesDeleted);
        }

        public override string Message
        {
            get
            {
                // For an OK item the text is rebuilt from the counters, matching the text the
                // monitor sets; any other state returns the stored message.
                if (MonitorState == MonitorStates.OK)
                {
                    if (NumberOfFilesDeleted == 0)
                    {
                        return "No files deleted";
                    }
                    return string.Format("Deleted {0} files totaling {1}", NumberOfFilesDeleted, BinarySize.Format(SizeOfFilesDeleted));
                }
                return message;
            }
        }
        public ulong SizeAfter
        {
            get
            {
                // For example 1000 bytes before with 300 deleted gives 700.
                return SizeBefore - SizeOfFilesDeleted;
            }
        }
        public ulong FileCountAfter
        {
            get
            {
                // For example 50 files before with 12 deleted gives 38 files left.
                return FileCountBefore - NumberOfFilesDeleted;
            }
        }

        //------------------------------------------
        // formatted
        //------------------------------------------
        public string SizeBeforeString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }
                return BinarySize.Format(SizeBefore);
            }
        }
        public string SizeAfterString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }
                return BinarySize.Format(SizeAfter);
            }
        }
        public string SizeOfFilesDeletedString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }
                return BinarySize.Format(SizeOfFilesDeleted);
            }
        }

        public string FileCountBeforeString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }
                return FileCountBefore.ToString();
            }
        }
        public string FileCountAfterString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }
                return FileCountAfter.ToString();
            }
        }
        public string NumberOfFilesDeletedString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }
                return NumberOfFilesDeleted.ToString();
            }
        }

        public override void ToTxt(Hosts.HostCfg hostCfg, AsciiTable tbl, Reports.Summary.GroupBys groupBy)
        {
            // Host and Template grouping add a seven-column row with state, host, key, deleted
            // count and size, trigger message and start time; any other grouping falls back to the
            // base row.
            switch (groupBy)
            {
                case Reports.Summary.GroupBys.Host:
                case Reports.Summary.GroupBys.Template:
                    tbl.AddRow(MonitorState.ToString(), hostCfg.LongDisplay, Key, NumberOfFilesDeletedString, SizeOfFilesDeletedString, TriggerMessage, StartTimeString);
                    break;

                default:
                    ToTxt(hostCfg, tbl);
                    break;
            }
        }
    }
}
