using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer
{
    /// <summary>
    /// Image indexes of the disk explorer's drive and folder nodes that have no monitor state of
    /// their own, in the tree's image list (ImageIndexHelper.TreeViewIcons); recursed folders use
    /// the recursed offset of GetDirectoryImageIndex.
    /// </summary>
    public enum ExplorerImages
    {
        DIRECTORY_NO_MONITOR_IMAGE = (int)ImageIndexHelper.TreeViewIcons.FOLDER_CLOSED,
        RECURSIVE_DIRECTORY_NO_MONITOR_IMAGE = (int)ImageIndexHelper.TreeViewIcons.FOLDER_CLOSED,
        DISABLED_DIRECTORY_IMAGE = (int)ImageIndexHelper.TreeViewIcons.MONITOR_FILES_DISABLED,
        RECURSIVE_DISABLED_DIRECTORY_IMAGE = (int)ImageIndexHelper.TreeViewIcons.MONITOR_FILES_DISABLED + 8,
        DISK_NO_MONITOR_IMAGE = (int)ImageIndexHelper.TreeViewIcons.MONITOR_DISK_INITIALIZED,
        DISABLED_DISK_IMAGE = (int)ImageIndexHelper.TreeViewIcons.MONITOR_DISK_DISABLED,
    }
}
