using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

using ServerManager.Lib.Data;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;

namespace ServerManager.Lib.Logs.Evt
{
    /// <summary>
    /// A saved event log file (.evt, .evtx) read as a repository: Open reads its entries, oldest
    /// first as the file holds them, and the queries run over them. The file is read-only, so
    /// writing, notes, flags and deleting throw NotSupportedException.
    /// </summary>
    public abstract class BaseEventLogFileParser : IRepositoryEventLog
    {
        private const string READ_ONLY = "An event log file is read-only.";

        protected readonly string fileName;
        protected string logType;

        private List<CBEventLogEntry> all;
        private List<CBEventLogEntry> entries;
        private int position;

        protected BaseEventLogFileParser(string fileName, string logType)
        {
            this.fileName = fileName;
            this.logType = logType;
        }

        /// <summary>
        /// All entries of the file in the order they are stored.
        /// </summary>
        protected abstract List<CBEventLogEntry> ReadEntries();

        /// <summary>
        /// The computer that wrote the first entry, or null for an empty file.
        /// </summary>
        public string GetFirstHost()
        {
            List<CBEventLogEntry> list = AllEntries();
            return list.Count > 0 ? list[0].Host : null;
        }

        #region IRepositoryLog

        public string Host
        {
            get { return GetFirstHost(); }
        }

        public void Open()
        {
            entries = AllEntries();
            position = 0;
        }

        public void Open(DateTime oldestDT, DateTime latestDT)
        {
            entries = AllEntries().Where(e => e.DateTime >= oldestDT && e.DateTime <= latestDT).ToList();
            position = 0;
        }

        public DateTime GetOldestDateTime()
        {
            List<CBEventLogEntry> list = AllEntries();
            return list.Count > 0 ? list.Min(e => e.DateTime) : default(DateTime);
        }

        public void Close()
        {
            entries = null;
            position = 0;
        }

        public void SetNotes(BaseEntry e) { throw new NotSupportedException(READ_ONLY); }
        public void SetFlag(BaseEntry e) { throw new NotSupportedException(READ_ONLY); }

        public string GetConnectionInformation()
        {
            return fileName;
        }

        public string FullName
        {
            get { return fileName; }
        }

        public void Delete() { throw new NotSupportedException(READ_ONLY); }
        public void StartSession() { throw new NotSupportedException(READ_ONLY); }
        public void CommitSession(ref bool cancel) { throw new NotSupportedException(READ_ONLY); }
        public void StartArchiveSession(DateTime latestDT) { throw new NotSupportedException(READ_ONLY); }
        public void CommitArchiveSession() { throw new NotSupportedException(READ_ONLY); }
        public void CloseSession() { throw new NotSupportedException(READ_ONLY); }
        public int Truncate(FilterCfg filterCfg, DateTime minD) { throw new NotSupportedException(READ_ONLY); }
        public void Delete(int id) { throw new NotSupportedException(READ_ONLY); }
        public void WriteToSession(CBEventLogEntry e) { throw new NotSupportedException(READ_ONLY); }

        public string DataProviderName
        {
            get { return null; }
        }

        public string Log
        {
            get { return logType; }
        }

        public string DisplaySize
        {
            get { return BinarySize.Format((ulong)new FileInfo(fileName).Length); }
        }

        public DataProviderCfg DataProviderCfg { get; set; }

        #endregion

        #region IRepositoryEventLog

        /// <summary>
        /// The next entry since Open, or null at the end (or when the parser is not open).
        /// </summary>
        public CBEventLogEntry GetNext()
        {
            if (entries == null || position >= entries.Count)
                return null;
            return entries[position++];
        }

        public CBEventLogEntry GetLastEntry()
        {
            return AllEntries().OrderBy(e => e.DateTime).LastOrDefault();
        }

        /// <summary>
        /// The entries written at the latest time, or null for an empty file.
        /// </summary>
        public List<CBEventLogEntry> GetLastEntries()
        {
            CBEventLogEntry last = GetLastEntry();
            if (last == null)
                return null;
            return AllEntries().Where(e => e.DateTime == last.DateTime).ToList();
        }

        public EventLogSummary GetSummary()
        {
            List<CBEventLogEntry> list = AllEntries();
            EventLogSummary s = new EventLogSummary();
            if (list.Count > 0)
            {
                s.OldestDT = list.Min(e => e.DateTime);
                s.LatestDT = list.Max(e => e.DateTime);
            }
            s.NumberOfEntries = (uint)list.Count;
            s.Size[0] = (ulong)new FileInfo(fileName).Length;
            return s;
        }

        public int GetEntryCount()
        {
            return AllEntries().Count;
        }

        public EventLogLevelSummary GetLevelSummary()
        {
            EventLogLevelSummary s = new EventLogLevelSummary();
            foreach (CBEventLogEntry e in AllEntries())
            {
                switch (e.Level)
                {
                    case EventLogEntryType.Error: s.Error++; break;
                    case EventLogEntryType.Warning: s.Warning++; break;
                    case EventLogEntryType.SuccessAudit: s.AuditSuccess++; break;
                    case EventLogEntryType.FailureAudit: s.AuditFailure++; break;
                    default: s.Info++; break;
                }
            }
            return s;
        }

        /// <summary>
        /// The most frequent source and event id pairs in the range, most frequent first.
        /// </summary>
        public List<SourceIdentifier> GetTopEvents(DateTime oldestDT, DateTime latestDT, ushort maxResults)
        {
            Dictionary<string, SourceIdentifier> identifiers = new Dictionary<string, SourceIdentifier>();
            foreach (CBEventLogEntry e in InRange(oldestDT, latestDT))
            {
                string key = e.Source + "\\" + e.EventIdentifier.ToString();
                SourceIdentifier si;
                if (!identifiers.TryGetValue(key, out si))
                {
                    si = new SourceIdentifier(e);
                    identifiers.Add(key, si);
                }
                si.Count++;
            }
            return identifiers.Values.OrderByDescending(i => i.Count).Take(maxResults).ToList();
        }

        public List<CBEventLogEntry> GetEntries(List<int> eventIds, DateTime oldestDT, DateTime latestDT)
        {
            return InRange(oldestDT, latestDT).Where(e => eventIds.Contains(e.EventId)).ToList();
        }

        public List<CBEventLogEntry> GetEntries(EventLogEntryType types, List<int> eventIds, DateTime oldestDT, DateTime latestDT)
        {
            return InRange(oldestDT, latestDT).Where(e => (e.Level & types) != 0 && eventIds.Contains(e.EventId)).ToList();
        }

        public string RepositoryHost
        {
            get { return Host; }
        }

        /// <summary>
        /// Event log files hold their records oldest first.
        /// </summary>
        public bool IsAscending
        {
            get { return true; }
        }

        /// <summary>
        /// Up to maxCount entries at or before latestDT in file order; startPosition is the 1-based
        /// position of the first of them and totalCount the number of entries in the file.
        /// </summary>
        public List<CBEventLogEntry> GetRange(DateTime lastestDT, int maxCount, out int startPosition, out int totalCount)
        {
            List<CBEventLogEntry> list = AllEntries();
            List<CBEventLogEntry> retVal = new List<CBEventLogEntry>();
            startPosition = list.Count + 1;
            for (int i = 0; i < list.Count && retVal.Count < maxCount; i++)
            {
                if (list[i].DateTime <= lastestDT)
                {
                    if (retVal.Count == 0)
                        startPosition = i + 1;
                    retVal.Add(list[i]);
                }
            }
            totalCount = list.Count;
            return retVal;
        }

        public List<CBEventLogEntry> GetRange(int startPosition, int maxCount, out int totalCount)
        {
            List<CBEventLogEntry> list = AllEntries();
            totalCount = list.Count;
            return list.Skip(Math.Max(startPosition, 1) - 1).Take(maxCount).ToList();
        }

        #endregion

        /// <summary>
        /// The file is read once; later queries use what was read.
        /// </summary>
        private List<CBEventLogEntry> AllEntries()
        {
            if (all == null)
                all = ReadEntries();
            return all;
        }

        private IEnumerable<CBEventLogEntry> InRange(DateTime oldestDT, DateTime latestDT)
        {
            return AllEntries().Where(e => e.DateTime >= oldestDT && e.DateTime <= latestDT);
        }
    }
}
