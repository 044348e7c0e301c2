/*
 * Builds the drop-down tree used to pick a filter group or a filter. PopulateDropDown clears the
 * tree, adds one root node and calls PopulateNodes from parent id 0. PopulateNodes recurses
 * through the group hierarchy, adding child groups sorted by text and then the filters of each
 * group. Those filters are limited to the FilterTypes set on the control. Initialize must supply
 * the data set before the drop-down is opened, since every lookup reads it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Filters
{
	public class SelectFilterHdrCtrl : DropDownButtonTreeViewCtrl
	{
		private Dats dats;
		/// <summary>
		/// Starts as an empty array rather than null and is handed unchanged to FiltersDat.GetItems
		/// as the type restriction.
		/// </summary>
		private FilterTypes[] filterTypes = new FilterTypes[0];

		public SelectFilterHdrCtrl()
		{
			base.DisplaySelection = false;
			base.Text = "Filters";
		}

		public void Initialize(Dats dats)
		{
			this.dats = dats;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FilterTypes[] FilterTypes
		{
			get
			{
				return this.filterTypes;
			}
			set
			{
				this.filterTypes = value;
			}
		}

		protected override void PopulateDropDown()
		{
			// The main form's image list is borrowed only when none is set, so later openings keep
			// it.
			if (null == base.TreeView.ImageList)
			{
				base.TreeView.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
			}
			// Clearing first makes every opening rebuild the tree from the current data instead of
			// appending duplicates.
			base.TreeView.Nodes.Clear();
			FiltersTreeNode filtersTreeNode = new FiltersTreeNode(this.dats, null);
			base.TreeView.Nodes.Add(filtersTreeNode);
			// Top-level groups are looked up as children of id 0.
			this.PopulateNodes(0u, filtersTreeNode.Nodes);
		}

		private void PopulateNodes(uint parentId, TreeNodeCollection nodes)
		{
			List<BaseTreeNode> list = null;
			foreach (FilterGroupCfg current in this.dats.FilterGroupsDat.GetChildren(parentId))
			{
				if (null == list)
				{
					list = new List<BaseTreeNode>();
				}
				FilterGroupTreeNode filterGroupTreeNode = new FilterGroupTreeNode(null, current);
				list.Add(filterGroupTreeNode);
			}
			// The list stays null when a parent has no child groups, so nothing is added and
			// nothing recurses.
			if (list != null)
			{
				nodes.AddRange(list.OrderBy((BaseTreeNode i) => i.Text).ToArray<BaseTreeNode>());
				// At this point the collection holds only group nodes because filters are appended
				// afterwards, so each recursion fills one group's subtree.
				foreach (BaseTreeNode baseTreeNode in nodes)
				{
					FilterGroupTreeNode filterGroupTreeNode2 = baseTreeNode as FilterGroupTreeNode;
					if (null != filterGroupTreeNode2)
					{
						this.PopulateNodes(filterGroupTreeNode2.GroupId, filterGroupTreeNode2.Nodes);
					}
				}
			}
			// Filter nodes are added only when the parent id resolves to a FilterGroupCfg; when it
			// does not, this level shows groups alone.
			FilterGroupCfg filterGroupCfg = this.dats.FilterGroupsDat.GetItem(parentId) as FilterGroupCfg;
			if (null != filterGroupCfg)
			{
				list = null;
				foreach (FilterCfg current in this.dats.FiltersDat.GetItems(filterGroupCfg, this.filterTypes))
				{
					if (list == null)
					{
						list = new List<BaseTreeNode>();
					}
					FilterTreeNode filterTreeNode = new FilterTreeNode(null, current);
					list.Add(filterTreeNode);
				}
				if (list != null)
				{
					// Filters are appended after the groups, so within each level the groups come
					// first and each block is sorted separately.
					nodes.AddRange(list.OrderBy((BaseTreeNode i) => i.Text).ToArray<BaseTreeNode>());
				}
			}
		}
	}
}
