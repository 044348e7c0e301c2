/*
 * Drop-down tree for picking a report or a report group. Each time the drop-down opens, the tree
 * is rebuilt from the report groups and reports in the stores passed to Initialize, which must be
 * called before then.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Reports {
  public class SelectReportCtrl : DropDownButtonTreeViewCtrl {
    private Dats dats;

    #region Constructors
    public SelectReportCtrl() {
      DisplaySelection = false;
      Text = "Reports";
    }
    #endregion

    #region Public Methods
    public void Initialize(Dats dats) {
      this.dats = dats;
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Does nothing until the main form exists, because the image list comes from it; the image
    /// list is assigned once and then kept.
    /// </summary>
    protected override void PopulateDropDown() {
      if (MainFormHelper.IMainForm == null) {
        return;
      }

      if (TreeView.ImageList == null) {
        TreeView.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
      }
      TreeView.Nodes.Clear();
      ReportsTreeNode node = new ReportsTreeNode(dats, null);
      TreeView.Nodes.Add(node);
      // Group id 0 is the top level and is filled in beneath the root node.
      PopulateNodes(0, node.Nodes);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Recursively fills nodes. Child groups sorted by text come first, each filled in turn, then
    /// this group's reports sorted by text; a list is created only when there is something to add.
    /// </summary>
    private void PopulateNodes(uint parentId, TreeNodeCollection nodes) {
      List<BaseTreeNode> list = null;

      // Add the group's child nodes
      foreach (ReportGroupCfg groupCfg in dats.ReportGroupsDat.GetChildren(parentId)) {
        if (list == null) {
          list = new List<BaseTreeNode>();
        }
        list.Add(new ReportGroupTreeNode(null, groupCfg));
      }

      if (list != null) {
        IOrderedEnumerable<BaseTreeNode> tmp = list.OrderBy(i => i.Text);
        nodes.AddRange(tmp.ToArray());

        // Walks every node in the collection and recurses into each group node, skipping any other
        // node type.
        foreach (var item in nodes) {
          ReportGroupTreeNode child = item as ReportGroupTreeNode;

          if (child != null) {
            PopulateNodes(child.GroupId, child.Nodes);
          }
        }
      }

      // Add the group's reports
      ReportGroupCfg groupNode = dats.ReportGroupsDat.GetItem(parentId) as ReportGroupCfg;

      // Reports are added only when parentId resolves to a group.
      if (groupNode != null) {
        list = null;

        foreach (ReportCfg reportCfg in dats.ReportsDat.GetItems(groupNode)) {
          if (list == null) {
            list = new List<BaseTreeNode>();
          }
          ReportTreeNode treeNode = new ReportTreeNode(null, reportCfg, null);
          list.Add(treeNode);
        }

        if (list != null) {
          IOrderedEnumerable<BaseTreeNode> tmp = list.OrderBy(i => i.Text);
          nodes.AddRange(tmp.ToArray());
        }
      }
    }
    #endregion
  }
}
