/*
 * Carries a log reader's paging request: reader state, whether pages count days or entries, target
 * page, size per page, auto-advance and an optional start date. It streams these fields in a fixed
 * order, and AddKvps turns the same values into labeled pairs that ToString renders as one line.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace ServerManagerLibrary
{
    public abstract class BaseLogReaderParams : BaseModel
    {
        public LogReaderStates State;
        public int MoveToPage;
        public int XPerPage;
        public bool AutoAdvance;
        public DateTime? StartDate;
        public LogViewerPageTypes PageType;

        protected BaseLogReaderParams() : base()
        { }

        /// <summary>
        /// A null autoAdvance becomes false.
        /// </summary>
        protected BaseLogReaderParams(LogReaderStates state, LogViewerPageTypes pageType, int moveToPage, int xPerPage, bool? autoAdvance, DateTime? startDate) : this()
        {
            this.State = state;
            this.PageType = pageType;
            this.MoveToPage = moveToPage;
            this.XPerPage = xPerPage;
            this.AutoAdvance = autoAdvance.GetValueOrDefault();
            this.StartDate = startDate;
        }

        protected BaseLogReaderParams(BinaryReader br) : base(br)
        { }

        /// <summary>
        /// Reads fields in exactly the order SerializeOut writes them. The state and page type take
        /// one byte each, so their values must fit in a byte. The base class is neither read nor
        /// written here, so the stream holds only these six fields.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            this.State = (LogReaderStates)br.ReadByte();
            this.PageType = (LogViewerPageTypes)br.ReadByte();
            this.MoveToPage = br.ReadInt32();
            this.XPerPage = br.ReadInt32();
            this.AutoAdvance = br.ReadBoolean();
            this.StartDate = br.ReadNullableDateTime();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write((byte)this.State);
            bw.Write((byte)this.PageType);
            bw.Write(this.MoveToPage);
            bw.Write(this.XPerPage);
            bw.Write(this.AutoAdvance);
            bw.Write(this.StartDate);
        }

        public override string ToString()
        {
            Dictionary<string, object> kvps = new Dictionary<string, object>();
            return this.AddKvps(kvps).ToLine();
        }

        /// <summary>
        /// Uses Dictionary.Add, so the passed dictionary must not already hold these labels or an
        /// exception is thrown. The per-page size is labeled according to page type, and any other
        /// page type leaves it out; e.g. Entries with XPerPage 50 adds the entries-per-page label
        /// with 50.
        /// </summary>
        public Dictionary<string, object> AddKvps(Dictionary<string, object> kvps)
        {
            if (this.StartDate != null)
            {
                kvps.Add(Resources.DATE, this.StartDate);
            }
            kvps.Add(Resources.PAGE, this.MoveToPage);
            switch (this.PageType)
            {
                case LogViewerPageTypes.Days:
                    kvps.Add(Resources.DAYS_PER_PAGE_TITLE, this.XPerPage);
                    break;
                case LogViewerPageTypes.Entries:
                    kvps.Add(Resources.ENTRIES_PER_PAGE_TITLE, this.XPerPage);
                    break;
            }
            return kvps;
        }
    }
}
