using System;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// A monitor state whose rules run on the service's timer (the "less than" rules of the log
    /// monitors) rather than on a monitor run.
    /// </summary>
    public interface ITimerCallback
    {
        void OnTimerCallback(DateTime dt, IStatus observer);
        void ResetCallbackVariables();
        void SynchronizeObjectPointer(IStatus observer);
    }
}
