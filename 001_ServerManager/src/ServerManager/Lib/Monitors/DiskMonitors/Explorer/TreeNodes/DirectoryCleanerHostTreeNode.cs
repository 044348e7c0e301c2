
/*
 * Host node for directory cleaner templates, adding nothing to the shared directory host refresh
 * logic.
 */
namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public class DirectoryCleanerHostTreeNode : BaseDirectoryHostTreeNode
    {
        public DirectoryCleanerHostTreeNode(HostTemplateContainer container, BaseCollectionMonitorStateDat state)
            : base(container, state)
        {

        }
    }
}
