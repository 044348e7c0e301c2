using System.Windows.Forms;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Views.EventLogs;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
    /// <summary>
    /// The worst state over all enabled hosts, auto configs and reports, as the service ranks it
    /// (a later member is worse). Running is the console's name for the state with nothing wrong.
    /// </summary>
    public enum GlobalStates { 
        Ok, 
        Signal, 
        Alert, 
        Rearm,
        Running = Ok
    }

    public interface IEventLogReaderObserver : ILogMessageObserver
    {  
        void   OnStatusReceived(EventLogOutputData outputData);
    }
}
