/*
 * Base observer that receives FunctionLogMessage items one at a time.
 */
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
    public interface ILogMessageObserver 
    {
        void OnLogMessageReceived(FunctionLogMessage logMessage);
    }
}
