/*
 * Represents one registry key of a host in a tree view, with Text holding the key's own name.
 * RefreshChildren asks the host for the key's subkeys and values, merges the subkeys into the
 * child nodes and rebuilds the value list that the list view reads through AttributeValues. A node
 * built with addEmptyNode has a placeholder EmptyTreeNode child until its children are refreshed.
 * KeyPath is the node's FullPath with its first segment removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ServiceProcess;

namespace ServerManager.Lib.Registry.Explorer
{
	public class RegistryTreeNode : ServerManager.Lib.TreeNodes.BaseTreeNode
	{
		private Lib.Hosts.HostCfg hostCfg;
		private bool recursed;
		private List<AttributeValueListItem> avs = new List<AttributeValueListItem>();

		/// <summary>
		/// Root-key node: Text is the RegistryRootKeys member's name, which becomes the first
		/// FullPath segment that KeyPath strips.
		/// </summary>
		public RegistryTreeNode(Lib.Dat.Dats dats, Lib.Hosts.HostCfg hostCfg, RegistryRootKeys rootKey, bool addEmptyNode)
		{
			this.dats = dats;
			this.hostCfg = hostCfg;
			this.Text = rootKey.ToString();
			ImageIndex = SelectedImageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.FOLDER_CLOSED;
			if (addEmptyNode)
			{
				Nodes.Add(new TreeNodes.EmptyTreeNode());
			}
		}

		public RegistryTreeNode(Lib.Dat.Dats dats, Lib.Hosts.HostCfg hostCfg, String key, bool addEmptyNode)
		{
			this.dats = dats;
			this.hostCfg = hostCfg;
			this.Text = key;
			ImageIndex = SelectedImageIndex = (int)TreeNodes.ImageIndexHelper.TreeViewIcons.FOLDER_CLOSED;
			if (addEmptyNode)
			{
				Nodes.Add(new TreeNodes.EmptyTreeNode());
			}
		}
		
		public virtual bool Recursed
		{
			get { return recursed; }
			set { recursed = value; }
		}

		/// <summary>
		/// Matches only a string exactly equal to Text, case-sensitive; any other object never
		/// matches.
		/// </summary>
		public override bool IsRepresentativeOf(object obj)
		{
			String key = obj as String;
			if (key == null)
			{
				return false;
			}
			return (this.Text == key);
		}

		public bool ContainsRepresentative(String subKey)
		{
			foreach (TreeNode asn in Nodes)
			{
				if (((ServerManager.Lib.TreeNodes.BaseTreeNode)asn).IsRepresentativeOf(subKey))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Subkeys are merged in two passes. First, keys with no matching child are added as one
		/// range sorted by name. Then children that match none of the returned keys are removed.
		/// Children that still match are kept with their subtrees.
		/// </summary>
		public override void RefreshChildren()
		{
			// keys
			String[] keys = dats.IpcClient.GetRegistryKeys(hostCfg, KeyPath);
			List<TreeNodes.BaseTreeNode> newNodes = null;
			foreach (String key in keys)
			{
				if (!ContainsRepresentative(key))
				{
					if (newNodes == null)
					{
						newNodes = new List<TreeNodes.BaseTreeNode>();
					}
					newNodes.Add(new RegistryTreeNode(dats, hostCfg, key, true));
				}
			}
			if (newNodes != null)
			{
				var x = from i in newNodes orderby i.Text select i;
				AddNodeRange(x.ToList());
			}
			List<TreeNodes.BaseTreeNode> goners = null;
			foreach (TreeNodes.BaseTreeNode node in Nodes)
			{
				bool found = false;
				foreach (String key in keys)
				{
					if (node.IsRepresentativeOf(key))
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					if (goners == null)
					{
						goners = new List<TreeNodes.BaseTreeNode>();
					}
					goners.Add(node);
				}
			}
			if (goners != null)
			{
				RemoveNodes(goners);
			}
			//records
			avs.Clear();
			foreach (RegistryAttributeValue av in dats.IpcClient.GetRegistryValues(hostCfg, KeyPath))
			{
				AttributeValueListItem item = new AttributeValueListItem(av);
				avs.Add(item);
			}
		}

		public List<AttributeValueListItem> AttributeValues
		{
			get { return avs; }
		}

		/// <summary>
		/// Adds the value only to this local list and does not contact the host.
		/// </summary>
		public AttributeValueListItem AddItem(RegistryAttributeValue av)
		{
			AttributeValueListItem item = new AttributeValueListItem(av);
			avs.Add(item);
			return item;
		}

		public String KeyPath 
		{
			get 
			{
				// Example: FullPath "ROOT\SOFTWARE\App" gives "SOFTWARE\App", and a root node with
				// no backslash returns its FullPath unchanged.
				int index = FullPath.IndexOf('\\');
				if (index == -1)
				{
					return FullPath;
				}
				return FullPath.Substring(index + 1);
			}
		}
	}
}
