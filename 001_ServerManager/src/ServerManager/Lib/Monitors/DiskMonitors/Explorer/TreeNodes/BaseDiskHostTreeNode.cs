/*
 * Builds the child nodes of a host node for disk-space style monitors. It forms one drive entry
 * per share, taken from the last result's item keys or, when there are none, from the template's
 * net-name configurations read under impersonation. It adds a disk item node for each share name
 * that no child represents. It then removes collection item children whose Key matches none of the
 * current share names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public abstract class BaseDiskHostTreeNode : BaseHostTreeNode
    {
        protected BaseDiskHostTreeNode(HostTemplateContainer container, BaseCollectionMonitorStateDat state)
            : base(container, state)
        {

        }

        public override void RefreshChildren()
        {
            List<BaseDiskMonitorDiskItemTreeNode> list = null;
			List<MyDriveInfo> diskInfos = new List<MyDriveInfo>();

            var result = (BaseCollectionMonitorResult)state.Result;

			if (result.Items.Count > 0)
            {
                foreach (BaseCollectionMonitorResultItem item in result.Items)
                {
					// Item keys are share names on the host. For host "web01" and key "C$", the
					// UNC path is \\web01\C$.
					string uncPath = string.Format(@"\\{0}\{1}", container.HostCfg.Name, item.Key);

					diskInfos.Add(new MyDriveInfo(new Share(uncPath)));
                }
            }
			else
			{
				try
				{
					using (new Impersonation(container.HostCfg))
					{
						// If the template cfg does not implement INetNamesCfg, diskInfos stays
						// empty. No nodes are added, and every collection item child is then
						// removed.
						var baseCfg = container.TemplateCfg.BaseCfg as INetNamesCfg;

						if (baseCfg != null)
						{
							foreach (INetNameCfg netNameCfg in baseCfg.INetNameCfgs)
							{
								// Each net-name configuration expands into drive entries,
								// honouring the template's ignore-not-found flag and its
								// exclusions.
								diskInfos.AddRange(
									netNameCfg.GetConfiguredNetNames(
									container.HostCfg,
									baseCfg.IgnoreNetNameNotFoundErrors,
									baseCfg.Exclusions,
									null));
							}
						}
					}
				}
				catch (UnauthorizedAccessException ex)
				{
					// Access denied ends the refresh with the existing children untouched.
					HandleAccessViolation(ex);
					return;
				}
			}

            foreach (MyDriveInfo driveInfo in diskInfos)
            {
                // Shares are matched to children by NetName, which is also the key each new node
                // is given.
                if (!ContainsRepresentative(driveInfo.Share.NetName))
                {
                    if (Dat.UserPreferencesDat.CalculateSizeOnDisk)
                    {
						driveInfo.ScanBlockSize(dats);
                    }

                    if (list == null)
                    {
                        list = new List<BaseDiskMonitorDiskItemTreeNode>();
                    }

                    // DiskSpace is the only template type handled; any other type throws before
                    // nodes are added.
                    switch (container.TemplateCfg.BaseCfg.Type)
                    {
                        case TemplateTypes.DiskSpace:
                            list.Add(
								new DiskSpaceTreeNode(
									driveInfo,
									container,
									driveInfo.Share.NetName,
									state));
                            break;

                        default:
                            throw new System.NotImplementedException();

                    }
                }
            }

            if (list != null)
            {
                var nodes = list.Select(i => (BaseTreeNode)i);

                AddNodeRange(nodes.ToList());
            }

            List<BaseTreeNode> removeList = null;

            // The removal pass compares each child's Key case-sensitively with the current share
            // names. It collects stale children first, then removes them after the loop.
            foreach (BaseTreeNode node in this.Nodes)
            {
                BaseCollectionMonitorItemTreeNode itemNode = node as BaseCollectionMonitorItemTreeNode;
                if (itemNode != null)
                {
					bool found = false;
					foreach (MyDriveInfo driveInfo in diskInfos)
					{
						if (driveInfo.Share.NetName == itemNode.Key)
						{
							found = true;
							break;
						}
					}

					if (!found)
                    {
                        if (removeList == null)
                        {
                            removeList = new List<BaseTreeNode>();
                        }

                        removeList.Add(node);
                    }
                }
            }

            if (removeList != null)
            {
                RemoveNodes(removeList);
            }
        }

        /// <summary>
        /// The host node matches the object that equals its template configuration.
        /// </summary>
        public override bool IsRepresentativeOf(object obj)
        {
            return container.TemplateCfg.Equals(obj);
        }
    }
}
