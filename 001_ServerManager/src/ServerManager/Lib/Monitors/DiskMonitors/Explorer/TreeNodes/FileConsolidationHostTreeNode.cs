namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    /// <summary>
    /// File-consolidation host node; all behaviour comes from the directory host base.
    /// </summary>
    public class FileConsolidationHostTreeNode : BaseDirectoryHostTreeNode
    {
        public FileConsolidationHostTreeNode(HostTemplateContainer container, BaseCollectionMonitorStateDat state)
            : base(container, state)
        {

        }
    }
}
