/*
 * Deletes files from each configured directory of a host, optionally recursing into
 * sub-directories, and records one result item per top-level directory. Execute runs the whole
 * scan inside an Impersonation scope for the host and, for each directory, rebuilds the age cutoff
 * and the include and exclude regexes in shared fields that DeleteFiles then reads during the
 * recursion. DeleteFiles walks sub-directories before the files of the current directory and adds
 * counts and sizes into the single item passed down. A failure in one directory is recorded as an
 * error item for that directory and the loop goes on, while a stop signal ends the run.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.IO;
using ServerManager.Lib.Templates.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner
{
    public class DirectoryCleanerMonitor : BaseFunctionMonitor
    {
        /// <summary>
        /// Set in Initialize, so Execute must not run before Initialize has.
        /// </summary>
        DirectoryCleanerTemplateCfg typeCfg;
        /// <summary>
        /// Files last written before this tick value are deleted when EnforceMaxDays is on; it
        /// stays 0 otherwise and is then not consulted.
        /// </summary>
        long minimumTicks;
        /// <summary>
        /// Rebuilt from the template for each directory in Execute and read by every recursive
        /// DeleteFiles call for that directory.
        /// </summary>
        Regex regExMasks;
        Regex regExExclusionMasks;

        //------------------------------------------
        // constructors
        //------------------------------------------
        public DirectoryCleanerMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base(hostCfg, templateCfg, startDateTime, observer) { }

        //------------------------------------------
        // execute
        //------------------------------------------
        protected override void Initialize(bool controlThread)
        {
            base.Initialize(controlThread);
            // The base initialization runs first, and the cast assumes the template's config is a
            // DirectoryCleanerTemplateCfg, otherwise it throws InvalidCastException.
            typeCfg = (DirectoryCleanerTemplateCfg)templateCfg.BaseCfg;
        }
        protected override MonitorActionData CreateCompleteActionData(MonitorResult result) { return new DirectoryCleanerActionData(this, (DirectoryCleanerResult)result); }
        protected override MonitorActionData CreateErrorActionData(MonitorResult result) { return new DirectoryCleanerActionData(this, (DirectoryCleanerResult)result); }
        protected override HtmlTemplateCfg GetCompleteHtmlTemplate() { return templateCfg.Dats.CommonHtmlTemplatesDat.DirectoryCleaner; }

        protected override MonitorResult Execute()
        {
            DirectoryCleanerResult result = new DirectoryCleanerResult();

            // All enumeration and deletion below happen under this scope, which is disposed when
            // the loop ends or an exception leaves it.
            using (new Impersonation(hostCfg))
            {
                foreach (String directory in typeCfg.DirectoriesCfg.GetConfiguredDirectories(hostCfg))
                {
                    if (signalStop)
                    {
                        // Checked per directory here and per file in DeleteFiles; a cancel thrown
                        // inside DeleteFiles is first caught below as that directory's error, and
                        // this check then ends the run on the next directory.
                        throw new Exception(CANCELED_MSG);
                    }
                    // Only when sub-directories are not monitored are top-level entries checked
                    // against the exclusion list; otherwise every configured directory is scanned.
                    if (!typeCfg.DirectoriesCfg.MonitorSubDirectories && typeCfg.DirectoriesCfg.Exclude(directory))
                    {
                        Status(Priority.Debug, String.Format("Excluding sub-directory: {0}", directory));
                        continue;
                    }
                    Status(Priority.Debug, String.Format("Scanning '{0}'...", directory));
                    try
                    {
                        // Reset before each directory so a cutoff from an earlier pass is not
                        // reused when EnforceMaxDays is off, and recomputed per directory when it
                        // is on.
                        minimumTicks = 0;
                        if (typeCfg.EnforceMaxDays)
                        {
                            minimumTicks = typeCfg.GetMinimumTicks();
                        }
                        regExMasks = CBFile.CreateRegEx(typeCfg.Masks);
                        regExExclusionMasks = CBFile.CreateRegEx(typeCfg.ExclusionMasks);

                        DirectoryInfo di = new DirectoryInfo(directory);

                        //-----------------------------
                        // create result per dir
                        //-----------------------------
                        DirectoryCleanerResultItem item = new DirectoryCleanerResultItem(directory);

                        // Fills the item's before counts, deleted counts and sizes across the
                        // whole sub-tree when Recurse is on.
                        DeleteFiles(di, item);
                        if (item.NumberOfFilesDeleted > 0)
                        {
                            item.Message = String.Format("Deleted {0} files totaling {1}", item.NumberOfFilesDeleted, BinarySize.Format(item.SizeOfFilesDeleted));
                        }
                        else
                        {
                            item.Message = "No files deleted";
                        }
                        String message = String.Format("'{0}': {1}", directory, item.Message);
                        Status(Priority.Info, message);
                        // Only an item without a recorded exception is marked OK and given an end
                        // time.
                        if (item.Exception == null)
                        {
                            item.MonitorState = MonitorStates.OK;
                            item.EndTime = DateTime.Now;
                        }
                        result.Add(item);
                    }
                    catch (Exception ex)
                    {
                        Status(Priority.Error, String.Format("{0}: {1}", directory, ex.Message));
                        // A directory that throws, for example because it does not exist, still
                        // appears in the result as an error item.
                        result.Add(directory, ex);
                    }
                }
            }
            // Called once after every directory has been added, so the result's state reflects all
            // items.
            result.SetMonitorState();
            return result;
        }
        /// <summary>
        /// Recurses depth first into sub-directories, skipping excluded ones, then handles this
        /// directory's files; all totals go into the same item, so they cover the whole tree.
        /// </summary>
        private void DeleteFiles(DirectoryInfo di, DirectoryCleanerResultItem item)
        {
            //-----------------------------
            // recurse sub-dirs first
            //-----------------------------
            if (typeCfg.Recurse)
            {
                foreach (DirectoryInfo dir in di.GetDirectories())
                {
                    if (typeCfg.DirectoriesCfg.Exclude(dir.FullName))
                    {
                        Status(Priority.Debug, String.Format("Excluding sub-directory: {0}", dir.FullName));
                        continue;
                    }
                    DeleteFiles(dir, item);
                }
            }
            FileInfo[] files = di.GetFiles();
            // Every file is counted before masks are applied, so FileCountBefore includes files
            // that are skipped.
            item.FileCountBefore += (ulong)files.Length;
            foreach (FileInfo file in files)
            {
                if (signalStop)
                {
                    // Thrown outside the per-file try, so it is not swallowed as a warning but
                    // leaves DeleteFiles.
                    throw new Exception(CANCELED_MSG);
                }
                try
                {
                    ulong len = (ulong)file.Length;
                    // Added for every file before matching, so SizeBefore always includes the size
                    // of each file later deleted.
                    item.SizeBefore += len;

                    //-----------------------------
                    // pattern matching
                    //-----------------------------
                    if (typeCfg.Masks == null || typeCfg.Masks.Count == 0 || regExMasks.IsMatch(file.Name))
                    {
                        if (typeCfg.ExclusionMasks != null && typeCfg.ExclusionMasks.Count > 0 && regExExclusionMasks.IsMatch(file.Name))
                        {
                            continue;
                        }
                        bool delete = false;
                        if (typeCfg.EnforceMaxDays)
                        {
                            // Strictly earlier than the cutoff; a file written exactly at the
                            // cutoff tick is kept.
                            delete = file.LastWriteTime.Ticks < minimumTicks;
                        }
                        else
                        {
                            delete = true;
                        }
                        // Delete is only called when the file qualifies, and counts rise only when
                        // it reports success.
                        if (delete && CBFile.Delete(file.FullName))
                        {
                            item.NumberOfFilesDeleted++;
                            item.SizeOfFilesDeleted += len;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A per-file failure is logged as a warning and the scan continues with the
                    // next file.
                    Status(Priority.Warning, ex.Message);
                }
            }
        }
    }
}
