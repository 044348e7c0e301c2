/*
 * Holds the paging state of a log view as public fields: page size, the positions and timestamps
 * that bound the current page, the page type, the counts and the current page number. All of it is
 * stored in a single version 0 binary layout.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class PageCollectionModel : BaseModel
    {
        private const byte VERSION_0 = 0;

        #region public fields
        public string Name;
        public int PageSize;
        public int PageLatestPosition;
        public int PageOldestPosition;
        public DateTime? PageLatestDT;
        public DateTime? PageOldestDT;
        public LogViewerPageTypes PageType;
        public int FilteredCount;
        public int TotalEntryCount;
        /// <summary>
        /// CurrentPage and TotalPages start at 1, so a new model describes one page. The other ints
        /// start at zero and the timestamps at null.
        /// </summary>
        public int CurrentPage = 1;
        public int TotalPages = 1;
        #endregion public fields

        #region construction and initialization
        public PageCollectionModel() : base()
        {
        }

        public PageCollectionModel(BinaryReader br) : base(br)
        {
        }
        #endregion construction and initialization

        #region abstract override implementation
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if ((version < VERSION_0) || (version > VERSION_0))
            {
                throw new VersionException(this, version);
            }

            Name = br.ReadString();
            PageSize = br.ReadInt32();
            PageLatestPosition = br.ReadInt32();
            PageOldestPosition = br.ReadInt32();
            // The two timestamps are nullable, so a page with no known latest or oldest time is
            // read back as null.
            PageLatestDT = br.ReadNullableDateTime();
            PageOldestDT = br.ReadNullableDateTime();
            // PageType is stored as one byte, so its enum values must fit in 0–255.
            PageType = (LogViewerPageTypes)br.ReadByte();
            // The stream order differs from the declaration order: CurrentPage and TotalPages come
            // before FilteredCount and TotalEntryCount. SerializeOut must keep the same sequence.
            CurrentPage = br.ReadInt32();
            TotalPages = br.ReadInt32();
            FilteredCount = br.ReadInt32();
            TotalEntryCount = br.ReadInt32();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.WriteString(Name);
            bw.Write(PageSize);
            bw.Write(PageLatestPosition);
            bw.Write(PageOldestPosition);
            bw.Write(PageLatestDT);
            bw.Write(PageOldestDT);
            bw.Write((byte)PageType);
            bw.Write(CurrentPage);
            bw.Write(TotalPages);
            bw.Write(FilteredCount);
            bw.Write(TotalEntryCount);
        }
        #endregion abstract override implementation
    }
}
