/*
 * Summarizes a log table: the entry time range, entry count, data and index sizes, and table name.
 * Add folds another summary into this one so several tables can be totalled. The binary format
 * reads three versions and always writes the newest. ToDataTable turns the summary into labelled
 * key/value rows for display, with a computed day span and daily average.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class TableMetaDataModel : BaseModel
    {
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        public DateTime? OldestDT;
        public DateTime? LatestDT;

        public uint NumberOfEntries;
        public ulong DataSize;
        public ulong IndexSize;

        public string Table;

        public TableMetaDataModel()
        {
        }

        /// <summary>
        /// Merging keeps the later LatestDT and the earlier OldestDT and sums the counters. While
        /// this side has no date, it takes the other's value as is, even null or zero-tick; once it
        /// has a date, null and zero-tick dates from the other side are ignored.
        /// </summary>
        public void Add(TableMetaDataModel ss)
        {
            // setting a time clock offline can cause these dates to be bogus
            if (this.LatestDT == null)
            {
                this.LatestDT = ss.LatestDT;
            }
            else if (ss.LatestDT != null && ss.LatestDT.Value.Ticks > 0 && this.LatestDT < ss.LatestDT)
            {
                this.LatestDT = ss.LatestDT;
            }

            if (this.OldestDT == null)
            {
                this.OldestDT = ss.OldestDT;
            }
            else if (ss.OldestDT != null && ss.OldestDT.Value.Ticks > 0 && this.OldestDT > ss.OldestDT)
            {
                this.OldestDT = ss.OldestDT;
            }

            this.NumberOfEntries += ss.NumberOfEntries;
            this.DataSize += ss.DataSize;
            IndexSize += ss.IndexSize;
        }

        #region ISerializable Implementations

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            var version = br.ReadByte();

            // Versions 0 to 2 are accepted: version 0 stores dates as plain ticks and has no table
            // name, version 1 adds the name, and version 2 makes both dates nullable.
            if (version < VERSION_0 || version > VERSION_2)
                throw new VersionException(this, version);

            if (version > VERSION_1)
            {
                // dates can be null
                this.LatestDT = br.ReadNullableDateTime();
                this.OldestDT = br.ReadNullableDateTime();
            }
            else
            {
                // dates cannot be null
                this.LatestDT = new DateTime(br.ReadInt64());
                this.OldestDT = new DateTime(br.ReadInt64());
            }

            this.NumberOfEntries = br.ReadUInt32();
            this.DataSize = br.ReadUInt64();
            this.IndexSize = br.ReadUInt64();

            // Version 0 carries no table name, so Table stays null.
            if (version > VERSION_0)
            {
                this.Table = br.ReadString();
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // version
            bw.Write(VERSION_2);

            bw.Write(this.LatestDT);
            bw.Write(this.OldestDT);

            bw.Write(this.NumberOfEntries);
            bw.Write(this.DataSize);
            bw.Write(this.IndexSize);

            bw.WriteString(Table);
        }

        #endregion

        public DataTableEx ToDataTable()
        {
            Dictionary<string, object> kvps = new Dictionary<string, object>();

            kvps.Add(Resources.TABLE, this.Table);

            kvps.Add(Resources.META_DATA_LAST_ENTRY_TIME, this.LatestDT?.ToString() ?? Resources.NA);
            kvps.Add(Resources.META_DATA_OLDEST_ENTRY_TIME, this.OldestDT?.ToString() ?? Resources.NA);

            if (this.OldestDT != null && this.LatestDT != null)
            {
                // Whole days between the dates, plus one: latest 2.5 days after oldest gives
                // (int)2.5 = 2, so 3 days; 300 entries then average 100 a day.
                int days = (int)new TimeSpan(this.LatestDT.Value.Ticks - this.OldestDT.Value.Ticks).TotalDays + 1;

                kvps.Add(Resources.DAYS, days);
                kvps.Add(Resources.COUNT, this.NumberOfEntries.ToIntegerString());

                // days is 0 or below only when LatestDT comes before OldestDT by at least one full
                // day; the average is then 0, which avoids dividing by zero.
                int counti = days > 0 ? (int)this.NumberOfEntries / days : 0;

                kvps.Add(Resources.DAILY_AVERAGE, counti.ToIntegerString());
            }
            else
            {
                kvps.Add(Resources.COUNT, this.NumberOfEntries.ToIntegerString());
            }

            // Size rows appear only for nonzero sizes.
            if (this.DataSize > 0)
                kvps.Add(Resources.META_DATA_DATA_SIZE, this.DataSize.ToFileSystemString());

            if (this.IndexSize > 0)
                kvps.Add(Resources.META_DATA_INDEX_SIZE, this.IndexSize.ToFileSystemString());

            return kvps.ToDataTable(Resources.MENU_ITEM_DATA_PROPERTIES);
        }
    }

    // used when reading log entries from a table
    public class TableReadResponse : BaseReadResponse
    {
        /// <summary>
        /// The page of entries as a table; it stays null when the read carried an exception or no
        /// table was set.
        /// </summary>
        public DataTableEx DataTable;

        public TableReadResponse()
        {
        }

        public TableReadResponse(LogReaderStates state, DateTime pageLatestDT, DateTime pageOldestDT, int currentPage, int totalPages, 
          bool clear, bool autoAdvance, int totalEntryCount, int filteredCount) : base(state, pageLatestDT, pageOldestDT, 
            currentPage, totalPages, clear, autoAdvance, totalEntryCount, filteredCount)
        {
        }

        public TableReadResponse(LogReaderStates state, int latestPosition, int oldestPosition, bool clear, bool autoAdvance, 
          int totalEntryCount, int filteredCount) : base(state, latestPosition, oldestPosition, clear, autoAdvance, totalEntryCount, filteredCount)
        {
        }

        public TableReadResponse(Exception ex)
          : base(ex)
        {
        }

        public TableReadResponse(BinaryReader br) : base(br)
        {
        }

        #region Serialization Implemntations

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // After the base fields comes an error flag. If it is set, the exception message
            // follows; otherwise a table-present flag and the table follow. Only the message is
            // carried, so the rebuilt exception is a plain Exception.
            bool hasError = br.ReadBoolean();

            if (hasError)
            {
                this.Exception = new Exception(br.ReadString());
            }
            else
            {
                bool hasTable = br.ReadBoolean();

                if (hasTable)
                {
                    this.DataTable = new DataTableEx(br);
                }
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            if (this.Exception == null)
            {
                bw.Write(false);

                // The flag order mirrors SerializeIn, and the table is written only when present.
                if (this.DataTable == null)
                {
                    bw.Write(false);
                }
                else
                {
                    bw.Write(true);

                    this.DataTable.SerializeOut(bw);
                }
            }
            else
            {
                bw.Write(true);

                bw.Write(this.Exception.Message);
            }
        }

        #endregion
    }
}
