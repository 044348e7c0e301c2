/*
 * Finds files under the configured directories whose last-access time is more than a set number of
 * days before today, and then hands them to the report's completion actions. The only setting
 * added to the base directories configuration is that day count. It is written after the base data
 * behind its own version byte, and the binary constructor reads it back in the same order. Execute
 * and ExecuteFromUI both run _Execute, which resets the shared state (stop flag, result list,
 * directory list, cutoff date) and calls Recurse once per directory while impersonating that
 * share's host. The records list is reused, so each run replaces the previous run's results.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.DiskMonitors;
using ServerManager.Lib.Security;

#endregion

namespace ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles
{
    [Serializable()]
    public class LeastAccessedFilesReportCfg : BaseDirectoriesReportCfg
    {
        #region Constructor

        /// <summary>
        /// Used for a brand-new report: defaults are applied, and the new and dirty flags stay set
        /// until SerializeOut clears them.
        /// </summary>
        public LeastAccessedFilesReportCfg(ReportCfg reportCfg) : base(reportCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Copy constructor: the base copies the shared settings and only the day count is copied
        /// here; the result list and cutoff start empty.
        /// </summary>
        public LeastAccessedFilesReportCfg(ReportCfg reportCfg, LeastAccessedFilesReportCfg cfg)
            : base(reportCfg, cfg)
        {
            this.max = cfg.Max;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Reads in exactly the order SerializeOut writes: the base data, one version byte, then
        /// the day count as a UInt16. A version of 0 or one newer than VERSION_1 throws, so data
        /// from a newer format is rejected instead of being misread.
        /// </summary>
        public LeastAccessedFilesReportCfg(ReportCfg reportCfg, BinaryReader br) : base(reportCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("LeastAccessedFilesReportCfg: Invalid version");
            }

            max = br.ReadUInt16();
        }

        /// <summary>
        /// Version byte for this class's part of the stream; bump it and extend the reader together
        /// if fields are added.
        /// </summary>
        const byte VERSION_1 = 1;

        /// <summary>
        /// Base data must be written first because the reading constructor chains to
        /// base(reportCfg, br) before it reads the version byte.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            bw.Write(max);

            isNew = false;
            isDirty = false;
        }

        /// <summary>
        /// A new report lists files not accessed in the last 90 days.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            max = 90;
        }

        #endregion

        #region Properties

        public override ReportTypes Type
        {
            get { return ReportTypes.LeastAccessedFiles; }
        }

        public override IReportDefinition Definition
        {
            get { return new LeastAccessedFilesDefinition(); }
        }

        #endregion

        #region Directories

        /// <summary>
        /// Number of days back from today; as a ushort it ranges from 0 to 65535. The setter marks
        /// the configuration dirty only when the value actually changes.
        /// </summary>
        ushort max;
        public ushort Max { 
            get{return max;}
            set
            {
                if (max != value)
                {
                    max = value;
                    isDirty = true;
                }
            }
        }
        #endregion


        #region  Execute

        /// <summary>
        /// The list is filled by _Execute. ExecuteFromUI returns this same instance, so a caller
        /// that holds it will see it cleared by the next run.
        /// </summary>
        [NonSerialized]
        List<LeastAccessedFilesReportItem> records = new List<LeastAccessedFilesReportItem>();
        bool logVerbose = false;

        /// <summary>
        /// Runs a non-verbose scan and then fires each completion action with the collected items
        /// and the file-access HTML template. A failure in one action is logged and the loop moves
        /// on to the next. A cancellation or a scan failure is caught below and returned in
        /// rr.Exception instead of being thrown.
        /// </summary>
        public override ReportResult Execute()
        {
            ReportResult rr = new ReportResult();
            try
            {
                logVerbose = false;
                _Execute();

                LeastAccessedFilesReportActionData ad = new LeastAccessedFilesReportActionData(this);
                ad.Items = records;

                foreach (uint id in this.reportCfg.CompleteActionIdsCfg.Ids)
                {
                    if (signalStop)
                    {
                        throw new Exception("Canceled");
                    }
                    else
                    {
                        try
                        {
                            ad.ActionId = id;
                            ActionCfg a = this.reportCfg.Dats.ActionsDat.GetItem(id);
                            if (a != null)
                            {
                                a.Execute(ad, reportCfg.Dats.CommonHtmlTemplatesDat.FileAccessReport.FullPath, this);
                            }
                        }
                        catch (Exception e)
                        {
                            Status(Priority.Error, String.Format("Unable to fire action.  Error: {0}", e.Message));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                rr.Exception = e;
            }

            return rr;
        }

        /// <summary>
        /// Interactive path: it logs every directory visited, and exceptions, including
        /// cancellation, reach the caller.
        /// </summary>
        public List<LeastAccessedFilesReportItem> ExecuteFromUI()
        {
            logVerbose = true;
            _Execute();
            return records;
        }

        /// <summary>
        /// Same order as LeastAccessedFilesReportItem.Columns.
        /// </summary>
        public List<string> ColumnHeaders
        {
            get
            {
                return new List<string>(new string[]{
                        "File", "Size", "Date Accessed"
                        });
            }
        }

        private void _Execute()
        {
            signalStop = false;
            records.Clear();
            ConfiguredDirectories.Clear();


            // The cutoff is midnight at the start of today minus Max days. For a run at 15:00 with
            // Max 90, it is 00:00 ninety days ago: a file accessed at 23:59 the day before
            // qualifies, while one accessed at exactly 00:00 does not, because the test is
            // strictly less than.
            DateTime today = DateTime.Now;
            latestDT = new DateTime(today.Year, today.Month, today.Day);
            latestDT = latestDT.AddDays(-1 * this.max);

            IEnumerable<string> dirs = directoriesCfg.GetConfiguredDirectories();
            foreach (string dir in dirs)
            {
                if (signalStop)
                {
                    throw new Exception(CANCELED_MSG);
                }

                ConfiguredDirectories.Add(dir);
                Share s = new Share(dir);
                MyDriveInfo di = new MyDriveInfo(s);

                // The block size is read from the share only when size-on-disk is enabled;
                // otherwise Recurse receives whatever BlockSize the drive info already holds.
                if (calculateSizeOnDisk)
                {
                    if (logVerbose)
                    {
                        Status(Priority.Info, String.Format("Retrieving disk block size.  Share: {0}", dir));
                    }
                    di.ScanBlockSize(this.Dats);
                }
                // Impersonates the share's server so the directory walk runs under that host's
                // configured account.
                using (new Impersonation(reportCfg.Dats.HostsDat.GetItem(s.Server)))
                {
                    Recurse(new Delimon.Win32.IO.DirectoryInfo(dir), true, di.BlockSize);
                }
            }
        }

        #endregion

        #region Recursin1

        /// <summary>
        /// Set by _Execute before any call to Recurse.
        /// </summary>
        DateTime latestDT;
        /// <summary>
        /// Lower bound in ticks. Files whose access time is not above it are left out of the
        /// report.
        /// </summary>
        const long RESERVED = 504910980000000000;

        /// <summary>
        /// The starting directory may be a reparse point, but reparse points below it are not
        /// entered. A stop request raised inside this method is rethrown at every level, so a
        /// stopped scan never returns as complete.
        /// </summary>
        private void Recurse(Delimon.Win32.IO.DirectoryInfo di, bool isHead, ulong blockSize)
        {
            if (signalStop)
            {
                throw new Exception(CANCELED_MSG);
            }

            // Skipping reparse points below the head keeps the walk from following junctions or
            // links into other trees, including ones that loop back.
            if (!isHead && (di.Attributes & Delimon.Win32.IO.FileAttributes.ReparsePoint) == Delimon.Win32.IO.FileAttributes.ReparsePoint)
            {
                return;
            }

            try
            {
                if (logVerbose)
                {
                    Status(Priority.Info, di.FullName);
                }

                // An error reading one file is logged at Notice level and the loop moves on to the
                // next file.
                foreach (Delimon.Win32.IO.FileInfo fi in di.GetFiles())
                {
                    if (signalStop)
                    {
                        throw new Exception(CANCELED_MSG);
                    }

                    try
                    {
                        if (!fi.Exists)
                        {
                            continue;
                        }

                        // Both bounds are strict: the access time must be earlier than the cutoff
                        // and later than RESERVED.
                        if (fi.LastAccessTime.Ticks < latestDT.Ticks)
                        {
                            if (fi.LastAccessTime.Ticks > RESERVED)
                            {
                                // Only get accessed dates that are possible.
                                records.Add(new LeastAccessedFilesReportItem(fi, blockSize));
                            }
                        }
                    }
                    catch (Exception e2)
                    {
                        Status(Priority.Notice, String.Format("Unable to read properties.  Filename: {0}\\{1}  Error: {2}",
                            di.FullName, fi.Name, e2.Message));
                    }
                }

                // Subdirectories are visited depth-first, after all files of the current
                // directory.
                foreach (Delimon.Win32.IO.DirectoryInfo d in di.GetDirectories())
                {
                    if (signalStop)
                    {
                        throw new Exception(CANCELED_MSG);
                    }

                    try
                    {
                        if (!d.Exists)
                        {
                            continue;
                        }

                        Recurse(d, false, blockSize);
                    }
                    catch (Exception e2)
                    {
                        // Without this rethrow, a cancellation raised deeper in the tree would be
                        // logged as an unreadable directory and the walk would keep going.
                        if (signalStop)
                        {
                            throw;
                        }
                        Status(Priority.Notice, String.Format("Unable to read properties.  Directory: {0}\\{1}  Error: {2}",
                            di.FullName, d.Name, e2.Message));
                    }
                }
            }
            catch (Exception e)
            {
                if (signalStop)
                {
                    throw;
                }
                // An unreadable directory, for example one with access denied, is logged and
                // skipped, and its siblings are still scanned.
                Status(Priority.Notice, String.Format("Unable to read properties.  Directory: {0}  Error: {1}",
                            di.FullName, e.Message));
            }
        }

        #endregion
    }
}
