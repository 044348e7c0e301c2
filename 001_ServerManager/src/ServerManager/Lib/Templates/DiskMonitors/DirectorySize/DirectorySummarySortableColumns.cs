namespace ServerManager.Lib.Templates.DiskMonitors.DirectorySize
{
    /// <summary>
    /// The columns a directory size summary report can be sorted by.
    /// </summary>
    public enum DirectorySummarySortableColumns : byte
    {
        Path,
        Size,
        FileCount,
        SubDirectoryCount
    }
}
