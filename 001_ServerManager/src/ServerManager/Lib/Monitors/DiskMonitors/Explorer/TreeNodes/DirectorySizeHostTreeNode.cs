
/*
 * Host node for directory size templates, adding nothing to the shared directory host refresh
 * logic.
 */
namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public class DirectorySizeHostTreeNode : BaseDirectoryHostTreeNode
    {
        public DirectorySizeHostTreeNode(HostTemplateContainer container, BaseCollectionMonitorStateDat state)
            : base(container, state)
        {
        }
    }
}
