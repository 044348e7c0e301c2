namespace ServerManager.Lib.IO
{
    /// <summary>
    /// Stored as a byte, and OVERWRITE is the default value.
    /// </summary>
    public enum SaveOptions : byte
    {
        OVERWRITE,
        BACKUP,
        APPEND
    }
}
