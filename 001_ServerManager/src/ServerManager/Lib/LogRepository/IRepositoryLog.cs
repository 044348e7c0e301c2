/*
 * Base contract for one stored log. It opens the log whole or for a date window, reads the oldest
 * time, flags or annotates entries, deletes the log or one entry by int id, and truncates with a
 * FilterCfg and a minimum date. Writes go through plain or archive sessions.
 */
using System;

using ServerManager.Lib.Data;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.Entries;

namespace ServerManager.Lib.LogRepository
{
    public interface IRepositoryLog
    {
        string Host { get; }
        
        void Open();
        
        void Open(DateTime oldestDT, DateTime latestDT);

        DateTime GetOldestDateTime();

        void Close();

        void SetNotes(BaseEntry e);
        
        void SetFlag(BaseEntry e);

        string GetConnectionInformation();

        string FullName { get; }

        void Delete(); 
        
        void StartSession();
        
        /// <summary>
        /// cancel is passed by ref, so the implementation can read the caller's flag and change it.
        /// </summary>
        void CommitSession(ref bool cancel);
        
        void StartArchiveSession(DateTime latestDT);
        
        void CommitArchiveSession();
        
        void CloseSession();   
        
        // This method deletes all entries that occur before the minD parameter.
        int Truncate(FilterCfg filterCfg, DateTime minD);

        string DataProviderName { get; }
        
        string Log { get; }

        string DisplaySize { get; }

        DataProviderCfg DataProviderCfg { get; set; }
        void Delete(int id);
    }
}
