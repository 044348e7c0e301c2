namespace ServerManager.Lib.Logs.Filters
{
    /// <summary>
    /// Which flag state of an entry a criterion accepts; stored as one byte, with the values the
    /// complex filter editors write (1 not flagged, 2 flagged, 3 complete).
    /// </summary>
    public enum CriteriaFlag : byte
    {
        Ignore,
        NotFlagged,
        Flagged,
        FlagComplete
    }
}
