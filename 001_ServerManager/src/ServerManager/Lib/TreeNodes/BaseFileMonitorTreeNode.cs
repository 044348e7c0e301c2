/*
 * The top node for a file-based collection monitor on a host template, with one child per mask in
 * the template's IMasksCfg. RefreshChildren fetches the state once through IpcClient, refreshes
 * children whose mask still exists and removes those whose mask is gone. It then adds nodes for
 * new masks, sorted by text, and when expanded refreshes every mask child with the state again.
 * CreateItemTreeNode is the point where subclasses choose the child type.
 */
using System.Collections.Generic;
using System.Linq;

using Renci.SshNet;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.TreeNodes
{
	public class BaseFileMonitorTreeNode: BaseCollectionMonitorTreeNode
	{
		public BaseFileMonitorTreeNode(IMainForm mainForm, HostTemplateContainer container)
		: base(mainForm, container)
		{
		}
		
		/* Properties */
		
		private IMasksCfg IMasksCfg
		{
			// The template's BaseCfg must implement IMasksCfg, or this cast throws.
			get {return ((IMasksCfg) this.TemplateCfg.BaseCfg);}
		}
		
		/* Methods */

		public override void RefreshChildren()
		{
			if (this.state == null)
			{
				this.state = (BaseCollectionMonitorStateDat) this.dats.IpcClient.GetMonitorStateDat(this.container.HostCfg, this.container.TemplateCfg);
			}
			List<BaseTreeNode> treeNodes = null;
			foreach (object o in this.Nodes)
			{
				BaseCollectionMonitorItemTreeNode bctn = o as BaseCollectionMonitorItemTreeNode;
				if (bctn != null)
				{
					bool exists = false;
					foreach (IMaskCfg item in this.IMasksCfg.IMaskCfgs)
					{
						if (item.Name == bctn.Key)
						{
							// A child is kept and refreshed when its Key equals a mask Name;
							// children with no matching mask are collected for removal.
							bctn.RefreshChildren((BaseCollectionMonitorStateDat)this.state);
							exists = true;
							break;
						}
					}
					if (!exists)
					{
						if (treeNodes == null)
							treeNodes = new List<BaseTreeNode>();
						treeNodes.Add(bctn);
					}
				}
			}

			if (treeNodes != null)
				this.RemoveNodes(treeNodes);

			List<BaseCollectionMonitorItemTreeNode> newNodes = null;
			foreach (IMaskCfg tiCfg in this.IMasksCfg.IMaskCfgs)
			{
				if (!this.ContainsRepresentative(tiCfg.Name))
				{
					if (newNodes == null)
						newNodes = new List<BaseCollectionMonitorItemTreeNode>();
					newNodes.Add(this.CreateItemTreeNode(tiCfg));
				}
			}

			if (newNodes != null)
			{
				// Only the newly created nodes are sorted by Text among themselves before being
				// passed to AddNodeRange.
				IEnumerable<BaseTreeNode> newNodesTreeNodes = newNodes.OrderBy<BaseCollectionMonitorItemTreeNode, string>(i => i.Text).Select<BaseCollectionMonitorItemTreeNode, BaseTreeNode>(i => i);
				this.AddNodeRange(newNodesTreeNodes.ToList());
			}

			// This pass also covers the nodes added just above, so they receive the state too.
			if (this.Expanded)
			{
				foreach (object o in this.Nodes)
				{
					BaseCollectionMonitorItemTreeNode bctn = o as BaseCollectionMonitorItemTreeNode;
					if (bctn != null)
					{
						bctn.RefreshChildren((BaseCollectionMonitorStateDat)this.state);
					}
				}
			}
		}

		public virtual BaseCollectionMonitorItemTreeNode CreateItemTreeNode(IMaskCfg maskCfg)
		{
			return new BaseFileMonitorItemTreeNode(this.mainForm , this.container, (BaseCollectionMonitorStateDat)this.state, maskCfg);
		}
	}
}
