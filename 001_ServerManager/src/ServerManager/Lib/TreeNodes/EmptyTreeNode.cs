/*
 * A placeholder tree node, shown grey as "Loading..." with the empty image, that lets a parent
 * display an expander before its real children exist; it never represents any object.
 */
using System.Drawing;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.TreeNodes {
    public class EmptyTreeNode : BaseTreeNode {
        public EmptyTreeNode() : base() {
            Initialize();
        }

        public EmptyTreeNode(IMainForm mainForm) : base(null, mainForm) {
            Initialize();
        }

        private void Initialize() {
            SelectedImageIndex = ImageIndex = (int)ImageTreeView.ImageIndexType.Empty;
            ForeColor = Color.Gray;
            Text = "Loading...";
        }

        public override bool IsRepresentativeOf(object obj) { return false; }
    }
}
