namespace ServerManager.Lib.TreeNodes {
    using System.Windows.Forms;

    /// <summary>
    /// A tree node whose label the user may rename in the administration tree: the main form asks
    /// SupportsLabelEdit before editing and hands the edited label to AfterLabelEdit.
    /// </summary>
    public interface INameTreeNode {
        bool SupportsLabelEdit();
        void AfterLabelEdit(NodeLabelEditEventArgs e);
    }
}
