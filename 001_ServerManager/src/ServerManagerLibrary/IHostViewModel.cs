/*
 * Exposes the HostModel behind an implementing view model, read-only.
 */
namespace ServerManagerLibrary
{
    public interface IHostViewModel
    {
        HostModel HostModel { get; }
    }
}
