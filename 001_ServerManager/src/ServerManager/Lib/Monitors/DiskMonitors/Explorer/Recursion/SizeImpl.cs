using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Security;
using ServerManager.Lib.Threading;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion
{
    /// <summary>
    /// "Calculate Size" of the disk explorer: walks the selected disk or directory with all its
    /// sub-directories under the host's credentials and adds up the size on disk, the files and
    /// the sub-directories of each directory. The walk runs in the background; the figures are
    /// handed to the tree nodes (which are then marked recursed) on the UI thread when it ends.
    /// </summary>
    public class SizeImpl : BaseBackgroundWorker
    {
        private readonly Dats dats;
        private readonly ExplorerListViewCtrl listView;
        private readonly FileSystemTreeNode treeNode;
        private readonly string rootPath;
        private readonly string server;
        private readonly ulong blockSize;
        /// <summary>
        /// The totals of every directory walked, by full path (case-insensitive).
        /// </summary>
        private readonly Dictionary<string, MyDirectoryInfo> totals = new Dictionary<string, MyDirectoryInfo>(StringComparer.OrdinalIgnoreCase);

        public SizeImpl(Dats dats, ExplorerListViewCtrl listView, FileSystemTreeNode treeNode)
        {
            this.dats = dats;
            this.listView = listView;
            this.treeNode = treeNode;
            // Read on the UI thread; the worker only touches these copies.
            this.rootPath = treeNode.MyDirectoryInfo.AccessPath;
            this.server = treeNode.MyDriveInfo.Share.Server;
            this.blockSize = treeNode.MyDriveInfo.BlockSize;
        }

        public override Icon Icon
        {
            get { return Resources.calculate_sizes; }
        }

        public override string InitialMessage
        {
            get { return "Calculating size..."; }
        }

        protected override void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                using (new Impersonation(dats.HostsDat.GetItem(server)))
                {
                    Scan(new DirectoryInfo(rootPath));
                }
            }
            catch (Exception ex)
            {
                t.ReportProgress(-1, ex);
            }
        }

        /// <summary>
        /// The totals of one directory: its own files plus the totals of each sub-directory, which
        /// also counts as one sub-directory. A directory that cannot be read is reported and
        /// counts as empty.
        /// </summary>
        private MyDirectoryInfo Scan(DirectoryInfo dir)
        {
            MyDirectoryInfo info = new MyDirectoryInfo(dir, false);
            totals[dir.FullName] = info;
            if (Canceled) return info;

            t.ReportProgress(0, new LogMessage(Priority.Debug, dir.FullName));
            try
            {
                foreach (FileInfo fi in dir.GetFiles())
                {
                    info.AppendSizeInfo(fi, blockSize);
                }
                foreach (DirectoryInfo sub in dir.GetDirectories())
                {
                    if (Canceled) break;
                    info.AppendSubDirInfo(Scan(sub));
                    info.SubDirectoryCount++;
                }
            }
            catch (Exception ex)
            {
                t.ReportProgress(0, new LogMessage(Priority.Error, string.Format("{0}: {1}", dir.FullName, ex.Message)));
            }
            return info;
        }

        protected override void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (lastError != null) throw lastError;
                if (!Canceled)
                {
                    Apply(treeNode);
                    listView.RefreshView(true);
                }
                owner.OnComplete(DialogResult.OK);
            }
            catch (Exception ex)
            {
                try
                {
                    observer.Status(Priority.Error, ex.Message);
                    owner.OnError();
                }
                catch (Exception innerEx)
                {
                    CBMessageBox.Show(innerEx);
                }
            }
        }

        /// <summary>
        /// Copies the totals into the node and the nodes below it that were walked.
        /// </summary>
        private void Apply(FileSystemTreeNode node)
        {
            MyDirectoryInfo info;
            if (node.MyDirectoryInfo == null || !totals.TryGetValue(node.MyDirectoryInfo.AccessPath, out info)) return;

            node.MyDirectoryInfo.Size = info.Size;
            node.MyDirectoryInfo.FileCount = info.FileCount;
            node.MyDirectoryInfo.SubDirectoryCount = info.SubDirectoryCount;
            node.Recursed = true;

            foreach (TreeNode child in node.Nodes)
            {
                FileSystemTreeNode fsChild = child as FileSystemTreeNode;
                if (fsChild != null) Apply(fsChild);
            }
        }
    }
}
