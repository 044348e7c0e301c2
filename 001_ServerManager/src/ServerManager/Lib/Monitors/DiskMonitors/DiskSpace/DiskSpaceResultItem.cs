/*
 * Holds one share's disk-space measurement: size, used and free bytes, plus percentages, change
 * figures and threshold text. Items can be built from drive info, an error, a binary stream, a
 * database row or another item. SerializeOut writes the base data followed by Size, UsedSpace and
 * FreeSpace, and the runtime variant also appends the caption that the packet-reading constructor
 * expects. The percentage getters compute from the byte counts when no percentage is stored. The
 * string properties return empty text whenever IsDataValid is false.
 */
using System;
using System.IO;
using System.Data;

using ServerManager.Lib.IO;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Monitors.DiskMonitors.DiskSpace
{
    public class DiskSpaceResultItem : BaseCollectionMonitorResultItem
    {
        /// <summary>
        /// Set only from drive info or a packet read; Caption falls back to Key when it is empty.
        /// </summary>
        string caption;
        
        public UInt64 Size;
        public UInt64 UsedSpace;
        public UInt64 FreeSpace;

        /// <summary>
        /// Copied from drive info; a zero value makes the getters compute the percentage from the
        /// byte counts.
        /// </summary>
        int percent_used;
        int percent_free;

        public UInt64 LastKnownUsedSpace;
        public int DeltaPercent;
        public Int64 DeltaSize;

        public string Threshold;

        public DiskSpaceResultItem() { }
        
        /// <summary>
        /// Drive-info items start in the OK state and keep the drive's own percentages.
        /// </summary>
        public DiskSpaceResultItem(MyDriveInfo di)
            : base(di.Share.NetName)
        {
            this.caption = di.Caption;

            this.MonitorState = MonitorStates.OK;
            Size = di.Capacity;
            UsedSpace = di.Used;
            FreeSpace = di.Free;

            percent_used = di.PercentUsed;
            percent_free = di.PercentFree;
        }

        public DiskSpaceResultItem(string netName, Exception ex)
            : base(netName, ex)
        {
        }

        public DiskSpaceResultItem(string netName, MonitorStates monitorState, string message)
            : base(netName, monitorState, message)
        {
        }

        /// <summary>
        /// Reads the three values in the order SerializeOut writes them; no caption is read.
        /// </summary>
        public DiskSpaceResultItem(BinaryReader br)
            : base(br)
        {
            Size = br.ReadUInt64();
            UsedSpace = br.ReadUInt64();
            FreeSpace = br.ReadUInt64();
        }

        /// <summary>
        /// readFromPacket must match the writer: SerializeOutRuntimeVariables appends the caption
        /// after the three sizes.
        /// </summary>
        public DiskSpaceResultItem(System.IO.BinaryReader br, bool readFromPacket)
            : base(br)            
        {
            Size = br.ReadUInt64();
            UsedSpace = br.ReadUInt64();
            FreeSpace = br.ReadUInt64();

            if (readFromPacket)
            {
                caption = br.ReadString();
            }
        }
        
        public DiskSpaceResultItem(DataRow dr)
            : base(dr)
        {
            // Columns 6, 7 and 8 of the row hold Size, UsedSpace and FreeSpace.
            int fieldNumber = 6;
            Size = DBBase.GetUInt64(dr, fieldNumber++);
            UsedSpace = DBBase.GetUInt64(dr, fieldNumber++);
            FreeSpace = DBBase.GetUInt64(dr, fieldNumber++);
        }

        /// <summary>
        /// Beyond the base data, only the three byte counts are copied. Caption, stored
        /// percentages, deltas, LastKnownUsedSpace and Threshold start empty, so a copy's
        /// percentages are recomputed.
        /// </summary>
        public DiskSpaceResultItem(DiskSpaceResultItem itemResult)
            : base(itemResult)
        {
            Size = itemResult.Size;
            UsedSpace = itemResult.UsedSpace;
            FreeSpace = itemResult.FreeSpace;
        }

        public DiskSpaceResultItem(BaseCollectionMonitorResult result)
            : base(result)            
        {
        }

        public override MonitorResult CreateCopy()
        {
            return new DiskSpaceResultItem(this);
        }

        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(Size);
            bw.Write(UsedSpace);
            bw.Write(FreeSpace);
        }

        /// <summary>
        /// Writes the same base data and sizes as SerializeOut, then the caption. A null caption is
        /// replaced because BinaryWriter cannot write a null string.
        /// </summary>
        public override void SerializeOutRuntimeVariables(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(Size);
            bw.Write(UsedSpace);
            bw.Write(FreeSpace);

            if (caption == null)
            {
                caption = string.Empty;
            }
            bw.Write(caption);
        }

        public override ResultTypes Type
        {
            get { return ResultTypes.DiskSpaceItem; }
        }

        /// <summary>
        /// A Clear item still counts as valid when it carries a nonzero size; any other state
        /// outside OK, Warning and Critical makes every string property empty.
        /// </summary>
        public override bool IsDataValid
        {
            get
            {
                switch (MonitorState)
                {
                    case MonitorStates.OK:
                    case MonitorStates.Warning:
                    case MonitorStates.Critical:
                        return true;
                    case MonitorStates.Clear:
                        return (Size != 0);
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Only OK items build their message from the measurements; every other state returns the
        /// stored text.
        /// </summary>
        public override string Message
        {
            get
            {
                if (MonitorState == MonitorStates.OK)
                {
                    return string.Format("{0} / {1} free", PercentFreeString, FreeSpaceString);
                }

                return this.message;
            }
        }

        /// <summary>
        /// When nothing is stored, the value is 100 × free ÷ (free + used). For example, free 30
        /// and used 90 gives 25. Convert.ToInt32 rounds a decimal to the nearest integer, with
        /// halves going to the even one. When both counts are zero the stored 0 is returned.
        /// </summary>
        public int PercentFree
        {
            get
            {
                if (percent_free == 0)
                {
                    if (FreeSpace > 0 ||
                        UsedSpace > 0)
                    {
                        UInt64 total = FreeSpace + UsedSpace;
                        return Convert.ToInt32((new decimal(100)) * (decimal.Divide(FreeSpace, total)));
                    }
                }
                return percent_free;
            }
            set
            {
                this.percent_free = value;
            }
        }

        /// <summary>
        /// Derived as the complement of PercentFree, so free 25 gives used 75.
        /// </summary>
        public int PercentUsed
        {
            get
            {
                if (percent_used == 0)
                {
                    if (FreeSpace > 0 ||
                        UsedSpace > 0)
                    {
                        return (100 - PercentFree);
                    }
                }
                return percent_used;
            }
            set
            {
                this.percent_used = value;
            }
        }

        public string SizeString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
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
                    return string.Empty;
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
                    return string.Empty;
                }

                return string.Format("{0}%", PercentUsed);
            }
        }

        public string FreeSpaceString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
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
                    return string.Empty;
                }

                return string.Format("{0}%", PercentFree);
            }
        }

        public string LastKnownUsedSpaceString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                return BinarySize.Format(LastKnownUsedSpace);
            }
        }

        public string DeltaSizeString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                // A negative delta gets a leading minus and its absolute value formatted. Math.Abs
                // throws OverflowException for Int64.MinValue.
                string sign = null;
                if (DeltaSize < 0)
                {
                    sign = "-";
                }

                sign += BinarySize.Format((ulong)Math.Abs(DeltaSize));

                return sign;
            }
        }

        public string DeltaPercentString
        {
            get
            {
                if (!IsDataValid)
                {
                    return string.Empty;
                }

                return string.Format("{0}%", this.DeltaPercent);
            }
        }

        /// <summary>
        /// Host and Monitor groupings put a fixed column order into the table; every other grouping
        /// goes to the two-argument ToTxt.
        /// </summary>
        public override void ToTxt(HostCfg hostCfg, AsciiTable tbl, GroupBys groupBy)
        {
            switch (groupBy)
            {
                case GroupBys.Host:
                case GroupBys.Monitor:
                    tbl.AddRow(MonitorState.ToString(),
                               hostCfg.LongDisplay, 
                               Key,
                               FreeSpaceString,
                               PercentFreeString,
                               UsedSpaceString,
                               PercentUsedString,
                               SizeString,                                                            
                               TriggerMessage,
                               StartTimeString);
                    break;
                default:
                    ToTxt(hostCfg, tbl);
                    break;
            }
        }
        
        /// <summary>
        /// Prefers the stored caption, then Key, then an empty string.
        /// </summary>
        public string Caption
        {
            get
            {                
                if (!string.IsNullOrEmpty(caption))
                {
                    return caption;
                }

                if (!string.IsNullOrEmpty(Key))
                {
                    return Key;
                }

                return string.Empty;
            }
        }
    }
}
