/*
 * A header-style drop-down button, captioned "Actions" and not showing a selection, that lists the
 * action group tree and its actions. Each opening clears the tree and adds a root actions node.
 * PopulateNodes then walks the groups from id 0, placing sorted subgroups before each group's
 * sorted actions. Initialize must supply the data set before the first opening.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Actions
{
    public class SelectActionHdrCtrl : DropDownButtonTreeViewCtrl
    {
        private Dats dats;

        public SelectActionHdrCtrl()
            : base()
        {
			// The button keeps its fixed caption instead of showing the chosen item.
			this.DisplaySelection = false;
			this.Text = "Actions";
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;
        }

		#region DropDownTreeView
		protected override void PopulateDropDown()
		{
			// The image list is taken from the main form on the first opening, so the main form
			// must exist by then.
			if (this.TreeView.ImageList == null)
				this.TreeView.ImageList = MainFormHelper.IMainForm.TreeViewImageList;

			TreeView.Nodes.Clear();

            ActionsTreeNode actionsTreeNode = new ActionsTreeNode(dats, null);
			TreeView.Nodes.Add(actionsTreeNode);

            PopulateNodes(0, actionsTreeNode.Nodes);
        }

        /// <summary>
        /// Recurses into each group node just added and then appends the group's own actions.
        /// Levels with no groups or actions add nothing.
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

				foreach (BaseTreeNode treeNode in nodes)
				{
					ActionGroupTreeNode actionGroupTreeNode = treeNode as ActionGroupTreeNode;
					if (actionGroupTreeNode != null)
						PopulateNodes(actionGroupTreeNode.GroupId, actionGroupTreeNode.Nodes);
				}
			}

            // Because the cast uses as, an id that is not an action group, such as the starting 0
            // when it has no group entry, adds no actions.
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
