
/*
 * Host node for disk space templates, adding nothing to the shared disk host logic.
 */
namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public class DiskSpaceHostTreeNode : BaseDiskHostTreeNode
    {
        public DiskSpaceHostTreeNode(HostTemplateContainer container, BaseCollectionMonitorStateDat state)
            : base(container, state)
        {

        }
    }
}
