/*
 * Keeps the event log entries of one host and log in a binary file on disk, and reads, counts,
 * filters and rewrites that file. Writers build a temp file: StartSession writes the header,
 * WriteToSession adds entries, and CommitSession, under the mutex, adds the file's old entries
 * behind the new ones and moves the temp file over the target. Readers open the file, stream
 * entries through GetNext within the oldestDT/latestDT window, and close it in a finally block.
 * Truncate and SetNotes copy the whole file into a temp file and move it back. A named system
 * mutex, counted per instance, guards the file against other repositories that share it.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Threading;
using ServerManager.Lib.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.LogRepository.FileSystem
{
    public class FileSystemEventLogRepository : BaseFileSystemRepositoryLog, IRepositoryEventLog
    {
        #region Private Members

        /// <summary>
        /// Settings source; DataProviderCfg looks the provider up by id on every get rather than
        /// keeping a copy.
        /// </summary>
        private Dats dats;
        /// <summary>
        /// Provider id, used in RepositoryHost and in the mutex name; the export constructors never
        /// assign it, so there it stays 0.
        /// </summary>
        private uint id;
        private string log;
        /// <summary>
        /// Taken from the file's first byte when reading; set to Version_6 on the StartSession and
        /// StartExport write paths.
        /// </summary>
        private ELFVersion version;
        /// <summary>
        /// When false, WriteToSession drops insertion strings from entries that already carry
        /// message text.
        /// </summary>
        private bool saveEvtColumns;
        /// <summary>
        /// Set only in ReadVersionAndEncoding; true means entries run oldest-first, which GetNext
        /// and every query below use to pick their direction.
        /// </summary>
        private bool isAscending;

        //this mutex is shared by every repository that references the same file
        //
        //we need to be able to determine the number of references when releaseMutex is called
        //we will increment this number when calling waitHandle.waitOne (which means this thread
        //gets a reference to the mutex.  we need this here because mutex.releaseMutex will throw
        //an exception if they haven't called this method at least once
        private Mutex m;
        /// <summary>
        /// Rises by one on each acquire in WaitForMutex and falls by one on each ReleaseMutex; at
        /// zero a release does nothing. The export constructors never call CreateMutex, so m stays
        /// null and waits and releases do nothing.
        /// </summary>
        private int mutexRefCount;

        #endregion 


        #region Constructors

        public FileSystemEventLogRepository(string host, string log, FileSystemDataProviderCfg cfg)
        {
            this.Initialize( host, log, cfg );
        }

        /// <summary>
        /// Must be set before Initialize; when it is non-null, GetNext passes it to every entry it
        /// builds.
        /// </summary>
        public FileSystemEventLogRepository(string host, string log, FileSystemDataProviderCfg cfg, string auxiliary)
        {
            this.auxiliary = auxiliary;
            this.Initialize( host, log, cfg );
        }

        /// <summary>
        /// this constructor is used for exporting the repository
        /// </summary>
        /// <param name="dats"></param>
        /// <param name="fileName"></param>
        public FileSystemEventLogRepository(Dats dats, string fileName)
            : base( fileName )
        {
            // Initialize is not run here, so no mutex is created, id stays 0, and host and log are
            // only filled in by the live-export constructor below.
            this.dats = dats;
            this.saveEvtColumns = dats.DataProvidersDat.EvtExportEnabled;
        }

        /// <summary>
        /// this constructor is used for live export
        /// </summary>
        /// <param name="repLog"></param>
        /// <param name="fileName"></param>
        public FileSystemEventLogRepository(IRepositoryEventLog repLog, string fileName)
            : this( repLog.DataProviderCfg.Dats, fileName )
        {
            // Copied so that WriteHeader in StartExport records the source repository's host and
            // log.
            this.host = repLog.Host;
            this.log = repLog.Log;
        }

        /// <summary>
        /// Builds the file name from the host and log, e.g. host "web01.local", log "App/Ops" in
        /// directory "D:\logs" gives "D:\logs\web01_local_App_Ops.elf".
        /// </summary>
        private void Initialize(string host, string log, FileSystemDataProviderCfg cfg)
        {
            this.dats = cfg.DataProviderCfg.Dats;
            this.id = cfg.DataProviderCfg.Id;

            this.host = host;
            this.log = log;

            // WriteHeader records this choice in the version-6 encoding byte, so readers can
            // restore it.
            this.encoding = ( cfg.Unicode ? Encoding.Unicode : Encoding.UTF8 );
            this.fileName = this.host.Replace( ".", "_" ) + "_" + log.Replace( '/', '_' ) + ".elf";
            this.directory = cfg.Path;

            // Adds a backslash only when the directory lacks one, so "D:\logs\" and "D:\logs" give
            // the same full path.
            if ( this.directory.EndsWith( "\\" ) )
                this.fullPath = this.directory + this.fileName;
            else
                this.fullPath = this.directory + "\\" + this.fileName;

            this.saveEvtColumns = dats.DataProvidersDat.EvtExportEnabled;
            // Must run last, because the mutex name is built from id, host and log.
            this.CreateMutex();
        }

        #endregion 


        #region Properties

        public string RepositoryHost
        {
            get
            {
                // E.g. id 7 and host "web01.local" give "7\web01.local".
                return string.Format( "{0}\\{1}", id, this.host );
            }
        }

        public string FullName
        {
            get
            {
                return string.Format( "{0}\\{1}", this.host, this.log );
            }
        }

        public string Log
        {
            get
            {
                return this.log;
            }
        }

        public bool IsAscending
        {
            get
            {
                return this.isAscending;
            }
        }

        public DataProviderCfg DataProviderCfg
        {
            // The setter discards the value; the config always comes from dats by id.
            get { return this.dats.DataProvidersDat.GetItem( id ); }
            set { }
        }

        public string FullPath
        {
            get { return fullPath; }
        }

        #endregion 


        #region Methods

        #region IRepository Members

        //assumes host and log are set
        //only used to download to temp file
        public override void StartSession()
        {
            // The session header is always version 6, with the current encoding, host and log;
            // entries written before CommitSession precede the file's old entries.
            this.tmpFilename = Path.GetTempFileName();
            this.bw = this.CreateTempLogFile( this.tmpFilename );
            this.version = ELFVersion.Version_6;
            this.WriteHeader( this.bw );
        }

        public void WriteToSession( CBEventLogEntry e )
        {
            // Insertion strings are cleared only when the entry has message text to show without
            // them; entries with no message keep theirs. The entry passed in is changed, not a
            // copy.
            if ( ( !this.saveEvtColumns ) && ( !string.IsNullOrEmpty( e.ActualMessage ) ) && ( e.InsertionStrings != null ) && ( e.InsertionStrings.Length > 0 ) )
                e.InsertionStrings = new string[] { };
            e.SerializeOut( this.bw );
        }

        public override void CommitSession( ref bool signalStop )
        {
            // The mutex is held across reading the old file and replacing it, so no other
            // repository for the same file reads or replaces it in between.
            this.WaitForMutex();
            try
            {
                //append the previous download to the temp file
                this.AppendPreviousDownloadToTempFile( ref signalStop );

                // Closed only after the append, which writes through bw via WriteToSession, so the
                // temp file is complete and no longer open for writing when it is moved.
                this.bw.Close();
                this.bw = null;

                //ensure the target directory exists
                FileInfo fi = new FileInfo( this.fullPath );
                if ( !fi.Directory.Exists )
                    CBFile.CreateDirectory( fi.DirectoryName );

                //move the temp file to the original location
                this.Move( this.tmpFilename, this.fullPath );
                // Cleared so that the temp file is not treated as still pending after the move.
                this.tmpFilename = null;
            }
            finally
            {
                this.ReleaseMutex();
            }
        }

        public void StartExport()
        {
            // Writes straight to the target path with no temp file and no mutex; CommitExport only
            // closes the writer.
            this.bw = this.CreateTempLogFile( this.fullPath );
            this.version = ELFVersion.Version_6;
            this.WriteHeader( this.bw );
        }

        public void CommitExport()
        {
            this.bw.Close();
            this.bw = null;
        }

        public override void StartArchiveSession( DateTime latestDT )
        {
            // The mutex stays held after this returns, until CommitArchiveSession or CloseSession
            // releases it. On failure it is released before rethrowing, so the count does not stay
            // raised.
            this.WaitForMutex();
            try
            {
                base.StartArchiveSession( latestDT );
            }
            catch ( System.Exception )
            {
                this.ReleaseMutex();
                throw;
            }
        }

        public override void CommitArchiveSession()
        {
            // Pairs with the acquire in StartArchiveSession.
            this.ReleaseMutex();
        }

        public override void CloseSession()
        {
            // Errors from the base close are swallowed so that the mutex release below still runs;
            // if nothing is held, the release does nothing.
            try
            {
                base.CloseSession();
            }
            catch ( Exception )
            {
                //ignore
            }

            this.ReleaseMutex();
        }

        #endregion 


        #region IRepositoryEventLog Members

        //returns null if the repository has not been opened
        public CBEventLogEntry GetNext()
        {
            if ( !this.opened )
                return null;

            try
            {
                // At end of stream the method falls through to the final return null.
                if ( br.BaseStream.Position < br.BaseStream.Length )
                {
                    CBEventLogEntry e;
                    if ( this.auxiliary == null )
                        e = new CBEventLogEntry( this.log, this.version, this.br );
                    else
                        e = new CBEventLogEntry( this.auxiliary, this.log, this.version, this.br );

                    // Id is the entry's 1-based position in the file, because currentId counts
                    // every entry read, skipped ones included, from the 1 set in ReadHeader.
                    e.Id = this.currentId++;
                    // Oldest-first: entries before oldestDT are skipped, the first entry inside
                    // the window is returned, and the first entry after latestDT ends reading,
                    // since everything behind it is newer. A zero latestDT means no upper bound.
                    if ( this.IsAscending )
                    {
                        while ( e != null )
                        {
                            if ( e.DateTime.Ticks < this.oldestDT.Ticks )
                            {
                                if ( this.auxiliary == null )
                                    e = new CBEventLogEntry( this.log, this.version, this.br );
                                else
                                    e = new CBEventLogEntry( this.auxiliary, this.log, this.version, this.br );
                                e.Id = this.currentId++;
                                continue;
                            }
                            else if ( this.latestDT.Ticks == 0 )
                                return e;
                            else if ( e.DateTime.Ticks <= this.latestDT.Ticks )
                                return e;
                            else
                                return null;
                        }
                    }
                    else
                    {
                        // Newest-first is the mirror case. For times 10,9,8,...,1 with oldestDT 5
                        // and latestDT 8, entries 10 and 9 are skipped and 8 is returned; later
                        // calls give 7, 6 and 5, then 4 ends reading with null.
                        while ( e != null )
                        {
                            if ( e.DateTime.Ticks < this.oldestDT.Ticks )
                                return null;
                            else if ( this.latestDT.Ticks == 0 )
                                return e;
                            else if ( e.DateTime.Ticks <= this.latestDT.Ticks )
                                return e;
                            else
                            {
                                if (this.auxiliary == null)
                                    e = new CBEventLogEntry( this.log, this.version, this.br );
                                else
                                    e = new CBEventLogEntry( this.auxiliary, this.log, this.version, this.br );

                                e.Id = this.currentId++;
                            }
                        }
                    }
                }
            }
            catch ( EndOfStreamException )
            {
                // A skip read that runs off the end also lands here and yields null.
                return null;
            }
            catch ( Exception e )
            {
                // Any other read error closes the repository and throws a new exception naming
                // host, log and path; only the original message is carried over.
                this.Close();
                throw new Exception( string.Format( "{0}\\{1} - Error reading file.  Path: {2}  Error: {3}", this.host, this.log, this.fullPath, e.Message ) );
            }

            return null;
        }

        /// <summary>
        /// Does not open the file, so the caller must. It reads to the end to count every entry and
        /// keeps at most maxCount entries at or before latestDT. For times 50,40,30,20,10 with
        /// latestDT 35 and maxCount 2, it returns 30 and 20 with startPosition 3 and totalCount 5.
        /// </summary>
        public List<CBEventLogEntry> GetRange( DateTime latestDT, int maxCount, out int startPosition, out int totalCount )
        {
            List<CBEventLogEntry> retVal = new List<CBEventLogEntry>();

            CBEventLogEntry e = this.GetNext();
            int i = 1;
            startPosition = 1;
            while ( e != null )
            {
                if ( retVal.Count < maxCount )
                {
                    if ( e.DateTime <= latestDT )
                    {
                        if ( retVal.Count == 0 )
                            startPosition = i;
                        retVal.Add( e );
                    }
                }
                e = this.GetNext();
                i++;
            }
            totalCount = i - 1;
            // When nothing qualifies, startPosition points one past the last entry.
            if ( retVal.Count == 0 )
                startPosition = totalCount + 1;
            return retVal;
        }

        /// <summary>
        /// Returns up to maxCount entries from the 1-based startPosition on, but still reads to the
        /// end for totalCount. E.g. 10 entries, start 4, max 3 give entries 4 to 6 and totalCount
        /// 10; a start of 1 or less begins at the first entry.
        /// </summary>
        public List<CBEventLogEntry> GetRange( int startPosition, int maxCount, out int totalCount )
        {
            List<CBEventLogEntry> retVal = new List<CBEventLogEntry>();

            CBEventLogEntry e = this.GetNext();
            int i = 1;
            while ( e != null )
            {
                if ( retVal.Count < maxCount )
                {
                    if ( i >= startPosition )
                        retVal.Add( e );
                }
                e = this.GetNext();
                i++;
            }
            totalCount = i - 1;
            return retVal;
        }

        /// <summary>
        /// Returns the newest entry within the window set by Open: the last one read when entries
        /// run oldest-first, the first one read otherwise. It returns null when the file is missing
        /// or yields no entries.
        /// </summary>
        public CBEventLogEntry GetLastEntry()
        {
            if ( !File.Exists( this.fullPath ) )
                return null;

            CBEventLogEntry retVal = null;

            this.Open();
            try
            {
                if ( this.IsAscending )
                {
                    retVal = this.GetNext();
                    while ( retVal != null )
                    {
                        CBEventLogEntry t = this.GetNext();
                        if ( t == null )
                        {
                            break;
                        }
                        retVal = t;
                    }
                }
                else
                {
                    retVal = this.GetNext();
                }
            }
            finally
            {
                this.Close();
            }

            return retVal;
        }

        /// <summary>
        /// Newest-first files return the leading run of entries, up to the first entry whose
        /// TimeGenerated is lower than the first entry's. E.g. 100,100,99 gives two entries.
        /// Oldest-first files return only the last entry. An empty result is null, not an empty
        /// list.
        /// </summary>
        public List<CBEventLogEntry> GetLastEntries()
        {
            if ( !File.Exists( this.fullPath ) )
                return null;

            List<CBEventLogEntry> retVal = null;

            this.Open();
            try
            {
                CBEventLogEntry entry;
                if ( this.IsAscending )
                {
                    entry = this.GetNext();
                    while (entry != null)
                    {
                        CBEventLogEntry tmp = this.GetNext();
                        if (tmp == null)
                            break;
                        entry = tmp;
                    }

                    if (entry == null)
                        return null;

                    retVal = new List<CBEventLogEntry>();
                    retVal.Add( entry );
                }
                else
                {
                    long tg = 0;
                    entry = this.GetNext();
                    while ( entry != null )
                    {
                        if ( tg == 0 )
                        {
                            tg = entry.TimeGenerated;
                        }
                        else if ( entry.TimeGenerated < tg )
                        {
                            break;
                        }
                        if ( retVal == null )
                            retVal = new List<CBEventLogEntry>();

                        retVal.Add( entry );
                        entry = this.GetNext();
                    }
                }
            }
            finally
            {
                this.Close();
            }

            return retVal;
        }

        public EventLogSummary GetSummary()
        {
            EventLogSummary retVal = new EventLogSummary();

            this.Open();
            try
            {
                CBEventLogEntry e = this.GetNext();
                int count = 0;
                while ( e != null )
                {
                    // In newest-first order the first entry read gives LatestDT and the last gives
                    // OldestDT. Oldest-first order is the reverse.
                    if ( count == 0 )
                    {
                        if ( this.IsAscending )
                            retVal.OldestDT = e.DateTime;
                        else
                            retVal.LatestDT = e.DateTime;
                    }
                    if ( this.IsAscending )
                        retVal.LatestDT = e.DateTime;
                    else
                        retVal.OldestDT = e.DateTime;
                    count++;
                    e = this.GetNext();
                }
                // Counts only entries that GetNext returns within the window set by Open, while
                // the size below is the whole file's length on disk.
                retVal.NumberOfEntries = (uint)count;
                FileInfo fi = new FileInfo( this.fullPath );
                retVal.Size[0] = (ulong)fi.Length;

                return retVal;
            }
            finally
            {
                this.Close();
            }
        }

        /// <summary>
        /// Counts the entries that GetNext yields after Open; it reads the file from start to end.
        /// </summary>
        public int GetEntryCount()
        {
            this.Open();
            try
            {
                CBEventLogEntry e = this.GetNext();
                int count = 0;
                while ( e != null )
                {
                    count++;
                    e = this.GetNext();
                }

                return count;
            }
            finally
            {
                this.Close();
            }
        }

        public EventLogLevelSummary GetLevelSummary()
        {
            EventLogLevelSummary retVal = new EventLogLevelSummary();

            this.Open();
            try
            {
                CBEventLogEntry e = this.GetNext();
                while ( e != null )
                {
                    // Every level other than Warning, Error and the two audit kinds is counted as
                    // Info.
                    switch ( e.Level )
                    {
                        case EventLogEntryType.Warning:
                            retVal.Warning++;
                            break;
                        case EventLogEntryType.Error:
                            retVal.Error++;
                            break;
                        case EventLogEntryType.SuccessAudit:
                            retVal.AuditSuccess++;
                            break;
                        case EventLogEntryType.FailureAudit:
                            retVal.AuditFailure++;
                            break;
                        default:
                            retVal.Info++;
                            break;
                    }
                    e = this.GetNext();
                }
            }
            finally
            {
                this.Close();

            }
            return retVal;
        }

        public List<SourceIdentifier> GetTopEvents( DateTime oldestDT, DateTime latestDT, ushort maxResults )
        {
            Dictionary<string, SourceIdentifier> identifiers = new Dictionary<string, SourceIdentifier>();

            this.Open( oldestDT, latestDT );
            try
            {
                CBEventLogEntry e = this.GetNext();
                while ( e != null )
                {
                    // Groups by source and EventIdentifier; the first occurrence of a group
                    // creates its identifier and counts it once.
                    string key = e.Source + "\\" + e.EventIdentifier.ToString();
                    if ( !identifiers.ContainsKey( key ) )
                    {
                        SourceIdentifier si = new SourceIdentifier( e );
                        si.Count++;
                        identifiers.Add( key, si );
                    }
                    else
                    {
                        identifiers[key].Count++;
                    }
                    e = this.GetNext();
                }
            }
            finally
            {
                this.Close();
            }

            // Sorts by count, highest first, with ties ordered by source and then EventId. E.g.
            // A\1 three times, B\2 three times and A\5 once with maxResults 2 give A\1 and B\2; a
            // maxResults of 0 returns every group.
            var l = from i in identifiers.Values
                    orderby i.Count descending, i.Source, i.EventId
                    select i;

            List<SourceIdentifier> results = maxResults > 0 ? l.Take<SourceIdentifier>(maxResults).ToList<SourceIdentifier>() 
                                                            : l.ToList<SourceIdentifier>();

            // Host and log are stamped only on the groups kept after the cut.
            foreach ( SourceIdentifier i in results )
            {
                i.Host = this.host;
                i.Log = this.log;
            }

            return results;
        }

        public List<CBEventLogEntry> GetEntries( List<int> eventIds, DateTime oldestDT, DateTime latestDT )
        {
            List<CBEventLogEntry> results = new List<CBEventLogEntry>();

            this.Open( oldestDT, latestDT );
            try
            {
                CBEventLogEntry e = this.GetNext();
                while ( e != null )
                {
                    // The break stops at the first matching id, so a duplicate in eventIds cannot
                    // add an entry twice; an empty list returns no entries.
                    foreach ( int i in eventIds )
                    {
                        if ( e.EventId == i )
                        {
                            results.Add( e );
                            break;
                        }
                    }

                    e = this.GetNext();
                }
            }
            finally
            {
                this.Close();
            }

            return results;
        }


        public List<CBEventLogEntry> GetEntries( EventLogEntryType level, List<int> eventIds, DateTime oldestDT, DateTime latestDT )
        {
            List<CBEventLogEntry> results = new List<CBEventLogEntry>();

            this.Open( oldestDT, latestDT );
            try
            {
                CBEventLogEntry e = this.GetNext();
                while ( e != null )
                {
                    foreach ( int i in eventIds )
                    {
                        if ( e.EventId == i )
                        {
                            // An entry whose id matches but whose level differs is dropped, and
                            // the rest of the id list is not checked.
                            if ( e.Level != level )
                                break;

                            results.Add( e );
                            break;
                        }
                    }

                    e = this.GetNext();
                }
            }
            finally
            {
                this.Close();
            }

            return results;
        }

        public DateTime GetOldestDateTime()
        {
            long tg = 0;
            // Both bounds are DateTime's zero value: for GetNext, a zero latestDT means no upper
            // bound, and no entry's ticks fall below a zero oldestDT.
            this.Open( new DateTime(), new DateTime() );
            try
            {
                CBEventLogEntry entry = this.GetNext();
                if (entry != null )
                    tg = entry.DateTime.Ticks;

                // Oldest-first, the first entry is the oldest. Newest-first, the whole file is
                // scanned for the minimum, ignoring entries whose TimeGenerated is 0. With no
                // entries the result is DateTime's zero value.
                if ( !this.IsAscending )
                {
                    while ( entry != null )
                    {
                        if ( entry.TimeGenerated > 0 )
                            tg = Math.Min( entry.DateTime.Ticks, tg );
                        entry = this.GetNext();
                    }
                }
            }
            finally
            {
                this.Close();
            }

            return new DateTime(tg);
        }

        /// <summary>
        /// Removes entries at or before minDT that match filterCfg, or every such entry when it is
        /// null, and returns how many were removed. E.g. times 5, 10 and 15 with minDT 10 and no
        /// filter remove two and keep 15.
        /// </summary>
        public int Truncate(FilterCfg filterCfg, DateTime minDT)
        {
            this.WaitForMutex();
            try
            {
                int retVal = 0;

                BinaryWriter bw = null;
                string tmpFn = null;

                try
                {
                    // GetOldestDateTime opens and closes the file on its own, while this method
                    // already holds the mutex.
                    long tg = this.GetOldestDateTime().Ticks;

                    //if the oldest date is greater then minDT, return
                    if ( tg > minDT.Ticks )
                        return 0;

                    //if the date is null, then delete the file
                    if (tg == 0)
                    {
                        this.Delete();
                        return 0;
                    }

                    //open a temporary file
                    tmpFn = Path.GetTempFileName();
                    bw = this.CreateTempLogFile( tmpFn );
                    // The kept entries go behind a header built from the current version,
                    // encoding, host and log fields.
                    this.WriteHeader( bw );

                    //iterate through the file, copying all events that are not removed to the temp file
                    this.Open();
                    try
                    {
                        CBEventLogEntry entry = this.GetNext();
                        while ( entry != null )
                        {
                            //if this is in the range, then don't add it to the new temp file
                            if ( ( entry.DateTime.Ticks <= minDT.Ticks ) 
                              && ( ( filterCfg == null ) || ( filterCfg.BaseCfg.IsMatch( entry ) ) ) )
                            {
                                retVal++;
                            }
                            //otherwise add it
                            else
                            {
                                entry.SerializeOut ( bw );
                            }
                            entry = this.GetNext();
                        }
                    }
                    finally
                    {
                        this.Close();
                        if ( bw != null )
                        {
                            // Closed here so that the temp file is complete before the move below.
                            bw.Close();
                            bw = null;
                        }
                    }

                    this.Move( tmpFn, this.fullPath );
                    // Cleared so that the cleanup below does not delete the file that has just
                    // been moved into place.
                    tmpFn = null;
                }
                finally
                {
                    // Cleanup for a failure part way through: the writer is closed, the repository
                    // is closed and any leftover temp file is deleted.
                    if ( bw != null )
                        bw.Close();
                    this.Close();
                    CBFile.Delete( tmpFn );
                }

                return retVal;
            }
            finally
            {
                this.ReleaseMutex();
            }
        }

        public void Delete( int id )
        {
            // This repository cannot delete single entries by id; every call throws.
            throw new NotSupportedException();
        }

        public void SetNotes( BaseEntry updateEntry )
        {
            this.WaitForMutex();
            string tmpFilename = null;
            try
            {
                bool setNotes = false;
                // Assigning this.stream and this.br lets ReadVersionAndEncoding, ReadHeader and
                // GetNext read through these usings instead of through Open.
                using ( FileStream sr
                      = this.stream
                      = CBFile.Open( this.fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read ) )
                {
                    this.ReadVersionAndEncoding();

                    using ( BinaryReader entryReader
                          = this.br
                          = new BinaryReader( sr, this.encoding ) )
                    {
                        //read the header to get a start id
                        this.ReadHeader();

                        tmpFilename = Path.GetTempFileName();
                        using ( FileStream fw = new FileStream( tmpFilename, FileMode.Create, FileAccess.Write, FileShare.None ) )
                        using ( BinaryWriter bw = new BinaryWriter( fw, this.encoding ) )
                        {
                            this.WriteHeader( bw );

                            //iterate through the file
                            CBEventLogEntry e = this.GetNext();
                            while ( e != null )
                            {
                                // Only the first entry that Equals updateEntry at or after
                                // updateEntry's position gets the new notes; every entry is copied
                                // either way.
                                if ( ( !setNotes ) && ( e.Equals( updateEntry ) ) && e.Id >= updateEntry.Id )
                                {
                                    e.Notes = updateEntry.Notes;
                                    setNotes = true;
                                }

                                e.SerializeOut( bw );
                                e = this.GetNext();
                            }
                        }
                    }
                }

                // With no match the temp file is discarded by the finally block and the original
                // file is left as it was.
                if ( !setNotes )
                    throw new Exception( "Unable to save notes.  The entry may have been removed from the repository or moved to the archive." );

                // Runs after the usings have closed both the source and the temp file.
                this.Move( tmpFilename, this.fullPath );
                tmpFilename = null;
                return;
            }
            finally
            {
                CBFile.Delete( tmpFilename );

                this.Close();

                this.ReleaseMutex();
            }
        }

        /// <summary>
        /// Updates the flag in place rather than through a copy: the file is opened read/write, and
        /// UpdateFlag runs while the stream sits just past the matching entry.
        /// </summary>
        public void SetFlag( BaseEntry updateEntry )
        {
            try
            {
                //open the file
                using ( FileStream sr
                      = this.stream
                      = CBFile.Open( this.fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read ) )
                {
                    this.ReadVersionAndEncoding();

                    using ( BinaryReader br
                          = this.br
                          = new BinaryReader( sr, this.encoding ) )
                    {
                        //read the header to get a start id
                        this.ReadHeader();

                        //iterate through the file
                        CBEventLogEntry e = this.GetNext();
                        while ( e != null )
                        {
                            //find the event being referenced
                            if ( ( e.Equals( updateEntry ) ) && e.Id >= updateEntry.Id )
                            {
                                this.UpdateFlag( updateEntry );
                                return;
                            }

                            e = this.GetNext();
                        }
                    }
                }
                // Reached only when no entry matched; the finally block still closes the
                // repository.
                throw new Exception( "Unable to save flag.  The entry may have been removed from the repository or moved to the archive." );
            }
            finally
            {
                this.Close();
            }
        }

        #endregion 


        protected void AppendPreviousDownloadToTempFile( ref bool signalStop )
        {
            // If there is no existing file to open, opened stays false and nothing is appended.
            this.Open();
            if ( !this.opened )
                return;
            try
            {
                CBEventLogEntry entry = this.GetNext();
                while ( entry != null )
                {
                    // Checked once per entry. Throwing aborts CommitSession before the move, so
                    // the target file is not replaced.
                    if ( signalStop )
                        throw new Exception( BaseFileSystemRepositoryLog.CANCELED_MSG );

                    // Old entries go through WriteToSession, so the insertion-string rule applies
                    // to them too, and they are written in the session's format.
                    this.WriteToSession(entry);
                    entry = this.GetNext();
                }
            }
            finally
            {
                this.Close();
            }
        }

        protected override void ReadVersionAndEncoding()
        {
            // Versions above 6 are rejected. Only version 6 carries an encoding byte, 0x1 meaning
            // Unicode and anything else UTF-8; older versions keep the encoding already set.
            this.version = (ELFVersion)this.stream.ReadByte();
            if ( (byte)this.version > (byte)ELFVersion.Version_6 )
                throw new System.Exception( "Invalid version." );
            if ( version == ELFVersion.Version_6 )
                this.encoding = ( stream.ReadByte() == 0x1 ) ? Encoding.Unicode : Encoding.UTF8;

            // Entries run oldest-first only in version 5 or later files whose log name is
            // "syslog", in any letter case.
            this.isAscending = (byte)this.version >= (byte)ELFVersion.Version_5 && string.Compare(this.log, "syslog", true) == 0;
        }

        protected override void ReadHeader()
        {
            // The host is upper-cased on every read; the log name is kept as stored.
            this.host = this.br.ReadString().ToUpper();
            this.log = this.br.ReadString();

            this.currentId = 1;
            this.opened = true;
        }

        /// <summary>
        /// Mirrors ReadVersionAndEncoding and ReadHeader: a version byte, an encoding byte only for
        /// version 6, then host and log.
        /// </summary>
        private void WriteHeader(BinaryWriter bw)
        {
            bw.Write( (byte)this.version );
            if ( this.version == ELFVersion.Version_6 )
                bw.Write( (byte)( ( this.encoding == Encoding.Unicode ) ? 0x1 : 0x0 ) );

            bw.WriteString( this.host );
            bw.WriteString( this.log );
        }

        /// <summary>
        /// This method creates the mutex for this repository based on the host and log name
        /// this repository manages the mutex for all filesystem repositories that reference the
        /// same file system object
        /// </summary>
        private void CreateMutex()
        {
            string tmpLog = this.log;

            // Backslashes are replaced because Windows mutex names allow a backslash only after
            // the Global or Local prefix.
            if ( tmpLog.Contains( "\\" ) )
                tmpLog = tmpLog.Replace( '\\', '_' );

            // E.g. id 7, host "web01" and log "App\Ops" give "Global\CBLMEvtRep_7_web01_App_Ops".
            // The Global prefix shares the mutex across sessions on the machine.
            string mutexName = string.Format( "Global\\CBLMEvtRep_{0}_{1}_{2}", this.id, this.host, tmpLog );

            //max length of the mutex is 260 chars
            if ( mutexName.Length > 260 )
                mutexName = mutexName.Substring( 0, 260 );

            bool created = false;
            // Not initially owned, so creating or opening the mutex does not acquire it;
            // WaitForMutex does that.
            this.m = new Mutex( false, mutexName, out created );
        }

        protected override void WaitForMutex()
		{
            try
            {
                if ( this.m != null )
                {
                    // Blocks with no timeout until the mutex is free.
                    this.m.WaitOne();
                    this.mutexRefCount++;
                }
            }
            catch ( AbandonedMutexException e )
            {
                this.mutexRefCount++;
                Logger.Log(Priority.Warning, string.Format( "[File System Event Log Repository] {0}\r\nStacktrace:\r\n{1}", e.Message, e.StackTrace ));
            }
		}

        protected override void ReleaseMutex()
		{
            // A mutex is owned per thread, so the release must run on the thread that waited; the
            // count check keeps a call with nothing held from reaching ReleaseMutex.
            if ( ( this.m != null ) && ( this.mutexRefCount > 0 ) )
            {
                this.m.ReleaseMutex();
                this.mutexRefCount--;
            }
		}

        #endregion 
    }
}
