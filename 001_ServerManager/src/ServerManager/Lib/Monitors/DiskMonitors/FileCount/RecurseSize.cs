/*
 * Walks a directory tree depth-first, adding each file's count and size on disk to a
 * MyDirectoryInfo. Each sub-directory's totals are merged into its parent. Excluded directories,
 * and reparse points below the head, are skipped. Read errors at any level are reported through
 * the observer and swallowed so the walk continues. Cancellation is polled through the shared ref
 * flag and surfaces as an exception that every catch rethrows.
 */
using System;
using System.IO;

using ServerManager.Lib.Templates.DiskMonitors.FileCount;
using ServerManager.Lib.Logging;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Monitors.DiskMonitors.FileCount
{
    public class RecurseSize
    {
        private IStatus observer;
        private FileCountTemplateCfg cfg;
        /// <summary>
        /// Passed to GetSizeOnDisk for every file; the monitor passes 0 when size on disk isn't
        /// wanted.
        /// </summary>
        private ulong blockSize;

        protected const string CANCELED_MSG = "Scan canceled.";

        public RecurseSize(FileCountTemplateCfg cfg, ulong blockSize, IStatus observer)
        {
            this.cfg = cfg;
            this.blockSize = blockSize;
            this.observer = observer;
        }

        /// <summary>
        /// Returns false only when the directory is excluded, or is a reparse point below the head,
        /// telling the caller to leave it out of the totals. It returns true otherwise, even when
        /// listing failed. The cancel flag is passed by ref, so a stop set on the caller's field is
        /// seen mid-walk.
        /// </summary>
        public bool Recurse(MyDirectoryInfo myDirInfo, bool isHead, bool verbose, ref bool cancel)
        {
            const string EXCLUDING_MSG = "Excluding '{0}'";
            const string SCANNING_MSG = "Scanning '{0}' ...";
            const string COULD_NOT_CALC_SIZES_MSG = "Unable to calculate count.  Filename: {0}\\{1}  Error: {2}";
            const string COULD_DETERMINE_COUNT = "Unable to calculate count.  Directory: {0}\\{1}  Error: {2}";
            const string COULD_DETERMINE_COUNT2 = "Unable to calculate count.  Directory: {0}  Error: {1}";

            if (cancel)
            {
                throw new Exception(CANCELED_MSG);
            }

            try
            {
                if (cfg.DirectoriesCfg.Exclude(myDirInfo.AccessPath))
                {
                    observer.Status(Priority.Info, string.Format(EXCLUDING_MSG, myDirInfo.AccessPath));
                    return false;
                }

                if (verbose)
                {
                    observer.Status(Priority.Info, string.Format(SCANNING_MSG, myDirInfo.AccessPath));
                }

                DirectoryInfo directoryInfo = new DirectoryInfo(myDirInfo.AccessPath);

                // Skipping reparse points below the head keeps junctions and links from being
                // followed, which could count files twice or loop. The head itself is scanned even
                // if it is one.
                if (!isHead && (directoryInfo.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
                {
                    return false;
                }

                FileInfo[] files = directoryInfo.GetFiles();

                foreach (FileInfo fi in files)
                {
                    if (cancel)
                    {
                        throw new Exception(CANCELED_MSG);
                    }

                    try
                    {
                        if (!fi.Exists)
                        {
                            continue;
                        }

                        // The count is raised before the size call, so a file whose size fails is
                        // still counted.
                        myDirInfo.FileCount++;

                        myDirInfo.Size += fi.GetSizeOnDisk(blockSize);
                    }
                    catch (Exception e)
                    {
                        if (cancel)
                        {
                            throw;
                        }

                        observer.Status(Priority.Notice, string.Format(COULD_NOT_CALC_SIZES_MSG,
                            directoryInfo.FullName, fi.Name, e.Message));
                    }
                }

                DirectoryInfo[] directoryInfos = directoryInfo.GetDirectories();

                foreach (DirectoryInfo di in directoryInfos)
                {
                    if (cancel)
                    {
                        throw new Exception(CANCELED_MSG);
                    }

                    try
                    {
                        if (!di.Exists)
                        {
                            continue;
                        }

                        // Raised before the recursion, so every listed child is counted, even one
                        // that turns out excluded or a reparse point. A child's totals are merged
                        // only when Recurse returns true.
                        myDirInfo.SubDirectoryCount++;

                        MyDirectoryInfo myDirInfo1 = new MyDirectoryInfo(di, true);

                        if (!Recurse(myDirInfo1, false, verbose, ref cancel))
                        {
                            continue;
                        }

                        if (cancel)
                        {
                            throw new Exception(CANCELED_MSG);
                        }

                        myDirInfo.AppendSubDirInfo(myDirInfo1);
                    }
                    catch (Exception e)
                    {
                        if (cancel)
                        {
                            throw;
                        }

                        observer.Status(Priority.Notice, string.Format(COULD_DETERMINE_COUNT,
                            directoryInfo.FullName, di.Name, e.Message));
                    }
                }
            }
            catch (Exception e)
            {
                // Cancellation propagates. Any other failure, such as a denied listing, is only
                // reported, and whatever was counted so far stays.
                if (cancel)
                {
                    throw;
                }

                observer.Status(Priority.Notice, string.Format(COULD_DETERMINE_COUNT2,
                    myDirInfo.AccessPath, e.Message));
            }

            return true;
        }
    }
}
