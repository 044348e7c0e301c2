/*
 * Orders tree view nodes for sorting: empty placeholder nodes first, then tagged pairs by integer
 * tag, then groups before other nodes. Host, template and report nodes under their matching group
 * branch come before other kinds, log repositories are ordered by role, and all else falls back to
 * text.
 */
using System.Collections;
using ServerManager.Lib.Data;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Forms
{
	public class MyTreeViewNodeSorter : IComparer
	{
		public int Compare(object x, object y)
		{
			BaseTreeNode node1 = x as BaseTreeNode;
			BaseTreeNode node2 = y as BaseTreeNode;

			if(node1 is EmptyTreeNode) return -1;
			if(node2 is EmptyTreeNode) return 1;
			// Both tags are unboxed as int, so tags must hold ints; tags 2 and 5 give -1, placing
			// the tag-2 node first.
			if(node1.Tag != null && node2.Tag != null) return ((int) node1.Tag).CompareTo((int) node2.Tag);

			if(node1 is EmptyTreeNode) return -1;
			// A node1 without a parent sorts after node2.
			if(node1.Parent == null) return 1;

			//if node1 or node2 is a child of IpcServerTreeNode
			//leave it intact order
			if(node1.Parent is IpcServerTreeNode) return 0;
			if(node2.Parent is IpcServerTreeNode) return 0;

			// Groups precede any non-group sibling.
			if(node1 is BaseGroupTreeNode && !(node2 is BaseGroupTreeNode)) return -1;
			if(node2 is BaseGroupTreeNode && !(node1 is BaseGroupTreeNode)) return 1;

			// Applies only when the branch is the matching group type.
			if(node1 is HostTreeNode && node1.Branch is HostGroupTreeNode && !(node2 is HostTreeNode)) return -1;
			if(node2 is HostTreeNode && node2.Branch is HostGroupTreeNode && !(node1 is HostTreeNode)) return 1;

			if(node1 is TemplateTreeNode && node1.Branch is TemplateGroupTreeNode && !(node2 is TemplateTreeNode)) return -1;
			if(node2 is TemplateTreeNode && node2.Branch is TemplateGroupTreeNode && !(node1 is TemplateTreeNode)) return 1;

			if(node1 is ReportTreeNode && node1.Branch is ReportGroupTreeNode && !(node2 is ReportTreeNode)) return -1;
			if(node2 is ReportTreeNode && node2.Branch is ReportGroupTreeNode && !(node1 is ReportTreeNode)) return 1;

			if(node1 is LogRepositoryTreeNode && node2 is LogRepositoryTreeNode)
			{
				// The main log repository sorts first even against another main one; unlisted role
				// pairs fall through to the text comparison.
				DataProviderRoles role1 = ((LogRepositoryTreeNode) node1).Cfg.Role;
				DataProviderRoles role2 = ((LogRepositoryTreeNode) node2).Cfg.Role;

				switch(role1)
				{
					case DataProviderRoles.LogRepository:
						return -1;
					case DataProviderRoles.ArchiveLogRepository:
						if(role2 == DataProviderRoles.LogRepository) return 1;
						if(role2 == DataProviderRoles.AuxilaryLogRepository) return -1;
						break;
					case DataProviderRoles.AuxilaryLogRepository:
						if(role2 == DataProviderRoles.LogRepository || role2 == DataProviderRoles.ArchiveLogRepository) return 1;
						break;
				}
			}

			// Culture-sensitive string comparison of the displayed text.
			return node1.Text.CompareTo(node2.Text);
		}
	}
}
