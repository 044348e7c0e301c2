namespace ServerManager.Lib.Logs.EventLogs
{
    /// <summary>
    /// Explicit values keep each policy's number fixed if the members are reordered.
    /// </summary>
    public enum OverwritePolicy
    {
        /// <summary> 
        /// Indicates that the log can be overwritten by new events when it fills.
        /// </summary>
        WhenNeeded     = 0,

        /// <summary>
        /// Indicates that the log can be overwritten by new events when it fills,
        /// but not sooner than the number of days specified.
        /// </summary>
        OutDated       = 1,

        /// <summary>
        /// Indicates that the log can be overwritten when there is no new events
        /// </summary>
        Never          = 2,
    }
}
