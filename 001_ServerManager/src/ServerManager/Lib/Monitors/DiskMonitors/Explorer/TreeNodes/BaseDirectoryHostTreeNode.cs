/*
 * Builds the child nodes of a host node for directory-based disk monitors. It gathers UNC paths
 * from the items of the host's last collection result, or from the template's configured
 * directories when the result has no items. It adds one directory item node per path that no child
 * already represents, choosing the node class from the template type. Then it removes directory
 * item children whose path is no longer in that list.
 */
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher;
using ServerManager.Lib.Templates.DiskMonitors.FileCount;
using ServerManager.Lib.Templates.LogMonitors.FileConsolidation;
using ServerManager.Lib.TreeNodes;
using System.Linq;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    /// <summary>
    /// Shared base of the directory cleaner, size, watcher, file count and file consolidation host
    /// nodes; only refreshing and representation matching live here.
    /// </summary>
    public abstract class BaseDirectoryHostTreeNode : BaseHostTreeNode
    {
        protected BaseDirectoryHostTreeNode(HostTemplateContainer container, BaseCollectionMonitorStateDat state) 
			: base(container, state) { }

        public override void RefreshChildren()
        {
            List<BaseDiskMonitorDirectoryItemTreeNode> list = null;
			List<string> uncPaths = new List<string>();

            BaseCollectionMonitorResult result = (BaseCollectionMonitorResult)state.Result;

			// For a file consolidation result, the template's output directory is put ahead of the
			// item keys, so the output directory is shown as a node when the result has items.
			if (result is FileConsolidationResult)
			{
				uncPaths.Add(((FileConsolidationTemplateCfg)container.TemplateCfg.BaseCfg).OutputDirectory);
			}

			// Item keys from the last result are used as UNC paths. With no items, the list is
			// replaced by the configured directories, read while running as the host's account.
			if (result.Items.Count > 0)
            {
				foreach (BaseCollectionMonitorResultItem item in result.Items)
				{
					uncPaths.Add(item.Key);
				}
            }
			else
			{
				try
				{
					// The Impersonation object is disposed at the end of the block, so only the
					// directory lookup runs under the host's credentials.
					using (new Impersonation(container.HostCfg))
					{
						uncPaths = ((BaseDirectoryMonitorTemplateCfg)container.TemplateCfg.BaseCfg).DirectoriesCfg.GetConfiguredDirectories(container.HostCfg);
					}

				}
				catch (System.UnauthorizedAccessException ex)
				{
					// On access denied, the method returns before adding or removing any node, so
					// the existing children stay as they were.
					HandleAccessViolation(ex);
					return;
				}
			}

			foreach (var uncPath in uncPaths)
			{
				// Paths that an existing child already represents are skipped, so repeated
				// refreshes do not create duplicate nodes.
				if (!ContainsRepresentative(uncPath))
				{
					MyDriveInfo driveInfo = new MyDriveInfo(new Share(uncPath));

					// Block-size scanning runs only when the user preference asks for size on
					// disk.
					if (Dat.UserPreferencesDat.CalculateSizeOnDisk)
					{
						driveInfo.ScanBlockSize(dats);
					}

					// The list is created lazily, so AddNodeRange is called only when at least one
					// new node exists.
					if (list == null)
					{
						list = new List<BaseDiskMonitorDirectoryItemTreeNode>();
					}

					// Every template type passes the same five arguments. An unknown type throws
					// before AddNodeRange, so no nodes from this pass are added.
					switch (container.TemplateCfg.BaseCfg.Type)
					{
						case TemplateTypes.DirectoryCleaner:
							list.Add(
								new DirectoryCleanerTreeNode(
									driveInfo,
									new DirectoryInfo(uncPath),
									container,
									uncPath,
									this.state));
							break;

						case TemplateTypes.DirectorySize:
							list.Add(
								new DirectorySizeTreeNode(
									driveInfo,
									new DirectoryInfo(uncPath),
									container,
									uncPath,
									this.state));
							break;

						case TemplateTypes.DirectoryWatcher:
							list.Add(
								new DirectoryWatcherTreeNode(
									driveInfo,
									new DirectoryInfo(uncPath),
									container,
									uncPath,
									this.state));
							break;

						case TemplateTypes.FileCount:
							list.Add(
								new FileCountTreeNode(
									driveInfo,
									new DirectoryInfo(uncPath),
									container,
									uncPath,
									this.state));
							break;

						case TemplateTypes.FileConsolidation:
							list.Add(
								new FileConsolidationTreeNode(
									driveInfo,
									new DirectoryInfo(uncPath),
									container,
									uncPath,
									this.state));
							break;

						default:
							throw new System.NotImplementedException();

					}
				}
			}

            if (list != null)
            {
                // New nodes are added in the order of uncPaths and are not sorted.
                var nodes = list.Select(i => (BaseTreeNode)i);
                AddNodeRange(nodes.ToList());
            }

            // Stale nodes are collected first and removed after the loop, because removing from
            // Nodes while enumerating it would change the collection mid-loop.
            List<BaseTreeNode> removeList = null;

            foreach (BaseTreeNode node in this.Nodes)
            {
                BaseDiskMonitorDirectoryItemTreeNode itemNode = node as BaseDiskMonitorDirectoryItemTreeNode;
                // Children that are not directory item nodes are never removed here.
                if (itemNode != null)
                {
					bool found = false;
					foreach (var uncPath in uncPaths)
					{
						// The comparison is an exact, case-sensitive string match, so "\\srv\Logs"
						// and "\\srv\logs" count as different paths.
						if (uncPath == itemNode.UncPath)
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
        /// A host node stands for its template configuration, so lookups pass the template cfg
        /// object and match it with Equals.
        /// </summary>
        public override bool IsRepresentativeOf(object obj)
        {
            return container.TemplateCfg.Equals(obj);
        }
    }
}
