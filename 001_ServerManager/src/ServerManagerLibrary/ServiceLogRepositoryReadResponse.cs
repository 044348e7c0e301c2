/*
 * Carries one page of service log entries back from a repository read, or the exception that ended
 * the read, by passing everything to the generic base response.
 */
using System;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class ServiceLogRepositoryReadResponse : BaseLogRepositoryReadResponse<ServiceLogEntry>
    {
        public ServiceLogRepositoryReadResponse() : base() { }

        public ServiceLogRepositoryReadResponse(LogReaderStates state, DateTime pageLatestDT,
            DateTime pageOldestDT, int currentPage, int totalPages, bool clear, bool autoAdvance, int totalEntryCount, int filteredCount,
            List<ServiceLogEntry> items) :
            base(state, pageLatestDT, pageOldestDT, currentPage, totalPages, clear, autoAdvance, totalEntryCount, filteredCount, items) { }

        /// <summary>
        /// Position-based paging: the page is bounded by its latest and oldest positions rather
        /// than by dates and page numbers.
        /// </summary>
        public ServiceLogRepositoryReadResponse(LogReaderStates state, int latestPosition,
            int oldestPosition, bool clear, bool autoAdvance, int totalEntryCount, int filteredCount,
            List<ServiceLogEntry> items) :
            base(state, latestPosition, oldestPosition, clear, autoAdvance, totalEntryCount, filteredCount, items) { }

        public ServiceLogRepositoryReadResponse(Exception ex)
            : base(ex)
        {

        }

        /// <summary>
        /// Creates empty ServiceLogEntry instances through the parameterless constructor, whose
        /// fields stay at their defaults until SerializeIn fills them.
        /// </summary>
        protected override ServiceLogEntry CreateLogEntry() => new ServiceLogEntry();
    }
}
