/*
 * Syslog form of IRepositoryLog. Append adds one SyslogEntry directly, while WriteToSession writes
 * within a session. The remaining members read entries, facility and priority summaries, and pages
 * of entries by date or by start position, with totals returned in out parameters.
 */
using System;
using System.Collections.Generic;

using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.Syslogs.Entries;

namespace ServerManager.Lib.LogRepository
{
    public interface IRepositorySyslog : IRepositoryLog
    {
        void Append(SyslogEntry e);

        SyslogEntry GetNext();

        SyslogEntry GetLastEntry();

        SyslogSummary GetSummary();

        int  GetEntryCount();

        SyslogFacilitySummary GetFacilitySummary();

        SyslogPrioritySummary GetPrioritySummary();

        void WriteToSession(SyslogEntry e);

        string RepositoryHost { get; }

        List<SyslogEntry> GetRange(
            DateTime lastestDT, 
            int maxCount, 
            out int startPosition, 
            out int totalCount);
        
        List<SyslogEntry> GetRange(
            int startPosition, 
            int maxCount, 
            out int totalCount);

        // used by repository indexer to facilitate record recovery
        string PropertiesDocumentKey { get; }
    }
}
