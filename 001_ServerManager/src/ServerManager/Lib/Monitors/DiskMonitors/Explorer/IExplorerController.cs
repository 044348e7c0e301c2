using System.Collections.Generic;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer
{
    /// <summary>
    /// A monitor detail view that hosts the disk explorer: it supplies the explorer's root nodes
    /// (the host node of its monitor, built from the monitor's state).
    /// </summary>
    public interface IExplorerController
    {
        List<BaseTreeNode> GetRootTreeNodes();
    }

    /// <summary>
    /// What the explorer's list shows: the children of the node selected in the tree.
    /// </summary>
    public enum ViewTypes
    {
        None,
        DiskSpace,
        DirectoryCleaner,
        DirectorySize,
        DirectoryWatcher,
        FileCount,
        FileSystem
    }
}
