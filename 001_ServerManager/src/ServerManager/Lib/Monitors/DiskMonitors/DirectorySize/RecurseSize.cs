/*
 * Walks a directory tree depth-first, adding each file's size to its directory's MyDirectoryInfo
 * and folding each child's totals into its parent once the child is done. The caller's list
 * receives only the direct children of the starting directory. Errors on one file or directory are
 * reported through the IStatus observer and skipped, while a set cancel flag becomes an exception
 * that unwinds the whole walk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.IO;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectorySize
{
    public class RecurseSize
    {
        private ServerManager.Lib.Logging.IStatus observer;
        private DirectorySizeTemplateCfg cfg;
        private ulong blockSize;
        /// <summary>
        /// Set by the public overload for each walk and filled only at the head level.
        /// </summary>
        private List<MyDirectoryInfo> subDirectories;
        protected const string CANCELED_MSG = "Scan canceled.";

        public RecurseSize(DirectorySizeTemplateCfg cfg, ulong blockSize, IStatus observer)
        {
            this.cfg = cfg;
            this.blockSize = blockSize;
            this.observer = observer;
        }

        /// <summary>
        /// Returns false only when the start directory is excluded.
        /// </summary>
        public bool Recurse(MyDirectoryInfo myDirInfo, List<MyDirectoryInfo> subDirectories, bool verbose, ref bool cancel)
        {
            this.subDirectories = subDirectories;
            return Recurse(myDirInfo, true, verbose, ref cancel);
        }

        public bool Recurse(MyDirectoryInfo myDirInfo, bool isHead, bool verbose, ref bool cancel)
        {
            // The flag is passed by reference, so a stop set by the caller during the walk is seen
            // at every check.
            if (cancel)
                throw new Exception(CANCELED_MSG);

            try
            {
                if (cfg.DirectoriesCfg.Exclude(myDirInfo.AccessPath))
                {
                    observer.Status(Priority.Info, string.Format("Excluding '{0}'", myDirInfo.AccessPath));
                    return false;
                }

                if (verbose)
                    observer.Status(Priority.Info, String.Format("Scanning '{0}' ...", myDirInfo.AccessPath));

                DirectoryInfo di = new DirectoryInfo(myDirInfo.AccessPath);

                // Don't traverse mount points and symlinks
                if (!isHead && ((di.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint))
                    return false;

                foreach (FileInfo fi in di.GetFiles())
                {
                    if (cancel)
                        throw new Exception(CANCELED_MSG);

                    try
                    {
                        if (!fi.Exists)
                            continue;

                        myDirInfo.AppendSizeInfo(fi, blockSize);
                    }
                    catch (Exception ex)
                    {
                        // While canceling, errors are rethrown so the outer handlers rethrow too
                        // and the walk stops.
                        if (cancel)
                            throw;

                        observer.Status(Priority.Notice, String.Format("Unable to calculate size.  Filename: {0}\\{1}  Error: {2}", di.FullName, fi.Name, ex.Message));
                    }
                }

                foreach (DirectoryInfo subDi in di.GetDirectories())
                {
                    if (cancel)
                        throw new Exception(CANCELED_MSG);

                    try
                    {
                        if (!subDi.Exists)
                            continue;

                        // Counted before the child is built and walked, so a child whose setup
                        // throws is still counted though its size is never added.
                        myDirInfo.SubDirectoryCount++;

                        MyDirectoryInfo myDirInfoSub = new MyDirectoryInfo(di, subDi, true);

                        Recurse(myDirInfoSub, false, verbose, ref cancel);
                        if (cancel)
                            throw new Exception(CANCELED_MSG);

                        // The child's totals are added only after its own subtree is done.
                        myDirInfo.AppendSubDirInfo(myDirInfoSub);
                        if (isHead && subDirectories != null)
                            subDirectories.Add(myDirInfoSub);
                    }
                    catch (Exception ex)
                    {
                        if (cancel)
                            throw;

                        observer.Status(Priority.Notice, String.Format("Unable to calculate size.  Directory: {0}\\{1}  Error: {2}", di.FullName, subDi.Name, ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                if (cancel)
                    throw;

                observer.Status(Priority.Notice, String.Format("Unable to calculate size.  Directory: {0}  Error: {1}", myDirInfo.AccessPath, ex.Message));
            }

            // Partial totals still count as success; errors below the head show up only as status
            // messages.
            return true;
        }
    }
}
