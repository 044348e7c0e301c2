/*
 * Byte enum for log viewer paging: Days is 0, Entries is 1 and None is 255.
 */
namespace ServerManagerLibrary
{
    public enum LogViewerPageTypes : byte
    {
        Days,
        Entries,
        None = 255
    }
}
