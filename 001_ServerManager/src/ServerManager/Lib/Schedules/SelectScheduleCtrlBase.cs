/*
 * A drop-down tree for picking a schedule, showing schedule groups and their schedules under one
 * SchedulesTreeNode root. Initialize must supply the dats before the drop-down opens, because
 * PopulateNodes reads groups and schedules from them. Each level lists its subgroups first, sorted
 * by text and filled recursively, followed by that group's schedules sorted by text.
 */
namespace ServerManager.Lib.Schedules {
  using Dat;
  using Forms;
  using Groups;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;
  using TreeNodes;

  public class SelectScheduleCtrlBase : DropDownTreeViewCtrl {
    #region Fields (1) 

    private Dats dats;

    #endregion Fields 

    #region Constructors (1) 

    public SelectScheduleCtrlBase()
      : base() {
    }

    #endregion Constructors 

    #region Methods (3) 

    // Public Methods (1) 

    public void Initialize(Dats dats) {
      this.dats = dats;
    }

    // Protected Methods (1) 

    protected override void PopulateDropDown() {
      // Without a main form nothing is built, and the tree's image list comes from that form.
      if (MainFormHelper.IMainForm == null) {
        return;
      }
      if (tvw.ImageList == null) {
        tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
      }
      tvw.Nodes.Clear();
      SchedulesTreeNode schedulesTreeNode = new SchedulesTreeNode(dats, null);
      tvw.Nodes.Add(schedulesTreeNode);
      // Group id 0 is the starting point of the group hierarchy.
      PopulateNodes(0u, schedulesTreeNode.Nodes);
    }

    // Private Methods (1) 

    private void PopulateNodes(uint parentId, TreeNodeCollection nodes) {
      List<BaseTreeNode> lstTreeNodes = null;
      foreach (ScheduleGroupCfg cfg in dats.ScheduleGroupsDat.GetChildren(parentId)) {
        if (lstTreeNodes == null) {
          lstTreeNodes = new List<BaseTreeNode>();
        }
        lstTreeNodes.Add(new ScheduleGroupTreeNode(null, cfg));
      }
      if (lstTreeNodes != null) {
        IOrderedEnumerable<BaseTreeNode> sortedTreeNodes = from i in lstTreeNodes orderby i.Text select i;
        nodes.AddRange(sortedTreeNodes.ToArray());
        // Walks every node in the collection but recurses only into group nodes, so each group's
        // subtree is filled after the whole level is added.
        foreach (object o in nodes) {
          ScheduleGroupTreeNode scheduleGroupTreeNode = o as ScheduleGroupTreeNode;
          if (scheduleGroupTreeNode != null) {
            PopulateNodes(scheduleGroupTreeNode.GroupId, scheduleGroupTreeNode.Nodes);
          }
        }
      }
      // Schedules are added only when parentId resolves to a ScheduleGroupCfg, and they come after
      // the subgroups at that level.
      var scheduleGroupCfg = dats.ScheduleGroupsDat.GetItem(parentId) as ScheduleGroupCfg;
      if (scheduleGroupCfg != null) {
        lstTreeNodes = null;
        foreach (var scheduleCfg in dats.SchedulesDat.GetItems(scheduleGroupCfg)) {
          if (lstTreeNodes == null) {
            lstTreeNodes = new List<BaseTreeNode>();
          }
          ScheduleTreeNode scheduleTreeNode = new ScheduleTreeNode(null, scheduleCfg);
          lstTreeNodes.Add(scheduleTreeNode);
        }
        if (lstTreeNodes != null) {
          IOrderedEnumerable<BaseTreeNode> sortedTreeNodes = from i in lstTreeNodes orderby i.Text select i;
          nodes.AddRange(sortedTreeNodes.ToArray());
        }
      }
    }
    #endregion Methods 
  }
}
