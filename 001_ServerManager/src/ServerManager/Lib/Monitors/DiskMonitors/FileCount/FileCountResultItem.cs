/*
 * Holds one directory's scan figures as a per-path item of a collection result: file count,
 * sub-directory count, size, previous file count and threshold text. An item can be built from a
 * live scan, an error, a data row, a binary stream or another item. Size, file count and
 * sub-directory count are written out in the same order the stream and row constructors read them.
 * The display strings return empty when the base reports the data as invalid.
 */
using System;
using System.Data;
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.FileCount;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Monitors.DiskMonitors.FileCount
{
	#region *** FileCountResultItem ***

	public class FileCountResultItem : BaseCollectionMonitorResultItem
	{
        #region *** Contract Data ***

        public ulong FileCount = 0;
        public ulong SubDirectoryCount = 0;
        public ulong DirectorySize = 0;
        /// <summary>
        /// LastKnownFileCount and Threshold are not serialized, copied, or read from rows or
        /// streams. They hold values only on the item built during the current scan.
        /// </summary>
        public ulong LastKnownFileCount = 0;
        public string Threshold = null;

        #endregion

        public FileCountResultItem()
        {
        }

        public FileCountResultItem(string path) : base(path)
		{
        }

        /// <summary>
        /// The item starts as OK, and the monitor raises it to Warning or Critical after comparing
        /// FileCount with the limits.
        /// </summary>
        public FileCountResultItem(string path, MyDriveInfo di, MyDirectoryInfo myDirInfo)
            : base(path)
        {
            MonitorState = MonitorStates.OK;

            this.FileCount = myDirInfo.FileCount;
            this.SubDirectoryCount = myDirInfo.SubDirectoryCount;
            this.DirectorySize = myDirInfo.Size;
        }

        public FileCountResultItem(string path, Exception ex)
            : base(path, ex)
		{
		}

		public FileCountResultItem(string path, MonitorStates monitorState, string message)
            : base(path, monitorState, message)
		{
		}

        /// <summary>
        /// Fields after the base columns start at index 6 and are read in this order: size, file
        /// count, sub-directory count.
        /// </summary>
        public FileCountResultItem(DataRow dr) : base(dr)
		{
            int idx = 6;

            DirectorySize = DBBase.GetUInt64(dr, idx++);
            FileCount = DBBase.GetUInt64(dr, idx++);
            SubDirectoryCount = DBBase.GetUInt64(dr, idx++);
		}

        /// <summary>
        /// Reads, after the base fields, in the same order SerializeOut writes: size, file count,
        /// sub-directory count.
        /// </summary>
        public FileCountResultItem(BinaryReader br) : base(br)
		{
            DirectorySize = br.ReadUInt64();
            FileCount = br.ReadUInt64();
            SubDirectoryCount = br.ReadUInt64();
		}

        public FileCountResultItem(FileCountResultItem itemResult)
            : base(itemResult)
        {
            DirectorySize = itemResult.DirectorySize;
            FileCount = itemResult.FileCount;
            SubDirectoryCount = itemResult.SubDirectoryCount;
        }

        public FileCountResultItem(BaseCollectionMonitorResult result) : base(result)
        {
        }

        #region *** CreateCopy ***

        public override MonitorResult CreateCopy()
        {
            return new FileCountResultItem(this);
        }

        #endregion

        #region *** Serialization ***

        /// <summary>
        /// Field order here must match the BinaryReader constructor, or saved state will read back
        /// shifted.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(DirectorySize);
            bw.Write(FileCount);
            bw.Write(SubDirectoryCount);
        }

		#endregion

		#region *** Misc ***

        public override ResultTypes Type
        {
            get
            {
                return ResultTypes.FileCountItem;
            }
        }

        /// <summary>
        /// An OK item builds a summary from its counters, such as "Size: … Files: 12,
        /// Sub-Directories: 3". Any other state returns the stored message.
        /// </summary>
        public override string Message
        {
            get
            {
				if (MonitorState == MonitorStates.OK)
                {
                    return string.Format("Size: {0}  Files: {1}, Sub-Directories: {2}", DirectorySizeString, FileCount, SubDirectoryCount);
                }
                else
                {
                    return message;
                }
            }
        }

        public string FileCountString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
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
                    return string.Empty;
                }

                return SubDirectoryCount.ToString();
            }
        }

        public string DirectorySizeString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                return BinarySize.Format(DirectorySize);
            }
        }

        public string LastKnownFileCountString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                return LastKnownFileCount.ToString();
            }
        }

        #endregion

        #region *** Formatting ***

        /// <summary>
        /// The Monitor and MonInstance groupings get a file-count row. Other groupings fall back to
        /// the base row layout.
        /// </summary>
        public override void ToTxt(HostCfg hostCfg, AsciiTable tbl, GroupBys groupBy)
        {
            switch (groupBy)
            {
                case GroupBys.Monitor:
                case GroupBys.MonInstance:
                    // Column order must match the table header built for the Monitor and MonInstance
                    // grouping.
                    tbl.AddRow(MonitorState.ToString(), hostCfg.LongDisplay, Key, DirectorySizeString, FileCountString, SubDirectoryCountString, TriggerMessage, StartTimeString);
                    break;

                default:
                    ToTxt(hostCfg, tbl);
                    break;
            }
        }

        #endregion
    }

    #endregion
}
