/*
 * Exposes a read-only string CollectionKey.
 */
namespace ServerManagerLibrary
{
    public interface IKeyMonitorModel
    {
        string CollectionKey { get; }
    }
}
