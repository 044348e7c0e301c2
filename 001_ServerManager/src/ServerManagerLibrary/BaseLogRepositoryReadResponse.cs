/*
 * Extends the paged read response with the list of entries read. After the base paging fields it
 * streams an exception flag and message, then an item count, then each entry. Derived classes
 * supply CreateLogEntry so that SerializeIn can build the concrete entry type before filling it
 * from the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public abstract class BaseLogRepositoryReadResponse<T> : BaseReadResponse where T : BaseEntry
    {
        public List<T> Items;

        protected BaseLogRepositoryReadResponse() : base()
        { }

        public BaseLogRepositoryReadResponse(LogReaderStates state, DateTime pageLatestDT, DateTime pageOldestDT, int currentPage, int totalPages, bool clear, bool autoAdvance, int totalEntryCount, int filteredCount, List<T> items) : this(state, pageLatestDT, pageOldestDT, currentPage, totalPages, clear, autoAdvance, totalEntryCount, filteredCount)
        {
            this.Items = items;
        }

        public BaseLogRepositoryReadResponse(LogReaderStates state, DateTime pageLatestDT, DateTime pageOldestDT, int currentPage, int totalPages, bool clear, bool autoAdvance, int totalEntryCount, int filteredCount) : base(state, pageLatestDT, pageOldestDT, currentPage, totalPages, clear, autoAdvance, totalEntryCount, filteredCount)
        { }

        public BaseLogRepositoryReadResponse(LogReaderStates state, int latestPosition, int oldestPosition, bool clear, bool autoAdvance, int totalEntryCount, int filteredCount, List<T> items) : this(state, latestPosition, oldestPosition, clear, autoAdvance, totalEntryCount, filteredCount)
        {
            this.Items = items;
        }
        public BaseLogRepositoryReadResponse(LogReaderStates state, int latestPosition, int oldestPosition, bool clear, bool autoAdvance, int totalEntryCount, int filteredCount) : base(state, latestPosition, oldestPosition, clear, autoAdvance, totalEntryCount, filteredCount)
        { }

        public BaseLogRepositoryReadResponse(Exception ex) : base(ex)
        { }

        public BaseLogRepositoryReadResponse(BinaryReader br) : base(br)
        { }

        /// <summary>
        /// Must return a fresh entry whose Version matches the one the writer used, because
        /// BaseEntry.SerializeIn branches on it.
        /// </summary>
        protected abstract T CreateLogEntry();

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            // Only the message crosses the stream, so the rebuilt exception is a plain Exception
            // carrying the original text.
            bool exceptionPresent = br.ReadBoolean();
            if (exceptionPresent)
            {
                this.Exception = new Exception(br.ReadString());
            }
            int itemsCount = br.ReadInt32();
            // With a zero count, Items stays null rather than becoming an empty list.
            if (itemsCount > 0)
            {
                this.Items = new List<T>();
                for (int i = 1; i <= itemsCount; i++)
                {
                    T item = this.CreateLogEntry();
                    item.SerializeIn(br);
                    // Positions are 1-based. An entry streamed without an Id takes its position as
                    // Id, and Index always takes the position; e.g. Ids 0, 42, 0 come back as 1,
                    // 42, 3 with Index 1, 2, 3.
                    if (item.Id == 0)
                    {
                        item.Id = i;
                    }
                    item.Index = i;
                    this.Items.Add(item);
                }
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            if (this.Exception == null)
            {
                bw.Write(false);
            }
            else
            {
                bw.Write(true);
                bw.Write(this.Exception.Message);
            }
            // A null list writes a count of zero, matching the reader, which leaves Items null on
            // zero.
            if (this.Items == null)
            {
                bw.Write(0);
                return;
            }
            bw.Write(this.Items.Count);
            foreach (T item in this.Items)
            {
                item.SerializeOut(bw);
            }
        }
    }
}
