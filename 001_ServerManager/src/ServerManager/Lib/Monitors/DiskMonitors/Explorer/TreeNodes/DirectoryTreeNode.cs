/*
 * Represents one directory in the disk explorer tree. It keeps the node's children in step with
 * the subdirectories on disk, and its icon in step with any monitor attached to it. Construction
 * records the directory and picks an icon. RefreshState redraws the icon and then calls
 * RefreshChildren, which, under the host's credentials, adds nodes for new subdirectories, removes
 * nodes for vanished ones and reloads the file list held by FileSystemTreeNode. The icon depends
 * on the container assigned through Container and on the Recursed flag, whose setter redraws it.
 * TempDirectoryTreeNode is a variant labelled with the full path and created checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.Security;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public class DirectoryTreeNode : FileSystemTreeNode
    {
        /// <summary>
        /// Monitor attached to this directory, or null when there is none; SetImage reads it to
        /// choose between the no-monitor icons and the monitor state icons.
        /// </summary>
        protected HostTemplateContainer container;

        /// <summary>
        /// Adds the placeholder child so the node can be expanded, and builds MyDirectoryInfo
        /// without network calls.
        /// </summary>
        public DirectoryTreeNode( Dats dats, MyDriveInfo myDriveInfo, DirectoryInfo directoryInfo )
            : this( dats, myDriveInfo, directoryInfo, true, false )
        {
        }

        public DirectoryTreeNode(Dats dats, MyDriveInfo myDriveInfo, DirectoryInfo parent, DirectoryInfo directoryInfo)
            : this(dats, myDriveInfo, parent, directoryInfo, true, false)
        {
        }

        /// <summary>
        /// Shared by the public overload and TempDirectoryTreeNode. The container field is still
        /// null here, so this class's SetImage shows the plain no-monitor icon at construction.
        /// </summary>
        protected DirectoryTreeNode( Dats dats, MyDriveInfo myDriveInfo, DirectoryInfo directoryInfo, bool addEmptyNode, bool makeNetworkCalls )
            : base( dats, myDriveInfo, addEmptyNode )
        {
            Text = directoryInfo.Name;
            myDirectoryInfo = new MyDirectoryInfo( directoryInfo, makeNetworkCalls );
            SetImage();
        }

        /// <summary>
        /// Same as the protected constructor, but MyDirectoryInfo also gets the parent directory;
        /// RefreshChildren uses this form for each new subdirectory.
        /// </summary>
        public DirectoryTreeNode(Dats dats, MyDriveInfo myDriveInfo, DirectoryInfo parent, DirectoryInfo directoryInfo, bool addEmptyNode, bool makeNetworkCalls)
            : base(dats, myDriveInfo, addEmptyNode)
        {
            Text = directoryInfo.Name;
            myDirectoryInfo =
                new MyDirectoryInfo(parent, directoryInfo, makeNetworkCalls);
            SetImage();
        }

        /// <summary>
        /// Copy constructor that adds no placeholder and no child nodes. It takes the label, icons,
        /// directory info and container from src; the recursed flag is not copied, so the copy
        /// starts with it false.
        /// </summary>
        public DirectoryTreeNode(DirectoryTreeNode src)
            : base(src.Dats, src.MyDriveInfo, false)
        {
            Text = src.Text;
            ImageIndex = src.ImageIndex;
            SelectedImageIndex = src.SelectedImageIndex;
            myDirectoryInfo = src.MyDirectoryInfo;
            container = src.Container;
        }

        /// <summary>
        /// Setting this does not redraw the icon; call SetImage or RefreshState afterwards so the
        /// new container is shown.
        /// </summary>
        public virtual HostTemplateContainer Container
        {
            get { return container; }
            set { container = value; }
        }

        /// <summary>
        /// The icon is redrawn because recursed chooses between recursive and plain icons, and
        /// between live and saved monitor state.
        /// </summary>
        public override bool Recursed
        {
            set
            {
                base.Recursed = value;
                SetImage();
            }
        }

        /// <summary>
        /// Searches from this node upward, including this node itself, and returns the nearest
        /// DirectorySizeTreeNode; throws if the root is passed without finding one.
        /// </summary>
        public DirectorySizeTreeNode DirectorySizeTreeNode
        {
            get
            {
                for (TreeNode node = this; node != null; node = node.Parent)
                {
                    if (node is DirectorySizeTreeNode)
                    {
                        return (DirectorySizeTreeNode)node;
                    }
                }
                throw new Exception("Parent directory tree node not found.");
            }
        }

        /// <summary>
        /// Same upward search as DirectorySizeTreeNode, for the nearest FileCountTreeNode.
        /// </summary>
        public FileCountTreeNode FileCountTreeNode
        {
            get
            {
                for (TreeNode node = this; node != null; node = node.Parent)
                {
                    if (node is FileCountTreeNode)
                    {
                        return (FileCountTreeNode)node;
                    }
                }
                throw new Exception("Parent directory tree node not found.");
            }
        }

        /// <summary>
        /// Without a container, shows the recursive or plain no-monitor icon. With a disabled
        /// container (Enabled false or Disabled true), shows the disabled icon with the
        /// enabled-state text as tooltip. Otherwise ImageIndexHelper maps the monitor state to an
        /// icon; the state is read live when recursed and from saved state when not.
        /// </summary>
        public override void SetImage()
        {
            if (container == null)
            {
                if (recursed == true)
                {
                    ImageIndex = SelectedImageIndex = (int)ExplorerImages.RECURSIVE_DIRECTORY_NO_MONITOR_IMAGE;
                }
                else
                {
                    ImageIndex = SelectedImageIndex = (int)ExplorerImages.DIRECTORY_NO_MONITOR_IMAGE;
                }
            }
            else
            {
                int imageIndex = ImageIndex;
                string tooltip = null;

                if ((container.TemplateCfg.EnableDisableCfg.Enabled == false) ||
                     (container.TemplateCfg.EnableDisableCfg.Disabled == true))
                {
                    if (recursed == true)
                    {
                        imageIndex = (int)ExplorerImages.RECURSIVE_DISABLED_DIRECTORY_IMAGE;
                    }
                    else
                    {
                        imageIndex = (int)ExplorerImages.DISABLED_DIRECTORY_IMAGE;
                    }
                    tooltip = container.TemplateCfg.EnableDisableCfg.EnabledStateString;
                }
                else
                {
                    MonitorStates ms;
                    if (recursed == true)
                    {
                        ms = GetLocalMonitorState(ref tooltip);
                    }
                    else
                    {
                        ms = GetSavedMonitorState(ref tooltip);
                    }

                    imageIndex = ImageIndexHelper.GetDirectoryImageIndex(ms, recursed);
                }

                SetImageAndToolTip(imageIndex, tooltip);
            }
        }

        /// <summary>
        /// Returns Initialized unless a subclass overrides it to supply the live state and fill the
        /// tooltip.
        /// </summary>
        protected virtual MonitorStates GetLocalMonitorState(ref string tooltip)
        {
            return MonitorStates.Initialized;
        }

        /// <summary>
        /// Returns Initialized unless a subclass overrides it to supply the saved state and fill
        /// the tooltip.
        /// </summary>
        protected virtual MonitorStates GetSavedMonitorState(ref string tooltip)
        {
            return MonitorStates.Initialized;
        }

        /// <summary>
        /// Brings the children in line with the disk. Example: the disk has subdirectories a and b
        /// and the node has children b and c; a is added, c is removed and b is kept. Matching uses
        /// IsRepresentativeOf, which compares the node label with the directory name.
        /// </summary>
        public override void RefreshChildren()
        {
            try
            {
                System.Linq.IOrderedEnumerable<BaseTreeNode> orderedNodes;

                // All file system access runs inside this using block, under the credentials
                // stored for the drive's server, and ends when the block disposes it.
                using (new Impersonation(dats.HostsDat.GetItem(di.Share.Server)))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(myDirectoryInfo.AccessPath);

                    // create nodes for directories that don't have nodes
                    DirectoryInfo[] directoryInfos = directoryInfo.GetDirectories();
                    // Created only when a new subdirectory appears, so an unchanged directory
                    // allocates nothing.
                    List<BaseTreeNode> nodes = null;
                    foreach (DirectoryInfo directoryInfo2 in directoryInfos)
                    {
                        if (ContainsRepresentative(directoryInfo2) == false)
                        {
                            if (nodes == null)
                            {
                                nodes = new List<BaseTreeNode>();
                            }
                            // This directory is passed as the parent of each new node.
                            nodes.Add(new DirectoryTreeNode(dats, di, directoryInfo, directoryInfo2));
                        }
                    }
                    if (nodes != null)
                    {
                        // New nodes are sorted by label before being added in one batch.
                        orderedNodes = from i in nodes orderby i.Text select i;
                        AddNodeRange(orderedNodes.ToList());
                    }

                    // Nodes to drop are collected first and removed after the loop, so Nodes is
                    // not changed while being enumerated; the nodes just added match their
                    // directories and stay.
                    List<BaseTreeNode> dirsToRemove = null;
                    foreach (BaseTreeNode node in Nodes)
                    {
                        bool found = false;
                        for (int idx1 = 0; idx1 < directoryInfos.Length; ++idx1)
                        {
                            if (node.IsRepresentativeOf(directoryInfos[idx1]) == true)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found == false)
                        {
                            if (dirsToRemove == null)
                            {
                                dirsToRemove = new List<BaseTreeNode>();
                            }
                            dirsToRemove.Add(node);
                        }
                    }
                    if (dirsToRemove != null)
                    {
                        RemoveNodes(dirsToRemove);
                    }

                    // Replaces the file list with the files of this directory, still under
                    // impersonation.
                    PopulateFileInfos(directoryInfo);
                }
            }
            catch (DirectoryNotFoundException e)
            {
                // If the directory itself is gone, the node detaches from its parent and the
                // exception still reaches the caller.
                if (Parent != null)
                {
                    ((BaseTreeNode)Parent).RemoveNode(this);
                }
                throw e;
            }
        }

        /// <summary>
        /// Icon first, then children; RefreshChildren can throw DirectoryNotFoundException after
        /// the icon has already been updated.
        /// </summary>
        public override void RefreshState()
        {
            SetImage();
            RefreshChildren();
        }

    } // end of class DirectoryTreeNode

    /// <summary>
    /// Temporary node labelled with the full path instead of the name, created checked and built
    /// with makeNetworkCalls true.
    /// </summary>
    public class TempDirectoryTreeNode : DirectoryTreeNode
    {
        public TempDirectoryTreeNode(Dats dats, MyDriveInfo myDriveInfo, DirectoryInfo directoryInfo, bool addEmptyNode)
            : base(dats, myDriveInfo, directoryInfo, addEmptyNode, true)
        {
            // Overwrites the short name set by the base constructor.
            Text = directoryInfo.FullName;
            Checked = true;
        }
    } // end of class TempDirectoryTreeNode

} // end of namespace
