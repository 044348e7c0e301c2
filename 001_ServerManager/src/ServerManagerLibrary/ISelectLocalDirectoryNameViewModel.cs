namespace ServerManagerLibrary
{
    /// <summary>
    /// Contract pairing a read-only directory title with a directory name that callers can edit.
    /// </summary>
    public interface ISelectLocalDirectoryNameViewModel
    {
        string DirectoryTitle { get; }
        string DirectoryName { get; set; }
    }
}
