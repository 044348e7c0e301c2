using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.Monitors.TempFiles;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Security;
using ServerManager.Lib.Threading;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles
{
    /// <summary>
    /// Totals of a temporary files scan: size on disk, files and sub-directories of all the
    /// host's temporary directories.
    /// </summary>
    public class TempFilesImplSummary
    {
        public ulong totalSize;
        public ulong totalFileCount;
        public ulong totalSubDirCount;
    }

    /// <summary>
    /// The temporary files report: finds the host's temporary directories (system, user
    /// profiles, Internet Explorer caches) and walks each of them under the host's credentials,
    /// building one checked tree node per directory with its whole sub-tree, its files and its
    /// totals. The view opens when the walk ends (Yes).
    /// </summary>
    public class TempFilesImpl : BaseBackgroundWorker
    {
        private readonly HostCfg hostCfg;
        private readonly List<TempDirectoryTreeNode> treeNodes = new List<TempDirectoryTreeNode>();

        public TempFilesImpl(HostCfg hostCfg)
        {
            this.hostCfg = hostCfg;
        }

        public override Icon Icon
        {
            get { return Resources.temp_files; }
        }

        public override string InitialMessage
        {
            get { return string.Format("Scanning temporary files on {0}...", hostCfg.ShortDisplay); }
        }

        public override bool DisplayViewButton
        {
            get { return true; }
        }

        public List<TempDirectoryTreeNode> TreeNodes
        {
            get { return treeNodes; }
        }

        public TempFilesImplSummary GetSummary()
        {
            TempFilesImplSummary summary = new TempFilesImplSummary();
            foreach (TempDirectoryTreeNode node in treeNodes)
            {
                summary.totalSize += node.MyDirectoryInfo.Size;
                summary.totalFileCount += node.MyDirectoryInfo.FileCount;
                summary.totalSubDirCount += node.MyDirectoryInfo.SubDirectoryCount;
            }
            return summary;
        }

        protected override void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                using (new Impersonation(hostCfg))
                {
                    List<TempDirectory> tempDirectories = new TempFilesHelper(hostCfg).GetTempAccessPaths();
                    foreach (TempDirectory tempDirectory in tempDirectories)
                    {
                        if (Canceled) break;
                        DirectoryInfo dir = new DirectoryInfo(tempDirectory.AccessPath);
                        if (!dir.Exists)
                        {
                            t.ReportProgress(0, new LogMessage(Priority.Warning, string.Format("{0}: not found.", tempDirectory.AccessPath)));
                            continue;
                        }
                        MyDriveInfo driveInfo = new MyDriveInfo(new Share(tempDirectory.AccessPath));
                        TempDirectoryTreeNode node = new TempDirectoryTreeNode(hostCfg.Dats, driveInfo, dir, false);
                        Scan(node, dir, driveInfo);
                        tempDirectory.MyDirectoryInfo = node.MyDirectoryInfo;
                        treeNodes.Add(node);
                    }
                }
            }
            catch (Exception ex)
            {
                t.ReportProgress(-1, ex);
            }
        }

        /// <summary>
        /// Fills the node with its files and one child node per sub-directory, and its totals
        /// with those of the whole sub-tree; a directory that cannot be read is reported and
        /// counts as empty.
        /// </summary>
        private void Scan(FileSystemTreeNode node, DirectoryInfo dir, MyDriveInfo driveInfo)
        {
            t.ReportProgress(0, new LogMessage(Priority.Debug, dir.FullName));
            MyDirectoryInfo info = node.MyDirectoryInfo;
            info.Reset();
            try
            {
                foreach (FileInfo fi in dir.GetFiles())
                {
                    node.AddFileInfo(fi);
                    info.AppendSizeInfo(fi, driveInfo.BlockSize);
                }
                foreach (DirectoryInfo sub in dir.GetDirectories())
                {
                    if (Canceled) break;
                    DirectoryTreeNode child = new DirectoryTreeNode(hostCfg.Dats, driveInfo, dir, sub, false, true);
                    Scan(child, sub, driveInfo);
                    node.Nodes.Add(child);
                    info.AppendSubDirInfo(child.MyDirectoryInfo);
                    info.SubDirectoryCount++;
                }
            }
            catch (Exception ex)
            {
                t.ReportProgress(0, new LogMessage(Priority.Error, string.Format("{0}: {1}", dir.FullName, ex.Message)));
            }
            node.Recursed = true;
        }

        protected override void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (lastError != null) throw lastError;
                TempFilesImplSummary summary = GetSummary();
                observer.Status(Priority.Info, string.Format("{0} temporary directories, {1} files, {2}.",
                    treeNodes.Count, summary.totalFileCount, Formatting.BinarySize.Format(summary.totalSize)));
                owner.OnComplete(DialogResult.Yes);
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
    }

    /// <summary>
    /// The temporary files report of one host: the temporary directories found by a
    /// TempFilesImpl scan, shown in a TempFilesCtrl where they can be checked and deleted.
    /// </summary>
    public class TempFilesReportForm : CBForm
    {
        private readonly TempFilesCtrl tempFilesCtrl;

        public TempFilesReportForm(HostCfg hostCfg, TempFilesImpl impl)
        {
            this.tempFilesCtrl = new TempFilesCtrl();
            this.tempFilesCtrl.Dock = DockStyle.Fill;
            this.Controls.Add(this.tempFilesCtrl);
            this.ClientSize = new Size(800, 550);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Icon = Resources.temp_files;
            this.Text = string.Format("{0} - Temporary Files", hostCfg.ShortDisplay);
            this.tempFilesCtrl.Initialize(hostCfg, impl);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            this.tempFilesCtrl.Close();
            base.OnFormClosed(e);
        }
    }
}
