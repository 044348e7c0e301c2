/*
 * Stores one host's text log as a single binary file and supports appends, sequential and paged
 * reads, truncation and edits to single entries. Writes go through StartSession, WriteToSession
 * and CommitSession, or through Append. Each of these holds a machine-wide named mutex, built from
 * the provider id and log name, so separate processes do not write the same file at once, and each
 * WaitForMutex is paired with a ReleaseMutex. Reads use the base class's Open and Close around
 * GetNext, which walks entries in file order, numbers them from 1 and applies the
 * oldestDT/latestDT window. Truncate and SetNotes copy the file into a temp file with the changes
 * applied and then move it over the original.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Logs.TextLogs.Entries;
using System.Text;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.FileSystem;

namespace ServerManager.Lib.LogRepository.FileSystem
{
    /// <summary>
    /// Text-log repository backed by the file system; the header layout is written by WriteHeader
    /// and read back by ReadVersionAndEncoding and ReadHeader.
    /// </summary>
    public class FileSystemTextLogRepository : BaseFileSystemRepositoryLog, IRepositoryTextLog, IRepositoryLog
    {
        private Dats _dats;
        private uint _id;
        private string _log;
        /// <summary>
        /// Format version of the file, set when a new file is created or when an existing header is
        /// read.
        /// </summary>
        private TLFVersion _version;
        /// <summary>
        /// Set once the header of an existing file has been read, so later sessions on the same
        /// instance skip re-reading it.
        /// </summary>
        private bool _encodingIsValid;
        /// <summary>
        /// Named cross-process lock; it stays null for instances built from Dats and a file name,
        /// and then WaitForMutex and ReleaseMutex do nothing.
        /// </summary>
        private System.Threading.Mutex _m;
        /// <summary>
        /// Counts acquisitions made by this instance so that ReleaseMutex only releases when this
        /// instance actually holds the mutex.
        /// </summary>
        private int _mutexRefCount;

        #region public methods

        /// <summary>
        /// Builds the repository for a host and log from the provider configuration, computing its
        /// path and creating its mutex.
        /// </summary>
        public FileSystemTextLogRepository(string host, string log,
                                           FileSystemDataProviderCfg cfg)
        {
            Initialize(host, log, cfg);
        }

        /// <summary>
        /// Same as the first constructor, but stores auxiliary so that GetNext builds entries with
        /// it.
        /// </summary>
        public FileSystemTextLogRepository(string host, string log,
                                           FileSystemDataProviderCfg cfg,
                                           string auxiliary
          )
        {
            this.auxiliary = auxiliary;
            Initialize(host, log, cfg);
        }



        /// <summary>
        /// Wraps an existing file by name without computing a path or creating a mutex, so the
        /// mutex-guarded methods run unlocked.
        /// </summary>
        public FileSystemTextLogRepository(Dats dats, string fileName)
            : base(fileName)
        {
            _dats = dats;
        }

        /// <summary>
        /// Copies host and log name from another repository so that FullName and Log match it.
        /// </summary>
        public FileSystemTextLogRepository(IRepositoryTextLog repLog, string fileName)
            : this(repLog.DataProviderCfg.Dats, fileName)
        {
            host = repLog.Host;
            _log = repLog.Log;
        }


        private void Initialize(string host, string log,
                                FileSystemDataProviderCfg cfg)
        {
            _dats = cfg.DataProviderCfg.Dats;
            _id = cfg.DataProviderCfg.Id;
            this.host = host;
            _log = log;

            // Chooses UTF-16 or UTF-8 for the strings of a newly created file; for an existing
            // file, ReadVersionAndEncoding later replaces this with the encoding stored in its
            // header.
            encoding = cfg.Unicode ? Encoding.Unicode : Encoding.UTF8;
            directory = cfg.Path;

            RepositoryTextLogContainersDat tlcDat = new RepositoryTextLogContainersDat(directory);
            // The container record for this directory supplies the file name for the host and log
            // pair; Delete later removes that same record.
            fileName = tlcDat.CreateFileName(host, log);

            // Joins directory and file name with exactly one backslash; for example "D:\\logs" and
            // "D:\\logs\\" both give "D:\\logs\\" followed by the file name.
            if (directory.EndsWith("\\"))
                fullPath = directory + fileName;
            else
                fullPath = directory + "\\" + fileName;

            CreateMutex();
        }
        /// <summary>
        /// Host and raw log name joined by a backslash.
        /// </summary>
        public string FullName { get { return String.Format("{0}\\{1}", host, _log);  } }

        /// <summary>
        /// Only the last path segment of the log name.
        /// </summary>
        public string Log { get { return new FileInfo(_log).Name; } }

        public DataProviderCfg DataProviderCfg
        {
            // Looked up again from the data-provider table on each read; the setter ignores the
            // value it is given.
            get { return _dats.DataProvidersDat.GetItem(_id); }
            set { }
        }

        public string FullPath { get { return fullPath; } }


        /// <summary>
        /// Takes the mutex and keeps it until CommitSession or CloseSession releases it. If opening
        /// the file fails, the mutex is released before the exception is rethrown, so it is not
        /// left held.
        /// </summary>
        public override void StartSession()
        {
            WaitForMutex();
            try
            {
                // A new file gets a header first, so every file starts with its version, encoding
                // flag and host.
                if (!System.IO.File.Exists(fullPath))
                {
                    _version = TLFVersion.Version_1;
                    bw = CreateLogFile(fullPath, FileMode.Create);
                    WriteHeader(bw);

                    _encodingIsValid = true;
                }
                else
                {
                    // For an existing file, the header is read before the append writer is opened,
                    // so new entries use the encoding the file already has.
                    if (!_encodingIsValid)
                    {
                        using (stream = CBFile.Open(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            ReadVersionAndEncoding();
                            _encodingIsValid = true;
                        }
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
        /// Only valid between StartSession and CommitSession, while bw is open.
        /// </summary>
        public void WriteToSession(Logs.TextLogs.Entries.TextLogEntry e)
        {
            e.SerializeOut(bw);
        }

        /// <summary>
        /// Errors from closing the writer are ignored so that the mutex is still released.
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

        /// <summary>
        /// Takes the mutex for the archive session; it is released on failure here, or later in
        /// CommitArchiveSession or CloseSession.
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

        /// <summary>
        /// Base close errors are swallowed so that ReleaseMutex always runs.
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
        /// Runs a complete write session for one entry: it takes the mutex, creates or opens the
        /// file as StartSession does, writes the entry, and in finally closes the writer and
        /// releases the mutex whether or not the write succeeded.
        /// </summary>
        public void Append(Logs.TextLogs.Entries.TextLogEntry e)
        {
            WaitForMutex();
            try
            {
                if (!System.IO.File.Exists(fullPath))
                {
                    _version = TLFVersion.Version_1;
                    bw = CreateLogFile(fullPath, FileMode.Create);
                    WriteHeader(bw);
                    _encodingIsValid = true;
                }
                else
                {
                    if (!_encodingIsValid)
                    {
                        using (stream = CBFile.Open(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            ReadVersionAndEncoding();
                            _encodingIsValid = true;
                        }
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
        /// Removes this file's record from the container data in the directory before the base
        /// class deletes the file itself.
        /// </summary>
        public override void Delete()
        {
            RepositoryTextLogContainersDat tlcDat = new RepositoryTextLogContainersDat(directory);
            tlcDat.RemoveItem(fileName);

            base.Delete();
        }


        /// <summary>
        /// Returns the next entry inside the time window, or null when the repository is not open,
        /// at end of file, or past latestDT. Entries older than oldestDT are read and skipped, but
        /// they still take an Id, so an Id always equals the entry's 1-based position in the file.
        /// A latestDT of 0 ticks means no upper bound.
        /// </summary>
        public TextLogEntry GetNext()
        {
            if (opened == false)
                return null;

            try
            {
                if (br.BaseStream.Position < br.BaseStream.Length)
                {
                    TextLogEntry entry;
                    
                    if (auxiliary == null)
                        entry = new TextLogEntry(this, _version, br);
                    else
                      entry = new TextLogEntry(this, auxiliary, _version, br);
                    
                    entry.Id = currentId;
                    currentId++;

                    while (entry != null)
                    {
                        if (entry.DateTime.Ticks < oldestDT.Ticks)
                        {
                          if (auxiliary==null)
                            entry = new TextLogEntry(this, _version, br);
                          else
                            entry = new TextLogEntry(this, auxiliary, _version, br);

                            entry.Id = currentId;
                            currentId++;
                        }
                        else
                        {
                            if (latestDT.Ticks == 0)
                            {
                                return entry;
                            }
                            else if (entry.DateTime.Ticks <= latestDT.Ticks)
                            {
                                return entry;
                            }
                            else
                            {
                                // The first entry newer than latestDT ends the read, since later
                                // entries are not examined.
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
                // Any other read error closes the repository and rethrows with the host and path
                // in the message.
                Close();
                throw new Exception(String.Format("{0}\\{1} - Error reading file.  Path: {2}  Error: {3}",
                                                  this.host, "TextLog", this.FullPath, e.Message));
            }
        }



        /// <summary>
        /// Reads the whole open file and keeps a sliding window of at most maxCount entries up to
        /// the first one later than the latestDT parameter; this parameter is separate from the
        /// latestDT field that GetNext filters on. The caller must have opened the repository,
        /// otherwise GetNext returns null at once.
        /// </summary>
        public List<TextLogEntry> GetRange(DateTime latestDT, int maxCount, out int startPosition, out int totalCount)
        {

            List<TextLogEntry> list = new List<TextLogEntry>();

            TextLogEntry e = GetNext();

            int rowCount = 0;
            bool found = false;
            startPosition = 0;

            while (e != null)
            {
                if (found == false)
                {
                    if (e.DateTime > latestDT)
                    {
                        found = true;
                        startPosition = rowCount;
                    }
                    else
                    {
                        list.Add(e);
                        // Adding the (maxCount+1)th entry drops the oldest one, so the list ends
                        // with the last maxCount qualifying entries.
                        if (list.Count > maxCount)
                            list.RemoveAt(0);
                    }
                }
                rowCount++;
                e = GetNext();
            }

            totalCount = rowCount;
            // Converts to a 1-based position counted from the end. For example, with 10 rows where
            // the first later entry is at index 7, this gives 10-7+1=4. If no entry is later than
            // latestDT, startPosition stays 0 and the result is 11.
            startPosition = totalCount - startPosition + 1;

            // With no qualifying entries, the position points one past the oldest row.
            if (list.Count == 0)
                startPosition = totalCount + 1;

            return list;
        }


        /// <summary>
        /// startPosition is 1-based from the newest entry. The method first counts every entry,
        /// then reopens and returns up to maxCount consecutive entries ending at that position. The
        /// caller must have the repository open.
        /// </summary>
        public List<TextLogEntry> GetRange(int startPosition, int maxCount, out int totalCount)
        {
            List<TextLogEntry> list = new List<TextLogEntry>();

            TextLogEntry e = GetNext();
            int rowCount = 1;

            while (e != null)
            {
                rowCount++;
                e = GetNext();
            }


            // rowCount began at 1, so subtracting 1 gives the number of entries read.
            totalCount = rowCount - 1;
            // Close and Open restart reading from the first entry for the second pass.
            Close();
            Open();

            startPosition = startPosition - 1;
            // Sets the row to skip up to. With 100 entries, position 1 and maxCount 20, this gives
            // 100-0-20=80, so rows 81 to 100 are returned; position 21 gives 60, so rows 61 to 80
            // are returned. A negative result starts from row 1.
            startPosition = totalCount - startPosition - maxCount;

            e = GetNext();
            rowCount = 1;

            while (e != null)
            {
                if (rowCount > startPosition)
                {
                    list.Add(e);
                    if (list.Count == maxCount)
                        return list;
                }

                rowCount++;
                e = GetNext();
            }

            return list;
        }

        /// <summary>
        /// Opens the file, reads to the end, keeps the last entry it read, and always closes.
        /// Returns null for a file with no entries.
        /// </summary>
        public TextLogEntry GetLastEntry()
        {
            if (!File.Exists(fullPath))
                throw new FileNotFoundException("File not found.", fullPath);

            TextLogEntry entry = null;
            Open();

            try
            {
                entry = GetNext();

                TextLogEntry tmp;

                while (entry != null)
                {
                    tmp = GetNext();
                    if (tmp == null)
                        return entry;
                    entry = tmp;
                }
            }
            finally
            {
                Close();
            }

            return entry;
        }

        public DateTime GetOldestDateTime()
        {
            DateTime oldestDt = new DateTime(0);
            // Zero for both bounds means nothing is skipped and there is no upper limit.
            Open(oldestDt, new DateTime(0));

            try
            {
                long ticks = 0;
                TextLogEntry e = GetNext();
                if (e != null)
                {
                    oldestDt = e.DateTime;
                    ticks = oldestDt.Ticks;
                }
                // Returns DateTime with 0 ticks when the file has no entries; Truncate relies on
                // this to recognise an empty log.
                oldestDt = new DateTime(ticks);
            }
            finally
            {
                Close();
            }
            return oldestDt;
        }

        /// <summary>
        /// Hides the base GetSummary. It counts entries in one pass, records the first and last
        /// timestamps, and stores the file size in bytes in Size[0].
        /// </summary>
        public new TextLogSummary GetSummary()
        {
            TextLogSummary summary = new TextLogSummary();

            Open();

            try
            {

                int rowCount = 0;
                TextLogEntry e = GetNext();
                while (e != null)
                {
                    if (rowCount == 0)
                        summary.OldestDT = e.DateTime;

                    summary.LatestDT = e.DateTime;
                    rowCount++;
                    e = GetNext();
                }
                summary.NumberOfEntries = (UInt32)rowCount;

                FileInfo finfo = new FileInfo(fullPath);
                summary.Size[0] = (UInt64)finfo.Length;

                return summary;
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Counts entries by reading the whole file inside the open window.
        /// </summary>
        public int GetEntryCount()
        {
            int nOfRows = 0;

            Open();
            try
            {
                TextLogEntry e = GetNext();

                while (e != null)
                {
                    nOfRows++;
                    e = GetNext();
                }
            }
            finally
            {
                Close();
            }

            return nOfRows;
        }

        /// <summary>
        /// Under the mutex, rewrites the log without entries at or before minDT that match
        /// filterCfg, or without all such entries when filterCfg is null, and returns how many were
        /// dropped.
        /// </summary>
        public int Truncate(FilterCfg filterCfg, DateTime minDT)
        {
            WaitForMutex();
            try
            {
                int count = 0;
                BinaryWriter bw = null;
                string tmpFilename = null;
                try
                {
                    long ticks = GetOldestDateTime().Ticks;
                    // The oldest entry is newer than the cutoff, so there is nothing to remove.
                    if (ticks > minDT.Ticks)
                        return 0;

                    // Zero ticks means the log has no entries, so the file and its container
                    // record are deleted.
                    if (ticks == 0)
                    {
                        Delete();
                        return 0;
                    }

                    tmpFilename = Path.GetTempFileName();
                    // The temp file gets the same header, so it can replace the original directly.
                    bw = CreateTempLogFile(tmpFilename);
                    WriteHeader(bw);

                    Open();
                    try
                    {
                        TextLogEntry e = GetNext();
                        while (e != null)
                        {
                            //need to truncate
                            if (e.DateTime.Ticks <= minDT.Ticks)
                                if (filterCfg == null || filterCfg.BaseCfg.IsMatch(e))
                                {
                                    count++;
                                    e = GetNext();
                                    continue;
                                }

                            e.SerializeOut(bw);
                            e = GetNext();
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

                    // The original is replaced only after the copy succeeds; clearing tmpFilename
                    // keeps the finally block from deleting the moved file.
                    Move(tmpFilename, fullPath);
                    tmpFilename = null;
                }
                finally
                {
                    if (bw != null)
                        bw.Close();
                    Close();
                    // On a failure before the move, the partial temp file is deleted.
                    CBFile.Delete(tmpFilename);
                }
                return count;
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
        /// Under the mutex, copies every entry into a temp file, applies updateEntry's notes to the
        /// first entry that compares equal and has an Id at or above updateEntry.Id, then moves the
        /// temp file over the original.
        /// </summary>
        public void SetNotes(Logs.Entries.BaseEntry updateEntry)
        {
            WaitForMutex();
            string tmpFilename = null;
            try
            {
                try
                {
                    bool matchFound = false;
                    #region open input file
                    using (stream = CBFile.Open(fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                    {
                        // Reads the version and encoding bytes first, so the reader and the temp
                        // writer use the file's own encoding.
                        ReadVersionAndEncoding();
                        using (br = new BinaryReader(stream, encoding))
                        {
                            ReadHeader();

                            tmpFilename = Path.GetTempFileName();

                            #region open output file
                            // This local stream is the temp output; the field stream remains the
                            // input that br reads.
                            using (FileStream stream = new FileStream(tmpFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                            {
                                using (BinaryWriter bw = new BinaryWriter(stream, encoding))
                                {
                                    WriteHeader(bw);

                                    TextLogEntry le = GetNext();

                                    while (le != null)
                                    {
                                        // matchFound ensures that only the first matching entry is
                                        // changed, even if later entries also compare equal.
                                        if (!matchFound &&
                                             le.Equals(updateEntry) &&
                                             le.Id >= updateEntry.Id)
                                        {
                                            le.Notes = updateEntry.Notes;
                                            matchFound = true;
                                        }
                                        le.SerializeOut(bw);
                                        le = GetNext();
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                    #endregion

                    // Throwing here leaves tmpFilename set, so the outer finally deletes the temp
                    // file and the original stays unchanged.
                    if (matchFound == false)
                        throw new Exception("Unable to save notes.  The entry may have been removed from the repository or moved to the archive.");

                    Move(tmpFilename, fullPath);
                    tmpFilename = null;
                }
                finally
                {
                    Close();
                }

            }
            finally
            {
                CBFile.Delete(tmpFilename);
                Close();
                ReleaseMutex();
            }
        }

        /// <summary>
        /// Finds the first entry that compares equal to updateEntry with an Id at or above its Id,
        /// then calls UpdateFlag while the stream is still open and positioned just past that
        /// entry. Throws if no entry matches.
        /// </summary>
        public void SetFlag(Logs.Entries.BaseEntry updateEntry)
        {
            try
            {
                using (stream = CBFile.Open(fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    ReadVersionAndEncoding();
                    using (br = new BinaryReader(stream, encoding))
                    {
                        ReadHeader();

                        TextLogEntry le = GetNext();

                        while (le != null)
                        {
                            if (le.Equals(updateEntry) && le.Id >= updateEntry.Id)
                            {
                                UpdateFlag(updateEntry);
                                return;
                            }
                            le = GetNext();
                        }

                        throw new Exception("Unable to save flag.  The entry may have been removed from the repository or moved to the archive.");
                    }
                }
            }
            finally
            {
                Close();
            }
        }

        #endregion

        #region overriden private methods

        /// <summary>
        /// The first header byte is the version, and any value above 0 is rejected. The second byte
        /// is the encoding flag: 1 means UTF-16 and any other value means UTF-8.
        /// </summary>
        protected override void ReadVersionAndEncoding()
        {
            _version = (TLFVersion)(byte)(stream.ReadByte());
            if ((byte)_version > 0)
                throw new Exception("Invalid version.");

            encoding = (stream.ReadByte() == 1 ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Reads the host string, which follows the two header bytes, stores it upper-cased, and
        /// resets numbering so the first entry gets Id 1.
        /// </summary>
        protected override void ReadHeader()
        {
            host = br.ReadString().ToUpper();
            currentId=1;
            opened = true;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Header layout: a version byte, an encoding byte (1 for UTF-16, 0 otherwise), then the
        /// host as a length-prefixed BinaryWriter string.
        /// </summary>
        private void WriteHeader(BinaryWriter bw)
        {
            bw.Write((byte)_version);
            bw.Write((byte)((encoding == Encoding.Unicode) ? 1 : 0));
            bw.Write(host);
        }
        #endregion

        #region mutex support methods
        private void CreateMutex()
        {
            string tmp = _log;

            // Backslashes in the log name become underscores, because a mutex name may contain a
            // backslash only in its namespace prefix.
            if (tmp.Contains("\\"))
                tmp = tmp.Replace('\\', '_');

            // The Global prefix makes the mutex visible across all sessions on the machine, so
            // every process using the same provider id and log name shares one lock.
            string mutexKey = string.Format("Global\\CBLMTxtRep_{0}_{1}", _id, tmp);

            // Keeps the name within 260 characters, the length limit for named kernel objects.
            if (mutexKey.Length > 260)
                mutexKey = mutexKey.Substring(0, 260);

            bool createdNew;
            _m = new System.Threading.Mutex(false, mutexKey, out createdNew);
        }

        protected override void WaitForMutex()
        {
            try
            {
                if (_m != null)
                {
                    // Blocks with no timeout until the lock is free.
                    _m.WaitOne();
                    _mutexRefCount++;
                }

            }
            catch (System.Threading.AbandonedMutexException e)
            {
                _mutexRefCount++;
                Logger.Log(ServerManager.Lib.Logging.Priority.Error, string.Format("[File System Event Log Repository] {0}\r\nStacktrace:\r\n{1}", e.Message, e.StackTrace));
            }
        }
        /// <summary>
        /// Releases only when this instance holds the lock, so an extra call, such as Truncate's
        /// nested Delete or a CloseSession after a failed start, does nothing.
        /// </summary>
        protected override void ReleaseMutex()
        {
            if (_m != null)
                if (_mutexRefCount > 0)
                {
                    _m.ReleaseMutex();
                    _mutexRefCount--;
                }
        }
        #endregion

    }
}
