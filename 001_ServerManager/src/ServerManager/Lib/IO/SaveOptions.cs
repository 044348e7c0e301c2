namespace ServerManager.Lib.IO
{
    /// <summary>
    /// Stored as a byte, and OVERWRITE is the default value.
    /// </summary>
    public enum SaveOptions : byte
    {
        OVERWRITE,
        BACKUP,
        APPEND,

        // Other names the callers use for a plain overwrite (the save dialog has already asked
        // before a file is replaced).
        None = OVERWRITE,
        Default = OVERWRITE,
        DefaultOptions = OVERWRITE,
        FileOnly = OVERWRITE,
        PromptIfFileExists = OVERWRITE,
    }
}
