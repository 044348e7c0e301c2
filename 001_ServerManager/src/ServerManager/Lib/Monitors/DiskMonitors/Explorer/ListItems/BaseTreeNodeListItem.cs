using System.Drawing;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.ListItems
{
    /// <summary>
    /// A row that stands for a disk or directory node of the tree: it shows the node's text and
    /// image, and a double click selects the node.
    /// </summary>
    public abstract class BaseTreeNodeListItem : BaseListItem
    {
        private readonly FileSystemTreeNode treeNode;

        protected BaseTreeNodeListItem(FileSystemTreeNode treeNode)
        {
            this.treeNode = treeNode;
        }

        public FileSystemTreeNode TreeNode
        {
            get { return treeNode; }
        }

        public override string Text
        {
            get { return treeNode.Text; }
        }

        public override int ImageIndex
        {
            get { return treeNode.ImageIndex; }
        }

        /// <summary>
        /// The node's image from its tree's image list; null while the node is in no tree.
        /// </summary>
        public Image Image
        {
            get
            {
                if (treeNode.TreeView == null || treeNode.TreeView.ImageList == null) return null;
                if (treeNode.ImageIndex < 0 || treeNode.ImageIndex >= treeNode.TreeView.ImageList.Images.Count) return null;
                return treeNode.TreeView.ImageList.Images[treeNode.ImageIndex];
            }
        }
    }
}
