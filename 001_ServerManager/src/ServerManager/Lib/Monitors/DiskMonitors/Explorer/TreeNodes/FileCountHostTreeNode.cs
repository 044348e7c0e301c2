
/*
 * Host node for file count templates, adding nothing to the shared directory host refresh logic.
 */
namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public class FileCountHostTreeNode : BaseDirectoryHostTreeNode
    {
        public FileCountHostTreeNode(HostTemplateContainer container, BaseCollectionMonitorStateDat state)
            : base(container, state)
        {

        }
    }
}
