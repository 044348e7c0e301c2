/*
 * Carries one page of hash-check entries back from a repository read, or the exception that ended
 * the read, by passing everything to the generic base response.
 */
using System;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class HashCheckRepositoryReadResponse : BaseLogRepositoryReadResponse<HashCheckEntry>
    {
        public HashCheckRepositoryReadResponse() : base() { }

        /// <summary>
        /// Date-based paging: the page is bounded by its latest and oldest dates and numbered out
        /// of a total page count.
        /// </summary>
        public HashCheckRepositoryReadResponse(LogReaderStates state, DateTime pageLatestDT,
            DateTime pageOldestDT, int currentPage, int totalPages, bool clear, bool autoAdvance, int totalEntryCount, int filteredCount,
            List<HashCheckEntry> items) :
            base(state, pageLatestDT, pageOldestDT, currentPage, totalPages, clear, autoAdvance, totalEntryCount, filteredCount, items) { }

        /// <summary>
        /// Position-based paging: the page is bounded by its latest and oldest positions instead of
        /// by dates and page numbers.
        /// </summary>
        public HashCheckRepositoryReadResponse(LogReaderStates state, int latestPosition,
            int oldestPosition, bool clear, bool autoAdvance, int totalEntryCount, int filteredCount,
            List<HashCheckEntry> items) :
            base(state, latestPosition, oldestPosition, clear, autoAdvance, totalEntryCount, filteredCount, items) { }

        public HashCheckRepositoryReadResponse(Exception ex)
            : base(ex)
        {

        }

        /// <summary>
        /// Creates entries with the parameterless constructor, so until SerializeIn fills them
        /// their Log is null and their Host falls back to the base value.
        /// </summary>
        protected override HashCheckEntry CreateLogEntry() => new HashCheckEntry();
    }
}
