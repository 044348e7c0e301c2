/*
 * Holds the measurements for one monitored directory: drive capacity, used and free space, the
 * directory's size, and its file and sub-directory counts, plus change and percent figures. Update
 * fills these from the drive and directory info. The binary, packet and database constructors read
 * back the six persisted numbers, and SerializeOut and SerializeOutRuntimeVariables write them in
 * the same order; the packet form then adds drive, directory and sub-directory details. The string
 * properties format the values for reports and mail, and return empty text when the base marks the
 * data invalid.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;

using ServerManager.Lib.IO;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Data;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectorySize
{
    /// <summary>
    /// Result per directory
    /// Key is the directory path
    /// This is the item class to store Directory Size results in a DirectorySizeResult
    /// </summary>
    public class DirectorySizeResultItem : BaseCollectionMonitorResultItem
    {
        #region Fields

        /// <summary>
        /// Size is the drive's capacity, not the directory's; DirectorySize holds the directory's
        /// total. These six values are the persisted ones, always written and read in this order.
        /// </summary>
        public ulong Size;
        public ulong UsedSpace;
        public ulong FreeSpace;
        public ulong DirectorySize;
        public ulong FileCount;
        public ulong SubDirectoryCount;

        /// <summary>
        /// The drive and directory details are carried only in packets, and only when the state is
        /// not Error. They stay null after binary or database reads.
        /// </summary>
        public MyDriveInfo MyDriveInfo;
        public MyDirectoryInfo CBDirectoryInfo;
        public List<MyDirectoryInfo> SubDirectories;

        public int DeltaPercent;

        /// <summary>
        /// Zero means not set; the DirectorySizePercent getter then computes the value from
        /// DirectorySize and Size.
        /// </summary>
        int directorySizePercent;
        public int PercentUsed;
        public int PercentFree;

        /// <summary>
        /// Signed because the directory can shrink. DeltaDirectorySizeString turns a negative value
        /// into a leading minus sign.
        /// </summary>
        public long DeltaSize;
        public ulong LastKnownDirectorySize;
        public ulong LastKnownUsedSpace;

        public string Threshold;

        #endregion

        #region Constructors

        public DirectorySizeResultItem()
            : base()
        { }

        /// <summary>
        /// This is the only constructor that sets MyDriveInfo, which Update reads.
        /// </summary>
        public DirectorySizeResultItem(string path, MyDriveInfo myDriveInfo)
            : base(path)
        {
            this.MyDriveInfo = myDriveInfo;
        }

        /// <summary>
        /// Updates this result item with the latest results
        /// </summary>
        /// <param name="cbDirectoryInfo"></param>
        public void Update(MyDirectoryInfo cbDirectoryInfo)
        {
            // Requires MyDriveInfo, which only the path constructor sets. SubDirectories is reset
            // to an empty list for the caller to fill.
            MonitorState = MonitorStates.OK;
            this.CBDirectoryInfo = cbDirectoryInfo;

            Size = MyDriveInfo.Capacity;
            UsedSpace = MyDriveInfo.Used;
            FreeSpace = MyDriveInfo.Free;

            PercentUsed = MyDriveInfo.PercentUsed;
            PercentFree = MyDriveInfo.PercentFree;

            DirectorySize = cbDirectoryInfo.Size;
            FileCount = cbDirectoryInfo.FileCount;
            SubDirectoryCount = cbDirectoryInfo.SubDirectoryCount;
            SubDirectories = new List<MyDirectoryInfo>();
        }

        public DirectorySizeResultItem(string path, Exception ex)
            : base(path, ex)
        {
        }

        public DirectorySizeResultItem(string path, MonitorStates monitorState, string message)
            : base(path, monitorState, message)
        {
        }

        /// <summary>
        /// The read order must match SerializeOut: the base fields first, then the six values.
        /// </summary>
        public DirectorySizeResultItem(BinaryReader br)
            : base(br)
        {
            Size = br.ReadUInt64();
            UsedSpace = br.ReadUInt64();
            FreeSpace = br.ReadUInt64();
            DirectorySize = br.ReadUInt64();
            FileCount = br.ReadUInt64();
            SubDirectoryCount = br.ReadUInt64();
        }

        public DirectorySizeResultItem(BinaryReader br, bool readFromPacket)
            : base(br)
        {
            Size = br.ReadUInt64();
            UsedSpace = br.ReadUInt64();
            FreeSpace = br.ReadUInt64();
            DirectorySize = br.ReadUInt64();
            FileCount = br.ReadUInt64();
            SubDirectoryCount = br.ReadUInt64();

            // Packet data adds drive info, directory info, a sub-directory count and that many
            // entries, mirroring SerializeOutRuntimeVariables. Error items carry none of these
            // details.
            if (readFromPacket)
            {
                if (MonitorState != MonitorStates.Error)
                {
                    MyDriveInfo = new MyDriveInfo(br);
                    CBDirectoryInfo = new MyDirectoryInfo(br);
                    this.SubDirectories = new List<MyDirectoryInfo>();
                    int count = br.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        MyDirectoryInfo subDir = new MyDirectoryInfo(br);
                        this.SubDirectories.Add(subDir);
                    }
                }
            }
        }

        public DirectorySizeResultItem(DataRow dr)
            : base(dr)
        {
            // Don't forget to update count when modifying
            int index = 6;

            // Columns from index 6 onward hold the six values in the same order as the binary
            // form.
            Size = DBBase.GetUInt64(dr, index++);
            UsedSpace = DBBase.GetUInt64(dr, index++);
            FreeSpace = DBBase.GetUInt64(dr, index++);
            DirectorySize = DBBase.GetUInt64(dr, index++);
            FileCount = DBBase.GetUInt64(dr, index++);
            SubDirectoryCount = DBBase.GetUInt64(dr, index++);
        }

        /// <summary>
        /// Copies only the six persisted numbers. The drive, directory, percent and delta fields
        /// keep their default values.
        /// </summary>
        public DirectorySizeResultItem(DirectorySizeResultItem itemResult)
            : base(itemResult)
        {
            Size = itemResult.Size;
            UsedSpace = itemResult.UsedSpace;
            FreeSpace = itemResult.FreeSpace;
            DirectorySize = itemResult.DirectorySize;
            FileCount = itemResult.FileCount;
            SubDirectoryCount = itemResult.SubDirectoryCount;
        }

        public DirectorySizeResultItem(BaseCollectionMonitorResult result)
            :base(result)
        {
        }
        
        #endregion

        #region Implemented abstract members of BaseCollectionMonitorResultItem

        public override MonitorResult CreateCopy()
        {
                return new DirectorySizeResultItem(this);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(this.Size);
            bw.Write(this.UsedSpace);
            bw.Write(this.FreeSpace);
            bw.Write(this.DirectorySize);
            bw.Write(this.FileCount);
            bw.Write(this.SubDirectoryCount);
        }

        public override void SerializeOutRuntimeVariables(BinaryWriter bw)
        {
            // Writes the same base fields and six numbers as SerializeOut, so a packet reader can
            // parse the front of the stream the same way.
            base.SerializeOut(bw);
            bw.Write(this.Size);
            bw.Write(this.UsedSpace);
            bw.Write(this.FreeSpace);
            bw.Write(this.DirectorySize);
            bw.Write(this.FileCount);
            bw.Write(this.SubDirectoryCount);

            // Must agree with the packet reader, which skips these details for Error items. For
            // any other state, the drive info, directory info and sub-directory list must all be
            // set, as Update does.
            if (this.MonitorState != MonitorStates.Error)
            {
                this.MyDriveInfo.SerializeToPacket(bw);
                this.CBDirectoryInfo.SerializeToPacket(bw);
                bw.Write(this.SubDirectories.Count);
                foreach (MyDirectoryInfo subDir in this.SubDirectories)
                {
                    subDir.SerializeToPacket(bw);
                }
            }
        }

        public override ResultTypes Type
        {
            get { return ResultTypes.DirectorySizeItem; }
        }

        /// <summary>
        /// Constructs a message with critical information, not used to store in db
        /// </summary>
        public override string Message
        {  get  {
                // An OK item summarizes its numbers, for example "Total Size: <size>  Files: 12,
                // Sub-Directories: 3". Any other state returns the stored message.
                if (MonitorState == MonitorStates.OK)
                {
                    return String.Format("Total Size: {0}  Files: {1}, Sub-Directories: {2}",
                                DirectorySizeString, FileCount, SubDirectoryCount);
                }
                else
                {
                    return message;
                }
            }
        }

        #endregion

        #region Methods

        #region Size Formatted Methods

        public string SizeString
        {
            get
            {
                // Each formatted property returns empty text when the base reports invalid data,
                // so rows for such items show blank cells.
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                return BinarySize.Format(Size);
            }
        }

        public string UsedSpaceString
        {
            get
            {
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                return BinarySize.Format(UsedSpace);
            }
        }

        public string PercentUsedString
        {
            get
            {
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                return String.Format("{0}%", PercentUsed);
            }
        }

        public string FreeSpaceString
        {
            get
            {
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                return BinarySize.Format(FreeSpace);
            }
        }

        public string PercentFreeString
        {
            get
            {
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                return String.Format("{0}%", PercentFree);
            }
        }

        public string DirectorySizeString
        {
            get
            {
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                return BinarySize.Format(DirectorySize);
            }
        }

        public string DirectorySizePercentString
        {
            get
            {
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                return String.Format("{0}%", DirectorySizePercent);
            }
        }
        
        public string LastKnownDirectorySizeString
        {
            get
            {
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                return BinarySize.Format(this.LastKnownDirectorySize);
            }
        }

        public string DeltaDirectorySizeString
        {
            get
            {
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                // Starts as null; appending a string to null yields that string, so a non-negative
                // delta has no sign. For example, -2048 becomes "-" followed by the formatted
                // 2048.
                String prefix = null;
                if (this.DeltaSize < 0)
                {
                    prefix += "-";
                }
                prefix += BinarySize.Format((ulong)(Math.Abs(this.DeltaSize)));

                return prefix;
            }
        }

        public string DeltaDirectorySizePercentString
        {
            get
            {
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                return String.Format("{0}%", DeltaPercent);
            }
        }

        public int DirectorySizePercent
        {
            get
            {
                // A stored zero is treated as unset and is computed on demand once the capacity is
                // known. For example, a 250 directory size on a 1000 capacity gives 25.
                if (directorySizePercent == 0 && Size > 0)
                {
                    return GetPercentOf(DirectorySize, Size);
                }
                return directorySizePercent;
            }

            set
            {
                directorySizePercent = value;
            }
        }

        private int GetPercentOf(ulong numerator, ulong denominator)
        {
            // The denominator is unsigned, so this check only catches zero and avoids a division
            // by zero.
            if (denominator <= 0)
            {
                return 0;
            }
            // Decimal division keeps the fraction and the int cast then truncates it. For example,
            // 333 of 1000 gives 33.3, which is returned as 33.
            return (int)(100M * ((decimal)numerator / denominator));
        }
 
        #endregion

        public string FileCountString
        {
            get
            {
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                return FileCount.ToString();
            }
        }

        public string SubDirectoryCountString
        {
            get 
            {
                if (!IsDataValid)
                {
                    return String.Empty;
                }
                return SubDirectoryCount.ToString(); 
            }
        }

        public override void ToTxt(HostCfg hostCfg, AsciiTable tbl, GroupBys groupBy)
        {
            switch (groupBy)
            {
                // Grouped by host, the row adds file, sub-directory and percent columns after the
                // size.
                case GroupBys.Host:
                    tbl.AddRow(this.MonitorState.ToString(), hostCfg.LongDisplay,
                        this.Key, this.DirectorySizeString,
                        this.FileCount.ToString(), this.SubDirectoryCount.ToString(),
                        this.DirectorySizePercentString,
                        this.TriggerMessage, this.StartTimeString);
                    break;

                default:
                    // Any other grouping falls back to the two-argument ToTxt row layout.
                    this.ToTxt(hostCfg, tbl);
                    break;
            }
        }

        #endregion
    }
}
