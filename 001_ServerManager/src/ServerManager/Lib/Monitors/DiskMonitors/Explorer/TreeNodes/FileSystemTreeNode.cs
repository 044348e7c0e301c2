/*
 * Base for drive and directory nodes in the disk explorer. It holds the drive, the directory, a
 * recursed flag and the list of files found in the directory, and passes drive capacity figures
 * through from the drive info. Constructors may add an EmptyTreeNode child so the tree shows an
 * expander before real children are loaded. Subclasses fill myDirectoryInfo and implement
 * SetImage. DirectoryTreeNode.RefreshChildren relies on IsRepresentativeOf and
 * ContainsRepresentative to match child nodes to directories by name, and on PopulateFileInfos to
 * reload files. The class also starts the duplicate files report for its directory and gives each
 * node a lazily picked display color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.DiskMonitors;
using ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public abstract class FileSystemTreeNode : BaseTreeNode
    {
        protected MyDriveInfo di;
        protected MyDirectoryInfo myDirectoryInfo;
        protected bool recursed;
        /// <summary>
        /// Null until AddFileInfo or PopulateFileInfos runs; PopulateFileInfos replaces the list,
        /// while AddFileInfo appends to it.
        /// </summary>
        protected List<MyFileInfo> myFileInfos;

        public FileSystemTreeNode( Dats dats, MyDriveInfo di, bool addEmptyNode )
        {
            this.dats = dats;
            this.di = di;
            if ( addEmptyNode == true )
            {
                // Any child makes WinForms draw the expand sign before real children are loaded.
                Nodes.Add(new EmptyTreeNode());
            }
        }

        public string Host
        {
            get { return di.Share.Server; }
        }

        /// <summary>
        /// Walks up to the tree root and keeps the last DirectoryTreeNode seen, so it returns the
        /// topmost one. In disk &gt; A &gt; B, a call on B returns A, since the disk node is not a
        /// DirectoryTreeNode. Throws when no node on the path is one.
        /// </summary>
        public DirectoryTreeNode RootDirectoryTreeNode
        {
            get
            {
                TreeNode node = this;
                DirectoryTreeNode directoryTreeNode = node as DirectoryTreeNode;
                for (; node != null; node = node.Parent)
                {
                    if (node is DirectoryTreeNode)
                    {
                        directoryTreeNode = (DirectoryTreeNode)node;
                    }
                }
                if (directoryTreeNode == null)
                {
                    throw new Exception("Parent directory tree node not found.");
                }
                return directoryTreeNode;
            }
        }

        public virtual bool Recursed
        {
            get { return recursed; }
            set { recursed = value; }
        }

        public ulong Capacity
        {
            get { return di.Capacity; }
        }

        public ulong Free
        {
            get { return di.Free; }
        }

        public int FreePercent
        {
            get { return di.PercentFree; }
        }

        public ulong Used
        {
            get { return di.Used; }
        }

        public int UsedPercent
        {
            get { return di.PercentUsed; }
        }

        public MyDriveInfo MyDriveInfo
        {
            get { return di; }
        }

        public MyDirectoryInfo MyDirectoryInfo
        {
            get { return myDirectoryInfo; }
        }

        public List<MyFileInfo> MyFileInfos
        {
            get { return myFileInfos; }
        }

        /// <summary>
        /// Shared by all nodes; each node that needs a color takes the next seed, so successive
        /// nodes get different seeds.
        /// </summary>
        static int colorSeed;
        Color? color;
        public Color Color
        {
            get
            {
                // Picked once and cached. Each component runs from 0 to 254, and a pick with all
                // three above 200 is drawn again so the color is not close to white.
                if (color == null)
                {
                    Random random = new Random(colorSeed++);
                    int r = random.Next(0, 255);
                    int g = random.Next(0, 255);
                    int b = random.Next(0, 255);
                    while (r > 200 && g > 200 && b > 200)
                    {
                        r = random.Next(0, 255);
                        g = random.Next(0, 255);
                        b = random.Next(0, 255);
                    }
                    color = Color.FromArgb(r, b, g);
                }

                return (Color)color;
            }
        }

        public void AddFileInfo(FileInfo fi)
        {
            if (myFileInfos == null)
            {
                myFileInfos = new List<MyFileInfo>();
            }
            // Each file is wrapped with the drive's block size.
            myFileInfos.Add(new MyFileInfo(fi, di.BlockSize));
        }

        public void ViewDuplicateFilesReport()
        {
            // The report is set up for this node's directory only, shown for editing, then run
            // through a modal status form; the document view opens only when both dialogs return
            // OK.
            ReportCfg reportCfg = new ReportCfg( dats );
            DuplicateFilesReportCfg duplicateFilesReportCfg = new DuplicateFilesReportCfg( reportCfg );
            reportCfg.BaseCfg = duplicateFilesReportCfg;
            reportCfg.Name = "Duplicate Files";

            // set the report directory
            duplicateFilesReportCfg.DirectoriesCfg.AddDirectory( myDirectoryInfo.AccessPath );

            DuplicateFilesOptionsForm optionsForm = new DuplicateFilesOptionsForm( duplicateFilesReportCfg );
            if ( DialogResult.OK == optionsForm.ShowDialog() )
            {
                DuplicateFilesReportBackgroundWorker backgroundWorker = new DuplicateFilesReportBackgroundWorker( duplicateFilesReportCfg );

                DiskMonitorBackgroundStatusForm statusForm = new DiskMonitorBackgroundStatusForm( backgroundWorker );
                if ( DialogResult.OK == statusForm.ShowDialog() )
                {
                    DuplicateFilesReportDocumentViewCtrl documentView = new DuplicateFilesReportDocumentViewCtrl();

                    MainFormHelper.IMainForm.AddDocumentView( reportCfg.ExplorerDocumentViewKey, reportCfg.Name, Properties.Resources.report, documentView );
                    documentView.Initialize(dats, reportCfg, backgroundWorker);
                }
            }
        }

        /// <summary>
        /// Ordinal, case-sensitive match of this node's label against the directory name; anything
        /// that is not a DirectoryInfo never matches.
        /// </summary>
        public override bool IsRepresentativeOf( object obj )
        {
            DirectoryInfo directoryInfo = obj as DirectoryInfo;
            if (directoryInfo == null)
            {
                return false;
            }
            return Text == directoryInfo.Name;
        }

        /// <summary>
        /// Only DirectoryTreeNode children are checked, so the placeholder and other node kinds
        /// never count. Inside this method the parameter di hides the drive field of the same name.
        /// </summary>
        public bool ContainsRepresentative( DirectoryInfo di )
        {
            foreach ( Object obj in Nodes )
            {
                BaseTreeNode node = (BaseTreeNode)obj;
                if ( node is DirectoryTreeNode )
                {
                    DirectoryTreeNode ftn = (DirectoryTreeNode)node;
                    if ( ftn.IsRepresentativeOf( di ) == true )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the files of the directory passed in and replaces myFileInfos rather than
        /// appending; an empty directory leaves an empty list, not null.
        /// </summary>
        protected void PopulateFileInfos(DirectoryInfo directoryInfo)
        {
            FileInfo[] fileInfos = directoryInfo.GetFiles();
            myFileInfos = new List<MyFileInfo>();
            foreach ( FileInfo fi in fileInfos )
            {
                myFileInfos.Add(new MyFileInfo(fi, di.BlockSize));
            }
        }

        /// <summary>
        /// Each subclass picks its icon from its own container and state.
        /// </summary>
        public abstract void SetImage();
    }
}
