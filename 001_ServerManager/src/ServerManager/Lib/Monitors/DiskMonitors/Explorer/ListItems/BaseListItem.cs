using System;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.ListItems
{
    /// <summary>
    /// One row of the explorer's list (and of the temporary files list): its name and the index
    /// of its image in the tree's image list.
    /// </summary>
    public abstract class BaseListItem
    {
        public abstract string Text { get; }

        public abstract int ImageIndex { get; }
    }

    /// <summary>
    /// A row with the monitor message of its item.
    /// </summary>
    public interface IMessageListItem
    {
        string Message { get; }
    }

    /// <summary>
    /// A row with the time of its monitor item.
    /// </summary>
    public interface IDateTimeListItem
    {
        DateTime DateTime { get; }
    }

    /// <summary>
    /// A row with the time its directory or file was last written.
    /// </summary>
    public interface IDateModifiedListItem
    {
        DateTime DateModified { get; }
    }

    /// <summary>
    /// A row with the size and the file and sub-directory counts of a directory (a file has its
    /// length and no counts).
    /// </summary>
    public interface IDirectoryInfoListItem
    {
        ulong Size { get; }
        string SizeString { get; }
        ulong FileCount { get; }
        string FileCountString { get; }
        ulong DirectoryCount { get; }
        string DirectoryCountString { get; }
    }
}
