/*
 * Repository read result typed to TextLogEntry. The constructors forward page position, counts,
 * flags and items, or an exception, to the generic base, and the only added behavior is the entry
 * factory.
 */
using System;
using System.Collections.Generic;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	// used when reading log entries from a repository
	public class TextLogRepositoryReadResponse : BaseLogRepositoryReadResponse<TextLogEntry>
	{
    public TextLogRepositoryReadResponse()
      : base()
    {
    }

    public TextLogRepositoryReadResponse(
      LogReaderStates state,
      DateTime pageLatestDT, 
      DateTime pageOldestDT, 
      int currentPage, 
      int totalPages,
      bool clear,
      bool autoAdvance,
      int totalEntryCount,
      int filteredCount,
      List<TextLogEntry> items) 
        : base(state, pageLatestDT, pageOldestDT, currentPage, totalPages, clear, autoAdvance, totalEntryCount, filteredCount, items)
    {
    }

    public TextLogRepositoryReadResponse(
      LogReaderStates state, 
      int latestPosition, 
      int oldestPosition, 
      bool clear,
      bool autoAdvance,
      int totalEntryCount,
      int filteredCount, 
      List<TextLogEntry> items) 
        : base(state, latestPosition, oldestPosition, clear, autoAdvance, totalEntryCount, filteredCount, items)
    {
    }

    public TextLogRepositoryReadResponse(Exception ex)
      : base(ex)
    {
    }

    /// <summary>
    /// New entries come from the parameterless constructor, which sets the current format version
    /// so deserialized entries read their base fields too.
    /// </summary>
    protected override TextLogEntry CreateLogEntry()
    {
      return new TextLogEntry();
    }
	}
}
