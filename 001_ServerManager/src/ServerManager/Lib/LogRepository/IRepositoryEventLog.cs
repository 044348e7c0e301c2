/*
 * Event log form of IRepositoryLog. GetNext steps through entries; summaries and counts describe
 * the log, and GetTopEvents and GetEntries filter by event id, entry type and a date window.
 * WriteToSession adds an entry within the base interface's session.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;


namespace ServerManager.Lib.LogRepository
{
    public interface IRepositoryEventLog : IRepositoryLog
    {
        CBEventLogEntry GetNext();

        CBEventLogEntry GetLastEntry();

        List<CBEventLogEntry> GetLastEntries();

        EventLogSummary GetSummary();

        int  GetEntryCount();

        EventLogLevelSummary GetLevelSummary();

        List<SourceIdentifier> GetTopEvents(DateTime oldestDT, DateTime latestDT, ushort maxResults);

        List<CBEventLogEntry> GetEntries(List<int> eventIds, DateTime oldestDT, DateTime latestDT);

        List<CBEventLogEntry> GetEntries(EventLogEntryType types, List<int> eventIds, DateTime oldestDT, DateTime latestDT);

        void WriteToSession(CBEventLogEntry e);

        string RepositoryHost { get; }

        bool IsAscending { get; }

        /// <summary>
        /// Pages back from a date; the start position and the total count come back through out
        /// parameters, so callers must supply variables for both.
        /// </summary>
        List<CBEventLogEntry> GetRange(
            DateTime lastestDT, 
            int maxCount, 
            out int startPosition, 
            out int totalCount);
    
        List<CBEventLogEntry> GetRange(
            int startPosition, 
            int maxCount, 
            out int totalCount);    
    }
}
