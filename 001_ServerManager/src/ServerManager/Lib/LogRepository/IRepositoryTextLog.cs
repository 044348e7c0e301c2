/*
 * Text log form of IRepositoryLog. Append adds one TextLogEntry and WriteToSession writes within a
 * session; reads give the next or last entry, a summary, a count, or a page by date or start
 * position, with totals in out parameters.
 */
using System;
using System.Collections.Generic;

using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Logs.TextLogs.Entries;


namespace ServerManager.Lib.LogRepository
{
    public interface IRepositoryTextLog : IRepositoryLog
    {
        void Append(TextLogEntry e);

        TextLogEntry GetNext();

        TextLogEntry GetLastEntry();

        TextLogSummary GetSummary();

        int  GetEntryCount();

        void WriteToSession(TextLogEntry e);

        List<TextLogEntry> GetRange(
            DateTime lastestDT, 
            int maxCount, 
            out int startPosition, 
            out int totalCount);
        
        List<TextLogEntry> GetRange(
            int startPosition, 
            int maxCount, 
            out int totalCount); 
    }
}
