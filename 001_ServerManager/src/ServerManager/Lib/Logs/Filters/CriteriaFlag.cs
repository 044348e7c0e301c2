namespace ServerManager.Lib.Logs.Filters
{
    /// <summary>
    /// Which flag state of an entry a criterion accepts; stored as one byte.
    /// </summary>
    public enum CriteriaFlag : byte
    {
        Ignore,
        Flagged,
        FlagComplete,
        NotFlagged
    }
}
