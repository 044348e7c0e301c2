using System;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.ListItems
{
    /// <summary>
    /// A disk or directory row: the figures of the node's directory as last scanned.
    /// </summary>
    public class DirectoryListItem : BaseTreeNodeListItem, IDirectoryInfoListItem, IDateModifiedListItem
    {
        public DirectoryListItem(FileSystemTreeNode treeNode)
            : base(treeNode)
        {
        }

        public virtual ulong Size
        {
            get { return TreeNode.MyDirectoryInfo.Size; }
        }

        public string SizeString
        {
            get { return BinarySize.Format(Size); }
        }

        public virtual ulong FileCount
        {
            get { return TreeNode.MyDirectoryInfo.FileCount; }
        }

        public string FileCountString
        {
            get { return FileCount.ToString("N0"); }
        }

        public virtual ulong DirectoryCount
        {
            get { return TreeNode.MyDirectoryInfo.SubDirectoryCount; }
        }

        public string DirectoryCountString
        {
            get { return DirectoryCount.ToString("N0"); }
        }

        public DateTime DateModified
        {
            get { return TreeNode.MyDirectoryInfo.ModifiedDT; }
        }

        /// <summary>
        /// The directory's size as a percent of its parent node's directory (0 without a parent
        /// directory node).
        /// </summary>
        public int PercentOfParent
        {
            get
            {
                FileSystemTreeNode parent = TreeNode.Parent as FileSystemTreeNode;
                if (parent == null || parent.MyDirectoryInfo == null || parent.MyDirectoryInfo.Size == 0) return 0;
                return TreeNode.MyDirectoryInfo.GetPercentOf(parent.MyDirectoryInfo.Size);
            }
        }
    }
}
