
/*
 * Host node for directory watcher templates, adding nothing to the shared directory host refresh
 * logic.
 */
namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public class DirectoryWatcherHostTreeNode : BaseDirectoryHostTreeNode
    {
        public DirectoryWatcherHostTreeNode(HostTemplateContainer container, BaseCollectionMonitorStateDat state)
            : base(container, state)
        {

        }
    }
}
