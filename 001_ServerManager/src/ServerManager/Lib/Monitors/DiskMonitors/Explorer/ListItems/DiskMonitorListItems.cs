using System;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.ListItems
{
    /// <summary>
    /// A row for a disk or folder that a monitor checks: besides the node's figures it shows the
    /// message and time of the monitor's last item for it.
    /// </summary>
    public abstract class BaseDiskMonitorListItem : DirectoryListItem, IMessageListItem, IDateTimeListItem
    {
        protected BaseDiskMonitorListItem(FileSystemTreeNode treeNode)
            : base(treeNode)
        {
        }

        /// <summary>
        /// The monitor's last item for this disk or folder; null before the first check.
        /// </summary>
        public MonitorResult MonitorResultItem
        {
            get { return ((IDiskMonitorItemTreeNode)TreeNode).ResultItem; }
        }

        public string Message
        {
            get
            {
                MonitorResult item = MonitorResultItem;
                return item == null ? string.Empty : item.Message;
            }
        }

        public DateTime DateTime
        {
            get
            {
                MonitorResult item = MonitorResultItem;
                return item == null ? DateTime.MinValue : item.StartTime;
            }
        }
    }

    public class DiskSpaceListItem : BaseDiskMonitorListItem
    {
        public DiskSpaceListItem(DiskSpaceTreeNode treeNode)
            : base(treeNode)
        {
        }

        public DiskSpaceResultItem ResultItem
        {
            get { return (MonitorResultItem as DiskSpaceResultItem) ?? new DiskSpaceResultItem(); }
        }

        public ulong FreeSpace { get { return ResultItem.FreeSpace; } }
        public string FreeSpaceString { get { return ResultItem.FreeSpaceString; } }
        public int FreeSpacePercent { get { return ResultItem.PercentFree; } }
        public string FreeSpacePercentString { get { return ResultItem.PercentFreeString; } }
        public ulong UsedSpace { get { return ResultItem.UsedSpace; } }
        public string UsedSpaceString { get { return ResultItem.UsedSpaceString; } }
        public int UsedSpacePercent { get { return ResultItem.PercentUsed; } }
        public string UsedSpacePercentString { get { return ResultItem.PercentUsedString; } }

        /// <summary>
        /// The disk's capacity.
        /// </summary>
        public new ulong Size { get { return ResultItem.Size; } }
        public new string SizeString { get { return ResultItem.SizeString; } }
    }

    public class DirectoryCleanerListItem : BaseDiskMonitorListItem
    {
        public DirectoryCleanerListItem(DirectoryCleanerTreeNode treeNode)
            : base(treeNode)
        {
        }

        public DirectoryCleanerResultItem ResultItem
        {
            get { return (MonitorResultItem as DirectoryCleanerResultItem) ?? new DirectoryCleanerResultItem(); }
        }
    }

    /// <summary>
    /// The folder's figures are those of the monitor's last scan when there is one.
    /// </summary>
    public class DirectorySizeListItem : BaseDiskMonitorListItem
    {
        public DirectorySizeListItem(DirectorySizeTreeNode treeNode)
            : base(treeNode)
        {
        }

        public DirectorySizeResultItem ResultItem
        {
            get { return MonitorResultItem as DirectorySizeResultItem; }
        }

        public override ulong Size
        {
            get { return ResultItem != null ? ResultItem.DirectorySize : base.Size; }
        }

        public override ulong FileCount
        {
            get { return ResultItem != null ? ResultItem.FileCount : base.FileCount; }
        }

        public override ulong DirectoryCount
        {
            get { return ResultItem != null ? ResultItem.SubDirectoryCount : base.DirectoryCount; }
        }
    }

    public class DirectoryWatcherListItem : BaseDiskMonitorListItem
    {
        public DirectoryWatcherListItem(DirectoryWatcherTreeNode treeNode)
            : base(treeNode)
        {
        }
    }

    /// <summary>
    /// The folder's figures are those of the monitor's last count when there is one.
    /// </summary>
    public class FileCountListItem : BaseDiskMonitorListItem
    {
        public FileCountListItem(FileCountTreeNode treeNode)
            : base(treeNode)
        {
        }

        public FileCountResultItem ResultItem
        {
            get { return MonitorResultItem as FileCountResultItem; }
        }

        public override ulong Size
        {
            get { return ResultItem != null ? ResultItem.DirectorySize : base.Size; }
        }

        public override ulong FileCount
        {
            get { return ResultItem != null ? ResultItem.FileCount : base.FileCount; }
        }

        public override ulong DirectoryCount
        {
            get { return ResultItem != null ? ResultItem.SubDirectoryCount : base.DirectoryCount; }
        }
    }
}
