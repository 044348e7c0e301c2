/*
 * Stores a host's syslog entries in a single binary file: a header of version byte, encoding byte
 * and host string, followed by serialized entries in append order. Writes
 * (StartSession/CommitSession, Append) and rewrites (Truncate, SetNotes) hold a named system mutex
 * built from the provider id and host. That mutex is counted so this instance releases only what
 * it acquired. Reads go through the base Open and GetNext, which skips entries older than oldestDT
 * and stops at the first entry newer than latestDT. Counts, summaries and ranges are all built by
 * scanning from the start. Changes that alter the file's length copy every entry to a temp file
 * and move it over the original, while SetFlag patches one byte in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using ServerManager.Lib.Data;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.LogRepository.FileSystem
{
    public class FileSystemSyslogRepository : BaseFileSystemRepositoryLog, IRepositorySyslog, IRepositoryLog
    {
        private Dats dats;
        /// <summary>
        /// Provider id, used in the mutex name and in the key strings. Constructors that take a
        /// path leave it at zero.
        /// </summary>
        private uint id;
        private const string FILE_SYSTEM_SYSLOG_REP_MUTEX_PREFIX = "Global\\CBLMSysRep_";
        private SLFVersion version;
        /// <summary>
        /// Created only through Initialize. Instances built from a path have no mutex, so for them
        /// WaitForMutex and ReleaseMutex do nothing.
        /// </summary>
        private Mutex m;
        /// <summary>
        /// Counts this instance's acquisitions. ReleaseMutex acts only while the count is positive,
        /// so a second release after a commit is ignored.
        /// </summary>
        private int mutexRefCount;

        public FileSystemSyslogRepository(string host, FileSystemDataProviderCfg cfg)
        {
            Initialize(host, cfg);
        }

        public FileSystemSyslogRepository(string host, FileSystemDataProviderCfg cfg, string auxiliary)
        {
            // When set, GetNext uses the SyslogEntry constructor that takes this value, and
            // DataProviderName returns it.
            this.auxiliary = auxiliary;
            Initialize(host, cfg);
        }

        /// <summary>
        /// Builds a repository over an explicit file. The encoding stays UTF-8 until a file read
        /// replaces it.
        /// </summary>
        public FileSystemSyslogRepository(Dats dats, string fullPath)
            : base(fullPath)
        {
            this.dats = dats;
        }

        public FileSystemSyslogRepository(Dats dats, string host, string fullPath)
            : this(dats,fullPath)
        {
            this.host = host;
        }

        /// <summary>
        /// Takes Dats from the other repository's provider config and copies its host.
        /// </summary>
        public FileSystemSyslogRepository(IRepositorySyslog repLog, string fullPath)
            : this(repLog.DataProviderCfg.Dats, fullPath)
        {
            host = repLog.Host;
        }

        private void Initialize(string host, FileSystemDataProviderCfg cfg)
        {
            dats = cfg.DataProviderCfg.Dats;
            id = cfg.DataProviderCfg.Id;
            this.host = host;

            // This encoding goes into the header of new files. For existing files,
            // ReadVersionAndEncoding replaces it with the file's own setting.
            encoding = (!cfg.Unicode) ? System.Text.Encoding.UTF8 : System.Text.Encoding.Unicode;

            fileName = this.host.Replace(".", "_") + ".slf";
            directory = cfg.Path;
            if (directory.EndsWith("\\"))
            {
                fullPath = directory + fileName;
            }
            else
            {
                fullPath = directory + "\\" + fileName;
            }

            // Runs last because the mutex name needs both id and host.
            CreateMutex();
        }

        public string RepositoryHost
        {
            // For example, id 3 and host "web1" give "3\web1".
            get { return String.Format("{0}\\{1}", id, host); }
        }

        public string FullName
        {
            get { return String.Format("{0}\\Syslog", host); }
        }

        public string Log
        {
            get { return "Syslog"; }
        }

        public string PropertiesDocumentKey
        {
            get { return String.Format("PRL{0}_{1}_Syslog", id, host); }
        }

        public DataProviderCfg DataProviderCfg
        {
            // Looked up again on every get. The setter discards the value.
            get { return dats.DataProvidersDat.GetItem(id); }
            set { }
        }

        public string FullPath
        {
            get { return fullPath; }
        }

        #region Write Session

        /// <summary>
        /// Acquires the mutex and keeps it until CommitSession or CloseSession. It is released here
        /// only if preparing the writer fails. A new file gets a Version_1 header; for an existing
        /// file the version and encoding are read first, so appended entries use the file's
        /// encoding.
        /// </summary>
        public override void StartSession()
        {
            WaitForMutex();

            try
            {
                // Create the file if it doesn't exist, otherwise open and leave off at end
                if (!File.Exists(fullPath))
                {
                    // Create our log files
                    version = SLFVersion.Version_1;

                    bw = CreateLogFile(fullPath, FileMode.Create);

                    // Write header
                    WriteHeader(bw);
                }
                else
                {
                    // Reads only the first two header bytes and closes the read stream before the
                    // append writer opens, because that writer requires FileShare.None.
                    using (stream = CBFile.Open(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        ReadVersionAndEncoding();
                    }

                    bw = CreateLogFile(fullPath, FileMode.Append);
                }
            }
            catch (Exception)
            {
                ReleaseMutex();

                throw;
            }
        }

        /// <summary>
        /// Requires StartSession first, which creates bw.
        /// </summary>
        public void WriteToSession(SyslogEntry e)
        {
            e.SerializeOut(bw);
        }

        /// <summary>
        /// Errors while closing are swallowed so the mutex is always released.
        /// </summary>
        public override void CommitSession(ref bool signalStop)
        {
            try
            {
                bw.Close();
                bw = null;
            }
            catch (Exception) { }

            ReleaseMutex();
        }

        #endregion Write Session

        #region Export Session

        /// <summary>
        /// Creates or overwrites the file at fullPath with a Version_1 header in the current
        /// encoding. No mutex is taken.
        /// </summary>
        public void StartExport()
        {
            bw = CreateTempLogFile(fullPath);

            this.version = SLFVersion.Version_1;
            WriteHeader(bw);
        }

        public void CommitExport()
        {
            bw.Close();
            bw = null;
        }

        #endregion Export Session

        #region Archive Session

        /// <summary>
        /// Holds the mutex for the whole archive read, until CommitArchiveSession or CloseSession
        /// releases it.
        /// </summary>
        public override void StartArchiveSession(DateTime latestDT)
        {
            WaitForMutex();

            try
            {
                base.StartArchiveSession(latestDT);
            }
            catch (Exception)
            {
                ReleaseMutex();

                throw;
            }
        }

        public override void CommitArchiveSession()
        {
            ReleaseMutex();
        }

        #endregion Archive Session

        /// <summary>
        /// Errors while closing are swallowed so the release below always runs. The release does
        /// nothing if the count is already zero.
        /// </summary>
        public override void CloseSession()
        {
            try
            {
                base.CloseSession();
            }
            catch (Exception) { }

            ReleaseMutex();
        }

        /// <summary>
        /// Handles one entry end to end: acquire the mutex, create or append, write, close,
        /// release. The finally block closes the writer and releases the mutex even when the write
        /// fails.
        /// </summary>
        public void Append(SyslogEntry e)
        {
            WaitForMutex();

            try
            {
                // Create the file if it doesn't exist, otherwise open and leave off at end
                if (!File.Exists(fullPath))
                {
                    // Create our log files
                    version = SLFVersion.Version_1;
                    bw = CreateLogFile(fullPath, FileMode.Create);

                    // Write header
                    WriteHeader(bw);
                }
                else
                {
                    using (stream = CBFile.Open(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        ReadVersionAndEncoding();
                    }

                    bw = CreateLogFile(fullPath, FileMode.Append);
                }

                WriteToSession(e);
            }
            finally
            {
                if (bw != null)
                {
                    bw.Close();
                    bw = null;
                }

                ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns null when the file is not open, at end of data, or when the next entry in the
        /// window is newer than latestDT. Every entry read takes the next currentId, skipped ones
        /// included, so an id is the entry's 1-based position in the file. Example: with oldestDT
        /// 10:00 and entries at 09:00, 09:30 and 10:15, the first two are skipped as ids 1 and 2,
        /// and 10:15 is returned with id 3.
        /// </summary>
        public SyslogEntry GetNext()
        {
            if (!opened) return null;

            try
            {
                if (br.BaseStream.Position < br.BaseStream.Length)
                {
                    SyslogEntry entry;

                    if (auxiliary == null)
                    {
                        entry = new SyslogEntry(version, br);
                    }
                    else
                    {
                        entry = new SyslogEntry(auxiliary, version, br);
                    }

                    entry.Id = currentId++;

                    while (entry != null)
                    {
                        if (entry.DateTime.Ticks < oldestDT.Ticks)
                        {
                            // Reaching the end while skipping old entries ends the read.
                            if (br.BaseStream.Position == br.BaseStream.Length) return null;
                            if (auxiliary == null)
                            {
                                entry = new SyslogEntry(version, br);
                            }
                            else
                            {
                                entry = new SyslogEntry(auxiliary, version, br);
                            }

                            entry.Id = currentId++;
                        }
                        else
                        {
                            // No specified latest date so return the entry
                            if (latestDT.Ticks == 0) return entry;

                            if (entry.DateTime.Ticks <= latestDT.Ticks)
                            {
                                return entry;
                            }
                            else
                            {
                                // The scan stops at the first entry past latestDT, so no later
                                // entry is returned by this call.
                                return null;
                            }
                        }
                    }
                }

                return null;
            }
            catch (EndOfStreamException)
            {
                return null;
            }
            catch (Exception e)
            {
                Close();
                throw new Exception(String.Format("{0}\\{1} - Error reading file.  Path: {2}  Error: {3}", host, Log, fullPath, e.Message));
            }
        }

        /// <summary>
        /// Must be called on an open file and scans it to the end. It keeps the last maxCount
        /// entries at or before latestDT, stopping collection at the first later entry.
        /// startPosition is returned as the 1-based position, counted from the end, of the newest
        /// entry returned. Example: with 10 entries, the first 7 not after latestDT and maxCount 3,
        /// the list holds entries 5 to 7. startPosition is 7, then 10 − 7 + 1 = 4, and entry 7 is
        /// indeed fourth from the end.
        /// </summary>
        public List<SyslogEntry> GetRange(DateTime latestDT, int maxCount, out int startPosition, out int totalCount)
        {
            List<SyslogEntry> list = new List<SyslogEntry>();
            SyslogEntry entry = GetNext();

            int index = 0;
            bool beyondLatestDT = false;
            startPosition = 0;

            while (entry != null)
            {
                if (!beyondLatestDT)
                {
                    if (entry.DateTime > latestDT)
                    {
                        beyondLatestDT = true;
                        startPosition = index;
                    }
                    else
                    {
                        list.Add(entry);

                        // Drops the oldest kept entry so that at most maxCount remain.
                        if (list.Count > maxCount)
                        {
                            list.RemoveAt(0);
                        }
                    }
                }

                index++;
                entry = GetNext();
            }

            totalCount = index;

            // If no entry passed latestDT, the last entry is the newest returned, which is
            // position 1 from the end.
            if (!beyondLatestDT) startPosition = totalCount;

            startPosition = totalCount - startPosition + 1;

            if (list.Count == 0)
            {
                // With nothing returned, the position points one past the oldest entry.
                startPosition = totalCount + 1;
            }

            return list;
        }

        /// <summary>
        /// Must be called on an open file. The first pass counts entries; count starts at 1, so the
        /// total is count − 1. Reopening rewinds the file and resets ids, while the stored date
        /// window stays. startPosition is the 1-based position from the end of the newest entry
        /// wanted, matching the other GetRange. Example: total 10, startPosition 4, maxCount 3
        /// gives 10 − 3 − 3 = 4, so entries 5 to 7 are returned.
        /// </summary>
        public List<SyslogEntry> GetRange(int startPosition, int maxCount, out int totalCount)
        {
            List<SyslogEntry> list = new List<SyslogEntry>();
            SyslogEntry entry = GetNext();

            int count = 1;
            while (entry != null)
            {
                count++;
                entry = GetNext();
            }
            totalCount = count - 1;

            Close();
            Open();

            startPosition--;
            startPosition = totalCount - startPosition - maxCount;
            count = 1;
            entry = GetNext();

            while (entry != null)
            {
                // A negative computed start means collection begins at the first entry and still
                // stops after maxCount.
                if (count > startPosition)
                {
                    list.Add(entry);
                    if (list.Count == maxCount) return list;
                }

                count++;
                entry = GetNext();
            }

            return list;
        }

        /// <summary>
        /// Returns null for a missing file. Otherwise it walks every entry the stored window allows
        /// and keeps the last non-null one.
        /// </summary>
        public SyslogEntry GetLastEntry()
        {
            if (!File.Exists(fullPath)) return null;

            SyslogEntry last = null;
            Open();
            try
            {
                last = GetNext();
                SyslogEntry tmp;

                while (last != null)
                {
                    tmp = GetNext();
                    if (tmp == null)
                        break;

                    last = tmp;

                }
            }
            finally
            {
                Close();
            }

            return last;
        }

        public SyslogSummary GetSummary()
        {
            SyslogSummary summary = new SyslogSummary();

            Open();
            try
            {
                SyslogEntry entry = GetNext();
                int entryCount = 0;
                while (entry != null)
                {
                    if (entryCount == 0)
                    {
                        // Oldest and latest are taken from the first and last entries the scan
                        // returns, not from comparing dates.
                        summary.OldestDT = entry.DateTime;
                    }
                    summary.LatestDT = entry.DateTime;
                    entryCount++;

                    entry = GetNext();
                }

                summary.NumberOfEntries = (uint)entryCount;
                FileInfo fi = new FileInfo(fullPath);
                // Records the file's full length on disk, header included.
                summary.Size[(int)SyslogSummarySize.TableSize] = (ulong)fi.Length;

                return summary;
            }
            finally
            {
                Close();
            }
        }

        public int GetEntryCount()
        {
            Open();
            try
            {
                SyslogEntry entry = GetNext();
                int entryCount = 0;

                while (entry != null)
                {
                    entryCount++;
                    entry = GetNext();
                }

                return entryCount;
            }
            finally
            {
                Close();
            }
        }

        public SyslogFacilitySummary GetFacilitySummary()
        {
            SyslogFacilitySummary summary = new SyslogFacilitySummary();

            Open();
            try
            {
                SyslogEntry entry = GetNext();

                while (entry != null)
                {
                    // Facilities without a case here are not counted.
                    switch (entry.Facility)
                    {
                        case Facility.Kern:
                            summary.Kern++;
                            break;
                        case Facility.User:
                            summary.User++;
                            break;
                        case Facility.Mail:
                            summary.Mail++;
                            break;
                        case Facility.Daemon:
                            summary.Daemon++;
                            break;
                        case Facility.Auth:
                            summary.Auth++;
                            break;
                        case Facility.Syslog:
                            summary.Syslog++;
                            break;
                        case Facility.Lpr:
                            summary.Lpr++;
                            break;
                        case Facility.News:
                            summary.News++;
                            break;
                        case Facility.Uucp:
                            summary.Uucp++;
                            break;
                        case Facility.Clock:
                            summary.Clock++;
                            break;
                        case Facility.Auth10:
                            summary.Auth10++;
                            break;
                        case Facility.Ftp:
                            summary.Ftp++;
                            break;
                        case Facility.Ntp:
                            summary.Ntp++;
                            break;
                        case Facility.Auth13:
                            summary.Auth13++;
                            break;
                        case Facility.Auth14:
                            summary.Auth14++;
                            break;
                        case Facility.Clock15:
                            summary.Clock15++;
                            break;
                        case Facility.Local0:
                            summary.Local0++;
                            break;
                        case Facility.Local1:
                            summary.Local1++;
                            break;
                        case Facility.Local2:
                            summary.Local2++;
                            break;
                        case Facility.Local3:
                            summary.Local3++;
                            break;
                        case Facility.Local4:
                            summary.Local4++;
                            break;
                        case Facility.Local5:
                            summary.Local5++;
                            break;
                        case Facility.Local6:
                            summary.Local6++;
                            break;
                        case Facility.Local7:
                            summary.Local7++;
                            break;
                    }
                    entry = GetNext();
                }
            }
            finally
            {
                Close();
            }
            return summary;
        }

        public SyslogPrioritySummary GetPrioritySummary()
        {
            SyslogPrioritySummary summary = new SyslogPrioritySummary();

            Open();
            try
            {
                SyslogEntry entry = GetNext();

                while (entry != null)
                {
                    // Only the eight listed priorities are counted; any other value is skipped.
                    switch (entry.Priority)
                    {
                        case Priority.Debug:
                            summary.Debug++;
                            break;
                        case Priority.Info:
                            summary.Info++;
                            break;
                        case Priority.Notice:
                            summary.Notice++;
                            break;
                        case Priority.Warning:
                            summary.Warning++;
                            break;
                        case Priority.Error:
                            summary.Error++;
                            break;
                        case Priority.Critical:
                            summary.Crit++;
                            break;
                        case Priority.Alert:
                            summary.Alert++;
                            break;
                        case Priority.Emergency:
                            summary.Emerg++;
                            break;
                    }
                    entry = GetNext();
                }
            }
            finally
            {
                Close();
            }
            return summary;
        }

        /// <summary>
        /// Clears both window bounds, and they stay cleared for later Open calls. Returns a
        /// DateTime with zero ticks when the file is missing or has no entries.
        /// </summary>
        public DateTime GetOldestDateTime()
        {
            long ticks = 0;
            DateTime dtLatest = new DateTime(0);
            DateTime dtOldest = new DateTime(0);
            Open(dtOldest, dtLatest);
            try
            {
                SyslogEntry entry = GetNext();
                if (entry != null)
                {
                    dtOldest = entry.DateTime;
                    ticks = dtOldest.Ticks;
                }

                dtOldest = new DateTime(ticks);
            }
            finally
            {
                Close();
            }
            return dtOldest;
        }

        /// <summary>
        /// Holds the mutex for the whole rewrite. Delete acquires it again; a Mutex can be
        /// re-entered by its owning thread, and the count keeps the releases paired.
        /// </summary>
        public int Truncate(FilterCfg filterCfg, DateTime minDT)
        {
            WaitForMutex();

            try
            {
                Int64 deletedCount = 0;

                BinaryWriter bw = null;
                string tmpFilename = null;
                try
                {
                    Int64 oldestTicks = GetOldestDateTime().Ticks;
                    // If even the oldest entry is newer than minDT, there is nothing to remove.
                    if (oldestTicks > minDT.Ticks) return 0; // Nothing to truncate
                    // Zero ticks means a missing or empty file, so the file is deleted.
                    if (oldestTicks == 0)
                    {
                        Delete();
                        return 0;
                    }

                    tmpFilename = Path.GetTempFileName();
                    bw = CreateTempLogFile(tmpFilename);

                    // The header uses the version and encoding that GetOldestDateTime's Open just
                    // read from the file.
                    WriteHeader(bw);

                    // Both window bounds are zero at this point, so the rewrite sees every entry.
                    Open();
                    try
                    {
                        SyslogEntry entry = GetNext();
                        while (entry != null)
                        {
                            // Drops entries at or before minDT when there is no filter or the
                            // filter matches. Every other entry is copied to the temp file.
                            if (entry.DateTime.Ticks <= minDT.Ticks)
                            {
                                if ((filterCfg == null) || (filterCfg.BaseCfg.IsMatch(entry)))
                                {
                                    deletedCount++;
                                    entry = GetNext();
                                    continue;
                                }
                            }

                            entry.SerializeOut(bw);
                            entry = GetNext();
                        }
                    }
                    finally
                    {
                        Close();
                        if (bw != null)
                        {
                            bw.Close();
                            bw = null;
                        }
                    }

                    Move(tmpFilename, fullPath);
                    // Cleared so the outer cleanup no longer names the temp file that was just
                    // moved into place.
                    tmpFilename = null;
                }
                finally
                {
                    if (bw != null)
                    {
                        bw.Close();
                    }
                    Close();
                    CBFile.Delete(tmpFilename);
                }

                // The count is kept as Int64 while counting and narrowed to int on return.
                return (int)deletedCount;
            }
            finally
            {
                ReleaseMutex();
            }
        }

        public void Delete(int id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Copies every entry to a temp file under the mutex. Only the first entry that Equals
        /// updateEntry and has an Id at least updateEntry.Id gets the new Notes. The source stays
        /// open ReadWrite with FileShare.Read while it is copied.
        /// </summary>
        public void SetNotes(BaseEntry updateEntry)
        {
            WaitForMutex();

            try
            {
                bool updated = false;
                string tmpFilename = null;

                try
                {
                    using (stream = CBFile.Open(fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                    {
                        ReadVersionAndEncoding();

                        using (br = new BinaryReader(stream, encoding))
                        {
                            ReadHeader();

                            tmpFilename = Path.GetTempFileName();
                            using (FileStream tmpStream = new FileStream(tmpFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                            {
                                using (BinaryWriter bw = new BinaryWriter(tmpStream, encoding))
                                {
                                    WriteHeader(bw);

                                    SyslogEntry oldEntry = GetNext();
                                    while (oldEntry != null)
                                    {
                                        if ((!updated) && (oldEntry.Equals(updateEntry)) && (oldEntry.Id >= updateEntry.Id))
                                        {
                                            oldEntry.Notes = updateEntry.Notes;

                                            updated = true;
                                        }

                                        oldEntry.SerializeOut(bw);
                                        oldEntry = GetNext();
                                    }
                                }
                            }
                        }
                    }
                    // Checked after every using block has closed, so the temp file is complete
                    // before Move. If nothing matched, the finally block deletes the temp file and
                    // the original is left unchanged.
                    if (!updated)
                    {
                        throw new Exception("Unable to save notes.  The entry may have been removed from the repository or moved to the archive.");
                    }

                    Move(tmpFilename, fullPath);
                    tmpFilename = null;
                }
                finally
                {
                    CBFile.Delete(tmpFilename);
                    Close();
                }
            }
            finally
            {
                ReleaseMutex();
            }
        }

        /// <summary>
        /// Takes no mutex. After GetNext returns the matching entry, UpdateFlag overwrites the last
        /// byte the reader consumed for that entry, in place.
        /// </summary>
        public void SetFlag(BaseEntry updateEntry)
        {
            try
            {
                using (stream = CBFile.Open(fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    ReadVersionAndEncoding();

                    using (br = new BinaryReader(stream, encoding))
                    {
                        ReadHeader();

                        SyslogEntry oldEntry = GetNext();
                        while (oldEntry != null)
                        {
                            if ((oldEntry.Equals(updateEntry)) && (oldEntry.Id >= updateEntry.Id))
                            {
                                UpdateFlag(updateEntry);
                                return;
                            }

                            oldEntry = GetNext();
                        }
                    }
                }
                // Reached only when the scan ends without a match.
                throw new Exception("Unable to save flag.  The entry may have been removed from the repository or moved to the archive.");
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Must be called at position 0. The first byte is the version, and anything newer than
        /// Version_1 is refused. The second byte selects Unicode when it equals 1 and UTF-8 for any
        /// other value.
        /// </summary>
        protected override void ReadVersionAndEncoding()
        {
            this.version = (SLFVersion)(byte)stream.ReadByte();
            if (this.version > SLFVersion.Version_1)
            {
                throw new Exception("Invalid version.");
            }
            encoding = (stream.ReadByte() == 1) ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8;
        }

        protected override void ReadHeader()
        {
            // Replaces the configured host with the file's host in upper case. Resetting currentId
            // restarts ids at 1 on every open.
            host = br.ReadString().ToUpper();
            currentId = 1;
            opened = true;
        }

        /// <summary>
        /// Writes the layout that ReadVersionAndEncoding and ReadHeader expect: version byte,
        /// encoding byte (1 for Unicode, otherwise 0), then the host string.
        /// </summary>
        private void WriteHeader(BinaryWriter bw)
        {
            // Write version
            bw.Write((byte)version);

            // Writer Encoding
            bw.Write((byte)((encoding == System.Text.Encoding.Unicode) ? 1 : 0));

            // Write host name
            bw.WriteString(host);
        }

        private void CreateMutex()
        {
            // The "Global\" prefix places the mutex in the machine-wide namespace, so every
            // process sharing id and host uses the same lock. Names longer than 260 characters are
            // cut to 260.
            string fullMutexName = String.Format("{0}{1}_{2}", FILE_SYSTEM_SYSLOG_REP_MUTEX_PREFIX, id, host);
            if (fullMutexName.Length > 260) fullMutexName = fullMutexName.Substring(0, 260);

            bool createdNew = false;
            // Created without initial ownership; it is acquired only through WaitForMutex.
            m = new Mutex(false, fullMutexName, out createdNew);
        }

        protected override void WaitForMutex()
        {
            try
            {
                if (m != null)
                {
                    // Blocks with no timeout until the mutex is free.
                    m.WaitOne();
                    mutexRefCount++;
                }
            }
            catch (System.Threading.AbandonedMutexException ex)
            {
                // An abandoned mutex is still acquired by this thread.
                mutexRefCount++;
                Logger.Log(Priority.Warning, String.Format("[File System Syslog Repository] {0}\r\nStacktrace:\r\n{1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Mutex ownership belongs to a thread, so this must run on the same thread that acquired
        /// it.
        /// </summary>
        protected override void ReleaseMutex()
        {
            if ((m != null) && (mutexRefCount > 0))
            {
                m.ReleaseMutex();
                mutexRefCount--;
            }
        }
    }
}
