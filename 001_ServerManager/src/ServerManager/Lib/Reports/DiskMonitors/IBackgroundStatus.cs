using System.Drawing;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports.DiskMonitors
{
    /// <summary>
    /// A directory scan that a DiskMonitorBackgroundStatusForm starts when it is shown; the scan
    /// reports through the observer and ends with the form's OnComplete or OnError.
    /// </summary>
    public interface IBackgroundStatus
    {
        Icon Icon { get; }
        string InitialMessage { get; }
        bool Canceled { get; }
        void RunAsync(DiskMonitorBackgroundStatusForm owner, IStatus observer);
        void Cancel();
    }
}
