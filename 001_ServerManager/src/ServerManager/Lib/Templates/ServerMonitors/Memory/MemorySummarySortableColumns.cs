namespace ServerManager.Lib.Templates.ServerMonitors.Memory
{
    /// <summary>
    /// The columns a memory summary report can be sorted by.
    /// </summary>
    public enum MemorySummarySortableColumns : byte
    {
        Name,
        PercentUsed,
        PercentFree
    }
}
