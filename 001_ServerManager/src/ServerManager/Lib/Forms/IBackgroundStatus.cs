/*
 * Contract for a cancellable background job: RunAsync receives the owning BackgroundStatusForm and
 * an IStatus observer for progress messages.
 */
using System.Drawing;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Forms
{
    public interface IBackgroundStatus
    {
        Icon Icon { get; }
        string InitialMessage { get; }
        bool Canceled { get; }
        bool DisplayViewButton { get; }
        void RunAsync(BackgroundStatusForm owner , IStatus observer);
        void Cancel();
    }
}
