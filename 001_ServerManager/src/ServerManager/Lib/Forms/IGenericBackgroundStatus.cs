/*
 * Cancellable job shaped like IBackgroundStatus, but owned by a GenericObserverForm and given no
 * separate observer.
 */
namespace ServerManager.Lib.Forms
{
    public interface IGenericBackgroundStatus
    {
        bool Canceled { get; }
        void RunAsync(GenericObserverForm owner);

        void Cancel();
    }
}
