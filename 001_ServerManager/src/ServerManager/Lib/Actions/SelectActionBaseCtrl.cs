/*
 * Fills a drop-down tree with the action group hierarchy and the actions in each group so the user
 * can pick an action. Initialize must supply the data set before the drop-down opens, because
 * PopulateNodes reads groups and actions from it. Each opening rebuilds the tree under one root
 * node, starting the walk from group id 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Actions
{
    public class SelectActionBaseCtrl : DropDownTreeViewCtrl
    {
        private Dats dats;

        public SelectActionBaseCtrl()
            : base()
        {
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;
        }

		#region DropDownTreeView
		protected override void PopulateDropDown()
		{
			// Nothing is built until the main form exists, because the image list comes from it.
			// The image list is assigned only on the first opening.
			if (MainFormHelper.IMainForm == null)
				return;

			if (tvw.ImageList == null)
				tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;

			tvw.Nodes.Clear();

            ActionsTreeNode actionsTreeNode = new ActionsTreeNode(dats, null);
			tvw.Nodes.Add(actionsTreeNode);

            PopulateNodes(0, actionsTreeNode.Nodes);
        }

        /// <summary>
        /// At each level, subgroups come first, sorted by text, and each one is filled recursively.
        /// The group's own actions follow, also sorted by text. The lists are created only when an
        /// item is found, so empty levels add nothing.
        /// </summary>
        private void PopulateNodes(uint parentId, TreeNodeCollection nodes)
        {
            List<BaseTreeNode> baseTreeNodes = null;

            foreach (ServerManager.Lib.Groups.ActionGroupCfg actionGroupCfg in dats.ActionGroupsDat.GetChildren(parentId))
            {
                if (baseTreeNodes == null)
                    baseTreeNodes = new List<BaseTreeNode>();
                baseTreeNodes.Add(new ActionGroupTreeNode(null, actionGroupCfg));
            }
            if (baseTreeNodes != null)
			{
				nodes.AddRange(baseTreeNodes.OrderBy(i => i.Text).ToArray());

				// The collection holds only the group nodes just added, so every node found here
				// is recursed into.
				foreach (BaseTreeNode treeNode in nodes)
				{
					ActionGroupTreeNode actionGroupTreeNode = treeNode as ActionGroupTreeNode;
					if (actionGroupTreeNode != null)
						PopulateNodes(actionGroupTreeNode.GroupId, actionGroupTreeNode.Nodes);
				}
			}

            // The cast uses as, so actions are added only when parentId names an action group. Any
            // other id gets subgroups only.
            Groups.ActionGroupCfg actionGroupCfg2 = dats.ActionGroupsDat.GetItem(parentId) as Groups.ActionGroupCfg;
            if (actionGroupCfg2 != null)
            {
				baseTreeNodes = null;

                foreach (ActionCfg actionCfg in dats.ActionsDat.GetItems(actionGroupCfg2))
                {
                    if (baseTreeNodes == null)
						baseTreeNodes = new List<BaseTreeNode>();
					ActionTreeNode actionTreeNode = new ActionTreeNode(null, actionCfg);
					baseTreeNodes.Add(actionTreeNode);
                }
                if (baseTreeNodes != null)
					nodes.AddRange(baseTreeNodes.OrderBy(i => i.Text).ToArray());
            }
        }
		#endregion DropDownTreeView
	}
}
