/*
 * Holds the paging result of a log read in one of two shapes. One is a date window with current
 * and total page numbers; the other is a pair of latest and oldest positions. A third constructor
 * marks an error. SerializeOut writes the state, both dates, both positions, the pages, the two
 * counts and the two flags in a fixed order, and SerializeIn mirrors that order.
 */
using System;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public abstract class BaseReadResponse : BaseModel
    {
        public LogReaderStates State;
        public DateTime PageLatestDT;
        public DateTime PageOldestDT;
        public int LatestPosition;
        public int OldestPosition;
        /// <summary>
        /// Pages start at 1. Both fields are 16-bit, so the int constructor arguments must lie
        /// between 0 and 65535 to survive the cast.
        /// </summary>
        public ushort CurrentPage = 1;
        public ushort TotalPages = 1;
        public bool Clear;
        public bool AutoAdvance;
        /// <summary>
        /// This class's SerializeOut writes neither Exception nor Log; a subclass has to carry them
        /// if they are needed.
        /// </summary>
        public Exception Exception;
        public int TotalEntryCount;
        public string Log;
        public int FilteredCount;

        public BaseReadResponse() : base()
        { }

        /// <summary>
        /// In the date-window form, both positions stay at 0.
        /// </summary>
        public BaseReadResponse(LogReaderStates state, DateTime pageLatestDT, DateTime pageOldestDT, int currentPage, int totalPages, bool clear, bool autoAdvance, int totalEntryCount, int filteredCount) : this()
        {
            this.State = state;
            this.PageLatestDT = pageLatestDT;
            this.PageOldestDT = pageOldestDT;
            this.CurrentPage = (ushort)currentPage;
            this.TotalPages = (ushort)totalPages;
            this.Clear = clear;
            this.AutoAdvance = autoAdvance;
            this.TotalEntryCount = totalEntryCount;
            this.FilteredCount = filteredCount;
        }

        /// <summary>
        /// In the position form, the dates stay at their default value and both page fields stay at
        /// 1.
        /// </summary>
        public BaseReadResponse(LogReaderStates state, int latestPosition, int oldestPosition, bool clear, bool autoAdvance, int totalEntryCount, int filteredCount) : this()
        {
            this.State = state;
            this.LatestPosition = latestPosition;
            this.OldestPosition = oldestPosition;
            this.Clear = clear;
            this.AutoAdvance = autoAdvance;
            this.TotalEntryCount = totalEntryCount;
            this.FilteredCount = filteredCount;
        }

        /// <summary>
        /// Sets the ERROR state with default dates, zero positions and filtered count, a single
        /// page, Clear on and auto-advance off.
        /// </summary>
        public BaseReadResponse(Exception ex) : this()
        {
            this.Exception = ex;
            this.State = LogReaderStates.ERROR;

            this.PageLatestDT = new DateTime();
            this.PageOldestDT = new DateTime();
            this.LatestPosition = 0;
            this.OldestPosition = 0;
            this.CurrentPage = 1;
            this.TotalPages = 1;
            this.FilteredCount = 0;
            this.Clear = true;
            this.AutoAdvance = false;
        }

        public BaseReadResponse(BinaryReader br) : base(br)
        { }

        /// <summary>
        /// The field order here must match SerializeOut exactly, and the state takes one byte.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            this.State = (LogReaderStates)br.ReadByte();
            this.PageLatestDT = br.ReadDateTime();
            this.PageOldestDT = br.ReadDateTime();
            this.LatestPosition = br.ReadInt32();
            this.OldestPosition = br.ReadInt32();
            this.CurrentPage = br.ReadUInt16();
            this.TotalPages = br.ReadUInt16();
            this.TotalEntryCount = br.ReadInt32();
            this.FilteredCount = br.ReadInt32();
            this.Clear = br.ReadBoolean();
            this.AutoAdvance = br.ReadBoolean();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write((byte)this.State);
            bw.Write(this.PageLatestDT);
            bw.Write(this.PageOldestDT);
            bw.Write(this.LatestPosition);
            bw.Write(this.OldestPosition);
            bw.Write(this.CurrentPage);
            bw.Write(this.TotalPages);
            bw.Write(this.TotalEntryCount);
            bw.Write(this.FilteredCount);
            bw.Write(this.Clear);
            bw.Write(this.AutoAdvance);
        }
    }
}
