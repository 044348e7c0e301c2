namespace ServerManager.Lib.Templates.ServerMonitors.Cpu
{
    /// <summary>
    /// The columns a CPU summary report can be sorted by.
    /// </summary>
    public enum CpuSummarySortableColumns : byte
    {
        Name,
        PercentUsed,
        PercentFree
    }
}
