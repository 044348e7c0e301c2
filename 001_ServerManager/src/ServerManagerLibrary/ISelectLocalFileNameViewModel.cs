namespace ServerManagerLibrary
{
    /// <summary>
    /// Contract giving a read-only title and filter text alongside a path that callers can edit.
    /// </summary>
    public interface ISelectLocalFileNameViewModel
    {
        string Title { get; }
        string Filter { get; }
        string Path { get; set; }
    }
}
