namespace ServerManager.Lib.Logs.Filters
{
    /// <summary>
    /// Whether matching entries are shown (Include) or hidden (Exclude); stored as one byte.
    /// </summary>
    public enum CriteriaVisibility : byte
    {
        Include,
        Exclude
    }
}
