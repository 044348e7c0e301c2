/*
 * Holds the settings of a duplicate-file report, which are whether name, size and modified date
 * must match. It writes and reads those settings as binary data, and it runs the scan. A run walks
 * each configured share twice inside an impersonation scope: the first pass counts how often each
 * file key occurs, and the second keeps file entries only for keys seen more than once. GetItems
 * then turns every group of two or more files into report rows: a summary row followed by one row
 * per file. Execute passes those rows to the report's completion actions, while ExecuteFromUI
 * returns them directly with verbose logging on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;

using ServerManager.Lib.Actions;
using ServerManager.Lib.IO;
using Delimon.Win32.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Security;
using DirectoryInfo = Delimon.Win32.IO.DirectoryInfo;
using FileInfo = Delimon.Win32.IO.FileInfo;

namespace ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles
{
    [Serializable]
    public class DuplicateFilesReportCfg : BaseDirectoriesReportCfg
    {
        #region Data Members

        /// <summary>
        /// These three match flags are the settings that get saved; ValidateConfiguration requires
        /// at least one of them, and GetItems picks its grouping and sort order from them.
        /// </summary>
        private bool matchName;
        private bool matchSize;
        private bool matchModifiedDate;

        /// <summary>
        /// Set for each run, true from ExecuteFromUI and false from Execute; when true, every
        /// visited directory and block-size lookup is logged.
        /// </summary>
        private bool logVerbose;

        /// <summary>
        /// Version byte that SerializeOut writes after the base data; the BinaryReader constructor
        /// accepts no other stored value.
        /// </summary>
        private const byte VERSION_1 = 1;

        /// <summary>
        /// Counts for each file key in the first pass. It is rebuilt for each share and cleared
        /// before that share's second pass. Files group together when their MyDuplicateFileInfo
        /// keys compare equal in the dictionary.
        /// </summary>
        private Dictionary<MyDuplicateFileInfo, int> initialHash;
        /// <summary>
        /// Holds keys counted more than once, each mapped to the files collected for it in second
        /// passes. It is not cleared between shares, so a later share's second pass also adds to
        /// keys that earlier shares put in.
        /// </summary>
        private Dictionary<MyDuplicateFileInfo, List<CompressedFileInfo>> hash;

        #endregion

        #region Constructors

        /// <summary>
        /// A new configuration gets default values and is flagged new and dirty.
        /// </summary>
        public DuplicateFilesReportCfg(ReportCfg reportCfg)
            : base(reportCfg)
        {
            SetDefaultValues(); // will set defaults for items inside this class and for base class
            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Only the three match flags are copied here; the hash tables and logVerbose are set up
        /// again by each run.
        /// </summary>
        public DuplicateFilesReportCfg(ReportCfg reportCfg, DuplicateFilesReportCfg cfg)
            : base(reportCfg, cfg)
        {
            matchName = cfg.MatchName;
            matchSize = cfg.MatchSize;
            matchModifiedDate = cfg.MatchModifiedDate;
        }

        /// <summary>
        /// Reads the layout SerializeOut writes: the base data, then a version byte when the base
        /// Version is not 1, then the name, size and date flags in that order. A version byte of 0
        /// or above 1 throws.
        /// </summary>
        public DuplicateFilesReportCfg(ReportCfg reportCfg, BinaryReader br)
            : base(reportCfg, br)
        {
            // check version...we'll allow version mismatch for the first version since a version wasn't in that first release
            if (this.Version != VERSION_1)
            {
                byte version = br.ReadByte();
                if (version > VERSION_1 || version == 0)
                    throw new Exception("DuplicateFilesReportCfg: Invalid version");
            }

            matchName = br.ReadBoolean();
            matchSize = br.ReadBoolean();
            matchModifiedDate = br.ReadBoolean();
        }

        #endregion

        #region Properties

        /// <summary>
        /// True if the base, the directory list or one of this class's flags has changed since the
        /// last SerializeOut.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                    return true;
                else if (directoriesCfg.IsDirty)
                    return true;
                else return isDirty;
            }
        }

        public override ReportTypes Type { get { return ReportTypes.DuplicateFiles; } }

        public override IReportDefinition Definition { get { return new DuplicateFilesDefinition(); } }

        /// <summary>
        /// Each setter marks the object dirty only when the value actually changes, so assigning
        /// the current value leaves IsDirty as it was.
        /// </summary>
        public bool MatchName
        {
            get { return matchName; }
            set
            {
                if (matchName != value)
                {
                    matchName = value;
                    isDirty = true;
                }
            }
        }

        public bool MatchSize
        {
            get { return matchSize; }
            set
            {
                if (matchSize != value)
                {
                    matchSize = value;
                    isDirty = true;
                }
            }
        }

        public bool MatchModifiedDate
        {
            get { return matchModifiedDate; }
            set
            {
                if (matchModifiedDate != value)
                {
                    matchModifiedDate = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// The order must match the reading constructor: base data, version byte, then the three
        /// flags. Writing clears isNew and isDirty, so IsDirty afterwards depends only on the base
        /// and the directory list.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            bw.Write(matchName);
            bw.Write(matchSize);
            bw.Write(matchModifiedDate);

            isNew = false;
            isDirty = false;
        }

        public override void SetDefaultValues()
        {
            // Defaults are an empty directory list built from the shared data stores, with all
            // three criteria on, which is the strictest match.
            this.DirectoriesCfg = new DirectoriesCfg(reportCfg.Dats);

            this.MatchName = true;
            this.MatchSize = true;
            this.MatchModifiedDate = true;
        }

        public override void ValidateConfiguration()
        {
            if (!matchName && !matchSize && !matchModifiedDate)
            {
                throw new Exception("Please specify at least one criteria to match files.");
            }

        }

        #region Execute

        /// <summary>
        /// Scheduled entry point. Exceptions from the scan or from the action loop are caught and
        /// returned in ReportResult.Exception instead of being thrown.
        /// </summary>
        public override ReportResult Execute()
        {
            ReportResult rr = new ReportResult();

            try
            {
                this.logVerbose = false;

                DuplicateFilesReportActionData drad = new DuplicateFilesReportActionData(this);
                drad.Items = _Execute();

                // Each completion action receives the same data object with ActionId set to its
                // id. An unknown id is skipped, and a failing action is logged so the other
                // actions still run. A stop request escapes to the outer catch.
                foreach (uint actionId in reportCfg.CompleteActionIdsCfg.Ids)
                {
                    if (this.signalStop)
                        throw new Exception(CANCELED_MSG);
                    try
                    {
                        drad.ActionId = actionId;
                        ActionCfg ac = reportCfg.Dats.ActionsDat.GetItem(actionId);
                        if (ac != null) ac.Execute(drad, reportCfg.Dats.CommonHtmlTemplatesDat.DuplicateFilesReport.FullPath, this);
                    }
                    catch (Exception Exc1)
                    {
                        Status(Priority.Error, string.Format("Unable to fire action.  Error: {0}", Exc1.Message));
                    }
                }
            }
            catch (Exception Exc)
            {
                rr.Exception = Exc;
            }

            return rr;
        }

        /// <summary>
        /// Interactive run: it logs progress in detail and returns the rows directly, so
        /// exceptions, including a cancel, reach the caller.
        /// </summary>
        public List<DuplicateFilesReportItem> ExecuteFromUI()
        {
            this.logVerbose = true;
            return _Execute();
        }

        private List<DuplicateFilesReportItem> _Execute()
        {
            // Clears any earlier stop request and starts with new tables, so results from a
            // previous run never carry over.
            this.signalStop = false;

            initialHash = new Dictionary<MyDuplicateFileInfo, int>();
            hash = new Dictionary<MyDuplicateFileInfo, List<CompressedFileInfo>>();

            // ConfiguredDirectories is filled again with each share as it is reached, so after a
            // cancel it lists only the shares that were started.
            this.ConfiguredDirectories.Clear();
            foreach (string share in directoriesCfg.GetConfiguredDirectories())
            {
                if (this.signalStop)
                    throw new Exception(CANCELED_MSG);

                this.ConfiguredDirectories.Add(share);

                Share shareObj = new Share(share);
                MyDriveInfo myDriveInfo = new MyDriveInfo(shareObj);
                // The drive's block size is looked up only when size on disk is requested; the
                // same value is passed to every key the scan builds for this share.
                if (this.calculateSizeOnDisk)
                {
                    if (logVerbose) Status(Priority.Info, string.Format("Retrieving disk block size.  Share: {0}", share));
                    myDriveInfo.ScanBlockSize(Dats);
                }

                // Both passes run inside an Impersonation scope built from the host entry for the
                // share's server, and that scope is disposed when the block is left.
                using (new Impersonation(reportCfg.Dats.HostsDat.GetItem(shareObj.Server)))
                {
                    try
                    {
                        DirectoryInfo di = new DirectoryInfo(share);
                        // The first pass only counts keys. Example: with two files sharing key A
                        // and one file with key B, initialHash ends as A=2 and B=1, so only A gets
                        // an entry in hash below.
                        this.Recurse(di, true, false, myDriveInfo.BlockSize);

                        // remove initial record if only one record exists (no duplicates)
                        foreach (KeyValuePair<MyDuplicateFileInfo, int> kvp in initialHash)
                        {
                            if (kvp.Value > 1)
                            {
                                if (!hash.ContainsKey(kvp.Key))
                                    hash.Add(kvp.Key, new List<CompressedFileInfo>());
                            }
                        }
                        // Clearing the counts and forcing a collection lets the first pass's
                        // objects be reclaimed before the second walk builds file entries.
                        initialHash.Clear();
                        GC.Collect();

                        // The second pass walks the same tree and stores a CompressedFileInfo only
                        // for keys already in hash; in the example both A files are kept and B is
                        // dropped.
                        this.Recurse(di, false, false, myDriveInfo.BlockSize);
                        GC.Collect();
                    }
                    catch (Exception e)
                    {
                        // A cancel is rethrown to the caller; any other error is logged and the
                        // loop moves on to the next share.
                        if (this.signalStop)
                            throw;
                        Status(Priority.Error, string.Format("Scan error.  {0}  Path: {1}", e.Message, share));
                    }
                }
            }

            return GetItems();
        }

        /// <summary>
        /// Add up the length of each item in the specified CompressedFileInfo list
        /// </summary>
        private ulong GetTotalSize(List<CompressedFileInfo> cfis)
        {
            // An empty list gives 0.
            ulong totalSize = 0;
            foreach (CompressedFileInfo cfi in cfis)
            {
                try
                {
                    totalSize += cfi.Length;
                }
                catch (Exception) { }
            }

            return totalSize;
        }

        /// <summary>
        /// Builds a flat row list from hash, including only groups with two or more files. The
        /// branches are checked in order and only one runs, so when matchName is on it decides the
        /// layout whatever the other flags are. If no flag is set, the list stays empty.
        /// </summary>
        private List<DuplicateFilesReportItem> GetItems()
        {
            List<DuplicateFilesReportItem> dfris = new List<DuplicateFilesReportItem>();

            if (matchName)
            {
                // Name mode sorts groups by file name in ascending order, breaking ties with the
                // larger group first; the summary row's size is the sum of the stored lengths.
                IOrderedEnumerable<KeyValuePair<MyDuplicateFileInfo, List<CompressedFileInfo>>> sortingHash = hash.
                    Where(i => i.Value != null && i.Value.Count > 1).
                    OrderBy(i => i.Key.FileName).
                    ThenByDescending(i => i.Value.Count);

                foreach (MyDuplicateFileInfo dfi in sortingHash.Select(i => i.Key))
                {
                    List<CompressedFileInfo> cfis = hash[dfi];
                    dfris.Add(new DuplicateFilesReportItem(dfi.FileName, null, cfis.Count, GetTotalSize(cfis), new DateTime(), null));

                    // A row that fails to build is skipped without logging, so a group can show
                    // fewer file rows than its count.
                    foreach (CompressedFileInfo cfi in cfis)
                    {
                        try
                        {
                            dfris.Add(new DuplicateFilesReportItem(cfi));
                        }
                        catch (Exception) { }
                    }
                }
            }
            else if (matchSize && matchModifiedDate)
            {
                // Size-and-date mode puts the largest size first and then the newest date; the
                // summary row takes its size and date from the key.
                IOrderedEnumerable<KeyValuePair<MyDuplicateFileInfo, List<CompressedFileInfo>>> sortingHash = hash.
                    Where(i => i.Value != null && i.Value.Count > 1).
                    OrderByDescending(i => i.Key.Size).
                    ThenByDescending(i => i.Key.ModifiedDate);

                foreach (MyDuplicateFileInfo dfi in sortingHash.Select(i => i.Key))
                {
                    List<CompressedFileInfo> cfis = hash[dfi];
                    dfris.Add(new DuplicateFilesReportItem(null, null, cfis.Count, dfi.Size, dfi.ModifiedDate, null));

                    foreach (CompressedFileInfo cfi in cfis)
                    {
                        try
                        {
                            FileInfo fi = cfi.FileInfo;
                            dfris.Add(new DuplicateFilesReportItem(fi.Name, fi.DirectoryName, 1, ulong.MaxValue, new DateTime(), fi));
                        }
                        catch (Exception Exc) { }
                    }
                }
            }
            else if (matchSize)
            {
                // Size-only mode puts the largest size first, and each file row carries that
                // file's last write time.
                IOrderedEnumerable<KeyValuePair<MyDuplicateFileInfo, List<CompressedFileInfo>>> sortingHash = hash.
                    Where(i => i.Value != null && i.Value.Count > 1).
                    OrderByDescending(i => i.Key.Size);

                foreach(MyDuplicateFileInfo dfi in sortingHash.Select(i => i.Key))
                {
                    List<CompressedFileInfo> cfis = hash[dfi];
                    dfris.Add(new DuplicateFilesReportItem(null, null, cfis.Count, dfi.Size, new DateTime(), null));

                    foreach (CompressedFileInfo cfi in cfis)
                    {
                        try
                        {
                            FileInfo fi = cfi.FileInfo;
                            dfris.Add(new DuplicateFilesReportItem(fi.Name, fi.DirectoryName, 1, ulong.MaxValue, fi.LastWriteTime, fi));
                        }
                        catch (Exception Exc) { }
                    }
                }
            }
            else if (matchModifiedDate)
            {
                // Date-only mode puts the newest date first; the summary row adds up the stored
                // lengths, and each file row shows that file's own length.
                IOrderedEnumerable<KeyValuePair<MyDuplicateFileInfo, List<CompressedFileInfo>>> sortingHash = hash.
                    Where(i => i.Value != null && i.Value.Count > 1).
                    OrderByDescending(i => i.Key.ModifiedDate);

                foreach (MyDuplicateFileInfo dfi in sortingHash.Select(i => i.Key))
                {
                    List<CompressedFileInfo> cfis = hash[dfi];
                    dfris.Add(new DuplicateFilesReportItem(null, null, cfis.Count, GetTotalSize(cfis), dfi.ModifiedDate, null));

                    foreach (CompressedFileInfo cfi in cfis)
                    {
                        try
                        {
                            FileInfo fi = cfi.FileInfo;
                            dfris.Add(new DuplicateFilesReportItem(fi.Name, fi.DirectoryName, 1, (ulong)fi.Length, new DateTime(), fi));
                        }
                        catch (Exception Exc) { }
                    }
                }
            }

            return dfris;
        }

        /// <summary>
        /// Walks the tree depth first, handling a directory's files before its subdirectories.
        /// isInitialPass chooses between counting and collecting, and the reparse-point check is
        /// skipped only when isHead is true.
        /// </summary>
        private void Recurse(DirectoryInfo di, bool isInitialPass, bool isHead, ulong blockSize)
        {
            if (!isHead && (di.Attributes & System.IO.FileAttributes.ReparsePoint) == System.IO.FileAttributes.ReparsePoint)
                return; // ignore these...they are links to elsewhere in the file system

            try
            {
                if (logVerbose) Status(Priority.Info, di.FullName);
                foreach (FileInfo fi in di.GetFiles())
                {
                    if (this.signalStop)
                        throw new Exception(CANCELED_MSG);
                    try
                    {
                        if (!fi.Exists) continue; // in some scenarios (like with snapshots) the file might not exist

                        MyDuplicateFileInfo dfi = new MyDuplicateFileInfo(fi, blockSize, this);

                        // The counting pass starts a key's tally at 1 the first time it is seen
                        // and increments it after that.
                        if (isInitialPass)
                        {
                            if (!initialHash.ContainsKey(dfi))
                                initialHash.Add(dfi, 1);
                            else initialHash[dfi]++;
                        }
                        // if hash already contains key, hash duplicates that we will keep track for this run
                        else if (hash.ContainsKey(dfi))
                            hash[dfi].Add(new CompressedFileInfo(fi, dfi.Size));
                    }
                    catch (Exception Exc)
                    {
                        // A file whose properties cannot be read is logged at Notice level and
                        // skipped, and the rest of the directory is still scanned.
                        Status(Priority.Notice, string.Format("Unable to read properties.  Filename: {0}\\{1}  Error: {2}", di.FullName, fi.Name, Exc.Message));
                    }
                }

                // A failure inside one subdirectory is logged, and its sibling directories are
                // still scanned.
                foreach (DirectoryInfo di2 in di.GetDirectories())
                {
                    if (this.signalStop)
                        throw new Exception(CANCELED_MSG);
                    try
                    {
                        if (!di2.Exists) continue; // in some scenarios (like with snapshots) the file might not exist

                        this.Recurse(di2, isInitialPass, false, blockSize);
                    }
                    catch (Exception Exc)
                    {
                        Status(Priority.Notice, string.Format("Unable to read properties.  Directory: {0}\\{1}  Error: {2}", di.FullName, di2.Name, Exc.Message));
                    }
                }
            }
            catch (Exception Exc)
            {
                // Catches failures while listing this directory, including a stop exception thrown
                // from the loops above; the failure is logged and the method returns, so the
                // caller carries on.
                Status(Priority.Notice, string.Format("Unable to read properties.  Directory: {0}  Error: {1}", di.FullName, Exc.Message));
            }
        }
        #endregion
    }
}
