/*
 * Presents the drives and file shares of one host as a checkable tree and reports the user's
 * choices as files and directory paths. SetHost fills the top level under the host's impersonated
 * credentials. Directory and file children are loaded lazily when a node is expanded, selected or
 * double-clicked, and each refresh re-reads the directory and reconciles the existing child nodes
 * against it by name. Initialize must come before SetHost, because the Dats and IStatus it stores
 * are handed to every node, and Dats is used to look up credentials on later refreshes. Results
 * are read back through SelectedFiles and SelectedDirectories, and the AfterSelect and
 * FileDoubleClicked events carry plain paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net;
using ServerManager.Lib.Security;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Forms
{
    public partial class ShareCtrl : CBCtrl
    {
        /// <summary>
        /// Copied into each disk node when SetHost builds it and passed on to every child, so
        /// changing ShowFiles afterwards only takes effect on the next SetHost.
        /// </summary>
        private bool showFiles = false;

        private ServerManager.Lib.Dat.Dats dats;
        /// <summary>
        /// May be null. SetHost checks it before reporting unreachable shares, and when it is null
        /// those shares are dropped without any notice.
        /// </summary>
        private IStatus observer;

        public ShareCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the data and status sink that SetHost passes to each DiskTreeNode. It must run
        /// first, because the nodes use dats on every refresh to find the credentials for their
        /// server.
        /// </summary>
        public void Initialize(Dats dats, IStatus observer)
        {
            this.dats = dats;
            this.observer = observer;
        }

        public void ClearCheckBoxes()
        {
            tvw.CheckAll(false);
        }

        public void SelectLevel1(bool check)
        {
            tvw.SelectLevel1(check);
        }

        /// <summary>
        /// Reads and writes the inner tree's setting directly; this control keeps no copy of it.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoCheckChildNodes
        {
            get { return tvw.AutoCheckChildNodes; }
            set { tvw.AutoCheckChildNodes = value; }
        }

        /// <summary>
        /// An unchecked highlighted file node takes priority and is returned alone. Otherwise every
        /// checked FileTreeNode in the whole tree is collected. Example: with a.txt highlighted but
        /// unchecked and b.txt checked, the result is only a.txt; check a.txt as well and the walk
        /// returns both.
        /// </summary>
        [Browsable(false)]
        public List<FileInfo> SelectedFiles
        {
            get
            {
                List<FileInfo> selectedFiles = new List<FileInfo>();

                // A checked selection is not returned alone, because the checked walk below
                // already includes it.
                if (tvw.SelectedNode != null && !tvw.SelectedNode.Checked)
                {
                    FileTreeNode tn = tvw.SelectedNode as FileTreeNode;

                    if (tn != null)
                    {
                        selectedFiles.Add(tn.FileInfo);
                        return selectedFiles;
                    }
                }

                // Also reached when the highlighted node is unchecked but is not a file, such as a
                // directory; then only checked files count.
                foreach (TreeNode tn in tvw.Nodes)
                    this.GetSelectedFiles(tn, selectedFiles);

                return selectedFiles;
            }
        }

		/// <summary>
		/// Visits every descendant, even under an unchecked node, so checked files deep inside an
		/// unchecked folder are still found.
		/// </summary>
		private void GetSelectedFiles(TreeNode tn, List<FileInfo> selectedFiles)
		{
            if (tn.Checked)
            {
                FileTreeNode ftn = tn as FileTreeNode;

				if (ftn != null)
                    selectedFiles.Add(ftn.FileInfo);
            }


            foreach (TreeNode tn2 in tn.Nodes)
                this.GetSelectedFiles(tn2, selectedFiles);
		}

        /// <summary>
        /// Three cases, in order. When the tree's IsNodeChecked is true, all checked disk and
        /// directory nodes are returned. Otherwise an unchecked highlighted disk or directory node
        /// is returned alone. Otherwise the same checked walk runs. Results are the nodes'
        /// AccessPath values, not their captions.
        /// </summary>
        [Browsable(false)]
        public List<string> SelectedDirectories
        {
            get
            {
                List<string> selectedDirectories = new List<string>();

                if (tvw.IsNodeChecked)
                {
                    foreach (TreeNode tn in tvw.Nodes)
                        this.GetSelectedDirectories(tn, selectedDirectories);

                    return selectedDirectories;
                }

                if (tvw.SelectedNode != null && !tvw.SelectedNode.Checked)
                {
                    FileSystemTreeNode fstn = tvw.SelectedNode as FileSystemTreeNode;

                    if (fstn != null)
                    {
                        selectedDirectories.Add(fstn.MyDirectoryInfo.AccessPath);
                        return selectedDirectories;
                    }
                }

                foreach (TreeNode tn in tvw.Nodes)
                    this.GetSelectedDirectories(tn, selectedDirectories);

                return selectedDirectories;
            }
        }

		/// <summary>
		/// FileTreeNode does not derive from FileSystemTreeNode, so checked files are skipped here.
		/// Children are still walked under unchecked nodes.
		/// </summary>
		private void GetSelectedDirectories(TreeNode tn, List<string> selectedDirectories)
		{
            if (tn.Checked)
            {
                FileSystemTreeNode fstn = tn as FileSystemTreeNode;

				if (fstn != null)
                    selectedDirectories.Add(fstn.MyDirectoryInfo.AccessPath);
            }

            foreach (TreeNode tn2 in tn.Nodes)
                this.GetSelectedDirectories(tn2, selectedDirectories);
		}

		[DefaultValue(false)]
        public bool ShowFiles
        {
            get { return this.showFiles; }
            set { this.showFiles = value; }
        }

        /// <summary>
        /// Rebuilds the top level from scratch. Old nodes are cleared before any lookup, so a
        /// failure leaves the tree empty. All enumeration and accessibility checks run under the
        /// given host's credentials.
        /// </summary>
        public void SetHost(HostCfg hostCfg)
        {
            tvw.Nodes.Clear();

            using (new Impersonation(hostCfg))
            {
                // Keyed by each share's text, so shares come out in name order. SortedList.Add
                // throws if the key is already present.
                SortedList sl = new SortedList();

                // For the local machine, fixed drives are listed directly. For any other host,
                // only its published shares are used.
                if (DnsHelper.IsHostNameOrIpLocal(hostCfg.Host))
                {
                    string serverName = Dns.GetHostName();

                    // Enumerate local fixed drives.
                    foreach (DriveInfo di in DriveInfo.GetDrives())
                    {
                        if (di.DriveType == DriveType.Fixed)
                        {
                            string driveName = di.Name;

                            // Strips the trailing separator, so a drive name of C:\ becomes C:,
                            // before it is wrapped as a Share for this server.
                            if (driveName.EndsWith(@"\"))
                                driveName = driveName.Remove(driveName.Length - 1, 1);

                            Share share = new Share(serverName, driveName, null, ShareType.Disk, null);

                            sl.Add(share.ToString(), share);
                        }
                    }

                    // Failures here are swallowed, including a duplicate key from Add. That ends
                    // the share loop but keeps the drives already added.
                    try
                    {
                        ShareCollection shares = ShareCollection.GetShares(serverName);

                        if (shares != null)
                        {
                            // Enumerate shares excluding remote drives.
                            foreach (Share share in shares)
                            {

                                if (!share.IsDiskShare &&
                                    share.IsFileSystem)
                                {
                                    sl.Add(share.ToString(), share);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    // Unlike the local branch, errors from GetShares propagate to the caller, and
                    // disk shares are kept as well.
                    ShareCollection shares = ShareCollection.GetShares(hostCfg.Host);

                    if (shares != null)
                    {
                        foreach (Share share in shares)
                        {

                            if (share.IsFileSystem)
                            {
                                sl.Add(share.ToString(), share);
                            }
                        }
                    }

                    // An empty result becomes an exception here, whereas the local branch may
                    // finish with an empty list and an empty tree.
                    if (sl == null || sl.Count == 0)
                        throw new Exception("No shares available.");
                }

                List<MyDriveInfo> myDriveInfos = new List<MyDriveInfo>();

                foreach (Share share in sl.Values)
                {
                    MyDriveInfo di = new MyDriveInfo(share);

                    try
                    {
                        // Called only for its exception; the return value is ignored. A share that
                        // throws is reported at Notice priority and left out of the tree.
                        di.IsAccessable();
                        myDriveInfos.Add(di);
                    }
                    catch (Exception ex2) 
                    {
                        if (this.observer != null)
                            this.observer.Status(Priority.Notice, ex2.Message);
                    }
                }

                //
                // Add nodes.
                //
                List<DiskTreeNode> listTreeNodes = new List<DiskTreeNode>();

                // Each node receives the control's current dats, showFiles and observer, and
                // copies them to the nodes it creates later.
                foreach (MyDriveInfo di in myDriveInfos)
                    listTreeNodes.Add(new DiskTreeNode(this.dats, di, this.showFiles, this.observer));

                // Re-sorts beyond the SortedList's key order. Because false orders before true,
                // shares whose IsDiskShare is true come first, and each group is then ordered by
                // its text. Example: a disk share keyed B and a non-disk share keyed A give B,
                // then A.
                var je =
                     from i in listTreeNodes
                     orderby !i.MyDriveInfo.Share.IsDiskShare, i.MyDriveInfo.Share.ToString()
                     select i;

                tvw.Nodes.AddRange(je.ToArray<DiskTreeNode>());
            }
        }

        /// <summary>
        /// Shows a wait cursor and repaints first, because CBExpand may have to read a slow share.
        /// The cursor is reset after the catch, so it is restored whether or not the expand failed.
        /// </summary>
        private void tvw_AfterExpand(object sender, TreeViewEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.Refresh();

                BaseTreeNode tn = e.Node as BaseTreeNode;

                if (tn != null)
                    tn.CBExpand();
            }
            catch (Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Selecting a node loads it: a collapsed node is expanded through CBExpand, and an
        /// expanded one re-reads its children. AfterSelect is then raised with a path: FullName for
        /// a file node, AccessPath for a directory or disk node. Other node types raise nothing.
        /// </summary>
        private void tvw_AfterSelect(object sender, TreeViewEventArgs e)
        { 
            try
            {
                BaseTreeNode tn = e.Node as BaseTreeNode;

                if (tn != null)
                {
                    if (!tn.Expanded)
                        tn.CBExpand();
                    else
                        tn.RefreshChildren();
                }

                if (this.AfterSelect != null)
                {
                    // The three node classes are unrelated siblings, so at most one of these casts
                    // succeeds and the event fires at most once per selection.
                    FileTreeNode ftn = tn as FileTreeNode;

                    if (ftn != null)
                        this.AfterSelect(this, ftn.FileInfo.FullName);

                    DirectoryTreeNode dtn = tn as DirectoryTreeNode;

                    if (dtn != null)
                        this.AfterSelect(this, dtn.MyDirectoryInfo.AccessPath);

                    DiskTreeNode dn = tn as DiskTreeNode;

                    if (dn != null)
                        this.AfterSelect(this, dn.MyDirectoryInfo.AccessPath);
                }
            }
            catch (Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
            }
        }

        public delegate void FileDoubleClickedHandler(object sender, string fileName);
        /// <summary>
        /// Raised only for file nodes, with the file's full name.
        /// </summary>
        public event FileDoubleClickedHandler FileDoubleClicked;

        public delegate void FileSystemItemClickedHandler(object sender, string path);
        /// <summary>
        /// Carries a path string rather than a node, because the node classes are private to this
        /// control.
        /// </summary>
        public event FileSystemItemClickedHandler AfterSelect;

		/// <summary>
		/// While the tree does not report Collapsing, re-reads the highlighted node's children and
		/// expands it, then raises FileDoubleClicked for file nodes. Errors are shown in a message
		/// box.
		/// </summary>
		private void tvw_OnMouseDoubleClicked(object sender, EventArgs e)
		{
			try
			{
                // The return sits inside the try, so the finally still resets the cursor.
                if (this.tvw.Collapsing)
                    return;

				this.Cursor = Cursors.WaitCursor;
				this.Refresh();

                BaseTreeNode tn = tvw.SelectedNode as BaseTreeNode;

                if (tn != null)
                {
                    tn.RefreshChildren();
                    tvw.SelectedNode.Expand();
                }

                if (FileDoubleClicked != null)
                {
                    FileTreeNode ftn = tvw.SelectedNode as FileTreeNode;

                    if (ftn != null)
                        FileDoubleClicked(this, ftn.FileInfo.FullName);
                }
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
            finally
            {
                this.Cursor = Cursors.Default;
            }
		}

        /// <summary>
        /// The values are cast to int and used as ImageList indexes, so their order must match the
        /// five images keyed in the designer: disk, folder, network_disk, network_folder, log.
        /// </summary>
        private enum Images
        {
            LOCAL_DRIVE,
            DIRECTORY,
            REMOTE_DRIVE,
            SHARE,
            FILE
        }

        #region Classes

        //
        // Classes
        //
        private abstract class FileSystemTreeNode : BaseTreeNode
        {
            /// <summary>
            /// The drive this node belongs to, shared by every node under one disk node.
            /// </summary>
            protected MyDriveInfo di;
            protected MyDirectoryInfo myDirInfo;
            protected bool showFiles;
            protected IStatus observer;

            /// <summary>
            /// Shared base of disk and directory nodes. It adds a placeholder child, which makes
            /// the TreeView draw an expand button before the directory has been read. myDirInfo
            /// stays null until the subclass constructor sets it.
            /// </summary>
            public FileSystemTreeNode(Dats dats, MyDriveInfo di, bool showFiles, IStatus observer)
                : base(dats)
            {
                this.di = di;
                this.showFiles = showFiles;
                this.observer = observer;

                this.Nodes.Add(new EmptyTreeNode());
            }

            /// <summary>
            /// Walks from this node up through its parents and returns the first disk node, which
            /// for a disk node is the node itself. Throws if none is found.
            /// </summary>
            public DiskTreeNode DiskTreeNode
            {
                get
                {
                    for (TreeNode tn = this; tn != null; tn = tn.Parent)
                    {
                        DiskTreeNode dtn = tn as DiskTreeNode;

                        if (dtn != null)
                            return dtn;
                    }

                    throw new Exception("Parent disk tree node not found.");
                }
            }

            public MyDriveInfo MyDriveInfo
            {
                get { return this.di; }
            }

            public MyDirectoryInfo MyDirectoryInfo
            {
                get { return this.myDirInfo; }
            }

            /// <summary>
            /// Does nothing unless showFiles was set when the node was built. It first adds a
            /// FileTreeNode for each file that has no matching child, with the added batch sorted
            /// by name. Then it removes file nodes whose name no longer appears, matched by exact,
            /// case-sensitive name through IsRepresentativeOf.
            /// </summary>
            protected void RefreshFiles()
            {
                if (!this.showFiles)
                    return;

                // Reads the access path directly, so it relies on the caller's impersonation. Both
                // RefreshChildren overrides call it inside theirs.
                DirectoryInfo parent = new DirectoryInfo(myDirInfo.AccessPath);
                FileInfo[] files = parent.GetFiles();

                //
                // Add nodes for files that do not exist.
                //
                List<BaseTreeNode> nodesToBeAdded = null;

                foreach (FileInfo fi in files)
                {
                    if (!this.ContainsRepresentative(fi))
                    {
                        if (nodesToBeAdded == null)
                            nodesToBeAdded = new List<BaseTreeNode>();

                        nodesToBeAdded.Add(new FileTreeNode(fi));
                    }
                }

                if (nodesToBeAdded != null)
                {
                    var je =
                         from i in nodesToBeAdded
                         orderby i.Text
                         select i;

                    this.AddNodeRange(je.ToList<BaseTreeNode>());
                }

                //
                // Remove nodes that no longer exist.
                //
                List<BaseTreeNode> nodesToRemove = null;

                // Only FileTreeNode children are checked here; all other children are left to
                // RefreshChildren.
                foreach (BaseTreeNode tn in this.Nodes)
                {
                    if (tn is FileTreeNode)
                    {
                        bool exist = false;

                        foreach (FileInfo fi in files)
                        {
                            if (tn.IsRepresentativeOf(fi))
                            {
                                exist = true;
                                break;
                            }
                        }

                        if (!exist)
                        {
                            if (nodesToRemove == null)
                                nodesToRemove = new List<BaseTreeNode>();

                            nodesToRemove.Add(tn);
                        }
                    }
                }

                if (nodesToRemove != null)
                    this.RemoveNodes(nodesToRemove);
            }

            /// <summary>
            /// Matches a DirectoryInfo by exact name against the caption. Any other object,
            /// including a FileInfo, never matches, so a file and a directory with the same name
            /// stay distinct.
            /// </summary>
            public override bool IsRepresentativeOf(object obj)
            {
                DirectoryInfo di = obj as DirectoryInfo;

                if (di == null)
                    return false;

                return (this.Text == di.Name);
            }
        }

        private class DiskTreeNode : FileSystemTreeNode
        {
            public DiskTreeNode(Dats dats, MyDriveInfo di, bool showFiles, IStatus observer)
                : base(dats, di, showFiles, observer)
            {
                // The caption, icon and directory all come from the share; the share's text also
                // serves as the directory path.
                this.Text = di.Caption;

                Share share = di.Share;

                // The local-disk test runs first, so a share reporting both flags gets the local
                // icon.
                if (share.IsLocalDisk)
                    this.ImageIndex = this.SelectedImageIndex = (int)Images.LOCAL_DRIVE;
                else if (share.IsDiskShare)
                    this.ImageIndex = this.SelectedImageIndex = (int)Images.REMOTE_DRIVE;
                else
                    this.ImageIndex = this.SelectedImageIndex = (int)Images.SHARE;

                // Access drive access path.
                DirectoryInfo di2 = new DirectoryInfo(di.Share.ToString());

                this.myDirInfo = new MyDirectoryInfo(di2, false);
            }

            /// <summary>
            /// Runs under the credentials that HostsDat holds for the share's server, and rescans
            /// the drive first when its data is no longer valid. Unlike RefreshFiles, it removes
            /// stale directory nodes before adding new ones, and it refreshes files last.
            /// </summary>
            public override void RefreshChildren()
            {
                using (new ServerManager.Lib.Security.Impersonation(this.dats.HostsDat.GetItem(this.di.Share.Server)))
                {
                    if (!this.di.IsDataValid)
                        this.di.Scan();

                    // Lists the share's text as a path, not myDirInfo.AccessPath as
                    // DirectoryTreeNode does.
                    DirectoryInfo info = new DirectoryInfo(this.di.Share.ToString());
                    DirectoryInfo[] directories = info.GetDirectories();

                    //
                    // Remove nodes that no longer exist.
                    //
                    List<BaseTreeNode> nodesToRemove = null;

                    foreach (BaseTreeNode tn in this.Nodes)
                    {
                        // Every non-file child is compared with the directory list, and any child
                        // that matches none of them is removed.
                        if (!(tn is FileTreeNode))
                        {
                            bool exist = false;

                            foreach (DirectoryInfo subDirectory in directories)
                            {
                                if (tn.IsRepresentativeOf(subDirectory))
                                {
                                    exist = true;
                                    break;
                                }
                            }

                            if (!exist)
                            {
                                if (nodesToRemove == null)
                                    nodesToRemove = new List<BaseTreeNode>();

                                nodesToRemove.Add(tn);
                            }
                        }
                    }

                    if (nodesToRemove != null)
                        this.RemoveNodes(nodesToRemove);

                    //
                    // Add nodes for directories that do not exist.
                    //
                    List<BaseTreeNode> nodesToBeAdded = null;

                    foreach (DirectoryInfo subDirectory in directories)
                    {
                        if (!this.ContainsRepresentative(subDirectory))
                        {
                            if (nodesToBeAdded == null)
                                nodesToBeAdded = new List<BaseTreeNode>();

                            // Unlike in DirectoryTreeNode, an exception while building a child is
                            // not caught here and ends the whole refresh.
                            nodesToBeAdded.Add(new DirectoryTreeNode(this.dats, this.di, info, subDirectory, this.showFiles, this.observer));
                        }
                    }

                    if (nodesToBeAdded != null)
                    {
                        var je =
                             from i in nodesToBeAdded
                             orderby i.Text
                             select i;

                        this.AddNodeRange(je.ToList<BaseTreeNode>());
                    }

                    this.RefreshFiles();
                }
            }
        }

        private class DirectoryTreeNode : FileSystemTreeNode
        {
            /// <summary>
            /// Builds its MyDirectoryInfo from the directory alone, whereas the other constructor
            /// also passes the parent.
            /// </summary>
            public DirectoryTreeNode(Dats dats, MyDriveInfo myDriveInfo, DirectoryInfo directoryInfo, bool showFiles, IStatus observer)
                : base(dats, myDriveInfo, showFiles, observer)
            {
                this.Text = directoryInfo.Name;

                this.myDirInfo = new MyDirectoryInfo(directoryInfo, false);

                this.ImageIndex = this.SelectedImageIndex = (int)Images.DIRECTORY;
            }

            public DirectoryTreeNode(Dats dats, MyDriveInfo myDriveInfo, DirectoryInfo parent, DirectoryInfo directoryInfo, bool showFiles, IStatus observer)
                : base(dats, myDriveInfo, showFiles, observer)
            {
                this.Text = directoryInfo.Name;

                this.myDirInfo = new MyDirectoryInfo(parent, directoryInfo, false);

                this.ImageIndex = this.SelectedImageIndex = (int)Images.DIRECTORY;
            }

            /// <summary>
            /// The same reconciliation as the disk node, but it lists myDirInfo.AccessPath and does
            /// no rescan.
            /// </summary>
            public override void RefreshChildren()
            {
                using (new ServerManager.Lib.Security.Impersonation(this.dats.HostsDat.GetItem(this.di.Share.Server)))
                {
                    DirectoryInfo info = new DirectoryInfo(this.myDirInfo.AccessPath);
                    DirectoryInfo[] directories = info.GetDirectories();

                //
                // Remove nodes that no longer exist.
                //
                    List<BaseTreeNode> nodesToRemove = null;

                    foreach (BaseTreeNode tn in this.Nodes)
                    {
                        if (!(tn is FileTreeNode))
                        {
                            bool exist = false;

                            foreach (DirectoryInfo subDirectory in directories)
                            {
                                if (tn.IsRepresentativeOf(subDirectory))
                                {
                                    exist = true;
                                    break;
                                }
                            }

                            if (!exist)
                            {
                                if (nodesToRemove == null)
                                    nodesToRemove = new List<BaseTreeNode>();

                                nodesToRemove.Add(tn);
                            }
                        }
                    }

                    if (nodesToRemove != null)
                        this.RemoveNodes(nodesToRemove);

                    //
                    // Add nodes for directories that do not exist.
                    //
                    List<BaseTreeNode> nodesToBeAdded = null;

                    foreach (DirectoryInfo subDirectory in directories)
                    {
                        if (!this.ContainsRepresentative(subDirectory))
                        {
                            if (nodesToBeAdded == null)
                                nodesToBeAdded = new List<BaseTreeNode>();

                            // A PathTooLongException while building a child is logged, and that
                            // subdirectory is left out. Because no node stands for it, it is tried
                            // again on the next refresh.
                            try
                            {
                                nodesToBeAdded.Add(new DirectoryTreeNode(this.dats, this.di, info, subDirectory, this.showFiles, this.observer));
                            }
                            catch (PathTooLongException ex)
                            {
                                Logger.Log(Priority.Error, string.Format(
                                    "Unable to scan '{0}\\{1}'.  {2}",
                                    this.myDirInfo.AccessPath,
                                    subDirectory.Name,
                                    ex.Message));
                            }
                        }
                    }

                    if (nodesToBeAdded != null)
                    {
                        var je =
                             from i in nodesToBeAdded
                             orderby i.Text
                             select i;

                        this.AddNodeRange(je.ToList<BaseTreeNode>());
                    }

                    this.RefreshFiles();
                }
            }
        }

        private class FileTreeNode : BaseTreeNode
        {
            /// <summary>
            /// The value that SelectedFiles returns and whose FullName the events carry.
            /// </summary>
            public FileInfo FileInfo;

            public FileTreeNode(FileInfo fi)
            {
                this.FileInfo = fi;
                this.Text = fi.Name;
                this.ImageIndex = this.SelectedImageIndex = (int)Images.FILE;
            }

            /// <summary>
            /// Matches a FileInfo by exact name. A DirectoryInfo never matches, which is why the
            /// directory reconciliation tests file nodes separately.
            /// </summary>
            public override bool IsRepresentativeOf(object obj)
            {
                FileInfo fi = obj as FileInfo;

                if (fi == null)
                    return false;

                return (this.Text == fi.Name);
            }
        }

        #endregion
    }
}
