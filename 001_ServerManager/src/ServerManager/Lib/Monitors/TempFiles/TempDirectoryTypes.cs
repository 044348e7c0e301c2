namespace ServerManager.Lib.Monitors.TempFiles
{
    /// <summary>
    /// Where a temporary directory was found: the system's TMP/TEMP, a user profile's TMP, or an
    /// Internet Explorer cache.
    /// </summary>
    public enum TempDirectoryTypes
    {
        SYSTEM,
        USERPROFILE,
        INTERNET_EXPLORER
    }
}
